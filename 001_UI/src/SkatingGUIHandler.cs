/*
 * Builds and runs the in-game touch HUD for skating, and turns touch, tilt or controller input
 * into the shared SkatingEngine fields (button_U/D/L/R, pressureX/Y, vRot, button_1..4) that steer
 * the skater. Init loads the element and text prefabs, wires the analog stick and the four action
 * buttons, applies saved opacity, steering and truck settings, logs them to analytics, and leaves
 * everything hidden until StartGame reveals it. Each frame update_UI sends control to the
 * edit-mode handler while paused, or to the stick path (UpdateUIForNormalMode, UpdateGameValue,
 * UpdateButtonControl) or the controller path (UpdateXperiaKeyPad) while playing. Init must run
 * before update_UI, because it creates the GUI_INFO records and button references that the frame
 * code reads. Pausing adds a SkatingInGameOption component and resuming destroys it, and
 * ingameOption holds that component in between.
 */
using UnityEngine;
using System.Collections.Generic;
using DorbeBex;

public class SkatingGUIHandler : MonoBehaviour
{
		/// <summary>
		/// Added to the (DELTA_RATIO, 1, 1) scale of both UI roots, so x becomes DELTA_RATIO +
		/// 0.005, y becomes 1.005 and z stays 1.
		/// </summary>
		public static Vector3 LOCAL_SCALE_FIX = new Vector3 (0.005f, 0.005f, 0f);
		/// <summary>
		/// Static roots shared across the scene; every stick, button and pickup-icon lookup
		/// searches children of UI_ELEMENTS_GO by name.
		/// </summary>
		public static GameObject UI_ELEMENTS_GO = null;
		public static GameObject UI_TEXT_GO = null;
		/// <summary>
		/// Child of UI_ELEMENTS_GO that stays visible during the intro and is destroyed in
		/// StartGame.
		/// </summary>
		public static GameObject CINEMATIC_GO = null;
		/// <summary>
		/// Receives every input value this class computes; it must be assigned before update_UI
		/// runs or any button delegate fires.
		/// </summary>
		public SkatingEngine gScript;
		/// <summary>
		/// Set in Init rather than Awake, so it stays null until Init has been called.
		/// </summary>
		public static SkatingGUIHandler INSTANCE = null;

		public static bool UIPAD_VISIBLE = true;
		public SkatingEditModeHandler editModeHandler;

		/// <summary>
		/// Compared against CONST.NORMAL_MODE and CONST.EDIT_MODE; ChangeUIMode is the only method
		/// here that changes it.
		/// </summary>
		public bool MODE = CONST.NORMAL_MODE;
		private Vector3 inputPos;
		private Vector3 stickPosition = Vector3.zero;

		/// <summary>
		/// Placeholder value; Init replaces it with the top 10% strip of the screen, and touches
		/// there never take the stick.
		/// </summary>
		private Rect UpperUI = new Rect (0, 270, 480, 50);

		private Transform stick;
		private Transform stickBase;
		private bool isStick = false;

		private Vector3 stickOrigin;
		/// <summary>
		/// World-space radius that the stick knob may travel from its origin, set from
		/// CONST.IPHONE_STICK_RADIUS in Init.
		/// </summary>
		private float sRadius;
		/// <summary>
		/// Finger that currently owns the stick, or -1 when none does; being static, the value is
		/// shared by all instances.
		/// </summary>
		private static int currentFingerId = -1;
		/// <summary>
		/// Only one touch action button may be held at a time: a PRESS is accepted only while this
		/// is NotActive, and only the owning button's release clears it.
		/// </summary>
		public ButtonInput activeButton = ButtonInput.NotActive;
		/// <summary>
		/// Cleared by UpdateButtonControl once the matching gScript.last_N timestamp is old enough;
		/// the mapping is crossed, so p1 drives button_2 and p2 drives button_1.
		/// </summary>
		public bool p1 = false;
		public bool p2 = false;
		public bool p3 = false;
		public bool p4 = false;
		/// <summary>
		/// Read from PlayerPrefs by sync_stick_lock; while true, the stick base stays put instead
		/// of jumping to touches in the side or bottom blocks.
		/// </summary>
		private bool isStickLock = false;
		/// <summary>
		/// True when the owning finger is outside both UpperUI and ButtonUIBlock, which allows the
		/// base to be relocated.
		/// </summary>
		private bool isTouched = false;
		private bool uiInitialized = false;
		private bool isStickTouched = false;

		/// <summary>
		/// Each record pairs a button with the center point measured at zero offset; that center
		/// turns a world target into an offset in UpdateUIForNormalMode.
		/// </summary>
		private GUI_INFO stickBaseGuiInfo;
		private GUI_INFO stickGuiInfo;

		private float XP_XTRA_STEERING_FACTOR = 0.5f;
		/// <summary>
		/// Half of the screen on the playing-hand side, reserved for the action buttons so those
		/// touches never claim the stick.
		/// </summary>
		private Rect ButtonUIBlock;
		private UIButton grabBTN;
		private UIButton grindBTN;
		private UIButton kickBTN;
		private UIButton ollieBTN;
		private UIButton stickBTN;
		private UIButton stickBaseBTN;
		private float m_percentageX;
		private float m_percentageY;
		private float m_rotation;
		private float m_tiltRotation;
		private bool[] actionButton = new bool[4];
		private float stickRadius;
		/// <summary>
		/// Counts consecutive frames the owning finger has been treated as on the stick; once above
		/// zero it keeps the stick captured at any distance, and it returns to zero when no touches
		/// remain.
		/// </summary>
		private int stickTouchHoldCount;
		/// <summary>
		/// Stick deflection in the range 0 to 1, written by UpdateGameValue and returned by
		/// GetUIStickAxis.
		/// </summary>
		private float percentageX;
		private float percentageY;
		/// <summary>
		/// Smoothed left and right steering amounts for the controller path; valueY holds the
		/// rightward value despite its name, and velocityX and velocityY are the SmoothDamp state
		/// for each.
		/// </summary>
		private float valueX;
		private float valueY;
		private float velocityX;
		private float velocityY;
		/// <summary>
		/// Non-null while the pause menu exists; pasue_game creates it and resume_game destroys it
		/// and sets it back to null.
		/// </summary>
		private SkatingInGameOption ingameOption;
		/// <summary>
		/// Lower bound on the x scale in OnScreenResize, so a zero ratio cannot collapse the UI.
		/// </summary>
		protected float minWidthRatio = 0.01f;

		public void Init ()
		{
				INSTANCE = this;
				p1 = false;
				p2 = false;
				p3 = false;
				p4 = false;
				isStick = false;
				GameObject uiButtonGO = null;
				UIButton btn = null;
		
				// Tablets load a separate "_TABLET" prefab variant; both paths build the resource
				// path from the base path, the resolution text and the language suffix, and
				// stretch x by DELTA_RATIO.
				if (DeviceSettingsController.IsTablet ()) {
						UI_ELEMENTS_GO = Instantiate (Resources.Load (CONST.UI_PREFAB_BASE_PATH + CONST.GetResolutionText () + "/UI_elements_" + CONST.GetResolutionText () + "_TABLET" + CONST.PrefabLanguageSuffix)) as GameObject;
						UI_ELEMENTS_GO.transform.localScale = new Vector3 (CONST.DELTA_RATIO, 1, 1) + LOCAL_SCALE_FIX;
				} else {
						UI_ELEMENTS_GO = Instantiate (Resources.Load (CONST.UI_PREFAB_BASE_PATH + CONST.GetResolutionText () + "/UI_elements_" + CONST.GetResolutionText () + CONST.PrefabLanguageSuffix)) as GameObject;
						UI_ELEMENTS_GO.transform.localScale = new Vector3 (CONST.DELTA_RATIO, 1, 1) + LOCAL_SCALE_FIX;
				}
		
				UI_TEXT_GO = Instantiate (Resources.Load (CONST.UI_PREFAB_BASE_PATH + CONST.GetResolutionText () + "/UI_text_" + CONST.GetResolutionText () + CONST.PrefabLanguageSuffix)) as GameObject;
				UI_TEXT_GO.transform.localScale = new Vector3 (CONST.DELTA_RATIO, 1, 1) + LOCAL_SCALE_FIX;

				UI_ELEMENTS_GO.name = "RR_UI_ELEMENTS";
				UI_TEXT_GO.name = "RR_UI_TEXT";

				// The elements prefab must contain a child named CINEMATIC, because the log on the
				// next line dereferences it.
				CINEMATIC_GO = Utils.FindChildByName (UI_ELEMENTS_GO, "CINEMATIC", false);
		
				Debug.Log (CINEMATIC_GO.name);

				stick = Utils.FindChildByName (UI_ELEMENTS_GO, "UI_analog_stick", false).transform;
				stickBase = Utils.FindChildByName (UI_ELEMENTS_GO, "UI_analog_stick_base", false).transform;
				stickBaseGuiInfo = new GUI_INFO ();
				stickBaseGuiInfo.element = (stickBase.GetComponent (typeof(UIButton)) as UIButton);
				stickBaseGuiInfo.centerPos = Vector3.zero;
		
				// The named handler methods are empty; the stick is handled by polling touches in
				// UpdateUIForNormalMode, and the delegates only set isStickTouched.
				stickBaseGuiInfo.element.scriptWithMethodToInvoke = this;
				stickBaseGuiInfo.element.methodToInvoke = "stickBaseButtonPressed";
				stickBaseGuiInfo.element.AddInputDelegate (stickBaseButtonDelegate);
				stickGuiInfo = new GUI_INFO ();
				stickGuiInfo.element = (stick.GetComponent (typeof(UIButton)) as UIButton);
				stickGuiInfo.centerPos = Vector3.zero;
		
				stickGuiInfo.element.scriptWithMethodToInvoke = this;
				stickGuiInfo.element.methodToInvoke = "stickButtonPressed";
				stickGuiInfo.element.AddInputDelegate (stickButtonDelegate);
		
				// The same stick and base objects, whose UIButton components are fetched again by
				// type name; the frame code reads offsets, widths and center points through these
				// fields.
				stickBTN = stick.gameObject.GetComponent ("UIButton") as UIButton;
				stickBaseBTN = stickBase.gameObject.GetComponent ("UIButton") as UIButton;

		
				// The four action buttons are found by child name, and each gets a delegate that
				// enforces the single-active-button rule through activeButton.
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, "UI_hud_grab", false);
				grabBTN = uiButtonGO.GetComponent ("UIButton") as UIButton;	
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, "UI_hud_grind", false);
				grindBTN = uiButtonGO.GetComponent ("UIButton") as UIButton;
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, "UI_hud_kick", false);
				kickBTN = uiButtonGO.GetComponent ("UIButton") as UIButton;	
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, "UI_hud_ollie", false);
				ollieBTN = uiButtonGO.GetComponent ("UIButton") as UIButton;
					
				grindBTN.AddInputDelegate (grindButtonDelegate);
				grabBTN.AddInputDelegate (grabButtonDelegate);
				kickBTN.AddInputDelegate (kcikButtonDelegate);
				ollieBTN.AddInputDelegate (ollieButtonDelegate);
				
				// The timer HUD doubles as the pause button and calls pasue_game by name when
				// pressed.
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, "UI_timer_hud", false);
				
				btn = uiButtonGO.GetComponent ("UIButton") as UIButton;
				btn.scriptWithMethodToInvoke = this;
				btn.methodToInvoke = "pasue_game";
				// Loads the saved stick-lock setting before the first frame reads isStickLock.
				sync_stick_lock ();
		
				// With no saved value the level defaults to MAX, which set_opacity maps to alpha
				// 1.0.
				OpacityLevel opacityLevel = (OpacityLevel)PlayerPrefs.GetInt (CONST.KEY_UI_OPACITY, (int)OpacityLevel.MAX);
				set_opacity (opacityLevel);
		
				SteeringSystem steertype = (SteeringSystem)PlayerPrefs.GetInt (CONST.KEY_STEERING_MODE, (int)SteeringSystem.TOUCH_PAD);

				CONST.STERRING_TYPE = steertype;
				// Steering strength falls as the stored truck level rises: a stored 0 gives 5.0 ×
				// STEERING_FACTOR, and a stored 4 gives 5 / 5 = 1.0 × STEERING_FACTOR.
				CONST.STEERING_VALUE = (5.0f / ((float)(PlayerPrefs.GetInt (CONST.KEY_TRUCKS_TYPE, (int)TruckLevel.EIGHT_PACK) + 1))) * CONST.STEERING_FACTOR;
				Debug.Log ("CONST.STEERING_VALUE-> " + CONST.STEERING_VALUE);
				// Pickup item icons are hidden in every mode except Career.
				if (CONST.GAME_MODE != GameMode.Career) {
						hide_pickup_item ();
				}
		
				// Rebuilt from the real screen size; Unity screen coordinates start at the bottom,
				// so y = 0.9 × height is the top strip.
				UpperUI.x = 0;
				UpperUI.y = Screen.height * 0.9f;
				UpperUI.width = Screen.width;
				UpperUI.height = Screen.height * 0.1f;
				// The edit-mode handler is added as a component here; it supplies the saved stick
				// offsets, the hand setting and the side and bottom relocation blocks used by the
				// frame code.
				editModeHandler = gameObject.AddComponent (typeof(SkatingEditModeHandler)) as SkatingEditModeHandler;
				editModeHandler.InitializeEditMode ();
				sRadius = CONST.IPHONE_STICK_RADIUS;
				// Uses the current CONST.PLAYING_HAND; ChangeUIMode and OnScreenResize compute it
				// again later.
				RefreshButtonUIBlock ();

				// Each setting is sent as its own analytics event carrying a single key and value.
				Dictionary<string, string> eventParams;
				eventParams = new Dictionary<string, string> ();
				eventParams.Add ("Orientation", SkatingEditModeHandler.GetHandSettings ().ToString ());
				DorbeBexs.GetInstance ().Analytics.LogEventWithParameters ("ControlsOrientation", eventParams);

				eventParams = new Dictionary<string, string> ();
				eventParams.Add ("ControlsOpacity", opacityLevel.ToString ());
				DorbeBexs.GetInstance ().Analytics.LogEventWithParameters ("ControlsButtonsOpacity", eventParams);

				TruckLevel truckLevel = (TruckLevel)PlayerPrefs.GetInt (CONST.KEY_TRUCKS_TYPE, (int)TruckLevel.EIGHT_PACK);
				eventParams = new Dictionary<string, string> ();
				eventParams.Add ("Settings", truckLevel.ToString ());
				DorbeBexs.GetInstance ().Analytics.LogEventWithParameters ("TrucksSettings", eventParams);


				eventParams = new Dictionary<string, string> ();
				eventParams.Add ("Mode", steertype.ToString ());
				DorbeBexs.GetInstance ().Analytics.LogEventWithParameters ("SteeringMode", eventParams);

				// The layout ID is one-based, so a stored 0 is logged as "LAYOUT_1".
				string layoutID = "LAYOUT_" + (PlayerPrefs.GetInt (CONST.KEY_UI_LAYOUT, (int)UILayouts.LAYOUT_1) + 1);
				eventParams = new Dictionary<string, string> ();
				eventParams.Add ("Layout", layoutID);
				DorbeBexs.GetInstance ().Analytics.LogEventWithParameters ("ControlsLayout", eventParams);


				// Order matters: CINEMATIC_GO is a child of UI_ELEMENTS_GO, so the first broadcast
				// hides it too, and the third one shows it again while the rest stays hidden until
				// StartGame.
				UI_ELEMENTS_GO.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);
				UI_TEXT_GO.BroadcastMessage ("Hide", true, SendMessageOptions.DontRequireReceiver);
				CINEMATIC_GO.BroadcastMessage ("Hide", false, SendMessageOptions.DontRequireReceiver);
				// Pickup icons are made non-interactive; they only show state.
				disabe_input ();
		}

		void Start ()
		{
		
				// Any loading screens still present are destroyed once the HUD starts.
				LoadingScreenHandler[] loadingScreenArray = (LoadingScreenHandler[])FindObjectsOfType (typeof(LoadingScreenHandler));
				foreach (LoadingScreenHandler ls in loadingScreenArray) {
						Destroy (ls.gameObject);
				}

				// Subscribes to screen-resize notifications; OnDestroy removes the handler.
				SyviTia.Instance.onScreenResize += OnScreenResize;
		}

		void OnEnable ()
		{
				// Cancel resumes from pause, while device-back and start both use OnStart to
				// toggle pause; OnDisable unbinds the same three so a disabled HUD gets no events.
				RRInput.Instance.BindCancelEvent (OnControllerBack);
				RRInput.Instance.BindDeviceBackEvent (OnStart);
				RRInput.Instance.BindStartEvent (OnStart);
		}

		void OnDisable ()
		{
				RRInput.Instance.UnbindCancelEvent (OnControllerBack);
				RRInput.Instance.UnbindDeviceBackEvent (OnStart);
				RRInput.Instance.UnbindStartEvent (OnStart);
		}

		void OnControllerBack (ref eInputEvent evt)
		{
				Debug.Log ("OnControllerBack-->>> " + this.GetType ().ToString ());
				// Acts only on events no other listener has consumed, and only while paused with
				// no local popup open; setting isDirty marks the event as handled for later
				// listeners.
				if (!evt.isDirty 
						&& CONST.GAME_STATE == GameState.PAUSE_MENU 
						&& !ingameOption.IsShowingLocalPopup ()) {
						resume_game ();
						evt.isDirty = true;
				}
		}
		
		void OnStart (ref eInputEvent evt)
		{
				// Toggles pause: while paused it resumes unless a local popup is showing, and
				// while playing it opens the pause menu.
				if (!evt.isDirty) {
						if (CONST.GAME_STATE == GameState.PAUSE_MENU) {
								if (!ingameOption.IsShowingLocalPopup ()) {
										resume_game ();
										evt.isDirty = true;
								}
						} else if (CONST.GAME_STATE == GameState.PLAYING) {
								pasue_game ();
								evt.isDirty = true;		
						}
				}
		}
		
		void OnDeviceBack (ref eInputEvent evt)
		{
				Debug.Log ("OnControllerBack-->>> " + this.GetType ().ToString ());
				if (!evt.isDirty) {
						if (CONST.GAME_STATE == GameState.PAUSE_MENU) {
								if (!ingameOption.IsShowingLocalPopup ()) {
										resume_game ();
										evt.isDirty = true;
								}
						} else if (CONST.GAME_STATE == GameState.PLAYING) {
								pasue_game ();
								evt.isDirty = true;		
						}
				}
		}
		
		void OnApplicationFocus (bool aHasFocus)
		{
				// Losing focus during play opens the pause menu; pasue_game itself checks for
				// PLAYING and a null ingameOption, so repeated focus loss adds no second menu.
				if (!aHasFocus && CONST.GAME_STATE != GameState.PAUSE_MENU) {
						pasue_game ();
				}
		}
		
		void OnGamePadOpen ()
		{
				hide_UI_pad ();
		}
		
		void OnGamePadClose ()
		{
				show_UI_pad ();
		}

		public void StartGame ()
		{
				// Reveals the HUD hidden by Init and destroys the cinematic object, so
				// CINEMATIC_GO refers to a destroyed object from then on.
				UI_ELEMENTS_GO.BroadcastMessage ("Hide", false, SendMessageOptions.DontRequireReceiver);
				UI_TEXT_GO.BroadcastMessage ("Hide", false, SendMessageOptions.DontRequireReceiver);
				Destroy (CINEMATIC_GO);
				SkatingScoreHandler.INSTANCE.StartGame ();

				// With controller input, the touch stick and buttons are hidden at once; update_UI
				// keeps them hidden on every playing frame.
				if (CONST.GetInputMode () != InputMode.TOUCH_MODE) {
						UIPAD_VISIBLE = true;
						hide_UI_pad ();
				}
		}
		
		void grindButtonDelegate (ref POINTER_INFO ptr)
		{		
				// A PRESS claims the button only when none is active; NO_CHANGE and DRAG repeat
				// the action on every pointer update while this button owns the slot, and any
				// release or move-off frees the slot only if this button holds it. For example,
				// while grab is held, a grind press is ignored until grab is released.
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && activeButton == ButtonInput.NotActive) {
						activeButton = ButtonInput.GrindButton;
						gScript.apply_button1 ();
				} else if ((ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) && activeButton == ButtonInput.GrindButton) {
						gScript.apply_button1 ();
				} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) {
						if (activeButton == ButtonInput.GrindButton) {
								activeButton = ButtonInput.NotActive;
						}
				}
		}

		void grabButtonDelegate (ref POINTER_INFO ptr)
		{			
				// Besides the shared rule, grab also refuses a new press while gScript.myStat is
				// "bail".
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && activeButton == ButtonInput.NotActive
						&& gScript.myStat != "bail") {
						activeButton = ButtonInput.GrabButton;
						gScript.apply_button2 ();
				} else if ((ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) && activeButton == ButtonInput.GrabButton) {
						gScript.apply_button2 ();
				} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) {
						if (activeButton == ButtonInput.GrabButton) {
								activeButton = ButtonInput.NotActive;
						}
				}
		}
		void kcikButtonDelegate (ref POINTER_INFO ptr)
		{		
				// Same ownership rules as the grind delegate, driving apply_button3.
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && activeButton == ButtonInput.NotActive) {
						activeButton = ButtonInput.KickButton;
						gScript.apply_button3 ();
				} else if ((ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) && activeButton == ButtonInput.KickButton) {
						gScript.apply_button3 ();
				} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) {
						if (activeButton == ButtonInput.KickButton) {
								activeButton = ButtonInput.NotActive;
						}
				}
		}

		void ollieButtonDelegate (ref POINTER_INFO ptr)
		{		
				
				// Same ownership rules as the grind delegate, driving apply_button4.
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && activeButton == ButtonInput.NotActive) {
						activeButton = ButtonInput.OllieButton;
						gScript.apply_button4 ();
				} else if ((ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) && activeButton == ButtonInput.OllieButton) {
						gScript.apply_button4 ();
				} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF) {
						if (activeButton == ButtonInput.OllieButton) {
								activeButton = ButtonInput.NotActive;
						}
				}
		}

		public void ChangeUIMode (bool _mode)
		{
				MODE = _mode;
				// Normal mode recomputes the button half of the screen; edit mode hands the layout
				// to the edit handler.
				if (MODE == CONST.NORMAL_MODE) {
						RefreshButtonUIBlock ();
				} else {
						editModeHandler.UpdateEditMode ();
				}
				// Forces update_UI to measure centers and apply saved offsets again on the next
				// frame.
				uiInitialized = false;
		}

		private void RefreshButtonUIBlock ()
		{
				// For example, on a 1920×1080 screen right-handed play gives Rect(960, 0, 960,
				// 1080), and left-handed play gives Rect(0, 0, 960, 1080).
				if (CONST.PLAYING_HAND == PlayingHand.Right) {
						ButtonUIBlock = new Rect (Screen.width / 2f, 0, Screen.width / 2f, (float)Screen.height);
				} else {
						ButtonUIBlock = new Rect (0, 0, Screen.width / 2f, (float)Screen.height);
				}
		}

		public void update_UI ()
		{
				// First pass only: offsets are zeroed so the measured centers are the unshifted
				// positions, and only then are the saved offsets applied; reversing this order
				// would build the saved offset into centerPos.
				if (uiInitialized == false) {
						uiInitialized = true;
						stickBaseGuiInfo.element.SetOffset (Vector3.zero);
						stickGuiInfo.element.SetOffset (Vector3.zero);
						stickBaseGuiInfo.centerPos = stickBaseGuiInfo.element.GetCenterPoint ();
						stickGuiInfo.centerPos = stickGuiInfo.element.GetCenterPoint ();
						stickBaseGuiInfo.element.SetOffset (SkatingEditModeHandler.GetUIData (CONST.KEY_STICK_BASE_OFFSET));
						stickGuiInfo.element.SetOffset (SkatingEditModeHandler.GetUIData (CONST.KEY_STICK_OFFSET));
			
						stickOrigin = stickGuiInfo.element.GetCenterPoint ();
						grabBTN.SetOffset (Vector3.zero);
						grindBTN.SetOffset (Vector3.zero);
						kickBTN.SetOffset (Vector3.zero);
						ollieBTN.SetOffset (Vector3.zero);
				
						// The hand setting is loaded from the saved layout, and the edit handler
						// positions the buttons for it.
						CONST.PLAYING_HAND = SkatingEditModeHandler.GetHandSettings ();
						editModeHandler.setHandPosition (CONST.PLAYING_HAND);
				}
				// Edit mode runs only while paused; input is read only in PLAYING, and in any
				// other state the frame does nothing.
				if (MODE == CONST.EDIT_MODE && CONST.GAME_STATE == GameState.PAUSE_MENU) {
						editModeHandler.UpdateUIForEditMode ();
				} else if (CONST.GAME_STATE == GameState.PLAYING) {
						if (CONST.GetInputMode () != InputMode.TOUCH_MODE) {
								hide_UI_pad ();
								UpdateXperiaKeyPad ();		
						} else {
								show_UI_pad ();
								UpdateUIForNormalMode ();
						}
				}
		}

		void UpdateUIForNormalMode ()
		{
				// With inEditor false, the loop reads only Input touches and never the mouse.
				bool inEditor = false;

				Vector3 touchPosition = Vector3.zero;
				bool stickTouched = false;
				int fingerID = -1;
				Vector3 touch = Vector3.zero;
				if (Input.touchCount > 0 || (inEditor && Input.GetMouseButton (0))) {
						for (int i = 0; i < Input.touchCount || (inEditor && i < 1); i++) {
								Touch t = new Touch ();
								if (inEditor) {
										touch = Input.mousePosition;
										fingerID = 0;
								} else {
										t = Input.GetTouch (i);
										touch = t.position;
										fingerID = t.fingerId;
								}

								if (inEditor || t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary) {

										// Ownership rule: the first active touch outside UpperUI
										// and ButtonUIBlock takes the stick, so a finger that
										// lands on a button never steals it.
										if (currentFingerId == -1) {
												if ((UpperUI.Contains (touch) || ButtonUIBlock.Contains (touch))) {
														currentFingerId = -1;
												} else {
														currentFingerId = fingerID;
												}

										}
										if (currentFingerId == fingerID) {
												touchPosition = touch;

												if (UpperUI.Contains (touchPosition)) {
														isTouched = false;
												} else {
														if (ButtonUIBlock.Contains (touchPosition)) {
																isTouched = false;
														} else {
																isTouched = true;
														}

														// The touch is converted to world space at depth 10
														// and measured from the stick base center, whose x
														// is scaled by DELTA_RATIO to match the stretched
														// UI.
														Vector3 inputStickPos = stickBaseGuiInfo.element.renderCamera.ScreenToWorldPoint (new Vector3 (touchPosition.x, touchPosition.y, 10));
														stickOrigin = stickBaseBTN.GetCenterPoint ();
														stickOrigin.x = stickOrigin.x * CONST.DELTA_RATIO;
														stickOrigin.z = -15;

														Vector3 tp = inputStickPos - stickOrigin;

														float magnitude = tp.magnitude;

														// The finger captures the stick when it is within
														// MAGNITUDE_FACTOR of the base or when it already
														// held the stick on an earlier frame.
														if (magnitude < CONST.MAGNITUDE_FACTOR || stickTouchHoldCount > 0 || stickTouchHoldCount > 0) {
																stickTouched = true;
																stickTouchHoldCount++;
														} else {
																stickTouchHoldCount = 0;
														}
												}
										}
								} else if (fingerID == currentFingerId) {
										currentFingerId = -1;
								}

						}
						// Touches remain but none owns the stick, so the stick returns to rest and
						// input is cleared.
						if (currentFingerId == -1) {
								isTouched = false;
								stickTouched = false;
								reset_stick ();
						}
				} else {
						isTouched = false;
						stickTouched = false;
						reset_stick ();
						currentFingerId = -1;
						stickTouchHoldCount = 0;
				}
				// touch2 is the touch direction scaled to length sRadius, a point on the rim, and
				// each axis is clamped to that rim. Example: origin (0,0), sRadius 1, touch (3,4):
				// magnitude 5, rim (0.6,0.8), so the knob sits at (0.6,0.8); a touch at (0.3,0.4)
				// stays at (0.3,0.4).
				if (stickTouched && (isStickLock || stickTouchHoldCount > 0)) {
						stickRadius = stickBaseBTN.width / 2.0f;
						Vector3 inputStickPos = stickBaseGuiInfo.element.renderCamera.ScreenToWorldPoint (new Vector3 (touchPosition.x, touchPosition.y, 10));
						Vector3 touch1 = inputStickPos - stickOrigin;		
						float magnitude = touch1.magnitude;
				
						Vector3 normalized = Vector3.zero;
				
						if (magnitude > float.Epsilon)
								normalized = touch1 / magnitude;
				
						Vector3 touch2 = touch1 * (sRadius / magnitude);
						float limitX = stickOrigin.x + touch2.x;
						float limitY = stickOrigin.y + touch2.y;
				
						float stickX = inputStickPos.x;
						float stickY = inputStickPos.y;
				
						if ((stickX > stickOrigin.x && stickX >= limitX) || (stickX < stickOrigin.x && stickX < limitX))
								stickX = limitX;
				
						if ((stickY > stickOrigin.y && stickY >= limitY) || (stickY < stickOrigin.y && stickY <= limitY))
								stickY = limitY;
				
						// posDiff is divided by stickRadius and then multiplied back, so the knob
						// offset is the base offset plus the clamped world displacement.
						Vector2 posDiff = (new Vector2 (stickX, stickY) - new Vector2 (stickOrigin.x, stickOrigin.y)) / stickRadius;
				
				
						stickBTN.SetOffset (stickBaseBTN.offset + new Vector3 (posDiff.x * stickRadius, posDiff.y * stickRadius, 0));
						UpdateGameValue (stickX, stickY, limitX, limitY, inputStickPos.x, inputStickPos.y);
				} else {
						// With the stick unlocked and a free touch, the base jumps to the touch
						// when it lies in the side or bottom block, with y held between 7.5% and
						// 80% of screen height; for example, on a 1000-pixel screen y 900 becomes
						// 800.
						if (!isStickLock && isTouched) {
								if (editModeHandler.SideUIBlock.Contains (touchPosition) || editModeHandler.BottomUIBlock.Contains (touchPosition)) {
										float tempY = 0;
										if ((touchPosition.y / Screen.height) > 0.8f) {

												tempY = 0.8f * Screen.height;
										} else if ((touchPosition.y / Screen.height) < 0.075f) {
												tempY = 0.075f * Screen.height;
										} else {
												tempY = touchPosition.y;
										}
										UIButton stick_base = stickBaseGuiInfo.element;
										Vector3 inputStickPos = stick_base.renderCamera.ScreenToWorldPoint (new Vector3 (touchPosition.x, tempY, 10));
										// Offset equals target minus the zero-offset center, so
										// each element's center lands on the touch point;
										// stickOrigin is then refreshed for the next frame.
										stick_base.SetOffset (inputStickPos - stickBaseGuiInfo.centerPos);
										stickGuiInfo.element.SetOffset (inputStickPos - stickGuiInfo.centerPos);
										stickOrigin = stickGuiInfo.element.GetCenterPoint ();			
								}
						}

						// Without stick input the target heading is the current heading, so the
						// skater does not turn.
						gScript.vRot = gScript.m_trans.eulerAngles.y;
				}
				// The action-button flags expire on every frame, whether or not the stick is in
				// use.
				UpdateButtonControl ();
		
				// Tilt runs after the stick code, so its vRot wins. angle = 45 × acceleration.x ×
				// STEERING_VALUE; for example, 0.5 × 45 × 1.0 gives 22.5 degrees right of
				// cb_root_trans. A bail leaves vRot alone but still updates the pressures.
				if (CONST.STERRING_TYPE == SteeringSystem.TILT) {
						if (!gScript.isMoveingLock) {
								Vector3 dir = Input.acceleration;
								float angle = 45.0f * dir.x * CONST.STEERING_VALUE;
								if (gScript.myStat != "bail")
										gScript.vRot = gScript.cb_root_trans.eulerAngles.y + angle;
								gScript.pressureX = Mathf.Abs (dir.y);
								gScript.pressureY = Mathf.Abs (dir.x);
						}
				}

		}

		private void stickButtonDelegate (ref POINTER_INFO ptr)
		{
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) {
						isStickTouched = true;
				} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
						isStickTouched = true;
				}
		}
		
		private void stickBaseButtonDelegate (ref POINTER_INFO ptr)
		{
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) {
						isStickTouched = true;
				} else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
						isStickTouched = true;
				}
		}

		private void stickButtonPressed ()
		{
		}
		
		private void stickBaseButtonPressed ()
		{
				
		}

		public Vector2 GetUIStickAxis ()
		{
				// Returns the last computed deflection; reset_stick does not clear these, so the
				// values remain after the finger lifts.
				return new Vector2 (percentageX, percentageY);
		}

		void UpdateGameValue (float stickX, float stickY, float limitX, float limitY, float touchX, float touchY)
		{
				// dx compares horizontal distance only, while dy uses the full 2D distance.
				// Example: origin (0,0), rim (0.6,0.8), knob (0.3,0.4) gives dx1 0.3 over dx2 0.6,
				// which is 0.5, and dy1 0.5 over dy2 1.0, which is 0.5.
				float dx1 = Vector3.Distance (new Vector3 (stickX, 0, 1), new Vector3 (stickOrigin.x, 0, 1));
				float dx2 = Vector3.Distance (new Vector3 (limitX, 0, 1), new Vector3 (stickOrigin.x, 0, 1));
		
				float dy1 = Vector3.Distance (new Vector3 (stickX, stickY, 1), new Vector3 (stickOrigin.x, stickOrigin.y, 1));
				float dy2 = Vector3.Distance (new Vector3 (limitX, limitY, 1), new Vector3 (stickOrigin.x, stickOrigin.y, 1));
		
        
				// A zero distance yields 0 instead of dividing by zero, and the ratio is clamped
				// to [0,1].
				if ((dx1 > 0) & (dx2 > 0))
						percentageX = Mathf.Clamp (dx1 / dx2, 0, 1);
				else
						percentageX = 0;
        		
        
				if ((dy1 > 0) & (dy2 > 0))
						percentageY = Mathf.Clamp (dy1 / dy2, 0, 1);
				else
						percentageY = 0;
    
				// Only the steering mode whose enum value is 0 takes its pressures from the stick;
				// in tilt mode UpdateUIForNormalMode sets them from the accelerometer.
				if ((int)CONST.STERRING_TYPE == 0) {
						gScript.pressureX = percentageX;
						gScript.pressureY = percentageY;
				}
		
				// pivotStart points straight up from the origin and the z parts cancel, so angle
				// is the unsigned 2D angle from up, 0 to 180, with no side information.
				Vector3 pivotStart = new Vector3 (stickOrigin.x, stickOrigin.y + sRadius, 1) - new Vector3 (stickOrigin.x, stickOrigin.y, 1);
		
				Vector3 touchDir = new Vector3 (touchX, touchY, 1) - new Vector3 (stickOrigin.x, stickOrigin.y, 1);
				float angle = Vector3.Angle (pivotStart, touchDir);
				bool deadZone = false;
				// Up to 135 degrees counts as the steering zone, and below 85 degrees with any
				// deflection the skater is also pushed; for example, a touch straight right (90)
				// steers without pushing.
				if (angle <= 135) {
						if (angle < 85 && dy1 > 0)
								gScript.push_skater ();
						deadZone = true;
				} else {
						deadZone = false;
				}
		
				if (deadZone && (int)CONST.STERRING_TYPE == 0 && gScript.myStat != "bail" && !gScript.isMoveingLock) {
						// angle is at most 135 here, so the ratio is at most 1. For example, 90
						// degrees gives Lerp(0, 45, 0.667) = 30 × STEERING_VALUE, added when the
						// knob is right of the origin and subtracted when left.
						float temp = Mathf.Clamp (angle / 135, 0, 135);
						float tempAngle = (Mathf.Lerp (0, 45, temp) * CONST.STEERING_VALUE);
						if (stickX > stickOrigin.x) {
								gScript.vRot = gScript.cb_root_trans.eulerAngles.y + tempAngle;
						} else {
								gScript.vRot = gScript.cb_root_trans.eulerAngles.y - tempAngle;
						}
				} else {
						gScript.vRot = gScript.m_trans.eulerAngles.y;
				}
		
				gScript.button_U = false;
				gScript.button_D = false;
				gScript.button_L = false;
				gScript.button_R = false;
		
				// Direction flags: below 45 is up only, 45 to below 90 is left or right, exactly
				// 90 sets nothing, above 90 to below 135 is a side only, 135 to 150 is down plus a
				// side, and above 150 is down only.
				if (angle < 90) {
						if (angle < 45) {
								gScript.button_U = true;
						} else if (touchX < stickOrigin.x) {
								gScript.button_L = true;
						} else {
								gScript.button_R = true;											
						}
				} else if (angle > 90) {
						if (angle <= 150) {
								if (angle >= 135)
										gScript.button_D = true;
								if (touchX < stickOrigin.x) {
										gScript.button_L = true;
								} else {
										gScript.button_R = true;											
								}
						} else {
								gScript.button_D = true;										
						}
				}

		}

		void UpdateButtonControl ()
		{
				bool activeFlag = true;
				// Each latch expires once its last press is old enough: p1 and p2 after 0.2 s, p3
				// after KICK_HOLD_TIME and p4 after OLLIE_HOLD_TIME. For example, last_1 at 10.0
				// and Time.time at 10.25 gives 0.25 > 0.2, so p1 and button_2 turn off.
				float t1 = Time.time - gScript.last_1;
				float t2 = Time.time - gScript.last_2;
				float t3 = Time.time - gScript.last_3;
				float t4 = Time.time - gScript.last_4;
				
				if (t1 > 0.2) {
						p1 = false;
				}
				if (t2 > 0.2) {
						p2 = false;
				}
				if (t3 > CONST.KICK_HOLD_TIME) {
						p3 = false;			
				}
				if (t4 > CONST.OLLIE_HOLD_TIME) {
						p4 = false;
				}		
				// activeFlag is always true, so each pair simply copies the latch into its engine
				// flag, using the crossed p1 to button_2 and p2 to button_1 mapping.
				if (p1 == false) {
						gScript.button_2 = false;
				} else if (p1 == activeFlag) {
						gScript.button_2 = true;
				}
				if (p2 == false) {
						gScript.button_1 = false;
				} else if (p2 == activeFlag) {
						gScript.button_1 = true;
				}
				if (p3 == false) {
						gScript.button_3 = false;			
				} else if (p3 == activeFlag) {
						gScript.button_3 = true;
				}
				if (p4 == false) {
						gScript.button_4 = false;			
				} else if (p4 == activeFlag) {
						gScript.button_4 = true;
				}
		}
		
		void UpdateXperiaKeyPad ()
		{
				float angle = 0;
				bool deadZone = true;
				bool btnActive = false;
				
				// Axis1 or Action1 means forward and Axis1 or Action3 means back; the keys stand
				// in for the analog axis.
				if (RRInput.Instance.GetAxis (RRInput.eAxis.Axis1) > 0 || RRInput.Instance.GetKey (RRInput.eKey.Action1)) {
						deadZone = false;
						gScript.button_U = true;
				} else {
						gScript.button_U = false;
				}
				if (RRInput.Instance.GetAxis (RRInput.eAxis.Axis1) < 0 || RRInput.Instance.GetKey (RRInput.eKey.Action3)) {
						deadZone = false;
						gScript.button_D = true;
				} else {
						gScript.button_D = false;
				}			
				// Left steering: valueX eases toward the axis value, or toward -1 for the key, and
				// its magnitude sets the angle, so a steady full left tends toward 45 ×
				// STEERING_VALUE degrees. The smoothing time scales with the frame time.
				if (RRInput.Instance.GetAxis (RRInput.eAxis.Axis0) < 0 || RRInput.Instance.GetKey (RRInput.eKey.Action0)) {		
						float temp = 0;
						if (RRInput.Instance.GetAxis (RRInput.eAxis.Axis0) < 0) {
								valueX = Mathf.SmoothDamp (valueX, RRInput.Instance.GetAxis (RRInput.eAxis.Axis0), ref velocityX, (Time.deltaTime * CONST.DEVICE_INPUT_SMOOTHING));
						} else if (RRInput.Instance.GetKey (RRInput.eKey.Action0)) {
								valueX = Mathf.SmoothDamp (valueX, -1, ref velocityX, (Time.deltaTime * CONST.DEVICE_INPUT_SMOOTHING));
						} else {
								valueX = 0;
						}
						temp = valueX;
						angle = (Mathf.Lerp (0, 45, Mathf.Abs (temp)) * CONST.STEERING_VALUE);
						gScript.vRot = gScript.cb_root_trans.eulerAngles.y - angle;
						gScript.button_L = true;
						deadZone = false;
				} else {
						gScript.button_L = false;
						valueX = 0;
				}
				// Right steering mirrors the left; the key target is -1, but only its magnitude is
				// used, and since this block runs second its vRot wins when both sides are held.
				if (RRInput.Instance.GetAxis (RRInput.eAxis.Axis0) > 0 || RRInput.Instance.GetKey (RRInput.eKey.Action2)) {		
						float temp = 0;
						if (RRInput.Instance.GetAxis (RRInput.eAxis.Axis0) > 0) {
								valueY = Mathf.SmoothDamp (valueY, RRInput.Instance.GetAxis (RRInput.eAxis.Axis0), ref velocityY, (Time.deltaTime * CONST.DEVICE_INPUT_SMOOTHING));
						} else if (RRInput.Instance.GetKey (RRInput.eKey.Action2)) {
								valueY = Mathf.SmoothDamp (valueY, -1, ref velocityY, (Time.deltaTime * CONST.DEVICE_INPUT_SMOOTHING));
						} else {
								valueY = 0;
						}
						temp = valueY;
						angle = (Mathf.Lerp (0, 45, Mathf.Abs (temp)) * CONST.STEERING_VALUE);
						gScript.vRot = gScript.cb_root_trans.eulerAngles.y + angle;
						gScript.button_R = true;
						deadZone = false;
				} else {
						gScript.button_R = false;		
						valueY = 0;
				}	
				// With no side held, the target heading is the current heading.
				if (gScript.button_L == false && gScript.button_R == false)
						gScript.vRot = gScript.m_trans.eulerAngles.y;	
		
				// Forward axis input pushes and sets pressureY to the axis value; the block below
				// overwrites pressureY whenever there is horizontal input.
				if (RRInput.Instance.GetAxis (RRInput.eAxis.Axis1) != 0) {
						if (RRInput.Instance.GetAxis (RRInput.eAxis.Axis1) > 0) {
								gScript.push_skater ();			
						}
						gScript.pressureY = RRInput.Instance.GetAxis (RRInput.eAxis.Axis1);			
				} else if (RRInput.Instance.GetKey (RRInput.eKey.Action1)) {
						gScript.push_skater ();
						gScript.pressureY = 1;
				} else if (RRInput.Instance.GetKey (RRInput.eKey.Action3)) {							
						gScript.pressureY = -1;
				} else {
						gScript.pressureY = 0;
				}
				if (Mathf.Abs (RRInput.Instance.GetAxis (RRInput.eAxis.Axis0)) > 0) {
						gScript.pressureY = Mathf.Abs (RRInput.Instance.GetAxis (RRInput.eAxis.Axis0));
				} else if (RRInput.Instance.GetKey (RRInput.eKey.Action2) || RRInput.Instance.GetKey (RRInput.eKey.Action0)) {
						gScript.pressureY = 1;
				} else if (!gScript.button_U && !gScript.button_D) {
						gScript.pressureY = 0;
				}
				if (Mathf.Abs (RRInput.Instance.GetAxis (RRInput.eAxis.Axis0)) > 0) {
						gScript.pressureX = Mathf.Abs (RRInput.Instance.GetAxis (RRInput.eAxis.Axis0));
				} else if (RRInput.Instance.GetKey (RRInput.eKey.Action2) || RRInput.Instance.GetKey (RRInput.eKey.Action0)) {
						gScript.pressureX = 1;
				} else {
						gScript.pressureX = 0;
				}
				// A movement lock zeroes both pressures after everything above has set them.
				if (gScript.isMoveingLock) {
						gScript.pressureX = gScript.pressureY = 0;
				}

				// Each held controller key fires its action on every frame: Action6 to
				// apply_button1, Space or Action4 to apply_button4, Action5 to apply_button2 and
				// Action7 to apply_button3.
				if (RRInput.Instance.GetKey (RRInput.eKey.Action6)) {				
						btnActive = true;
						gScript.apply_button1 ();
				}
				if (Input.GetKey (KeyCode.Space) || RRInput.Instance.GetKey (RRInput.eKey.Action4)) {				
						btnActive = true;
						gScript.apply_button4 ();
				}
				if (RRInput.Instance.GetKey (RRInput.eKey.Action5)) {				
						btnActive = true;
						gScript.apply_button2 ();
				}
				if (RRInput.Instance.GetKey (RRInput.eKey.Action7)) {				
						btnActive = true;
						gScript.apply_button3 ();
				}
				// With no key held, the touch-button slot is freed so a later press can claim it.
				if (!btnActive) {
						activeButton = ButtonInput.NotActive;
				}
				UpdateButtonControl ();
		}

		void keyboard_controls ()
		{
				gScript.pressureX = 1.0f;
				gScript.pressureY = 1.0f;
		
		
				if (Input.GetKey (KeyCode.W)) {
						gScript.button_U = true;
				} else {
						gScript.button_U = false;
				}			
		
				if (Input.GetKey (KeyCode.S)) {
						gScript.button_D = true;
				} else {
						gScript.button_D = false;
				}		
				
				if (Input.GetKey (KeyCode.A)) {
						gScript.button_L = true;
				} else {
						gScript.button_L = false;
				}			
				
				if (Input.GetKey (KeyCode.D)) {
						gScript.button_R = true;
				} else {
						gScript.button_R = false;
				}					
				
				if (Input.GetKey (KeyCode.H)) { 
						gScript.button_1 = true;
				} else {
						gScript.button_1 = false;
				}
				
				if (Input.GetKey (KeyCode.U)) {				
						gScript.button_2 = true;
				} else {
						gScript.button_2 = false;
				}
				
				if (Input.GetKey (KeyCode.K)) {				
						gScript.button_3 = true;
				} else {
						gScript.button_3 = false;
				}
				if (Input.GetKey (KeyCode.J)) {				
						gScript.button_4 = true;
				} else {
						gScript.button_4 = false;
				}
		}

		public void show_UI_pad ()
		{				
				// Shows the stick, base and four action buttons and records UIPAD_VISIBLE;
				// update_UI calls this or hide_UI_pad on each playing frame, depending on input
				// mode.
				UIPAD_VISIBLE = true;
				stick.SendMessage ("Hide", false);
				stickBase.SendMessage ("Hide", false);
				grabBTN.SendMessage ("Hide", false);
				grindBTN.SendMessage ("Hide", false);
				ollieBTN.SendMessage ("Hide", false);
				kickBTN.SendMessage ("Hide", false);		
		}
		
		public void hide_UI_pad ()
		{		
				UIPAD_VISIBLE = false;
				stick.SendMessage ("Hide", true);
				stickBase.SendMessage ("Hide", true);
				grabBTN.SendMessage ("Hide", true);
				grindBTN.SendMessage ("Hide", true);
				ollieBTN.SendMessage ("Hide", true);
				kickBTN.SendMessage ("Hide", true);
		}
		
		public void reset_values ()
		{
				// Clears direction flags and pressures only; vRot and the action-button flags are
				// left as they are.
				gScript.button_U = false;
				gScript.button_D = false;
				gScript.button_L = false;
				gScript.button_R = false;
				gScript.pressureX = 0;
				gScript.pressureY = 0;
		}
		
		public void sync_stick_lock ()
		{
		
				// Any stored value other than OFF counts as locked.
				ToggleValue tv = (ToggleValue)PlayerPrefs.GetInt (CONST.KEY_STICK_LOCK, (int)ToggleValue.OFF);
				if (tv == ToggleValue.OFF) {
						isStickLock = false;
				} else {
						isStickLock = true;
				}
		}
		
		public void reset_stick ()
		{
        	
				// Returns stick and base to their saved edit-mode offsets and recomputes
				// stickOrigin from the knob; this runs on each frame that no finger owns the
				// stick.
				stickBaseGuiInfo.element.SetOffset (SkatingEditModeHandler.GetUIData (CONST.KEY_STICK_BASE_OFFSET));
				stickGuiInfo.element.SetOffset (SkatingEditModeHandler.GetUIData (CONST.KEY_STICK_OFFSET));
				stickOrigin = stickGuiInfo.element.GetCenterPoint ();
				gScript.button_U = false;
				gScript.button_D = false;
				gScript.button_L = false;
				gScript.button_R = false;
				gScript.pressureX = 0;
				gScript.pressureY = 0;
		}

		public void PauseGameWithScreenOverlay ()
		{
				print ("pasue_game ->>>>>>>>>>>>>>>>>");
				// Unlike pasue_game, this also pauses the game through GameController; the null
				// check stops a second menu component from being added.
				if (ingameOption == null && CONST.GAME_STATE == GameState.PLAYING) {
						ingameOption = gameObject.AddComponent<SkatingInGameOption> ();
						GameController.INSTANCE.PauseGame ();
				}
		}
		
		public void pasue_game ()
		{
				print ("pasue_game ->>>>>>>>>>>>>>>>>");
				// Adds only the pause menu component; the guard skips the call when a menu exists
				// or play is not running.
				if (ingameOption == null && CONST.GAME_STATE == GameState.PLAYING) {
						ingameOption = gameObject.AddComponent<SkatingInGameOption> ();
				}
		}
		
		public void resume_game ()
		{
				Debug.Log ("resume_game->");
				// Resuming is skipped while a TrickListHandler exists in the scene.
				TrickListHandler tricklist_gameObject = (TrickListHandler)FindObjectOfType (typeof(TrickListHandler));


				if (ingameOption != null && tricklist_gameObject == null) {		
						// Inside the adjust screen, back returns to the main options instead of
						// resuming.
						if (ingameOption.currentState == SkatingInGameOption.InGameOptionState.AdjustOption) {
								ingameOption.OnMainOption ();
						} else {
								// Full resume: clean up and destroy the menu, resume the game,
								// return to normal mode (which forces update_UI to re-measure) and
								// unmute the skating sounds.
								ingameOption.DoCleabup ();
								Destroy (ingameOption);
								ingameOption = null;
								GameController.INSTANCE.ResumeGame ();
								ChangeUIMode (CONST.NORMAL_MODE);
								SkatingSoundHandler.INSTANCE.mute_sktingFX (false);
						}


				}
		}
		
		public void set_opacity (OpacityLevel level)
		{
				PlayerPrefs.SetInt (CONST.KEY_UI_OPACITY, (int)level);
				// alpha = (level + 1) / (MAX + 1), so the lowest level gives 1 / (MAX + 1) and MAX
				// gives 1.0; the stick knob keeps its color and only the base is tinted.
				int current = (int)level + 1;
				int total = (int)OpacityLevel.MAX +  1;
				float alpha = (float)current / (float)total;
				Debug.Log ("Op: " + level.ToString () + " Al: " + alpha);
				grabBTN.SetColor (new Color (1.0f, 1.0f, 1.0f, alpha));
				grindBTN.SetColor (new Color (1.0f, 1.0f, 1.0f, alpha));
				kickBTN.SetColor (new Color (1.0f, 1.0f, 1.0f, alpha));
				ollieBTN.SetColor (new Color (1.0f, 1.0f, 1.0f, alpha));
				stickBaseBTN.SetColor (new Color (1.0f, 1.0f, 1.0f, alpha));
		}
		
		public void change_steer (SteeringSystem steer)
		{
				// Takes effect at once and is saved; STEERING_VALUE is recomputed only in Init.
				CONST.STERRING_TYPE = steer;
				PlayerPrefs.SetInt (CONST.KEY_STEERING_MODE, (int)steer);
		}
		
		
		public void pickup_item (int index)
		{
				// index is zero-based, so 0 selects "UI_pickup_item01", and the icon switches to
				// toggle state 1.
				string btnname = "UI_pickup_item0" + (index + 1);
				GameObject uiButtonGO = null;
				UIStateToggleBtn btn = null;
		
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, btnname, false);
				btn = uiButtonGO.GetComponent ("UIStateToggleBtn") as UIStateToggleBtn;
				btn.SetToggleState (1);
		}
		
		void hide_pickup_item ()
		{
				// Hides pickup icons 01 to 04, which Init does outside Career mode.
				string btnname = "UI_pickup_item01";
				GameObject uiButtonGO = null;
				UIStateToggleBtn btn = null;
		
				btnname = "UI_pickup_item01";
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, btnname, false);
				btn = uiButtonGO.GetComponent ("UIStateToggleBtn") as UIStateToggleBtn;
				btn.Hide (true);
				
				btnname = "UI_pickup_item02";
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, btnname, false);
				btn = uiButtonGO.GetComponent ("UIStateToggleBtn") as UIStateToggleBtn;
				btn.Hide (true);
		
				btnname = "UI_pickup_item03";
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, btnname, false);
				btn = uiButtonGO.GetComponent ("UIStateToggleBtn") as UIStateToggleBtn;
				btn.Hide (true);
		
				btnname = "UI_pickup_item04";
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, btnname, false);
				btn = uiButtonGO.GetComponent ("UIStateToggleBtn") as UIStateToggleBtn;
				btn.Hide (true);				
		}
		
		void disabe_input ()
		{
				// Disables interaction on the same four pickup icons; they remain visible once
				// StartGame shows the HUD.
				string btnname = "UI_pickup_item01";
				GameObject uiButtonGO = null;
				UIStateToggleBtn btn = null;
		
				btnname = "UI_pickup_item01";
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, btnname, false);
				btn = uiButtonGO.GetComponent ("UIStateToggleBtn") as UIStateToggleBtn;			
				btn.controlIsEnabled = false;
				
				btnname = "UI_pickup_item02";
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, btnname, false);
				btn = uiButtonGO.GetComponent ("UIStateToggleBtn") as UIStateToggleBtn;
				btn.controlIsEnabled = false;
		
				btnname = "UI_pickup_item03";		
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, btnname, false);
				btn = uiButtonGO.GetComponent ("UIStateToggleBtn") as UIStateToggleBtn;
				btn.controlIsEnabled = false;
		
				btnname = "UI_pickup_item04";
				uiButtonGO = Utils.FindChildByName (UI_ELEMENTS_GO, btnname, false);
				btn = uiButtonGO.GetComponent ("UIStateToggleBtn") as UIStateToggleBtn;
				btn.controlIsEnabled = false;		
		}

		public virtual void OnScreenResize ()
		{
				Debug.Log ("SkatingGUIHandler->OnScreenResize: ");
				// The ratio is refreshed first because both scales below and ButtonUIBlock depend
				// on the screen size. A zero ratio is raised to minWidthRatio, giving x = 0.01 +
				// 0.005 = 0.015.
				CONST.RefreshScreenRatio ();
				if (UI_ELEMENTS_GO != null && UI_ELEMENTS_GO.transform != null) {
						UI_ELEMENTS_GO.transform.localScale = new Vector3 (Mathf.Max (minWidthRatio, CONST.DELTA_RATIO), 1, 1) + LOCAL_SCALE_FIX;
				}
				if (UI_TEXT_GO != null && UI_TEXT_GO.transform != null) {
						UI_TEXT_GO.transform.localScale = new Vector3 (Mathf.Max (minWidthRatio, CONST.DELTA_RATIO), 1, 1) + LOCAL_SCALE_FIX;
				}
				RefreshButtonUIBlock ();

		}

		public void OnDestroy ()
		{
				// Unsubscribes so the resize event does not call into a destroyed component.
				SyviTia.Instance.onScreenResize -= OnScreenResize;
		}
}
