/*
 * Controller for the upgrade purchase screen. Awake picks a prefab name prefix for TV devices, and
 * Start wires BACK_ARROW and PURCHASE to OnBack and OnPurchase, links them for controller
 * navigation and, off TV, shows a banner ad. A purchase passes through a network check, an
 * optional price confirmation and OnPurchaseConfirm, which locks input behind an activity view and
 * schedules CleanUpShop as a timeout. Store events subscribed in OnEnableImpl, success, cancel or
 * failure, all end in CleanUpShop. A success for the matching product shows a popup and then
 * returns to the previous scene.
 */
using UnityEngine;

using DorbeBex;


public class UpgradeHandler : UIController
{
    public override void Awake()
    {
        // Both fields are set before the call to base.Awake at the end.
        isTV = RREtcetera.IsGoogleTV() || RREtcetera.IsAmazonTV();

        if (isTV)
        {
            prefabName = "UPGRADE_TV_";
        }
        else
        {
            prefabName = "UPGRADE_";
        }

        base.Awake();
    }

    public override void Start()
    {
        // prefabGO is read only after base.Start has run.
        base.Start();
        GameObject back = null;
        GameObject purchase = null;
        RRUIButton button = null;
        back = prefabGO.transform.Find("BUTTONS/BACK_ARROW").gameObject;
        button = back.GetComponent<RRUIButton>();
        // The buttons call by method-name string, so renaming OnBack or OnPurchase breaks them
        // silently.
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnBack";
        GameObject backBtn = back;

        purchase = prefabGO.transform.Find("BUTTONS/PURCHASE").gameObject;
        button = purchase.GetComponent<RRUIButton>();
        button.scriptWithMethodToInvoke = this;
        button.methodToInvoke = "OnPurchase";
        GameObject purchaseBtn = purchase;

        // Each button lists the other in one of its neighbour slots, so controller navigation
        // moves between the two.
        AddNavButton(backBtn, null, new GameObject[] { purchaseBtn }, null, null, "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        AddNavButton(purchaseBtn, new GameObject[] { backBtn }, null, null, null, "OnPurchase", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        UISoundController.GetInstance().PlayUIMusic(false);

        // The banner ad is shown, and the title hidden, only when mediation is implemented and the
        // device is not a TV.
        if (DorbeBexs.GetInstance().MediationController.IsImplemented() && !isTV)
        {
            DorbeBexs.GetInstance().MediationController.ShowBannerAd();
            GameObject title = Utils.FindChildByName(prefabGO, "TITLE", false);
            title.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);

            // preload richmedia
            string gameState = PlayerPrefs.GetString(CONST.KEY_GAME_STATE, "started");
            // Rich media is requested unless the game is in Career mode with state "quited". That
            // is the same case in which OnBack goes to level selection.
            if (CONST.GAME_MODE != GameMode.Career || gameState != "quited")
            {
                DorbeBexs.GetInstance().MediationController.RequestRichMedia(false);
            }
        }

        // A nav item is highlighted at start only when a controller is active.
        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }
    }

    protected override void OnEnableImpl()
    {
        // Each binding and event subscription here is undone in OnDisableImpl, so no handler stays
        // attached after the screen is disabled.
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindCancelEvent(OnControllerBack);
        RRInput.Instance.BindDeviceBackEvent(OnControllerBack);

        PluginController.purchaseDone += purchaseDone;
        RRIAP.OnProductPurchasedCancelEvent += purchaseCancelled;
        RRIAP.OnProductPurchasedFailEvent += purchaseFailed;
    }

    protected override void OnDisableImpl()
    {
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindCancelEvent(OnControllerBack);
        RRInput.Instance.UnbindDeviceBackEvent(OnControllerBack);

        PluginController.purchaseDone -= purchaseDone;
        RRIAP.OnProductPurchasedCancelEvent -= purchaseCancelled;
        RRIAP.OnProductPurchasedFailEvent -= purchaseFailed;
    }

    private void OnBack()
    {
        PlaySoundById(UISound.BACK_SOUND);

        // Return route: a missing key or the main menu leads to the main menu. Otherwise, Career
        // mode with state "quited" leads to level selection, and anything else leads to the
        // session result.
        string strPreveScene = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
        if (strPreveScene == CONST.MAIN_MENU)
        {
            StartCoroutine(LoadLevelByName(CONST.MAIN_MENU));
        }
        else
        {
            string gameState = PlayerPrefs.GetString(CONST.KEY_GAME_STATE, "started");
            if (CONST.GAME_MODE == GameMode.Career && gameState == "quited")
            {
                StartCoroutine(LoadLevelByName(CONST.LEVEL_SELECTION));
            }
            else
            {
                StartCoroutine(LoadLevelByName(CONST.SESSION_RESULT));
            }
        }
    }

    private void OnPurchase()
    {

        // When offline, only a connection-error popup appears, and no purchase starts.
        if(Application.internetReachability!=NetworkReachability.NotReachable)
        {
            PlaySoundById(UISound.CLICK_SOUND);

            string strPrice = DorbeBexs.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_UPGRADE).ProductKey);
            
            // An empty price skips the confirmation popup and buys directly.
            if (strPrice == string.Empty)
            {
                OnPurchaseConfirm();
            }
            else
            {
                // The localized template gets the item name and the price as its first and second
                // arguments.
                string strMsg = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get("in_app_popop_upgrade_item"), strPrice);

                // The Yes button calls OnPurchaseConfirm by name.
                PopUpController.GetInstance().ShowLargeYesNoPopup(strMsg, Language.Get("track_select_btn_purchase"), this, "OnPurchaseConfirm", null);
            }
        }
        else
        {
            PopUpController.GetInstance().ShowSmallInfoPopup(EN_LANG.CONNECTION_ERROR, EN_LANG.WARNING_TEXT, this, null, false);

        }
        
    }

    private void OnPurchaseConfirm()
    {
        ShowBuyOverLay();
        DorbeBexs.GetInstance().IAP.PurchaseProduct(PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_UPGRADE).ProductKey, 1);
        
    }

    private void ShowBuyOverLay()
    {
        // Input stays locked until CleanUpShop runs, either from a store event or from the
        // CONST.IAP_TIME_OUT timer set just below.
        DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(true, 10.0f);
        UIManager.instance.LockInput();
        Invoke("CleanUpShop", CONST.IAP_TIME_OUT);

    }

    void CleanUpShop()
    {
        // Cancels the pending timer, so an event-driven cleanup is not repeated when the timeout
        // fires.
        CancelInvoke("CleanUpShop");

        UIManager.instance.UnlockInput(false);

        UIManager.instance.ClearInputLock();
        DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(false, 0.0f);

    }

    /// <summary>
    /// "Cancel" ends the overlay. "Retry" restarts the timeout and requests the same product again.
    /// </summary>
    void alertButtonClicked(string text)
    {
        Debug.Log("alert button clicked: " + text);
        if (text == "Cancel")
        {

            CleanUpShop();
        }
        else if (text == "Retry")
        {
            CancelInvoke("CleanUpShop");
            Invoke("CleanUpShop", CONST.IAP_TIME_OUT);
            DorbeBexs.GetInstance().IAP.PurchaseProduct(PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_UPGRADE).ProductKey, 1);
            
        }
    }

    void purchaseSuccessful(string productIdentifier, int quantity)
    {
        // Only the id equal to CONST.GetLiteToPaidId clears the overlay here. Any other id leaves
        // it until the timeout or another event.
        if (productIdentifier == CONST.GetLiteToPaidId)   //To know that it is success for "Lite to Paid purchase"
        {
            CleanUpShop();
            // Closing the popup calls OnPurchaseDone.
            PopUpController.GetInstance().ShowSmallInfoPopup(CONST.GetBundelPopUpText(productIdentifier), EN_LANG.PURCHASE_TITLE, this, "OnPurchaseDone", false);
        }
    }

    void OnPurchaseDone()
    {
        // Same routing as OnBack, but without the back sound.
        string strPreveScene = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);
            
        if (strPreveScene == CONST.MAIN_MENU)
        {
            StartCoroutine(LoadLevelByName(CONST.MAIN_MENU));
        }
        else
        {
            string gameState = PlayerPrefs.GetString(CONST.KEY_GAME_STATE, "started");
            if (CONST.GAME_MODE == GameMode.Career && gameState == "quited")
            {
                StartCoroutine(LoadLevelByName(CONST.LEVEL_SELECTION));
            }
            else
            {
                StartCoroutine(LoadLevelByName(CONST.SESSION_RESULT));
            }
        }
    }

    void purchaseFailed()
    {
        CleanUpShop();

    }

    void purchaseCancelled()
    {
        CleanUpShop();
    }

    void purchaseDone(string productId, int qty)
    {
        // The reported quantity is replaced by 1; purchaseSuccessful does not read it.
        purchaseSuccessful(productId, 1);
    }

    void OnControllerBack(ref eInputEvent evt)
    {
        // Events already flagged dirty are ignored.
        if (!evt.isDirty)
        {
            OnBack();
        }
    }

    void OnItemSelect(ref eInputEvent evt)
    {
        if (!evt.isDirty && CanUseCaurrentNav && CanBeActiveNav())
        {
            // Calls by name the callback stored for the focused button, "OnBack" or "OnPurchase"
            // as registered in Start.
            SendMessage(currentNav.CallBack);
        }
    }

    void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
    {
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
			// When there is no neighbour in that direction, the highlight stays and only a log
			// line is written.
			UIButtonNavigation navButton = GetNavigationObject(currentNav.owner, direction);

			if (navButton != null)
			{
                // The old button is unhighlighted before focus moves, so only one button appears
                // highlighted.
                SetUIControlState(currentNav.owner, false);
                currentNav = navButton;
                SetUIControlState(currentNav.owner, true);
            }
            else
            {
				Debug.Log("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
            }
        }
    }
}
