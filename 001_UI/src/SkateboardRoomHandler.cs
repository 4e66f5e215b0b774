using System;
using FenmeRen;
using DorbeBex;
using UnityEngine;

/// <summary>
/// Runs a three-tab selection screen for board, trucks and wheels. Each tab cycles through numbered
/// items shown as child objects. The screen takes input from on-screen button callbacks, horizontal
/// touch swipes and controller navigation. Every button callback and navigation callback is a
/// method name held as a string and dispatched by name, so renaming a private method here silently
/// breaks the control that names it.
/// </summary>
public class SkateboardRoomHandler : UIController
{
	/// <summary>
	/// Selects which item list the arrows and swipes act on. SyncStateButtons and the slide-in
	/// methods write it, and OnBuyPts saves it to PlayerPrefs so Start can reopen the same tab.
	/// </summary>
	private SkateShopState currentState;

	/// <summary>
	/// Holds design-unit values that Start scales once by the width and height ratios. Update only
	/// accepts a swipe whose touch ends inside this rectangle.
	/// </summary>
	private Rect swipeArea = new Rect(69f, 78f, 357f, 341f);

	/// <summary>
	/// A single flag shared by all three tabs. Each Sync* call overwrites it for the item just
	/// shown, so it always describes the visible item of the current tab. IsLocked() gates
	/// Continue, Buy and tab switches with it.
	/// </summary>
	private bool isLocked;

	/// <summary>
	/// PlayerPrefs key whose stored int is cast to SkateShopState in Start and then reset to 0.
	/// </summary>
	private string SKATEBOARD_ROOM_STATE = "SKATEBOARD_ROOM_STATE";

	private GameObject profileGO;

	private GameObject buttonsGO;

	private GameObject boardGO;

	private GameObject trucksGO;

	private GameObject wheelsGO;

	private PlayerProfile currentProfile;

	private GameObject lockPadGO;

	private GameObject titleGO;

	private SpriteText titleText;

	private UIStateToggleBtn titleBTN;

	private SpriteText expText;

	private GameObject backBTN;

	/// <summary>
	/// This and the other *defaultPos fields are filled by SetDefaultPos after the Config* lookups.
	/// Slide-in tweens return each object to these positions.
	/// </summary>
	private Vector3 backBTNdefaultPos = default(Vector3);

	private GameObject continueBTN;

	private Vector3 continueBTNdefaultPos = default(Vector3);

	private Vector3 titleGOdefaultPos = default(Vector3);

	private UIStateToggleBtn boardBTN;

	private UIStateToggleBtn trucksBTN;

	private UIStateToggleBtn wheelsBTN;

	private RRUIButton buyPtsBTN;

	/// <summary>
	/// _boardGo, _truckGo and _wheelGo are the tab button objects. They serve as navigation
	/// anchors, and OnGamePadClose compares them against m_selectedTab.
	/// </summary>
	private GameObject _boardGo;

	private GameObject _truckGo;

	private GameObject _wheelGo;

	/// <summary>
	/// These are the BTN_UNLOCK children of the three sections. They are the same objects as
	/// bUnlockGO, tUnlockGO and wUnlockGO when FindChildByName returns the same child.
	/// </summary>
	private GameObject _boardUnolock;

	private GameObject _truckUnolock;

	private GameObject _wheelUnolock;

	private GameObject _truckPlus;

	private GameObject _truckMin;

	private Vector3 wheelsProductGOdefaultPos = default(Vector3);

	private Vector3 wheelsUICompoGOdefaultPos = default(Vector3);

	private Vector3 trucksProductGOdefaultPos = default(Vector3);

	private Vector3 trucksUICompoGOdefaultPos = default(Vector3);

	private Vector3 boardProductGOdefaultPos = default(Vector3);

	private Vector3 boardUICompoGOdefaultPos = default(Vector3);

	private GameObject bUnlockGO;

	private GameObject bOwnedGO;

	private SpriteText boardTitle;

	private GameObject boardProductGO;

	private GameObject boardUICompoGO;

	private GameObject boardDescGO;

	private GameObject tUnlockGO;

	private GameObject tOwnedGO;

	private SpriteText trucksTitle;

	private SpriteText tightValue;

	private GameObject trucksProductGO;

	private GameObject trucksUICompoGO;

	private GameObject trucksDescGO;

	private GameObject trucksTightNessGO;

	private GameObject wUnlockGO;

	private GameObject wOwnedGO;

	private SpriteText wheelsTitle;

	private GameObject wheelsProductGO;

	private GameObject wheelsUICompoGO;

	private GameObject wheelsDescGO;

	/// <summary>
	/// Vector3.zero means no touch is being tracked yet. Update resets it to zero whenever no
	/// finger is down.
	/// </summary>
	private Vector3 m_touchStart = Vector3.zero;

	/// <summary>
	/// boardIndex, truckIndex and wheelIndex wrap modulo 13, 5 and 12. The child objects they show
	/// are named by index + 1, from "1" up to the count.
	/// </summary>
	private int boardIndex;

	private int truckIndex;

	private int wheelIndex;

	/// <summary>
	/// The off-screen local coordinate that slides start from and end at, with the title using
	/// double this offset. For example, slide-in puts backBTN at local x = -20 and tweens it to its
	/// saved x.
	/// </summary>
	private float xOffSet = 20f;

	/// <summary>
	/// Duration of every tween. It is also the delay before the next tab slides in and before input
	/// unlocks.
	/// </summary>
	private float simulationTime = 0.5f;

	/// <summary>
	/// The tab last chosen by OnBoard, OnTrucks or OnWheels. OnGamePadClose keeps the toggle ON
	/// only when navigation sits on this tab.
	/// </summary>
	private GameObject m_selectedTab;

	/// <summary>
	/// Saved in OnPopupOpen so OnPopupDone can return controller focus to the same control.
	/// </summary>
	private UIButtonNavigation m_lastNav;

	/// <summary>
	/// Counts SyncBoard calls, starting at 1. The voice-over plays when the count is a multiple of
	/// CONST.SKATE_BOARD_VO_COUNT; with a constant of 3, it plays on the third, sixth and later
	/// calls. The initial sync in BoardSelectionSlideIn counts too.
	/// </summary>
	private int boardChangeCount = 1;

	protected override bool UIHandlesRichRewards
	{
		get { return true; }
	}

	public override void Awake()
	{
		// Assigned before base.Awake runs, so the value is already in place during that call.
		prefabName = "SKATE_MOD_";
		base.Awake();
	}

	public override void Start()
	{
		// Every lookup below searches under prefabGO, so base.Start comes first. The section
		// objects are found before ConfigButtons, because that method looks up BTN_UNLOCK and the
		// plus and minus buttons inside them. SetDefaultPos must follow the Config* calls, which
		// find the product and UI objects it reads. The slide-in must follow SetDefaultPos,
		// because it tweens toward those saved positions.
		base.Start();
		currentProfile = PlayerProfileManager.GetCurrentProfile();
		profileGO = Utils.FindChildByName(prefabGO, "PROFILE_INFO");
		buttonsGO = Utils.FindChildByName(prefabGO, "BUTTONS");
		boardGO = Utils.FindChildByName(prefabGO, "UPGRADE_BOARD");
		trucksGO = Utils.FindChildByName(prefabGO, "UPGRADE_TRUCKS");
		wheelsGO = Utils.FindChildByName(prefabGO, "UPGRADE_WHEELS");
		ConfigCommon();
		ConfigProfile();
		ConfigButtons();
		ConfigBaord();
		ConfigTrucks();
		ConfigWheels();
		SetDefaultPos();
		// Scaled only here, and Start runs once, so the rectangle is not scaled twice.
		swipeArea.x *= CONST.WIDTH_RATIO;
		swipeArea.y *= CONST.HEIGHT_RATIO;
		swipeArea.width *= CONST.WIDTH_RATIO;
		swipeArea.height *= CONST.HEIGHT_RATIO;
		// GetInt returns 0 when the key is missing. Only BoardSelection and TrucksSelection are
		// tested by name, and any other stored value opens the wheels tab.
		SkateShopState skateShopState = (SkateShopState)PlayerPrefs.GetInt(SKATEBOARD_ROOM_STATE);
		if (skateShopState == SkateShopState.BoardSelection)
		{
			BoardSelectionSlideIn();
		}
		else if (skateShopState == SkateShopState.TrucksSelection)
		{
			TruckSelectionSlideIn();
		}
		else
		{
			WheelSelectionSlideIn();
		}
		// Reset right after reading, so a saved tab is restored only on the visit that follows
		// OnBuyPts. What 0 opens next time depends on which SkateShopState has that value.
		PlayerPrefs.SetInt(SKATEBOARD_ROOM_STATE, 0);
		// The banner is requested only when the mediation controller reports it is implemented.
		if (DorbeBexs.GetInstance().MediationController.IsImplemented())
		{
			DorbeBexs.GetInstance().MediationController.ShowBannerAd();
		}
		// Queues the pending-reward check and starts the popup queue. OnQueueComplete runs once
		// the queue empties.
		m_popupQueue.Enqueue(CheckPendingReward);
		NextPopup();
	}

	protected override void OnQueueComplete()
	{
		// Controller focus is placed only when a controller is active, so touch-only play gets no
		// highlighted control.
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}

	protected override void OnEnableImpl()
	{
		// Each handler bound here is unbound in OnDisableImpl with the same delegate. This pairing
		// keeps enable and disable cycles from stacking duplicate handlers.
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindCancelEvent(OnControllerBack);
		RRInput.Instance.BindDeviceBackEvent(OnControllerBack);
		PopUpController.onPopupOpen += OnPopupOpen;
		PopUpController.onPopupDone += OnPopupDone;
	}

	protected override void OnDisableImpl()
	{
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindCancelEvent(OnControllerBack);
		RRInput.Instance.UnbindDeviceBackEvent(OnControllerBack);
		PopUpController.onPopupOpen -= OnPopupOpen;
		PopUpController.onPopupDone -= OnPopupDone;
	}

	private void ConfigCommon()
	{
		lockPadGO = Utils.FindChildByName(prefabGO, "LOCK_PAD");
		titleGO = Utils.FindChildByName(prefabGO, "TITLES");
		titleBTN = titleGO.GetComponent<UIStateToggleBtn>();
		// The title toggle takes no input on TV builds or when the app type is not Paid.
		if (isTV || CONST.AppTypeLite != AppType.Paid)
		{
			titleBTN.controlIsEnabled = false;
		}
		// On non-TV builds with mediation implemented, the title toggle gets a Hide(true) message.
		// DontRequireReceiver avoids an error if no component handles it.
		if (DorbeBexs.GetInstance().MediationController.IsImplemented() && !isTV)
		{
			titleBTN.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected override void ConfigProfile()
	{
		GameObject gameObject = null;
		SpriteText spriteText = null;
		gameObject = Utils.FindChildByName(profileGO, "NAME");
		spriteText = gameObject.GetComponent<SpriteText>();
		// Filled once at start. expText is kept as a field so its reference stays available after
		// this method.
		spriteText.Text = "NAME: " + currentProfile.Name;
		gameObject = Utils.FindChildByName(profileGO, "PTS");
		expText = gameObject.GetComponent<SpriteText>();
		expText.Text = currentProfile.ExpPoint.ToString() + " EXP";
	}

	private void ConfigButtons()
	{
		GameObject gameObject = null;
		RRUIButton button = null;
		gameObject = Utils.FindChildByName(buttonsGO, "BTN_BACK");
		backBTN = gameObject;
		button = gameObject.GetComponent<RRUIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnBack";
		gameObject = Utils.FindChildByName(buttonsGO, "BTN_CONTINUE");
		continueBTN = gameObject;
		button = gameObject.GetComponent<RRUIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnContinue";
		gameObject = Utils.FindChildByName(buttonsGO, "BTN_FREE_EXP");
		GameObject freeExpGO = gameObject;
		UIButton expButton = gameObject.GetComponent<UIButton>();
		expButton.scriptWithMethodToInvoke = this;
		expButton.methodToInvoke = "OnGetExp";
		// The free-EXP button is active only when all three conditions hold. && short-circuits, so
		// IsImplemented is never called on a null controller.
		gameObject.SetActive(DorbeBexs.GetInstance().MediationController != null && DorbeBexs.GetInstance().MediationController.IsImplemented() && FenmeRenController.INSTANCE.HasRewardSupport());
		gameObject = (_boardGo = Utils.FindChildByName(buttonsGO, "BOARD_BTN"));
		boardBTN = gameObject.GetComponent<UIStateToggleBtn>();
		boardBTN.scriptWithMethodToInvoke = this;
		boardBTN.methodToInvoke = "OnBoard";
		gameObject = (_truckGo = Utils.FindChildByName(buttonsGO, "TRUCKS_BTN"));
		trucksBTN = gameObject.GetComponent<UIStateToggleBtn>();
		trucksBTN.scriptWithMethodToInvoke = this;
		trucksBTN.methodToInvoke = "OnTrucks";
		gameObject = (_wheelGo = Utils.FindChildByName(buttonsGO, "WHEELS_BTN"));
		wheelsBTN = gameObject.GetComponent<UIStateToggleBtn>();
		wheelsBTN.scriptWithMethodToInvoke = this;
		wheelsBTN.methodToInvoke = "OnWheels";
		// Applies only when the resolution text is "827" and FenmeRenController.IsVaild() is true.
		// In that case the trucks tab moves 0.05 back on z, and the three tabs are passed to
		// ApplyGameObjectSpacing in wheel, truck, board order.
		if (CONST.GetResolutionText() == "827" && FenmeRenController.IsVaild())
		{
			_truckGo.transform.position -= new Vector3(0f, 0f, 0.05f);
			ApplyGameObjectSpacing(new GameObject[] { _wheelGo, _truckGo, _boardGo });
		}
		gameObject = Utils.FindChildByName(buttonsGO, "BTN_LEFT_ARROW");
		GameObject leftArrowGO = gameObject;
		button = gameObject.GetComponent<RRUIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnLeftArrow";
		gameObject = Utils.FindChildByName(buttonsGO, "BTN_RIGHT_ARROW");
		GameObject rightArrowGO = gameObject;
		button = gameObject.GetComponent<RRUIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnRightArrow";
		gameObject = Utils.FindChildByName(buttonsGO, "BTN_BUY_PTS");
		GameObject buyPtsGO = gameObject;
		buyPtsBTN = gameObject.GetComponent<RRUIButton>();
		buyPtsBTN.scriptWithMethodToInvoke = this;
		buyPtsBTN.methodToInvoke = "OnBuyPts";
		_boardUnolock = Utils.FindChildByName(boardGO, "BTN_UNLOCK");
		_truckUnolock = Utils.FindChildByName(trucksGO, "BTN_UNLOCK");
		_wheelUnolock = Utils.FindChildByName(wheelsGO, "BTN_UNLOCK");
		_truckMin = Utils.FindChildByName(trucksGO, "BTN_MINUS");
		_truckPlus = Utils.FindChildByName(trucksGO, "BTN_PLUS");
		// Each AddNavButton call passes a control, four lists of neighbour objects, the callback
		// name that OnItemSelect later dispatches with SendMessage, and two NavigationAction
		// values. Several lists hold alternatives, such as all three unlock buttons plus _boardGo,
		// because which of them are visible changes with the current tab and lock state.
		AddNavButton(continueBTN, new GameObject[] { freeExpGO, backBTN }, null, new GameObject[] { _truckPlus, _boardUnolock, _truckUnolock, _wheelUnolock, _boardGo }, null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(freeExpGO, new GameObject[] { buyPtsGO, backBTN }, new GameObject[] { _truckMin, continueBTN }, new GameObject[] { rightArrowGO, _boardUnolock, _truckUnolock, _wheelUnolock, _boardGo }, new GameObject[] { continueBTN }, "OnGetExp", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		// The tab callbacks "OnBoard", "OnTrucks" and "OnWheels" must stay exactly as written,
		// because IsTopTab recognises tabs by these strings.
		AddNavButton(_boardGo, null, new GameObject[] { _truckGo }, null, new GameObject[] { rightArrowGO }, "OnBoard", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(_truckGo, new GameObject[] { _boardGo }, new GameObject[] { _wheelGo }, null, new GameObject[] { rightArrowGO }, "OnTrucks", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(_wheelGo, new GameObject[] { _truckGo }, null, null, new GameObject[] { rightArrowGO }, "OnWheels", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(_truckPlus, new GameObject[] { _truckMin }, new GameObject[] { continueBTN }, new GameObject[] { _truckUnolock, _truckGo }, new GameObject[] { continueBTN }, "OnNextTightness", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(_truckMin, new GameObject[] { freeExpGO, buyPtsGO }, new GameObject[] { _truckPlus }, new GameObject[] { _truckUnolock, rightArrowGO, _truckGo }, new GameObject[] { continueBTN }, "OnPrevTightness", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(backBTN, null, new GameObject[] { freeExpGO, continueBTN }, new GameObject[] { buyPtsGO, leftArrowGO }, null, "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(buyPtsGO, null, new GameObject[] { freeExpGO, _truckMin, continueBTN }, new GameObject[] { leftArrowGO }, new GameObject[] { backBTN }, "OnBuyPts", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(leftArrowGO, null, new GameObject[] { rightArrowGO }, null, new GameObject[] { buyPtsGO, backBTN }, "OnLeftArrow", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(rightArrowGO, new GameObject[] { leftArrowGO }, new GameObject[] { _boardUnolock, _truckUnolock, _wheelUnolock, _truckMin, continueBTN }, new GameObject[] { _boardGo }, new GameObject[] { freeExpGO, _truckMin, continueBTN }, "OnRightArrow", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(_boardUnolock, new GameObject[] { rightArrowGO }, null, new GameObject[] { _boardGo }, new GameObject[] { continueBTN }, "OnUnlockBaord", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(_truckUnolock, new GameObject[] { rightArrowGO }, null, new GameObject[] { _truckGo }, new GameObject[] { _truckPlus, continueBTN }, "OnUnlockTrucks", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(_wheelUnolock, new GameObject[] { rightArrowGO }, null, new GameObject[] { _wheelGo }, new GameObject[] { continueBTN }, "OnUnlockWheels", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
	}

	/// <summary>
	/// Not a pure check. When the shown item is locked, it also plays the locked sound and opens
	/// the lock info popup before returning true.
	/// </summary>
	private bool IsLocked()
	{
		if (isLocked)
		{
			PlaySoundById(UISound.LOCKED_SOUND);
			PopUpController.GetInstance().ShowSmallInfoPopup(EN_LANG.LOCKED_INFO, EN_LANG.LOCK_TEXT, this, null);
			return true;
		}
		return false;
	}

	private void OnBuyPts()
	{
		if (IsLocked())
		{
			return;
		}
		PlaySoundById(UISound.CLICK_SOUND);
		// Saves the current tab so Start reopens it when this scene loads again.
		PlayerPrefs.SetInt(SKATEBOARD_ROOM_STATE, (int)currentState);
		StartCoroutine(LoadLevelByName(CONST.SKATE_SHOP));
	}

	private void OnBack()
	{
		// While a popup is open, back closes the popup instead of leaving the screen.
		if (PopUpController.GetInstance().IsPopupActive())
		{
			PopUpController.GetInstance().OnDone();
		}
		else if (!PopUpController.GetInstance().IsPopupActive())
		{
			PlaySoundById(UISound.BACK_SOUND);
			StartCoroutine(LoadLevelByName(CONST.CHARA_MOD));
		}
		else
		{
			PlaySoundById(UISound.LOCKED_SOUND);
		}
	}


    /// <summary>
    /// Leaving is refused while the item shown on the current tab is locked, because isLocked
    /// tracks that item.
    /// </summary>
    private void OnContinue()
	{
		if (!IsLocked())
		{
			SkatingVoiceOverHandler.Instance.PlayBoardConfirmSFX();
			PlaySoundById(UISound.CONTINUE_SOUND);
			if (CONST.GAME_MODE == GameMode.MultiPlayer)
			{
				StartCoroutine(LoadLevelByName(CONST.MULTI_PLAYER));
			}
			else
			{
				StartCoroutine(LoadLevelByName(CONST.LEVEL_SELECTION));
			}
		}
	}

	/// <summary>
	/// When the shown item is locked, no slide happens, and SyncStateButtons(currentState) puts the
	/// tab toggles back on the current tab. Choosing the tab that is already active skips the slide
	/// and only re-syncs the toggles.
	/// </summary>
	private void OnBoard()
	{
		if (!IsLocked())
		{
			m_selectedTab = _boardGo;
			if (currentState == SkateShopState.TrucksSelection)
			{
				PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
				TruckSelectionSlideOut(SkateShopState.BoardSelection);
			}
			else if (currentState == SkateShopState.WheelsSelection)
			{
				PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
				WheelSelectionSlideOut(SkateShopState.BoardSelection);
			}
			// SyncStateButtons writes currentState right away, while the new section only slides
			// in after simulationTime. Input is locked by the slide-out during that gap.
			SyncStateButtons(SkateShopState.BoardSelection);
		}
		else
		{
			SyncStateButtons(currentState);
		}
	}

	private void OnTrucks()
	{
		if (!IsLocked())
		{
			m_selectedTab = _truckGo;
			if (currentState == SkateShopState.BoardSelection)
			{
				PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
				BoardSelectionSlideOut(SkateShopState.TrucksSelection);
			}
			else if (currentState == SkateShopState.WheelsSelection)
			{
				PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
				WheelSelectionSlideOut(SkateShopState.TrucksSelection);
			}
			SyncStateButtons(SkateShopState.TrucksSelection);
		}
		else
		{
			SyncStateButtons(currentState);
		}
	}

	private void OnWheels()
	{
		if (!IsLocked())
		{
			m_selectedTab = _wheelGo;
			if (currentState == SkateShopState.BoardSelection)
			{
				PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
				BoardSelectionSlideOut(SkateShopState.WheelsSelection);
			}
			else if (currentState == SkateShopState.TrucksSelection)
			{
				PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
				TruckSelectionSlideOut(SkateShopState.WheelsSelection);
			}
			SyncStateButtons(SkateShopState.WheelsSelection);
		}
		else
		{
			SyncStateButtons(currentState);
		}
	}

	/// <summary>
	/// The arrows do not check the lock, so locked items can still be browsed.
	/// </summary>
	private void OnLeftArrow()
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		if (currentState == SkateShopState.BoardSelection)
		{
			PrevBoard();
		}
		else if (currentState == SkateShopState.TrucksSelection)
		{
			PrevTruck();
		}
		else if (currentState == SkateShopState.WheelsSelection)
		{
			PrevWheel();
		}
	}

	private void OnRightArrow()
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		if (currentState == SkateShopState.BoardSelection)
		{
			NextBoard();
		}
		else if (currentState == SkateShopState.TrucksSelection)
		{
			NextTruck();
		}
		else if (currentState == SkateShopState.WheelsSelection)
		{
			NextWheel();
		}
	}


    private void SetDefaultPos()
	{
		backBTNdefaultPos = backBTN.transform.localPosition;
		continueBTNdefaultPos = continueBTN.transform.localPosition;
		if ((bool)titleGO)
		{
			titleGOdefaultPos = titleGO.transform.localPosition;
		}
		wheelsProductGOdefaultPos = wheelsProductGO.transform.localPosition;
		wheelsUICompoGOdefaultPos = wheelsUICompoGO.transform.localPosition;
		trucksProductGOdefaultPos = trucksProductGO.transform.localPosition;
		trucksUICompoGOdefaultPos = trucksUICompoGO.transform.localPosition;
		boardProductGOdefaultPos = boardProductGO.transform.localPosition;
		boardUICompoGOdefaultPos = boardUICompoGO.transform.localPosition;
	}

	/// <summary>
	/// Detects horizontal swipes from the first touch only. The start position is recorded while
	/// m_touchStart is zero, and the horizontal distance is measured when that touch ends.
	/// </summary>
	public override void Update()
	{
		if (Input.touchCount <= 0)
		{
			m_touchStart = Vector3.zero;
			return;
		}
		Touch touch = Input.touches[0];
		if (m_touchStart == Vector3.zero)
		{
			m_touchStart = touch.position;
		}
		else if (touch.phase == TouchPhase.Ended)
		{
			float touchEnd = touch.position.x - m_touchStart.x;
			// The swipe must move more than 100 pixels horizontally and end inside swipeArea, with
			// no popup open. Only the end point is tested against the area.
			if (swipeArea.Contains(touch.position) && Mathf.Abs(touchEnd) > 100 && !PopUpController.GetInstance().IsPopupActive())
			{
				// A rightward swipe shows the previous item. For example, a start x of 300 and an
				// end x of 150 give -150, which sends OnRightArrow and shows the next item.
				if (touchEnd > 0f)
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

	private void ConfigBaord()
	{
		bOwnedGO = Utils.FindChildByName(boardGO, "OWNED");
		bUnlockGO = Utils.FindChildByName(boardGO, "BTN_UNLOCK");
		RRUIButton button = bUnlockGO.GetComponent<RRUIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnUnlockBaord";
		// Hidden until SyncBoard finds the shown board locked.
		bUnlockGO.SetActive(false);
		boardTitle = Utils.FindChildByName(boardGO, "TITLE_TEXT").GetComponent<SpriteText>();
		boardProductGO = Utils.FindChildByName(boardGO, "PRODUCT_LIST");
		boardUICompoGO = Utils.FindChildByName(boardGO, "UI_COMPO");
		boardDescGO = Utils.FindChildByName(boardUICompoGO, "DESC_LIST");
	}

	private void OnUnlockBaord()
	{
		PlaySoundById(UISound.CLICK_SOUND);
		// Indexed by boardIndex, so BOARD_HOWTO needs an entry for each of the 13 boards. The
		// truck and wheel variants below need 5 and 12 entries.
		PopUpController.GetInstance().ShowLargeInfoPopup(EN_LANG.BOARD_HOWTO[boardIndex], EN_LANG.TIPS_TITLE, this, null);
	}

	private void ConfigTrucks()
	{
		GameObject gameObject = null;
		RRUIButton button = null;
		tOwnedGO = Utils.FindChildByName(trucksGO, "OWNED");
		tUnlockGO = Utils.FindChildByName(trucksGO, "BTN_UNLOCK");
		button = tUnlockGO.GetComponent<RRUIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnUnlockTrucks";
		tUnlockGO.SetActive(false);
		trucksTitle = Utils.FindChildByName(trucksGO, "TITLE_TEXT").GetComponent<SpriteText>();
		trucksProductGO = Utils.FindChildByName(trucksGO, "PRODUCT_LIST");
		trucksUICompoGO = Utils.FindChildByName(trucksGO, "UI_COMPO");
		trucksDescGO = Utils.FindChildByName(trucksUICompoGO, "DESC_LIST");
		trucksTightNessGO = Utils.FindChildByName(trucksUICompoGO, "TIGHTNESS");
		gameObject = Utils.FindChildByName(trucksUICompoGO, "BTN_MINUS");
		button = gameObject.GetComponent<RRUIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnPrevTightness";
		gameObject = Utils.FindChildByName(trucksUICompoGO, "BTN_PLUS");
		button = gameObject.GetComponent<RRUIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnNextTightness";
		// Tapping the tightness display advances the level, just like the plus button.
		UIStateToggleBtn tightnessToggle = trucksTightNessGO.GetComponent<UIStateToggleBtn>();
		tightnessToggle.scriptWithMethodToInvoke = this;
		tightnessToggle.methodToInvoke = "OnNextTightness";
	}

	private void OnUnlockTrucks()
	{
		PlaySoundById(UISound.CLICK_SOUND);
		PopUpController.GetInstance().ShowLargeInfoPopup(EN_LANG.TRUCK_HOWTO[truckIndex], EN_LANG.TIPS_TITLE, this, null);
	}

	private void OnPrevTightness()
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		// The default level is 2 when nothing is saved. Adding 4 and taking mod 5 steps back one
		// without going negative, so 0 becomes 4 and 2 becomes 1.
		int trucksType = PlayerPrefs.GetInt(CONST.KEY_TRUCKS_TYPE, 2);
		trucksType += 5 - 1;
		trucksType %= 5;
		SetTrucks((TruckLevel)trucksType);
	}

	private void OnNextTightness()
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		// Steps forward and wraps, so 4 becomes 0.
		int trucksType = PlayerPrefs.GetInt(CONST.KEY_TRUCKS_TYPE, 2);
		trucksType++;
		trucksType %= 5;
		SetTrucks((TruckLevel)trucksType);
	}

	/// <summary>
	/// The toggle state is set by the enum name from ToString, so the toggle's state names must
	/// match the TruckLevel members. The level is also saved to PlayerPrefs at the same time.
	/// </summary>
	private void SetTrucks(TruckLevel level)
	{
		UIStateToggleBtn component = trucksTightNessGO.GetComponent<UIStateToggleBtn>();
		component.SetToggleState(level.ToString());
		PlayerPrefs.SetInt(CONST.KEY_TRUCKS_TYPE, (int)level);
	}

	private void ConfigWheels()
	{
		wOwnedGO = Utils.FindChildByName(wheelsGO, "OWNED");
		wUnlockGO = Utils.FindChildByName(wheelsGO, "BTN_UNLOCK");
		RRUIButton button = wUnlockGO.GetComponent<RRUIButton>();
		button.scriptWithMethodToInvoke = this;
		button.methodToInvoke = "OnUnlockWheels";
		wUnlockGO.SetActive(false);
		wheelsTitle = Utils.FindChildByName(wheelsGO, "TITLE_TEXT").GetComponent<SpriteText>();
		wheelsProductGO = Utils.FindChildByName(wheelsGO, "PRODUCT_LIST");
		wheelsUICompoGO = Utils.FindChildByName(wheelsGO, "UI_COMPO");
		wheelsDescGO = Utils.FindChildByName(wheelsUICompoGO, "DESC_LIST");
	}

	private void OnUnlockWheels()
	{
		PlaySoundById(UISound.CLICK_SOUND);
		PopUpController.GetInstance().ShowLargeInfoPopup(EN_LANG.WHEEL_HOWTO[wheelIndex], EN_LANG.TIPS_TITLE, this, null);
	}

	/// <summary>
	/// LockInput and UnLockInput are also reached by name through Invoke and CancelInvoke.
	/// </summary>
	private void LockInput()
	{
		UIManager.instance.LockInput();
	}

	private void UnLockInput()
	{
		UIManager.instance.UnlockInput(false);
	}

	/// <summary>
	/// Shows only the board section and turns its tab ON. It reloads boardIndex from the profile,
	/// so it opens on the last unlocked board. It places the back button, title, product list, UI
	/// block and continue button at their offset positions and tweens them home. Input unlocks
	/// after simulationTime.
	/// </summary>
	private void BoardSelectionSlideIn()
	{
		boardGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		trucksGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		wheelsGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		SyncStateButtons(SkateShopState.BoardSelection);
		if (titleBTN)
		{
			titleBTN.SetToggleState("BOARD");
		}
		boardIndex = currentProfile.BoardIndex;
		// 0f - xOffSet puts the button at local x = -20. The tween returns it to the saved x over
		// 0.5 s.
		backBTN.transform.localPosition = new Vector3(0f - xOffSet, backBTN.transform.localPosition.y, backBTN.transform.localPosition.z);
		iTween.MoveTo(backBTN, iTween.Hash("x", backBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		if ((bool)titleGO)
		{
			titleGO.transform.localPosition = new Vector3(0f - xOffSet * 2f, titleGO.transform.localPosition.y, titleGO.transform.localPosition.z);
			iTween.MoveTo(titleGO, iTween.Hash("x", titleGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		}
		// The product list starts at local y = 20 and springs down to its saved y. The other
		// objects move on x.
		boardProductGO.transform.localPosition = new Vector3(boardProductGO.transform.localPosition.x, xOffSet, boardProductGO.transform.localPosition.z);
		iTween.MoveTo(boardProductGO, iTween.Hash("y", boardProductGOdefaultPos.y, "islocal", true, "time", simulationTime, "easeType", "spring"));
		boardUICompoGO.transform.localPosition = new Vector3(xOffSet, boardUICompoGO.transform.localPosition.y, boardUICompoGO.transform.localPosition.z);
		iTween.MoveTo(boardUICompoGO, iTween.Hash("x", boardUICompoGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		continueBTN.transform.localPosition = new Vector3(xOffSet, continueBTN.transform.localPosition.y, continueBTN.transform.localPosition.z);
		iTween.MoveTo(continueBTN, iTween.Hash("x", continueBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		// Set before SyncBoard, so later arrows and swipes act on the board list.
		currentState = SkateShopState.BoardSelection;
		SyncBoard();
		Invoke("UnLockInput", simulationTime);
    }

	/// <summary>
	/// Tweens the board section out and schedules the requested tab's slide-in after
	/// simulationTime. It cancels any pending UnLockInput from an earlier slide-in, so input cannot
	/// unlock mid-transition, and then locks input. The next slide-in schedules the unlock again,
	/// so input returns about 1.0 s after the click: 0.5 s out plus 0.5 s in.
	/// </summary>
	private void BoardSelectionSlideOut(SkateShopState nextState)
	{
		if (nextState == SkateShopState.TrucksSelection)
		{
			Invoke("TruckSelectionSlideIn", simulationTime);
		}
		else if (nextState == SkateShopState.WheelsSelection)
		{
			Invoke("WheelSelectionSlideIn", simulationTime);
		}
		SyncStateButtons(currentState);
		iTween.MoveTo(backBTN, iTween.Hash("x", 0f - xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
		iTween.MoveTo(titleGO, iTween.Hash("x", 0f - xOffSet * 2f, "islocal", true, "time", simulationTime, "easeType", "linear"));
		iTween.MoveTo(boardProductGO, iTween.Hash("y", xOffSet, "islocal", true, "time", simulationTime, "easeType", "spring"));
		iTween.MoveTo(boardUICompoGO, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
		iTween.MoveTo(continueBTN, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
		CancelInvoke("UnLockInput");
		LockInput();
	}

	private void TruckSelectionSlideIn()
	{
		boardGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		trucksGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		wheelsGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		SyncStateButtons(SkateShopState.TrucksSelection);
		if (titleBTN != null)
		{
			titleBTN.SetToggleState("TRUCKS");
		}
		// Reloaded from the profile, which holds the last unlocked truck.
		truckIndex = currentProfile.TruckIndex;
		backBTN.transform.localPosition = new Vector3(0f - xOffSet, backBTN.transform.localPosition.y, backBTN.transform.localPosition.z);
		iTween.MoveTo(backBTN, iTween.Hash("x", backBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		titleGO.transform.localPosition = new Vector3(0f - xOffSet * 2f, titleGO.transform.localPosition.y, titleGO.transform.localPosition.z);
		iTween.MoveTo(titleGO, iTween.Hash("x", titleGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		trucksProductGO.transform.localPosition = new Vector3(trucksProductGO.transform.localPosition.x, xOffSet, trucksProductGO.transform.localPosition.z);
		iTween.MoveTo(trucksProductGO, iTween.Hash("y", trucksProductGOdefaultPos.y, "islocal", true, "time", simulationTime, "easeType", "spring"));
		trucksUICompoGO.transform.localPosition = new Vector3(xOffSet, trucksUICompoGO.transform.localPosition.y, trucksUICompoGO.transform.localPosition.z);
		iTween.MoveTo(trucksUICompoGO, iTween.Hash("x", trucksUICompoGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		continueBTN.transform.localPosition = new Vector3(xOffSet, continueBTN.transform.localPosition.y, continueBTN.transform.localPosition.z);
		iTween.MoveTo(continueBTN, iTween.Hash("x", continueBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		currentState = SkateShopState.TrucksSelection;
		SyncTruck();
		Invoke("UnLockInput", simulationTime);
    }

	private void TruckSelectionSlideOut(SkateShopState nextState)
	{
		if (nextState == SkateShopState.BoardSelection)
		{
			Invoke("BoardSelectionSlideIn", simulationTime);
		}
		else if (nextState == SkateShopState.WheelsSelection)
		{
			Invoke("WheelSelectionSlideIn", simulationTime);
		}
		SyncStateButtons(currentState);
		iTween.MoveTo(backBTN, iTween.Hash("x", 0f - xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
		iTween.MoveTo(titleGO, iTween.Hash("x", 0f - xOffSet * 2f, "islocal", true, "time", simulationTime, "easeType", "linear"));
		iTween.MoveTo(trucksProductGO, iTween.Hash("y", xOffSet, "islocal", true, "time", simulationTime, "easeType", "spring"));
		iTween.MoveTo(trucksUICompoGO, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
		iTween.MoveTo(continueBTN, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
		CancelInvoke("UnLockInput");
		LockInput();
	}

	private void WheelSelectionSlideIn()
	{
		boardGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		trucksGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		wheelsGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		SyncStateButtons(SkateShopState.WheelsSelection);
		if (titleBTN != null)
		{
			titleBTN.SetToggleState("WHEELS");
		}
		// Reloaded from the profile, which holds the last unlocked wheel.
		wheelIndex = currentProfile.WheelIndex;
		backBTN.transform.localPosition = new Vector3(0f - xOffSet, backBTN.transform.localPosition.y, backBTN.transform.localPosition.z);
		iTween.MoveTo(backBTN, iTween.Hash("x", backBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		if ((bool)titleGO)
		{
			titleGO.transform.localPosition = new Vector3(0f - xOffSet * 2f, titleGO.transform.localPosition.y, titleGO.transform.localPosition.z);
			iTween.MoveTo(titleGO, iTween.Hash("x", titleGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		}
		wheelsProductGO.transform.localPosition = new Vector3(wheelsProductGO.transform.localPosition.x, xOffSet, wheelsProductGO.transform.localPosition.z);
		iTween.MoveTo(wheelsProductGO, iTween.Hash("y", wheelsProductGOdefaultPos.y, "islocal", true, "time", simulationTime, "easeType", "spring"));
		wheelsUICompoGO.transform.localPosition = new Vector3(xOffSet, wheelsUICompoGO.transform.localPosition.y, wheelsUICompoGO.transform.localPosition.z);
		iTween.MoveTo(wheelsUICompoGO, iTween.Hash("x", wheelsUICompoGOdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		continueBTN.transform.localPosition = new Vector3(xOffSet, continueBTN.transform.localPosition.y, continueBTN.transform.localPosition.z);
		iTween.MoveTo(continueBTN, iTween.Hash("x", continueBTNdefaultPos.x, "islocal", true, "time", simulationTime, "easeType", "linear"));
		currentState = SkateShopState.WheelsSelection;
		SyncWheel();
		Invoke("UnLockInput", simulationTime);
    }

	private void WheelSelectionSlideOut(SkateShopState nextState)
	{
		if (nextState == SkateShopState.BoardSelection)
		{
			Invoke("BoardSelectionSlideIn", simulationTime);
		}
		else if (nextState == SkateShopState.TrucksSelection)
		{
			Invoke("TruckSelectionSlideIn", simulationTime);
		}
		SyncStateButtons(currentState);
		iTween.MoveTo(backBTN, iTween.Hash("x", 0f - xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
		iTween.MoveTo(titleGO, iTween.Hash("x", 0f - xOffSet * 2f, "islocal", true, "time", simulationTime, "easeType", "linear"));
		iTween.MoveTo(wheelsProductGO, iTween.Hash("y", xOffSet, "islocal", true, "time", simulationTime, "easeType", "spring"));
		iTween.MoveTo(wheelsUICompoGO, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
		iTween.MoveTo(continueBTN, iTween.Hash("x", xOffSet, "islocal", true, "time", simulationTime, "easeType", "linear"));
		CancelInvoke("UnLockInput");
		LockInput();
	}

	private void PrevBoard()
	{
		// Adding 12 and taking mod 13 steps back one without going negative, so 0 becomes 12. The
		// count 13 must match the children named "1" to "13" under PRODUCT_LIST and DESC_LIST.
		boardIndex += 13 - 1;
		boardIndex %= 13;
		SyncBoard();
	}

	private void NextBoard()
	{
		boardIndex++;
		// Wraps forward, so 12 becomes 0.
		boardIndex %= 13;
		SyncBoard();
	}

	private void PrevTruck()
	{
		// Uses the same wrap with 5 trucks, so 0 becomes 4.
		truckIndex += 5 - 1;
		truckIndex %= 5;
		SyncTruck();
	}

	private void NextTruck()
	{
		truckIndex++;
		truckIndex %= 5;
		SyncTruck();
    }

	private void PrevWheel()
	{
		// Uses the same wrap with 12 wheels, so 0 becomes 11.
		wheelIndex += 12 - 1;
		wheelIndex %= 12;
		SyncWheel();
	}

	private void NextWheel()
	{
		wheelIndex++;
		wheelIndex %= 12;
		SyncWheel();
	}

	/// <summary>
	/// Hides every child of the product and description lists, then shows the one named boardIndex
	/// + 1. For example, index 4 shows child "5". It sets isLocked for that board and shows either
	/// the owned marker or the unlock button. Only an unlocked board is written back to the
	/// profile, so browsing onto locked boards leaves the saved board unchanged.
	/// </summary>
	private void SyncBoard()
	{
		GameObject gameObject = null;
		boardProductGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		boardDescGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		// FindChildByName needs a child with this exact name. The index range and the child count
		// must agree.
		gameObject = Utils.FindChildByName(boardProductGO, (boardIndex + 1).ToString());
		gameObject.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		gameObject = Utils.FindChildByName(boardDescGO, (boardIndex + 1).ToString());
		gameObject.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		isLocked = currentProfile.IsBoardLocked(boardIndex);
		boardTitle.Text = PLAYER_CONST.GetBoardTitle(boardIndex).ToUpper();
		if (isLocked)
		{
			lockPadGO.gameObject.SetActive(true);
			bOwnedGO.gameObject.SetActive(false);
			bUnlockGO.gameObject.SetActive(true);
		}
		else
		{
			lockPadGO.gameObject.SetActive(false);
			bOwnedGO.gameObject.SetActive(true);
			bUnlockGO.gameObject.SetActive(false);
			currentProfile.BoardIndex = boardIndex;
		}
		// Uses the counter described at boardChangeCount. It is incremented after the check, so
		// the check uses the count before this call.
		if (boardChangeCount % CONST.SKATE_BOARD_VO_COUNT == 0)
		{
			SkatingVoiceOverHandler.Instance.PlayBoardSelectionSFX();
		}
		boardChangeCount++;
	}

	private void SyncTruck()
	{
		GameObject gameObject = null;
		trucksProductGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		trucksDescGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		gameObject = Utils.FindChildByName(trucksProductGO, (truckIndex + 1).ToString());
		gameObject.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		gameObject = Utils.FindChildByName(trucksDescGO, (truckIndex + 1).ToString());
		gameObject.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		isLocked = currentProfile.IsTruckLocked(truckIndex);
		trucksTitle.Text = PLAYER_CONST.GetTruckTitle(truckIndex).ToUpper();
		// Reapplies the saved tightness each time a truck is shown, keeping the toggle display in
		// step with PlayerPrefs.
		TruckLevel level = (TruckLevel)PlayerPrefs.GetInt(CONST.KEY_TRUCKS_TYPE, 2);
		SetTrucks(level);
		if (isLocked)
		{
			lockPadGO.SetActive(true);
			tOwnedGO.SetActive(false);
			tUnlockGO.SetActive(true);
		}
		else
		{
			lockPadGO.SetActive(false);
			tOwnedGO.SetActive(true);
			tUnlockGO.SetActive(false);
			currentProfile.TruckIndex = truckIndex;
		}
	}

	/// <summary>
	/// Follows the same hide-all, show-one, lock-check pattern as SyncBoard. Only an unlocked wheel
	/// is saved to the profile.
	/// </summary>
	private void SyncWheel()
	{
		GameObject gameObject = null;
		wheelsProductGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		wheelsDescGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		gameObject = Utils.FindChildByName(wheelsProductGO, (wheelIndex + 1).ToString());
		gameObject.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		gameObject = Utils.FindChildByName(wheelsDescGO, (wheelIndex + 1).ToString());
		gameObject.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		isLocked = currentProfile.IsWheelLocked(wheelIndex);
		wheelsTitle.Text = PLAYER_CONST.GetWheelTitle(wheelIndex).ToUpper();
		if (isLocked)
		{
			lockPadGO.SetActive(true);
			wOwnedGO.SetActive(false);
			wUnlockGO.SetActive(true);
		}
		else
		{
			lockPadGO.SetActive(false);
			wOwnedGO.SetActive(true);
			wUnlockGO.SetActive(false);
			currentProfile.WheelIndex = wheelIndex;
		}
	}

	private void OnControllerBack(ref eInputEvent evt)
	{
		// Acts only when the event is not already marked dirty.
		if (!evt.isDirty)
		{
			OnBack();
		}
	}

	/// <summary>
	/// Remembers the focused control and drops the highlight while a popup owns input.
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
			// Focus returns to the remembered control only if it still exists and is active in the
			// hierarchy. Otherwise FindNextNav picks another one.
			if (m_lastNav != null && m_lastNav.owner != null && m_lastNav.owner.activeInHierarchy)
			{
				SetNavBy(m_lastNav.owner);
			}
			else
			{
				FindNextNav();
			}
		}
	}

	protected override void OnGamePadOpen()
	{
		FindNextNav();
	}

	protected override void OnGamePadClose()
	{
		// Controls without a toggle go straight to the base handling. A toggle owner gets it only
		// when it is the selected tab, and its state is then forced back to ON. Any other toggle
		// is left untouched.
		if (CanUseCaurrentNav)
		{
			UIStateToggleBtn component = currentNav.owner.GetComponent<UIStateToggleBtn>();
			if (component == null)
			{
				base.OnGamePadClose();
			}
			else if (!(m_selectedTab == null) && !(currentNav.owner != m_selectedTab))
			{
				base.OnGamePadClose();
				component.SetToggleState("ON");
			}
		}
	}

	private void OnItemSelect(ref eInputEvent evt)
	{
		// Sends the focused control's callback name as a message, which runs the same method as
		// tapping that control.
		if (!evt.isDirty && CanUseCaurrentNav && CanBeActiveNav())
		{
			SendMessage(currentNav.CallBack);
		}
	}

	private bool IsTopTab(UIButtonNavigation aNewNav)
	{
		if (aNewNav == null)
		{
			return false;
		}
		// A tab is recognised only by these callback strings, which must match the names
		// registered in ConfigButtons.
		return aNewNav.CallBack == "OnBoard" || aNewNav.CallBack == "OnTrucks" || aNewNav.CallBack == "OnWheels";
	}

	/// <summary>
	/// Turns all three tab toggles OFF, then turns the matching one ON. A value outside the three
	/// cases leaves all of them OFF. It also writes currentState, making it one of the main places
	/// the state changes.
	/// </summary>
	private void SyncStateButtons(SkateShopState aCurrentState)
	{
		trucksBTN.SetToggleState("OFF");
		boardBTN.SetToggleState("OFF");
		wheelsBTN.SetToggleState("OFF");
		switch (aCurrentState)
		{
		case SkateShopState.BoardSelection:
			boardBTN.SetToggleState("ON");
			break;
		case SkateShopState.TrucksSelection:
			trucksBTN.SetToggleState("ON");
			break;
		case SkateShopState.WheelsSelection:
			wheelsBTN.SetToggleState("ON");
			break;
		default:
			break;
		}
		currentState = aCurrentState;
	}

	private void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
	{
		if (!CanUseCaurrentNav || !CanBeActiveNav())
		{
			return;
		}
		// The toggle on the control being left decides below whether moving onto a tab selects it.
		UIStateToggleBtn component = currentNav.owner.GetComponent<UIStateToggleBtn>();
		UIButtonNavigation navigationObject = GetNavigationObject(currentNav.owner, direction);
		// When a non-toggle control moves onto a tab, focus jumps to the tab matching currentState
		// rather than the listed neighbour. For example, moving from rightArrowGO to _boardGo
		// while trucks are shown focuses the trucks tab.
		if (IsTopTab(navigationObject) && !component)
		{
			SetUIControlState(currentNav.owner, false);
			if (currentState == SkateShopState.BoardSelection)
			{
				SetNavBy(boardBTN.gameObject);
			}
			else if (currentState == SkateShopState.TrucksSelection)
			{
				SetNavBy(trucksBTN.gameObject);
			}
			else
			{
				SetNavBy(wheelsBTN.gameObject);
			}
		}
		else if (navigationObject != null)
		{
			Debug.Log(navigationObject.owner.name);
			SetUIControlState(currentNav.owner, false);
			// Clears the highlight on the old control and re-syncs the tab toggles before focus
			// moves.
			SyncStateButtons(currentState);
			currentNav = navigationObject;
			UIStateToggleBtn component2 = currentNav.owner.GetComponent<UIStateToggleBtn>();
			if ((bool)component2)
			{
				// Moving between toggles onto a tab selects it at once. For example, moving from
				// the board tab to _truckGo sends "OnTrucks" through OnItemSelect, which switches
				// the section.
				if (IsTopTab(currentNav))
				{
					if ((bool)component)
					{
						OnItemSelect(ref evt);
					}
				}
				else
				{
					// A toggle that is not a tab is only highlighted, not selected.
					SetUIControlState(currentNav.owner, true);
				}
			}
			else
			{
				SetUIControlState(currentNav.owner, true);
			}
		}
		else
		{
			// Reached when there is no neighbour in that direction. Focus stays where it was.
			print("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
		}
	}
}
