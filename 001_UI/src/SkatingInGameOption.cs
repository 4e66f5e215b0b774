/*
 * Builds and drives the pause menu for a skating session, made of four panels: the main game
 * options, the adjust-control panel, the navigation settings and the layout position editor. Start
 * finds the four panel objects and wires every button's callback name to this component, then
 * hides all panels but the main one and pauses the game. Each panel switch deactivates the other
 * three. Each setting (opacity, hand, steering, stick lock, trucks, layout) is read from
 * PlayerPrefs, cycled, written back and pushed to the GUI or edit-mode handler. With a controller
 * active, RRInput events move a highlight through the neighbour lists built by AddNavButton, and
 * select sends the stored callback name back to this GameObject.
 */
using UnityEngine;

public class SkatingInGameOption : UIController
{
    #region Public Variables
    #endregion
	
	#region Public Members
    #endregion

    #region Enum Variable	
    /// <summary>
    /// Which top-level panel is showing: MainOption for the game option buttons, AdjustOption once
    /// AdjustControl has run.
    /// </summary>
    public enum InGameOptionState
    {
        MainOption,
        AdjustOption
    }
    #endregion

    #region Private Variables
    /// <summary>
    /// Set by OnMainOption and AdjustControl; the navigation and position sub-panels leave it at
    /// AdjustOption.
    /// </summary>
    public SkatingInGameOption.InGameOptionState currentState;

    private GameObject adjustOptionGO;

    private GameObject gameOptionGO;

    private GameObject navigationGO;

    private GameObject positionGO;
    private SkatingEngine engine;
    // added TrickList
    private bool trickIsViewing = false;
    private GameObject trickGo;

    /*Buttons*/
    private GameObject _btn_OpacityHigh;

    private GameObject _btn_OpacityLow;

    private GameObject _btn_OpacityMax;

    private GameObject _btn_OpacityMed;

    private GameObject _btn_LeftHand;

    private GameObject _btn_RightHand;

    /*Container*/
    private GameObject handGO;

    private GameObject opacityGO;

    private GameObject pTypeGO;

    private GameObject steerGO;

    private GameObject truckGO;

    private GameObject layoutGO;
    #endregion

    #region Private Members	
    /// <summary>
    /// True between a popup or trick-list open event and its done event; IsShowingLocalPopup
    /// reports it.
    /// </summary>
    private bool m_isShowingLocal;
    /// <summary>
    /// The highlighted navigation entry saved when a popup opens, so OnPopupDone can put the
    /// highlight back on the same button.
    /// </summary>
    private UIButtonNavigation m_lastNav = null;
    #endregion

    #region Initialization
    // Use this for initialization
    // @override
    public override void Awake()
    {
        // Assigned before base.Awake so the value is in place when the base setup runs.
        prefabName = "UI_INGAME_OPTION_";
        base.Awake();
    }

    // @override
    public override void Start()
    {
        // base.Start runs first so that prefabGO is available to the child lookups below.
        base.Start();
        adjustOptionGO = Utils.FindChildByName(prefabGO, "ADJUST_CONTROL", false);
        gameOptionGO = Utils.FindChildByName(prefabGO, "GAME_OPTION", false);
        navigationGO = Utils.FindChildByName(prefabGO, "NAVIGATION", false);
        positionGO = Utils.FindChildByName(prefabGO, "POSITION", false);
        // The Config calls run while every panel is still active, because GetComponentsInChildren
        // without includeInactive skips inactive children; hiding the panels first would leave the
        // steering, position-type, truck and layout button arrays empty.
        ConfigPosition();
        ConfigNavigation();
        ConfigGameOption();
        ConfigAdjustControl();

        positionGO.SetActive(false);
        navigationGO.SetActive(false);
        adjustOptionGO.SetActive(false);
        // The engine reference is only used by OnMainMenu in FreeSkate mode.
        engine = (SkatingEngine)GameObject.FindObjectOfType(typeof(SkatingEngine));
        
        // The game stays paused while this menu is up; OnMainMenu and OnReStart set the time scale
        // back to 1 before leaving the scene.
        GameController.INSTANCE.PauseGame();
        SkatingSoundHandler.INSTANCE.mute_sktingFX(true);

        if (RRInput.AnyActiveController())
        {
            // Gives a controller user an initial highlight on the main panel.
            FindNextNav();
        }
    }

    #endregion

    /// <summary>
    /// Binds the five main buttons to their handler names and chains them for controller navigation
    /// in the order main menu, restart, view trick, adjust, resume.
    /// </summary>
    private void ConfigGameOption()
    {
        GameObject temGO = null;
        UIButton btnTmp = null;

        temGO = Utils.FindChildByName(gameOptionGO, "BTN_MAIN_MENU", false);
        GameObject btnMainMenu = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnMainMenu";

        temGO = Utils.FindChildByName(gameOptionGO, "BTN_RESTART", false);
        GameObject btnRestart = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnReStart";

        temGO = Utils.FindChildByName(gameOptionGO, "BTN_VIEW_TRICK", false);
        GameObject btnViewTrick = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnViewTrick";

        temGO = Utils.FindChildByName(gameOptionGO, "BTN_ADJUST_CONTROL", false);
        GameObject btnAdjust = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnAdjustControl";

        temGO = Utils.FindChildByName(gameOptionGO, "BTN_RESUME", false);
        GameObject btnResume = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnResumeGame";

        // In each AddNavButton call the first array lists the button before this one and the
        // second the button after it; null ends the chain, so main menu has nothing before it and
        // resume nothing after it.
        AddNavButton(btnMainMenu, null, null, null, new GameObject[] {
            btnRestart
        }, "OnMainMenu", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        AddNavButton(btnRestart, null, null, new GameObject[] {
            btnMainMenu
        }, new GameObject[] {
            btnViewTrick
        }, "OnReStart", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
            AddNavButton(btnViewTrick, null, null, new GameObject[] {
            btnRestart
            }, new GameObject[] {
            btnAdjust
            }, "OnViewTrick", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
            AddNavButton(btnAdjust, null, null, new GameObject[] {
            btnViewTrick
            }, new GameObject[] {
            btnResume
            }, "OnAdjustControl", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        AddNavButton(btnResume, null, null, new GameObject[] {
            btnAdjust
        }, null, "OnResumeGame", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
    }

    /// <summary>
    /// FreeSkate exits through the engine's exit_game; other modes use SendMessage on this
    /// GameObject, which reaches the private ExitGame below.
    /// </summary>
    private void OnMainMenu()
    {
        GameController.INSTANCE.AdjustTimeScale(1);
        PlaySoundById(UISound.CLICK_SOUND);
        if (CONST.GAME_MODE == GameMode.FreeSkate)
        {
            engine.SendMessage("exit_game");
        }
        else
        {
            SendMessage("ExitGame");
        }
    }

    private void ExitGame() {
        // The banner is shown only when the mediation controller reports it is implemented.
        if (DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented())
        {
            DorbeBex.DorbeBexs.GetInstance().MediationController.ShowBannerAd();
        }
        // The "quited" state is stored before the scene load, so it is written whichever scene is
        // chosen.
        PlayerPrefs.SetString(CONST.KEY_GAME_STATE, "quited");
        // Career with the Lite app type goes to the upgrade scene and other Career builds to level
        // selection; every non-Career mode loads the multiplayer scene.
        if (CONST.GAME_MODE == GameMode.Career)
        {
            if (CONST.APP_TYPE == AppType.Lite)
            {
                //ToTrial Version
                Application.LoadLevel(CONST.UPGRADE_LITE);
            }
            else
            {
                Application.LoadLevel(CONST.LEVEL_SELECTION);
            }
        }
        else
        {
                Application.LoadLevel(CONST.MULTI_PLAYER);
        }
    }

    private void OnReStart()
    {
        GameController.INSTANCE.AdjustTimeScale(1);
        PlaySoundById(UISound.CLICK_SOUND);
        // Reloads the scene stored under KEY_CURRENT_SCENE, falling back to the main menu when the
        // key was never written.
        string currentLevel = PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE, CONST.MAIN_MENU);
        Debug.Log(currentLevel);
        Application.LoadLevel(currentLevel);
    }
    // view trick list
    private void OnViewTrick()
    {
        // The trick list is parented under this menu, so it moves and is destroyed together with
        // it.
        PlaySoundById(UISound.CLICK_SOUND);
        trickIsViewing = true;
        trickGo = CONST.ShowTrickList();
        trickGo.transform.parent = this.transform;
    }
    // end of TrickList

    
    public void OnMainOption()
    {
        // PopNav runs before the panels change, and the highlight is rebuilt with FindNextNav only
        // after gameOptionGO is active.
        if (RRInput.AnyActiveController())
        {
            PopNav();
        }

        currentState = SkatingInGameOption.InGameOptionState.MainOption;
        PlaySoundById(UISound.CLICK_SOUND);
        

        positionGO.SetActive(false);
        gameOptionGO.SetActive(true);
        navigationGO.SetActive(false);
        adjustOptionGO.SetActive(false);

        if (RRInput.AnyActiveController())
        {
            // Buttons are reset to NORMAL after activation, since SetControlState only finds
            // children that are active.
            SetControlState(gameOptionGO, UIButton.CONTROL_STATE.NORMAL);
            FindNextNav();
        }
    }

    private void OnAdjustControl()
    {
        // Adjusting controls is refused with the locked sound for controller users and in
        // accelerometer input mode.
        if (RRInput.AnyActiveController() || CONST.GetInputMode() == InputMode.ACCELEROMETER)
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            return;
        }

        AdjustControl();
    }

    /// <summary>
    /// Shared entry into the adjust panel, reached from the main menu and from both confirm
    /// buttons. It reloads the stored opacity (default 3) and hand (default Right) so the visible
    /// choice matches PlayerPrefs.
    /// </summary>
    private void AdjustControl() {
        currentState = SkatingInGameOption.InGameOptionState.AdjustOption;
        PlaySoundById(UISound.CLICK_SOUND);

        positionGO.SetActive(false);
        gameOptionGO.SetActive(false);
        navigationGO.SetActive(false);
        adjustOptionGO.SetActive(true);
        OpacityLevel opacityLevel = (OpacityLevel)PlayerPrefs.GetInt(CONST.KEY_UI_OPACITY, 3);
        // SetOpacity also writes the level back to PlayerPrefs and applies it through the GUI
        // handler, so opening this panel reapplies the saved opacity.
        SetOpacity(opacityLevel);

        PlayingHand currentHand = (PlayingHand)PlayerPrefs.GetInt(CONST.KEY_UI_PLAYING_HAND, (int)PlayingHand.Right);
        SetHand(currentHand);

        if (RRInput.AnyActiveController())
        {
            SetControlState(adjustOptionGO, UIButton.CONTROL_STATE.NORMAL);
            FindNextNav();
        }
    }

    private void OnResumeGame()
    {
        PlaySoundById(UISound.CLICK_SOUND);
        // Resuming is delegated to the GUI handler; this menu does not undo the pause itself.
        SkatingGUIHandler.INSTANCE.resume_game();
    }

    /// <summary>
    /// Wires the adjust panel: position and navigation sub-panel buttons, four opacity buttons, two
    /// hand buttons and resume. Then it builds the controller chain position, navigation, opacity,
    /// hand, resume.
    /// </summary>
    private void ConfigAdjustControl()
    {
        GameObject temGO = null;
        GameObject btnPosition = null;
        UIButton btnTmp = null;

        /* Adjust Position */
        temGO = Utils.FindChildByName(adjustOptionGO, "BTN_POSITION", false);
        btnPosition = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnAdjustPosition";

        /* Adjust Control */
        temGO = Utils.FindChildByName(adjustOptionGO, "BTN_NAVIGATION", false);
        GameObject btnNavigation = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnNavigation";

        /* Opacity */
        opacityGO = Utils.FindChildByName(adjustOptionGO, "OPACITY", false);

        // All four opacity buttons call NextOpacity: each press advances the stored level
        // whichever button was visible.
        temGO = Utils.FindChildByName(opacityGO, "HIGH", false);
        _btn_OpacityHigh = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "NextOpacity";

        temGO = Utils.FindChildByName(opacityGO, "LOW", false);
        _btn_OpacityLow = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "NextOpacity";

        temGO = Utils.FindChildByName(opacityGO, "MAX", false);
        _btn_OpacityMax = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "NextOpacity";

        temGO = Utils.FindChildByName(opacityGO, "MED", false);
        _btn_OpacityMed = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "NextOpacity";

        /* Hand */
        handGO = Utils.FindChildByName(adjustOptionGO, "HNADED", false);

        temGO = Utils.FindChildByName(handGO, "LEFT_BTN", false);
        _btn_LeftHand = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnLeftHand";

        temGO = Utils.FindChildByName(handGO, "RIGHT_BTN", false);
        _btn_RightHand = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnRightHand";

        /*Save Settings and resume game*/
        temGO = Utils.FindChildByName(adjustOptionGO, "BTN_RESUME", false);
        GameObject btnResume = temGO;
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnResumeGame";

        AddNavButton(btnPosition, null, null, null, new GameObject[] {
            btnNavigation
        }, "OnAdjustPosition", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        // All four opacity buttons are listed as next, because SetOpacity leaves only one of them
        // visible; the same holds for the two hand buttons below.
        AddNavButton(btnNavigation, null, null, new GameObject[] {
            btnPosition
        },new GameObject[]
        {
			_btn_OpacityHigh,
			_btn_OpacityLow,
			_btn_OpacityMax,
			_btn_OpacityMed
        }, "OnNavigation", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        AddNavButton(_btn_OpacityHigh, null, null, new GameObject[] {
            btnNavigation
        },new GameObject[]
        {
			_btn_LeftHand,
			_btn_RightHand
        }, "NextOpacity", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        AddNavButton(_btn_OpacityLow, null, null, new GameObject[] {
            btnNavigation
        },new GameObject[]
        {
			_btn_LeftHand,
			_btn_RightHand
        }, "NextOpacity", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        AddNavButton(_btn_OpacityMax, null, null, new GameObject[] {
            btnNavigation
        }, new GameObject[]
			{	_btn_LeftHand,
				_btn_RightHand},
            "NextOpacity",
            NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        AddNavButton(_btn_OpacityMed, null, null,
			new GameObject[] { btnNavigation },
			new GameObject[] {	_btn_LeftHand, _btn_RightHand },
            "NextOpacity", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        AddNavButton(_btn_LeftHand, null, null, new GameObject[] {
			_btn_OpacityHigh,
			_btn_OpacityLow,
			_btn_OpacityMax,
			_btn_OpacityMed
        }, new GameObject[] {
            btnResume
        }, "OnLeftHand", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        AddNavButton(_btn_RightHand, null, null, new GameObject[] {
			_btn_OpacityHigh,
			_btn_OpacityLow,
			_btn_OpacityMax,
			_btn_OpacityMed
        }, new GameObject[] {
            btnResume
        }, "OnRightHand", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        // Under controller selection resume uses the "OnMainOption" callback, while touch on the
        // same button runs OnResumeGame, so a controller returns to the main panel instead of
        // resuming.
        AddNavButton(btnResume, null, null, new GameObject[] {
            _btn_LeftHand,
            _btn_RightHand
        }, null, "OnMainOption", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
    }

    private void OnAdjustPosition()
    {
        if (RRInput.AnyActiveController())
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            return;
        }

        // Switching the GUI handler to EDIT_MODE happens before the panel swap, and only for
        // non-controller input.
        SkatingGUIHandler.INSTANCE.ChangeUIMode(CONST.EDIT_MODE);
        PlaySoundById(UISound.CLICK_SOUND);

        positionGO.SetActive(true);
        gameOptionGO.SetActive(false);
        navigationGO.SetActive(false);
        adjustOptionGO.SetActive(false);

        // The stored layout defaults to 0, which SetLayout shows as the child LAYOUT_1.
        int layout = PlayerPrefs.GetInt(CONST.KEY_UI_LAYOUT, 0);
        SetLayout(layout);
    }

    private void OnNavigation()
    {
        if (RRInput.AnyActiveController())
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            return;
        }

        PlaySoundById(UISound.CLICK_SOUND);

        positionGO.SetActive(false);
        gameOptionGO.SetActive(false);
        navigationGO.SetActive(true);
        adjustOptionGO.SetActive(false);

        // Each stored setting has its own default (steering 0, stick lock 0, trucks 2); every Set
        // call writes its value back to PlayerPrefs.
        SteeringSystem steer = (SteeringSystem)PlayerPrefs.GetInt(CONST.KEY_STEERING_MODE, 0);
        SetSteer(steer);

        int currentSState = PlayerPrefs.GetInt(CONST.KEY_STICK_LOCK, 0);
        SetPType((ToggleValue)currentSState);

        int currentTurck = PlayerPrefs.GetInt(CONST.KEY_TRUCKS_TYPE, 2);
        SetTrucks((TruckLevel)currentTurck);
    }

    private void OnLeftHand()
    {
        if (RRInput.AnyActiveController())
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            return;
        }

        GameObject btnTmp = null;
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        // The hand passed here is applied to the hand buttons, the edit-mode hand position and the
        // stick sync in the same order.
        btnTmp = SetHand(PlayingHand.Right);
        SkatingEditModeHandler.INSTANCE.setHandPosition(PlayingHand.Right);
        SkatingEditModeHandler.INSTANCE.SyncStickWithHand(PlayingHand.Right);

        if (RRInput.AnyActiveController())
        {
            SetNavBy(btnTmp);
        }
    }

    private void OnRightHand()
    {
        if (RRInput.AnyActiveController())
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            return;
        }

        GameObject btnTmp = null;
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        btnTmp = SetHand(PlayingHand.Left);
        SkatingEditModeHandler.INSTANCE.setHandPosition(PlayingHand.Left);
        SkatingEditModeHandler.INSTANCE.SyncStickWithHand(PlayingHand.Left);

        if (RRInput.AnyActiveController())
        {
            SetNavBy(btnTmp);
        }
    }

    /// <summary>
    /// Broadcasts Hide true to handGO and all its children, then Hide false to the one button for
    /// the chosen hand. DontRequireReceiver keeps children without a Hide method from raising
    /// errors. The shown button is returned so a caller can move the controller highlight to it.
    /// </summary>
    private GameObject SetHand(PlayingHand hand)
    {
        GameObject btnTmp = null;
        handGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        if (hand == PlayingHand.Right)
        {
            btnTmp = _btn_RightHand;
        }
        else
        {
            btnTmp = _btn_LeftHand;
        }
        btnTmp.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);

        return btnTmp;
    }

    /// <summary>
    /// Same hide-all, show-one pattern as SetHand, then applies the level to the GUI and saves it,
    /// so every caller also persists the choice.
    /// </summary>
    private GameObject SetOpacity(OpacityLevel level)
    {
        GameObject btnTmp = null;
        opacityGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        switch (level)
        {
            case OpacityLevel.HIGH:
                btnTmp = _btn_OpacityHigh;
                break;
            case OpacityLevel.MAX:
                btnTmp = _btn_OpacityMax;
                break;
            case OpacityLevel.MED:
                btnTmp = _btn_OpacityMed;
                break;
            case OpacityLevel.LOW:
                btnTmp = _btn_OpacityLow;
                break;
        }

        btnTmp.GetComponent<UIButton>().Hide(false);
        SkatingGUIHandler.INSTANCE.set_opacity(level);

        PlayerPrefs.SetInt(CONST.KEY_UI_OPACITY, (int)level);

        return btnTmp;
    }

    private void NextOpacity()
    {
        if (RRInput.AnyActiveController())
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            return;
        }

        GameObject btnTmp = null;
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        // Cycles the stored level through 0..3 with modulo 4; the default 3 becomes 0 on the first
        // press, and 2 becomes 3.
        int opacity = PlayerPrefs.GetInt(CONST.KEY_UI_OPACITY, 3);
        int temp = 4;
        opacity = (opacity + 1) % temp;

        btnTmp = SetOpacity((OpacityLevel)opacity);

        if (RRInput.AnyActiveController())
        {
            SetNavBy(btnTmp);
        }
    }

    /// <summary>
    /// Collects the buttons under the STEERING, POSITION and TRUCKS containers of the navigation
    /// panel and chains them as steering, position type, trucks, then confirm.
    /// </summary>
    private void ConfigNavigation()
    {
        GameObject temGO = null;
        UIButton btnTmp = null;

        UIButton[] steerButtons = null;
        UIButton[] pTypeButtons = null;
        UIButton[] trucksButtons = null;

        pTypeGO = Utils.FindChildByName(navigationGO, "POSITION", false);
        pTypeButtons = pTypeGO.GetComponentsInChildren<UIButton>();
        steerGO = Utils.FindChildByName(navigationGO, "STEERING", false);
        steerButtons = steerGO.GetComponentsInChildren<UIButton>();
        truckGO = Utils.FindChildByName(navigationGO, "TRUCKS", false);
        trucksButtons = truckGO.GetComponentsInChildren<UIButton>();
        GameObject btnConfirms = Utils.FindChildByName(navigationGO, "BTN_CONFIRM", false);

        foreach (UIButton b1 in steerButtons)
        {
            b1.scriptWithMethodToInvoke = this;
            b1.methodToInvoke = "OnSteeringToggle";

            // AddNavButton is called once per pair, so each steering button is registered with
            // every position-type button as its next.
            foreach (UIButton b2 in pTypeButtons)
            {
                AddNavButton(b1.gameObject, null, null, null, new GameObject[] {
                    b2.gameObject
                }, "OnSteeringToggle", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
            }
        }

        foreach (UIButton b2 in pTypeButtons)
        {
            b2.scriptWithMethodToInvoke = this;
            b2.methodToInvoke = "OnPositionType";

            // Each position-type button is registered once per truck and steering pair; with two
            // steering and five truck buttons that is ten calls per position-type button.
            foreach (UIButton b3 in trucksButtons)
            {
                foreach (UIButton b1 in steerButtons)
                {
                    AddNavButton(b2.gameObject, null, null, new GameObject[] {
                        b1.gameObject
                    }, new GameObject[] {
                        b3.gameObject
                    }, "OnPositionType", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
                }
            }
        }

        foreach (UIButton b3 in trucksButtons)
        {
            b3.scriptWithMethodToInvoke = this;
            b3.methodToInvoke = "OnTrucksToggle";

            foreach (UIButton b2 in pTypeButtons)
            {
                AddNavButton(b3.gameObject, null, null, new GameObject[] {
                    b2.gameObject
                }, new GameObject[] {
                    btnConfirms
                }, "OnTrucksToggle", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

                // The confirm button is registered once per truck and position-type pair, each
                // time with the current truck as the button before it.
                AddNavButton(btnConfirms, null, null, new GameObject[] {
                    b3.gameObject
                }, null, "OnNavigationConfirm", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
            }
        }

        btnTmp = btnConfirms.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnNavigationConfirm";
    }

    private void OnPositionType()
    {
        if (RRInput.AnyActiveController())
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            return;
        }

        GameObject btnTmp = null;
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);

        // Stick lock toggles between 0 and 1: 0 becomes 1 and 1 becomes 0.
        int current = PlayerPrefs.GetInt(CONST.KEY_STICK_LOCK, 0);
        current = (current + 1) % 2;
        btnTmp = SetPType((ToggleValue)current);
    }

    /// <summary>
    /// OFF selects the child named AUTO and any other value selects LOCKED; the value is saved and
    /// the GUI handler is told to resync its stick lock.
    /// </summary>
    private GameObject SetPType(ToggleValue type)
    {
        string cName = string.Empty;
        if (type == ToggleValue.OFF)
        {
            cName = "AUTO";
        }
        else
        {
            cName = "LOCKED";
        }

        GameObject btnTmp = null;
        pTypeGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        btnTmp = Utils.FindChildByName(pTypeGO, cName, false);
        btnTmp.SendMessage("Hide", false);

        PlayerPrefs.SetInt(CONST.KEY_STICK_LOCK, (int)type);
        SkatingGUIHandler.INSTANCE.sync_stick_lock();

        return btnTmp;
    }

    /*Confirm on these set */
    private void OnNavigationConfirm()
    {
        // Confirming the navigation settings returns to the adjust panel, which reloads opacity
        // and hand from PlayerPrefs.
        AdjustControl();
    }
    private void OnTrucksToggle()
    {
        GameObject btnTmp = null;
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);
        // Trucks cycle through 0..4 with modulo 5; the default 2 becomes 3, and 4 wraps to 0.
        int current = PlayerPrefs.GetInt(CONST.KEY_TRUCKS_TYPE, 2);
        int temp = 5;
        current = (current + 1) % temp;

        btnTmp = SetTrucks((TruckLevel)current);
    }

    private GameObject SetTrucks(TruckLevel level)
    {
        GameObject btnTmp = null;
        truckGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        // The child to show is found by the enum member's name, so each TruckLevel name must match
        // a child object under TRUCKS.
        btnTmp = Utils.FindChildByName(truckGO, System.Enum.GetName(level.GetType(), level), false);
        btnTmp.SendMessage("Hide", false);

        PlayerPrefs.SetInt(CONST.KEY_TRUCKS_TYPE, (int)level);
        // The steering value falls as the truck level rises: level 0 gives 5 × STEERING_FACTOR,
        // level 4 gives 5 / 5 = 1 × STEERING_FACTOR.
        CONST.STEERING_VALUE = 5.0f / (1 + (int)level) * CONST.STEERING_FACTOR;
        Debug.Log("CONST.STEERING_VALUE-> " + CONST.STEERING_VALUE);

        return btnTmp;
    }

    private void OnSteeringToggle()
    {
        if (RRInput.AnyActiveController())
        {
            PlaySoundById(UISound.LOCKED_SOUND);
            return;
        }

        GameObject btnTmp = null;
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);

        SteeringSystem current = (SteeringSystem)PlayerPrefs.GetInt(CONST.KEY_STEERING_MODE, 0);

        // TILT switches to TOUCH_PAD and every other stored value switches to TILT.
        if (current == SteeringSystem.TILT)
        {
            btnTmp = SetSteer(SteeringSystem.TOUCH_PAD);
        }
        else
        {
            btnTmp = SetSteer(SteeringSystem.TILT);
        }
    }

    private GameObject SetSteer(SteeringSystem steer)
    {
        GameObject btnTmp = null;
        steerGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        // As with trucks, the child under STEERING must be named exactly like the SteeringSystem
        // member, for example TILT.
        btnTmp = Utils.FindChildByName(steerGO, System.Enum.GetName(steer.GetType(), steer), false);
        btnTmp.SendMessage("Hide", false);
        SkatingGUIHandler.INSTANCE.change_steer(steer);
        PlayerPrefs.SetInt(CONST.KEY_STEERING_MODE, (int)steer);

        return btnTmp;
    }


    /// <summary>
    /// Wires each preset layout button under PRESET_LAYOUT to OnLayoutToggle, plus the default and
    /// confirm buttons. None of these get controller navigation entries.
    /// </summary>
    private void ConfigPosition()
    {
         GameObject temGO = null;
         UIButton btnTmp = null;
         UIButton[] layouts = null;
        
        temGO = Utils.FindChildByName(positionGO, "PRESET_LAYOUT", false);
         layoutGO = temGO;
         layouts = temGO.GetComponentsInChildren<UIButton>();
        
        foreach (UIButton b in layouts) {
                 b.scriptWithMethodToInvoke = this;
                 b.methodToInvoke = "OnLayoutToggle";
        }

        temGO = Utils.FindChildByName(positionGO, "BTN_DEFAULT", false);
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnResetDefault";

        temGO = Utils.FindChildByName(positionGO, "BTN_CONFIRM", false);
        btnTmp = temGO.GetComponent<UIButton>();
        btnTmp.scriptWithMethodToInvoke = this;
        btnTmp.methodToInvoke = "OnResetConfirm";
    }

    private void OnLayoutToggle()
    {
        PlaySoundById(UISound.CHANGE_SELECTION_SOUND);

        int layout = PlayerPrefs.GetInt(CONST.KEY_UI_LAYOUT, 0);

        // Layouts cycle 0..2 with modulo 3: 0 becomes 1, and 2 wraps to 0.
        layout = (layout + 1) % 3;

        SetLayout(layout);

        // The new index is shown here and handed to the edit-mode handler; SetLayout itself does
        // not save it to PlayerPrefs.
        SkatingEditModeHandler.INSTANCE.SetLayout(layout);
    }

    private void SetLayout(int index)
    {
        // Child names are one-based: index 0 maps to LAYOUT_1 and index 2 to LAYOUT_3.
        string cName = "LAYOUT_" + (index + 1);
        GameObject btnTmp = null;
        layoutGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        btnTmp = Utils.FindChildByName(layoutGO, cName, false);
        btnTmp.SendMessage("Hide", false);
    }

    public void DoCleabup()
    {
        // Destroys the instantiated prefab that holds every panel this component looks up.
        Destroy(prefabGO);
    }
    private void OnResetDefault()
    {
        PlaySoundById(UISound.CLICK_SOUND);

        // Reapplies the stored layout index to the edit-mode handler without changing it.
        int layout = PlayerPrefs.GetInt(CONST.KEY_UI_LAYOUT, 0);

        SkatingEditModeHandler.INSTANCE.SetLayout(layout);
    }

    private void OnResetConfirm()
    {
        // Leaving the position editor goes back to the adjust panel, like the navigation confirm
        // button.
        AdjustControl();
    }

    private void OnControllerBack(ref eInputEvent evt)
    {
    }

    #region PopUpCallback
    private void OnPopupOpen()
    {
        // Both PopUpController and TrickListHandler open events land here; the current highlight
        // is saved before ItemDeselect clears it.
        m_isShowingLocal = true;
        m_lastNav = currentNav;
        ItemDeselect();
    }
    private void OnPopupDone()
    {
        m_isShowingLocal = false;

        // On close, a controller user gets the saved highlight back, or a freshly found one if
        // nothing was highlighted when the popup opened.
        if (RRInput.AnyActiveController())
        {
            if (m_lastNav != null)
            {
                SetNavBy(m_lastNav.owner);
            }
            else
            {
                FindNextNav();
            }
        }
    }

    #endregion

    #region Control
    private void OnItemSelect(ref eInputEvent evt)
    {
        // Dirty events and unusable navigation are ignored; otherwise the entry's callback name is
        // sent to this GameObject, so every callback string passed to AddNavButton must name a
        // method here.
        if (!evt.isDirty && CanUseCaurrentNav && CanBeActiveNav())
        {
            SendMessage(currentNav.CallBack);
        }
    }

    private void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
    {
        if (currentNav != null)
        {
            Debug.Log("Owner: " + currentNav.owner.name + " dir: " + direction + CanUseCaurrentNav + CanBeActiveNav());
        }

        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            // Looks up the neighbour in the given direction. When there is one, the old owner is
            // unhighlighted before currentNav moves to it; otherwise the highlight stays where it
            // is.
            UIButtonNavigation nextNav = GetNavigationObject(currentNav.owner, direction);
            if (nextNav != null)
            {
                Debug.Log(nextNav.owner.name);
                SetUIControlState(currentNav.owner, false);
                currentNav = nextNav;
                SetUIControlState(currentNav.owner, true);
            }
            else
            {
                Debug.Log("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
            }
        }
    }

    #endregion

    public bool IsShowingLocalPopup()
    {
        return m_isShowingLocal;
    }
    // Added TrickList
    public void HideTrickList()
    {
    }
    // End of TrickList
    #region Register&UnRegister Event
    protected override void OnEnableImpl()
    {
        // These bindings and event subscriptions are undone one for one in OnDisableImpl, so a
        // disabled menu gets no input or popup callbacks.
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindCancelEvent(OnControllerBack);

        PopUpController.onPopupOpen += OnPopupOpen;
        PopUpController.onPopupDone += OnPopupDone;
        TrickListHandler.onTrickListOpen += OnPopupOpen;
        TrickListHandler.onTrickListDone += OnPopupDone;
    }

    protected override void OnDisableImpl()
    {
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindCancelEvent(OnControllerBack);

        PopUpController.onPopupOpen -= OnPopupOpen;
        PopUpController.onPopupDone -= OnPopupDone;
        TrickListHandler.onTrickListOpen -= OnPopupOpen;
        TrickListHandler.onTrickListDone -= OnPopupDone;
    }

    #endregion

    #region Set Control State
    private void SetControlState(GameObject go, UIButton.CONTROL_STATE state)
    {
        // Without includeInactive only active buttons are collected, which is why callers activate
        // a panel before calling this.
        UIButton[] button = go.GetComponentsInChildren<UIButton>();

        foreach (UIButton b in button)
        {
            b.SetControlState(state);
        }

        Debug.Log("btns Count: " + button.Length + "Active: " + go.activeInHierarchy + " name: " + go.name);
    }
    #endregion
}
