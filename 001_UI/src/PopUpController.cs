/*
 * Keeps a single popup prefab with several panels (small and large info or confirm panels, EN
 * variants of both, a promo panel, an offer-wall panel, a one-line input panel and a login form)
 * and shows one panel at a time. Each Show method stores a target MonoBehaviour and callback
 * method names, switches the panels so only the chosen one is active, picks the button row through
 * ActiveButton, raises onPopupOpen, and picks a navigation target when a controller is active.
 * Button and back handlers hide the prefab, clear isActive, call the stored method by name with
 * SendMessage, then raise onPopupDone. Keyboard text entry runs in FixedUpdate: a flag opens a
 * TouchScreenKeyboard, and the finished text is filtered or stored depending on which form asked
 * for it. CreateInstance must run before ConfigAll, because ConfigAll looks up every panel and
 * widget by child name under prefabGO.
 */
using UnityEngine;

/// <summary>
/// Chooses which button pair ActiveButton shows. None shows no row buttons, so the popup is closed
/// by its close button, its background or back input, and back input maps to OnDone.
/// </summary>
public enum eActiveButton {None, SmallConfirm, NormalConfirm, YesNo}

public class PopUpController : UIController {
	
	public delegate void PopupEventHandler();
	/// <summary>
	/// Static, so a subscriber hears about every popup. It is raised after the target callback has
	/// run, in each handler that closes the whole prefab.
	/// </summary>
	public static event PopupEventHandler onPopupDone;
	/// <summary>
	/// Raised by each Show method after the panels and buttons are set, and before a navigation
	/// target is chosen.
	/// </summary>
	public static event PopupEventHandler onPopupOpen;
	
	/// <summary>
	/// Used only by MoveButtons. The field starts at None, so the first MoveUp or MoveDown request
	/// always moves the panels.
	/// </summary>
	public enum eMovePopupState
	{
		None,
		MoveUp,
		MoveDown,
	}
	
	/// <summary>
	/// Set by the first copy to run Awake. GetInstance reads it without a null check, so Awake must
	/// have run before any caller asks for the popup.
	/// </summary>
	private static PopUpController instance = null;	
	
	public PopupType currentPopUp = PopupType.NoPopUp;
	/// <summary>
	/// Set by ActiveButton. The back handlers read it to decide which dismiss handler to call.
	/// </summary>
	private eActiveButton m_currentButton = eActiveButton.None;
	
	/// <summary>
	/// True from a Show call until a closing handler runs. CanBeActiveNav and both back handlers
	/// act only while it is true.
	/// </summary>
	private bool isActive = false;
	/// <summary>
	/// Method names sent to targetMono. Each must match a method on that object or SendMessage
	/// finds no receiver. A null name means that button only closes the popup.
	/// </summary>
	private string targetDone;
	private string targetYesFunc;
	private string targetNoFunc;
	private string targetConfirmFunc;
	private string targetCancelFunc;
	private string targetPromoFunc;
	/// <summary>
	/// Shared by every popup kind and overwritten by each Show call, so only the most recent caller
	/// gets callbacks.
	/// </summary>
	private MonoBehaviour targetMono;
	
	
	private GameObject buttonGO;
	private GameObject popupSmallGO;
	private GameObject popupLargeGO;
	private GameObject popupPromoGO;
	private GameObject popupInputGO;
	private GameObject popupTwitterGO;
	private GameObject popupOfferWallGO;
	private GameObject popupSmallENGO;
	private GameObject popupLargeENGO;
	
	private UIButton cancelBTN;
	private UIButton confirmBTN;
	private UIButton smCancelBTN;
	private UIButton smConfirmBTN;
	private UIButton yesBTN;
	private UIButton noBTN;
	private UIButton inputArea;
	private SpriteText singleInputText;
	private SpriteText singleTitleText;
	private UIButton lBGLayer;
	private UIButton lCloseBtn;
	private SpriteText largeTitleText;
	private SpriteTextNew largeBodyText;
	/// <summary>
	/// World position of the title, cached once at config time.
	/// </summary>
	private Vector3 lTitlePos = Vector3.zero;
	
	// promo version
	private UIButton	playButton;
	private UIButton	lBGLayerP;
	private UIButton	lCloseBtnP;
	private SpriteTextNew largeTitleTextP;
	private SpriteTextNew largeBodyTextP;
	private Vector3 lTitlePosP = Vector3.zero;
	
	private UIButton lBGLayerEN;
	private UIButton lCloseBtnEN;
	private SpriteText largeTitleTextEN;
	private SpriteTextNew largeBodyTextEN;
	private Vector3 lTitlePosEN = Vector3.zero;
	
	private UIButton sBGLayer;
	private UIButton sCloseBtn;
	private SpriteText smallTitleText;
	private SpriteTextNew smallBodyText;
	private Vector3 sTitlePos = Vector3.zero;

	private UIButton sBGLayerEN;
	private UIButton sCloseBtnEN;
	private SpriteText smallTitleTextEN;
	private SpriteTextNew smallBodyTextEN;
	private Vector3 sTitlePosEN = Vector3.zero;
	
	private UIButton userNameBTN;
	private UIButton pwdBTN;
	private SpriteText userNameText;
	private SpriteText pwdText;
	private UIStateToggleBtn rememberInfo;
	
	private float sTitleXOffset = 0.0f;
	private float lTitleXOffset = 0.0f;
	
	private string rewardVideoCallBack;
	private string offerWallCallBack;
		
	private bool isTwitterInput = false;
	/// <summary>
	/// The login form calls back to this object first. These fields hold the caller that
	/// OnTwitterConfirm and OnTwitterCancel pass the result on to.
	/// </summary>
	private MonoBehaviour twCallBackMono = null;
	private string twConfirmCallBack;
	private string twCancelCallBack;
	/// <summary>
	/// Password typed during this login session. It is cleared when the form opens, and
	/// OnTwitterConfirm prefers it over the stored one.
	/// </summary>
	private string twPassword = null;
		
	private MobileKeyboardController m_tempKeyboard;
	/// <summary>
	/// Cap used by UpdateKeyboard. FixedUpdate uses its own limit of 14 characters.
	/// </summary>
	private int maxTextLength = 12;
	/// <summary>
	/// Current input text. It is the starting text of the keyboard and the argument OnConfirm
	/// passes to the confirm callback.
	/// </summary>
	private string textInput = "NAME";
	private bool isTakingUsername = false;
	
	private eMovePopupState movePopupState = eMovePopupState.None;
	
	/// <summary>
	/// Label that receives the finished keyboard text in FixedUpdate. It is chosen by whichever
	/// method set openKeyBoard.
	/// </summary>
	private SpriteText spText;
	/// <summary>
	/// Request flag. The next FixedUpdate clears it and opens the keyboard, so setting it twice
	/// before then still opens one keyboard.
	/// </summary>
	private bool openKeyBoard = false;
	private TouchScreenKeyboard keyboard;
	
	
	#region Monobehaviour functions

	
	/// <summary>
	/// Builds the prefab lazily: on the first call prefabGO is still null, so the prefab is created
	/// and configured, which leaves it hidden. Later calls return the same instance unchanged.
	/// </summary>
	public static PopUpController GetInstance()
	{
		if (instance.prefabGO == null)
		{
			instance.CreateInstance();
			instance.ConfigAll();
			return instance;
		}
		else
		{
			return instance;
		}
	}
	
	/// <summary>
	/// The first copy becomes the instance, renames its GameObject to the type name and survives
	/// scene loads. Any later copy destroys its own GameObject.
	/// </summary>
	public override void Awake()
	{
        if (instance == null)
        {
			instance = this;
			gameObject.name = GetType().ToString();
            DontDestroyOnLoad(gameObject);
        }
		else
		{
			Destroy(gameObject);
		}
		
		// Assigned before base.Awake, so the value is already set when the base method runs.
		prefabName = "POPUP_";
					
		base.Awake();
	}

	public override void Start()
	{
		// add event listener
		SyviTia.Instance.onScreenResize += OnScreenResize;
	}
		
	protected override void OnEnableImpl()
	{
		// These bindings pair with the unbinds in OnDisableImpl, so the popup handlers receive
		// input only while this component is enabled.
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindCancelEvent(OnControllerBack);
		RRInput.Instance.BindDeviceBackEvent(OnDeviceBack);
	}
	
	protected override void OnDisableImpl()
	{
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindCancelEvent(OnControllerBack);
		RRInput.Instance.UnbindDeviceBackEvent(OnDeviceBack);
	}
	
	/// <summary>
	/// Comparing with true just returns isActive: navigation is allowed only while a popup is open.
	/// </summary>
	protected override bool CanBeActiveNav()
	{
		bool canChange = true;
		return IsPopupActive() == canChange;
	}
	
	protected override void OnGamePadOpen()
	{
		base.OnGamePadOpen();
	}
	
	/// <summary>
	/// Marks the event dirty so the popup consumes back input while it is open. While the
	/// name-input popup is open the input is swallowed without closing anything. Otherwise back
	/// picks the handler matching the visible buttons: None→OnDone, SmallConfirm→OnSmallCancel,
	/// YesNo→OnNo, NormalConfirm→OnCancel.
	/// </summary>
	private void OnControllerBack(ref eInputEvent evt)
	{
		if (IsPopupActive())
		{
			evt.isDirty = true;
			
			if (!isTakingUsername)
			{
				if (m_currentButton == eActiveButton.None)
				{
					OnDone();
				}
				else if (m_currentButton == eActiveButton.SmallConfirm)
				{
					OnSmallCancel();
				}
				else if (m_currentButton == eActiveButton.YesNo)
				{
					OnNo();
				}
				else
				{
					OnCancel();
				}
			}
		}
	}
	
	/// <summary>
	/// Same mapping as OnControllerBack but without the isTakingUsername check, so the device back
	/// key does cancel the name-input popup through OnCancel.
	/// </summary>
	private void OnDeviceBack(ref eInputEvent evt)
	{
		if (IsPopupActive())
		{
			evt.isDirty = true;
			
			if (m_currentButton == eActiveButton.None)
			{
				OnDone();
			}
			else if (m_currentButton == eActiveButton.SmallConfirm)
			{
				OnSmallCancel();
			}
			else if (m_currentButton == eActiveButton.YesNo)
			{
				OnNo();
			}
			else
			{
				OnCancel();
			}
		}
	}
	
	/// <summary>
	/// Calls the handler name stored for the highlighted button by AddNavButton. For example, the
	/// highlighted confirm button sends "OnConfirm" to this component, the same method a touch on
	/// it calls.
	/// </summary>
	private void OnItemSelect(ref eInputEvent evt)
	{
		if (CanUseCaurrentNav && CanBeActiveNav() && currentNav != null)
		{
			evt.isDirty = true;
			
			Debug.Log(currentNav.CallBack);
			SendMessage(currentNav.CallBack);
        }
	}
	
	/// <summary>
	/// Moves the highlight to the neighbour registered for that direction, switching the old
	/// control's highlight off before the new one's goes on. If the current navigation entry cannot
	/// be used, FindNextNav picks one instead.
	/// </summary>
	private void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
	{
		if (CanBeActiveNav())
		{
			if (CanUseCaurrentNav)
			{
				UIButtonNavigation nav = GetNavigationObject(currentNav.owner, direction);
				if (nav != null)
				{
					// deactive the old one
					SetUIControlState(currentNav.owner, false);
					
					currentNav = nav;
				
					// active the new one
					SetUIControlState(currentNav.owner, true);
				}
				else
				{
					Debug.Log("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
				}
			}
			else
			{
				FindNextNav();
			}
		}
	}

	#endregion
	
	
	#region Initialize 
	
	/// <summary>
	/// Destroys the current prefab and builds and configures a new one. The field is cleared first
	/// so nothing reads the destroyed object.
	/// </summary>
	public void RemakePrefab()
	{
		Destroy(prefabGO);
		prefabGO = null;
		Initialize();
	}
	
	private void Initialize()
	{
		instance.CreateInstance();
		instance.ConfigAll();
	}
	
	/// <summary>
	/// The panel lookups must come before the Config calls, since ConfigButtons reads popupSmallGO,
	/// popupLargeGO and popupInputGO. Each Config method dereferences its lookup results, so every
	/// named child has to exist in the prefab.
	/// </summary>
	private void ConfigAll()
	{
		// reparent to self
		prefabGO.transform.parent = transform;
		
		// get game object
		buttonGO = Utils.FindChildByName(prefabGO, "BUTTONS");
		
		popupSmallGO = Utils.FindChildByName(prefabGO, "POPUP_SMALL");
		popupLargeGO = Utils.FindChildByName(prefabGO, "POPUP_LARGE");
		popupInputGO = Utils.FindChildByName(prefabGO, "POPUP_SINGLE_INPUT");
		popupOfferWallGO = Utils.FindChildByName(prefabGO, "POPUP_OFFER_WALL");
		popupPromoGO = Utils.FindChildByName(prefabGO, "POPUP_PROMO");
		popupTwitterGO = Utils.FindChildByName(prefabGO, "POPUP_TWITTER");

		popupSmallENGO = Utils.FindChildByName(prefabGO, "POPUP_SMALL_EN");
		popupLargeENGO = Utils.FindChildByName(prefabGO, "POPUP_LARGE_EN");
		
		ConfigButtons();
		ConfigSingleInput();
		ConfigLargeOne();		
		ConfigLargeOneEN();
		ConfigSmallOneEN();
		ConfigSmallOne();
		ConfigPromoOne();
		ConfigOfferWall();
		ConfigTwitter();
		// The login panel is hidden here. The other Show methods leave it as it is, and
		// ShowTwitterLogIn turns it on.
		popupTwitterGO.SetActive(false);
		
		// The prefab starts hidden. The Show methods activate it again.
		prefabGO.SetActive(false);
	}
	
	/// <summary>
	/// Wires each row button to its handler by method name, then registers navigation entries. The
	/// array arguments list the neighbours reachable from each button: confirm and cancel link to
	/// each other and to the close buttons and input area, while both close buttons link back to
	/// the confirm, small-confirm and yes buttons.
	/// </summary>
	private void ConfigButtons()
	{
		GameObject tempGO = null;
		
		// normal buttons
		tempGO = Utils.FindChildByName(buttonGO, "BTN_CANCEL");
		GameObject cancelGO = tempGO;
		cancelBTN = tempGO.GetComponent<UIButton>();
		cancelBTN.scriptWithMethodToInvoke = this;
		cancelBTN.methodToInvoke = "OnCancel";
		
		tempGO = Utils.FindChildByName(buttonGO, "BTN_CONFIRM");
		GameObject confirmGO = tempGO;
		confirmBTN = tempGO.GetComponent<UIButton>();
		confirmBTN.scriptWithMethodToInvoke = this;
		confirmBTN.methodToInvoke = "OnConfirm";
		
		tempGO = Utils.FindChildByName(buttonGO, "BTN_SMALL_CANCEL");
		GameObject smallCancelGO = tempGO;
		smCancelBTN = tempGO.GetComponent<UIButton>();
		smCancelBTN.scriptWithMethodToInvoke = this;
		smCancelBTN.methodToInvoke = "OnSmallCancel";
		
		tempGO = Utils.FindChildByName(buttonGO, "BTN_SMALL_CONFIRM");
		GameObject smallConfirmGO = tempGO;
		smConfirmBTN = tempGO.GetComponent<UIButton>();
		smConfirmBTN.scriptWithMethodToInvoke = this;
		smConfirmBTN.methodToInvoke = "OnSmallConfirm";
		
		tempGO = Utils.FindChildByName(buttonGO, "BTN_YES");
		GameObject yemGO = tempGO;
		yesBTN = tempGO.GetComponent<UIButton>();
		yesBTN.scriptWithMethodToInvoke = this;
		yesBTN.methodToInvoke = "OnYes";
		
		tempGO = Utils.FindChildByName(buttonGO, "BTN_NO");
		GameObject noGO = tempGO;		
		noBTN = tempGO.GetComponent<UIButton>();
		noBTN.scriptWithMethodToInvoke = this;
		noBTN.methodToInvoke = "OnNo";
		
		// close button
		tempGO = Utils.FindChildByName(popupSmallGO, "BTN_CLOSE");
		GameObject clsSmallGO = tempGO;		
		tempGO = Utils.FindChildByName(popupLargeGO, "BTN_CLOSE");
		GameObject clsLargeGO = tempGO;		
		
		// input area
		GameObject inputAreaGO = Utils.FindChildByName(popupInputGO, "INPUT_AREA");
		
		// add nav buttons
		AddNavButton(confirmGO, new GameObject[]{cancelGO}, null,
					 new GameObject[]{clsSmallGO, clsLargeGO, inputAreaGO}, null, "OnConfirm");
		AddNavButton(cancelGO, null, new GameObject[]{confirmGO},
					 new GameObject[]{clsSmallGO, clsLargeGO, inputAreaGO}, null, "OnCancel");
		AddNavButton(smallConfirmGO, new GameObject[]{smallCancelGO}, null,
					 new GameObject[]{clsSmallGO, clsLargeGO}, null, "OnSmallConfirm");
		AddNavButton(smallCancelGO, null, new GameObject[]{smallConfirmGO},
					 new GameObject[]{clsSmallGO, clsLargeGO}, null, "OnSmallCancel");
		AddNavButton(yemGO, new GameObject[]{noGO}, null,
					 new GameObject[]{clsSmallGO, clsLargeGO}, null, "OnYes");
		AddNavButton(noGO, null, new GameObject[]{yemGO},
					 new GameObject[]{clsSmallGO, clsLargeGO}, null, "OnNo");
		AddNavButton(clsSmallGO, null, null,
					 null, new GameObject[]{confirmGO, smallConfirmGO, yemGO}, "OnDone");
		AddNavButton(clsLargeGO, null, null,
					 null, new GameObject[]{confirmGO, smallConfirmGO, yemGO}, "OnDone");
	}
	
	/// <summary>
	/// A touch or OK on the input area runs OnEditName, which only sets the keyboard request flag.
	/// </summary>
	private void ConfigSingleInput()
	{
		GameObject tempGO = null;
		
		tempGO = Utils.FindChildByName(popupInputGO, "INPUT_AREA");
		GameObject inputAreaGO = tempGO;		
		inputArea = tempGO.GetComponent<UIButton>();
		inputArea.scriptWithMethodToInvoke = this;
		inputArea.methodToInvoke = "OnEditName";
		
		tempGO = Utils.FindChildByName(popupInputGO, "INPUT_TEXT");
		singleInputText = tempGO.GetComponent<SpriteText>();
		
		tempGO = Utils.FindChildByName(popupInputGO, "TITLE_TEXT");
		singleTitleText = tempGO.GetComponent<SpriteText>();
		
		// add nav buttons
		GameObject confirmGO = Utils.FindChildByName(buttonGO, "BTN_CONFIRM");
		AddNavButton(inputAreaGO, null, null,
					 null, new GameObject[]{confirmGO}, "OnEditName");
	}
	
	private void ConfigLargeOne()
	{
		GameObject tempGO = null;
		
		tempGO = Utils.FindChildByName(popupLargeGO, "BG_LAYER");
		lBGLayer = tempGO.GetComponent<UIButton>();
		
		tempGO = Utils.FindChildByName(popupLargeGO, "BTN_CLOSE");
		lCloseBtn = tempGO.GetComponent<UIButton>();
		// Scale applied to the close button when touched; x and y are doubled.
		lCloseBtn.touchScaleFactor = new Vector3(2f, 2f, 0f);
		
		tempGO = Utils.FindChildByName(popupLargeGO, "TITLE_TEXT");
		largeTitleText = tempGO.GetComponent<SpriteText>();
		lTitlePos = largeTitleText.transform.position;
		
		tempGO = Utils.FindChildByName(popupLargeGO, "BODY_TEXT");
		largeBodyText = tempGO.GetComponent<SpriteTextNew>();
	}

	/// <summary>
	/// The play button is the only navigation entry for the promo panel, registered with empty
	/// neighbour arrays.
	/// </summary>
	private void ConfigPromoOne()
	{
		GameObject 		tempGO 		= null;
		
		tempGO = Utils.FindChildByName(popupPromoGO, "BG_LAYER");
		lBGLayerP = tempGO.GetComponent<UIButton>();	
		
		tempGO = Utils.FindChildByName(popupPromoGO, "BTN_CLOSE");
		lCloseBtnP = tempGO.GetComponent<UIButton>();
		lCloseBtnP.touchScaleFactor = new Vector3(2f, 2f, 0f);
		
		tempGO = Utils.FindChildByName(popupPromoGO, "TITLE_TEXT");
		largeTitleTextP = tempGO.GetComponent<SpriteTextNew>();
		lTitlePosP = largeTitleTextP.transform.position;
		
		tempGO = Utils.FindChildByName(popupPromoGO, "BODY_TEXT");
		largeBodyTextP = tempGO.GetComponent<SpriteTextNew>();		
		
		tempGO = Utils.FindChildByName(popupPromoGO, "BTN_PLAY");
		GameObject playButtonGO = tempGO;
		playButton = tempGO.GetComponent<UIButton>();
		playButton.scriptWithMethodToInvoke = this;
		playButton.methodToInvoke = "OnPromo";
		
		AddNavButton(playButtonGO, null, new GameObject[0],
				new GameObject[0], null, "OnPromo");				
	}
	
	private void ConfigLargeOneEN()
	{
		GameObject tempGO = null;
		
		tempGO = Utils.FindChildByName(popupLargeENGO, "BG_LAYER");
		lBGLayerEN = tempGO.GetComponent<UIButton>();
		
		tempGO = Utils.FindChildByName(popupLargeENGO, "BTN_CLOSE");
		lCloseBtnEN = tempGO.GetComponent<UIButton>();
		lCloseBtnEN.touchScaleFactor = new Vector3(2f, 2f, 0f);
		
		tempGO = Utils.FindChildByName(popupLargeENGO, "TITLE_TEXT");
		largeTitleTextEN = tempGO.GetComponent<SpriteText>();
		lTitlePosEN  = largeTitleTextEN.transform.position;		
		
		tempGO = Utils.FindChildByName(popupLargeENGO, "BODY_TEXT");
		largeBodyTextEN = tempGO.GetComponent<SpriteTextNew>();
	}
	
	private void ConfigSmallOne()
	{
		GameObject tempGO = null;
		
		tempGO = Utils.FindChildByName(popupSmallGO, "BG_LAYER");
		sBGLayer = tempGO.GetComponent<UIButton>();		
		
		tempGO = Utils.FindChildByName(popupSmallGO, "BTN_CLOSE");
		sCloseBtn = tempGO.GetComponent<UIButton>();
		sCloseBtn.touchScaleFactor = new Vector3(2f, 2f, 0f);
		
		tempGO = Utils.FindChildByName(popupSmallGO, "TITLE_TEXT");
		smallTitleText = tempGO.GetComponent<SpriteText>();
		sTitlePos = smallTitleText.transform.position;
		
		tempGO = Utils.FindChildByName(popupSmallGO, "BODY_TEXT");
		smallBodyText = tempGO.GetComponent<SpriteTextNew>();		
	}
	
	private void ConfigSmallOneEN()
	{
		GameObject tempGO = null;
		
		tempGO = Utils.FindChildByName(popupSmallENGO, "BG_LAYER");
		sBGLayerEN = tempGO.GetComponent<UIButton>();
		
		tempGO = Utils.FindChildByName(popupSmallENGO, "BTN_CLOSE");
		sCloseBtnEN = tempGO.GetComponent<UIButton>();
		sCloseBtnEN.touchScaleFactor = new Vector3(2f, 2f, 0f);
		
		tempGO = Utils.FindChildByName(popupSmallENGO, "TITLE_TEXT");
		smallTitleTextEN = tempGO.GetComponent<SpriteText>();
		sTitlePosEN = smallTitleTextEN.transform.position;		
		
		tempGO = Utils.FindChildByName(popupSmallENGO, "BODY_TEXT");
		smallBodyTextEN = tempGO.GetComponent<SpriteTextNew>();		
	}
	
	/// <summary>
	/// Name and password areas reload their stored value into the keyboard before it opens.
	/// SyncToggleMark runs last so the check mark shows the stored preference from the start.
	/// </summary>
	private void ConfigTwitter()
	{
		GameObject tempGO = null;
		
		tempGO = Utils.FindChildByName(popupTwitterGO, "INPUT_NAME_AREA");
		userNameBTN = tempGO.GetComponent<UIButton>();
		userNameBTN.scriptWithMethodToInvoke = this;
		userNameBTN.methodToInvoke = "OnNameOpen";
		
		tempGO = Utils.FindChildByName(popupTwitterGO, "INPUT_PWD_AREA");
		pwdBTN = tempGO.GetComponent<UIButton>();
		pwdBTN.scriptWithMethodToInvoke = this;
		pwdBTN.methodToInvoke = "OnPwdOpen";
		
		tempGO = Utils.FindChildByName(popupTwitterGO, "NAME_INPUT_TEXT");
		userNameText = tempGO.GetComponent<SpriteText>();
		
		tempGO = Utils.FindChildByName(popupTwitterGO, "PWD_INPUT_TEXT");
		pwdText = tempGO.GetComponent<SpriteText>();
		
		tempGO = Utils.FindChildByName(popupTwitterGO, "CHECK_MARK");
		rememberInfo = tempGO.GetComponent<UIStateToggleBtn>();
		
		rememberInfo.scriptWithMethodToInvoke = this;
		rememberInfo.methodToInvoke = "OnToggleMark";
		
		SyncToggleMark();
	}
	
	/// <summary>
	/// Video and wall buttons link to each other and both link to the close button, which runs
	/// OnDone.
	/// </summary>
	private void ConfigOfferWall()
	{
		GameObject tempGO = null;
		UIButton tempButton = null;
		
		tempGO = Utils.FindChildByName(popupOfferWallGO, "BTN_WALL");
		tempButton = tempGO.GetComponent<UIButton>();
		tempButton.scriptWithMethodToInvoke = this;
		tempButton.methodToInvoke = "OnOfferWall";
		GameObject offerWallGO = tempGO;
		
		tempGO = Utils.FindChildByName(popupOfferWallGO, "BTN_VIDEO");
		tempButton = tempGO.GetComponent<UIButton>();
		tempButton.scriptWithMethodToInvoke = this;
		tempButton.methodToInvoke = "OnRewardVideo";
		GameObject rewardVideoGO = tempGO;		
		
		tempGO = Utils.FindChildByName(popupOfferWallGO, "BTN_CLOSE");
		tempButton = tempGO.GetComponent<UIButton>();
		tempButton.scriptWithMethodToInvoke = this;
		tempButton.methodToInvoke = "OnDone";
		GameObject closeBTNGO = tempGO;		
		
		// add nav
		AddNavButton(rewardVideoGO, null, new GameObject[]{offerWallGO},
					 new GameObject[]{closeBTNGO}, null, "OnRewardVideo");
		AddNavButton(offerWallGO, new GameObject[]{rewardVideoGO}, null,
					 new GameObject[]{closeBTNGO}, null, "OnOfferWall");
		AddNavButton(closeBTNGO, null, null,
					 null, new GameObject[]{offerWallGO}, "OnDone");		
	}
	
	#endregion
	
	/// <summary>
	/// Only hides the prefab. isActive is left as it is, and no callback or event fires.
	/// </summary>
	public void HidePopup()
	{
		prefabGO.SetActive(false);
	}
	
	

	/// <summary>
	/// Example: ("saved", "info", obj, "OnSaved") shows the body "\nSAVED" and the title "INFO";
	/// the close button, or the background unless onlyClose is set, runs OnDone, which sends
	/// "OnSaved" to obj. onlyClose empties the background's method name so only the close button
	/// dismisses the popup.
	/// </summary>
	public void ShowSmallInfoPopup(string txtMsg, string title, MonoBehaviour callBackMono, string onDone = null, bool onlyClose = false)
	{
		isActive = true;
		isTakingUsername = false;
		
		smallBodyText.Text = "\n" + txtMsg.ToUpper();
		smallTitleText.Text = title.ToUpper();
		targetDone = onDone;
		targetMono = callBackMono;
		
		prefabGO.SetActive(true);
		popupInputGO.SetActive(false);
		popupSmallGO.SetActive(true);
		popupLargeGO.SetActive(false);
		popupOfferWallGO.SetActive(false);
		popupPromoGO.SetActive(false);
		popupSmallENGO.SetActive(false);
		popupLargeENGO.SetActive(false);
		
		// set the click event on BG plane
		if (!onlyClose)
		{
			sBGLayer.scriptWithMethodToInvoke = this;
			sBGLayer.methodToInvoke = "OnDone";
		}
		else
			sBGLayer.methodToInvoke = string.Empty;
		
		currentPopUp = PopupType.InfoPopup;
		
		sCloseBtn.gameObject.SetActive(true);
		sCloseBtn.scriptWithMethodToInvoke = this;
		sCloseBtn.methodToInvoke = "OnDone";
		// The EN panel's close button is hidden, so only this panel's close button can be reached.
		sCloseBtnEN.gameObject.SetActive(false);
		
		ActiveButton(eActiveButton.None);
		
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
		
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	/// <summary>
	/// Same flow as ShowSmallInfoPopup on the EN panel. concatNewLine=false drops the leading
	/// newline from the body.
	/// </summary>
	public void ShowSmallInfoENPopup(string txtMsg, string title, MonoBehaviour callBackMono, string onDone, bool onlyClose = false, bool concatNewLine = true)
	{
		isActive = true;
		isTakingUsername = false;
		
		smallBodyTextEN.Text = (concatNewLine == true ? "\n" : string.Empty) + txtMsg.ToUpper();
		smallTitleTextEN.Text = title.ToUpper();
		targetDone = onDone;
		targetMono = callBackMono;
		
		prefabGO.SetActive(true);
		popupInputGO.SetActive(false);
		popupSmallGO.SetActive(false);
		popupLargeGO.SetActive(false);
		popupOfferWallGO.SetActive(false);
		popupPromoGO.SetActive(false);
		popupLargeENGO.SetActive(false);
		popupSmallENGO.SetActive(true);
		
		// set the click event on BG plane
		if (!onlyClose)
		{
			sBGLayerEN.scriptWithMethodToInvoke = this;
			sBGLayerEN.methodToInvoke = "OnDone";
		}
		else
			sBGLayerEN.methodToInvoke = string.Empty;
		
		currentPopUp = PopupType.InfoPopup;
		sCloseBtnEN.gameObject.SetActive(true);
		sCloseBtnEN.scriptWithMethodToInvoke = this;
		sCloseBtnEN.methodToInvoke = "OnDone";
		sCloseBtn.gameObject.SetActive(false);
		
		ActiveButton(eActiveButton.None);
		
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
        
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	/// <summary>
	/// Both the close button and the background click are disabled, so the popup closes only
	/// through confirm, cancel or back input. Both of those route to targetConfirmFunc or
	/// targetCancelFunc.
	/// </summary>
	public void ShowSmallConfirmPopup(string txtMsg, string title, MonoBehaviour callBackMono, string onConfirm, string onCancel)
	{
		isActive = true;
		isTakingUsername = false;
		
		sTitleXOffset = 0.0f;
		
		smallBodyText.Text = "\n" + txtMsg.ToUpper();
		smallTitleText.Text = title.ToUpper();
		
		targetMono = callBackMono;
		targetConfirmFunc = onConfirm;
		targetCancelFunc = onCancel;
		
		currentPopUp = PopupType.QueryPopUp;
		
		prefabGO.SetActive(true);
		popupInputGO.SetActive(false);
		popupSmallGO.SetActive(true);
		popupLargeGO.SetActive(false);
		popupOfferWallGO.SetActive(false);
		popupPromoGO.SetActive(false);
		popupLargeENGO.SetActive(false);
		popupSmallENGO.SetActive(false);
		sCloseBtn.gameObject.SetActive(false);
		sCloseBtnEN.gameObject.SetActive(false);
		sBGLayer.methodToInvoke = string.Empty;
		
		ActiveButton(eActiveButton.SmallConfirm);
		
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
		
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}		
	
	/// <summary>
	/// The background and close button both run OnDone, so either one sends targetDone to
	/// callBackMono.
	/// </summary>
	public void ShowLargeInfoPopup(string txtMsg, string title, MonoBehaviour callBackMono, string onDone)
	{
		isActive = true;
		isTakingUsername = false;
		
		largeBodyText.Text = "\n" + txtMsg.ToUpper();
		largeTitleText.Text = title.ToUpper();
		
		targetDone = onDone;
		targetMono = callBackMono;
		
		prefabGO.SetActive(true);
		popupInputGO.SetActive(false);
		popupSmallGO.SetActive(false);
		popupLargeGO.SetActive(true);
		popupOfferWallGO.SetActive(false);
		popupPromoGO.SetActive(false);
		popupLargeENGO.SetActive(false);
		popupSmallENGO.SetActive(false);
		
		currentPopUp = PopupType.InfoPopup;
		
		// set the click event on BG plane
		lBGLayer.scriptWithMethodToInvoke = this;
		lBGLayer.methodToInvoke = "OnDone";
		lCloseBtn.gameObject.SetActive(true);
		lCloseBtn.scriptWithMethodToInvoke = this;
		lCloseBtn.methodToInvoke = "OnDone";
		lCloseBtnEN.gameObject.SetActive(false);
		
		ActiveButton(eActiveButton.None);
		
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
		
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	/// <summary>
	/// targetDone is cleared, so closing through the background or close button calls nothing on
	/// the target. Only the play button's OnPromo sends onPromo.
	/// </summary>
	public void ShowPromoPopup(string txtMsg, string title, MonoBehaviour callBackMono, string onPromo)
	{
		isActive = true;
		isTakingUsername = false;	
		
		largeBodyTextP.Text = "\n" + txtMsg.ToUpper();
		largeTitleTextP.Text = title.ToUpper();
		targetPromoFunc = onPromo;
		targetMono = callBackMono;
		targetDone = null;
		
		prefabGO.SetActive(true);
		popupInputGO.SetActive(false);
		popupSmallGO.SetActive(false);
		popupLargeGO.SetActive(false);
		popupPromoGO.SetActive(true);
		popupOfferWallGO.SetActive(false);
		popupLargeENGO.SetActive(false);
		popupSmallENGO.SetActive(false);		
		
		currentPopUp = PopupType.InfoPopup;
		
		// set the click event on BG plane
		lBGLayerP.scriptWithMethodToInvoke = this;
		lBGLayerP.methodToInvoke = "OnDone";
		lCloseBtnP.gameObject.SetActive(true);
		lCloseBtnP.scriptWithMethodToInvoke = this;
		lCloseBtnP.methodToInvoke = "OnDone";
		lCloseBtnEN.gameObject.SetActive(false);
		
		ActiveButton(eActiveButton.None);
		
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
		
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}

	
	
	/// <summary>
	/// Large-panel counterpart of ShowSmallConfirmPopup. The normal confirm pair is shown, and the
	/// close button and background click are disabled.
	/// </summary>
	public void ShowLargeConfirmPopup(string txtMsg, string title, MonoBehaviour callBackMono, string onConfirm, string onCancel)
	{
		isActive = true;
		isTakingUsername = false;
		
		lTitleXOffset = 0.0f;
		
		largeBodyText.Text = "\n" + txtMsg.ToUpper();
		largeTitleText.Text = title.ToUpper();
		
		targetMono = callBackMono;
		targetConfirmFunc = onConfirm;
		targetCancelFunc = onCancel;
		
		currentPopUp = PopupType.QueryPopUp;
		
		prefabGO.SetActive(true);
		popupInputGO.SetActive(false);
		popupSmallGO.SetActive(false);
		popupLargeGO.SetActive(true);
		popupOfferWallGO.SetActive(false);
		popupPromoGO.SetActive(false);
		popupLargeENGO.SetActive(false);
		popupSmallENGO.SetActive(false);
		lCloseBtn.gameObject.SetActive(false);
		lCloseBtnEN.gameObject.SetActive(false);
		lBGLayer.methodToInvoke = string.Empty;
		
		ActiveButton(eActiveButton.NormalConfirm);
		
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
		
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	/// <summary>
	/// onNo may be null, in which case No only closes the popup. Back input also maps to OnNo here.
	/// </summary>
	public void ShowLargeYesNoPopup(string txtMsg, string title, MonoBehaviour callBackMono, string onYes, string onNo = null)
	{
		isActive = true;
		isTakingUsername = false;
		
		lTitleXOffset = 0.0f;
		
		largeBodyText.Text = "\n" + txtMsg.ToUpper();
		largeTitleText.Text = title.ToUpper();
		
		targetMono = callBackMono;
		targetYesFunc = onYes;
		targetNoFunc = onNo;

		currentPopUp = PopupType.QueryPopUp;
		
		prefabGO.SetActive(true);
		popupInputGO.SetActive(false);
		popupSmallGO.SetActive(false);
		popupLargeGO.SetActive(true);
		popupOfferWallGO.SetActive(false);
		popupPromoGO.SetActive(false);
		popupLargeENGO.SetActive(false);
		popupSmallENGO.SetActive(false);
		lCloseBtn.gameObject.SetActive(false);
		lCloseBtnEN.gameObject.SetActive(false);
		lBGLayer.methodToInvoke = string.Empty;
		
		ActiveButton(eActiveButton.YesNo);
		
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
		
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	/// <summary>
	/// Yes/no on the EN large panel. Unlike ShowLargeYesNoPopup, this method leaves the background
	/// layers as they are.
	/// </summary>
	public void ShowLargeYesNoENPopup(string txtMsg, string title, MonoBehaviour callBackMono, string onYes, string onNo)
	{
		isActive = true;
		isTakingUsername = false;
		
		lTitleXOffset = 0.0f;
		
		largeBodyTextEN.Text = "\n" + txtMsg.ToUpper();
		largeTitleTextEN.Text = title.ToUpper();
		
		targetMono = callBackMono;
		targetYesFunc = onYes;
		targetNoFunc = onNo;

		currentPopUp = PopupType.QueryPopUp;
		
		prefabGO.SetActive(true);
		popupInputGO.SetActive(false);
		popupSmallGO.SetActive(false);
		popupLargeGO.SetActive(false);
		popupOfferWallGO.SetActive(false);
		popupPromoGO.SetActive(false);
		popupLargeENGO.SetActive(true);
		popupSmallENGO.SetActive(false);
		lCloseBtn.gameObject.SetActive(false);
		lCloseBtnEN.gameObject.SetActive(false);
		
		ActiveButton(eActiveButton.YesNo);
		
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
		
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	/// <summary>
	/// targetDone is cleared, so the close button closes without a callback. The two buttons call
	/// OnRewardVideo and OnOfferWall.
	/// </summary>
	public void ShowOfferWall(MonoBehaviour callBackMono, string rewardVideo, string offerWall)
	{
		isActive = true;
		isTakingUsername = false;
		
		targetMono = callBackMono;
		rewardVideoCallBack = rewardVideo;
		offerWallCallBack = offerWall;
		targetDone = null;
		currentPopUp = PopupType.QueryPopUp;
		
		prefabGO.SetActive(true);
		popupInputGO.SetActive(false);
		popupSmallGO.SetActive(false);
		popupLargeGO.SetActive(false);
		popupOfferWallGO.SetActive(true);
		popupPromoGO.SetActive(false);
		popupLargeENGO.SetActive(false);
		popupSmallENGO.SetActive(false);
		
		ActiveButton(eActiveButton.None);
		
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
		
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	/// <summary>
	/// Stored name and password are shown, with "NAME" and "PASSWORD" as defaults when nothing is
	/// stored. openKeyBoard is set with spText on the name label, so the next FixedUpdate opens the
	/// keyboard for the name. Confirm and cancel are routed to this object's OnTwitterConfirm and
	/// OnTwitterCancel, which forward to twCallBackMono.
	/// </summary>
	public void ShowTwitterLogIn(MonoBehaviour callBackMono, string onConfirm, string onCancel)
	{
		isActive = true;
		isTwitterInput = true;
		isTakingUsername = false;
		twPassword = null;
		
		string uName = PlayerPrefs.GetString(CONST.KEY_TWITTER_NAME, "NAME");
		string uPwd = PlayerPrefsExt.GetString(CONST.KEY_TWITTER_PWD, "PASSWORD");
		openKeyBoard = true;
		spText = userNameText;
		textInput = uName;
		userNameText.Text = uName.ToUpper();
		pwdText.Text = uPwd.ToUpper();

		twCallBackMono = callBackMono;
		twConfirmCallBack = onConfirm;
		twCancelCallBack = onCancel;
		
		targetMono = this;
		targetConfirmFunc = "OnTwitterConfirm";
		targetCancelFunc = "OnTwitterCancel";
		
		prefabGO.SetActive(true);
		popupInputGO.SetActive(false);
		popupSmallGO.SetActive(false);
		popupLargeGO.SetActive(false);
		popupOfferWallGO.SetActive(false);
		popupPromoGO.SetActive(false);
		popupLargeENGO.SetActive(false);
		popupSmallENGO.SetActive(false);
		popupTwitterGO.SetActive(true);
		
		lCloseBtn.gameObject.SetActive(false);
		lCloseBtnEN.gameObject.SetActive(false);
		
		ActiveButton(eActiveButton.NormalConfirm);
		
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
		
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	/// <summary>
	/// Closes the popup, then sends the reward-video name to targetMono if both are set, then
	/// raises onPopupDone.
	/// </summary>
	private void OnRewardVideo()
	{
		isActive = false;
		
		PlaySoundById(UISound.CLICK_SOUND);
		
		prefabGO.SetActive(false);
		
		if (targetMono != null && rewardVideoCallBack != null)
		{
			targetMono.SendMessage(rewardVideoCallBack);
		}	
		
		if (onPopupDone != null)
		{
			onPopupDone();
		}
	}
	
	private void OnOfferWall()
	{	
		isActive = false;
		
		PlaySoundById(UISound.CLICK_SOUND);
		
		prefabGO.SetActive(false);
		
		if (targetMono != null && offerWallCallBack != null)
		{
			targetMono.SendMessage(offerWallCallBack);
		}
		
		if (onPopupDone != null)
		{
			onPopupDone();
		}
	}
	
	
	/// <summary>
	/// Reloads the stored name as the keyboard's starting text and points spText at the name label
	/// for the next FixedUpdate.
	/// </summary>
	private void OnNameOpen()
	{
		PlaySoundById(UISound.CLICK_SOUND);
		
		textInput = PlayerPrefs.GetString(CONST.KEY_TWITTER_NAME, "NAME");
		spText = userNameText;
		userNameText.Text = textInput.ToUpper();
		openKeyBoard = true;
	}
	
	/// <summary>
	/// Same as OnNameOpen for the password field, read through PlayerPrefsExt with "PASSWORD" as
	/// the default.
	/// </summary>
	private void OnPwdOpen()
	{
		PlaySoundById(UISound.CLICK_SOUND);
		
		textInput = PlayerPrefsExt.GetString(CONST.KEY_TWITTER_PWD, "PASSWORD");
		spText = pwdText;
		pwdText.Text = textInput.ToUpper();
		openKeyBoard = true;
	}
	
	/// <summary>
	/// Flips the stored flag, where an unset key counts as 1: unset→read 1→store 0→delete the
	/// stored password→mark OFF. Pressing again stores 1 and shows ON, but the password comes back
	/// only after it is typed again.
	/// </summary>
	private void OnToggleMark()
	{
		PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
		
		int isRemember = PlayerPrefs.GetInt(CONST.KEY_REMEMBER_TWITTER_INFO, 1);
		isRemember = isRemember == 0 ? 1 : 0;
		PlayerPrefs.SetInt(CONST.KEY_REMEMBER_TWITTER_INFO, isRemember);
		if (isRemember == 0)
			PlayerPrefsExt.DeleteKey(CONST.KEY_TWITTER_PWD);
		SyncToggleMark();
	}
	
	/// <summary>
	/// Only the value 1 shows ON; any other stored value shows OFF.
	/// </summary>
	private void SyncToggleMark()
	{
		int isRemember = PlayerPrefs.GetInt(CONST.KEY_REMEMBER_TWITTER_INFO, 1);
		if (isRemember == 1)
		{
			rememberInfo.SetToggleState("ON");
		}
		else
		{
			rememberInfo.SetToggleState("OFF");
		}
	}
	
	/// <summary>
	/// Runs as targetConfirmFunc from OnConfirm, which has already hidden the prefab and raises
	/// onPopupDone after this returns. The callback gets one string "name,password". The name falls
	/// back to the label text if no name is stored, and the password prefers twPassword, then the
	/// stored value, then the label text.
	/// </summary>
	private void OnTwitterConfirm()
	{
		PlaySoundById(UISound.CLICK_SOUND);
		
		popupTwitterGO.SetActive(false);
		
		if (twCallBackMono != null && twConfirmCallBack != null)
		{
			string uName = PlayerPrefs.GetString(CONST.KEY_TWITTER_NAME, userNameText.Text);
			string uPwd = twPassword ?? PlayerPrefsExt.GetString(CONST.KEY_TWITTER_PWD, pwdText.Text);
			twCallBackMono.SendMessage(twConfirmCallBack, uName + "," + uPwd);
		}
	}
	
	/// <summary>
	/// Hides only the login panel and forwards the cancel to the login caller. OnCancel around it
	/// has already closed the prefab.
	/// </summary>
	private void OnTwitterCancel()
	{
		PlaySoundById(UISound.CLICK_SOUND);
		
		popupTwitterGO.SetActive(false);
		
		if (twCallBackMono != null && twCancelCallBack != null)
		{
			twCallBackMono.SendMessage(twCancelCallBack);
		}
	}
	
	/// <summary>
	/// Opens the one-line input popup with txtMsg uppercased as its starting text. Confirm sends
	/// the current text to yesCallBack through OnConfirm. hideCancel runs after ActiveButton,
	/// otherwise ActiveButton would show the cancel button again. The next ActiveButton call from
	/// any Show method shows it once more.
	/// </summary>
	public void TakeUserName(string txtMsg, MonoBehaviour callBackMono, string yesCallBack, string cancelCallBack = null, bool hideCancel = false, bool openNativeKeyboard = true)
	{
		isActive = true;
		isTwitterInput = false;
		isTakingUsername = true;
		
		textInput = txtMsg.ToUpper();
		openKeyBoard = openNativeKeyboard;
		singleInputText.Text = textInput.ToUpper();
		spText = singleInputText;

		targetMono = callBackMono;
		targetConfirmFunc = yesCallBack;
		targetCancelFunc = cancelCallBack;
		
		currentPopUp = PopupType.InputPopup;
		
		
		prefabGO.SetActive(true);
		popupInputGO.SetActive(true);
		popupSmallGO.SetActive(false);
		popupLargeGO.SetActive(false);
		popupOfferWallGO.SetActive(false);
		popupPromoGO.SetActive(false);
		popupLargeENGO.SetActive(false);
		popupSmallENGO.SetActive(false);
		ActiveButton(eActiveButton.NormalConfirm);
		
		if (hideCancel)
		{
			cancelBTN.gameObject.SetActive(false);
		}
		
		if (onPopupOpen != null)
		{
			onPopupOpen();
		}
		
		if (RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}
	
	/// <summary>
	/// Hides all six row buttons first, so only the chosen pair is visible afterward. None leaves
	/// all six hidden.
	/// </summary>
	private void ActiveButton(eActiveButton activeButton)
	{
		m_currentButton = activeButton;
		
		cancelBTN.gameObject.SetActive(false);
		confirmBTN.gameObject.SetActive(false);
		smCancelBTN.gameObject.SetActive(false);
		smConfirmBTN.gameObject.SetActive(false);
		yesBTN.gameObject.SetActive(false);
		noBTN.gameObject.SetActive(false);
		
		switch (activeButton)
		{
		case eActiveButton.SmallConfirm:
			smCancelBTN.gameObject.SetActive(true);
			smConfirmBTN.gameObject.SetActive(true);
			break;
		case eActiveButton.NormalConfirm:
			cancelBTN.gameObject.SetActive(true);
			confirmBTN.gameObject.SetActive(true);
			break;
		case eActiveButton.YesNo:
			yesBTN.gameObject.SetActive(true);
			noBTN.gameObject.SetActive(true);
			break;
		}
	}
	
	private void OnEditName()
	{
		openKeyBoard = true;
	}
	
	private void MakePopupActive()
	{
		isActive = true;
	}
	
	public bool IsPopupActive()
	{
		return isActive;
	}
	
	/// <summary>
	/// Applies a finished keyboard result: spaces are removed and the text is cut to maxTextLength.
	/// For example, "big snow rider" becomes "bigsnowrider", which at 12 characters is kept whole,
	/// while "abcdefghijklmnop" becomes "abcdefghijkl".
	/// </summary>
	private void UpdateKeyboard ()
	{
		
		bool hasKeyboard = true;
		if (hasKeyboard == true && openKeyBoard == true)
		{
			openKeyBoard = false;
			
			if (singleInputText != null)
			{
				singleInputText.Text = textInput.ToUpper();
			}
			keyboard = TouchScreenKeyboard.Open(textInput, TouchScreenKeyboardType.ASCIICapable);
		}

		if (keyboard != null)
		{
			if (keyboard.done == true)
			{
				textInput = keyboard.text.Replace(" ", string.Empty);
				if (textInput.Length > maxTextLength)
				{
					textInput = textInput.Substring(0, maxTextLength);
				}
				
				if (singleInputText != null)
				{
					singleInputText.Text = textInput.ToUpper();
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the world y of the input panel and the button row to 0 for MoveDown, or 2.5 for
	/// anything else. A repeat of the current state returns without moving anything.
	/// </summary>
	private void MoveButtons(eMovePopupState aMovePopupState)
	{
		if (popupInputGO != null && buttonGO != null)
		{
			if (movePopupState != aMovePopupState)
			{
				movePopupState = aMovePopupState;
				if (movePopupState == eMovePopupState.MoveDown)
				{
					popupInputGO.transform.position = new Vector3(popupInputGO.transform.position.x, 0.0f, popupInputGO.transform.position.z);
					buttonGO.transform.position = new Vector3(buttonGO.transform.position.x, 0.0f, buttonGO.transform.position.z);
				}
				else
				{
					popupInputGO.transform.position = new Vector3(popupInputGO.transform.position.x, 2.5f, popupInputGO.transform.position.z);
					buttonGO.transform.position = new Vector3(buttonGO.transform.position.x, 2.5f, buttonGO.transform.position.z);
				}
			}
		}
	}
		
		/// <summary>
		/// Closes the popup. Only when a promo callback is set does it send that callback and then
		/// open the external link, and it raises onPopupDone in either case.
		/// </summary>
		private void OnPromo()
		{
			isActive = false;
			Debug.Log("On Promo");
			PlaySoundById(UISound.CLICK_SOUND);
			
			ItemDeselect();
			prefabGO.SetActive(false);
			
			if (targetMono != null && targetPromoFunc != null)
			{
				targetMono.SendMessage(targetPromoFunc);
				OnPlayPromo();
			}
			
			if (onPopupDone != null)
			{
				onPopupDone();
			}
		}
		
		/// <summary>
		/// Opens a fixed external store page through Application.OpenURL.
		/// </summary>
		private void OnPlayPromo()
		{	
			Debug.Log("OnPlayPromo");

			Application.OpenURL("https://play.google.com/store/apps/details?id=com.weldevio.snowboardpartyaspen&hl=en");
		}
	#region Button events
	
	private void OnTextChange(string text)
	{
		textInput = text;
	}
	
	/// <summary>
	/// Closes the popup, runs targetDone on targetMono if both are set, then raises onPopupDone.
	/// Because the prefab is hidden before the callback, the callback can open another popup, and
	/// onPopupDone still fires after it.
	/// </summary>
	public void OnDone()
	{
		isActive = false;
		
		sTitleXOffset = 0.0f;
		lTitleXOffset = 0.0f;
		
		PlaySoundById(UISound.CLICK_SOUND);
		
		ItemDeselect();
		prefabGO.SetActive(false);
		
		if (targetMono != null && targetDone != null)
		{
			targetMono.SendMessage(targetDone);
		}
		
		if (onPopupDone != null)
		{
			onPopupDone();
		}
	}
	
	/// <summary>
	/// Passes textInput as the SendMessage argument, so the name-input popup's receiver gets the
	/// typed text. Other confirm popups also receive whatever textInput last held.
	/// </summary>
	private void OnConfirm()
	{
		isActive = false;
		
		PlaySoundById(UISound.CLICK_SOUND);

		ItemDeselect();
		prefabGO.SetActive(false);
		
		if (targetMono != null && targetConfirmFunc != null)
		{
			targetMono.SendMessage(targetConfirmFunc, textInput);
		}
		
		if (onPopupDone != null)
		{
			onPopupDone();
		}
	}
		
	/// <summary>
	/// Used by the normal cancel button and by back input when the NormalConfirm pair is showing.
	/// </summary>
	private void OnCancel()
	{
		isActive = false;
		
		PlaySoundById(UISound.CLICK_SOUND);

		ItemDeselect();
		prefabGO.SetActive(false);
		
		if (targetMono != null && targetCancelFunc != null)
		{
			targetMono.SendMessage(targetCancelFunc);
		}
		
		if (onPopupDone != null)
		{
			onPopupDone();
		}
	}
	
	/// <summary>
	/// Closes the popup and runs targetYesFunc. This handler plays no click sound, unlike the other
	/// closing handlers.
	/// </summary>
	private void OnYes()
	{
		isActive = false;
		
		ItemDeselect();
		prefabGO.SetActive(false);
		
		if (targetMono != null && targetYesFunc != null)
		{
			targetMono.SendMessage(targetYesFunc);
		}
		
		if (onPopupDone != null)
		{
			onPopupDone();
		}
	}
	
	private void OnNo()
	{
		isActive = false;
		
		PlaySoundById(UISound.CLICK_SOUND);

		ItemDeselect();
		prefabGO.SetActive(false);
		
		if (targetMono != null && targetNoFunc != null)
		{
			targetMono.SendMessage(targetNoFunc);
		}
		
		if (onPopupDone != null)
		{
			onPopupDone();
		}
	}
	
	/// <summary>
	/// Same result as OnCancel but reached from the small cancel button. It shares targetCancelFunc
	/// with the normal pair.
	/// </summary>
	private void OnSmallCancel()
	{
		isActive = false;
		
		PlaySoundById(UISound.CLICK_SOUND);

		ItemDeselect();
		prefabGO.SetActive(false);
		
		if (targetMono != null && targetCancelFunc != null)
		{
			targetMono.SendMessage(targetCancelFunc);
		}
		
		if (onPopupDone != null)
		{
			onPopupDone();
		}
	}
	
	/// <summary>
	/// Unlike OnConfirm, it sends targetConfirmFunc with no argument.
	/// </summary>
	private void OnSmallConfirm()
	{
		isActive = false;
		
		PlaySoundById(UISound.CLICK_SOUND);

		ItemDeselect();
		prefabGO.SetActive(false);
		
		if (targetMono != null && targetConfirmFunc != null)
		{
			targetMono.SendMessage(targetConfirmFunc);
		}
		
		if (onPopupDone != null)
		{
			onPopupDone();
		}
	}

	// Update is called once per frame
	public override void Update()
	{
		base.Update();
	}
	
	/// <summary>
	/// Opens the keyboard once per request, then polls it each fixed step. A result is used only
	/// when the keyboard is done and not canceled, and clearing keyboard afterward handles each
	/// result once. OnEditName relies on spText having been set by TakeUserName.
	/// </summary>
	public void FixedUpdate()
	{
			if (openKeyBoard == true)
			{
				openKeyBoard = false;
				keyboard = TouchScreenKeyboard.Open(textInput, TouchScreenKeyboardType.ASCIICapable);
			}

			if (keyboard != null)
			{
				if (keyboard.done == true && !keyboard.wasCanceled)
				{
					textInput = keyboard.text;
                    // Logs the typed text unless the password label is the target.
                    if (spText != pwdText)
                        print("Keyboard Text: " + textInput);
                    if (!isTwitterInput)
                        {
                            string sComp = string.Empty;
                            // Outside the login form, runs of non-word characters split the text
                            // and the pieces are joined, then cut to 14 characters. For example,
                            // "Snow Rider!" becomes "SnowRider", and "abc-def_ghi jkl mno" joins
                            // to "abcdef_ghijklmno" (underscore is a word character), which is cut
                            // to "abcdef_ghijklm".
                            string[] sSegments = System.Text.RegularExpressions.Regex.Split(textInput, @"\W+");
                            foreach (string s in sSegments) 
                                {
                                print(s);
                                    if (s.Length > 0)
                                        sComp += s;
                                }
                                
                            
                            if (sComp.Length > 14)
                                {
                                textInput = sComp.Substring(0, 14);
                                }
                            else
                                {
                                textInput = sComp;
                                }
                        }
                    else
                        {
                            // In the login form the name is stored at once. The password is kept
                            // for this session in twPassword and also stored only while the
                            // remember flag is 1, or unset.
                            if (spText == userNameText)
                            {
                                PlayerPrefs.SetString (CONST.KEY_TWITTER_NAME, textInput);
                            }
                            else
                            {
                                twPassword = textInput;
                                if (PlayerPrefs.GetInt(CONST.KEY_REMEMBER_TWITTER_INFO, 1) == 1)
                                    PlayerPrefsExt.SetString (CONST.KEY_TWITTER_PWD, textInput);
                            }
                        }
                    keyboard = null;
                    // Shows the final text uppercased in whichever label spText points at.
                    spText.Text = textInput.ToUpper();
				}
			}
	}
	
	
	#endregion
}
