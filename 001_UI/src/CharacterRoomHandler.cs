/*
 * Runs the locker-room menu, where the player browses eight skater models and spends EXP on
 * characters, outfits and stat upgrades, picks shoes, then leaves for the skate scene, the shop or
 * the main menu. Start finds the prefab's panels by child name, wires button callbacks and
 * controller navigation, then opens whichever of four screens (selection, upgrade, outfit, shoes)
 * PlayerPrefs recorded. Each screen change is a SlideOut that tweens panels away and schedules the
 * next SlideIn after simulationTime, with input locked in between. Handlers share lockerState,
 * characterIndex, characterOutFit, characterShoes and isLocked. Stat upgrades build up in
 * currentProfile.charactersAddOn as a preview until SaveUpgrade commits them.
 */
using UnityEngine;
using System.Collections.Generic;

/***********************\
Character Room script, all the necessary calls to display the character tweening animations and loading the player
profile data in the menu.
\***********************/

public class CharacterRoomHandler : UIController
{
	/// <summary>
	/// Scale given to CameraToCameraTransform.DefaultScale by
	/// RefreshCameraToCameraTransformPosition; that method picks this or the lite constant from app
	/// type and TV checks, and with both at 1.0 every branch gives the same result.
	/// </summary>
	private const float c_fullDefaultCharacterHolderScale = 1.0f;
	private const float c_liteDefaultCharacterHolderScale = 1.0f;
	
    /// <summary>
    /// Current screen. The SlideIn methods and SyncStateButtons write it; arrows, swipes, back,
    /// ConfigProfile, animation and camera refresh read it to decide their behaviour.
    /// </summary>
    private LockerRoomState         lockerState;
    /// <summary>
    /// Holds the screen that was current before the latest SlideIn overwrote lockerState; in this
    /// class it is written and never read.
    /// </summary>
    private LockerRoomState         prevlockerState;

    private GameObject              profileGO;
    private GameObject              buttonsGO;
    private GameObject              charUpgrade;
    private GameObject              charSelection;
    private GameObject              upgradePanel;
    private GameObject              outfitGO;
    private GameObject              shoesGO;

    private UIButtonExtention       btnSpeed;
    private UIButtonExtention       btnBalance;
    private UIButtonExtention       btnOllie;
    private UIButtonExtention       btnSpin;

    /// <summary>
    /// True when the item on show is not owned: the character on the selection screen, the outfit
    /// on the outfit screen. CanChangeState refuses tab switches and continue while it is set, and
    /// it drives the lock pad.
    /// </summary>
    private bool                    isLocked;

	// Full Screen Only 
	private GameObject              m_characterHolder;
    private GameObject              unlockGO;
    private GameObject              ownedGO;
    private SpriteText              outFitTitle;
    private SpriteText              outFitCost;
    private SpriteText              outFitCostTag;
    private SpriteText              outFitCostExp;
    private GameObject              playerOutFitRoot;
    private SpriteText              shoesTitle;
    private GameObject              shoesDescGO;
    private GameObject              shoesProductGO;
    private GameObject              shoesUICompoGO;
    private SpriteText              expSubText;
    private SpriteText              expSubTextExt;
    private SpriteText              expText;
    private GameObject              titleGO;
    private GameObject              lockPadGO;
    private SpriteText              titleText;
    private UIStateToggleBtn        titleBTN;
    private GameObject              backBTN;
    private GameObject              continueBTN;
    private UIStateToggleBtn        charachterBTN;
    private UIStateToggleBtn        outfitBTN;
    private UIStateToggleBtn        shoesBTN;
    private RRUIButton              goofyStanceBTN;
    private RRUIButton              regularStanceBTN;
    private UIButton                freeExpBTN;
    private RRUIButton              buyPtsBTN;
    private RRUIButton              leftArrowBTN;
    private RRUIButton              rightArrowBTN;
    
    private GameObject    _charGo;
    private GameObject    _outfitGo;
    private GameObject    _shoesGo;
    
    private GameObject    _btnUnlock;
    private GameObject    _btnUpgrade;
    private GameObject    _btnCharUnlock;
	
	/// <summary>
	/// The eight skater models, indexed by characterIndex; the count matches the modulo 8 in
	/// Next/PrevCharacter and the eight add-on slots made in Start. Every entry must be assigned in
	/// the inspector, since PreLoadAssets and SyncWithCharacter use each one directly.
	/// </summary>
	public GameObject[]             characterModel = new GameObject[8];
    
    private SpriteText              sTitleText;
    private SpriteText              sDescText;
    private SpriteText              sCostText;
    private SpriteText              sCostTextExp;
    private SpriteText              sCostTextTag;
    private RRUIButton              sUnlockBTN;
    private RRUIButton              sUpgradeBTN;

	/// <summary>
	/// Pairs the loaded player profile with one pending stat add-on record per character; Start
	/// assigns both parts before any Config method reads them.
	/// </summary>
	private ProfileUpgrade          currentProfile = new ProfileUpgrade();
                                   
    /// <summary>
    /// Set by PlayerUpgradeSlideIn and cleared by confirm or cancel; while true CanChangeState
    /// blocks tab changes and continue and shows the upgrading warning instead.
    /// </summary>
    private bool                    isUpgrading = false;
    private SpriteText              upgradeTitle;

    private GameObject              _confirmGO;
    
    private UIButtonNavigation      lastNav;

    /// <summary>
    /// Swipe zone in reference-resolution pixels; Start multiplies it by CONST.WIDTH_RATIO and
    /// HEIGHT_RATIO before Update tests whether a swipe ended inside it.
    /// </summary>
    private UnityEngine.Rect        swipeArea = new UnityEngine.Rect(69f, 78f, 357f, 341f);
    private SpriteText              balanceText;
    private SpriteText              speedText;
    private SpriteText              spinText;
    private SpriteText              ollieText;
    
    private int                     BTN_INACTIVE;
    private int                     BTN_ACTIVE = 1;
    
    /// <summary>
    /// True until the first SlideIn runs. The upgrade, outfit and shoes SlideIns use it for
    /// one-time setup after Start restores a saved screen; PlayerSelectionSlideIn simply clears it.
    /// </summary>
    private bool                    isFirstViewing = true; 
    
    /// <summary>
    /// Field of view and camera x position that Start applies to the 3DCamera object when its
    /// resolution, mediation and non-TV condition holds; y and z are kept.
    /// </summary>
    private float                   LITE_CAM_X_OFFSET = 1.32f;
    private int                     LITE_CAM_FOV      = (int)(66);
    
    /// <summary>
    /// Resting local positions captured once by SetDefaultPos. SlideIn methods park each panel at
    /// an xOffSet position and tween it back here, so SetDefaultPos must run before the first
    /// SlideIn or the panels would slide to the origin.
    /// </summary>
    private Vector3                 backBTNdefaultPos = new Vector3();
    private Vector3                 continueBTNdefaultPos = new Vector3();
    private Vector3                 titleGOdefaultPos = new Vector3();
    private Vector3                 charSelectionDefaultPos = new Vector3();
    private Vector3                 upgradePanelDefaultPos = new Vector3();
    private Vector3                 lockPadGOdefaultPos = new Vector3();
    private Vector3                 shoesUICompoGOdefaultPos = new Vector3();
    private Vector3                 shoesProductGOdefaultPos = new Vector3();
    private Vector3                 outfitGOdefaultPos = new Vector3();
    private Vector3                 charUpgradeDefaultPos = new Vector3();
    
    /// <summary>
    /// Seconds used for every panel tween, for the delay before the next SlideIn and for the delay
    /// before UnLockInput, which keeps the three in step; changing it retimes all transitions
    /// together.
    /// </summary>
    private float                   simulationTime = 0.35f;
    
    private int                     characterShoes;
    private int                     characterOutFit;
    private int                     characterIndex;
    /// <summary>
    /// Starts at -1, which matches no model index, so the first SyncWithCharacter always activates
    /// a model and starts its animation.
    /// </summary>
    private int                     prevCharacterIndex = -1;
    private GameObject              characterGO;
    /// <summary>
    /// Idle/gesture cycle state read and updated by PlayCharacterAnimation; SyncWithCharacter
    /// resets both after each refresh.
    /// </summary>
    private int                     idleAnimCount = 1;
    private string                  playingAnim = "ui-idle";
    /// <summary>
    /// Screen position where the current touch began; Vector3.zero means no swipe is being tracked,
    /// and Update resets it whenever no touch is down.
    /// </summary>
    private Vector3                 m_touchStart = Vector3.zero;

    /// <summary>
    /// Local-space offset that panels are parked at or tweened to when off screen: negative for the
    /// back button, twice negative for the title, positive for the rest, and used on the y axis for
    /// the shoe product list.
    /// </summary>
    private float                   xOffSet  = 20f;
    
    /// <summary>
    /// Each bar holds three parts filled by ConfigBARS: index 0 is the preview overlay, 1 the
    /// committed fill and 2 the empty remainder.
    /// </summary>
    private RRUIButton[]            speedBar = new RRUIButton[3];
    private RRUIButton[]            balanceBar = new RRUIButton[3];
    private RRUIButton[]            ollieBar = new RRUIButton[3];
    private RRUIButton[]            spinBar = new RRUIButton[3];
    /// <summary>
    /// EXP total charged by the most recent SaveUpgrade, computed from the pending add-ons before
    /// they are zeroed.
    /// </summary>
    private int                     totalPTSDeducted = 0;
	        
    /// <summary>
    /// Tab object the player last chose; OnGamePadClose re-lights only this tab when the controller
    /// is released.
    /// </summary>
    private GameObject              m_selectedTab;

    /// <summary>
    /// Set for any popup or tutorial, not only tutorials, through OnPopupOpen/OnPopupDone; while
    /// set, controller back and OK are ignored.
    /// </summary>
    private bool                    isTutorialOpen;
    
    /// <summary>
    /// PlayerPrefs keys that carry the locker state across a scene change. OnBuyPoint writes them
    /// before loading the shop; Start and the SlideIn methods read them on return, and
    /// AdjustPreview, the SlideIns and Start reset them after use.
    /// </summary>
    private string LOCKER_ROOM_STATE    = "LOCKER_ROOM_STATE";
    private string LOCKER_PREVIEW_SPEED = "LOCKER_PREVIEW_SPEED";
    private string LOCKER_PREVIEW_OLLIE = "LOCKER_PREVIEW_OLLIE";
    private string LOCKER_PREVIEW_BALANCE = "LOCKER_PREVIEW_BALANCE";
    private string LOCKER_PREVIEW_SPIN  = "LOCKER_PREVIEW_SPIN";
    private string LOCKER_PREVIEW_CHAR  = "LOCKER_PREVIEW_CHAR";
    private string LOCKER_PREVIEW_OUTFIT  = "LOCKER_PREVIEW_OUTFIT";

    protected override bool UIHandlesRichRewards
    { 
        get { return true; }
    }
    
    /// <summary>
    /// Called when the script first initializes
    /// </summary>
    public override void Awake ()
    {
        // Assigned before base.Awake so the value is already in place when the base Awake runs.
        prefabName = "CHAR_MOD_";

        base.Awake();
    }

	/// <summary>
    /// Called when the script is first started, after Awake.
    /// </summary>
	public override void Start()
    {
        // Runs the base start-up first; every lookup below searches prefabGO.
        base.Start();
		
		// Thick Camera Rule Applied on all devices ( Only FULL Screen UI Device )
		if( CONST.GetResolutionText().Contains("827") && DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented() && isTV == false )
		{
			// Only when the resolution text contains "827", mediation is implemented and the
			// device is not a TV: the 3D camera gets LITE_CAM_FOV and its x moves to
			// LITE_CAM_X_OFFSET while y and z stay.
			GameObject go = GameObject.Find("3DCamera");
			
			go.GetComponent<Camera>().fieldOfView = LITE_CAM_FOV;
			
			go.transform.position                 = new Vector3( LITE_CAM_X_OFFSET, go.transform.position.y, go.transform.position.z );
		}
		
		// Found by name; RefreshCameraToCameraTransformPosition reads it without a null check, so
		// the scene must contain a CharacterHolder object.
		m_characterHolder = GameObject.Find("CharacterHolder");
        
        currentProfile.profile 			= PlayerProfileManager.GetCurrentProfile();
        // One pending-upgrade slot per character index, matching the eight models.
        currentProfile.charactersAddOn 	= new CharacterAddOn[8];

        // Top-level panels found by child name under the prefab. Each Config method below searches
        // inside these fields, so they must all be set before those calls.
        profileGO       = Utils.FindChildByName(prefabGO, "PROFILE_INFO", false);
        buttonsGO       = Utils.FindChildByName(prefabGO, "BUTTONS", false);
        charUpgrade     = Utils.FindChildByName(prefabGO, "CHAR_UPGRADE", false);
        charSelection   = Utils.FindChildByName(prefabGO, "CHAR_SELECTION", false);
        upgradePanel    = Utils.FindChildByName(prefabGO, "UPGRADE_PANEL", false);
        outfitGO        = Utils.FindChildByName(prefabGO, "OUTFIT", false);
        shoesGO         = Utils.FindChildByName(prefabGO, "SHOES", false);    

        
        // Order matters: ConfigProfile sets expText and expSubText, which later purchase feedback
        // writes to; ConfigCommon and ConfigShoes set lockPadGO, shoesUICompoGO and
        // shoesProductGO, which SetDefaultPos reads, so SetDefaultPos must stay last.
        ConfigProfile();
        
        ConfigCommon();
        
        ConfigButtons();
        
        ConfigSelection();
        
        ConfigUpgrade();
        
        ConfigBARS();
        
        ConfigOutfit();
        
        ConfigShoes();
        
        // Hides all eight models so only the one SyncWithCharacter activates is ever visible.
        PreLoadAssets();
        
        SetDefaultPos();
		
		// Scales the swipe zone to the real screen; with a WIDTH_RATIO of 2, x goes from 69 to 138
		// and width from 357 to 714.
		swipeArea.x      *= CONST.WIDTH_RATIO;
		swipeArea.y      *= CONST.HEIGHT_RATIO;
		swipeArea.width  *= CONST.WIDTH_RATIO;
		swipeArea.height *= CONST.HEIGHT_RATIO;
        
        // Input stays locked until the first SlideIn schedules UnLockInput after simulationTime.
        LockInput();
        
        // Restores the screen saved by OnBuyPoint, defaulting to player selection when the key is
        // absent. Invoke with zero delay runs the SlideIn after Start has returned, not during it.
        LockerRoomState lastState = (LockerRoomState)PlayerPrefs.GetInt(LOCKER_ROOM_STATE, (int)LockerRoomState.PlayerSelection);
        if(lastState == LockerRoomState.PlayerSelection)
        {
            Invoke("PlayerSelectionSlideIn", 0);
        }
        else if(lastState == LockerRoomState.PlayerUpgrade)
        {
            Invoke("PlayerUpgradeSlideIn", 0);
        }
        else if(lastState == LockerRoomState.OutfitSelection)
        {
            Invoke("PlayerOutfitSlideIn", 0);
        }
        else
        {
            // Any value other than the three checked above, shoes included, opens the shoes
            // screen.
            Invoke("PlayerShoesSlideIn", 0);
        }
        // Resets the saved screen so a normal later visit opens on selection; only OnBuyPoint
        // stores another value before leaving.
        PlayerPrefs.SetInt(LOCKER_ROOM_STATE, (int)LockerRoomState.PlayerSelection);

        // show ad
        if(DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented())
        {
            DorbeBex.DorbeBexs.GetInstance().MediationController.ShowBannerAd();
        }
        // Queued popups run one after another: NextPopup starts the next entry, and each entry
        // must call NextPopup itself to move on, as CheckTutorialPopup does.
        m_popupQueue.Enqueue(CheckPendingReward);

        m_popupQueue.Enqueue(CheckTutorialPopup);

        NextPopup();
        
        // Acts only when lockerState is selection or outfit and the character holder is active;
        // PlayerSelectionSlideIn calls it again once that screen is shown.
        RefreshCameraToCameraTransformPosition();
    }

    //popup
    private void CheckTutorialPopup()
    {
        // The tutorial is marked as shown before the popup appears, so it is offered once. Yes
        // goes to OnGoToTutorial; the no callback is this method again, which then finds the mark
        // set and calls NextPopup to move the queue on.
        if (currentProfile.profile.HasShownTutorial() == false)
        {
            currentProfile.profile.MarkTutorial();

            PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.TUTORIAL_INFO, EN_LANG.TUTORIAL_TITLE, this, "OnGoToTutorial", "CheckTutorialPopup");
        }
        else
        {
            NextPopup();
        }
    }

    //cross control
    protected override void OnQueueComplete()
    {
        // After the last queued popup closes, puts controller focus on a button when a controller
        // is in use.
        if (RRInput.AnyActiveController())
            FindNextNav();
    }
    
    //cross control
    protected override void OnEnableImpl()
    {
        // Popups and tutorials share the same open/done handlers so controller focus is parked and
        // restored the same way for both.
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindCancelEvent(OnControllerBack);
        RRInput.Instance.BindDeviceBackEvent(OnControllerBack);
        PopUpController.onPopupOpen += OnPopupOpen;
        PopUpController.onPopupDone += OnPopupDone;
        TutorialHandler.onTutorialOpen += OnPopupOpen;
        TutorialHandler.onTutorialDone += OnPopupDone;
    }
    
    //cross control
    protected override void OnDisableImpl()
    {
        // Must unbind exactly what OnEnableImpl bound, handler for handler, or a disabled screen
        // would keep receiving input and popup events.
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindCancelEvent(OnControllerBack);
        RRInput.Instance.UnbindDeviceBackEvent(OnControllerBack);
        PopUpController.onPopupOpen -= OnPopupOpen;
        PopUpController.onPopupDone -= OnPopupDone;
        TutorialHandler.onTutorialOpen -= OnPopupOpen;
        TutorialHandler.onTutorialDone -= OnPopupDone;
    }
    
    /// <summary>
    /// Wires the outfit unlock button and keeps the owned marker, cost and title texts, and the
    /// outfit preview list root that AdjustOutFit and OutfitLockSync update.
    /// </summary>
    private void ConfigOutfit()
    {
        GameObject go  = null;
        RRUIButton btn = null; 

        ownedGO          = Utils.FindChildByName(outfitGO, "OWNED", false);

        go               = Utils.FindChildByName(outfitGO, "BTN_UNLOCK", false);
        btn              = go.GetComponent<RRUIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke           = "OnOutFitUnlock";
        unlockGO         = go;

        go               = Utils.FindChildByName(outfitGO, "COST_TEXT", false);
        outFitCost       = go.GetComponent<SpriteText>();

        go               = Utils.FindChildByName(outfitGO, "TITLE_TEXT", false);
        outFitTitle      = go.GetComponent<SpriteText>();

        playerOutFitRoot = Utils.FindChildByName(outfitGO, "PLAYER_OUTFIT_LIST", false);
    }
	
	/// <summary>
    /// Called when any of the in-game sprite coordinates need to be updated when resolution has changed mid game
    /// </summary>
	public override void OnScreenResize()
	{
		base.OnScreenResize();
		
        // The character-holder scale depends on the prefab scale, so it is refreshed after each
        // resize.
        RefreshCameraToCameraTransformPosition();
	}

    private void OnOutFitUnlock( )
    {
        // Checks affordability against the cost of the shown character's shown outfit. If EXP
        // covers it, a confirm popup calls UnlockOutfit on yes; otherwise the player is offered
        // OnBuyPoint, or ShowFreeExpVideoYesNoPopUp on no.
        int cost = PLAYER_CONST.GetOutfitCost(characterIndex, characterOutFit);

        if (currentProfile.profile.ExpPoint >= cost)
        {
            PlaySoundById(UISound.CLICK_SOUND);
            PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.ONPURCHASE_ITEM, EN_LANG.CONFIRM_TITLE, this, "UnlockOutfit",null );
        }
        else
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.EMPTY_EXP, EN_LANG.HELP_TEXT, this, "OnBuyPoint", "ShowFreeExpVideoYesNoPopUp");
        }
    }

    /// <summary>
    /// Cost is read again at confirm time from the same indices. With 500 EXP and a 200 cost the
    /// profile keeps 300.
    /// </summary>
    private void UnlockOutfit( )
    {
        int cost = PLAYER_CONST.GetOutfitCost(characterIndex, characterOutFit);

        // The outfit is unlocked before AdjustOutFit runs, so AdjustOutFit sees it as owned and
        // stores it as the character's outfit.
        currentProfile.profile.UnlockOutfit(characterIndex, characterOutFit);  

        currentProfile.profile.ExpPoint -= cost;

        AdjustOutFit();     

        // Shows the deduction for 1.5 seconds; ConfigProfile is delayed by the same time so the
        // EXP total changes as the deduction text hides.
        ShowPTSDeduction(cost);

        Invoke("ConfigProfile", 1.5f);
    }

    /// <summary>
    /// DESC_LIST is searched under UI_COMPO, so shoesUICompoGO has to be found first.
    /// </summary>
    private void ConfigShoes()
    {
        GameObject go = null;
        
        go                      = Utils.FindChildByName( shoesGO, "TITLE_TEXT", false );
        shoesTitle              = go.GetComponent<SpriteText>();

        shoesProductGO          = Utils.FindChildByName( shoesGO, "PRODUCT_LIST", false);
        shoesUICompoGO          = Utils.FindChildByName( shoesGO, "UI_COMPO", false);
        shoesDescGO             = Utils.FindChildByName( shoesUICompoGO, "DESC_LIST", false);
    }    
    
    /// <summary>
    /// Each array entry must be assigned, because SetActiveRecursively is called on every one.
    /// </summary>
    private void PreLoadAssets()
    {
        GameObject go = null;        
        
        foreach(GameObject obj in characterModel)
        {
            go = Utils.FindChildByName( obj, "SKATER_ROOT", false);
            
            obj.SetActiveRecursively(false);
        }
    }
    
    /// <summary>
    /// Shows the profile name and EXP and hides the deduction text. On the upgrade screen the EXP
    /// text is then overwritten with the balance left after pending upgrades.
    /// </summary>
    protected override void ConfigProfile()
    {
        GameObject go = null;
        
        SpriteText nameText    = null; 
        
        go       = Utils.FindChildByName(profileGO, "NAME", false);
        nameText = go.GetComponent<SpriteText>();
        nameText.Text = "NAME: " + currentProfile.profile.Name; 
        
        go       = Utils.FindChildByName(profileGO, "PTS", false);
        expText  = go.GetComponent<SpriteText>();
        expText.Text  = currentProfile.profile.ExpPoint.ToString() + " EXP";

        go       = Utils.FindChildByName(profileGO, "EXP_SUB", false);
        expSubText  = go.GetComponent<SpriteText>();
        // expText and expSubText are assigned here, so ConfigProfile must run before
        // ShowPTSDeduction, PreviewTotalPTS or SaveUpgrade write to them.
        expSubText.SendMessage("Hide", true);

        // Keeps the displayed balance net of pending upgrades when this is re-run by a delayed
        // Invoke or by CancelUpgrade while upgrading.
        if(lockerState == LockerRoomState.PlayerUpgrade)
            PreviewTotalPTS();
    }   
    
    /// <summary>
    /// Finds the lock pad and the title toggle that the SlideIns set to PLAYER, UPGRADE, OUTFIT or
    /// SHOES.
    /// </summary>
    private void ConfigCommon()
    {   
        lockPadGO  = Utils.FindChildByName( prefabGO, "LOCK_PAD", false ); 
        titleGO    = Utils.FindChildByName( prefabGO, "TITLES", false );
        titleBTN   = titleGO.GetComponent<UIStateToggleBtn>();
        
        // On TV or when CONST.AppTypeLite is non-zero the title cannot be pressed.
        if(isTV || CONST.AppTypeLite != 0)
        {
            titleBTN.controlIsEnabled = false;
        }

        // When mediation is implemented on a non-TV device the title is hidden; the SlideIns still
        // set its state.
        if(DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented() && isTV == false) 
        {
            titleBTN.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Handlers are bound by method name in methodToInvoke, so renaming a handler means updating
    /// its string here and in the navigation table; a mismatch is not caught at compile time.
    /// </summary>
    private void ConfigButtons()
    {
        GameObject go    = null;
        RRUIButton btn   = null;
        UIStateToggleBtn tBtn = null;

        // Back Button
        go               = Utils.FindChildByName(buttonsGO, "BTN_BACK", false);
        GameObject backBTNRef = go;                                              // Needed for Nav
        backBTN          = go;
        btn              = go.GetComponent<RRUIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke           = "OnBack";

        // Continue Button
        go               = Utils.FindChildByName(buttonsGO, "BTN_CONTINUE", false);
        GameObject continueBtnRef = go;                                              // Needed for Nav
        continueBTN      = go;
        btn              = go.GetComponent<RRUIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke           = "OnContinue";

        //Character Button
        go               = Utils.FindChildByName(buttonsGO, "CHARACTER_BTN", false);
        _charGo          = go;
        charachterBTN    = go.GetComponent<UIStateToggleBtn>();
        charachterBTN.scriptWithMethodToInvoke = this;
        charachterBTN.methodToInvoke           = "OnCharacter";

        // Outfits Button
        go               = Utils.FindChildByName(buttonsGO, "OUTFIT_BTN", false);
        _outfitGo          = go;
        outfitBTN        = go.GetComponent<UIStateToggleBtn>();
        outfitBTN.scriptWithMethodToInvoke = this;
        outfitBTN.methodToInvoke           = "OnOutfit";

        // Shoes Button
        go               = Utils.FindChildByName(buttonsGO, "SHOES_BTN", false);
        _shoesGo          = go;
        shoesBTN         = go.GetComponent<UIStateToggleBtn>();
        shoesBTN.scriptWithMethodToInvoke = this;
        shoesBTN.methodToInvoke           = "OnShoes";
        
        // Spacing for the three tabs applies only when the resolution text is exactly "827" and
        // the FenmeRen controller reports valid.
        if( CONST.GetResolutionText() == "827" && FenmeRen.FenmeRenController.IsVaild() )
        {
            ApplyGameObjectSpacing(new GameObject[]{_shoesGo, _outfitGo, _charGo});
        }

        // Left Arrow
        go                      = Utils.FindChildByName(buttonsGO, "BTN_LEFT_ARROW", false);
        GameObject leftArrowRef = go;                                              // Needed for Nav
        leftArrowBTN            = go.GetComponent<RRUIButton>();
        leftArrowBTN.scriptWithMethodToInvoke = this;
        leftArrowBTN.methodToInvoke           = "OnLeftArrow";

        // Right Arrow
        go                      = Utils.FindChildByName(buttonsGO, "BTN_RIGHT_ARROW", false);
        GameObject rightArrowRef = go;                                              // Needed for Nav
        rightArrowBTN            = go.GetComponent<RRUIButton>();
        rightArrowBTN.scriptWithMethodToInvoke = this;
        rightArrowBTN.methodToInvoke           = "OnRightArrow";

        // Goofy Stance
        go                      = Utils.FindChildByName(buttonsGO, "BTN_STANCE_GOOFY", false);
        GameObject goofyStanceRef = go;                                              // Needed for Nav
        goofyStanceBTN          = go.GetComponent<RRUIButton>();
        goofyStanceBTN.scriptWithMethodToInvoke = this;
        goofyStanceBTN.methodToInvoke           = "OnGoofyStance";

        // Regular Stance
        go                      = Utils.FindChildByName(buttonsGO, "BTN_STANCE_REGULAR", false);
        GameObject regStanceRef = go;                                              // Needed for Nav
        regularStanceBTN        = go.GetComponent<RRUIButton>();
        regularStanceBTN.scriptWithMethodToInvoke = this;
        regularStanceBTN.methodToInvoke           = "OnRegularStance";

        // Free Exp Button
        go                      = Utils.FindChildByName(buttonsGO, "BTN_FREE_EXP", false);
        GameObject freeExpRef   = go;                                              // Needed for Nav
        freeExpBTN              = go.GetComponent<UIButton>();
        freeExpBTN.scriptWithMethodToInvoke = this;
        freeExpBTN.methodToInvoke           = "OnGetExp";
        // The free-EXP button is shown only when the mediation controller exists and is
        // implemented and reward support is present.
        go.SetActive(DorbeBex.DorbeBexs.GetInstance().MediationController != null 
	            && DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented() 
	            && FenmeRen.FenmeRenController.INSTANCE.HasRewardSupport());

        // Buy Point Button
        go                      = Utils.FindChildByName(buttonsGO, "BTN_BUY_PTS", false);
        GameObject buyPtsRef    = go;  
        buyPtsBTN               = go.GetComponent<RRUIButton>();
        buyPtsBTN.scriptWithMethodToInvoke = this;
        buyPtsBTN.methodToInvoke           = "OnBuyPoint";
        // Hidden here and again by every SlideIn, so it never shows on this screen.
        buyPtsBTN.gameObject.SetActive(false);      // Depreciating Method turning off in the Player Selection Screen
        
        // Kept so the navigation table can point at the unlock and upgrade buttons of both the
        // selection and outfit panels.
        go = Utils.FindChildByName(outfitGO, "BTN_UNLOCK", false);            //UNLOCK
        _btnUnlock     = go;
        go = Utils.FindChildByName(charSelection, "BTN_UPGRADE", false);     //UPGRADE
        _btnUpgrade    = go;
        go = Utils.FindChildByName(charSelection, "BTN_UNLOCK", false);      //UNLOCK
        _btnCharUnlock = go;
        
        // Targets inside the upgrade panel used by the navigation table. Each AddNavButton call
        // below gives an owner, four arrays of neighbour objects for directional moves and the
        // handler name that OnItemSelect sends when the item is chosen. Arrays often list several
        // neighbours because many of them are hidden on some screens.
        GameObject confirmRef = Utils.FindChildByName(charUpgrade, "CONFIRM", false);
        GameObject balanceRef = Utils.FindChildByName(charUpgrade, "BTN_BALANCE", false);
        
        
        
        // Nav
        AddNavButton(continueBtnRef,   new GameObject[]{freeExpRef, backBTNRef},            null,  new GameObject[]{confirmRef, _btnUpgrade, _btnCharUnlock, _btnUnlock, _charGo, _outfitGo, _shoesGo},   null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(backBTNRef,       null, new GameObject[]{freeExpRef, continueBtnRef}, new GameObject[]{goofyStanceRef, regStanceRef, buyPtsRef, leftArrowRef},    null, "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(freeExpRef,       new GameObject[]{goofyStanceRef, regStanceRef, backBTNRef}, new GameObject[]{continueBtnRef},   new GameObject[]{rightArrowRef},    new GameObject[]{continueBtnRef}, "OnGetExp", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        AddNavButton(_charGo,       new GameObject[]{leftArrowRef}, new GameObject[]{_outfitGo}, null, new GameObject[]{_btnUpgrade, balanceRef}, "OnCharacter", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_outfitGo,       new GameObject[]{_charGo}, new GameObject[]{_shoesGo}, null, new GameObject[]{rightArrowRef}, "OnOutfit", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_shoesGo,        new GameObject[]{_outfitGo}, null, null, new GameObject[]{rightArrowRef}, "OnShoes", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        
        AddNavButton(goofyStanceRef,   null,   new GameObject[]{freeExpRef, continueBtnRef},  new GameObject[]{leftArrowRef}, new GameObject[]{backBTNRef}, "OnGoofyStance", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(regStanceRef,     null,   new GameObject[]{freeExpRef, continueBtnRef},  new GameObject[]{leftArrowRef}, new GameObject[]{backBTNRef}, "OnRegularStance", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(buyPtsRef,        null,   new GameObject[]{continueBtnRef}, new GameObject[]{leftArrowRef}, new GameObject[]{backBTNRef}, "OnBuyPoint", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        
        AddNavButton(leftArrowRef,    null,   new GameObject[]{rightArrowRef},    new GameObject[]{_charGo, _outfitGo, _shoesGo}, new GameObject[]{goofyStanceRef, regStanceRef, buyPtsRef, backBTNRef}, "OnLeftArrow", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(rightArrowRef,   new GameObject[]{leftArrowRef}, new GameObject[]{_btnUpgrade, _btnCharUnlock, _btnUnlock, continueBtnRef},    new GameObject[]{_charGo, _outfitGo, _shoesGo}, new GameObject[]{_btnUpgrade, freeExpRef, continueBtnRef}, "OnRightArrow", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        
        AddNavButton(_btnUpgrade,    new GameObject[]{rightArrowRef},   null,   new GameObject[]{_charGo}, new GameObject[]{continueBtnRef}, "OnUpgrade", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_btnCharUnlock,    new GameObject[]{rightArrowRef},   null,   new GameObject[]{_charGo}, new GameObject[]{continueBtnRef}, "OnUnlockCharacter", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_btnUnlock,    new GameObject[]{rightArrowRef},   null,   new GameObject[]{_outfitGo}, new GameObject[]{continueBtnRef}, "OnOutFitUnlock", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        
        // Shows the one stance button that matches the loaded profile before any screen appears.
        SyncStanceState();
    }

    private void OnAmazonAC()
    {
        
    }
    
    /// <summary>
    /// Exactly one stance button is active: the regular button when the stance is Regular, the
    /// goofy button otherwise. Pressing the visible button flips the stance, so the button shows
    /// the current stance.
    /// </summary>
    void SyncStanceState()
    {
        StanceType stanceState = currentProfile.profile.StanceState;

        //Show Regular Stance, Hide Goofy Stance
        if(stanceState == StanceType.Regular)
        {
            goofyStanceBTN.gameObject.SetActive(false);
            regularStanceBTN.gameObject.SetActive(true);
        }
        else // Show Goofy Stance, Hide Regular Stance
        {
            goofyStanceBTN.gameObject.SetActive(true);
            regularStanceBTN.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// If a popup is open, back only closes it. Otherwise the upgrade screen cancels its pending
    /// upgrades and returns to selection, and every other screen goes back to the main menu.
    /// </summary>
    void OnBack()
    {
        // Detection if there is a popup for TV
        // You can't leave the chaeracter setting screen if the popup is shown on Amazon TV
        // It is made just so that the popup-event is not overlapped
        if( PopUpController.GetInstance().IsPopupActive() )
        {
            PopUpController.GetInstance().OnDone();
        }
        else if( PopUpController.GetInstance().IsPopupActive() == false )
        {
            // Back on the upgrade screen discards pending add-ons through OnUpgradeCancel instead
            // of leaving the scene.
            if( lockerState == LockerRoomState.PlayerUpgrade )
            {
                OnUpgradeCancel();
            }
            else
            {
                PlaySoundById(UISound.BACK_SOUND);
                StartCoroutine(LoadLevelByName(CONST.MAIN_MENU)); 
            }
        }
        else
        {
            PlaySoundById(UISound.LOCKED_SOUND);
        }
    }
    
    /// <summary>
    /// Leaving for the skate scene is blocked while a locked item is shown or an upgrade is
    /// pending, since CanChangeState fails then (and shows its warning), and also while a load is
    /// already running.
    /// </summary>
    void OnContinue()
    {
        if( CanChangeState() == false || isLoading )
            return;
        
        PlaySoundById(UISound.CONTINUE_SOUND);
        
        StartCoroutine(LoadLevelByName(CONST.SKATE_MOD));
    }
    
    /// <summary>
    /// From outfit or shoes the current panels slide out and PlayerSelectionSlideIn is scheduled.
    /// From selection or upgrade nothing slides, but the character tab is lit again.
    /// </summary>
    void OnCharacter()
    {
        if(CanChangeState())
        {
            m_selectedTab = _charGo;
            lastNav = this.currentNav;
            // Focus is saved so PlayerSelectionSlideIn can put the controller back on the same
            // button.
            if(lockerState == LockerRoomState.OutfitSelection)
            {
                PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
                PlayerOutfitSlideOut(LockerRoomState.PlayerSelection);
            }
            else if(lockerState == LockerRoomState.ShoesSelection)
            {
                PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
                 PlayerShoesSlideOut(LockerRoomState.PlayerSelection);
            }
            
            // SyncStateButtons also writes lockerState, so from here on arrows and swipes act for
            // the target screen even though its SlideIn runs simulationTime later.
            SyncStateButtons(LockerRoomState.PlayerSelection);
        }
        else
        {
            // A refused switch re-syncs the tabs to the current screen and undoes the toggle the
            // press just changed.
            SyncStateButtons(lockerState);
        }
    
    }
    
    void OnOutfit()
    {
       // The upgrade screen cannot reach this branch, because isUpgrading makes CanChangeState
       // fail; only selection and shoes slide out here.
       if(CanChangeState())
        {
            m_selectedTab = _outfitGo;
            lastNav = this.currentNav;
            
            if(lockerState == LockerRoomState.PlayerSelection)
            {
                PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
                PlayerSelectionSlideOut(LockerRoomState.OutfitSelection);
            }
            else if(lockerState == LockerRoomState.ShoesSelection)
            {
                PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
                 PlayerShoesSlideOut(LockerRoomState.OutfitSelection);
    }

            SyncStateButtons(LockerRoomState.OutfitSelection);
        }
        else
        {
            SyncStateButtons(lockerState);
        }
    }
    
    /// <summary>
    /// Same pattern as OnOutfit: selection or outfit slide out toward shoes, and the shoes tab is
    /// lit at once.
    /// </summary>
    void OnShoes()
    {
        if(CanChangeState())
        {
            m_selectedTab = _shoesGo;
            lastNav = this.currentNav;
            if(lockerState == LockerRoomState.PlayerSelection)
            {
                PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
                PlayerSelectionSlideOut(LockerRoomState.ShoesSelection);
            }
            else if(lockerState == LockerRoomState.OutfitSelection)
            {
                PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
            PlayerOutfitSlideOut(LockerRoomState.ShoesSelection);
    }

            SyncStateButtons(LockerRoomState.ShoesSelection);
        }
        else
        {
            SyncStateButtons(lockerState);
        }
    }

    /// <summary>
    /// Left arrow steps back through characters, outfits or shoes by screen; on the upgrade screen
    /// it does nothing, and the arrows are hidden there.
    /// </summary>
    void OnLeftArrow()
    {
        if(lockerState == LockerRoomState.PlayerSelection)       
            PrevCharacter();
        else if(lockerState == LockerRoomState.OutfitSelection)  PrevOutFit();
        else if(lockerState == LockerRoomState.ShoesSelection)   PrevShoes();
    }

    /// <summary>
    /// Right arrow mirrors OnLeftArrow with the next item.
    /// </summary>
    void OnRightArrow()
    {   
        if(lockerState == LockerRoomState.PlayerSelection)             NextCharacter();
        else if(lockerState == LockerRoomState.OutfitSelection)  NextOutFit();
        else if(lockerState == LockerRoomState.ShoesSelection)   NextShoes();
    }
    
    /// <summary>
    /// Captures resting positions once, after all Config methods have found the panels; the
    /// SlideIns tween back to these.
    /// </summary>
    void SetDefaultPos()
    {
        backBTNdefaultPos       = backBTN.transform.localPosition;
        continueBTNdefaultPos   = continueBTN.transform.localPosition;

        // The title is captured only if it was found.
        if(titleGO)
        {
            titleGOdefaultPos       = titleGO.transform.localPosition;
        }
        charSelectionDefaultPos = charSelection.transform.localPosition;
        upgradePanelDefaultPos  = upgradePanel.transform.localPosition;
        lockPadGOdefaultPos     = lockPadGO.transform.localPosition;


        shoesUICompoGOdefaultPos = shoesUICompoGO.transform.localPosition;;
        shoesProductGOdefaultPos = shoesProductGO.transform.localPosition;
        outfitGOdefaultPos       = outfitGO.transform.localPosition;
        charUpgradeDefaultPos    = charUpgrade.transform.localPosition;  
    }
    
    /// <summary>
    /// Update is called every frame if the MonoBehaviour is enabled.
    /// </summary>
	public override void Update()
    {
        // With simulateTouch false only real touches are read. The mouse path is used only when it
        // is switched on.
        bool simulateTouch = false; // Editor:true;Buid = false
		
		//Mouse inputs for slide left and right TO CHANGE PLAYER
		if ( Input.touchCount > 0 || ( simulateTouch && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))) 
		{
            // Stays a default Touch in mouse mode; the position and phase reads below then use the
            // mouse instead.
            Touch touch;
            touch = new Touch();
            
            if(simulateTouch == false)
				touch = Input.touches[0];
			
			// The first frame with a touch down records where the swipe began.
			if( m_touchStart == Vector3.zero )
			{
				if( simulateTouch == true )
				{
					m_touchStart = Input.mousePosition;
				}
				else
				{
					m_touchStart = touch.position;
				}
			}
			else if( touch.phase == TouchPhase.Ended || ( simulateTouch && Input.GetMouseButtonUp(0)))
			{
				// Horizontal distance from start to release in screen pixels; a start at x 300 and
				// release at x 150 gives -150.
				float x      = (touch.position.x - m_touchStart.x);
			
				if(simulateTouch == true)
				{
                    x      = (Input.mousePosition.x - m_touchStart.x);
                }
				
				// Only the release point is tested against the scaled swipe zone; the start point
				// may lie outside it.
				if( simulateTouch == true ? swipeArea.Contains( Input.mousePosition ) : swipeArea.Contains( touch.position) == true )
				{
					// Swipes shorter than 100 raw pixels are ignored, as are swipes on the upgrade
					// screen or while a popup is open. The threshold is not scaled by screen
					// ratio.
					if( Mathf.Abs(x) > 100 && lockerState != LockerRoomState.PlayerUpgrade && PopUpController.GetInstance().IsPopupActive() == false)
					{
						// A rightward drag shows the previous item and a leftward drag the next,
						// so the -150 example calls OnRightArrow.
						if(x > 0)
						{
							SendMessage("OnLeftArrow");
						}
						else
						{
							SendMessage("OnRightArrow");
						}
					}
				}
			}
        }
        else
        {
            // Clearing the start with no touch down lets the next touch begin a new swipe.
            m_touchStart = Vector3.zero;
        }

    }
    
    /// <summary>
    /// The goofy button is the one visible while the stance is goofy; pressing it switches to
    /// regular and swaps the buttons. Controller focus moves to the newly active regular button,
    /// because the pressed one was just turned off.
    /// </summary>
    void OnGoofyStance()
    {
        PlaySoundById(UISound.CLICK_SOUND);

        currentProfile.profile.StanceState = StanceType.Regular;
        SyncStanceState();

        if (RRInput.AnyActiveController())
            SetNavBy(regularStanceBTN.gameObject);
    }

    /// <summary>
    /// Mirror of OnGoofyStance: the visible regular button switches the stance to goofy and focus
    /// follows to the goofy button.
    /// </summary>
    void OnRegularStance()
    {
        PlaySoundById(UISound.CLICK_SOUND);

        currentProfile.profile.StanceState = StanceType.Goofy;
        SyncStanceState();

        if (RRInput.AnyActiveController())
            SetNavBy(goofyStanceBTN.gameObject);
    }
    
    /// <summary>
    /// Wires upgrade and unlock on the selection panel and keeps the title, bio and cost texts that
    /// SyncWithCharacter fills.
    /// </summary>
    private void ConfigSelection()
    {
        GameObject go   = null;
        RRUIButton btn  = null;

        go               = Utils.FindChildByName(charSelection, "BTN_UPGRADE", false);
        sUpgradeBTN      = go.GetComponent<RRUIButton>();
        sUpgradeBTN.scriptWithMethodToInvoke = this;
        sUpgradeBTN.methodToInvoke           = "OnUpgrade";
        
        go               = Utils.FindChildByName(charSelection, "BTN_UNLOCK", false);
        sUnlockBTN       = go.GetComponent<RRUIButton>();
        sUnlockBTN.scriptWithMethodToInvoke = this;
        sUnlockBTN.methodToInvoke           = "OnUnlockCharacter";

        go               = Utils.FindChildByName(charSelection, "TITLE_TEXT", false);
        sTitleText       = go.GetComponent<SpriteText>();

        go               = Utils.FindChildByName(charSelection, "DESC_TEXT", false);
        sDescText        = go.GetComponent<SpriteText>();
        
        go               = Utils.FindChildByName(charSelection, "COST_TEXT", false);
        sCostText        = go.GetComponent<SpriteText>();
    }
    
    /// <summary>
    /// Gate for tab switches and continue. It fails while the shown item is locked or an upgrade is
    /// pending, plays the locked sound and shows a small warning; the upgrading message wins when
    /// both hold.
    /// </summary>
    bool CanChangeState()
    {
        if(isLocked || isUpgrading)
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            
            if( isUpgrading )
                PopUpController.GetInstance().ShowSmallInfoPopup(EN_LANG.UPGRADING_INFO, EN_LANG.WARNING_TEXT, this, null, false);
            else
                PopUpController.GetInstance().ShowSmallInfoPopup(EN_LANG.LOCKED_INFO, EN_LANG.LOCK_TEXT, this, null, false);
            
            return false;
        }
        
        return true;       
    }

    /*****************************************\
     Character UI Logic
    \*****************************************/  
    void OnUnlockCharacter( )
    {
        // Same affordability check as OnOutFitUnlock, using the character's cost; the not-enough
        // branch offers buying points or the free-EXP video.
        int cost = PLAYER_CONST.GetCharacterCost(characterIndex);

        if (currentProfile.profile.ExpPoint >= cost)
        {
            PlaySoundById(UISound.CLICK_SOUND);
            PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.ONPURCHASE_ITEM, EN_LANG.CONFIRM_TITLE, this, "UnlockCharacter", null );
        }
        else
        {
            PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.EMPTY_EXP, EN_LANG.HELP_TEXT, this, "OnBuyPoint", "ShowFreeExpVideoYesNoPopUp");
        }
    }
    
    /// <summary>
    /// Runs on the confirm popup's yes. It unlocks the character, deducts its cost and makes it the
    /// profile's current character.
    /// </summary>
    void UnlockCharacter()
    {
        int cost = PLAYER_CONST.GetCharacterCost(characterIndex);

        currentProfile.profile.UnlockCharacter(characterIndex);

        currentProfile.profile.ExpPoint        -= cost;
        currentProfile.profile.CharacterProfileID = characterIndex;


        // Re-read from the profile so CanChangeState stops blocking tab switches for the now-owned
        // character; outfit and shoes are loaded for it as well.
        isLocked = currentProfile.profile.IsCharacterLocked( characterIndex );
        characterOutFit = currentProfile.profile.GetOutFitByCharacter( characterIndex );
        characterShoes  = currentProfile.profile.GetShoeByCharacter( characterIndex );

 
        // Swaps the buttons and hides the cost and lock pad directly instead of rerunning
        // SyncWithCharacter, so the model stays as it is.
        sUpgradeBTN.gameObject.SetActive(true);
        sUnlockBTN.gameObject.SetActive(false);
        sCostText.gameObject.SetActive(false);

        lockPadGO.gameObject.SetActive(false);

        ShowPTSDeduction(cost);

        // Matches the 1.5 second deduction display before the EXP total is redrawn.
        Invoke("ConfigProfile", 1.5f);
    }

    /// <summary>
    /// Starts the move to the upgrade screen; the slide-out schedules PlayerUpgradeSlideIn after
    /// simulationTime.
    /// </summary>
    void OnUpgrade()
    {
        PlaySoundById(UISound.CLICK_SOUND);

        // Focus is saved and released before the panel slides so it can be restored when the
        // player returns to selection.
        if (RRInput.AnyActiveController())
        {
            lastNav = this.currentNav;
            ItemDeselect();
        }

        PlayerSelectionSlideOut(LockerRoomState.PlayerUpgrade);
    }

    /*****************************************\
     Upgrades UI Logic
    \*****************************************/
    private void ConfigUpgrade()
    {
        // Wires the four stat buttons, each requesting a 5-point step, plus confirm and cancel,
        // and builds the controller grid for them. The stat buttons sit above the confirm/cancel
        // row in that grid.
        GameObject go   = null;
        RRUIButton btn  = null; 

        // BALANCE
        go              = Utils.FindChildByName(charUpgrade, "BTN_BALANCE", false);
        GameObject balanceRef = go;
        btn             = go.GetComponent<RRUIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke           = "OnBalanceUpgrade";
        btnBalance      = go.GetComponent<UIButtonExtention>();

        // OLLIE
        go              = Utils.FindChildByName(charUpgrade, "BTN_OLLIE", false);
        GameObject ollieRef = go;
        btn             = go.GetComponent<RRUIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke           = "OnOllieUpgrade";
        btnOllie        = go.GetComponent<UIButtonExtention>();

        // SPEED
        go              = Utils.FindChildByName(charUpgrade, "BTN_SPEED", false);
        GameObject speedBalanceRef = go;
        btn             = go.GetComponent<RRUIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke           = "OnSpeedUpgrade";
        btnSpeed        = go.GetComponent<UIButtonExtention>();

        // SPIN
        go              = Utils.FindChildByName(charUpgrade, "BTN_SPIN", false);
        GameObject spinRef = go;
        btn             = go.GetComponent<RRUIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke           = "OnSpinUpgrade";
        btnSpin         = go.GetComponent<UIButtonExtention>();
        
        // CONFIRM
        go              = Utils.FindChildByName(charUpgrade, "CONFIRM", false);
        _confirmGO      = go;
        btn             = go.GetComponent<RRUIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke           = "OnUpgradeConfirm";
        
        // CANCEL
        go              = Utils.FindChildByName(charUpgrade, "CANCEL", false);
        GameObject cancelBTNRef = go;
        btn             = go.GetComponent<RRUIButton>();
        btn.scriptWithMethodToInvoke = this;
        btn.methodToInvoke           = "OnUpgradeCancel";

        // TITLE
        go              = Utils.FindChildByName(charUpgrade, "TITLE_TEXT", false);
        upgradeTitle    = go.GetComponent<SpriteText>();

        GameObject playBTN = Utils.FindChildByName(buttonsGO, "CHARACTER_BTN", false);
        
        
        // Nav
        AddNavButton(cancelBTNRef,   null,      new GameObject[]{_confirmGO},  new GameObject[]{ollieRef},   null, "OnUpgradeCancel", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        // Confirm sits right of cancel; ollie and spin sit above them, with speed and balance
        // above those.
        AddNavButton(_confirmGO,     new GameObject[]{cancelBTNRef},      null,  new GameObject[]{spinRef},   null, "OnUpgradeConfirm", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(ollieRef,       null, new GameObject[]{spinRef},     new GameObject[]{speedBalanceRef}, new GameObject[]{cancelBTNRef}, "OnOllieUpgrade", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(spinRef,        new GameObject[]{ollieRef},     null,     new GameObject[]{balanceRef},    new GameObject[]{_confirmGO}, "OnSpinUpgrade", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(speedBalanceRef,null,     new GameObject[]{balanceRef},     null,  new GameObject[]{ollieRef}, "OnSpeedUpgrade", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(balanceRef,     new GameObject[]{speedBalanceRef}, null,  null,       new GameObject[]{spinRef}, "OnBalanceUpgrade", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        
    } 

    /// <summary>
    /// Each press asks for 5 more balance points. Pending cost elsewhere is addOn / 5 ×
    /// EXP_DEDUCTION, so each press costs one EXP_DEDUCTION.
    /// </summary>
    void OnBalanceUpgrade()
    {
        PreviewBalanceAddOn(5);
    }

    void OnOllieUpgrade()
    {
        PreviewOllieAddOn(5);
    }

    void OnSpeedUpgrade()
    {
        PreviewSpeedAddOn(5);
    }

    void OnSpinUpgrade()
    {
        PreviewSpinAddOn(5);
    }

    /// <summary>
    /// isUpgrading is cleared first so the selection screen's tab and continue checks no longer
    /// refuse.
    /// </summary>
    void OnUpgradeConfirm()
    {
        isUpgrading = false;

        PlaySoundById(UISound.CLICK_SOUND);

        if (RRInput.AnyActiveController())
        {
            ItemDeselect();
        }
        

        // Commits the pending add-ons and deducts their cost before the panel slides away.
        SaveUpgrade();

        PlayerUpgradeSlideOut(LockerRoomState.PlayerSelection);
    }

    /// <summary>
    /// Discards the pending add-ons of the current character and returns to selection; the preview
    /// bars are replaced when SyncWithCharacter redraws committed values.
    /// </summary>
    void OnUpgradeCancel()
    {
        isUpgrading = false;

        PlaySoundById(UISound.CLICK_SOUND);

        if (RRInput.AnyActiveController())
        {
            ItemDeselect();
        }

        // Zeroes the pending add-ons and redraws EXP, which now equals the profile's real balance.
        CancelUpgrade();

        PlayerUpgradeSlideOut(LockerRoomState.PlayerSelection);
    }
    
    /// <summary>
    /// Each stat group under UPGRADE_PANEL must have PREVIEW, FULL, EMPTY and TEXT children; they
    /// fill bar slots 0, 1 and 2 and the percent label.
    /// </summary>
    private void ConfigBARS()
    {
        GameObject go     = null;
        GameObject prev   = null;
        GameObject full   = null;
        GameObject empty  = null;
        GameObject text   = null;
        
        go = Utils.FindChildByName(upgradePanel, "BALANCE", false);
        prev = Utils.FindChildByName(go, "PREVIEW", false);
        full = Utils.FindChildByName(go, "FULL", false);
        empty = Utils.FindChildByName(go, "EMPTY", false);
        text = Utils.FindChildByName(go, "TEXT", false);
        
        // Slot order is fixed: 0 preview, 1 committed fill, 2 empty remainder, which the
        // Update*Bar methods rely on.
        balanceBar[0]   = prev.GetComponent<RRUIButton>();
        balanceBar[1]   = full.GetComponent<RRUIButton>();
        balanceBar[2]   = empty.GetComponent<RRUIButton>();
        balanceText     = text.GetComponent<SpriteText>();
        
        go = Utils.FindChildByName(upgradePanel, "SPEED", false);
        prev = Utils.FindChildByName(go, "PREVIEW", false);
        full = Utils.FindChildByName(go, "FULL", false);
        empty = Utils.FindChildByName(go, "EMPTY", false);
        text = Utils.FindChildByName(go, "TEXT", false);
        
        speedBar[0]   = prev.GetComponent<RRUIButton>();
        speedBar[1]   = full.GetComponent<RRUIButton>();
        speedBar[2]   = empty.GetComponent<RRUIButton>();
        speedText     = text.GetComponent<SpriteText>();
        
        go = Utils.FindChildByName(upgradePanel, "SPIN", false);
        prev = Utils.FindChildByName(go, "PREVIEW", false);
        full = Utils.FindChildByName(go, "FULL", false);
        empty = Utils.FindChildByName(go, "EMPTY", false);
        text = Utils.FindChildByName(go, "TEXT", false);
        
        spinBar[0]      = prev.GetComponent<RRUIButton>();
        spinBar[1]      = full.GetComponent<RRUIButton>();
        spinBar[2]      = empty.GetComponent<RRUIButton>();
        spinText        = text.GetComponent<SpriteText>();
        
        go = Utils.FindChildByName(upgradePanel, "OLLIE", false);
        prev = Utils.FindChildByName(go, "PREVIEW", false);
        full = Utils.FindChildByName(go, "FULL", false);
        empty = Utils.FindChildByName(go, "EMPTY", false);
        text = Utils.FindChildByName(go, "TEXT", false);
        
        ollieBar[0]     = prev.GetComponent<RRUIButton>();
        ollieBar[1]     = full.GetComponent<RRUIButton>();
        ollieBar[2]     = empty.GetComponent<RRUIButton>();
        ollieText       = text.GetComponent<SpriteText>();
    }

    /// <summary>
    /// Takes a percentage from 0 to 100 and turns it into a fraction. In preview mode only the
    /// overlay changes and the committed fill keeps its value; in committed mode the overlay is
    /// hidden and the fill is set. The empty part always gets 1 minus the fraction.
    /// </summary>
    public void UpdateSpeedBar(float amnt, bool isPreview)
    {
        float vert = amnt;
        amnt /= 100f;
        if(isPreview) 
        {
            // Preview fractions are capped just under 1: a preview of 100 gives 0.999 for the
            // overlay and 0.001 for the empty part, while a committed 100 gives 1.0 and 0.
            amnt = Mathf.Clamp(amnt, 0, .999f);
            speedBar[0].SendMessage("Hide", false);
            speedBar[0].TruncateRight(amnt);
        }
        else 
        {
            speedBar[0].SendMessage("Hide", true);
            speedBar[1].TruncateRight(amnt);
        }

        // The label uses the unclamped input, so 70 shows "70%" and 64.6 shows "65%".
        speedText.Text = Mathf.RoundToInt(vert) + "%";
        speedBar[2].TruncateLeft(1f-amnt);      
    }
    
     /// <summary>
     /// Same drawing rules as UpdateSpeedBar, applied to the spin bar and label.
     /// </summary>
     public void UpdateSpinBar(float amnt, bool isPreview)
    {
        float vert = amnt;
        amnt /= 100f;
        if(isPreview) 
        {
            amnt = Mathf.Clamp(amnt, 0, .999f);
            spinBar[0].SendMessage("Hide", false);
            spinBar[0].TruncateRight(amnt);
        }
        else 
        {
            spinBar[0].SendMessage("Hide", true);
            spinBar[1].TruncateRight(amnt);
        }

        spinText.Text = Mathf.RoundToInt(vert) + "%";
        spinBar[2].TruncateLeft(1f-amnt);        
    }
    
     /// <summary>
     /// Same drawing rules as UpdateSpeedBar, applied to the ollie bar and label.
     /// </summary>
     public void UpdateOllieBar(float amnt, bool isPreview)
    {
        float vert = amnt;
        amnt /= 100f;
        if(isPreview) 
        {
            amnt = Mathf.Clamp(amnt, 0, .999f);
            ollieBar[0].SendMessage("Hide", false);
            ollieBar[0].TruncateRight(amnt);
        }
        else 
        {
            ollieBar[0].SendMessage("Hide", true);
            ollieBar[1].TruncateRight(amnt);
        }

        ollieText.Text = Mathf.RoundToInt(vert) + "%";
        ollieBar[2].TruncateLeft(1f-amnt);        
    }
    
    /// <summary>
    /// Same drawing rules as UpdateSpeedBar, applied to the balance bar and label.
    /// </summary>
    public void UpdateBalanceBar(float amnt, bool isPreview)
    {
        float vert = amnt;
        amnt /= 100f;
        if(isPreview) 
        {
            amnt = Mathf.Clamp(amnt, 0, .999f);
            balanceBar[0].SendMessage("Hide", false);
            balanceBar[0].TruncateRight(amnt);
        }
        else 
        {
            balanceBar[0].SendMessage("Hide", true);
            balanceBar[1].TruncateRight(amnt);
        }

        balanceText.Text = Mathf.RoundToInt(vert) + "%";
        balanceBar[2].TruncateLeft(1f-amnt);        
    }

    /*****************************************\
     Screen Manager Logic
    \*****************************************/    
    void PlayerSelectionSlideIn()
    {
        Debug.Log("PlayerSelectionSlideIn");
        
        // A character saved by OnBuyPoint is used once and then cleared; a stored 0 is read as no
        // saved value, which leads to the profile's current character.
        if( PlayerPrefs.GetInt(LOCKER_PREVIEW_CHAR) != 0 )
        {
            characterIndex = PlayerPrefs.GetInt(LOCKER_PREVIEW_CHAR);
            PlayerPrefs.SetInt(LOCKER_PREVIEW_CHAR , 0);
        }
        else 
        {
            characterIndex = currentProfile.profile.CharacterProfileID;
        }
        
        // Outfit and shoes come from the profile for whichever character was chosen.
        characterOutFit    = currentProfile.profile.GetOutFitByCharacter(characterIndex);
        characterShoes     = currentProfile.profile.GetShoeByCharacter(characterIndex);


        // On this screen isLocked refers to the character itself.
        isLocked = currentProfile.profile.IsCharacterLocked( characterIndex );

        // Shows only the selection panel and the arrows; hidden panels stay in place until their
        // own SlideIn moves them.
        charUpgrade.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        charSelection.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
        outfitGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        shoesGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        leftArrowBTN.SendMessage("Hide", false);
        rightArrowBTN.SendMessage("Hide", false);
        
        // Buy points stays hidden on every screen.
        buyPtsBTN.gameObject.SetActive(false);    // Depreciating Method turning off in the Player Selection Screen of the menu

        // Brings back the stance button that the other screens turned off.
        SyncStanceState();
        SyncStateButtons(LockerRoomState.PlayerSelection);
        
        if(titleBTN)
        {
            titleBTN.SetToggleState("PLAYER");
        }
        
        // Each panel is parked at its off-screen offset and tweened back to its saved resting x:
        // back and title enter from the left, the title from twice as far, the others from the
        // right.
        backBTN.transform.localPosition     = new Vector3(-xOffSet, backBTN.transform.localPosition.y, backBTN.transform.localPosition.z);
        iTween.MoveTo(backBTN, iTween.Hash("x", backBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
		if(titleGO)
		{
			titleGO.transform.localPosition       = new Vector3(-xOffSet * 2, titleGO.transform.localPosition.y, titleGO.transform.localPosition.z);
			iTween.MoveTo(titleGO, iTween.Hash("x", titleGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		}
		
        charSelection.transform.localPosition = new Vector3(xOffSet, charSelection.transform.localPosition.y, charSelection.transform.localPosition.z);
        iTween.MoveTo(charSelection, iTween.Hash("x", charSelectionDefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
        // Coming back from upgrade, the upgrade panel never left, since the slide to upgrade and
        // back leaves it in place, so it is not moved again.
        if(lockerState != LockerRoomState.PlayerUpgrade)
        {
            upgradePanel.transform.localPosition  = new Vector3(xOffSet, upgradePanel.transform.localPosition.y, upgradePanel.transform.localPosition.z);
            iTween.MoveTo(upgradePanel, iTween.Hash("x", upgradePanelDefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
        }
        
        continueBTN.transform.localPosition = new Vector3(xOffSet, continueBTN.transform.localPosition.y, continueBTN.transform.localPosition.z);
        iTween.MoveTo(continueBTN, iTween.Hash("x", continueBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));

        // A later restore of upgrade, outfit or shoes can no longer run its one-time setup.
        isFirstViewing = false;

        // lockerState must be selection before SyncWithCharacter, whose button and saved-character
        // branch runs only on this screen.
        prevlockerState = lockerState;
        lockerState     = LockerRoomState.PlayerSelection;
        SyncWithCharacter();
        
        // Input unlocks once the tweens have finished.
        Invoke("UnLockInput", simulationTime);

        // With a controller, focus returns to the remembered button if it is still active and not
        // hidden; otherwise the next available item is chosen.
        if (RRInput.AnyActiveController())
        {
            if (lastNav != null && lastNav.owner != null && lastNav.owner.activeInHierarchy &&
                    lastNav.owner.GetComponent<UIButton>() != null && !lastNav.owner.GetComponent<UIButton>().IsHidden())
            {
                SetNavBy(lastNav.owner);
            }
            else
            {
                FindNextNav();
            }
        }
        
        // Among the SlideIns only this one refreshes the character-holder scale.
        RefreshCameraToCameraTransformPosition();
    }
    
    void PlayerSelectionSlideOut(LockerRoomState nextState)
    {   
        // The next SlideIn is scheduled for when the slide-out tweens end. Only upgrade, outfit
        // and shoes are handled; any other target schedules nothing.
        if(nextState == LockerRoomState.PlayerUpgrade)
        {
            Invoke("PlayerUpgradeSlideIn", simulationTime);   // Placed in here because we want it to call after this method finishes 
        }
        else if(nextState == LockerRoomState.OutfitSelection)
        {
            Invoke("PlayerOutfitSlideIn", simulationTime);   // Placed in here because we want it to call after this method finishes 
        }
        else if(nextState == LockerRoomState.ShoesSelection)
        {
            Invoke("PlayerShoesSlideIn", simulationTime);   // Placed in here because we want it to call after this method finishes 
        }
        
        // Re-lights the tab for the screen being left; the tab handlers then call SyncStateButtons
        // with the target right after this returns.
        SyncStateButtons(lockerState);
        
        iTween.MoveTo(backBTN, iTween.Hash("x", -xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        if(titleGO != null)
		{
			iTween.MoveTo(titleGO, iTween.Hash("x", -xOffSet * 2, "islocal", true, "time", simulationTime, "easeType", "linear"));
		}
        iTween.MoveTo(charSelection, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        iTween.MoveTo(continueBTN, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        // The upgrade screen shows the same stat bars, so the upgrade panel stays put when moving
        // there.
        if(nextState != LockerRoomState.PlayerUpgrade)
        {
            iTween.MoveTo(upgradePanel, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        }
        
        // Cancels an unlock still pending from the previous SlideIn, so a quick switch cannot
        // unlock input in the middle of this transition.
        CancelInvoke("UnLockInput");
        LockInput();
    }
    
    void PlayerUpgradeSlideIn()
    {
        Debug.Log("PlayerUpgradeSlideIn");
        
        // Blocks tab switching and continue until confirm or cancel clears it.
        isUpgrading = true;

        // Shows only the upgrade panel and hides the arrows, which also makes swipes and arrow
        // presses do nothing here.
        charUpgrade.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
        charSelection.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        outfitGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        shoesGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        leftArrowBTN.SendMessage("Hide", true);
        rightArrowBTN.SendMessage("Hide", true);
        
        buyPtsBTN.gameObject.SetActive(false);    // Depreciating Method turning off in the Player Selection Screen of the menu

        // Both stance buttons are turned off on this screen; PlayerSelectionSlideIn turns the
        // right one back on.
        goofyStanceBTN.gameObject.SetActive(false); // Turn-off
        regularStanceBTN.gameObject.SetActive(false);// Turn-off

        SyncStateButtons(LockerRoomState.PlayerUpgrade);
        
        if(titleBTN)
        {
            titleBTN.SetToggleState("UPGRADE");
        }
        
        backBTN.transform.localPosition     = new Vector3(-xOffSet, backBTN.transform.localPosition.y, backBTN.transform.localPosition.z);
        iTween.MoveTo(backBTN, iTween.Hash("x", backBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		
		if(titleGO)
		{
			titleGO.transform.localPosition       = new Vector3(-xOffSet * 2, titleGO.transform.localPosition.y, titleGO.transform.localPosition.z);
			iTween.MoveTo(titleGO, iTween.Hash("x", titleGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		}
		
        charUpgrade.transform.localPosition              = new Vector3(xOffSet, charUpgrade.transform.localPosition.y, charUpgrade.transform.localPosition.z);
        iTween.MoveTo(charUpgrade, iTween.Hash("x", charUpgradeDefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));

        continueBTN.transform.localPosition = new Vector3(xOffSet, continueBTN.transform.localPosition.y, continueBTN.transform.localPosition.z);
        iTween.MoveTo(continueBTN, iTween.Hash("x", continueBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
        // Upgrades always target the profile's current character, which SyncWithCharacter sets
        // whenever an owned character is shown on selection.
        characterIndex                     = currentProfile.profile.CharacterProfileID;
        upgradeTitle.Text                  = PLAYER_CONST.GetCharacterTitle(characterIndex).ToUpper();
        
        prevlockerState = lockerState;
        lockerState     = LockerRoomState.PlayerUpgrade;
        SyncWithCharacter();
        
        // Reached when Start restores the upgrade screen after a shop visit. AdjustPreview reloads
        // the pending add-ons saved by OnBuyPoint, and the upgrade panel is tweened in because no
        // selection slide has placed it.
        if(isFirstViewing)
        {
            isFirstViewing = false;
            AdjustPreview();
            sUpgradeBTN.gameObject.SetActive(true);
            upgradePanel.transform.localPosition  = new Vector3(xOffSet, upgradePanel.transform.localPosition.y, upgradePanel.transform.localPosition.z);
            iTween.MoveTo(upgradePanel, iTween.Hash("x", upgradePanelDefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
        }
        
        // Input unlocks once the tweens have finished.
        Invoke("UnLockInput", simulationTime); 
        
        // Controller focus starts on confirm.
        if (RRInput.AnyActiveController())
            SetNavBy(_confirmGO);
    }
    
    /// <summary>
    /// Confirm and cancel are the callers in this class and both target selection; the upgrade
    /// panel stays put so PlayerSelectionSlideIn can skip moving it.
    /// </summary>
    void PlayerUpgradeSlideOut(LockerRoomState nextState)
    {   
        if(nextState == LockerRoomState.PlayerSelection)
        {
            Invoke("PlayerSelectionSlideIn", simulationTime);   // Placed in here because we want it to call after this method finishes

        }
        else if(nextState == LockerRoomState.OutfitSelection)
        {
            Invoke("PlayerOutfitSlideIn", simulationTime);   // Placed in here because we want it to call after this method finishes 

        }
        else if(nextState == LockerRoomState.ShoesSelection)
        {
            Invoke("PlayerShoesSlideIn", simulationTime);   // Placed in here because we want it to call after this method finishes 

        }
        
        // Re-lights the character tab, since upgrade maps to it.
        SyncStateButtons(lockerState);
        
        iTween.MoveTo(backBTN, iTween.Hash("x", -xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
		if(titleGO != null)
		{
			iTween.MoveTo(titleGO, iTween.Hash("x", -xOffSet * 2, "islocal", true, "time", simulationTime, "easeType", "linear"));
		}
        iTween.MoveTo(charUpgrade, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        iTween.MoveTo(continueBTN, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
        // Same pending-unlock cancel and lock as the other slide-outs.
        CancelInvoke("UnLockInput");
        LockInput();
    }
    
    void PlayerOutfitSlideIn()
    {
        Debug.Log("PlayerOutfitSlideIn");
        
        // Shows only the outfit panel, with arrows for browsing outfits.
        charUpgrade.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        charSelection.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        outfitGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
        shoesGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        
        if(titleBTN)
        {
            titleBTN.SetToggleState("OUTFIT");
        }
        
        leftArrowBTN.SendMessage("Hide", false);
        rightArrowBTN.SendMessage("Hide", false);
        
        buyPtsBTN.gameObject.SetActive(false);    // Depreciating Method turning off in the Player Selection Screen of the menu

        goofyStanceBTN.gameObject.SetActive(false); // Turn-off
        regularStanceBTN.gameObject.SetActive(false);// Turn-off

        SyncStateButtons(LockerRoomState.OutfitSelection);
        
        // The outfit screen always shows the profile's current character; only the outfit may come
        // from the value saved for the shop visit, and it is cleared after use.
        characterIndex = currentProfile.profile.CharacterProfileID;

        if( PlayerPrefs.GetInt(LOCKER_PREVIEW_OUTFIT) != 0 )
        {
            characterOutFit = PlayerPrefs.GetInt(LOCKER_PREVIEW_OUTFIT);
            PlayerPrefs.SetInt(LOCKER_PREVIEW_OUTFIT , 0);
        }
        else 
        {
            characterOutFit    = currentProfile.profile.GetOutFitByCharacter(characterIndex);
        }
        
        // Shoes come from the profile so the model wears its saved shoes while outfits are
        // browsed.
        characterShoes     = currentProfile.profile.GetShoeByCharacter(characterIndex);

        // On this screen isLocked refers to the outfit, so CanChangeState blocks leaving while an
        // unowned outfit is shown.
        isLocked = currentProfile.profile.IsOutfitLocked(characterIndex, characterOutFit);

        backBTN.transform.localPosition         = new Vector3(-xOffSet, backBTN.transform.localPosition.y, backBTN.transform.localPosition.z);
        iTween.MoveTo(backBTN, iTween.Hash("x", backBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
        if(titleGO)
        {
            titleGO.transform.localPosition           = new Vector3(-xOffSet * 2, titleGO.transform.localPosition.y, titleGO.transform.localPosition.z);
            iTween.MoveTo(titleGO, iTween.Hash("x", titleGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
        }

        outfitGO.transform.localPosition        = new Vector3(xOffSet, outfitGO.transform.localPosition.y, outfitGO.transform.localPosition.z);
        iTween.MoveTo(outfitGO, iTween.Hash("x", outfitGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));

        continueBTN.transform.localPosition     = new Vector3(xOffSet, continueBTN.transform.localPosition.y, continueBTN.transform.localPosition.z);
        iTween.MoveTo(continueBTN, iTween.Hash("x", continueBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
        prevlockerState = lockerState;
        lockerState     = LockerRoomState.OutfitSelection;

        // On a restored first visit the upgrade panel is parked off screen without a tween,
        // because this screen does not show it.
        if(isFirstViewing)
        {
            isFirstViewing = false;
            
            upgradePanel.transform.localPosition  = new Vector3(xOffSet, upgradePanel.transform.localPosition.y, upgradePanel.transform.localPosition.z);
        }
        
        // SyncWithCharacter refreshes the model and lock pad first; AdjustOutFit then shows the
        // outfit preview, saves the outfit if owned and applies the textures again.
        SyncWithCharacter();
        AdjustOutFit();         

        Invoke("UnLockInput", simulationTime);   
    }

    /// <summary>
    /// Targets selection or shoes; the title is tweened without the null check the other slide-outs
    /// use.
    /// </summary>
    void PlayerOutfitSlideOut(LockerRoomState nextState)
    {   
        if(nextState == LockerRoomState.PlayerSelection)
        {
            Invoke("PlayerSelectionSlideIn", simulationTime);   // Placed in here because we want it to call after this method finishes 

        }
        else if(nextState == LockerRoomState.ShoesSelection)
        {
            Invoke("PlayerShoesSlideIn", simulationTime);   // Placed in here because we want it to call after this method finishes 

        }
        
        SyncStateButtons(lockerState);
        
        iTween.MoveTo(backBTN, iTween.Hash("x", -xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        iTween.MoveTo(titleGO, iTween.Hash("x", -xOffSet * 2, "islocal", true, "time", simulationTime, "easeType", "linear"));
        iTween.MoveTo(outfitGO, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        iTween.MoveTo(continueBTN, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
        CancelInvoke("UnLockInput");
        LockInput();
    }
    
    void PlayerShoesSlideIn()
    {
        Debug.Log("PlayerShoesSlideIn");
        
        // Shows only the shoes panel; the model is hidden below, so shoes are previewed only in
        // the shoe panel.
        charUpgrade.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        charSelection.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        outfitGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        shoesGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
        
       if(titleBTN)
        {
            titleBTN.SetToggleState("SHOES");
        }
        
        leftArrowBTN.SendMessage("Hide", false);
        rightArrowBTN.SendMessage("Hide", false);
        
        buyPtsBTN.gameObject.SetActive(false);    // Depreciating Method turning off in the Player Selection Screen of the menu

        goofyStanceBTN.gameObject.SetActive(false); // Turn-off
        regularStanceBTN.gameObject.SetActive(false);// Turn-off
        SyncStateButtons(LockerRoomState.ShoesSelection);
        
        // Character, outfit and shoes all come from the profile; no saved shop preview applies to
        // shoes.
        characterIndex  = currentProfile.profile.CharacterProfileID;
        characterOutFit = currentProfile.profile.GetOutFitByCharacter(characterIndex);
        characterShoes  = currentProfile.profile.GetShoeByCharacter(characterIndex);

        backBTN.transform.localPosition                  = new Vector3(-xOffSet, backBTN.transform.localPosition.y, backBTN.transform.localPosition.z);
        iTween.MoveTo(backBTN, iTween.Hash("x", backBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
		if(titleGO)
		{
			titleGO.transform.localPosition                = new Vector3(-xOffSet * 2, titleGO.transform.localPosition.y, titleGO.transform.localPosition.z);
			iTween.MoveTo(titleGO, iTween.Hash("x", titleGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		}
		
        // The product list drops in on the y axis from xOffSet with spring easing, while the
        // description panel slides in on x.
        shoesProductGO.transform.localPosition           = new Vector3( shoesProductGO.transform.localPosition.x, xOffSet, shoesProductGO.transform.localPosition.z );
        iTween.MoveTo(shoesProductGO, iTween.Hash("y", shoesProductGOdefaultPos.y, "islocal", true, "time", simulationTime, "easeType", "spring"));   
                                                        
        shoesUICompoGO.transform.localPosition           = new Vector3(xOffSet, shoesUICompoGO.transform.localPosition.y, shoesUICompoGO.transform.localPosition.z);
        iTween.MoveTo(shoesUICompoGO, iTween.Hash("x", shoesUICompoGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));  
        
        continueBTN.transform.localPosition              = new Vector3(xOffSet, continueBTN.transform.localPosition.y, continueBTN.transform.localPosition.z);
        iTween.MoveTo(continueBTN, iTween.Hash("x", continueBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
        

        prevlockerState = lockerState;
        lockerState     = LockerRoomState.ShoesSelection;

        
        // On a restored first visit no model has been shown yet, since only SyncWithCharacter
        // assigns characterGO, so only the lock pad is hidden and the upgrade panel parked;
        // otherwise the model from the previous screen is hidden.
        if(isFirstViewing)
        {
            isFirstViewing = false;
            lockPadGO.SetActive(false);

            upgradePanel.transform.localPosition  = new Vector3(xOffSet, upgradePanel.transform.localPosition.y, upgradePanel.transform.localPosition.z);
        }
        else
        {
            characterGO.SetActiveRecursively(false);
        }
        
        // Shows the shoe preview for the saved shoe and writes it back to the profile.
        ChangeShoes();              
        
        Invoke("UnLockInput", simulationTime);   
    }
    

    /// <summary>
    /// Targets selection or outfit; the product list rises back along y with the same spring easing
    /// it entered with.
    /// </summary>
    void PlayerShoesSlideOut(LockerRoomState nextState)
    {   
        if(nextState == LockerRoomState.PlayerSelection)
        {
            Invoke("PlayerSelectionSlideIn", simulationTime);   // Placed in here because we want it to call after this method finishes 

        }
        else if(nextState == LockerRoomState.OutfitSelection)
        {
            Invoke("PlayerOutfitSlideIn", simulationTime);   // Placed in here because we want it to call after this method finishes 

        }
        
        SyncStateButtons(lockerState);
        
        iTween.MoveTo(backBTN, iTween.Hash("x", -xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        iTween.MoveTo(titleGO, iTween.Hash("x", -xOffSet * 2, "islocal", true, "time", simulationTime, "easeType", "linear"));
        iTween.MoveTo(shoesProductGO, iTween.Hash("y", xOffSet, "islocal", true, "time", simulationTime, "easeType", "spring"));
        iTween.MoveTo(shoesUICompoGO, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        iTween.MoveTo(continueBTN, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
        
        CancelInvoke("UnLockInput");
        LockInput();
    }
    
    /// <summary>
    /// Every SlideOut calls this, and every SlideIn calls UnLockInput after simulationTime, so
    /// input is off during each transition.
    /// </summary>
    void LockInput()
    {
        UIManager.instance.LockInput();
    }
    
    void UnLockInput()
    {
        // Passes false to the UI manager's unlock.
        UIManager.instance.UnlockInput(false);   
    }
    
    /// <summary>
    /// Central refresh for the shown character: model, texts, lock pad, textures, committed stat
    /// bars and placement, plus the selection-screen buttons. Callers must set characterIndex,
    /// characterOutFit, characterShoes and isLocked before calling.
    /// </summary>
    void SyncWithCharacter()
    {
        GameObject go = null;
        
        // The old model is hidden only when the index really changed, so a refresh for the same
        // character leaves it visible.
        if(characterGO != null && prevCharacterIndex != characterIndex)
        {
            characterGO.SetActiveRecursively(false);
        }
        
    
        // A new character activates its model and starts its animation cycle; the same index keeps
        // the running cycle.
        if(prevCharacterIndex != characterIndex)   
        {
            characterGO = characterModel[characterIndex];
            characterGO.SetActiveRecursively(true);
            
            PlayCharacterAnimation();
        }

        // Skinned meshes keep updating even when judged off screen.
        SkinnedMeshRenderer[] meshRenderer = characterGO.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach(SkinnedMeshRenderer component in meshRenderer)
        {
            component.updateWhenOffscreen = true;
        }
        
        sDescText.Text  = PLAYER_CONST.GetCharacterBio(characterIndex).ToUpper();
        sTitleText.Text = PLAYER_CONST.GetCharacterTitle(characterIndex).ToUpper();
        sCostText.Text  = PLAYER_CONST.GetCharacterCost(characterIndex).ToString();



        // Restarts the idle count so a fresh character plays two idles before its first gesture.
        playingAnim = "ui-idle";
        idleAnimCount = 1;

        // The lock pad follows isLocked, whether that refers to a character or an outfit.
        lockPadGO.SetActive(isLocked);
        ChangeOutFit();

        // Redraws committed stats in non-preview mode, which also hides any upgrade preview
        // overlay.
        AdjustUpgradeBars();
            
        SyncPosition();
        // Recorded after the refresh so the next call can tell whether the character changed.
        prevCharacterIndex = characterIndex;

        // Only on selection: an owned character shows the upgrade button and becomes the profile's
        // current character at once, while a locked one shows unlock and its cost and leaves the
        // profile unchanged. Browsing therefore saves only owned characters.
        if(lockerState == LockerRoomState.PlayerSelection)
        {
            if(!isLocked )
            {
                sUpgradeBTN.gameObject.SetActive(true);
                sUnlockBTN.gameObject.SetActive(false);
                sCostText.gameObject.SetActive(false);
                
                currentProfile.profile.CharacterProfileID = characterIndex;
            }
            else 
            {
                sUpgradeBTN.gameObject.SetActive(false);
                sUnlockBTN.gameObject.SetActive(true);
                sCostText.gameObject.SetActive(true);
            }
        }        
    }
    
    void NextCharacter()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        
        // Wraps from 7 back to 0 across the eight models.
        characterIndex = (characterIndex + 1) % 8;
        isLocked = currentProfile.profile.IsCharacterLocked( characterIndex );
        characterOutFit = currentProfile.profile.GetOutFitByCharacter( characterIndex );
        characterShoes  = currentProfile.profile.GetShoeByCharacter( characterIndex );

        SyncWithCharacter();
    }
    
    void PrevCharacter()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        
        // Adding 8 before the modulo keeps the result non-negative, since C# % of a negative
        // number is negative: 0 becomes 7.
        characterIndex = (characterIndex - 1 + 8) % 8;
        isLocked = currentProfile.profile.IsCharacterLocked( characterIndex );
        characterOutFit = currentProfile.profile.GetOutFitByCharacter( characterIndex );
        characterShoes  = currentProfile.profile.GetShoeByCharacter( characterIndex );

        SyncWithCharacter();
    }
    
    void NextOutFit()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        
        CharacterProfile char_profile = CharacterProfile.ALL_PROFILES[characterIndex];
        // Wraps by the character's own outfit count; with MAX_OUTFIT 3, outfit 2 becomes 0.
        characterOutFit    = (characterOutFit + 1) % char_profile.MAX_OUTFIT;           

        AdjustOutFit();
    }
    
    void PrevOutFit()
    {        
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        
        CharacterProfile char_profile = CharacterProfile.ALL_PROFILES[characterIndex];
        // Adding MAX_OUTFIT first avoids a negative remainder; with MAX_OUTFIT 3, outfit 0 becomes
        // 2.
        characterOutFit    = (characterOutFit - 1 + char_profile.MAX_OUTFIT) % char_profile.MAX_OUTFIT;        
                          
        AdjustOutFit();
    }
    
    void NextShoes()
    {     
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        
        CharacterProfile char_profile = CharacterProfile.ALL_PROFILES[characterIndex];
        // Wraps by the character's own shoe count, as NextOutFit does for outfits.
        characterShoes     = (characterShoes + 1) % char_profile.MAX_SHOE;
        
        ChangeShoes();
    }
    
    void PrevShoes()
    {        
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        
        CharacterProfile char_profile = CharacterProfile.ALL_PROFILES[characterIndex];
        // Adding MAX_SHOE first avoids a negative remainder, as in PrevOutFit.
        characterShoes     = (characterShoes - 1 + char_profile.MAX_SHOE) % char_profile.MAX_SHOE;            

        ChangeShoes();
    }
    
    /// <summary>
    /// Rechecks ownership of the shown outfit and updates the unlock/owned controls, shows its
    /// preview, saves it only if owned, then retextures the model. A locked outfit is still worn by
    /// the model as a preview.
    /// </summary>
    void AdjustOutFit()
    {       
        isLocked = currentProfile.profile.IsOutfitLocked(characterIndex, characterOutFit);

        OutfitLockSync();

        // Preview names are the 1-based character number plus a letter for the outfit:
        // characterIndex 2 with outfit 0 gives "3A" under group "3".
        char outFitLetter = (char)((int)'A' + characterOutFit);
        
        string ouTFitName = (characterIndex + 1).ToString() + outFitLetter.ToString();

        // Hides every outfit preview before showing the one that matches, so only one is visible.
        playerOutFitRoot.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        GameObject go1 = Utils.FindChildByName(playerOutFitRoot, (characterIndex + 1).ToString(), false);
        GameObject go2 = Utils.FindChildByName(go1, ouTFitName, false);
        go2.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);

        // An unowned outfit is shown but never written to the profile.
        if(!isLocked )
        {
            currentProfile.profile.SetOutFitByCharacter(characterIndex, characterOutFit);
        }

        ChangeOutFit();
    }
    
    /// <summary>
    /// Shows the title, description and product preview for the shown shoe and writes it to the
    /// profile. There is no lock check on this screen.
    /// </summary>
    void ChangeShoes()
    {
        GameObject go   = null;
        GameObject go2  = null;

        // Same naming as outfits: characterIndex 0 with shoe 1 gives "1B".
        char shoeLetter = (char)((int)'A' + characterShoes);
        
        string name     = (characterIndex + 1).ToString() + shoeLetter.ToString();

        // Both description and product lists are cleared first so only the matching entries are
        // shown.
        shoesTitle.Text = PLAYER_CONST.GetShoeTitle(characterIndex, characterShoes).ToUpper();
        shoesDescGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        shoesProductGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        
        go = Utils.FindChildByName(shoesDescGO, (characterIndex + 1).ToString(), false);
        go2 = Utils.FindChildByName(go, name, false);
        go2.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
        
        go = Utils.FindChildByName(shoesProductGO, (characterIndex + 1).ToString(), false);
        go2 = Utils.FindChildByName(go, name, false);
        go2.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
            
            // Saved on every shoe change, including during PlayerShoesSlideIn.
            currentProfile.profile.SetShoeByCharacter(characterIndex, characterShoes);
    }
    
    /// <summary>
    /// A locked outfit shows the unlock button, cost and lock pad; an owned one shows the owned
    /// marker only.
    /// </summary>
    void OutfitLockSync()
    {
        if( isLocked )
        {
            unlockGO.gameObject.SetActive(true);
            ownedGO.gameObject.SetActive(false);
            outFitCost.gameObject.SetActive(true);
            lockPadGO.gameObject.SetActive(true);
        }
        else 
        {
            unlockGO.gameObject.SetActive(false);
            ownedGO.gameObject.SetActive(true);
            outFitCost.gameObject.SetActive(false);
            lockPadGO.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plays and repeats the model's idle/gesture cycle on the selection, outfit and upgrade
    /// screens. After each clip it schedules itself again for the clip's length, with CancelInvoke
    /// first so only one timer is pending.
    /// </summary>
    void PlayCharacterAnimation()
    {
        if(lockerState != LockerRoomState.ShoesSelection)
        {        
            // Starting from SyncWithCharacter's reset (count 1), successive calls play idle (count
            // 2), gesture (count 0), idle (1), idle (2), gesture and so on: two idles between
            // gestures.
            if(playingAnim == "ui-idle" && idleAnimCount < 2)
            {
                playingAnim = "ui-idle";
                idleAnimCount += 1;
            }
            else {
                idleAnimCount = 0;
                playingAnim = "ui-gesture";
            }

            GameObject go = Utils.FindChildByName(characterGO, "SKATER_ROOT", false);
            
            if( go != null )
            {
                // The clip loops until the next scheduled call cross-fades to the following one,
                // on animation layer 1.
                go.GetComponent<Animation>()[playingAnim].wrapMode = WrapMode.Loop;
                go.GetComponent<Animation>()[playingAnim].speed    = 1f;
                go.GetComponent<Animation>()[playingAnim].layer    = 1;
                
                go.GetComponent<Animation>().CrossFade(playingAnim);

                Debug.Log("" + playingAnim + " Count: " + idleAnimCount + " Time: " + go.GetComponent<Animation>()[playingAnim].length);
                CancelInvoke("PlayCharacterAnimation");
                Invoke("PlayCharacterAnimation", go.GetComponent<Animation>()[playingAnim].length );
                
                // The next call starts from idle, so the gesture branch is taken only when the
                // count has reached 2.
                playingAnim = "ui-idle";
            }
        }
    }

    /// <summary>
    /// Places and turns the model for the shown character from fixed tables, one for the iPad UI
    /// and one for all others. Characters 0 and 1 share a placement, and index 7 uses the default
    /// case.
    /// </summary>
    void SyncPosition()
    {
        if(CONST.GAME_UI == UIType.UIIpad)
        {
            switch( characterIndex )
            {
                case 0:
                case 1:
                    characterGO.transform.localPosition = new Vector3(4.084453F, 1.557791F, 0.03494979F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 77.4608F, 0F);
                break;
                
                case 2:
                    characterGO.transform.localPosition = new Vector3(3.339517F, 1.371672F, -0.06116016F);
                    characterGO.transform.rotation= Quaternion.Euler(0F, 38.48F, 0F);
                break;
                
                case 3:
                    characterGO.transform.localPosition = new Vector3(4.250959F, 1.394552F, -0.1352167F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 47.21706F, 0F);
                break;
                
                case 4:
                    characterGO.transform.localPosition = new Vector3(4.84378F, 1.998968F, 0.6837278F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 69.50202F, 0F);
                break;
                
                case 5:
                    characterGO.transform.localPosition = new Vector3(3.486082F, 1.316189F, 0.4640936F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 59.39228F, 0F);
                break;
                
                case 6:
                    characterGO.transform.localPosition = new Vector3(5.034052F, 1.597198F, 0.1285859F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 43.12825F, 0F);
                break;
                
                default:
                    characterGO.transform.localPosition = new Vector3(4.809736F, 1.619986F, 1.464982F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 25.55899F, 0F);
                break;
            }
        }
        else
        {
            switch( characterIndex )
            {
                case 0:
                case 1:
                    characterGO.transform.localPosition = new Vector3(4.343164F, 1.662846F, -2.035731F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 77.4608F, 0F);
                break;
                
                case 2:
                    characterGO.transform.localPosition = new Vector3(4.330402F, 1.905878F, -1.209111F);
                    characterGO.transform.rotation= Quaternion.Euler(0F, 38.48F, 0F);
                break;
                
                case 3:
                    characterGO.transform.localPosition = new Vector3(4.130935F, 1.609484F, -1.665355F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 47.21706F, 0F);
                break;
                
                case 4:
                    characterGO.transform.localPosition = new Vector3(4.799886F, 1.998968F, -0.9193285F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 69.50202F, 0F);
                break;
                
                case 5:
                    characterGO.transform.localPosition = new Vector3(4.642262F, 1.584248F, -1.75862F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 59.39228F, 0F);
                break;
                
                case 6:
                    characterGO.transform.localPosition = new Vector3(5.317339F, 1.976753F, -2.194258F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 43.12825F, 0F);
                break;
                
                default:
                    characterGO.transform.localPosition = new Vector3(4.619898F, 1.782179F, -0.5415634F);
                    characterGO.transform.rotation = Quaternion.Euler(0F, 25.55899F, 0F);
                break;
            }
        }
    }
    
    /// <summary>
    /// Updates the outfit cost and title texts, activates the model and loads textures for outfit,
    /// shoes, board, trucks and wheels. The outfit panel texts are refreshed even when another
    /// screen is shown.
    /// </summary>
    void ChangeOutFit()
    {
    	outFitCost.Text  = PLAYER_CONST.GetOutfitCost(characterIndex, characterOutFit).ToString() + " EXP";
	    outFitTitle.Text = PLAYER_CONST.GetOutfitTitle(characterIndex, characterOutFit);
	
	    // The model must be active before its renderers are searched.
	    characterGO.SetActiveRecursively(true);

        Material outFitMat = null;
        Material boardMat  = null;
        Material truckMat  = null;
        Material wheelMat  = null;
        Material shoeMat   = null;

        // Renderer.material gives each renderer its own material instance, so texture changes here
        // affect only this model.
        Renderer[] allMaterial = characterGO.GetComponentsInChildren<Renderer>();
        
        foreach(Renderer r in allMaterial)
        {
	        // Every renderer's material gets the same named shader before its name is matched.
	        r.material.shader = Shader.Find("Tellatix/RR_Basic");
	        
            // Materials are matched by name fragment; if two renderers match the same fragment the
            // later one is used. All five must be found, since each is assigned a texture below
            // without a null check.
            if(r.material.name.IndexOf("outfit_mat") > -1)
                outFitMat = r.material; 
            else if(r.material.name.IndexOf("board_mat") > -1)
                boardMat  = r.material; 
            else if(r.material.name.IndexOf("wheel_mat") > -1)
                wheelMat  = r.material; 
            else if(r.material.name.IndexOf("truck_mat") > -1)
                truckMat  = r.material; 
            else if(r.material.name.IndexOf("shoe_mat") > -1)
    	        shoeMat   = r.material;
        }
        
        // Outfit and shoe file names come from the character's own texture arrays, indexed by the
        // current outfit and shoe.
        CharacterProfile char_profile = CharacterProfile.ALL_PROFILES[characterIndex];
        
        Debug.Log( char_profile.PREFAB_NAME );
        
        int boardIndex = currentProfile.profile.BoardIndex;
        int truckIndex = currentProfile.profile.TruckIndex;
        int wheelIndex = currentProfile.profile.WheelIndex;

	    string textureOutFit = PLAYER_CONST.TEXTURE_PATH + CONST.LOCKER_CHARACTER_BODY  + "/outfits/" + char_profile.OUT_FIT_TEXTURE[characterOutFit];
	    string textureShoe   = PLAYER_CONST.TEXTURE_PATH + CONST.LOCKER_CHARACTER_SHOE  + "/shoes/"   + char_profile.SHOES_TEXTURE[characterShoes];
        // Board, trucks and wheels use the profile's 0-based indexes plus 1: BoardIndex 0 loads
        // ".../boards/BOARD_1".
        string textureBoard  = PLAYER_CONST.TEXTURE_PATH + CONST.LOCKER_SKATE_BOARD     + "/boards/BOARD_"  + (boardIndex + 1);
        string textureTrucks = PLAYER_CONST.TEXTURE_PATH + CONST.LOCKER_TRUCKS_BOARD    + "/trucks/TRUCKS_" + (truckIndex + 1);
        string textureWheels = PLAYER_CONST.TEXTURE_PATH + CONST.LOCKER_WHEELS_BOARD    + "/wheels/WHEELS_" + (wheelIndex + 1);
	            
        outFitMat.mainTexture = Utils.LoadTexture(textureOutFit);
        boardMat.mainTexture  = Utils.LoadTexture(textureBoard);
        truckMat.mainTexture  = Utils.LoadTexture(textureTrucks);
        wheelMat.mainTexture  = Utils.LoadTexture(textureWheels);
        shoeMat.mainTexture   = Utils.LoadTexture(textureShoe);
    }
    
    /// <summary>
    /// Shows the EXP that would remain after paying for pending upgrades. Each add-on counts addOn
    /// / 5 steps at EXP_DEDUCTION each: spin 10 and speed 5 make three steps, so the text shows
    /// ExpPoint minus 3 × EXP_DEDUCTION.
    /// </summary>
    void PreviewTotalPTS()
    {
        int totalPTS = 0;
        
        // Integer division, so an add-on of 7 would count as one step; the preview methods only
        // add multiples of 5.
        totalPTS += currentProfile.charactersAddOn[characterIndex].spinAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;
        totalPTS += currentProfile.charactersAddOn[characterIndex].speedAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;
        totalPTS += currentProfile.charactersAddOn[characterIndex].ollieAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;
        totalPTS += currentProfile.charactersAddOn[characterIndex].balanceAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;
        
        
        totalPTS = currentProfile.profile.ExpPoint - totalPTS;
        
        expText.Text = totalPTS.ToString() + " EXP";
    }
    
    /// <summary>
    /// True when EXP covers the pending steps plus one more. With ExpPoint equal to 3 ×
    /// EXP_DEDUCTION and two steps pending, 3 − 2 − 1 = 0 returns true; after that purchase a third
    /// step is pending and it returns false.
    /// </summary>
    bool CanDoMorePurchase()
    {
        int reqPTS = 0;
        
        reqPTS += currentProfile.charactersAddOn[characterIndex].spinAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;
        reqPTS += currentProfile.charactersAddOn[characterIndex].speedAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;
        reqPTS += currentProfile.charactersAddOn[characterIndex].ollieAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;
        reqPTS += currentProfile.charactersAddOn[characterIndex].balanceAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;
        
        return currentProfile.profile.ExpPoint - reqPTS - PLAYER_CONST.EXP_DEDUCTION >= 0;
    }
    
    /// <summary>
    /// Draws each bar with the character's base stat plus its committed upgrades, in non-preview
    /// mode.
    /// </summary>
    void AdjustUpgradeBars()
    {
        CharacterProfile profile = CharacterProfile.ALL_PROFILES[characterIndex];

        UpdateSpeedBar( profile.SPEED + currentProfile.profile.GetSpeedByCharacter(characterIndex), false);
        UpdateSpinBar( profile.SPIN + currentProfile.profile.GetSpinByCharacter(characterIndex), false);
        UpdateOllieBar( profile.OLLIE + currentProfile.profile.GetOllieByCharacter(characterIndex), false);
        UpdateBalanceBar( profile.BALANCE + currentProfile.profile.GetBalanceByCharacter(characterIndex), false);
        
        Debug.Log("Index: " + characterIndex + "Ch: Balance: " + profile.BALANCE + " Profile Balance: " + currentProfile.profile.GetBalanceByCharacter(characterIndex));
    }
    
    /// <summary>
    /// Adds amnt points of spin to the pending preview when the total stays within 100 and one more
    /// step is affordable. With base 60, saved 20 and 15 pending, a 5-point step reaches 100 and is
    /// allowed; the next would reach 105 and only plays the locked sound.
    /// </summary>
    public void PreviewSpinAddOn(int amnt)
    {
		CharacterProfile profile = CharacterProfile.ALL_PROFILES[characterIndex];
	
	    // The cap counts base, committed and pending points together, plus the step requested.
	    float updated_SPIN = profile.SPIN + currentProfile.profile.GetSpinByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].spinAddOn + amnt;
	    
	    if(updated_SPIN > 100)
	    {
	        PlaySoundById(UISound.LOCKED_SOUND);
	        return;
	    }
		else if(CanDoMorePurchase() == false)
		{
            // Not enough EXP offers buying points or the free-EXP video instead of adding the
            // step.
            PlaySoundById(UISound.LOCKED_SOUND);
            PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.EMPTY_EXP, EN_LANG.HELP_TEXT, this, "OnBuyPoint", "ShowFreeExpVideoYesNoPopUp");
            return;
		}
		else
		{
            // Each accepted step logs an analytics event naming the stat.
            Dictionary<string,string> charUpgrade = new Dictionary<string, string>();
            charUpgrade.Add("CharacterUpgrade", "BuySpin");
            DorbeBex.DorbeBexs.GetInstance().Analytics.LogEventWithParameters("FavoriteCharacterUpgrade", charUpgrade);
            PlaySoundById(UISound.PURCHASE_CONFIRM);

            // Shows one step's deduction even though nothing is charged until SaveUpgrade.
            ShowPTSDeduction(PLAYER_CONST.EXP_DEDUCTION);
            
            // The pending add-on grows before PreviewTotalPTS so the shown balance already
            // includes this step.
            currentProfile.charactersAddOn[characterIndex].spinAddOn += amnt;
            PreviewTotalPTS();
            
            // Redraws in preview mode, leaving the committed fill as it was under the overlay.
            UpdateSpinBar( profile.SPIN + currentProfile.profile.GetSpinByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].spinAddOn, true);
		}
    }
    
    /// <summary>
    /// Same rules as PreviewSpinAddOn, applied to speed.
    /// </summary>
    public void PreviewSpeedAddOn(int amnt)
    {
        CharacterProfile profile = CharacterProfile.ALL_PROFILES[characterIndex];
        
        float updated_SPEED =  profile.SPEED + currentProfile.profile.GetSpeedByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].speedAddOn + amnt;
        
        if(updated_SPEED > 100)
	    {
	        PlaySoundById(UISound.LOCKED_SOUND);
		   return;
	    }
		else if(CanDoMorePurchase() == false)
		{
            PlaySoundById(UISound.LOCKED_SOUND);
            PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.EMPTY_EXP, EN_LANG.HELP_TEXT, this, "OnBuyPoint", "ShowFreeExpVideoYesNoPopUp");
			return;
		}
		else
		{
            Dictionary<string,string> charUpgrade = new Dictionary<string, string>();
            charUpgrade.Add("CharacterUpgrade", "BuySpeed");
            DorbeBex.DorbeBexs.GetInstance().Analytics.LogEventWithParameters("FavoriteCharacterUpgrade", charUpgrade);
            PlaySoundById(UISound.PURCHASE_CONFIRM);

            ShowPTSDeduction(PLAYER_CONST.EXP_DEDUCTION);
            
            currentProfile.charactersAddOn[characterIndex].speedAddOn += amnt;
            PreviewTotalPTS();
            
            UpdateSpeedBar( profile.SPEED + currentProfile.profile.GetSpeedByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].speedAddOn , true);
		}
    }

    /// <summary>
    /// Same rules as PreviewSpinAddOn, applied to ollie.
    /// </summary>
    public void PreviewOllieAddOn(int amnt)
    {
        CharacterProfile profile = CharacterProfile.ALL_PROFILES[characterIndex];
        
        float updated_OLLIE = profile.OLLIE  + currentProfile.profile.GetOllieByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].ollieAddOn + amnt;
        
        if(updated_OLLIE > 100)
	    {
	        PlaySoundById(UISound.LOCKED_SOUND);
		    return;
	    }
		else if(CanDoMorePurchase() == false)
		{
            PlaySoundById(UISound.LOCKED_SOUND);
            PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.EMPTY_EXP, EN_LANG.HELP_TEXT, this, "OnBuyPoint", "ShowFreeExpVideoYesNoPopUp");
			return;
		}
		else
		{
            Dictionary<string,string> charUpgrade = new Dictionary<string, string>();
            charUpgrade.Add("CharacterUpgrade", "BuyOllie");
            DorbeBex.DorbeBexs.GetInstance().Analytics.LogEventWithParameters("FavoriteCharacterUpgrade", charUpgrade);
            PlaySoundById(UISound.PURCHASE_CONFIRM);
            
            ShowPTSDeduction(PLAYER_CONST.EXP_DEDUCTION);
            
            currentProfile.charactersAddOn[characterIndex].ollieAddOn += amnt;
            PreviewTotalPTS();
            
            UpdateOllieBar( profile.OLLIE + currentProfile.profile.GetOllieByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].ollieAddOn, true);
		}
    }

    /// <summary>
    /// Same rules as PreviewSpinAddOn, applied to balance.
    /// </summary>
    public void PreviewBalanceAddOn(int amnt)
    {
        CharacterProfile profile = CharacterProfile.ALL_PROFILES[characterIndex];
        
        float updated_BALANCE = profile.BALANCE + currentProfile.profile.GetBalanceByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].balanceAddOn + amnt;
        
        if(updated_BALANCE > 100)
	    {
	        PlaySoundById(UISound.LOCKED_SOUND);
	        return;
	    }
		else if(CanDoMorePurchase() == false)
		{
            PlaySoundById(UISound.LOCKED_SOUND);
            PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.EMPTY_EXP, EN_LANG.HELP_TEXT, this, "OnBuyPoint", "ShowFreeExpVideoYesNoPopUp");
			return;
		}
		else
		{
            Dictionary<string,string> charUpgrade = new Dictionary<string, string>();
            charUpgrade.Add("CharacterUpgrade", "BuyBalance");
            DorbeBex.DorbeBexs.GetInstance().Analytics.LogEventWithParameters("FavoriteCharacterUpgrade", charUpgrade);
            PlaySoundById(UISound.PURCHASE_CONFIRM);
            
            ShowPTSDeduction(PLAYER_CONST.EXP_DEDUCTION);
            
            currentProfile.charactersAddOn[characterIndex].balanceAddOn += amnt;
            PreviewTotalPTS();
            
            UpdateBalanceBar( profile.BALANCE + currentProfile.profile.GetBalanceByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].balanceAddOn, true);
		}
    }
    
    /// <summary>
    /// Clears the saved stat previews and sets the saved screen key to 0 once AdjustPreview has
    /// used them; the saved character and outfit are cleared by the SlideIns instead.
    /// </summary>
    private void ResetPrevRecord()
    {
        PlayerPrefs.SetInt(LOCKER_PREVIEW_SPEED, 0);
        PlayerPrefs.SetInt(LOCKER_PREVIEW_OLLIE, 0);
        PlayerPrefs.SetInt(LOCKER_PREVIEW_BALANCE, 0);
        PlayerPrefs.SetInt(LOCKER_PREVIEW_SPIN, 0);
        PlayerPrefs.SetInt(LOCKER_ROOM_STATE, 0);
    }
    
    /// <summary>
    /// Saves enough state to rebuild this screen after the shop scene: pending add-ons (only on the
    /// upgrade screen), the shown character and outfit and the current screen. Then it loads the
    /// shop.
    /// </summary>
    void OnBuyPoint()
    {
        PlaySoundById(UISound.CLICK_SOUND); 
        
        // Keep the Preview of the Upgraded Setting
        if(lockerState == LockerRoomState.PlayerUpgrade)
        {
            // Pending add-ons are kept only in memory, so they are stored here or a shop visit
            // would lose them; AdjustPreview restores them.
            PlayerPrefs.SetInt(LOCKER_PREVIEW_SPEED, currentProfile.charactersAddOn[characterIndex].speedAddOn);
            PlayerPrefs.SetInt(LOCKER_PREVIEW_OLLIE, currentProfile.charactersAddOn[characterIndex].ollieAddOn);
            PlayerPrefs.SetInt(LOCKER_PREVIEW_BALANCE, currentProfile.charactersAddOn[characterIndex].balanceAddOn);
            PlayerPrefs.SetInt(LOCKER_PREVIEW_SPIN, currentProfile.charactersAddOn[characterIndex].spinAddOn);
            
            Debug.Log("Info: " + currentProfile.charactersAddOn[characterIndex].balanceAddOn);
        }
        
        // The character is read back by PlayerSelectionSlideIn and the outfit by
        // PlayerOutfitSlideIn; a value of 0 is read there as nothing saved.
        PlayerPrefs.SetInt(LOCKER_PREVIEW_CHAR, characterIndex);
        PlayerPrefs.SetInt(LOCKER_PREVIEW_OUTFIT, characterOutFit);
        PlayerPrefs.SetInt(LOCKER_ROOM_STATE, (int)lockerState);
        
        StartCoroutine(LoadLevelByName(CONST.SKATE_SHOP));
    }
    
    /// <summary>
    /// Restores the pending add-ons saved before a shop visit, draws them as preview bars, shows
    /// the remaining EXP by the same formula as PreviewTotalPTS, then clears the keys so they apply
    /// once.
    /// </summary>
    private void AdjustPreview()
    {
        int speed = PlayerPrefs.GetInt(LOCKER_PREVIEW_SPEED);
        int ollie = PlayerPrefs.GetInt(LOCKER_PREVIEW_OLLIE);
        int balance = PlayerPrefs.GetInt(LOCKER_PREVIEW_BALANCE);
        int spin = PlayerPrefs.GetInt(LOCKER_PREVIEW_SPIN);
      
        CharacterProfile profile = CharacterProfile.ALL_PROFILES[characterIndex];
        // The slot is the profile's current character, which PlayerUpgradeSlideIn set just before.
        currentProfile.charactersAddOn[characterIndex].speedAddOn = speed;
        currentProfile.charactersAddOn[characterIndex].ollieAddOn = ollie;
        currentProfile.charactersAddOn[characterIndex].balanceAddOn = balance;
        currentProfile.charactersAddOn[characterIndex].spinAddOn = spin;
        
        UpdateSpeedBar( profile.SPEED + currentProfile.profile.GetSpeedByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].speedAddOn, true);
        UpdateOllieBar( profile.OLLIE + currentProfile.profile.GetOllieByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].ollieAddOn , true);
        UpdateBalanceBar( profile.BALANCE + currentProfile.profile.GetBalanceByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].balanceAddOn, true);
        UpdateSpinBar( profile.SPIN + currentProfile.profile.GetSpinByCharacter(characterIndex) + currentProfile.charactersAddOn[characterIndex].spinAddOn, true);

        // Same step count as PreviewTotalPTS: each 5 points of add-on costs one EXP_DEDUCTION.
        int totalPTS = 0;
        
        totalPTS += currentProfile.charactersAddOn[characterIndex].spinAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;
        totalPTS += currentProfile.charactersAddOn[characterIndex].speedAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;
        totalPTS += currentProfile.charactersAddOn[characterIndex].ollieAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;
        totalPTS += currentProfile.charactersAddOn[characterIndex].balanceAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;  
        totalPTS = currentProfile.profile.ExpPoint - totalPTS;
        
        expText.Text = totalPTS.ToString() + " EXP";
        
        ResetPrevRecord();
    }
    
    /// <summary>
    /// Drops the current character's pending add-ons; ConfigProfile then shows the real balance,
    /// since a zero pending cost leaves ExpPoint unchanged.
    /// </summary>
    public void CancelUpgrade()
    {
        currentProfile.charactersAddOn[characterIndex].speedAddOn = 0;
        currentProfile.charactersAddOn[characterIndex].ollieAddOn = 0;
        currentProfile.charactersAddOn[characterIndex].balanceAddOn = 0;
        currentProfile.charactersAddOn[characterIndex].spinAddOn = 0;
        ConfigProfile();
    }
    
    /// <summary>
    /// Shows "-pts" under the balance. An earlier hide timer is cancelled, so quick repeated
    /// purchases keep the text on screen until 1.5 seconds after the last one.
    /// </summary>
    private void ShowPTSDeduction(int pts)
    {
        expSubText.SendMessage("Hide", false);
        expSubText.Text = "-" + pts.ToString();
        
        CancelInvoke("HidePTSDeduction");
        Invoke("HidePTSDeduction", 1.5F);
    }
    
    /// <summary>
    /// Timer target of ShowPTSDeduction.
    /// </summary>
    private void HidePTSDeduction()
    {
        expSubText.SendMessage("Hide", true);
    }
    
    /// <summary>
    /// Timer target of SaveUpgrade: hides the deduction and redraws the profile texts.
    /// </summary>
    private void UpdateProfileExp()
    {
        expSubText.SendMessage("Hide", true);
        ConfigProfile();
    }
    
    /// <summary>
    /// Commits each pending add-on to the profile, charges their combined cost and clears the
    /// pending values.
    /// </summary>
    public void SaveUpgrade()
    {
        currentProfile.profile.UpgradeCharacterSpeed(characterIndex, currentProfile.charactersAddOn[characterIndex].speedAddOn);
        currentProfile.profile.UpgradeCharacterOllie(characterIndex, currentProfile.charactersAddOn[characterIndex].ollieAddOn);
        currentProfile.profile.UpgradeCharacterBalance(characterIndex, currentProfile.charactersAddOn[characterIndex].balanceAddOn);
        currentProfile.profile.UpgradeCharacterSpin(characterIndex, currentProfile.charactersAddOn[characterIndex].spinAddOn);
        
        // The cost must be summed before the add-ons are zeroed below, or it would come out as
        // zero. Speed 10 and ollie 5 give three steps, so 3 × EXP_DEDUCTION.
        totalPTSDeducted = 0;

        totalPTSDeducted += currentProfile.charactersAddOn[characterIndex].spinAddOn   / 5 * PLAYER_CONST.EXP_DEDUCTION;
        totalPTSDeducted += currentProfile.charactersAddOn[characterIndex].speedAddOn  / 5 * PLAYER_CONST.EXP_DEDUCTION;
        totalPTSDeducted += currentProfile.charactersAddOn[characterIndex].ollieAddOn  / 5 * PLAYER_CONST.EXP_DEDUCTION;
        totalPTSDeducted += currentProfile.charactersAddOn[characterIndex].balanceAddOn / 5 * PLAYER_CONST.EXP_DEDUCTION;

        currentProfile.charactersAddOn[characterIndex].speedAddOn = 0;
        currentProfile.charactersAddOn[characterIndex].ollieAddOn = 0;
        currentProfile.charactersAddOn[characterIndex].balanceAddOn = 0;
        currentProfile.charactersAddOn[characterIndex].spinAddOn = 0;
        
        // The deduction text appears only when something was bought; the EXP drop itself applies
        // either way.
        if(totalPTSDeducted > 0)
        {
            expSubText.SendMessage("Hide", false);
            expSubText.Text = "-" + totalPTSDeducted.ToString();
        }
        
        currentProfile.profile.ExpPoint -= totalPTSDeducted;
        
        // The balance redraw waits two seconds so the deduction text stays visible first.
        Invoke("UpdateProfileExp", 2);        
    }
    
    /// <summary>
    /// Moves the popup queue on before showing the tutorial.
    /// </summary>
    void OnGoToTutorial()
    {
        PlaySoundById(UISound.CLICK_SOUND);
        
        NextPopup();
        
        CONST.ShowTutorial();
    }

    /// <summary>
    /// Sets the character holder's default scale and passes the prefab scale to it as OnUIResize.
    /// This only happens on the selection and outfit screens while the holder is active.
    /// </summary>
    void RefreshCameraToCameraTransformPosition()
    { 
        if( lockerState == LockerRoomState.PlayerSelection ||
            lockerState == LockerRoomState.OutfitSelection)
        {
			if( m_characterHolder.transform.gameObject.activeInHierarchy == true )
			{
				CameraToCameraTransform cameraTransform = m_characterHolder.GetComponentInChildren<CameraToCameraTransform>();
				
				if( FenmeRen.FenmeRenController.INSTANCE.IsImplemented() )
				{
					// With FenmeRen implemented, the TV checks use the full scale; other devices
					// choose by paid or lite app type.
					if( RREtcetera.IsAmazonTV() || RREtcetera.IsGoogleTV() )
						cameraTransform.DefaultScale = c_fullDefaultCharacterHolderScale;
					else
						cameraTransform.DefaultScale = CONST.APP_TYPE == AppType.Paid ? c_fullDefaultCharacterHolderScale : c_liteDefaultCharacterHolderScale;
				}
				else
				{
					cameraTransform.DefaultScale = CONST.APP_TYPE == AppType.Paid ? c_fullDefaultCharacterHolderScale : c_liteDefaultCharacterHolderScale;
				}
				
				if( cameraTransform != null )
				{
					// The scale is sent wrapped in an object array as the single message argument.
					cameraTransform.SendMessage("OnUIResize", new object[] { prefabGO.transform.localScale });
				}
			}
        }
    }
    
    /// <summary>
    /// Ignores back events another handler has already consumed, and any while a popup or tutorial
    /// is open.
    /// </summary>
    void OnControllerBack(ref eInputEvent evt)
    {
        if(evt.isDirty || isTutorialOpen)
            return;

        OnBack();
    }

    /// <summary>
    /// Marks any popup as open, saves the focused button and releases focus so input goes to the
    /// popup.
    /// </summary>
    void OnPopupOpen()
    {
        isTutorialOpen = true;
        lastNav = this.currentNav;
        ItemDeselect();
    }

    /// <summary>
    /// Restores focus only once no popup is left open and a controller is in use; the saved button
    /// is used only if it is still active, otherwise the next item is chosen.
    /// </summary>
    void OnPopupDone()
    {
        isTutorialOpen = false;

        if(!PopUpController.GetInstance().IsPopupActive() && RRInput.AnyActiveController())
        {
            if (lastNav != null && lastNav.owner != null && lastNav.owner.activeInHierarchy )
            {
                SetNavBy(lastNav.owner);
            }
            else
            {
                FindNextNav();
            }
        }
    }      

    /// <summary>
    /// When a controller connects, focus goes to confirm on the upgrade screen and to the next
    /// available item elsewhere, but not while a popup is open.
    /// </summary>
    protected override void OnGamePadOpen()
    {
        if(isTutorialOpen)
            return;

        if (this.lockerState == LockerRoomState.PlayerUpgrade)
            SetNavBy(_confirmGO);
        else
            FindNextNav();
    }

    /// <summary>
    /// Non-tab buttons get the base release. A tab is released only if it is the last chosen tab,
    /// and it is then lit ON again; other tabs are left as they are.
    /// </summary>
    protected override void OnGamePadClose()
    {
        if(!CanUseCaurrentNav)
            return;

        UIStateToggleBtn toggleBtn = this.currentNav.owner.GetComponent<UIStateToggleBtn>();
        if(toggleBtn == null)
        {
            base.OnGamePadClose();
            return;
        }

        if(m_selectedTab != null && this.currentNav.owner == m_selectedTab)
        {
            base.OnGamePadClose();
            toggleBtn.SetToggleState("ON");
        }
    }

    /// <summary>
    /// Sends the focused item's handler name as a message to this component, so every navigation
    /// callback string must name a method on this class.
    /// </summary>
    void OnItemSelect(ref eInputEvent evt)
    {
        if(evt.isDirty || !CanUseCaurrentNav || !CanBeActiveNav() || isTutorialOpen)
            return;

        SendMessage(this.currentNav.CallBack);
    }    

    /// <summary>
    /// A tab is recognised by its handler name, so these strings must match the AddNavButton
    /// entries for the three tabs.
    /// </summary>
    bool IsTopTab(UIButtonNavigation aNewNav)
    {
        if(aNewNav == null)
            return false;

        return aNewNav.CallBack == "OnCharacter" ||
               aNewNav.CallBack == "OnOutfit" ||
               aNewNav.CallBack == "OnShoes";
    }

    /// <summary>
    /// Lights exactly one tab; upgrade lights the character tab. It also writes lockerState, so
    /// calling it changes the screen logic at once, not only the look.
    /// </summary>
    void SyncStateButtons(LockerRoomState aCurrentState)
    {
        charachterBTN.SetToggleState("OFF");
        outfitBTN.SetToggleState("OFF");
        shoesBTN.SetToggleState("OFF");
        
        switch (aCurrentState)
        {
            case LockerRoomState.PlayerSelection:
            case LockerRoomState.PlayerUpgrade:
                charachterBTN.SetToggleState("ON");
                break;
            case LockerRoomState.OutfitSelection:
                outfitBTN.SetToggleState("ON");
                break;
            case LockerRoomState.ShoesSelection:
                shoesBTN.SetToggleState("ON");
                break;
        }
        lockerState = aCurrentState;
    }

    /// <summary>
    /// Moves controller focus in the given direction using the navigation table.
    /// </summary>
    void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
    {
        if(!CanUseCaurrentNav || !CanBeActiveNav())
            return;

        UIButtonNavigation newNav = null;

        UIStateToggleBtn toggleBtn = this.currentNav.owner.GetComponent<UIStateToggleBtn>();
        newNav = GetNavigationObject(this.currentNav.owner, direction);

        // Moving from a non-tab item onto any tab jumps to the tab of the current screen, so
        // moving up never switches screens by itself.
        if(IsTopTab(newNav) && !toggleBtn)
        {
            SetUIControlState(this.currentNav.owner, false);

            if (lockerState == LockerRoomState.PlayerSelection || lockerState == LockerRoomState.PlayerUpgrade)
            {
                SetNavBy(_charGo);
            }
            else if (lockerState == LockerRoomState.OutfitSelection)
            {
                SetNavBy(_outfitGo);
            }
            else
            {
                SetNavBy(_shoesGo);
            }
            return;
        }

        if(newNav != null)
        {
            Debug.Log(newNav.owner.name);
            SetUIControlState(this.currentNav.owner, false);
            // Resets the tab toggles to the current screen before focus moves, clearing any
            // highlight on the item being left.
            SyncStateButtons(lockerState);

            // currentNav changes before the auto-click below, so OnItemSelect sends the new tab's
            // handler.
            currentNav = newNav;
            
            //auto-click over tab btn
            UIStateToggleBtn newToggleBtn = this.currentNav.owner.GetComponent<UIStateToggleBtn>();
            // Moving sideways from one tab to another selects the new tab at once, so the screen
            // switches as the cursor moves. Other toggle targets and normal buttons are only
            // highlighted.
            if(newToggleBtn)
            {
                if(IsTopTab(this.currentNav))
                {
                    if(toggleBtn)
                        OnItemSelect(ref evt);
                }
                else
                {
                    SetUIControlState(this.currentNav.owner, true);
                }
            }
            else
            {
                SetUIControlState(this.currentNav.owner, true);
            }
        }
        else
        {
            print("OnChangeNavigation -> " + direction + " no Nav!");
        }
    }
}
