/*
 * Runs the congratulations screen, whose prefab name is set before the base setup runs. A continue
 * button is wired both for direct clicks and for controller navigation, and either path ends in
 * OnContinue, which plays the back sound and loads the session result level. Navigate and OK input
 * handlers are bound in OnEnableImpl and unbound in OnDisableImpl.
 */
using UnityEngine;

public class CongratsHandler : UIController
{
	public override void Awake()
	{
	    prefabName = "CONGRATS_";
		base.Awake();
	}
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		
		// Set continue button
		UIButton btn = null;
		GameObject go = Utils.FindChildByName(prefabGO, "BTN_CONTINUE", false);
		btn = go.GetComponent<UIButton>();
        // The click path calls OnContinue by name on this handler. AddNavButton gets the same
        // name, so an OK press reaches it too through SendMessage in OnItemSelect.
        btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnContinue";
		AddNavButton(go, null, null, null, null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

		UISoundController.GetInstance().PlayUIMusic(false);
        DorbeBex.DorbeBexs.GetInstance().Analytics.LogEvent("Congrats_Screen");
        // FindNextNav runs only when RRInput reports an active controller.
        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }

        if (DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented())
        {
            DorbeBex.DorbeBexs.GetInstance().MediationController.CloseBannerAd();
        }    
	}
	
	void OnContinue()
	{
        PlaySoundById(UISound.BACK_SOUND);
		StartCoroutine(LoadLevelByName(CONST.SESSION_RESULT));
	}
	
	protected override void OnEnableImpl()
	{
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
	}

    protected override void OnDisableImpl()
    {
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
    }

    private void OnItemSelect(ref eInputEvent evt)
    {
        // An OK event already flagged as dirty is ignored. Otherwise the method named by the
        // current nav's CallBack, such as "OnContinue", is invoked by SendMessage.
        if(!evt.isDirty && CanUseCaurrentNav && CanBeActiveNav())
        {
			SendMessage(currentNav.CallBack);
        }
    }

    private void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
    {
        if(CanUseCaurrentNav && CanBeActiveNav())
        {
            UIButtonNavigation newNav = GetNavigationObject(currentNav.owner, direction);
            // If there is no neighbour in that direction, the current selection is kept and only a
            // log line is written.
            if(newNav != null)
            {
                // The old owner is set inactive before currentNav is reassigned, so only the newly
                // chosen control is left highlighted.
                SetUIControlState(currentNav.owner, false);
                currentNav = newNav;
                SetUIControlState(currentNav.owner, true);
            }
            else
            {
                Debug.Log("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
            }
        }
    }
}
