// The game's own enums. Where a member name is read back at run time (toggle states set with
// ToString(), child objects looked up by Enum.GetName, Unity tags, analytics strings, PlayerPrefs
// keys) the name is the one the code and the views look up.

public enum GameMode
{
	Career,
	FreeSkate,
	MultiPlayer
}

// Paid is 0: CharacterRoomHandler compares CONST.AppTypeLite with the literal 0.
public enum AppType
{
	Paid = 0,
	Lite,
	CARWASH
}

public enum GameState
{
	STARTING,
	PLAYING,
	PAUSE_MENU,
	ENDING
}

// KEY_UI_PLAYING_HAND: a fresh install writes 0 (Right: buttons at the right, stick at the left).
public enum PlayingHand
{
	Right = 0,
	Left = 1
}

// KEY_UI_OPACITY: alpha = (level + 1) / (MAX + 1); MAX stays last.
public enum OpacityLevel
{
	LOW,
	MED,
	HIGH,
	MAX
}

// KEY_STEERING_MODE: a fresh install writes 0.
public enum SteeringSystem
{
	TOUCH_PAD = 0,
	TILT = 1
}

// KEY_TRUCKS_TYPE: five levels cycled with % 5, STEERING_VALUE = 5 / (1 + level); a fresh install writes 2.
public enum TruckLevel
{
	LOOSEST,
	LOOSE,
	EIGHT_PACK,
	TIGHT,
	TIGHTEST
}

public enum ToggleValue
{
	OFF = 0,
	ON = 1
}

// KEY_UI_LAYOUT: the layout views are named "LAYOUT_" + (value + 1).
public enum UILayouts
{
	LAYOUT_1 = 0,
	LAYOUT_2 = 1,
	LAYOUT_3 = 2
}

// The names are stored in PlayerPrefs keys (index + "_" + name): never rename them.
public enum UnlockKey
{
	Board1,
	Board2,
	Board3,
	Board4,
	Board5,
	Board6,
	Board7,
	Board8,
	Board9,
	Board10,
	Board11,
	Board12,
	Board13,

	Trucks1,
	Trucks2,
	Trucks3,
	Trucks4,
	Trucks5,

	Wheels1,
	Wheels2,
	Wheels3,
	Wheels4,
	Wheels5,
	Wheels6,
	Wheels7,
	Wheels8,
	Wheels9,
	Wheels10,
	Wheels11,
	Wheels12,

	Outfit1A,
	Outfit2A,
	Outfit3A,
	Outfit4A,
	Outfit5A,
	Outfit6A,
	Outfit7A,
	Outfit8A,
	Outfit1B,
	Outfit2B,
	Outfit3B,
	Outfit4B,
	Outfit5B,
	Outfit6B,
	Outfit7B,
	Outfit8B,

	Level_CommunityCenter,
	Level_SunsetRoadMotel,
	Level_DowntownPlaza,
	Level_Junkyard,
	Level_IndoorSkatePark,
	Level_OceanSideVert,

	P1_MikeVShortHair,
	P2_MikeVCurrent,
	P3_MikeVLongHair,
	P4_Zoey,
	P5_Darryl,
	P6_Lucas,
	P7_Rachel,
	P8_Tyler,

	Achievement_Sp_Trick,
	Achievement_MinScore,
	Achievement_MinCombo,
	Achievement_AllPickups,
	Achievement_SecretArea
}

// The names are stored in PlayerPrefs keys (index + "_" + name).
public enum Achievements
{
	CompleteTutorial,
	ThrowOneSpecialPunch,
	OneComboBreak,
	Execute3HitCombo,
	Execute4HitCombo,
	Execute5HitCombo,
	Execute6HitCombo,
	UpgradePlayer,
	Throw35Punches,
	FinishWith100Health,
	CompleteTournament,
	ShareOnTwitter,
	ShareOnFacebook,
	ShareYoueFriend
}

public enum LockerRoomState
{
	PlayerSelection = 0,
	OutfitSelection,
	ShoesSelection,
	PlayerUpgrade
}

public enum SkateShopState
{
	BoardSelection = 0,
	TrucksSelection,
	WheelsSelection
}

// KEY_MUSIC_LEVEL / KEY_SOUND_LEVEL: five levels cycled with % 5, volume = level / 5; a fresh install writes 2.
public enum AudioLevel
{
	OFF,
	LOW,
	NORMAL,
	HIGH,
	MAX
}

// KEY_QUALITY_LEVEL: five levels cycled with % 5 (not on phones, where it stays HIGH).
public enum QLevel
{
	VERY_LOW,
	LOW,
	MEDIUM,
	HIGH,
	VERY_HIGH
}

public enum StanceType
{
	Regular,
	Goofy
}

// TOUCH_MODE: the on-screen pad; ACCELEROMETER: no touch pad (TV, game pad or key pad).
public enum InputMode
{
	TOUCH_MODE,
	ACCELEROMETER
}

public enum PopupType
{
	NoPopUp,
	InfoPopup,
	QueryPopUp,
	InputPopup
}

// Compared with >= : a later member has a higher priority.
public enum UIMSGPriority
{
	P1,
	P2,
	P3,
	P4,
	P6,
	P7,
	P8,
	P9
}

// Sent as its int value in the multiplayer messages.
public enum SkatingMessage
{
	SkPosition,
	SkSwitch,
	SkNormalFx,
	SkGrindFx,
	SkToggleShadow,
	SkPauseGame,
	SkResumeGame,
	SkScore,
	SkQuitGame,
	SkRestart,
	SkSkipIntro
}

public enum SpecialTrickType
{
	SingleArea,
	DoubleArea
}

// The names are the Unity tags given to the level's trigger objects.
public enum AchievementTag
{
	SecretArea,
	PickupItem,
	SpecialTrick
}

public enum ButtonInput
{
	NotActive,
	GrabButton,
	GrindButton,
	KickButton,
	OllieButton
}

public enum NavigationAction
{
	HighLightItem
}

public enum eButtonState
{
	None,
	Normal,
	Hover
}

// CONST.GAME_UI: the phone layout or one of the iPad (4:3) layouts.
public enum UIType
{
	UIIphone,
	UIIpad,
	UIIpadRetina
}
