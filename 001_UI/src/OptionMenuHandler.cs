/*
 * Runs the options screen. Start finds the section objects inside prefabGO, binds each button to a
 * method of this component by name, builds the controller navigation graph, takes a snapshot of
 * the saved settings and shows the game-settings tab. Tabs change through SyncSettingsBTN, which
 * shows one section and records the active tab in currentState. Each setting arrow reads the
 * current value from PlayerPrefs and steps it, and the matching Set method writes it back and
 * updates its toggle. Profile slots go through DisplayProfileDetail, which tracks
 * selectedProfileIndex; name, erase, reset and restore actions use popups whose callbacks are
 * named by string. Input and popup events are bound in OnEnableImpl and unbound in OnDisableImpl,
 * and m_localPopupOpend holds back controller handling while a popup is open.
 */
using UnityEngine;
using System;
using DorbeBex;
using System.Collections.Generic;

/// <summary>
/// Members used here without a declaration, such as prefabGO, prefabName, isTV, m_popupQueue,
/// NextPopup, AddNavButton, SetNavBy, currentNav, CanUseCaurrentNav and PlaySoundById, come from
/// UIController.
/// </summary>
public class OptionMenuHandler : UIController
{
    /// <summary>
    /// Tabs of the menu, starting at GameSettings = 0. NotDefined is only the value currentState
    /// holds before Start calls SyncStateButtons with GameSettings.
    /// </summary>
    enum OptionMenuState
    {
        GameSettings = 0,
        ProfileSettings,
        PartnerSettings,
        CreditPage,
        LangPage,
        NotDefined,
    }

    /// <summary>
    /// Top-level sections found under prefabGO in Start. Each Show method turns on one of
    /// creditsGO, profilesGO, partnerGO and gameOptionsGO and turns the other three off.
    /// </summary>
    GameObject bgLayerGO;
    GameObject buttonsGO;
    GameObject creditsGO;
    GameObject langGO;
    GameObject gameOptionsGO;
    GameObject profilesGO;
    GameObject partnerGO;
    GameObject userProfileGO;

    /// <summary>
    /// Title whose toggle state names the visible tab (SETTINGS, PROFILES, PARTNERS, CREDITS). The
    /// Show methods test titleTOGGLE before they set that state.
    /// </summary>
    GameObject titleGO;
    SpriteText titleText;
    UIStateToggleBtn titleTOGGLE;
    /// <summary>
    /// After ConfigSharedBTN runs, continueBTN holds the BTN_CONTINUE button. The intro tween in
    /// ShowGameSettings and every slide-out method move its transform.
    /// </summary>
    RRUIButton backBTN;
    RRUIButton continueBTN;

    /// <summary>
    /// Tab toggles bound in ConfigSharedBTN. SyncStateButtons turns the four tabs it handles OFF
    /// and then turns the active one ON.
    /// </summary>
    UIStateToggleBtn gameSettingsBTN;
    UIStateToggleBtn profileSettingsBTN;
    UIStateToggleBtn creditSettingsBTN;
    UIStateToggleBtn langSettingsBTN;
    UIStateToggleBtn partnersSettingsBTN;

    GameObject profileLeftGO;
    GameObject profileRightGO;

    /// <summary>
    /// Tab last recorded by SyncStateButtons. SyncSettingsBTN compares against it so that choosing
    /// the visible tab again does not rebuild the section. OnChangeNavigation uses it to decide
    /// which tab gets focus.
    /// </summary>
    OptionMenuState currentState = OptionMenuState.NotDefined;
    /// <summary>
    /// Toggle of each profile slot. Index 0..4 matches SLOT_1..SLOT_5 and is the same index passed
    /// to PlayerProfileManager.
    /// </summary>
    UIStateToggleBtn[] slotList = new UIStateToggleBtn[ 5 ];

    /// <summary>
    /// xOffSet is the local x distance (20 units) that panels slide from or to. simulationTime is
    /// the tween length in seconds, and the slide-out methods also use it as the Invoke delay so
    /// the next section appears as the tween ends.
    /// </summary>
    float xOffSet = 20.0f;
    float simulationTime = 0.35f;

    /// <summary>
    /// Settings snapshot taken by SyncGameSettings during Start. OnCancelGameSettings pushes these
    /// values back through the Set methods to undo changes made on this screen.
    /// </summary>
    AudioLevel oldMusicLevel;
    AudioLevel oldSoundLevel;
    ToggleValue oldCommentary;
    ToggleValue oldAutoSubmit;
    ToggleValue oldLBState;
    SteeringSystem oldSteering;
    TruckLevel oldTruckLevel;
    QLevel oldQuality;

    /// <summary>
    /// Left and right halves of the settings section. ShowGameSettings slides them in from the
    /// sides, and GameSettingSlideOut slides them out.
    /// </summary>
    GameObject settingsLeftGO;
    GameObject settingsRightGO;
    /// <summary>
    /// Tab button objects that ConfigGameSettings finds. ConfigPartnerSettings and
    /// ConfigCreditSettings read them later as navigation neighbours, so ConfigGameSettings must
    /// run before those two.
    /// </summary>
    GameObject _btnPartner;
    GameObject _btnCredit;
    GameObject _btnLanguage;
   

    /// <summary>
    /// TOGGLE child of each setting row. Every Set method reads the UIStateToggleBtn from one of
    /// these and sets its state to the enum value's name.
    /// </summary>
    GameObject btnCommentGO;
    GameObject btnCommentToggle;
    GameObject btnMusicToggle;
    GameObject btnSoundToggle;
    GameObject btnStreeingToggle;
    GameObject btnTrucksToggle;
    GameObject btnQualityToggle;
    GameObject btnSubmitToggle;
    GameObject btnDefaultToggle;

    /// <summary>
    /// Set by HowToPlay and MoveList while the tutorial or trick list is open. While it is true,
    /// OnBack does nothing; OnPopupDone and OnViewTrickClose clear it.
    /// </summary>
    bool trickIsViewing;
    /// <summary>
    /// Lets ShowGameSettings reload the controls and play the slide-in only on the first call.
    /// Every call clears it at the end.
    /// </summary>
    bool isFirstViewing = true;

    /// <summary>
    /// Tab button last chosen through a SwitchTo method. OnGamePadClose closes the pad on a toggle
    /// only when that toggle is this tab.
    /// </summary>
    GameObject m_selectedTab = null;

	/// <summary>
	/// Slot shown in the detail panel, set by DisplayProfileDetail. The name, erase, reset and
	/// rename callbacks all act on this index, so it must be current before their popups confirm.
	/// </summary>
	int selectedProfileIndex;
    /// <summary>
    /// Name last written to the detail panel, or EMPTY for an empty slot. ProfileRename passes it
    /// as the popup's starting text.
    /// </summary>
    string selectedProfileName = "";
    /// <summary>
    /// Each logo handler sets this link before it opens the confirmation popup, and OnOpenURL reads
    /// it after the user agrees. The last logo pressed decides which link opens.
    /// </summary>
    string urlToOpen = "";

    //language
    GameObject _enGO;
    GameObject _frGO;
    GameObject _itGO;
    GameObject _deGO;
    GameObject _esGO;
    GameObject _koGO;
    GameObject _ptGO;
    GameObject _zhGO;
    GameObject _jaGO;

    UIStateToggleBtn _enBTN;
    UIStateToggleBtn _frBTN;
    UIStateToggleBtn _itBTN;
    UIStateToggleBtn _deBTN;
    UIStateToggleBtn _esBTN;
    UIStateToggleBtn _koBTN;
    UIStateToggleBtn _ptBTN;
    UIStateToggleBtn _zhBTN;
    UIStateToggleBtn _jaBTN;

    /// <summary>
    /// Halves of the credits section that CreditSlideOut moves out.
    /// </summary>
    GameObject creditLeftGO;
    GameObject creditRightGO;

    /// <summary>
    /// Target local positions for the slide-in tweens in ShowGameSettings; each tween moves only
    /// the x component to these values.
    /// </summary>
    Vector3 backBTNdefaultPos = new Vector3();
    Vector3 continueBTNdefaultPos = new Vector3();
    Vector3 titleGOdefaultPos = new Vector3();
    Vector3 settingsRightGOdefaultPos = new Vector3();
    Vector3 settingsLeftGOdefaultPos = new Vector3();

    /// <summary>
    /// True between OnPopupOpen and OnPopupDone. It stops OnControllerBack and OnGamePadOpen from
    /// acting while a popup, the trick list or the tutorial is up.
    /// </summary>
    bool m_localPopupOpend = false;
    /// <summary>
    /// Navigation node that had focus when a popup opened. OnPopupDone gives focus back to its
    /// owner.
    /// </summary>
    UIButtonNavigation m_lastNav;

    /// <summary>
    /// prefabName is set before base.Awake, so the base class already has it during its own Awake.
    /// </summary>
    public override void Awake()
    {
        prefabName = "OPTION_MENU_";

        base.Awake();
    }

    private static bool m_forceLanguageSelectTab = false;
    override public void Start()
    {
        base.Start();
        // The section lookups must come before the Config calls, because those calls search inside
        // these objects.
        bgLayerGO = Utils.FindChildByName( prefabGO, "BG_LAYER" );
        buttonsGO = Utils.FindChildByName( prefabGO, "BUTTONS" );
        creditsGO = Utils.FindChildByName( prefabGO, "CREDITS" );
        gameOptionsGO = Utils.FindChildByName( prefabGO, "SETTINGS" );
        profilesGO = Utils.FindChildByName( prefabGO, "PROFILES" );
		partnerGO = Utils.FindChildByName( prefabGO, "PARTNERS" );
		userProfileGO = Utils.FindChildByName( prefabGO, "PROFILE_INFO" );
		
        // Order matters: ConfigProfile fills slotList before ConfigGameSettings links slot objects
        // into navigation. ConfigGameSettings sets _btnPartner and _btnCredit before
        // ConfigPartnerSettings and ConfigCreditSettings use them as neighbours.
        ConfigCommon();
        ConfigUserInfo();
        ConfigSharedBTN();
        ConfigProfile();
        ConfigLanguage();
        ConfigGameSettings();
        ConfigCreditSettings();
        ConfigPartnerSettings();

        SetDefaultPos();

        // The snapshot is taken before any Set call writes PlayerPrefs, so OnCancelGameSettings
        // restores the values the screen opened with.
        SyncGameSettings();
        // Marks GameSettings as current and its tab ON. ShowGameSettings is then called directly
        // rather than through SyncSettingsBTN, so no selection sound plays on entry.
        SyncStateButtons( OptionMenuState.GameSettings );
        ShowGameSettings();

        // A banner ad is requested only when the mediation service reports that it is implemented.
        if (DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented())
        {
            DorbeBex.DorbeBexs.GetInstance().MediationController.ShowBannerAd();        
        }

        // Puts CheckPendingReward on the inherited popup queue and asks the queue to show its next
        // entry.
        m_popupQueue.Enqueue(CheckPendingReward);

        NextPopup();
    }

    /// <summary>
    /// Once the queued popups are done, a focus node is chosen only when a controller is active.
    /// Touch-only play gets no highlighted button.
    /// </summary>
    protected override void OnQueueComplete()
    {
        if(RRInput.AnyActiveController())
        {
            FindNextNav();
        }
    }
    /// <summary>
    /// Every handler bound here is unbound in OnDisableImpl. A new binding needs both sides,
    /// because the static popup, trick-list, tutorial and purchase events would otherwise keep
    /// calling this component after it is disabled.
    /// </summary>
    protected override void OnEnableImpl()
    {
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.BindCancelEvent(OnControllerBack);
        // The controller cancel button and the device back key both go to OnControllerBack.
        RRInput.Instance.BindDeviceBackEvent(OnControllerBack);
        // Popups, the trick list and the tutorial share one pair of open and done handlers, so all
        // three block and restore navigation the same way.
        PopUpController.onPopupOpen += OnPopupOpen;
        PopUpController.onPopupDone += OnPopupDone;
        TrickListHandler.onTrickListOpen += OnPopupOpen;
        TrickListHandler.onTrickListDone += OnPopupDone;
        TutorialHandler.onTutorialDone += OnPopupDone;
        TutorialHandler.onTutorialOpen += OnPopupOpen;
        PluginController.purchaseDone += onPurchaseDone;
        DorbeBex.RRIAP.OnProductRestoredEvent += onIAPRestored; 
        DorbeBex.RRIAP.OnProductPurchasedFailEvent += onIAPRestoreFailed;

        // The banner-size callback is attached only when mediation exists and is implemented, the
        // same test used to detach it in OnDisableImpl.
        if (DorbeBex.DorbeBexs.GetInstance().MediationController != null)
        {
            if (DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented())
            {
                DorbeBex.DorbeBexs.GetInstance().MediationController.getBannerTypeForScene += MediationController_getBannerTypeForScene;
            }
        }
    }

    /// <summary>
    /// Asks for a medium-rectangle banner on TV builds and a tablet-size banner everywhere else.
    /// </summary>
    FenmeRen.eSceneAdSize MediationController_getBannerTypeForScene()
    {
        return (isTV == true) ? (FenmeRen.eSceneAdSize.eSceneAdSize_mediumRectangle) : FenmeRen.eSceneAdSize.eSceneAdSize_tablet;
    }

    /// <summary>
    /// Runs when a restore attempt finishes. It refreshes the name and EXP header, then CleanUpShop
    /// removes the input lock and timeout set by OnRestore or RestoreIAP. The success popup appears
    /// only when products were actually restored.
    /// </summary>
    void onIAPRestored(bool aWereProductsRestored)
    {
        ConfigUserInfo();
        CleanUpShop();

        if (aWereProductsRestored == true)
        {
            PopUpController.GetInstance().ShowSmallInfoPopup(EN_LANG.IAP_RESTORED, EN_LANG.SUCCESSFUL_TEXT, null, null, false);
        }
    }

    /// <summary>
    /// A failed purchase or restore only clears the lock and activity view; no message is shown
    /// here.
    /// </summary>
    void onIAPRestoreFailed()
    {
        CleanUpShop();
    }

    /// <summary>
    /// Reached from a restore callback or from the timeout Invoke in OnRestore or RestoreIAP.
    /// CancelInvoke runs first so that a callback arriving before the timeout stops the pending
    /// second call.
    /// </summary>
    void CleanUpShop()
    {
        CancelInvoke("CleanUpShop");
        UIManager.instance.UnlockInput();
        UIManager.instance.ClearInputLock();
        if(DorbeBex.DorbeBexs.GetInstance().ActivityView.IsImplemented())
        {
            DorbeBex.DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(false, 0);
        }
    }

    /// <summary>
    /// Mirrors OnEnableImpl one handler at a time, including the same mediation test before the
    /// banner callback is removed.
    /// </summary>
    protected override void OnDisableImpl()
    {
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.UnbindCancelEvent(OnControllerBack);

        RRInput.Instance.UnbindDeviceBackEvent(OnControllerBack);
        PopUpController.onPopupOpen -= OnPopupOpen;
        PopUpController.onPopupDone -= OnPopupDone;
        TrickListHandler.onTrickListOpen -= OnPopupOpen;
        TrickListHandler.onTrickListDone -= OnPopupDone;
        TutorialHandler.onTutorialDone -= OnPopupDone;
        TutorialHandler.onTutorialOpen -= OnPopupOpen;
        PluginController.purchaseDone -= onPurchaseDone;
        DorbeBex.RRIAP.OnProductRestoredEvent -= onIAPRestored;
        DorbeBex.RRIAP.OnProductPurchasedFailEvent -= onIAPRestoreFailed;

        if (DorbeBex.DorbeBexs.GetInstance().MediationController != null)
        {
            if (DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented())
            {
                DorbeBex.DorbeBexs.GetInstance().MediationController.getBannerTypeForScene -= MediationController_getBannerTypeForScene;
            }
        }
    }
    /// <summary>
    /// The title is display-only, so input on its toggle is disabled.
    /// </summary>
    void ConfigCommon()
    {
        titleGO = Utils.FindChildByName( bgLayerGO , "TITLE" );
        titleTOGGLE = titleGO.GetComponent<UIStateToggleBtn>();
        titleTOGGLE.controlIsEnabled = false;
        
        // The title is hidden on non-TV devices when mediation is implemented.
        if( DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented() == true && isTV == false )
        {
            titleTOGGLE.SendMessage( "Hide" , true , SendMessageOptions.DontRequireReceiver );
        }

    }

    /// <summary>
    /// Rewrites the header from the current profile. It is called again after a purchase, a
    /// restore, profile creation and every switch to a filled slot. GetCurrentProfile must return a
    /// profile here, because its Name and ExpPoint are read directly.
    /// </summary>
    void ConfigUserInfo()
    {
        SpriteText _st;
        GameObject _nameGO = null;
        GameObject _expGO = null;
        PlayerProfile _currentProfile = PlayerProfileManager.GetCurrentProfile();

        _nameGO = Utils.FindChildByName( userProfileGO , "NAME" );
        _expGO = Utils.FindChildByName( userProfileGO , "PTS" );

        _st = _nameGO.GetComponent<SpriteText>();
        // For a profile named sam with 1200 points, the header shows NAME: SAM and 1200 EXP.
        _st.Text = "NAME: " + _currentProfile.Name.ToUpper();
        _st = _expGO.GetComponent<SpriteText>(); 
        _st.Text = _currentProfile.ExpPoint + " EXP";
    }

    /// <summary>
    /// Binds the shared buttons by method name. BTN_BACK and BTN_CONTINUE both call OnContinue, and
    /// continueBTN holds BTN_CONTINUE once the second lookup is done.
    /// </summary>
    void ConfigSharedBTN()
    {
        GameObject _btnGO = null;

        _btnGO = Utils.FindChildByName( buttonsGO , "BTN_BACK" );
        continueBTN = _btnGO.GetComponent<RRUIButton>();
        continueBTN.scriptWithMethodToInvoke = this;
        continueBTN.methodToInvoke = "OnContinue";
        
        _btnGO = Utils.FindChildByName( buttonsGO , "BTN_CONTINUE" );
        continueBTN = _btnGO.GetComponent<RRUIButton>();
        continueBTN.scriptWithMethodToInvoke = this;
        continueBTN.methodToInvoke = "OnContinue";
        // BTN_CONTINUE is turned off, which leaves BTN_BACK as the visible way out of the screen.
        _btnGO.SetActive( false );
        
        _btnGO = Utils.FindChildByName( buttonsGO , "CREDITS_BTN" );
        GameObject _creditsBTN = _btnGO;
        creditSettingsBTN = _btnGO.GetComponent<UIStateToggleBtn>();
        creditSettingsBTN.scriptWithMethodToInvoke = this;
        creditSettingsBTN.methodToInvoke = "SwitchToCredit";
        
        _btnGO = Utils.FindChildByName( buttonsGO , "SETTINGS_BTN" );
        GameObject _settingsBTN = _btnGO;
        gameSettingsBTN = _btnGO.GetComponent<UIStateToggleBtn>();
        gameSettingsBTN.scriptWithMethodToInvoke = this;
        gameSettingsBTN.methodToInvoke = "SwitchToGame";
        
        _btnGO = Utils.FindChildByName( buttonsGO , "PROFILES_BTN" );
        GameObject _profilesBTN = _btnGO;
        profileSettingsBTN = _btnGO.GetComponent<UIStateToggleBtn>();
        profileSettingsBTN.scriptWithMethodToInvoke = this;
        profileSettingsBTN.methodToInvoke = "SwitchToProfile";

        _btnGO = Utils.FindChildByName( buttonsGO , "PARTNERS_BTN" );
        GameObject _partnersBTN = _btnGO;
        partnersSettingsBTN = _btnGO.GetComponent<UIStateToggleBtn>();
        partnersSettingsBTN.scriptWithMethodToInvoke = this;
        partnersSettingsBTN.methodToInvoke = "SwitchToPartner";

        // Extra spacing is applied to the four tab buttons only when CONST reports the resolution
        // text 827 and FenmeRenController.IsVaild() returns true.
        if( CONST.GetResolutionText() == "827" && FenmeRen.FenmeRenController.IsVaild() == true )
        {
            ApplyGameObjectSpacing(new GameObject[] { _creditsBTN, _partnersBTN, _profilesBTN, _settingsBTN });
        }
    }

    /// <summary>
    /// Sets the two headings, binds the four action buttons, fills the five slots through
    /// AdjustProfile and stores their toggles in slotList. The toggles call Slot1..Slot5, which
    /// select index 0..4.
    /// </summary>
    override protected void ConfigProfile()
    {
        RRUIButton aButton = null;
        GameObject _tempGO = null;
        SpriteText _spriteText = null;
        GameObject _profileRootGO = null;
        GameObject _detailRootGO = null;
        GameObject _slotRootGO = null;

        profileLeftGO = Utils.FindChildByName( profilesGO , "LEFT_SIDE" );
        profileRightGO = Utils.FindChildByName( profilesGO , "RIGHT_SIDE" );

        _tempGO = Utils.FindChildByName( profileLeftGO , "TEXT_PROFILE_TITLE" );
        _spriteText = _tempGO.GetComponent<SpriteText>();
        _spriteText.Text = EN_LANG.PROFILE_TITLE_TEXT;

        _tempGO = Utils.FindChildByName( profileRightGO , "TEXT_DETAIL_TITLE" );
        _spriteText = _tempGO.GetComponent<SpriteText>();
        _spriteText.Text = EN_LANG.PROFILE_DETAIL_TEXT;

        _slotRootGO = Utils.FindChildByName( profilesGO , "SLOTS" );

        _tempGO = Utils.FindChildByName( profilesGO , "BTN_ERASE" );
        aButton = _tempGO.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "ProfileErase";
        
        _tempGO = Utils.FindChildByName( profilesGO , "BTN_RENAME" );
        aButton = _tempGO.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "ProfileRename";

        _tempGO = Utils.FindChildByName( profilesGO , "BTN_RESET" );
        aButton = _tempGO.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "ProfileResetData";

        // The restore button's click calls RestoreIAP. Its navigation entry in ConfigGameSettings
        // names OnRestore, which performs the same steps.
        _tempGO = Utils.FindChildByName( profilesGO , "BTN_RESTORE" );
        aButton = _tempGO.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "RestoreIAP";
        // PROFILE 1
        _tempGO = Utils.FindChildByName( _slotRootGO , "SLOT_1" );
        // Each slot's name text is written before its toggle is stored; slot N maps to profile
        // index N - 1.
        AdjustProfile( _tempGO , 0 );
        slotList[0] = Utils.FindChildByName( _tempGO , "TOGGLE" ).GetComponent<UIStateToggleBtn>();
        slotList[0].scriptWithMethodToInvoke = this;
        slotList[0].methodToInvoke = "Slot1";
        // PROFILE 2
        _tempGO = Utils.FindChildByName( _slotRootGO , "SLOT_2" );
        AdjustProfile( _tempGO , 1 );
        slotList[1] = Utils.FindChildByName( _tempGO , "TOGGLE" ).GetComponent<UIStateToggleBtn>();
        slotList[1].scriptWithMethodToInvoke = this;
        slotList[1].methodToInvoke = "Slot2";
        // PROFILE 3
        _tempGO = Utils.FindChildByName( _slotRootGO , "SLOT_3" );
        AdjustProfile( _tempGO , 2 );
        slotList[2] = Utils.FindChildByName( _tempGO , "TOGGLE" ).GetComponent<UIStateToggleBtn>();
        slotList[2].scriptWithMethodToInvoke = this;
        slotList[2].methodToInvoke = "Slot3";
        // PROFILE 4
        _tempGO = Utils.FindChildByName( _slotRootGO , "SLOT_4" );
        AdjustProfile( _tempGO , 3 );
        slotList[3] = Utils.FindChildByName( _tempGO , "TOGGLE" ).GetComponent<UIStateToggleBtn>();
        slotList[3].scriptWithMethodToInvoke = this;
        slotList[3].methodToInvoke = "Slot4";
        // PROFILE 5
        _tempGO = Utils.FindChildByName( _slotRootGO , "SLOT_5" );
        AdjustProfile( _tempGO , 4 );
        slotList[4] = Utils.FindChildByName( _tempGO , "TOGGLE" ).GetComponent<UIStateToggleBtn>();
        slotList[4].scriptWithMethodToInvoke = this;
        slotList[4].methodToInvoke = "Slot5";
    }

    /// <summary>
    /// Reads every setting with the same defaults used by ShowGameSettings and the arrow handlers
    /// (NORMAL, ON, TOUCH_PAD, EIGHT_PACK, HIGH). If a default changes in only one place,
    /// cancelling could restore a value different from the one shown.
    /// </summary>
    void SyncGameSettings()
    {
        oldMusicLevel = (AudioLevel)PlayerPrefs.GetInt( CONST.KEY_MUSIC_LEVEL , (int)AudioLevel.NORMAL );
        oldSoundLevel = (AudioLevel)PlayerPrefs.GetInt( CONST.KEY_SOUND_LEVEL , (int)AudioLevel.NORMAL );
        oldCommentary = (ToggleValue)PlayerPrefs.GetInt( CONST.KEY_COMMENTARY , (int)ToggleValue.ON );
        oldAutoSubmit = (ToggleValue)PlayerPrefs.GetInt( CONST.KEY_AUTO_SUBMIT , (int)ToggleValue.ON );
        oldLBState = (ToggleValue)PlayerPrefs.GetInt( CONST.KEY_LB_DEFAULT , (int)ToggleValue.ON );
        oldSteering = (SteeringSystem)PlayerPrefs.GetInt( CONST.KEY_STEERING_MODE , (int)SteeringSystem.TOUCH_PAD );
        oldTruckLevel = (TruckLevel)PlayerPrefs.GetInt( CONST.KEY_TRUCKS_TYPE , (int)TruckLevel.EIGHT_PACK );
        oldQuality = (QLevel)PlayerPrefs.GetInt( CONST.KEY_QUALITY_LEVEL , (int)QLevel.HIGH );
    }
    
    /// <summary>
    /// Pushes the snapshot back through the Set methods, which update the toggles and PlayerPrefs
    /// together. The music setter also reapplies the UI music volume.
    /// </summary>
    void OnCancelGameSettings()
    {
        SetMusicFX( oldMusicLevel );
        SetSoundFX( oldSoundLevel );
        SetCommentary( oldCommentary );
        SetLBSubmitMode( oldAutoSubmit );
        SetLBMode( oldLBState );
        SetSteering( oldSteering );
        SetTrucks( oldTruckLevel );
        SetQaulity( oldQuality );
    }
    
    /// <summary>
    /// Binds the arrows of each setting row, hides the steering row on TV and raises the trucks row
    /// there, and hides the quality and leaderboard rows. It then builds the controller navigation
    /// graph across settings, tabs, profile buttons, partner and credit logos.
    /// </summary>
    void ConfigGameSettings()
    {
        RRUIButton aButton = null;
        GameObject _settingsGo = null;
        GameObject _tempGo = null;

        settingsLeftGO = Utils.FindChildByName( gameOptionsGO , "LEFT_SIDE" );
        settingsRightGO = Utils.FindChildByName( gameOptionsGO , "RIGHT_SIDE" );

        _settingsGo = Utils.FindChildByName( gameOptionsGO , "COMMENTS" );
        btnCommentToggle = Utils.FindChildByName( _settingsGo , "TOGGLE" );
        GameObject btnCommentLeftArrow = null;
        GameObject btnCommentRightArrow = null;
        // The out parameters return this row's LEFT and RIGHT arrows so the navigation calls below
        // can link them.
        SetArrowCallBacksAndGameObjects( _settingsGo , out btnCommentLeftArrow , out btnCommentRightArrow , "CommentaryLeft" , "CommentaryRight" );
        
        _settingsGo = Utils.FindChildByName( gameOptionsGO , "MUSIC_FX" );
        btnMusicToggle = Utils.FindChildByName( _settingsGo , "TOGGLE" );
        GameObject btnMusicLeftArrow = null;
        GameObject btnMusicRightArrow = null;
        SetArrowCallBacksAndGameObjects( _settingsGo , out btnMusicLeftArrow , out btnMusicRightArrow , "AudioLeft" , "AudioRight" );

        _settingsGo = Utils.FindChildByName( gameOptionsGO , "SOUND_FX" );
        btnSoundToggle = Utils.FindChildByName( _settingsGo , "TOGGLE" );
        GameObject btnSoundLeftArrow = null;
        GameObject btnSoundRightArrow = null;
        SetArrowCallBacksAndGameObjects( _settingsGo , out btnSoundLeftArrow , out btnSoundRightArrow , "SoundLeft" , "SoundRight" );

        // _tempGo keeps the row itself so it can be hidden or moved after its arrows are bound.
        _tempGo = _settingsGo = Utils.FindChildByName( gameOptionsGO , "STEERING" );
        btnStreeingToggle = Utils.FindChildByName( _settingsGo , "TOGGLE" );
        GameObject btnStreeingLeftArrow = null;
        GameObject btnStreeingRightArrow = null;
        SetArrowCallBacksAndGameObjects( _settingsGo , out btnStreeingLeftArrow , out btnStreeingRightArrow , "SteeringLeft" , "SteeringRight" );
        // The steering row is deactivated on TV, but its arrows still appear in the navigation
        // entries below.
        if( isTV )
        {
            _tempGo.SetActive( false );
        }

        _tempGo = _settingsGo = Utils.FindChildByName( gameOptionsGO , "TRUCKS_FX" );
        btnTrucksToggle = Utils.FindChildByName( _settingsGo , "TOGGLE" );
        GameObject btnTrucksLeftArrow = null;
        GameObject btnTrucksRightArrow = null;
        SetArrowCallBacksAndGameObjects( _settingsGo , out btnTrucksLeftArrow , out btnTrucksRightArrow , "TrucksLeft" , "TrucksRight" );
        if( isTV )
        {
            // The trucks row is raised 1.75 units through transform.position, which is in world
            // space and not local space.
            _tempGo.transform.position = new Vector3( _tempGo.transform.position.x , _tempGo.transform.position.y + 1.75f , _tempGo.transform.position.z );
        }

        _tempGo = _settingsGo = Utils.FindChildByName( gameOptionsGO , "QUALITY" );
        btnQualityToggle = Utils.FindChildByName( _settingsGo , "TOGGLE" );
        GameObject btnQualityLeftArrow = null;
        GameObject btnQualityRightArrow = null;
        SetArrowCallBacksAndGameObjects( _settingsGo , out btnQualityLeftArrow , out btnQualityRightArrow , "QualityLeft" , "QualityRight" );
        // The quality row is always deactivated after its arrows are bound, but it is still
        // referenced in navigation.
        _tempGo.SetActive( false );

        _settingsGo = Utils.FindChildByName( gameOptionsGO , "BTN_HOW_TO_PLAY" );
        GameObject btnHow2PlayGo = _settingsGo;
        aButton = _settingsGo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "HowToPlay";

        _settingsGo = Utils.FindChildByName( gameOptionsGO, "BTN_TRICK_LIST" );
        GameObject btnTrickListGo = _settingsGo;
        aButton = _settingsGo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "MoveList";

        GameObject btnOwnMusicLeftArrow = null;

        // Leaderboard Settings
        _settingsGo = Utils.FindChildByName( gameOptionsGO , "LB_AUTO_SUBMIT" );
        GameObject btnAutoSubmitLeftArrow = null;
        GameObject btnAutoSubmitRightArrow = null;
        _settingsGo.SetActive( false );

        _settingsGo = Utils.FindChildByName( gameOptionsGO , "LB_DEFAULT" );
        GameObject btnDefaultLeftArrow = null;
        GameObject btnDefaultRightArrow = null;
        _settingsGo.SetActive( false );

        _settingsGo = Utils.FindChildByName( gameOptionsGO ,"PANEL_LB" );
        _settingsGo.SetActive( false );

        _settingsGo = Utils.FindChildByName( gameOptionsGO , "TEXT_LB" );
        _settingsGo.SetActive( false );

        // Objects collected from the other sections so the settings graph can link to tabs, the
        // exit buttons, profile buttons and logos.
        GameObject _btnSettingsGO = Utils.FindChildByName( buttonsGO , "SETTINGS_BTN" );
        GameObject _btnProfilesTab = Utils.FindChildByName( buttonsGO , "PROFILES_BTN" );
        _btnPartner = Utils.FindChildByName( buttonsGO , "PARTNERS_BTN" );
        _btnCredit = Utils.FindChildByName( buttonsGO , "CREDITS_BTN" );
        GameObject _btnCon = Utils.FindChildByName( buttonsGO , "BTN_CONTINUE" );
        GameObject _btnBack = Utils.FindChildByName( buttonsGO , "BTN_BACK" );
        GameObject _btnProfileReset = Utils.FindChildByName( profilesGO , "BTN_RESET" );
        GameObject _btnProfileRestore = Utils.FindChildByName( profilesGO , "BTN_RESTORE" );
        GameObject _btnProfileErase = Utils.FindChildByName( profilesGO , "BTN_ERASE" );
        GameObject _btnProfileRename = Utils.FindChildByName( profilesGO , "BTN_RENAME" );
        GameObject _btnPowGO = Utils.FindChildByName( partnerGO, "LOGO_POW" );
        GameObject _btnTellatixGO = Utils.FindChildByName( partnerGO, "LOGO_TELLATIX" );
        GameObject _btnCreditConditionGO = Utils.FindChildByName( creditsGO , "LOGO_REVOLUTION");
        GameObject _btnCreditTellatixGO = Utils.FindChildByName( creditsGO , "LOGO_TELLATIX" );

        // Every call here has the same form: the owner, four neighbour arrays that match left,
        // right, up and down (the tabs chain through the second array: settings, profiles,
        // partners, credits, language), and the method name that OnItemSelect sends. Back's third
        // array lists candidates in several sections, because only one section is active at a
        // time.
        AddNavButton( _btnBack , null , new GameObject[1]{ _btnCon } , new GameObject[6]{ btnTrickListGo , _btnProfileRename , _btnPowGO , _btnCreditConditionGO, _btnPartner, _btnCredit } ,
                     null , "OnContinue");
        AddNavButton( _btnCon , new GameObject[1]{ _btnBack } , null ,
                     new GameObject[4]{ _btnProfileRestore , _btnProfileReset, _btnPartner, _btnCredit },
                     null , "OnContinue");

        // Down from each tab goes to the first control of that tab's section: the music left
        // arrow, slot 1, or the partner and credit logos.
        AddNavButton( _btnSettingsGO , null , new GameObject[1]{ _btnProfilesTab } , null , 
                     new GameObject[1]{ btnMusicLeftArrow } , "SwitchToGame" );
        AddNavButton( _btnProfilesTab , new GameObject[1]{ _btnSettingsGO } , new GameObject[1]{ _btnPartner } , null , 
                     new GameObject[1]{ slotList[0].gameObject } , "SwitchToProfile" );
        AddNavButton( _btnPartner , new GameObject[1]{ _btnProfilesTab } , new GameObject[1]{ _btnCredit } , null , 
                     new GameObject[3]{ _btnTellatixGO , _btnCon , _btnBack } , "SwitchToPartner" );
        AddNavButton( _btnCredit , new GameObject[1]{ _btnPartner } , new GameObject[1]{ _btnLanguage } , null ,
                     new GameObject[3]{ _btnCreditTellatixGO , _btnCon , _btnBack } , "SwitchToCredit" );
        AddNavButton( _btnLanguage , new GameObject[1]{ _btnCredit } , null , null , 
                     new GameObject[1]{ _itGO } , "SwitchToLang" );

        AddNavButton( btnHow2PlayGo , new GameObject[1]{ _btnBack } , new GameObject[1]{ btnDefaultLeftArrow } , 
                    new GameObject[2]{ btnQualityLeftArrow , btnTrucksLeftArrow } , new GameObject[1]{ btnTrickListGo } , 
                    "HowToPlay" );
        AddNavButton( btnTrickListGo , new GameObject[1]{ _btnBack } , new GameObject[1]{ btnAutoSubmitLeftArrow } , 
                new GameObject[1]{ btnHow2PlayGo } , new GameObject[1]{ _btnBack } , 
                "MoveList" );
        AddNavButton( btnStreeingLeftArrow , null , new GameObject[1]{ btnStreeingRightArrow } , 
                    new GameObject[1]{ _btnSettingsGO } , new GameObject[1]{ btnTrucksLeftArrow } , 
                    "SteeringLeft" );
        AddNavButton( btnStreeingRightArrow , new GameObject[1]{ btnStreeingLeftArrow }, new GameObject[1]{ btnMusicLeftArrow } , 
                    new GameObject[1]{ _btnSettingsGO } , new GameObject[1]{ btnTrucksRightArrow } , 
                    "SteeringRight" );
        AddNavButton( btnTrucksLeftArrow , null , new GameObject[1]{ btnTrucksRightArrow } , 
                    new GameObject[2]{ btnStreeingLeftArrow , _btnSettingsGO } , 
                    new GameObject[3]{ btnQualityLeftArrow , btnOwnMusicLeftArrow, btnHow2PlayGo } , "TrucksLeft" );

        // On TV, right from the trucks arrow goes to music. On other builds it goes to sound.
        if (isTV)
        {
            AddNavButton(btnTrucksRightArrow, new GameObject[1] { btnTrucksLeftArrow }, new GameObject[1] { btnMusicLeftArrow },
                    new GameObject[2] { btnStreeingRightArrow, _btnSettingsGO },
                    new GameObject[3] { btnQualityRightArrow, btnOwnMusicLeftArrow, btnHow2PlayGo }, "TrucksRight");
        }
        else
        {
            AddNavButton(btnTrucksRightArrow, new GameObject[1] { btnTrucksLeftArrow }, new GameObject[1] { btnSoundLeftArrow },
                    new GameObject[2] { btnStreeingRightArrow, _btnSettingsGO },
                    new GameObject[3] { btnQualityRightArrow, btnOwnMusicLeftArrow, btnHow2PlayGo }, "TrucksRight");
        }

        AddNavButton( btnQualityLeftArrow , null , new GameObject[1]{ btnQualityRightArrow } , 
                    new GameObject[1]{ btnTrucksLeftArrow } , new GameObject[2]{ btnOwnMusicLeftArrow , btnHow2PlayGo } , 
                    "QualityLeft" );
        AddNavButton( btnQualityRightArrow , new GameObject[1]{ btnQualityLeftArrow } , new GameObject[1]{ btnCommentLeftArrow } , 
                    new GameObject[1]{ btnTrucksRightArrow } , new GameObject[2]{ btnOwnMusicLeftArrow , btnHow2PlayGo } , 
                    "QualityRight" );
        AddNavButton( btnOwnMusicLeftArrow , null , new GameObject[1]{ btnCommentLeftArrow } ,
                new GameObject[2]{ btnQualityLeftArrow , btnTrucksLeftArrow } , new GameObject[1]{ btnHow2PlayGo } , 
                "OwnMusic");
        // The music arrows lead up to the settings tab and down to the sound arrows. The sound
        // arrows lead down to commentary, which leads down toward the back button.
        AddNavButton( btnMusicLeftArrow , new GameObject[2]{ btnStreeingRightArrow , btnTrucksRightArrow } , new GameObject[1]{ btnMusicRightArrow } , 
                new GameObject[1]{ _btnSettingsGO } , new GameObject[1]{ btnSoundLeftArrow } , 
                "AudioLeft" );
        AddNavButton( btnMusicRightArrow , new GameObject[1]{ btnMusicLeftArrow } , null , 
                new GameObject[1]{ _btnSettingsGO } , new GameObject[1]{ btnSoundRightArrow } , 
                "AudioRight" );
        AddNavButton( btnSoundLeftArrow , new GameObject[1]{ btnTrucksRightArrow } , new GameObject[1]{ btnSoundRightArrow } , 
                new GameObject[1]{ btnMusicLeftArrow } , new GameObject[1]{ btnCommentLeftArrow } , 
                "SoundLeft" );
        AddNavButton( btnSoundRightArrow , new GameObject[1]{ btnSoundLeftArrow } , null , 
                new GameObject[1]{ btnMusicRightArrow } , new GameObject[1]{ btnCommentRightArrow } , 
                "SoundRight" );
        AddNavButton( btnCommentLeftArrow , new GameObject[2]{ btnQualityRightArrow , btnTrucksRightArrow } , 
                new GameObject[1]{ btnCommentRightArrow } , new GameObject[1]{ btnSoundLeftArrow } , 
                new GameObject[2]{ btnDefaultLeftArrow , _btnBack } , "CommentaryLeft" );
        AddNavButton( btnCommentRightArrow , new GameObject[1]{ btnCommentLeftArrow } , null , 
                new GameObject[1]{ btnSoundRightArrow } , new GameObject[2]{ btnDefaultRightArrow , _btnBack } , 
                "CommentaryRight" );
        AddNavButton( btnDefaultLeftArrow , new GameObject[2]{ btnOwnMusicLeftArrow , btnHow2PlayGo } , 
                new GameObject[1]{ btnDefaultRightArrow } , new GameObject[1]{ btnCommentLeftArrow } , 
                new GameObject[1]{ btnAutoSubmitLeftArrow } , "LBDefaultLeft" );
        AddNavButton( btnDefaultRightArrow , new GameObject[1]{ btnDefaultLeftArrow } , null , 
                new GameObject[1]{ btnCommentRightArrow } , new GameObject[1]{ btnAutoSubmitRightArrow } , 
                "LBDefaultRight" );
        AddNavButton( btnAutoSubmitLeftArrow , new GameObject[1]{ btnTrickListGo } , new GameObject[1]{ btnAutoSubmitRightArrow } , 
                new GameObject[1]{ btnDefaultLeftArrow } , null , 
                "AutoSubmitLeft" );
        AddNavButton( btnAutoSubmitRightArrow , new GameObject[1]{ btnAutoSubmitLeftArrow } , null , 
                new GameObject[1]{ btnDefaultRightArrow } , null , 
                "AutoSubmitRight" );
        // Reset and restore sit beside continue. Up from either goes to the profiles tab.
        AddNavButton( _btnProfileReset , new GameObject[1]{ _btnProfileErase } , new GameObject[2]{ _btnProfileRestore , _btnCon } , 
                new GameObject[1]{ _btnProfilesTab } , new GameObject[2]{ _btnCon , _btnBack } , 
                "ProfileResetData" );
        AddNavButton( _btnProfileRestore , new GameObject[1]{ _btnProfileReset } , new GameObject[1]{ _btnCon } , 
                new GameObject[1]{ _btnProfilesTab } , new GameObject[2]{ _btnCon , _btnBack } , 
                "OnRestore" );
        AddNavButton( _btnProfileErase , new GameObject[1]{ _btnProfileRename } , new GameObject[1]{ _btnProfileReset } , 
                new GameObject[1]{ slotList[4].gameObject } , new GameObject[1]{ _btnBack } , 
                "ProfileErase" );
        AddNavButton( _btnProfileRename , new GameObject[1]{ _btnBack } , new GameObject[1]{ _btnProfileErase } , 
                new GameObject[1]{ slotList[4].gameObject } , new GameObject[1]{ _btnBack } , 
                "ProfileRename" );
        // The slots chain vertically: up from slot 1 goes to the profiles tab, and down from slot
        // 5 goes to rename. Every slot goes left to back and right to reset.
        AddNavButton( slotList[0].gameObject , new GameObject[1]{ _btnBack } , new GameObject[1]{ _btnProfileReset } , 
                new GameObject[1]{ _btnProfilesTab } , new GameObject[1]{ slotList[1].gameObject } , 
                "Slot1" );
        AddNavButton( slotList[1].gameObject , new GameObject[1]{ _btnBack } , new GameObject[1]{ _btnProfileReset } , 
                new GameObject[1]{ slotList[0].gameObject } , new GameObject[1]{ slotList[2].gameObject } , 
                "Slot2" );
        AddNavButton( slotList[2].gameObject , new GameObject[1]{ _btnBack } , new GameObject[1]{ _btnProfileReset } , 
                new GameObject[1]{ slotList[1].gameObject } , new GameObject[1]{ slotList[3].gameObject } , 
                "Slot3" );
        AddNavButton( slotList[3].gameObject , new GameObject[1]{ _btnBack } , new GameObject[1]{ _btnProfileReset } , 
                new GameObject[1]{ slotList[2].gameObject } , new GameObject[1]{ slotList[4].gameObject } , 
                "Slot4" );
        AddNavButton( slotList[4].gameObject , new GameObject[1]{ _btnBack } , new GameObject[1]{ _btnProfileReset } , 
                new GameObject[1]{ slotList[3].gameObject } , new GameObject[1]{ _btnProfileRename } , 
                "Slot5" );
    }

    /// <summary>
    /// Binds a toggle's click to a named method on this component.
    /// </summary>
    void SetToggleAction( GameObject go, string callBack)
    {
        UIStateToggleBtn _uiToggle = null;
        _uiToggle = go.GetComponent<UIStateToggleBtn>();
        _uiToggle.scriptWithMethodToInvoke = this;
        _uiToggle.methodToInvoke = callBack;
    }

    /// <summary>
    /// Same binding as SetArrowCallBacksAndGameObjects, but it returns the TAB area instead of the
    /// two arrows.
    /// </summary>
    GameObject SetArrowCallBack( GameObject go , string leftCallBack , string rightCallBack  )
    {
        RRUIButton aButton = null;
        UIButtonGestureDetection gestureDetection = null;

        GameObject aLeftArrow = Utils.FindChildByName( go , "LEFT" );
        GameObject aRightArrow = Utils.FindChildByName( go , "RIGHT" );
        GameObject aToggle = Utils.FindChildByName( go , "TOGGLE" );

        GameObject aDetectionTAB = Utils.FindChildByName( go , "TAB" );

        aButton = aLeftArrow.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = leftCallBack;

        aButton = aRightArrow.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = rightCallBack;

        aButton = aDetectionTAB.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = rightCallBack;

        SetToggleAction( aToggle , rightCallBack );

        return aDetectionTAB;
    }
    /// <summary>
    /// The TAB area and the TOGGLE both get the right-arrow callback, so tapping the value steps it
    /// forward the same way the right arrow does.
    /// </summary>
    void SetArrowCallBacksAndGameObjects( GameObject go , 
                                         out GameObject aLeftArrow , out GameObject aRightArrow , 
                                         string leftCallBack , string rightCallBack  )
    {
        RRUIButton aButton = null;
        UIButtonGestureDetection gestureDetection = null;

        aLeftArrow = Utils.FindChildByName( go , "LEFT" );
        aRightArrow = Utils.FindChildByName( go , "RIGHT" );
        GameObject aToggle = Utils.FindChildByName( go , "TOGGLE" );

        GameObject aDetectionTAB = Utils.FindChildByName( go , "TAB" );

        aButton = aLeftArrow.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = leftCallBack;

        aButton = aRightArrow.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = rightCallBack;

        aButton = aDetectionTAB.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = rightCallBack;

        SetToggleAction( aToggle , rightCallBack );
    }

	/// <summary>
	/// Hides the base OnBack. It is ignored while the tutorial or trick list is open. Otherwise it
	/// closes an open popup, or with no popup it leaves through OnContinue.
	/// </summary>
	new public void OnBack()
	{
        PlaySoundById( UISound.BACK_SOUND );
        if( !trickIsViewing )
        {
            if (PopUpController.GetInstance().IsPopupActive() == true)
            {
                PopUpController.GetInstance().OnDone();
            }
            else if (PopUpController.GetInstance().IsPopupActive() == false)
            {
                PlaySoundById( UISound.BACK_SOUND );
                OnContinue();
            }
            else
            {
                PlaySoundById( UISound.LOCKED_SOUND );
            }
        }
	}

	/// <summary>
	/// Restores the snapshot before loading the main menu, so changes made on this screen are
	/// thrown away.
	/// </summary>
	void OnRollBack()
	{
        OnCancelGameSettings();
		StartCoroutine( LoadLevelByName( CONST.MAIN_MENU ));
	}

	void OnRollBackCencel()
	{
    }

    /// <summary>
    /// Leaves for the main menu. Each Set method has already written PlayerPrefs, so there is
    /// nothing left to save on exit.
    /// </summary>
    public void OnContinue()
    {
        PlaySoundById( UISound.CONTINUE_SOUND );
        StartCoroutine( LoadLevelByName( CONST.MAIN_MENU ));
    }

    /// <summary>
    /// Each SwitchTo method records its tab in m_selectedTab for OnGamePadClose and then hands the
    /// state to SyncSettingsBTN.
    /// </summary>
    public void SwitchToGame()
    {
        m_selectedTab = gameSettingsBTN.gameObject;
        SyncSettingsBTN( OptionMenuState.GameSettings );
    }

    public void SwitchToProfile()
    {
        m_selectedTab = profileSettingsBTN.gameObject;
        SyncSettingsBTN( OptionMenuState.ProfileSettings );
    }

    public void SwitchToPartner()
    {
        m_selectedTab = partnersSettingsBTN.gameObject;
        SyncSettingsBTN( OptionMenuState.PartnerSettings );
    }
    
    public void SwitchToCredit()
    {
        m_selectedTab = creditSettingsBTN.gameObject;
        SyncSettingsBTN( OptionMenuState.CreditPage );
    }

    public void SwitchToLang()
    {
        m_selectedTab = langSettingsBTN.gameObject;
        SyncSettingsBTN( OptionMenuState.LangPage );
    }

    /// <summary>
    /// Shows slot 1's details, which makes it the current profile if it is filled. If the slot is
    /// empty, ForceForProfile opens the name popup: confirming creates the profile at
    /// selectedProfileIndex, which DisplayProfileDetail has just set, and cancelling moves back up
    /// the list.
    /// </summary>
    public void Slot1()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        bool didShow = DisplayProfileDetail( 0 );
        ForceForProfile( 0 );
    }

    public void Slot2()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        bool didShow = DisplayProfileDetail( 1 );
        ForceForProfile( 1 );
    }

    public void Slot3()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        bool didShow = DisplayProfileDetail( 2 );
        ForceForProfile( 2 );
    }

    public void Slot4()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        bool didShow = DisplayProfileDetail( 3 );
        ForceForProfile( 3 );
    }

    public void Slot5()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        bool didShow = DisplayProfileDetail( 4 );
        ForceForProfile( 4 );
    }

    /// <summary>
    /// Rebuilds a section only when the state changes, but always calls SyncStateButtons, so the
    /// tab toggles are reset even when the visible tab is chosen again. Any state that is not one
    /// of the four named ones, NotDefined included, takes the language branch.
    /// </summary>
    void SyncSettingsBTN( OptionMenuState state )
    {
        if( state == OptionMenuState.GameSettings )
        {
            if( currentState != state )
            {
                PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
                ShowGameSettings();
            }
        }
        else if( state == OptionMenuState.ProfileSettings )
        {
            if( currentState != state )
            {
                PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
                ShowProfileSettings();
            }
        }
        else if( state == OptionMenuState.PartnerSettings )
        {
            if( currentState != state )
            {
                PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
                ShowPartnerSettings();
            }
        }
        else if( state == OptionMenuState.CreditPage )
        {
            if( currentState != state )
            {
                PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
                ShowCreditSettings();
            }
        }
        else
        {
            if( currentState != state )
            {
                PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
                ShowLangSettings();
            }
        }
        SyncStateButtons( state );
    }

    /// <summary>
    /// Activates only the settings section. On the first call it reloads every control from
    /// PlayerPrefs and starts the slide-in: the left half and title from x = -20, the right half
    /// and continue button from x = +20, all moving to their default x over 0.35 s with linear
    /// easing.
    /// </summary>
    void ShowGameSettings()
    {
        PlayerProfile _tempPlayerProfile = PlayerProfileManager.GetCurrentProfile();

        if( titleTOGGLE )
            titleTOGGLE.SetToggleState( "SETTINGS" );
        creditsGO.SetActive( false );
        profilesGO.SetActive( false );
        partnerGO.SetActive( false );
        gameOptionsGO.SetActive( true );

        if( isFirstViewing )
        {
            SetMusicFX( (AudioLevel)PlayerPrefs.GetInt( CONST.KEY_MUSIC_LEVEL , (int)AudioLevel.NORMAL ) );
            SetSoundFX( (AudioLevel)PlayerPrefs.GetInt( CONST.KEY_SOUND_LEVEL , (int) AudioLevel.NORMAL ) );
            SetCommentary( (ToggleValue)PlayerPrefs.GetInt( CONST.KEY_COMMENTARY , (int)ToggleValue.ON ) );
            SetSteering( (SteeringSystem)PlayerPrefs.GetInt( CONST.KEY_STEERING_MODE , (int)SteeringSystem.TOUCH_PAD ) );
            SetTrucks( (TruckLevel)PlayerPrefs.GetInt( CONST.KEY_TRUCKS_TYPE , (int)TruckLevel.EIGHT_PACK ) );
            SetQaulity( (QLevel)PlayerPrefs.GetInt( CONST.KEY_QUALITY_LEVEL , (int)QLevel.HIGH ) );
            //Leaderboard Settings Initialiser
            SetLBSubmitMode( (ToggleValue)PlayerPrefs.GetInt( CONST.KEY_AUTO_SUBMIT , (int)ToggleValue.ON ) );
            SetLBMode( (ToggleValue)PlayerPrefs.GetInt( CONST.KEY_LB_DEFAULT , (int)ToggleValue.ON ) );
            
            // The panel jumps to the offset before the tween starts. Without that jump the tween
            // would start from where the panel already is and nothing would appear to move.
            settingsLeftGO.transform.localPosition = new Vector3( -xOffSet , settingsLeftGO.transform.localPosition.y , 
                                                                 settingsLeftGO.transform.localPosition.z );
            iTween.MoveTo( settingsLeftGO , iTween.Hash( "x" , settingsLeftGOdefaultPos.x , "islocal" , 
                                                        true , "time" , simulationTime , "easeType" , "linear" ));
            if( titleTOGGLE )
            {
                titleGO.transform.localPosition = new Vector3( -xOffSet , titleGO.transform.localPosition.y , 
                                                               titleGO.transform.localPosition.z );
                iTween.MoveTo( titleGO ,iTween.Hash( "x" , titleGOdefaultPos.x , "islocal" , 
                                                    true , "time" , simulationTime, "easeType" , "linear" ));
            }
            settingsRightGO.transform.localPosition = new Vector3( xOffSet , settingsRightGO.transform.localPosition.y , 
                                                                  settingsRightGO.transform.localPosition.z );
            iTween.MoveTo( settingsRightGO , iTween.Hash( "x" , settingsRightGOdefaultPos.x , "islocal" , true , 
                                                         "time" , simulationTime , "easeType" , "linear" ));

            continueBTN.transform.localPosition = new Vector3( xOffSet , continueBTN.transform.localPosition.y , 
                                                              continueBTN.transform.localPosition.z );
            iTween.MoveTo( continueBTN.gameObject , iTween.Hash( "x" , continueBTNdefaultPos.x , "islocal" , 
                                                                true , "time" , simulationTime , "easeType" , "linear" ));
        }
        isFirstViewing = false;
    }

    /// <summary>
    /// Schedules the target section's Show method after simulationTime and tweens this section's
    /// parts outward. A target with no branch here, such as GameSettings or LangPage, only slides
    /// out.
    /// </summary>
    void GameSettingSlideOut( OptionMenuState toState )
    {
        if( toState == OptionMenuState.ProfileSettings )
        {
            Invoke( "ShowProfileSettings" , simulationTime );
        }
        else if( toState == OptionMenuState.PartnerSettings )
        {
            Invoke( "ShowPartnerSettings" , simulationTime );
        }
        else if( toState == OptionMenuState.CreditPage )
        {
            Invoke( "ShowCreditSettings" , simulationTime );
        }
        iTween.MoveTo( settingsLeftGO , iTween.Hash( "x" , -xOffSet , "islocal" , true , "time" , simulationTime, "easeType" , "linear" ));
        iTween.MoveTo( titleGO , iTween.Hash( "x" , -xOffSet , "islocal" , true , "time" , simulationTime, "easeType" , "linear" ));
        iTween.MoveTo( settingsRightGO , iTween.Hash( "x" , xOffSet , "islocal" , true , "time" , simulationTime , "easeType" , "linear" ));
        iTween.MoveTo( continueBTN.gameObject , iTween.Hash( "x" , xOffSet , "islocal" , true , "time" , simulationTime , "easeType" , "linear" ));
    }

    /// <summary>
    /// The toggle state is the enum's name, such as NORMAL, so the prefab's toggle states must
    /// match the AudioLevel names. The volume adjustment runs after the save, so anything it reads
    /// from PlayerPrefs sees the new level.
    /// </summary>
    void SetMusicFX( AudioLevel level )
    {
        UIStateToggleBtn _btn = null;
        _btn = btnMusicToggle.GetComponent<UIStateToggleBtn>();
        _btn.SetToggleState( level.ToString() );
        PlayerPrefs.SetInt( CONST.KEY_MUSIC_LEVEL , (int)level );

        UISoundController.GetInstance().AdjustUIMusicVolume( false );
    }

    /// <summary>
    /// Same as SetMusicFX for sound effects, but with no volume adjustment call.
    /// </summary>
    void SetSoundFX( AudioLevel level )
    {
        UIStateToggleBtn _btn = null;
        _btn = btnSoundToggle.GetComponent<UIStateToggleBtn>();
        _btn.SetToggleState( level.ToString() );
        PlayerPrefs.SetInt( CONST.KEY_SOUND_LEVEL , (int)level );
    }

    /// <summary>
    /// Commentary, steering, trucks and quality follow the same rule: the enum name must exist as a
    /// toggle state, and the integer value is stored under its key.
    /// </summary>
    void SetCommentary( ToggleValue value )
    {
        UIStateToggleBtn _btn = null;
        _btn = btnCommentToggle.GetComponent<UIStateToggleBtn>();
        _btn.SetToggleState( value.ToString() );
        PlayerPrefs.SetInt( CONST.KEY_COMMENTARY , (int)value );
    }

    void SetSteering( SteeringSystem value )
    {
        UIStateToggleBtn _btn = null;
        _btn = btnStreeingToggle.GetComponent<UIStateToggleBtn>();
        _btn.SetToggleState( value.ToString() );
        PlayerPrefs.SetInt( CONST.KEY_STEERING_MODE , (int)value );
    }

    void SetTrucks( TruckLevel level )
    {
        UIStateToggleBtn _btn = null;
        _btn = btnTrucksToggle.GetComponent<UIStateToggleBtn>();
        _btn.SetToggleState( level.ToString() );
        PlayerPrefs.SetInt( CONST.KEY_TRUCKS_TYPE , (int)level );
    }

    void SetQaulity( QLevel level )
    {
        UIStateToggleBtn _btn = null;
        _btn = btnQualityToggle.GetComponent<UIStateToggleBtn>();
        _btn.SetToggleState( level.ToString() );
        PlayerPrefs.SetInt( CONST.KEY_QUALITY_LEVEL , (int)level );
    }
    void SetLBSubmitMode( ToggleValue value )
    {
    }
    void SetLBMode( ToggleValue value )
    {
    }

    /// <summary>
    /// Rewrites all five slot names on every call so that creation and erasure show up, then
    /// selects the current profile's slot. With no current profile it opens the name popup and
    /// shows slot index 0.
    /// </summary>
    void ShowProfileSettings()
    {
        if( titleTOGGLE )
            titleTOGGLE.SetToggleState( "PROFILES" );
        creditsGO.SetActive( false );
        profilesGO.SetActive( true );
        partnerGO.SetActive( false );
        gameOptionsGO.SetActive( false );

        GameObject _slotGo = null;
        // Slot names and toggles are reset here before DisplayProfileDetail highlights the chosen
        // slot.
        GameObject _slotRootGO = Utils.FindChildByName( profilesGO , "SLOTS" );
        _slotGo = Utils.FindChildByName( _slotRootGO , "SLOT_1" );
        AdjustProfile( _slotGo , 0 );
        _slotGo = Utils.FindChildByName( _slotRootGO , "SLOT_2" );
        AdjustProfile( _slotGo , 1 );
        _slotGo = Utils.FindChildByName( _slotRootGO , "SLOT_3" );
        AdjustProfile( _slotGo , 2 );
        _slotGo = Utils.FindChildByName( _slotRootGO , "SLOT_4" );
        AdjustProfile( _slotGo , 3 );
        _slotGo = Utils.FindChildByName( _slotRootGO , "SLOT_5" );
        AdjustProfile( _slotGo , 4 );

        // LOAD THE LAST PROFILE AS DEFAULT
        int _lastProfile = 0;
        PlayerProfile _tempPlayerProfile = PlayerProfileManager.GetCurrentProfile();
        // With no current profile, a name popup opens with OnForceProfile as its confirm callback.
        // The detail panel still shows index 0 underneath it.
        if( _tempPlayerProfile == null )
        {
            PopUpController.GetInstance().TakeUserName( "NAME", this, "OnForceProfile" ,
                                                       null , true , true);
        }
        else
        {

            _lastProfile = _tempPlayerProfile.ProfileIndex;
        }

        bool didShow = DisplayProfileDetail( _lastProfile );
    }

    /// <summary>
    /// Same pattern as GameSettingSlideOut, for the profile halves.
    /// </summary>
    void ProfileSlideOut(OptionMenuState toState)
    {
        if( toState == OptionMenuState.GameSettings )
        {
            Invoke( "ShowGameSettings" , simulationTime );
        }
        else if( toState == OptionMenuState.PartnerSettings )
        {
            Invoke( "ShowPartnerSettings" , simulationTime );
        }
        else if( toState == OptionMenuState.CreditPage )
        {
            Invoke( "ShowCreditSettings" , simulationTime );
        }

        iTween.MoveTo( profileLeftGO , iTween.Hash( "x" , -xOffSet , "islocal" , true , "time" , simulationTime , "easeType" , "linear" ));
        iTween.MoveTo( titleGO , iTween.Hash( "x" , -xOffSet , "islocal" , true , "time" , simulationTime , "easeType" , "linear" ));
        iTween.MoveTo( profileRightGO , iTween.Hash( "x" , xOffSet , "islocal" , true , "time" , simulationTime , "easeType" , "linear" ));
        iTween.MoveTo( continueBTN.gameObject , iTween.Hash( "x" , xOffSet , "islocal" , true , "time" , simulationTime , "easeType" , "linear" ));
    }

    /// <summary>
    /// Validates the name and creates a profile at index 0. A null result reopens the same popup,
    /// so the prompt repeats until a profile is created. By this point ShowProfileSettings has
    /// called DisplayProfileDetail(0), so selectedProfileIndex is 0 and matches the index just
    /// created.
    /// </summary>
    void OnForceProfile( string str )
    {
        str = Utils.ValidateName( str );
        PlayerProfile _newProfile = PlayerProfileManager.CreateNewProfile( str , 0 );
        if( _newProfile == null )
        {
            PopUpController.GetInstance().TakeUserName( "NAME" , this , "OnForceProfile" , null , true , true );
        }
        else
        {
            ConfigUserInfo();
            DisplayProfileDetail( selectedProfileIndex );
        }
    }

    /// <summary>
    /// Cancel reopens the name popup with this method as its cancel handler again, so cancelling
    /// keeps returning to the prompt.
    /// </summary>
    void OnForceCancel()
    {
        PopUpController.GetInstance().TakeUserName( "NAME" , this , "OnConfirmSaveProfile" ,
                                                   "OnForceCancel" );
    }

    /// <summary>
    /// Takes one of two paths depending on whether the selected slot holds a profile. For an empty
    /// slot it creates one, and if creation returns null it reopens the popup with the typed text.
    /// For a filled slot it renames, and empty text reopens the popup with NAME. The length test
    /// sees the text after ValidateName.
    /// </summary>
    void OnConfirmSaveProfile( string textInput )
    {
        textInput = Utils.ValidateName( textInput );

        PlayerProfile _existing = PlayerProfileManager.GetProfileAtIndex( selectedProfileIndex );
        if( _existing == null )
        {
            textInput = Utils.ValidateName( textInput );

            // Create New Profile
            _existing = PlayerProfileManager.CreateNewProfile( textInput , selectedProfileIndex );
            if( _existing == null )
            {
                PopUpController.GetInstance().TakeUserName( textInput , this , "OnConfirmSaveProfile" );
                return;
            }
        }
        else
        { //On profile change
            if( textInput.Length == 0 )
            {
                PopUpController.GetInstance().TakeUserName( "NAME" , this , "OnConfirmSaveProfile");
                return;
            }
        }

        // The name is stored upper-case, which matches how the slot and detail labels display it.
        _existing.Name = textInput.ToUpper();

        // REFRESH UI
        DisplayProfileDetail(selectedProfileIndex);
    }

    /// <summary>
    /// The name popup opens only for an empty slot; a filled slot was already shown by the
    /// DisplayProfileDetail call before this one.
    /// </summary>
    void ForceForProfile( int profileIndex )
    {
        PlayerProfile _newProfile = PlayerProfileManager.GetProfileAtIndex( profileIndex );
        if( _newProfile == null )
        {
            PopUpController.GetInstance().TakeUserName( "NAME" , this , "OnConfirmSaveProfile",
                                                       "OnRenameCancel" );
        }
    }

    /// <summary>
    /// Cancelling the name prompt on an empty slot moves the selection to the nearest filled slot
    /// above it.
    /// </summary>
    public void OnRenameCancel()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        ShiftForActiveSlot( selectedProfileIndex );
    }

    /// <summary>
    /// Searches from index - 1 down to 0 and shows the first filled slot it finds. For example,
    /// cancel on index 3 with profiles at 0 and 1 shows index 1. If nothing is found, for example
    /// at index 0, the selection stays on the empty slot.
    /// </summary>
    void ShiftForActiveSlot( int index )
    {
        for( int i = index - 1 ; i >= 0 ; i-- )
        {
            PlayerProfile _target = PlayerProfileManager.GetProfileAtIndex( i );
            if( _target != null )
            {
                DisplayProfileDetail( i );
                break;
            }
        }
    }

    /// <summary>
    /// The popup starts with selectedProfileName. On an empty slot that text is EMPTY, and
    /// confirming creates a profile instead of renaming one.
    /// </summary>
    public void ProfileRename()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        PopUpController.GetInstance().TakeUserName( selectedProfileName , this , "OnConfirmSaveProfile");
    }

    /// <summary>
    /// Erasing needs confirmation; only the yes answer reaches OnEraseYes.
    /// </summary>
    public void ProfileErase()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.ARE_YOU_SURE , EN_LANG.ERASE_TITLE , this , "OnEraseYes" );
    }

    /// <summary>
    /// Deletes the selected slot's profile and rebuilds the whole profile page. That rewrites the
    /// slot names and picks the current profile again, or asks for a name if none is left.
    /// </summary>
    void OnEraseYes()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        Debug.Log("Erasing: " + selectedProfileIndex);
        PlayerProfileManager.DeleteProfileAtIndex( selectedProfileIndex );
        ShowProfileSettings();
    }

    public void ProfileResetData()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.ARE_YOU_SURE , EN_LANG.RESET_TITLE , this , "OnRestYes" );
    }

    /// <summary>
    /// The profile and the network achievements are reset only when the slot holds a profile. The
    /// details are refreshed either way, and CreateProfile is then queued on the popup queue.
    /// </summary>
    void OnRestYes()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        PlayerProfile _existingProfile = PlayerProfileManager.GetProfileAtIndex( selectedProfileIndex );
        if( _existingProfile != null )
        {
            _existingProfile.ResetProfile();

            DorbeBex.DorbeBexs.GetInstance().GameNetwork.ResetAchievements();
        }
        DisplayProfileDetail( selectedProfileIndex );
        m_popupQueue.Enqueue(CreateProfile);
        NextPopup();
    }

    /// <summary>
    /// Shows the activity view for up to 10 s, locks input, and schedules CleanUpShop after
    /// CONST.IAP_TIME_OUT as a fallback in case no restore callback arrives. Only then does it
    /// start the restore, so a quick callback still finds the lock and the pending Invoke to clear.
    /// </summary>
    void OnRestore()
    {
        PlaySoundById( UISound.CLICK_SOUND );

        if(DorbeBex.DorbeBexs.GetInstance().ActivityView.IsImplemented())
        {
            DorbeBex.DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(true, 10f);
        }

        UIManager.instance.LockInput();
        Invoke( "CleanUpShop" , CONST.IAP_TIME_OUT );
        DorbeBexs.GetInstance().IAP.RestoreIAP();
    }

    /// <summary>
    /// Same steps as OnRestore; this is the method the restore button's click is bound to.
    /// </summary>
    void RestoreIAP()
    {
        PlaySoundById( UISound.CLICK_SOUND );

        if(DorbeBex.DorbeBexs.GetInstance().ActivityView.IsImplemented())
        {
            DorbeBex.DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(true, 10f);
        }

        UIManager.instance.LockInput();
        Invoke( "CleanUpShop" , CONST.IAP_TIME_OUT );
        DorbeBexs.GetInstance().IAP.RestoreIAP();
    }

    /// <summary>
    /// Writes the slot's name into both the normal and highlighted texts, sets the toggle OFF and
    /// hides the highlight, which leaves the slot looking unselected. DisplayProfileDetail later
    /// swaps the two texts for the chosen slot.
    /// </summary>
    void AdjustProfile( GameObject slotGo , int index )
    {
        SpriteText _normTXT = null;
        SpriteText _highlightTXT = null;
        UIStateToggleBtn _toggle = null;

        GameObject _normGO = Utils.FindChildByName( slotGo , "TEXT_NORM" );
        GameObject _highlightGO = Utils.FindChildByName( slotGo , "TEXT_HIGH" );
        GameObject _toggleGO = Utils.FindChildByName( slotGo , "TOGGLE" );
        _normTXT = _normGO.GetComponent<SpriteText>();
        _highlightTXT = _highlightGO.GetComponent<SpriteText>();
        _toggle = _toggleGO.GetComponent<UIStateToggleBtn>();

        _normTXT.Text = PlayerProfileManager.GetProfileNameAtIndex( index ).ToUpper();
        _highlightTXT.Text = PlayerProfileManager.GetProfileNameAtIndex( index ).ToUpper();
        _toggle.SetToggleState( "OFF" );

        _highlightGO.SendMessage("Hide" , true , SendMessageOptions.DontRequireReceiver );
    }

    /// <summary>
    /// Un-highlights the previous slot using the old selectedProfileIndex, so that step must come
    /// before the index changes. It then sets the toggles, fills the eight detail fields and
    /// highlights the new slot. It returns true when the slot shows EMPTY. For example, moving from
    /// index 0 to index 2 unhighlights SLOT_1 and highlights SLOT_3.
    /// </summary>
    bool DisplayProfileDetail( int index )
    {
        GameObject _tempGO = null;
		GameObject _profileSlotsGO = Utils.FindChildByName( profilesGO , "SLOTS" );

		PlayerProfile _existing = PlayerProfileManager.GetProfileAtIndex( selectedProfileIndex );
        _tempGO = Utils.FindChildByName( _profileSlotsGO , "SLOT_" + ( selectedProfileIndex + 1 ) );
        GameObject _textNorm = Utils.FindChildByName( _tempGO , "TEXT_NORM" );
        GameObject _textHigh = Utils.FindChildByName( _tempGO , "TEXT_HIGH" );
        _textNorm.SendMessage( "Hide" , false , SendMessageOptions.DontRequireReceiver );
        _textHigh.SendMessage( "Hide" , true , SendMessageOptions.DontRequireReceiver );

        // index must be 0..4, because slotList has exactly five entries.
        selectedProfileIndex = index;
        foreach( UIStateToggleBtn _tb in slotList )
        {
            _tb.SetToggleState( "OFF" );
        }
        slotList[index].SetToggleState( "ON" );

        _existing = PlayerProfileManager.GetProfileAtIndex( index );

        // Values shown for an empty slot: the name EMPTY, zero points, and 0/total for each
        // collection.
        string textName = "EMPTY";
        string textCareer = "0";
        string textExp = "0";
        string textAchievement = "0/"+PlayerProfile.TOTAL_PROFILE_ACHIEVEMENT;
        string textLocation = "0/"+PlayerProfile.TOTAL_PROFILE_LEVEL;
        string textOutfit = "0/"+PlayerProfile.TOTAL_PROFILE_CHAR_OUTFIT;
        string textTBW = "0/"+PlayerProfile.TOTAL_PROFILE_BOARD_TRUCK_WHEEL;
        string textProgress = "0%";

        if( _existing != null )
        {
            textName = _existing.Name;
            textCareer = _existing.CareerPTS.ToString();
            textExp = _existing.ExpPoint.ToString();
            textAchievement = _existing.GetTotalAchievement()+"/"+PlayerProfile.TOTAL_PROFILE_ACHIEVEMENT;
            textLocation = _existing.TotalUnlockedLevel()+"/"+PlayerProfile.TOTAL_PROFILE_LEVEL;
            // The outfit count adds characters and outfits; the board count adds boards, trucks
            // and wheels. For example, 3 characters and 5 outfits show as
            // 8/TOTAL_PROFILE_CHAR_OUTFIT.
            textOutfit = (_existing.TotalUnlockedCharacter() + _existing.TotalUnlockedOutfit()) +"/"+PlayerProfile.TOTAL_PROFILE_CHAR_OUTFIT;
            textTBW = (_existing.TotalUnlockedBoard() + _existing.TotalUnlockedTruck() + _existing.TotalUnlockedWheel()) +"/"+PlayerProfile.TOTAL_PROFILE_BOARD_TRUCK_WHEEL;
            textProgress = _existing.Progress + "%";

            // Choosing a filled slot makes it the current profile and refreshes the header.
            // Choosing an empty slot leaves the current profile unchanged.
            PlayerProfileManager.SetCurrentProfile( selectedProfileIndex );

            ConfigUserInfo();
        }

        GameObject _detailRootGO = Utils.FindChildByName( profilesGO , "DETAILS" );

        SpriteText aSpriteText = null;
        _tempGO = Utils.FindChildByName( _detailRootGO , "1_NAME" );
        aSpriteText = _tempGO.GetComponent<SpriteText>();
        aSpriteText.Text = textName.ToUpper();

        _tempGO = Utils.FindChildByName( _detailRootGO , "2_CAREER_TOTAL" );
        aSpriteText = _tempGO.GetComponent<SpriteText>();
        aSpriteText.Text = textCareer;

        _tempGO = Utils.FindChildByName( _detailRootGO , "3_EXP_POINT" );
        aSpriteText = _tempGO.GetComponent<SpriteText>();
        aSpriteText.Text = textExp;

        _tempGO = Utils.FindChildByName( _detailRootGO , "4_ACHIEVEMENT" );
        aSpriteText = _tempGO.GetComponent<SpriteText>();
        aSpriteText.Text = textAchievement;

        _tempGO = Utils.FindChildByName( _detailRootGO , "5_LOCATION" );
        aSpriteText = _tempGO.GetComponent<SpriteText>();
        aSpriteText.Text = textLocation;

        _tempGO = Utils.FindChildByName( _detailRootGO , "6_OUTFIT" );
        aSpriteText = _tempGO.GetComponent<SpriteText>();
        aSpriteText.Text = textOutfit;

        _tempGO = Utils.FindChildByName( _detailRootGO , "7_BOARD_TRUCK_WHEEL" );
        aSpriteText = _tempGO.GetComponent<SpriteText>();
        aSpriteText.Text = textTBW;

        _tempGO = Utils.FindChildByName( _detailRootGO , "8_PROGRESS" );
        aSpriteText = _tempGO.GetComponent<SpriteText>();
        aSpriteText.Text = textProgress;

        // Highlights the new slot by showing TEXT_HIGH and hiding TEXT_NORM, the opposite of the
        // un-highlight at the start.
        _tempGO = Utils.FindChildByName( _profileSlotsGO , "SLOT_" + ( index + 1 ) );
        _textNorm = Utils.FindChildByName( _tempGO , "TEXT_NORM" );
        _textHigh = Utils.FindChildByName( _tempGO , "TEXT_HIGH" );
        SpriteText aSpriteText1 = _textNorm.GetComponent<SpriteText>();
        aSpriteText1.Text = textName.ToUpper();
        SpriteText aSpriteText2 = _textHigh.GetComponent<SpriteText>();
        aSpriteText2.Text = textName.ToUpper();
        _textNorm.SendMessage( "Hide" , true , SendMessageOptions.DontRequireReceiver );
        _textHigh.SendMessage( "Hide" , false , SendMessageOptions.DontRequireReceiver );
        Debug.Log(index);

        selectedProfileName = textName;

        if( textName == "EMPTY" )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Binds each partner logo to a handler that stores its link and asks for confirmation.
    /// Navigation between the logos is registered only on non-TV builds.
    /// </summary>
    void ConfigPartnerSettings()
    {
        RRUIButton aButton = null;
        GameObject aRRLo = null;
        GameObject ironfistGo = null , airwalkGo = null , concrtwaveGo = null , gfGo = null;
        GameObject ratBonesGo = null , powGo = null , bonesGo = null , tkGo = null;

        aRRLo = Utils.FindChildByName( partnerGO , "LOGO_AIRWALK" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnAirwalk";
        airwalkGo = aRRLo;

        aRRLo = Utils.FindChildByName( partnerGO , "LOGO_BONES" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnBones";
        bonesGo = aRRLo;

        aRRLo = Utils.FindChildByName( partnerGO , "LOGO_CONCRETWAVE" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnConcretwave";
        concrtwaveGo = aRRLo;

        aRRLo = Utils.FindChildByName( partnerGO , "LOGO_GOODFIGHT" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnGoodfight";
        gfGo = aRRLo;

        aRRLo = Utils.FindChildByName( partnerGO , "LOGO_IRONFIST" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnIronfist";
        ironfistGo = aRRLo;

        aRRLo = Utils.FindChildByName( partnerGO , "LOGO_POW" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnPow";
        powGo = aRRLo;

        aRRLo = Utils.FindChildByName( partnerGO , "LOGO_RATBONES" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnRatbones";
        ratBonesGo = aRRLo;

        aRRLo = Utils.FindChildByName( partnerGO , "LOGO_TORK" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnTork";
        tkGo = aRRLo;

        GameObject _btnBack = Utils.FindChildByName( buttonsGO , "BTN_BACK" );
        if( isTV == false )
        {
            // The logos form three rows of two, three and three. The top row leads up to the
            // partners tab, and the bottom row leads down to back.
            AddNavButton( tkGo , new GameObject[1]{ _btnBack }  , new GameObject[1]{ concrtwaveGo } , new GameObject[1]{ _btnPartner } , 
                        new GameObject[1]{ ironfistGo } , "OnTork" );

            AddNavButton( concrtwaveGo , new GameObject[1]{ tkGo } , new GameObject[] { } , new GameObject[1]{ _btnPartner } , 
                        new GameObject[1]{ airwalkGo } , "OnConcretwave" );

            AddNavButton( ironfistGo , new GameObject[1]{ _btnBack } , new GameObject[1]{ airwalkGo } , new GameObject[1]{ tkGo } , 
                        new GameObject[1]{ powGo } , "OnIronfist" );

            AddNavButton( airwalkGo , new GameObject[1]{ ironfistGo } , new GameObject[1]{ gfGo } , new GameObject[1]{ concrtwaveGo } , 
                        new GameObject[1]{ ratBonesGo } , "OnAirwalk" );

            AddNavButton( gfGo , new GameObject[1]{ airwalkGo } , null , new GameObject[] { } , 
                        new GameObject[1]{ bonesGo } , "OnGoodfight" );

            AddNavButton( powGo , new GameObject[1]{ _btnBack } , new GameObject[1]{ ratBonesGo } , new GameObject[1]{ ironfistGo } , 
                        new GameObject[1]{ _btnBack } , "OnPow" );

            AddNavButton( ratBonesGo , new GameObject[1]{ powGo } , new GameObject[1]{ bonesGo } , new GameObject[1]{ airwalkGo } ,
                        new GameObject[1]{ _btnBack } , "OnRatbones" );

            AddNavButton( bonesGo , new GameObject[1]{ ratBonesGo } , null , new GameObject[1]{ gfGo } ,
                        new GameObject[1]{ _btnBack } , "OnBones" );
        }
    }

    void ConfigLanguage()
    {
        // N/A
    }

    /// <summary>
    /// Each logo handler only stores its link and asks for confirmation; nothing opens unless the
    /// yes callback OnOpenURL runs.
    /// </summary>
    void OnAirwalk()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/partners/aw";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    void OnBones()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/partners/bw";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    void OnConcretwave()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/soundtrack/all/revmother";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    void OnGoodfight()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/partners/gf";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    void OnIronfist()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/partners/if";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    void OnPow()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/partners/pp";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    void OnRatbones()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/partners/bb";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    void OnTellatix()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/partners/rr";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    void OnTork()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/partners/tt";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    /// <summary>
    /// Logs the link as an analytics event, then hands it to Application.OpenURL to open outside
    /// the game.
    /// </summary>
    void OnOpenURL() 
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("url", urlToOpen);
        DorbeBex.DorbeBexs.GetInstance().Analytics.LogEventWithParameters("OpeningURL", eventParameters);
        Application.OpenURL(urlToOpen);
    }

    /// <summary>
    /// Swaps the active sections and the title state only; no tween runs.
    /// </summary>
    void ShowPartnerSettings()
    {
        if( titleTOGGLE )
            titleTOGGLE.SetToggleState( "PARTNERS" );
        creditsGO.SetActive( false );
        profilesGO.SetActive( false );
        partnerGO.SetActive( true );
        gameOptionsGO.SetActive( false );
    }

    /// <summary>
    /// Same pattern as GameSettingSlideOut, but the whole partner section slides right instead of
    /// two halves.
    /// </summary>
    void PartnerSlideOut( OptionMenuState toState )
    {
        if( toState == OptionMenuState.GameSettings )
        {
            Invoke( "ShowGameSettings" , simulationTime );
        }
        else if( toState == OptionMenuState.ProfileSettings )
        {
            Invoke( "ShowProfileSettings" , simulationTime );
        }
        else if( toState == OptionMenuState.CreditPage )
        {
            Invoke( "ShowCreditSettings" , simulationTime );
        }
        iTween.MoveTo( titleGO , iTween.Hash( "x" , -xOffSet , "islocal" , true , "time" , simulationTime, "easeType" , "linear" ));
        iTween.MoveTo( partnerGO , iTween.Hash( "x" , xOffSet , "islocal" , true , "time" , simulationTime , "easeType" , "linear" ));
        iTween.MoveTo( continueBTN.gameObject , iTween.Hash( "x" , xOffSet , "islocal" , true , "time" , simulationTime , "easeType" , "linear" ));
    }

    /// <summary>
    /// Binds the credit albums and logos to their link handlers. On non-TV builds the two logos are
    /// linked vertically between the credits tab and back.
    /// </summary>
    void ConfigCreditSettings()
    {
        GameObject aRRLo = null;
        RRUIButton aButton = null;
        creditLeftGO = Utils.FindChildByName( creditsGO , "LEFT_SIDE" );
        creditRightGO = Utils.FindChildByName( creditsGO , "RIGHT_SIDE" );

        aRRLo = Utils.FindChildByName( creditsGO , "ALBUM_FLUOR" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnConditionAlbum";

        aRRLo = Utils.FindChildByName( creditsGO , "LOGO_CONDITION" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnConditionLogo";
        GameObject conditionGo = aRRLo;

        aRRLo = Utils.FindChildByName( creditsGO , "ALBUM_ROLLIN" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnRevolutionAlbum";

        aRRLo = Utils.FindChildByName( creditsGO , "LOGO_REVOLUTION" );
        aButton = aRRLo.GetComponent<RRUIButton>();
        aButton.scriptWithMethodToInvoke = this;
        aButton.methodToInvoke = "OnRevolutionLogo";
        GameObject revolutionGo = aRRLo;

        GameObject _btnBack = Utils.FindChildByName( buttonsGO , "BTN_BACK" );
        if( isTV == false )
        {
            AddNavButton( conditionGo , new GameObject[1] { _btnBack } , new GameObject[] { } , new GameObject[1] { _btnCredit } , 
                        new GameObject[1] { revolutionGo } , "OnConditionLogo" );

            AddNavButton( revolutionGo , new GameObject[1] { _btnBack } , new GameObject[] { } , new GameObject[1] { conditionGo } , 
                        new GameObject[1] { _btnBack } , "OnRevolutionLogo" );
        }
    }

    /// <summary>
    /// Each act's logo handler and album handler store the same link.
    /// </summary>
    void OnConditionLogo()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/soundtrack/all/conditions";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    void OnConditionAlbum()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/soundtrack/all/conditions";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    void OnRevolutionLogo()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/soundtrack/all/revmother";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    void OnRevolutionAlbum()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = "http://links.example/sp1/soundtrack/all/revmother";
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    /// <summary>
    /// Takes its link from CONST instead of a literal.
    /// </summary>
    void OnTellatixLogo()
    {
        PlaySoundById( UISound.CLICK_SOUND );
        urlToOpen = CONST.RRTermsURL;
        PopUpController.GetInstance().ShowLargeYesNoPopup( EN_LANG.OPEN_URL , EN_LANG.WARNING_TEXT , this , "OnOpenURL" );
    }

    /// <summary>
    /// Swaps the active sections and the title state only.
    /// </summary>
    void ShowCreditSettings()
    {
        if( titleTOGGLE )
            titleTOGGLE.SetToggleState( "CREDITS" );
        creditsGO.SetActive( true );
        profilesGO.SetActive( false );
        partnerGO.SetActive( false );
        gameOptionsGO.SetActive( false );
    }

    void ShowLangSettings()
    {
    }

    /// <summary>
    /// Same pattern as GameSettingSlideOut, for the credit halves.
    /// </summary>
    void CreditSlideOut( OptionMenuState toState )
    {
        if( toState == OptionMenuState.ProfileSettings )
        {
            Invoke( "ShowProfileSettings" , simulationTime );
        }
        else if( toState == OptionMenuState.PartnerSettings )
        {
            Invoke( "ShowPartnerSettings" , simulationTime );
        }
        else if( toState == OptionMenuState.GameSettings )
        {
            Invoke( "ShowGameSettings" , simulationTime );
        }
        iTween.MoveTo( creditLeftGO , iTween.Hash( "x" , -xOffSet , "islocal" , true , "time" , simulationTime, "easeType" , "linear" ));
        iTween.MoveTo( titleGO , iTween.Hash( "x" , -xOffSet , "islocal" , true , "time" , simulationTime, "easeType" , "linear" ));
        iTween.MoveTo( creditRightGO , iTween.Hash( "x" , xOffSet , "islocal" , true , "time" , simulationTime , "easeType" , "linear" ));
        iTween.MoveTo( continueBTN.gameObject , iTween.Hash(
                                                            "x" , xOffSet , "islocal" , true , "time" , simulationTime , "easeType" , "linear" ));
    }

    /// <summary>
    /// Steps down through five levels with wrap-around: (level - 1 + 5) % 5, so 0 becomes 4 and 3
    /// becomes 2. Adding 5 keeps the left side of % from going negative, since in C# the result of
    /// % takes the sign of the dividend. The 5 must match the number of AudioLevel values cast from
    /// 0..4.
    /// </summary>
    public void AudioLeft()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_MUSIC_LEVEL , (int)AudioLevel.NORMAL );
        int _total = 5;
        _tempLevel = ( _tempLevel - 1 + _total ) % _total;
        SetMusicFX( (AudioLevel)_tempLevel );
    }

    /// <summary>
    /// Steps up with wrap-around: (level + 1) % 5, so 4 becomes 0.
    /// </summary>
    public void AudioRight()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_MUSIC_LEVEL , (int)AudioLevel.NORMAL );
        int _total = 5;
        _tempLevel = ( _tempLevel + 1 ) % _total;
        SetMusicFX( (AudioLevel)_tempLevel );
    }

    /// <summary>
    /// Same five-level wrap as the music arrows, applied to the sound key.
    /// </summary>
    public void SoundLeft()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_SOUND_LEVEL , (int)AudioLevel.NORMAL );
        int _total = 5;
        _tempLevel = ( _tempLevel - 1 + _total ) % _total;
        SetSoundFX( (AudioLevel)_tempLevel );
    }

    public void SoundRight()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_SOUND_LEVEL , (int)AudioLevel.NORMAL );
        int _total = 5;
        _tempLevel = ( _tempLevel + 1 ) % _total;
        SetSoundFX( (AudioLevel)_tempLevel );
    }

    /// <summary>
    /// Both commentary arrows flip the value: ON becomes OFF, and any other stored value becomes
    /// ON.
    /// </summary>
    public void CommentaryLeft()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_COMMENTARY , (int)ToggleValue.ON );
        _tempLevel = ( _tempLevel == (int)ToggleValue.ON ) ? (int)ToggleValue.OFF : (int)ToggleValue.ON;
        SetCommentary( (ToggleValue)_tempLevel );
    }

    public void CommentaryRight()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_COMMENTARY , (int)ToggleValue.ON );
        _tempLevel = ( _tempLevel == (int)ToggleValue.ON ) ? (int)ToggleValue.OFF : (int)ToggleValue.ON;
        SetCommentary( (ToggleValue)_tempLevel );
    }

    // Leaderboard Settings
    public void LBDefaultLeft()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_LB_DEFAULT , (int)ToggleValue.ON );
        _tempLevel = ( _tempLevel == (int)ToggleValue.ON ) ? (int)ToggleValue.OFF : (int)ToggleValue.ON;
        SetLBMode( (ToggleValue)_tempLevel );
    }

    public void LBDefaultRight()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_LB_DEFAULT , (int)ToggleValue.ON );
        _tempLevel = ( _tempLevel == (int)ToggleValue.ON ) ? (int)ToggleValue.OFF : (int)ToggleValue.ON;
        SetLBMode( (ToggleValue)_tempLevel );
    }

    public void AutoSubmitLeft()
    {
        // Same flip, for the value read from KEY_AUTO_SUBMIT; the result goes to SetLBSubmitMode.
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_AUTO_SUBMIT , (int)ToggleValue.ON );
        _tempLevel = ( _tempLevel == (int)ToggleValue.ON ) ? (int)ToggleValue.OFF : (int)ToggleValue.ON;
        SetLBSubmitMode( (ToggleValue)_tempLevel );
    }

    public void AutoSubmitRight()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_AUTO_SUBMIT , (int)ToggleValue.ON );
        _tempLevel = ( _tempLevel == (int)ToggleValue.ON ) ? (int)ToggleValue.OFF : (int)ToggleValue.ON;
        SetLBSubmitMode( (ToggleValue)_tempLevel );
    }
    // STEERING

    public void SteeringLeft()
    {
        // Flips the steering mode: TILT becomes TOUCH_PAD, and any other stored value becomes
        // TILT.
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_STEERING_MODE , (int)SteeringSystem.TOUCH_PAD );
        _tempLevel = ( _tempLevel == (int)SteeringSystem.TILT ) ? (int)SteeringSystem.TOUCH_PAD : (int)SteeringSystem.TILT;
        SetSteering( (SteeringSystem)_tempLevel );
    }

    public void SteeringRight()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_STEERING_MODE , (int)SteeringSystem.TOUCH_PAD );
        _tempLevel = ( _tempLevel == (int)SteeringSystem.TILT ) ? (int)SteeringSystem.TOUCH_PAD : (int)SteeringSystem.TILT;
        SetSteering( (SteeringSystem)_tempLevel );
        Debug.Log(_tempLevel);
    }

    /// <summary>
    /// Same five-step wrap as audio, for the truck level with EIGHT_PACK as the default.
    /// </summary>
    public void TrucksLeft()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_TRUCKS_TYPE , (int)TruckLevel.EIGHT_PACK  );
        int _total = 5;
        _tempLevel = ( _tempLevel - 1 + _total ) % _total;
        SetTrucks( (TruckLevel)_tempLevel );
    }

    public void TrucksRight()
    {
        PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
        int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_TRUCKS_TYPE , (int)TruckLevel.EIGHT_PACK  );
        int _total = 5;
        _tempLevel = ( _tempLevel + 1 ) % _total;
        SetTrucks( (TruckLevel)_tempLevel );
    }
    
    /// <summary>
    /// On iPhone and Android the level cannot change: the locked sound plays and a warning popup
    /// opens. On other platforms it steps through five levels with wrap-around, like the audio
    /// arrows.
    /// </summary>
    public void QualityLeft()
    {
        if( Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.Android )
        {
            PlaySoundById( UISound.LOCKED_SOUND );
            PopUpController.GetInstance().ShowLargeInfoPopup( EN_LANG.QUALITY_WARNING , EN_LANG.WARNING_TEXT ,this , null );
        }
        else
        {
            PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
            int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_QUALITY_LEVEL , (int)QLevel.HIGH );
            int _total = 5;
            _tempLevel = ( _tempLevel - 1 + _total ) % _total;
            SetQaulity( (QLevel)_tempLevel );
        }
    }

    public void QualityRight()
    {
        if( Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.Android )
        {
            PlaySoundById( UISound.LOCKED_SOUND );
            PopUpController.GetInstance().ShowLargeInfoPopup( EN_LANG.QUALITY_WARNING , EN_LANG.WARNING_TEXT ,this , null );
        }
        else
        {
            PlaySoundById( UISound.CHANGE_SELECTION_SOUND );
            int _tempLevel = PlayerPrefs.GetInt( CONST.KEY_QUALITY_LEVEL , (int)QLevel.HIGH );
            int _total = 5;
            _tempLevel = ( _tempLevel + 1 ) % _total;
            SetQaulity( (QLevel)_tempLevel );
        }
    }

    /// <summary>
    /// Logs the feature use and sets trickIsViewing before opening the tutorial, so OnBack is
    /// ignored until OnPopupDone or OnViewTrickClose clears the flag.
    /// </summary>
    public void HowToPlay()
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Misc_Features_Used", "Tutorial_Showing");
        DorbeBex.DorbeBexs.GetInstance().Analytics.LogEventWithParameters("MiscFeaturesUsed", eventParameters);
        trickIsViewing = true;
        PlaySoundById( UISound.CLICK_SOUND );
        CONST.ShowTutorial();
    }

    /// <summary>
    /// Same as HowToPlay, but opens the trick list.
    /// </summary>
    public void MoveList()
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Misc_Features_Used", "Tricklist_Showing");
        DorbeBex.DorbeBexs.GetInstance().Analytics.LogEventWithParameters("MiscFeaturesUsed", eventParameters);
        trickIsViewing = true;
        PlaySoundById( UISound.CLICK_SOUND );
        CONST.ShowTrickList();
    }

    /// <summary>
    /// Logs the feature use and stops the UI music.
    /// </summary>
    public void OwnMusic()
    {
        Dictionary<string, string> eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Misc_Features_Used", "OwnMusic_Use");
        DorbeBex.DorbeBexs.GetInstance().Analytics.LogEventWithParameters("MiscFeaturesUsed", eventParameters);
        PlaySoundById( UISound.CLICK_SOUND );

        UISoundController.GetInstance().StopUIMusic(false);
    }

    private void mediaPlayerFinished( int count )
    {
    }

    private void mediaPlayerCancelled()
    {

        Debug.Log( "mediaPlayerCancelled" );
    }

    /// <summary>
    /// Clears the viewing flag so OnBack works again.
    /// </summary>
    void OnViewTrickClose()
    {
        trickIsViewing = false;
    }

    void SetDefaultPos()
    {
    }

    /// <summary>
    /// The header is refreshed only when the purchased product key matches the bundle upgrade
    /// product.
    /// </summary>
    void onPurchaseDone( string productId , int qty )
    {
        if( productId == PluginDatabase.Instance.GetProductDefinition( IAPKeys.ProductKeys.BUNDLE_UPGRADE ).ProductKey)
        {
            ConfigUserInfo();
        }       
    }

    string GetAudioLevelTxt( string alText )
    {
        return string.Empty;
    }

    string GetToggleValueTxt( string tvText )
    {
        return string.Empty;
    }

    string GetLBOnlineTxt( string valueText )
    {
        return string.Empty;
    }

    string GetQLevelTxt( string qlText )
    {
        return string.Empty;
    }

    string GetTruckLevelTxt( string tlText )
    {
        return string.Empty;
    }

    string GetSteeringSystemTxt( string ssText )
    {
        return string.Empty;
    }

    void SwitchToRussian()
    {
        SwitchLanguage( LanguageCode.RUSSIAN );
    }

    void SwitchToChinese()
    {
        SwitchLanguage( LanguageCode.CHINESE );
    }

    void SwitchToDutch()
    {
        SwitchLanguage( LanguageCode.DUTCH );
    }

    void SwitchToEnglish()
    {
        SwitchLanguage( LanguageCode.ENGLISH );
    }

    void SwitchToEspano()
    {
        SwitchLanguage( LanguageCode.ESPANO );
    }

    void SwitchToFrench()
    {
        SwitchLanguage( LanguageCode.FRENCH );
    }

    void SwitchToItalian()
    {
        SwitchLanguage( LanguageCode.ITALIAN );
    }

    void SwitchToJap()
    {
        SwitchLanguage( LanguageCode.JAP );
    }

    void SwitchToKorean()
    {
        SwitchLanguage( LanguageCode.KOSO );
    }

    void SwitchToPortugues()
    {
        SwitchLanguage( LanguageCode.PORTUGUES );
    }

    void SwitchLanguage( LanguageCode code )
    {
    }

    void ReloadLanguagePrefabs()
    {
    }

    /// <summary>
    /// Ignored when the event is already consumed or a popup is open, so a back press meant for a
    /// popup does not also leave the screen.
    /// </summary>
    void OnControllerBack( ref eInputEvent evt )
    {
        if( !evt.isDirty && !m_localPopupOpend )
        {
            OnBack();
        }
        
    }

    /// <summary>
    /// Remembers the focused node and deselects it while the popup is open.
    /// </summary>
    void OnPopupOpen()
    {
        m_localPopupOpend = true;
        m_lastNav = currentNav;
        ItemDeselect();
    }

    /// <summary>
    /// Clears both flags. If a controller is active, focus goes back to the remembered node's
    /// owner, or to a newly found node when none was remembered.
    /// </summary>
    void OnPopupDone()
    {
        trickIsViewing = false;
        m_localPopupOpend = false;
        if(RRInput.AnyActiveController())
        {
            if(m_lastNav != null)
            {
                SetNavBy(m_lastNav.owner);
            }
            else
            {
                FindNextNav();
            }
        }
    }

    /// <summary>
    /// The gamepad pad does not open while a popup is up.
    /// </summary>
    protected override void OnGamePadOpen()
    {
        if(!m_localPopupOpend)
        {
            base.OnGamePadOpen();
        }
    }

    /// <summary>
    /// If a non-toggle has focus, the base close runs. If a toggle has focus, the pad closes only
    /// when that toggle is the selected tab, and that tab is then set ON again.
    /// </summary>
    protected override void OnGamePadClose()
    {
        if(CanUseCaurrentNav)
        {
            UIStateToggleBtn  _isToggle = currentNav.owner.GetComponent<UIStateToggleBtn>();

            if(_isToggle == null)
            {
                base.OnGamePadClose();
            }
            else
            {
                if(m_selectedTab != null && currentNav.owner == m_selectedTab)
                {
                    base.OnGamePadClose();
                    _isToggle.SetToggleState("ON");
                }
            }
        }

    }

    /// <summary>
    /// Calls the focused node's callback by name through Unity's SendMessage, which reaches every
    /// component on this GameObject. Each callback string given to AddNavButton must therefore
    /// match a method name exactly.
    /// </summary>
    void OnItemSelect( ref eInputEvent evt )
    {
        if( !evt.isDirty && CanUseCaurrentNav && CanBeActiveNav() )
        {
            SendMessage(currentNav.CallBack);
        }
    }

    /// <summary>
    /// Tab nodes are recognised only by their callback name, so renaming a SwitchTo method also
    /// requires changing this list.
    /// </summary>
    bool IsTopTab(UIButtonNavigation aNewNav)
    {
        if(aNewNav != null)
        {
            return aNewNav.CallBack == "SwitchToGame" || aNewNav.CallBack == "SwitchToLang" || aNewNav.CallBack == "SwitchToProfile"
                    || aNewNav.CallBack == "SwitchToPartner" || aNewNav.CallBack == "SwitchToCredit";
        }
        return false;
    }

    /// <summary>
    /// All four handled tabs go OFF, then the matching one goes ON; LangPage and NotDefined leave
    /// all four OFF. The state is recorded afterwards in every case.
    /// </summary>
    void SyncStateButtons( OptionMenuState aCurrentState )
    {
        creditSettingsBTN.SetToggleState( "OFF" );
        profileSettingsBTN.SetToggleState( "OFF" );
        partnersSettingsBTN.SetToggleState( "OFF" );
        gameSettingsBTN.SetToggleState( "OFF" );

        switch( aCurrentState )
        {
            case OptionMenuState.GameSettings:
                gameSettingsBTN.SetToggleState( "ON" );
                break;
            case OptionMenuState.CreditPage:
                creditSettingsBTN.SetToggleState( "ON" );
                break;
            case OptionMenuState.PartnerSettings:
                partnersSettingsBTN.SetToggleState( "ON" );
                break;
            case OptionMenuState.ProfileSettings:
                profileSettingsBTN.SetToggleState( "ON" );
                break;                
        }
        currentState = aCurrentState;
    }

    /// <summary>
    /// Resets the slot toggles so only the one at selectedProfileIndex is ON.
    /// </summary>
    void SyncProfileButtons()
    {
        foreach ( UIStateToggleBtn _aProfileButton in slotList )
        {
            _aProfileButton.SetToggleState("OFF");
        }

        slotList[selectedProfileIndex].SetToggleState("ON");
    }

    void SyncLangButtons()
    {
    }

    /// <summary>
    /// Moving from a non-toggle control into the tab row is redirected to the current section's
    /// tab, whichever tab the neighbour array named. Any other move turns off the old control,
    /// re-syncs the tab and slot toggles, and moves focus. Entering a tab from another toggle, such
    /// as moving along the tab row or up from slot 1, switches to that tab at once through
    /// OnItemSelect. Every other target is only highlighted.
    /// </summary>
    void OnChangeNavigation( RRInput.eInputNavigation direction , ref eInputEvent evt )
    {
        if( CanUseCaurrentNav && CanBeActiveNav() )
        {
            UIStateToggleBtn  _isToggle = currentNav.owner.GetComponent<UIStateToggleBtn>();
            UIButtonNavigation aNewNav = GetNavigationObject( currentNav.owner , direction );
            if(  IsTopTab(aNewNav) && _isToggle == null )
            {
                //Stop top menu
                SetUIControlState( currentNav.owner , false );

                if( currentState == OptionMenuState.GameSettings )
                {
                    SetNavBy( gameSettingsBTN.gameObject );
                }
                else if( currentState == OptionMenuState.LangPage )
                {
                    SetNavBy( langSettingsBTN.gameObject );
                }
                else if( currentState == OptionMenuState.CreditPage )
                {
                    SetNavBy( creditSettingsBTN.gameObject );
                }
                else if( currentState == OptionMenuState.PartnerSettings )
                {
                    SetNavBy( partnersSettingsBTN.gameObject );
                }
                else
                {
                    //Profile
                    SetNavBy( profileSettingsBTN.gameObject );
                }
            }
            else if( aNewNav != null )
            {
                SetUIControlState( currentNav.owner , false );

                // Tab and slot toggle states are rebuilt from currentState and
                // selectedProfileIndex before focus moves on.
                SyncStateButtons( currentState );

                SyncProfileButtons();

                SyncLangButtons();

                currentNav = aNewNav;
                UIStateToggleBtn  _isNewToggle = currentNav.owner.GetComponent<UIStateToggleBtn>();
                if( _isNewToggle )
                {
                    if(IsTopTab(currentNav))
                    {
                        if( _isToggle)
                        {
                            OnItemSelect(ref evt);
                        }
                    }
                    else
                    {
                        SetUIControlState( currentNav.owner , true );
                    }
                }
                else
                {
                    SetUIControlState( currentNav.owner , true );
                }
            }
            else
            {
                // With no neighbour in that direction, the move is logged and focus stays where it
                // is.
                print( "OnChangeNavigation -> " + direction + " no Nav!" );
            }
        }
    }
}
