// The sounds of the menus, played by UISoundController.PlaySoundById.
public enum UISound
{
	CLICK_SOUND,
	BACK_SOUND,
	CONTINUE_SOUND,
	CHANGE_SELECTION_SOUND,
	LOCKED_SOUND,
	PURCHASE_CONFIRM
}
