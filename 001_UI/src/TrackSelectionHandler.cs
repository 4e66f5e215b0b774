/*
 * Drives the track selection screen: it finds the child objects of the loaded prefab, wires each
 * button to a method of this class by name, shows one track at a time and lets the player browse
 * tracks with arrows, swipes or a controller. The browsed index lives in levelIndex, and ShowLevel
 * copies it into the profile's LevelIndex only when the track is unlocked, which OnContinue later
 * reads to choose the scene and score thresholds. Tracks from index 4 up are unlocked by purchase,
 * which locks UI input until a purchase callback or a timeout runs CleanUpShop. Leaderboard and
 * achievement requests made while logged out set flags that the login event later consumes.
 */
using UnityEngine;

public class TrackSelectionHandler : UIController
{
	private PlayerProfile currentProfile = null;
	
	private GameObject profileGO = null;
	private GameObject buttonsGO = null;
	private GameObject bgLayerGO = null;
	private GameObject trackInfoGO = null;
	private GameObject achievementGO = null;
	private GameObject titleGO = null;
	
	private GameObject lockPadGO = null;
	private SpriteText expText = null;
	
	private GameObject backBTN,continueBTN,scoreBTN,gcBTN,freeExpBTN;
	
	/// <summary>
	/// Touch rectangle in which a finished swipe changes track; Start scales it by
	/// CONST.WIDTH_RATIO and CONST.HEIGHT_RATIO before Update ever reads it.
	/// </summary>
	private Rect swipeArea = new Rect(69, 111, 369, 302);
	
	/// <summary>
	/// Set when the achievements view was asked for while not authenticated; playerAuthenticated
	/// clears it and opens the view once login succeeds.
	/// </summary>
	private bool showNativeAchievementDialogAfterLogin = false;
	/// <summary>
	/// Same as above for the leaderboard.
	/// </summary>
	private bool showNativeDialogAfterLogin = false;
	
	/// <summary>
	/// Distance used by ShowTrackInfo to push elements off their resting place before tweening them
	/// back: as x for horizontal items and as y for the locations group and free EXP button.
	/// </summary>
	private float xOffSet = 20f;
	/// <summary>
	/// Duration in seconds of every slide-in tween started by ShowTrackInfo.
	/// </summary>
	private float simulationTime = 0.5f;
	
	/// <summary>
	/// Resting positions captured by SetDefaultPos; the slide-in tweens move each element back to
	/// these.
	/// </summary>
	private Vector3 backBTNdefaultPos = new Vector3(), continueBTNdefaultPos = new Vector3(), titleGOdefaultPos = new Vector3();
	private Vector3 scoreBTNdefaultPos = new Vector3(), gcBTNdefaultPos = new Vector3(), locatiosGOdefaultPos = new Vector3();
	private Vector3 trackUICompoGOdefaultPos = new Vector3(), freeExpBTNdefaultPos = new Vector3();
	
	private GameObject availableGO = null, howUnlockGO = null, purchaseGO = null;
	private GameObject viewTrickGO = null, locatiosGO = null, achievementGroupGo = null;
	private GameObject trackUICompoGO = null;
	
	private SpriteText titleText,descText,achievText;
	
	/// <summary>
	/// Product chosen by OnPurchase and reused by OnPurchaseConfirm and alertButtonClicked, so it
	/// must be set before either of those runs.
	/// </summary>
	private IAPKeys.ProductKeys lastSelectedBundel;
	/// <summary>
	/// True while the achievement list panel is open; it blocks swipes and controller navigation
	/// and redirects the controller back action to closing the panel.
	/// </summary>
	private bool isViewingAchievement = false;
	
	private GameObject btnCloseGO = null;
	private GameObject achiListGO = null;
	
	private SpriteText achiTitleText;
	
	/// <summary>
	/// Track currently shown, which can be a locked one; the profile's LevelIndex only follows it
	/// for unlocked tracks.
	/// </summary>
	private int levelIndex;
	/// <summary>
	/// Lock state of the shown track as computed by ShowLevel; IsLocked checks it before OnContinue
	/// starts a level.
	/// </summary>
	private bool isLocked = false;
	/// <summary>
	/// Set on touch begin and cleared on cancel, so a swipe is only accepted when its start was
	/// seen.
	/// </summary>
	private bool startedTouch = false;
	private Vector2 touchStartPoint, touchEndPoint;
	
	/// <summary>
	/// Navigation item that had focus when a popup opened, restored by OnPopupDone.
	/// </summary>
	private UIButtonNavigation m_lastNav = null;
		
    #region override funcs
    /// <summary>
    /// Tells the base controller that this screen handles rich rewards itself.
    /// </summary>
    protected override bool UIHandlesRichRewards { get {return true;} }
	public override void Awake()
	{
		// The prefab name is set before base.Awake runs so the base class has it when it loads the
		// prefab.
		prefabName = "TRACK_SELECTION_";
		base.Awake();
	}

	// Use this for initialization
	public override void Start () {
		// Order matters here: the Config methods need the child objects found just before,
		// SetDefaultPos must read resting positions before ShowTrackInfo moves anything, and
		// ShowTrackInfo needs every field the Config methods fill.
		base.Start();
		
		currentProfile = PlayerProfileManager.GetCurrentProfile();
		
		profileGO = Utils.FindChildByName(prefabGO,"PROFILE_INFO");
		buttonsGO = Utils.FindChildByName(prefabGO,"BUTTONS");
		bgLayerGO = Utils.FindChildByName(prefabGO,"BG_LAYER");
		trackInfoGO = Utils.FindChildByName(prefabGO,"TRACK_INFO");
		achievementGO = Utils.FindChildByName(prefabGO,"ACHIEVEMENT_INFO");
		
		// ConfigCommon runs first because it finds titleGO, whose position SetDefaultPos and
		// ShowTrackInfo use.
		ConfigCommon();
	    
		ConfigProfile();
		ConfigButtons();
		ConfigTrack();
		ConfigAchievement();
		
		SetDefaultPos();
		
		// Scaling the swipe rectangle maps the fixed layout values onto the actual screen size.
		swipeArea.x *= CONST.WIDTH_RATIO;
		swipeArea.y *= CONST.HEIGHT_RATIO;
		swipeArea.width *= CONST.WIDTH_RATIO;
		swipeArea.height *= CONST.HEIGHT_RATIO;

		ShowTrackInfo();
		
		UISoundController.GetInstance().PlayUIMusic(false);
		if (DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented())
			DorbeBex.DorbeBexs.GetInstance().MediationController.ShowBannerAd();
		// The pending reward check goes through the popup queue; when the queue empties,
		// OnQueueComplete gives focus to a navigation item if a controller is active.
		m_popupQueue.Enqueue(CheckPendingReward);
		NextPopup();
	}

	/// <summary>
	/// Runs after all queued popups are done; without an active controller no item gets focus.
	/// </summary>
	protected override void OnQueueComplete()
	{
		if (RRInput.AnyActiveController())
			FindNextNav();
	}

	/// <summary>
	/// Every subscription here has a matching removal in OnDisableImpl; adding one without the
	/// other leaves a handler bound to a disabled screen.
	/// </summary>
	protected override void OnEnableImpl()
	{
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindCancelEvent(OnControllerBack);
		RRInput.Instance.BindDeviceBackEvent(OnControllerBack);
		
		DorbeBex.RRGameNetwork.OnLoggedInEvent += playerAuthenticated;
		PopUpController.onPopupOpen += OnPopupOpen;
		PopUpController.onPopupDone += OnPopupDone;
		
		PluginController.purchaseDone+= this.purchaseDone;				
		DorbeBex.RRIAP.OnProductPurchasedCancelEvent +=	purchaseCancelled;
		DorbeBex.RRIAP.OnProductPurchasedFailEvent += purchaseFailed;
	}
	
	protected override void OnDisableImpl()
	{
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindCancelEvent(OnControllerBack);
		RRInput.Instance.UnbindDeviceBackEvent(OnControllerBack);
		
		DorbeBex.RRGameNetwork.OnLoggedInEvent -= playerAuthenticated;
		PopUpController.onPopupOpen -= OnPopupOpen;
		PopUpController.onPopupDone -= OnPopupDone;		
		PluginController.purchaseDone-= this.purchaseDone;
		DorbeBex.RRIAP.OnProductPurchasedCancelEvent -= purchaseCancelled;
		DorbeBex.RRIAP.OnProductPurchasedFailEvent -= purchaseFailed;
		// Also turns off the activity view, so a purchase overlay left open never outlives the
		// screen.
		DorbeBex.DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(false, 0f);
	}
    #endregion
	/// <summary>
	/// The title is hidden under the same MediationController check that Start uses to show the
	/// banner ad, except on TV.
	/// </summary>
	private void ConfigCommon()
	{
		lockPadGO = Utils.FindChildByName(bgLayerGO,"LOCK_PAD");
		
		titleGO = Utils.FindChildByName(prefabGO, "TITLES");
		if(DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented() && !isTV)
			titleGO.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// The EXP label is kept in expText rather than a local so it stays reachable after setup.
	/// </summary>
	protected override void ConfigProfile()
	{
		GameObject go = null;
		SpriteText text = null;
		go = Utils.FindChildByName(profileGO,"NAME");
		text = go.GetComponent<SpriteText>();
		text.Text = "NAME: " + currentProfile.Name;
		
		go = Utils.FindChildByName(profileGO,"PTS");
		expText = go.GetComponent<SpriteText>();
		expText.Text = currentProfile.ExpPoint.ToString() + " EXP";
	}
	
	// Config buttons
	private void ConfigButtons()
	{
		// Each button calls a method of this class by its name string, so renaming OnBack,
		// OnContinue, OnGameCenter, OnHighScore, OnGetExp, PrevLevel or NextLevel breaks the
		// button silently.
		GameObject go = null;
		
		RRUIButton btn = null;
		UIButton btn2 = null;
		
		// config back btn
		
		go = Utils.FindChildByName(buttonsGO, "BTN_BACK");
    	GameObject btnBack = go;
		backBTN = go;
		
		btn = go.GetComponent<RRUIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnBack";
	
	
		// config continue btn
		go = Utils.FindChildByName(buttonsGO, "BTN_CONTINUE");
		GameObject btnContinue = go;
		continueBTN = go;
		
		btn = go.GetComponent<RRUIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnContinue";
		
		// config game center
		
		go = Utils.FindChildByName(buttonsGO, "BTN_GOOGLE_PLAY");
		GameObject btnGC = go;
		btn2 = go.GetComponent<UIButton>();
		btn2.scriptWithMethodToInvoke = this;
		btn2.methodToInvoke = "OnGameCenter";
		
		// config game circle
		
		go = Utils.FindChildByName(buttonsGO, "BTN_GAME_CIRCLE");
		GameObject btnGC2 = go;
		btn2 = go.GetComponent<UIButton>();
		btn2.scriptWithMethodToInvoke = this;
		btn2.methodToInvoke = "OnGameCenter";
		
		GameObject btnGameNetwork = null;
		
		// Only the first network button stays visible and is used as gcBTN and in navigation; the
		// second one is hidden.
		btnGC2.SetActive(false);
		btnGameNetwork = btnGC;
		gcBTN = btnGC;
		
		// config high score btn
		
		go = Utils.FindChildByName(buttonsGO, "BTN_HIGH_SCORE");
		GameObject btnHigh = go;
		scoreBTN = go;
		btn2 = go.GetComponent<UIButton>();
		btn2.scriptWithMethodToInvoke = this;
		btn2.methodToInvoke = "OnHighScore";
		
		// With no network button the high score button is shifted 2.5 units in x.
		if(btnGameNetwork == null)
			btnHigh.transform.localPosition = new Vector3(btnHigh.transform.localPosition.x + 2.5f, btnHigh.transform.localPosition.y, btnHigh.transform.localPosition.z);
		
		// For this one resolution text, and when FenmeRenController.IsVaild() holds, spacing is
		// applied to the network and high score buttons, or to the high score button alone.
		if(CONST.GetResolutionText() == "827" && FenmeRen.FenmeRenController.IsVaild())
		{
			if(btnGameNetwork == null)
				ApplyGameObjectSpacing(btnHigh);
			else
				ApplyGameObjectSpacing(btnGameNetwork,btnHigh);
		}
		
		go = Utils.FindChildByName(buttonsGO, "BTN_FREE_EXP");
		freeExpBTN = go;
		UIButton btn3 = go.GetComponent<UIButton>();
		btn3.scriptWithMethodToInvoke = this;
		btn3.methodToInvoke = "OnGetExp";
		// The free EXP button is shown only when MediationController exists, is implemented and
		// HasRewardSupport() returns true.
		go.SetActive(DorbeBex.DorbeBexs.GetInstance().MediationController != null
			&& DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented()
			&& FenmeRen.FenmeRenController.INSTANCE.HasRewardSupport());
			

		GameObject btnLeft,btnRight;
		// config level btn
		
		go = Utils.FindChildByName(buttonsGO, "BTN_LEFT_ARROW");
		btnLeft = go;
		btn = go.GetComponent<RRUIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "PrevLevel";
		
		go = Utils.FindChildByName(buttonsGO, "BTN_RIGHT_ARROW");
		btnRight = go;
		btn = go.GetComponent<RRUIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "NextLevel";
		
		// config nav
		GameObject buyGO = Utils.FindChildByName(trackInfoGO, "BTN_HOW_UNLOCK");
		GameObject howToGO = Utils.FindChildByName(trackInfoGO, "BTN_PURCHASE");
		GameObject viewGO = Utils.FindChildByName(trackInfoGO, "BTN_VIEW_LIST");
		
		// Each entry ties a button to four neighbour lists for controller navigation plus the
		// callback name that OnItemSelect sends; the objects listed here are the ones found above
		// and under trackInfoGO.
		AddNavButton(btnContinue, new GameObject[] { freeExpBTN, btnBack }, null, new GameObject[] { viewGO, buyGO, howToGO, btnGameNetwork }, null
					, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(btnBack, null, new GameObject[] { freeExpBTN, btnContinue }, new GameObject[] { btnLeft }, null
					, "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(btnHigh, new GameObject[] {btnRight}, new GameObject[] {btnGameNetwork}, null, new GameObject[] {howToGO, buyGO, viewGO, btnContinue} 
					, "OnHighScore", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(btnGameNetwork, new GameObject[] { btnHigh }, null, null, new GameObject[] { howToGO, buyGO, viewGO, btnContinue }
					, "OnGameCenter", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(freeExpBTN, new GameObject[] { btnBack }, new GameObject[] { btnContinue }, new GameObject[] { btnRight }, new GameObject[] { btnBack }
					, "OnGetExp", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(btnLeft, null, new GameObject[] { btnRight }, new GameObject[] { btnHigh }, new GameObject[] { btnBack }
					, "PrevLevel", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(btnRight, new GameObject[] { btnLeft }, new GameObject[] { buyGO, howToGO, viewGO, btnContinue }, new GameObject[] { btnHigh }, new GameObject[] { freeExpBTN, viewGO }
					, "NextLevel", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(buyGO, new GameObject[] { btnRight }, null, new GameObject[] { btnRight }, new GameObject[] { viewGO, btnContinue }
					, "OnHowUnlock", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(howToGO, new GameObject[] { btnRight }, null, new GameObject[] { btnRight }, new GameObject[] { viewGO, btnContinue }
					, "OnPurchase", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(viewGO, new GameObject[] { btnRight, freeExpBTN, btnBack }, null, new GameObject[] { buyGO, howToGO, btnGameNetwork, btnHigh }, new GameObject[] { btnContinue }
					, "OnViewList", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
	}
	
	/// <summary>
	/// Returns true and plays the locked sound and info popup when the shown track is locked, so
	/// callers can just return.
	/// </summary>
	private bool IsLocked()
	{
		if(isLocked)
		{
			PlaySoundById(UISound.LOCKED_SOUND);
			PopUpController.GetInstance().ShowSmallInfoPopup(EN_LANG.LOCKED_INFO
											, EN_LANG.LOCK_TEXT, this, null, false);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// With a popup open, back closes the popup; otherwise it returns to the CONST.SKATE_MOD scene.
	/// </summary>
	private void OnBack()
	{
		if (PopUpController.GetInstance().IsPopupActive())
			PopUpController.GetInstance().OnDone();
		else if (!PopUpController.GetInstance().IsPopupActive())
		{		
			PlaySoundById(UISound.BACK_SOUND);
			StartCoroutine(LoadLevelByName(CONST.SKATE_MOD));
		}
		else
			PlaySoundById(UISound.LOCKED_SOUND);
	}
	
	/// <summary>
	/// Reads the profile's LevelIndex, which ShowLevel sets only for unlocked tracks, and sets
	/// global score thresholds and trick type before loading the scene.
	/// </summary>
	private void OnContinue()
	{ 
		if(IsLocked())
			return;
		
		string levelName = string.Empty;
		
		// Indexes 0 to 4 each have their own scene and thresholds; any other value, such as 5,
		// loads CONST.LEVEL_6 with thresholds 3000 and 1000.
		if(currentProfile.LevelIndex == 0)
		{
			levelName = CONST.LEVEL_1;
			PLAYER_CONST.MIN_ACHI_SCORE = 2000;
			PLAYER_CONST.MIN_COMBO_ACHI_SCORE = 500;
			CONST.TRICK_TYPE = SpecialTrickType.DoubleArea;
		}
		else if(currentProfile.LevelIndex == 1)
		{
			levelName = CONST.LEVEL_2;
			PLAYER_CONST.MIN_ACHI_SCORE = 3000;
			PLAYER_CONST.MIN_COMBO_ACHI_SCORE = 1000;
			CONST.TRICK_TYPE = SpecialTrickType.DoubleArea;
		}
		else if(currentProfile.LevelIndex == 2)
		{
			levelName = CONST.LEVEL_3;
			PLAYER_CONST.MIN_ACHI_SCORE = 4500;
			PLAYER_CONST.MIN_COMBO_ACHI_SCORE = 1500;
			CONST.TRICK_TYPE = SpecialTrickType.SingleArea;
			// Only the third track pauses the UI music before loading.
			UISoundController.GetInstance().PauseMusic(false);
		}
		else if(currentProfile.LevelIndex == 3)
		{
			levelName = CONST.LEVEL_4;
			PLAYER_CONST.MIN_ACHI_SCORE = 5000;
			PLAYER_CONST.MIN_COMBO_ACHI_SCORE = 2000;
			CONST.TRICK_TYPE = SpecialTrickType.SingleArea;
		}
		else if(currentProfile.LevelIndex == 4)
		{	
			levelName = CONST.LEVEL_5;
			PLAYER_CONST.MIN_ACHI_SCORE = 3000;
			PLAYER_CONST.MIN_COMBO_ACHI_SCORE = 1000;
			CONST.TRICK_TYPE = SpecialTrickType.SingleArea;
		}
		else
		{
			levelName = CONST.LEVEL_6;
			PLAYER_CONST.MIN_ACHI_SCORE = 3000;
			PLAYER_CONST.MIN_COMBO_ACHI_SCORE = 1000;
			CONST.TRICK_TYPE = SpecialTrickType.DoubleArea;
		}
		
		SkatingVoiceOverHandler.Instance.PlayCharConfirmSFX();
		PlaySoundById(UISound.CONTINUE_SOUND);
		StartCoroutine(LoadLevelByName(levelName));
	}

	/// <summary>
	/// When authenticated, opens the leaderboard at CONST.lbIdIndex[levelIndex], so levelIndex must
	/// stay within that array; otherwise it sets the flag and either shows an alert on iPhone or
	/// starts login elsewhere.
	/// </summary>
	private void OnHighScore()
	{
		if (DorbeBex.DorbeBexs.GetInstance().GameNetwork.IsAuthenticated())
		{
			DorbeBex.DorbeBexs.GetInstance().GameNetwork.ShowLeaderboard(CONST.lbIdIndex[levelIndex]);
		}else
		{
			showNativeDialogAfterLogin = true;
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				DorbeBex.DorbeBexs.GetInstance().Alert.showAlertWithTitleMessageAndButton(EN_LANG.text_enable_gc,EN_LANG.text_enable_gc_body,"OK");
			}else
			{
				DorbeBex.DorbeBexs.GetInstance().GameNetwork.Login();
			}
		}
	}
	
	/// <summary>
	/// Same flow as OnHighScore, but for the achievements view and its own flag.
	/// </summary>
	private void OnGameCenter()
	{
		if (DorbeBex.DorbeBexs.GetInstance().GameNetwork.IsAuthenticated())
		{
			DorbeBex.DorbeBexs.GetInstance().GameNetwork.ShowAchievements();
		}else
		{
			showNativeAchievementDialogAfterLogin = true;
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				DorbeBex.DorbeBexs.GetInstance().Alert.showAlertWithTitleMessageAndButton(EN_LANG.text_enable_gc,EN_LANG.text_enable_gc_body,"OK");
			}else
			{
				DorbeBex.DorbeBexs.GetInstance().GameNetwork.Login();
			}
		}
	}
	
	/// <summary>
	/// Login event handler; the leaderboard flag is checked first, so if both flags are set only
	/// the leaderboard opens and the achievement flag waits for the next login event.
	/// </summary>
	private void playerAuthenticated()
	{
		if(DorbeBex.DorbeBexs.GetInstance().GameNetwork.IsAuthenticated() && showNativeDialogAfterLogin)
		{
			showNativeDialogAfterLogin = false;
			DorbeBex.DorbeBexs.GetInstance().GameNetwork.ShowLeaderboard(CONST.lbIdIndex[levelIndex]);
		}
		else if(DorbeBex.DorbeBexs.GetInstance().GameNetwork.IsAuthenticated() && showNativeAchievementDialogAfterLogin)
		{
			showNativeAchievementDialogAfterLogin = false;
			DorbeBex.DorbeBexs.GetInstance().GameNetwork.ShowAchievements();
		}
	}
	
	/// <summary>
	/// Finds the track panel's buttons, texts and groups; locatiosGO and trackUICompoGO must be set
	/// here before SetDefaultPos reads their positions.
	/// </summary>
	private void ConfigTrack()
	{
		GameObject go = null;
		RRUIButton btn = null;
		
		locatiosGO = Utils.FindChildByName(trackInfoGO, "LOCATIONS");
		
		trackUICompoGO = Utils.FindChildByName(trackInfoGO, "UI_COMPO");
		go = Utils.FindChildByName(trackUICompoGO, "BTN_HOW_UNLOCK");
		howUnlockGO = go;
		btn = go.GetComponent<RRUIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnHowUnlock";
		
		go = Utils.FindChildByName(trackUICompoGO, "BTN_PURCHASE");
		purchaseGO = go;
		btn = go.GetComponent<RRUIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPurchase";
		
		go = Utils.FindChildByName(trackUICompoGO, "BTN_VIEW_LIST");
		viewTrickGO = go;
		btn = go.GetComponent<RRUIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnViewList";
		
		availableGO = Utils.FindChildByName(trackUICompoGO, "AVAILABLE");
		
		go = Utils.FindChildByName(trackUICompoGO, "DESC_TEXT");
		descText = go.GetComponent<SpriteText>();
		
		go = Utils.FindChildByName(trackUICompoGO, "TITLE_TEXT");
		titleText = go.GetComponent<SpriteText>();
		
		go = Utils.FindChildByName(trackUICompoGO, "ACHIEV_TEXT");
		achievText = go.GetComponent<SpriteText>();
		
		achievementGroupGo = Utils.FindChildByName(trackUICompoGO, "ACHIEVEMENT_GROUP");
	}
	
	/// <summary>
	/// Shows the unlock hint for the browsed track in a large info popup.
	/// </summary>
	private void OnHowUnlock()
	{
		PlaySoundById(UISound.CLICK_SOUND);
		
		Debug.Log (PLAYER_CONST.GetTrackHowTo(levelIndex));
		
		PopUpController.GetInstance().ShowLargeInfoPopup(PLAYER_CONST.GetTrackHowTo(levelIndex)
													   ,EN_LANG.TIPS_TITLE, null, null);
	}
	
	/// <summary>
	/// Without a connection only a warning popup appears; with one, index 4 selects the
	/// BUNDLE_LEVEL_5 product and every other index selects BUNDLE_LEVEL_6.
	/// </summary>
	private void OnPurchase()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			PlaySoundById(UISound.CLICK_SOUND);
			
			string description = string.Empty;
			// ShowLevel only shows the purchase button for locked tracks from index 4 up, so index
			// 5 and above map to the second bundle.
			lastSelectedBundel = levelIndex == 4 ? IAPKeys.ProductKeys.BUNDLE_LEVEL_5 : IAPKeys.ProductKeys.BUNDLE_LEVEL_6;
			string strPrice = DorbeBex.DorbeBexs.GetInstance().IAP.GetFormattedPrice(DorbeBex.PluginDatabase.Instance.GetProductDefinition(lastSelectedBundel).ProductKey);
			
			if(levelIndex == 4)
			{
				description = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"),Language.Get("in_app_popop_skatepark_items"),strPrice);
			}
			else
			{
				description = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"),Language.Get("in_app_popop_oceanside_items"),strPrice);
			}
			
			// When the formatted price comes back as an empty string, the purchase starts at once
			// without the yes/no popup.
			if(strPrice == string.Empty)
			{
				OnPurchaseConfirm();
				return;
			}else
			{
				PopUpController.GetInstance().ShowLargeYesNoPopup(description,Language.Get("track_select_btn_purchase"), this, "OnPurchaseConfirm", null);
			}
		}
		else
			PopUpController.GetInstance().ShowSmallInfoPopup(EN_LANG.CONNECTION_ERROR, EN_LANG.WARNING_TEXT, this, null, false);
	}
	
	/// <summary>
	/// Locks the UI and shows the overlay before asking for the purchase, so the player cannot act
	/// until a callback or the timeout runs CleanUpShop.
	/// </summary>
	private void OnPurchaseConfirm()
	{
		ShowBuyOverLay();
		DorbeBex.DorbeBexs.GetInstance().IAP.PurchaseProduct(DorbeBex.PluginDatabase.Instance.GetProductDefinition(lastSelectedBundel).ProductKey, 1);
	}
	
	/// <summary>
	/// Fills the achievement panel for the browsed track from the profile and moves controller
	/// focus to its close button.
	/// </summary>
	private void OnViewList()
	{
		achievementGO.SetActive(true);
		 
		string[] list = PLAYER_CONST.GetLevelTodo(levelIndex);
		bool[] achiStatus = currentProfile.GetAchievementList(levelIndex); 
		 
		GameObject go = null;
		SpriteText text = null;
		UIStateToggleBtn toggle = null;
		
		// Rows are children named "1" to "5" under the list object, so both arrays need at least
		// five entries.
		for(int i = 0; i < 5; i ++ )
		{
			go = Utils.FindChildByName(achiListGO, (i + 1).ToString());
			text = Utils.FindChildByName(go, "TEXT").GetComponent<SpriteText>();
			text.Text = list[i];
			toggle = Utils.FindChildByName(go, "MARK").GetComponent<UIStateToggleBtn>();
			if(!achiStatus[i])
				toggle.SetToggleState("OFF");
			else
				toggle.SetToggleState("ON");
			// Disabling the toggle makes each mark display only.
			toggle.controlIsEnabled = false;
		}
		
		achiTitleText.Text = EN_LANG.ACHIEVEMENT_TEXT;
		
		PlaySoundById(UISound.CLICK_SOUND);
		
		isViewingAchievement = true;
		// ItemDeselect drops the highlight on the track screen before focus moves into the panel.
		if (RRInput.AnyActiveController())
		{
			ItemDeselect();
			SetNavBy(btnCloseGO);
		}
	}
	
	/// <summary>
	/// Both the close button and the big panel call OnAchievementClose, so tapping anywhere on the
	/// panel closes it.
	/// </summary>
	private void ConfigAchievement()
	{
		GameObject go = null;
		RRUIButton btn = null;
		
		go = Utils.FindChildByName(achievementGO, "TITLE_TEXT");
		achiTitleText = go.GetComponent<SpriteText>();
		
		achiListGO = Utils.FindChildByName(achievementGO, "LIST");
		
		btnCloseGO = Utils.FindChildByName(achievementGO, "BTN_CLOSE");
		btn = btnCloseGO.GetComponent<RRUIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnAchievementClose";
		
		// The close button has no neighbours, so focus stays on it while the panel is open.
		AddNavButton(btnCloseGO, null, null, null, null, "OnAchievementClose", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
		go = Utils.FindChildByName(achievementGO, "PANEL_BIG");
		btn = go.GetComponent<RRUIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnAchievementClose";
	}
	
	// Close achievement view
	private void OnAchievementClose()
	{
		// Clearing the flag first lets swipes and navigation work again; controller focus returns
		// to the view list button that opened the panel.
		isViewingAchievement = false;
		
		PlaySoundById(UISound.CLICK_SOUND);
		achievementGO.SetActive(false);
		if (RRInput.AnyActiveController())
		{
			SetNavBy(viewTrickGO);
		}
	}
	
	/// <summary>
	/// Hides the achievement panel, and also the achievement group outside career mode, then slides
	/// each element in from an offset to its resting position and shows the profile's current
	/// track.
	/// </summary>
	private void ShowTrackInfo()
	{
		achievementGO.SetActive(false);
		if(CONST.GAME_MODE != GameMode.Career)
			achievementGroupGo.SetActive(false);
		
		// Example: the back button starts at x = -20 and tweens to its saved x in 0.5 seconds; the
		// title starts at -40.
		backBTN.transform.localPosition = new Vector3(-xOffSet,backBTN.transform.localPosition.y,backBTN.transform.localPosition.z);
		iTween.MoveTo(backBTN, iTween.Hash("x",backBTNdefaultPos.x,"islocal",true,"time",simulationTime, "easeType", "linear"));
		
		if(titleGO)
		{	
			titleGO.transform.localPosition = new Vector3(-xOffSet*2,titleGO.transform.localPosition.y,titleGO.transform.localPosition.z);
			iTween.MoveTo(titleGO, iTween.Hash("x",titleGOdefaultPos.x,"islocal",true,"time",simulationTime, "easeType", "linear"));
		}
		
		scoreBTN.transform.localPosition = new Vector3(xOffSet,scoreBTN.transform.localPosition.y,scoreBTN.transform.localPosition.z);
		iTween.MoveTo(scoreBTN, iTween.Hash("x",scoreBTNdefaultPos.x,"islocal",true,"time",simulationTime, "easeType", "linear"));
		
		if(gcBTN != null)
		{
			gcBTN.transform.localPosition = new Vector3(xOffSet,gcBTN.transform.localPosition.y,gcBTN.transform.localPosition.z);
			iTween.MoveTo(gcBTN, iTween.Hash("x",gcBTNdefaultPos.x,"islocal",true,"time",simulationTime, "easeType", "linear"));
		}
		
		// The locations group and free EXP button come in vertically from y = 20 with spring
		// easing.
		locatiosGO.transform.localPosition = new Vector3(locatiosGO.transform.localPosition.x,xOffSet,locatiosGO.transform.localPosition.z);
		iTween.MoveTo(locatiosGO, iTween.Hash("y",locatiosGOdefaultPos.y,"islocal",true,"time",simulationTime, "easeType", "spring"));
		
		freeExpBTN.transform.localPosition = new Vector3(freeExpBTN.transform.localPosition.x,xOffSet,freeExpBTN.transform.localPosition.z);
		iTween.MoveTo(freeExpBTN, iTween.Hash("y",freeExpBTNdefaultPos.y,"islocal",true,"time",simulationTime, "easeType", "spring"));
		
		trackUICompoGO.transform.localPosition = new Vector3(xOffSet,trackUICompoGO.transform.localPosition.y,trackUICompoGO.transform.localPosition.z);
		iTween.MoveTo(trackUICompoGO, iTween.Hash("x",trackUICompoGOdefaultPos.x,"islocal",true,"time",simulationTime, "easeType", "linear"));
		
		continueBTN.transform.localPosition = new Vector3(xOffSet,continueBTN.transform.localPosition.y,continueBTN.transform.localPosition.z);
		iTween.MoveTo(continueBTN, iTween.Hash("x",continueBTNdefaultPos.x,"islocal",true,"time",simulationTime, "easeType", "linear"));
		
		// Browsing starts from the profile's saved track.
		levelIndex = currentProfile.LevelIndex;

		ShowLevel(levelIndex);
	}
	
	/// <summary>
	/// Wraps past the last track; for example, with CONST.TOTAL_LEVEL of 6, index 5 goes to 0.
	/// </summary>
	private void NextLevel()
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		
		levelIndex = (levelIndex + 1) % CONST.TOTAL_LEVEL;
		ShowLevel(levelIndex);
	}
	
	private void PrevLevel()
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		
		// Adding CONST.TOTAL_LEVEL before the modulo keeps the result non-negative, since C# %
		// keeps the sign of the left operand; with 6 tracks, 0 gives (0 - 1 + 6) % 6 = 5.
		levelIndex = (levelIndex - 1 + CONST.TOTAL_LEVEL) % CONST.TOTAL_LEVEL;
		ShowLevel(levelIndex);
	}
	
	/// <summary>
	/// Shows one location picture, the texts and achievement count, works out the lock state and
	/// sets which unlock or purchase buttons appear.
	/// </summary>
	private void ShowLevel(int index)
	{
		GameObject go = null;
		UIButton btn = null;
		// Hides every location picture, then shows only the child named index + 1, so index 0
		// shows "1"; tapping that picture advances to the next track.
		locatiosGO.BroadcastMessage("Hide",true,SendMessageOptions.DontRequireReceiver);
		
		go = Utils.FindChildByName(locatiosGO, (index + 1).ToString());
		go.SendMessage("Hide",false);
		btn = go.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "NextLevel";
		
		titleText.Text = PLAYER_CONST.GetTrackTitle(index);
		descText.Text = PLAYER_CONST.GetTrackInfo(index);
		
		achievText.Text = currentProfile.GetAchievementCount(index).ToString() + "/5 COMPLETED";
		
		// Tracks at index 1 to 3 unlock themselves when the previous track has at least 4 of its 5
		// achievements; for example, viewing index 2 with 4 done on index 1 unlocks it in the
		// profile.
		isLocked = currentProfile.IsLevelLocked(index);
		if(isLocked && index > 0 && index < 4)
		{
			int completedCount = currentProfile.GetAchievementCount(index - 1);
			if(completedCount >= 4)
			{
				currentProfile.UnlockLevel(index,false);
				isLocked = false;
			}
		}
		
		// Locked tracks from index 4 up show the purchase button; earlier locked tracks show the
		// unlock hint button.
		if(isLocked)
		{
			lockPadGO.SetActive(true);
			if(index >= 4)
			{
				howUnlockGO.SetActive(false);
				purchaseGO.SetActive(true);
			}else
			{
				howUnlockGO.SetActive(true);
				purchaseGO.SetActive(false);
			}
			availableGO.SetActive(false);
		}
		else
		{
			lockPadGO.SetActive(false);
			howUnlockGO.SetActive(false);
			purchaseGO.SetActive(false);
			availableGO.SetActive(true);
			
			// Only an unlocked track becomes the profile's LevelIndex, which OnContinue reads.
			currentProfile.LevelIndex = index;
		}
	}
	
	/// <summary>
	/// Must run before ShowTrackInfo moves anything, since the tweens return elements to the
	/// positions read here.
	/// </summary>
	private void SetDefaultPos()
	{
		backBTNdefaultPos = backBTN.transform.localPosition;
		continueBTNdefaultPos = continueBTN.transform.localPosition;
		
		if(titleGO)
		{
			titleGOdefaultPos = titleGO.transform.localPosition;
		}
		
		scoreBTNdefaultPos = scoreBTN.transform.localPosition;
		if(gcBTN != null)
		{
			gcBTNdefaultPos = gcBTN.transform.localPosition;
		}
		locatiosGOdefaultPos = locatiosGO.transform.localPosition;
		trackUICompoGOdefaultPos = trackUICompoGO.transform.localPosition;
		
		freeExpBTNdefaultPos = freeExpBTN.transform.localPosition;
	}

	/// <summary>
	/// Reads only the first touch; a swipe counts when it ends inside swipeArea after a seen start
	/// and moves more than CONST.LONG_SWIPE_DX horizontally.
	/// </summary>
	public override void Update () {
		
		if(Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			
			if(touch.phase == TouchPhase.Began)
			{
				startedTouch = true;
				touchStartPoint = touch.position;
			}
			if(touch.phase == TouchPhase.Canceled)
			{
				startedTouch = false;
			}			
			if(touch.phase == TouchPhase.Ended && startedTouch && swipeArea.Contains(touch.position))
			{
				// No swipe is taken while a popup or the achievement panel is open.
				if(Mathf.Abs(touch.position.x - touchStartPoint.x) > CONST.LONG_SWIPE_DX
					&& !PopUpController.GetInstance().IsPopupActive() && !isViewingAchievement)
				{
					// A rightward swipe shows the previous track, a leftward one the next.
					if(touch.position.x - touchStartPoint.x > 0)
					{
						SendMessage("PrevLevel");
					}else
					{
						SendMessage("NextLevel");
					}
				}
			}
		}
	}

	private void ShowBuyOverLay()
	{
		// Besides the overlay and the input lock, CleanUpShop is scheduled after
		// CONST.IAP_TIME_OUT so the UI unlocks even when no purchase callback arrives.
		DorbeBex.DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(true, 10f);
		
		// Lock the UI
		UIManager.instance.LockInput();
		
		// Start a timer that will call CleanUpShop after iap timeout.
		Invoke("CleanUpShop", CONST.IAP_TIME_OUT);
	}
	
	/// <summary>
	/// Cancelling the scheduled call first means a callback that arrives before the timeout leaves
	/// nothing pending to run it a second time.
	/// </summary>
	private void CleanUpShop()
	{
		CancelInvoke("CleanUpShop");
		// Unlock the UI
		UIManager.instance.UnlockInput(false);
		DorbeBex.DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(false, 0f);
	}
	

	/// <summary>
	/// Redraws the browsed track so its lock state is read again from the profile.
	/// </summary>
	private void UnlockLevel()
	{
		ShowLevel(levelIndex);
	}
	
	/// <summary>
	/// Purchase failure and cancel events only undo the overlay and input lock.
	/// </summary>
	private void purchaseFailed()
	{
		CleanUpShop();
	}

	void purchaseCancelled()
	{	
		CleanUpShop();
	}
	

	/// <summary>
	/// Ends the overlay, then redraws the browsed track; productId and qty are not examined here.
	/// </summary>
	void purchaseDone(string productId, int qty)
	{
		CleanUpShop();
		UnlockLevel();
		
	}
	
	/// <summary>
	/// "Cancel" ends the purchase overlay; any other button text asks again for the product stored
	/// in lastSelectedBundel.
	/// </summary>
	void alertButtonClicked( string text )
	{
		Debug.Log( "alert button clicked: " + text );
		if(text == "Cancel")
		{
			CleanUpShop();
		}else
		{
			DorbeBex.DorbeBexs.GetInstance().IAP.PurchaseProduct(DorbeBex.PluginDatabase.Instance.GetProductDefinition(lastSelectedBundel).ProductKey, 1);
		}
	}
	
	#region controller functions
	/// <summary>
	/// Ignored while UIManager blocks input; otherwise it closes the achievement panel if open,
	/// else acts like the back button.
	/// </summary>
	private void OnControllerBack(ref eInputEvent evt)
	{
		if (!UIManager.instance.blockInput)
		{
			if (isViewingAchievement)
			{
				OnAchievementClose();
			}
			else
			{
				OnBack();
			}
		}
	}

	/// <summary>
	/// Remembers the focused item and drops its highlight while the popup has input.
	/// </summary>
	private void OnPopupOpen()
	{
		m_lastNav = currentNav;
		ItemDeselect();
	}

	private void OnPopupDone()
	{
		if (RRInput.AnyActiveController())
		{
			// Focus returns to the remembered item only if its object is still active in the
			// hierarchy; otherwise the next available item is chosen.
			if (m_lastNav != null && m_lastNav.owner != null && m_lastNav.owner.activeInHierarchy)
				SetNavBy(m_lastNav.owner);
			else
				FindNextNav();
		}
	}
	
	/// <summary>
	/// Sends the focused item's callback name by SendMessage, so it must match a method on this
	/// object.
	/// </summary>
	private void OnItemSelect(ref eInputEvent evt)
	{
		if (!evt.isDirty && CanUseCaurrentNav && CanBeActiveNav())
		{
			SendMessage(currentNav.CallBack);
		}
	}

	private void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
	{
		// Navigation is ignored while the achievement panel is open or no items are registered.
		if (CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0 && !isViewingAchievement)
		{
			// get next nav
			UIButtonNavigation nextNav = GetNavigationObject(currentNav.owner, direction);

			if (nextNav != null)
			{
				// if current nav is not a toggle button, de-activate it
				UIStateToggleBtn stateBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
				// A toggle button keeps its visual state when focus leaves it; any other control
				// is turned off.
				if (!stateBtn)
				{
					SetUIControlState(currentNav.owner, false);
				}
				
				currentNav = nextNav;

				UIStateToggleBtn nextStateBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
				// Moving from one toggle to another selects the new toggle at once; moving onto a
				// normal control highlights it instead.
				if (nextStateBtn)
				{
					if (stateBtn)
					{
						OnItemSelect(ref evt);
					}
				}
				else
				{
					SetUIControlState(currentNav.owner, true);
				}
			}
			else
				print("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
		}
	}
    #endregion
}
