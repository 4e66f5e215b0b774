/*
 * Builds the main menu screen from the loaded prefab. Start finds each named child, moves it
 * off-screen and tweens it back into place, and ties each button to a handler given by method
 * name. It then builds a controller navigation graph, makes sure a player profile exists, may ask
 * for a review, plays menu music, closes any banner ad and queues four startup popups that run one
 * after another through NextPopup. Handlers log analytics, set CONST.GAME_MODE and load a scene,
 * or open a yes/no popup that calls a named confirm method later. OnEnableImpl and OnDisableImpl
 * add and remove the same purchase, sign-in, input and popup handlers in pairs, and OnPopupOpen
 * and OnPopupDone save and restore the highlighted button around popups.
 */
using System;
using System.Collections.Generic;
using DorbeBex;
using UnityEngine;

public class MainMenuHandler : UIController
{
    /// <summary>
    /// Set when the leaderboard button is pressed while signed out. playerAuthenticated clears it
    /// and opens the leaderboard, so a sign-in that was not started from that button opens nothing.
    /// </summary>
    bool showNativeDialogAfterLogin;
    bool wasBtnCliecked;
    /// <summary>
    /// Duration in seconds of each slide-in tween. Every tween adds delayDt * 0, so each one lasts
    /// 0.35 s and all of them start at the same time.
    /// </summary>
    float baseDelay = 0.35f;
    float delayDt = 0.1f;
    bool showCrossPromo = true;

    public override void Awake()
    {
        // Assigned before base.Awake() runs, so anything in the base Awake that reads prefabName
        // already sees this value.
        prefabName = "MAIN_MENU_";
        base.Awake();
    }

    // Use this for initialization
    public override void Start()
    {
        // The rest of Start searches prefabGO, so the base Start must run first.
        base.Start();

        GameObject obj = null;

        RRUIButton rrBtn = null;
        float destPost = 0;

        // Most FindChildByName results are used without a null check, so the prefab must contain
        // these children. Only EXIT_GAME and FULL_VERSION are allowed to be missing.
        obj = Utils.FindChildByName(prefabGO, "BLACK_TOP_BAR", false);
        // The bar starts at local y 10 and tweens linearly back to y 0 over baseDelay seconds.
        obj.transform.localPosition = new Vector3(0, 10, obj.transform.localPosition.z);

        iTween.MoveTo(
            obj,
            iTween.Hash(
            "y", 0,
            "islocal", true,
            "time", baseDelay + (delayDt * 0),
            "easeType", "linear"
        ));

        obj = Utils.FindChildByName(prefabGO, "LOGO", false);

        // The layout position is saved before it is overwritten, so the tween returns the logo to
        // its designed height. For example, a logo at y 3 starts at y 20 and springs down to 3
        // over 0.5 s. Its x is forced to 0.
        destPost = obj.transform.localPosition.y;
        obj.transform.localPosition = new Vector3(0, 20, obj.transform.localPosition.z);

        iTween.MoveTo(
            obj,
            iTween.Hash(
            "y", destPost,
            "islocal", true,
            "time", 0.5,
            "easeType", "spring"
        ));


        obj = Utils.FindChildByName(prefabGO, "BLACK_BOTTOM_BAR", false);
        obj.transform.localPosition = new Vector3(0, -10, obj.transform.localPosition.z);

        iTween.MoveTo(
            obj,
            iTween.Hash(
            "y", 0,
            "islocal", true,
            "time", baseDelay + (delayDt * 0),
            "easeType", "linear"
        ));


        // Same pattern on the x axis: the element starts at x -20 and slides right to its saved x,
        // with y forced to 0.
        obj = Utils.FindChildByName(prefabGO, "MIKE_V_CUT", false);

        destPost = obj.transform.localPosition.x;
        obj.transform.localPosition = new Vector3(-20, 0, obj.transform.localPosition.z);

        iTween.MoveTo(
            obj,
            iTween.Hash(
            "x", destPost,
            "islocal", true,
            "time", baseDelay + (delayDt * 0),
            "easeType", "linear"
        ));


        //Exit Game

        GameObject exitGameObj = null;

        obj = Utils.FindChildByName(prefabGO, "EXIT_GAME", false);
        exitGameObj = obj;

        // When EXIT_GAME is missing, exitGameObj stays null and is passed as null into the
        // navigation lists below.
        if (obj != null)
        {
            rrBtn = obj.GetComponent<RRUIButton>();
            // The handler is given as a method-name string, so renaming OnExitGame also means
            // changing this string.
            rrBtn.scriptWithMethodToInvoke = this;
            rrBtn.methodToInvoke = "OnExitGame";

            // Unlike the other buttons, the exit button slides from x -20 to x 0 rather than to
            // its saved x.
            obj.transform.localPosition = new Vector3(-20, 0, obj.transform.localPosition.z);

            iTween.MoveTo(
                obj,
                iTween.Hash(
                "x", 0,
                "islocal", true,
                "time", baseDelay + (delayDt * 0),
                "easeType", "linear"
            ));
        }




        //buy points
        obj = Utils.FindChildByName(prefabGO, "BUY_POINT", false);
        GameObject buyPointObj = null;

        buyPointObj = obj;

        rrBtn = obj.GetComponent<RRUIButton>();
        rrBtn.scriptWithMethodToInvoke = this;
        rrBtn.methodToInvoke = "OnSkateShop";

        destPost = obj.transform.localPosition.x;
        // Only this button and SKATE_2 keep their prefab y during the slide. The others have y
        // forced to 0.
        obj.transform.localPosition = new Vector3(20, obj.transform.localPosition.y, obj.transform.localPosition.z);

        iTween.MoveTo(
            obj,
            iTween.Hash(
            "x", destPost,
            "islocal", true,
            "time", baseDelay + (delayDt * 0),
            "easeType", "linear"
        ));


        //Music Note

        obj = Utils.FindChildByName(prefabGO, "MUSIC_NOTE", false);


        //Career

        obj = Utils.FindChildByName(prefabGO, "CAREER", false);
        GameObject CareerObj = null;

        CareerObj = obj;

        rrBtn = obj.GetComponent<RRUIButton>();
        rrBtn.scriptWithMethodToInvoke = this;
        rrBtn.methodToInvoke = "OnCareer";

        destPost = obj.transform.localPosition.x;
        // The tween drives only x, so the y of 0 set here is where the button ends up.
        obj.transform.localPosition = new Vector3(20, 0, obj.transform.localPosition.z);

        iTween.MoveTo(
            obj,
            iTween.Hash(
            "x", destPost,
            "islocal", true,
            "time", baseDelay + (delayDt * 0),
            "easeType", "linear"
        ));


        //Free Skate

        obj = Utils.FindChildByName(prefabGO, "FREE_SKATE", false);
        GameObject FreeSkateObj = null;

        FreeSkateObj = obj;

        rrBtn = obj.GetComponent<RRUIButton>();
        rrBtn.scriptWithMethodToInvoke = this;
        rrBtn.methodToInvoke = "OnFreeSkate";

        destPost = obj.transform.localPosition.x;
        obj.transform.localPosition = new Vector3(20, 0, obj.transform.localPosition.z);

        iTween.MoveTo(
            obj,
            iTween.Hash(
            "x", destPost,
            "islocal", true,
            "time", baseDelay + (delayDt * 0),
            "easeType", "linear"
        ));


        //High Score
        obj = Utils.FindChildByName(prefabGO, "HIGH_SCORE", false);
        GameObject highScoreObj = null;

        highScoreObj = obj;

        rrBtn = obj.GetComponent<RRUIButton>();
        rrBtn.scriptWithMethodToInvoke = this;
        rrBtn.methodToInvoke = "OnLeaderBoard";

        destPost = obj.transform.localPosition.x;
        obj.transform.localPosition = new Vector3(20, 0, obj.transform.localPosition.z);

        iTween.MoveTo(
            obj,
            iTween.Hash(
            "x", destPost,
            "islocal", true,
            "time", baseDelay + (delayDt * 0),
            "easeType", "linear"
        ));


        //Full Verion
        GameObject fullVersionObj = null;

        obj = Utils.FindChildByName(prefabGO, "FULL_VERSION", false);
        fullVersionObj = obj;

        // When FULL_VERSION is missing, neither it nor FREE_SKATE is hidden.
        if (obj != null)
        {
            rrBtn = obj.GetComponent<RRUIButton>();
            rrBtn.scriptWithMethodToInvoke = this;
            rrBtn.methodToInvoke = "OnMultiPlayer";

            // Paid builds hide the full-version button and every other app type hides free skate,
            // so only one of the two is visible. DontRequireReceiver means no error is raised if
            // nothing handles "Hide".
            if (CONST.APP_TYPE == AppType.Paid)
            {
                fullVersionObj.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                FreeSkateObj.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
            }

            destPost = obj.transform.localPosition.x;
            obj.transform.localPosition = new Vector3(20, 0, obj.transform.localPosition.z);

            iTween.MoveTo(
                obj,
                iTween.Hash(
                "x", destPost,
                "islocal", true,
                "time", baseDelay + (delayDt * 0),
                "easeType", "linear"
            ));
        }


        //Options
        GameObject optionsObj = null;

        obj = Utils.FindChildByName(prefabGO, "OPTIONS", false);
        optionsObj = obj;

        rrBtn = obj.GetComponent<RRUIButton>();
        rrBtn.scriptWithMethodToInvoke = this;
        rrBtn.methodToInvoke = "OnOptionMenu";

        destPost = obj.transform.localPosition.x;
        obj.transform.localPosition = new Vector3(20, 0, obj.transform.localPosition.z);

        iTween.MoveTo(
            obj,
            iTween.Hash(
            "x", destPost,
            "islocal", true,
            "time", baseDelay + (delayDt * 0),
            "easeType", "linear"
        ));


        //More Games
        GameObject rrMoreObj = null;

        obj = Utils.FindChildByName(prefabGO, "RR_MORE", false);
        rrMoreObj = obj;

        rrBtn = obj.GetComponent<RRUIButton>();
        rrBtn.scriptWithMethodToInvoke = this;
        rrBtn.methodToInvoke = "OnRRMore";

        // On TV the more-games button is deactivated. It is never given a slide-in tween.
        if (isTV)
        {
            obj.SetActive(false);
        }



        //SkatePary
        GameObject SkatePartyObj = null;

        obj = Utils.FindChildByName(prefabGO, "SKATE_2", false);
        SkatePartyObj = obj;

        rrBtn = obj.GetComponent<RRUIButton>();
        rrBtn.scriptWithMethodToInvoke = this;
        rrBtn.methodToInvoke = "OnSkateParty";

        destPost = obj.transform.localPosition.x;
        obj.transform.localPosition = new Vector3(20, obj.transform.localPosition.y, obj.transform.localPosition.z);

        iTween.MoveTo(
            obj,
            iTween.Hash(
            "x", destPost,
            "islocal", true,
            "time", baseDelay + (delayDt * 0),
            "easeType", "linear"
        ));

        // This button is tweened first and then deactivated on TV.
        if (isTV)
        {
            SkatePartyObj.SetActive(false);
        }


        // Creates a default profile when none is current, so the rest of the menu has a profile to
        // work with.
        PlayerProfile profile = PlayerProfileManager.GetCurrentProfile();
        if (profile == null)
        {
            // No player profiles exist yet, so just create one ...
            profile = PlayerProfileManager.CreateNewProfile("PLAYER", 0);
        }
        // Called on every Start of the menu.
        PluginController.INSTANCE.Initalize();//lets try to recover

        // The review request fires only on exact equality. Incrementing the count right away stops
        // a later Start with the same count from matching again. For example, if SHOW_POP_UP_AFTER
        // is 5, a count of 5 asks once and becomes 6.
        if (CONST.APP_RUN_COUNT == CONST.SHOW_POP_UP_AFTER)
        {
            CONST.APP_RUN_COUNT++;

            if (DorbeBexs.GetInstance().MarketUserReview.IsImplemented())
            {
                DorbeBexs.GetInstance().MarketUserReview.AskForUserReview(CONST.REVIEW_TITLE, CONST.REVIEW_MSG, String.Empty);
            }
        }

        UISoundController.GetInstance().PlayUIMusic();


        //navigation

        AddNavButton(CareerObj, new GameObject[] { exitGameObj, rrMoreObj }, null, new GameObject[] { SkatePartyObj }, new GameObject[] { FreeSkateObj, fullVersionObj }, "OnCareer", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(fullVersionObj, new GameObject[] { exitGameObj, rrMoreObj }, null, new GameObject[] { CareerObj }, new GameObject[] { buyPointObj }, "OnMultiPlayer");
        AddNavButton(FreeSkateObj, new GameObject[] { exitGameObj, rrMoreObj }, null, new GameObject[] { CareerObj }, new GameObject[] { buyPointObj }, "OnFreeSkate");
        AddNavButton(buyPointObj, new GameObject[] { exitGameObj, optionsObj }, null, new GameObject[] { FreeSkateObj, fullVersionObj }, new GameObject[] { highScoreObj }, "OnSkateShop");
        AddNavButton(highScoreObj, new GameObject[] { exitGameObj, rrMoreObj }, null, new GameObject[] { buyPointObj }, new GameObject[] { optionsObj }, "OnLeaderBoard");
        AddNavButton(exitGameObj, null, new GameObject[] { rrMoreObj, optionsObj }, new GameObject[] { CareerObj }, null, "OnExitGame");
        AddNavButton(rrMoreObj, new GameObject[] { exitGameObj }, new GameObject[] { optionsObj }, new GameObject[] { optionsObj }, null, "OnRRMore");
        // SkateParty has a single neighbour list, leading back to Career.
        AddNavButton(SkatePartyObj, null, null, null, new GameObject[] { CareerObj }, "OnSkateParty");
        AddNavButton(optionsObj, new GameObject[] { exitGameObj, rrMoreObj }, null, new GameObject[] { highScoreObj }, new GameObject[] { rrMoreObj }, "OnOptionMenu");

        // The banner is closed only when the mediation service reports that it is implemented.
        if (DorbeBexs.GetInstance().MediationController.IsImplemented())
        {
            DorbeBexs.GetInstance().MediationController.CloseBannerAd();
        }
        // The popups run in this order. NextPopup starts the first one. A queued step that shows
        // nothing must advance the queue itself, as CheckShowDailyRewardPopup does.
        m_popupQueue.Enqueue(CreateProfile);
        m_popupQueue.Enqueue(CheckPendingReward);
        m_popupQueue.Enqueue(CheckShowDailyRewardPopup);
        m_popupQueue.Enqueue(CrossPromoPopup);
        NextPopup();
    }

    void CrossPromoPopup()
    {
        // Shows only while the flag is set and the run count is even and positive. For example, a
        // count of 4 shows it, while 3 or 0 does not. Clearing CONST.CROSS_PROMO stops it from
        // showing again while the flag stays false.
        if (CONST.CROSS_PROMO && CONST.APP_RUN_COUNT % 2 == 0 && CONST.APP_RUN_COUNT > 0)
        {
            PopUpController.GetInstance().ShowPromoPopup(Language.Get("cross_promo_text"), Language.Get("cross_promo_title"), this, "onOpenPromo");
            Debug.Log("Cross promo popup");
            CONST.CROSS_PROMO = false;
        }
    }

    void CheckShowDailyRewardPopup()
    {
        // The method's own name is passed as the callback. When no daily-reward popup is shown
        // (false), the queue advances at once.
        if (!SkateDailyReward.TryShowDailyRewardPopup(this, "CheckShowDailyRewardPopup"))
        {
            NextPopup();
        }
    }

    protected override void OnQueueComplete()
    {
        // Reuses OnPopupDone so the controller highlight is restored after the queued popups.
        OnPopupDone();
    }

    protected override void OnEnableImpl()
    {
        // Each += here has a matching -= in OnDisableImpl. Without it, re-enabling the menu would
        // add duplicate handlers.
        PluginController.purchaseDone += OnPurchaseDone;
        RRGameNetwork.OnLoggedInEvent += playerAuthenticated;
        RRGameNetwork.OnNotAuthenticatedEvent += playerFailedToAuthenticate;

        //input
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.BindCancelEvent(OnControllerBack);
        RRInput.Instance.BindDeviceBackEvent(OnDeviceBack);

        PopUpController.onPopupOpen += OnPopupOpen;
        PopUpController.onPopupDone += OnPopupDone;
    }

    protected override void OnDisableImpl()
    {
        PluginController.purchaseDone -= OnPurchaseDone;
        RRGameNetwork.OnLoggedInEvent -= playerAuthenticated;
        RRGameNetwork.OnNotAuthenticatedEvent -= playerFailedToAuthenticate;
        PopUpController.onPopupOpen -= OnPopupOpen;
        PopUpController.onPopupDone -= OnPopupDone;

        //input
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.UnbindCancelEvent(OnControllerBack);
        RRInput.Instance.UnbindDeviceBackEvent(OnDeviceBack);
    }

    //method call when clicked on OnRRMore
    void OnRRMore()
    {
        PlaySoundById(UISound.CONTINUE_SOUND);
        // The confirm button calls OnOpenURL by name.
        PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.OPEN_URL, EN_LANG.WARNING_TEXT, this, "OnOpenURL");
    }

    //method call when clicked on OnCareer
    void OnCareer()
    {

        // Career, free skate and multiplayer all load the CONST.CHARA_MOD scene and differ only in
        // the analytics value and GAME_MODE. GAME_MODE is set before the load coroutine starts.
        Dictionary<string, string> eventPrams = new Dictionary<string, string>();
        eventPrams.Add("SkateboardModesUsed", "Career_Mode");
        DorbeBexs.GetInstance().Analytics.LogEventWithParameters("FavoriteSkateboardMode", eventPrams);
        PlaySoundById(UISound.CONTINUE_SOUND);
        CONST.GAME_MODE = GameMode.Career;
        StartCoroutine(LoadLevelByName(CONST.CHARA_MOD));
    }

    //method call when clicked on OnFreeSkate
    void OnFreeSkate()
    {

        Dictionary<string, string> eventPrams = new Dictionary<string, string>();
        eventPrams.Add("SkateboardModesUsed", "FreeSkate_Mode");
        DorbeBexs.GetInstance().Analytics.LogEventWithParameters("FavoriteSkateboardMode", eventPrams);
        PlaySoundById(UISound.CONTINUE_SOUND);
        CONST.GAME_MODE = GameMode.FreeSkate;
        StartCoroutine(LoadLevelByName(CONST.CHARA_MOD));
    }

    //method call when clicked on Option Menu
    void OnOptionMenu()
    {
        PlaySoundById(UISound.CONTINUE_SOUND);
        StartCoroutine(LoadLevelByName(CONST.OPTION_MENU));
    }

    //method call when clicked on Skate Shop
    void OnSkateShop()
    {
        PlaySoundById(UISound.CONTINUE_SOUND);
        StartCoroutine(LoadLevelByName(CONST.SKATE_SHOP));
    }

    //method call when clicked on Exit Game
    void OnExitGame()
    {
        // While a popup is open, exit or back closes it instead of stacking a quit prompt.
        // Pressing back twice therefore opens and then closes the prompt.
        if (!PopUpController.GetInstance().IsPopupActive())
        {
            PlaySoundById(UISound.CONTINUE_SOUND);
            PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.QUIT_APP, EN_LANG.WARNING_TEXT, this, "OnExit");
        }
        else
        {
            PopUpController.GetInstance().OnDone();
        }
    }

    void OnExit()
    {
        Application.Quit();
    }

    //method call when clicked on multiplayer
    void OnMultiPlayer()
    {
        Dictionary<string, string> eventPrams = new Dictionary<string, string>();
        eventPrams.Add("SkateboardModesUsed", "Multiplayer_Mode");
        DorbeBexs.GetInstance().Analytics.LogEventWithParameters("FavoriteSkateboardMode", eventPrams);

        PlaySoundById(UISound.CONTINUE_SOUND);
        // Lite builds go to the upgrade scene without setting GAME_MODE. The analytics event is
        // logged in both cases.
        if (CONST.APP_TYPE == AppType.Lite)
        {
            //show on upgrade pop up
            StartCoroutine(LoadLevelByName(CONST.UPGRADE_LITE));
        }
        else
        {
            CONST.GAME_MODE = GameMode.MultiPlayer;
            StartCoroutine(LoadLevelByName(CONST.CHARA_MOD));
        }
    }

    void OnLeaderBoard()
    {
        // Shows the board at index 7 of CONST.lbIdIndex when signed in. When signed out, iPhone
        // shows an alert instead of starting a login, and other platforms start a login that
        // playerAuthenticated follows up. The flag is set on both paths.
        if (DorbeBexs.GetInstance().GameNetwork.IsAuthenticated())
        {
            DorbeBexs.GetInstance().GameNetwork.ShowLeaderboard(CONST.lbIdIndex[7]);
        }
        else
        {
            showNativeDialogAfterLogin = true;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                DorbeBexs.GetInstance().Alert.showAlertWithTitleMessageAndButton(EN_LANG.text_enable_gc, EN_LANG.text_enable_gc_body, "OK");
            }
            else
            {
                DorbeBexs.GetInstance().GameNetwork.Login();
            }

        }
    }

    private void playerAuthenticated()
    {
        // Requires both a signed-in state and the pending flag, and clears the flag first, so one
        // button press opens the board at most once.
        if (DorbeBexs.GetInstance().GameNetwork.IsAuthenticated() && showNativeDialogAfterLogin)
        {
            showNativeDialogAfterLogin = false;

            DorbeBexs.GetInstance().GameNetwork.ShowLeaderboard(CONST.lbIdIndex[7]);
        }
    }

    void OnGameCenter()
    {


        PlaySoundById(UISound.CLICK_SOUND);
        wasBtnCliecked = true;
        // Follows the same sign-in pattern as OnLeaderBoard but shows achievements. It does not
        // set showNativeDialogAfterLogin, so nothing opens on its own after a later sign-in.
        if (DorbeBexs.GetInstance().GameNetwork.IsAuthenticated())
        {
            DorbeBexs.GetInstance().GameNetwork.ShowAchievements();
        }
        else
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                DorbeBexs.GetInstance().Alert.showAlertWithTitleMessageAndButton(EN_LANG.text_enable_gc, EN_LANG.text_enable_gc_body, "OK");
            }
            else
            {
                DorbeBexs.GetInstance().GameNetwork.Login();
            }

        }
    }

    //method call when clicked on SkateParty
    void OnSkateParty()
    {
        Debug.Log("On SkateParty");
        PlaySoundById(UISound.CONTINUE_SOUND);
        PopUpController.GetInstance().ShowLargeYesNoPopup(EN_LANG.OPEN_URL, EN_LANG.WARNING_TEXT, this, "OnOpenSkateParty");
    }
    void OnOpenPromo()
    {
        Debug.Log("OnOpenPromo");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.weldevio.snowboardpartyaspen&hl=en");
    }

    void OnOpenURL()
    {
        Application.OpenURL(CONST.RRPanelURL);
    }

    void OnOpenSkateParty()
    {

        // Reached only through the yes/no popup opened in OnSkateParty. It opens the same fixed
        // address as OnOpenPromo.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.weldevio.snowboardpartyaspen&hl=en");
    }

    /// <summary>
    /// bundleId and qty are not read. In Paid builds the paid layout is applied again: free skate
    /// is shown and full version is hidden. Both children must exist, because neither lookup is
    /// null-checked.
    /// </summary>
    void OnPurchaseDone(string bundleId, int qty)
    {
        if (CONST.APP_TYPE == AppType.Paid)
        {
            GameObject obj = null;

            obj = Utils.FindChildByName(prefabGO, "FREE_SKATE", false);
            obj.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);

            //go full version
            obj = Utils.FindChildByName(prefabGO, "FULL_VERSION", false);
            obj.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void playerFailedToAuthenticate()
    {
    }

    void alertButtonClicked(string text)
    {
    }

    // called when controller pressed back button
    void OnControllerBack(ref eInputEvent evt)
    {
        // Events already marked dirty are ignored, so a back press handled elsewhere does not also
        // trigger exit.
        if (!evt.isDirty)
            OnExitGame();
    }

    void OnDeviceBack(ref eInputEvent evt)
    {
        if (!evt.isDirty)
            OnExitGame();
    }

    //called when controller pressed X button
    void OnItemSelect(ref eInputEvent evt)
    {
        // Sends the handler name stored for the highlighted button by AddNavButton to this
        // GameObject. It runs only when navigation is usable.
        if (!evt.isDirty && CanUseCaurrentNav && CanBeActiveNav())
            SendMessage(currentNav.CallBack);
    }

    // called when controller navigation changed
    void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
    {

        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            // Looks up the neighbour in the pressed direction. On success the old button is
            // un-highlighted before the new one is highlighted. When there is no neighbour, the
            // highlight stays and a message is logged.
            UIButtonNavigation nextNav = GetNavigationObject(currentNav.owner, direction);
            if (nextNav != null)
            {
                SetUIControlState(currentNav.owner, false);

                currentNav = nextNav;
                SetUIControlState(currentNav.owner, true);
            }
            else
            {
                Debug.Log("OnChangeNavigation -> " + direction + " no Nav!");
            }
        }
    }

    /// <summary>
    /// The button that was highlighted when the last popup opened, restored by OnPopupDone.
    /// </summary>
    private UIButtonNavigation m_lastNav;
    bool m_localPopupOpend = false;

    private void OnPopupOpen()
    {
        m_localPopupOpend = true;
        m_lastNav = currentNav;
        // Clears the highlight while the popup has focus.
        ItemDeselect();
    }

    private void OnPopupDone()
    {
        m_localPopupOpend = false;
        // The highlight is restored only when a controller is active. When no button was saved,
        // for example when OnQueueComplete runs before any popup opened, FindNextNav picks one.
        if (RRInput.AnyActiveController())
        {
            if (m_lastNav != null)
                SetNavBy(m_lastNav.owner);
            else
                FindNextNav();
        }
    }

}
