/*
 * Runs the skate shop screen: it finds the prefab's panels and buttons, wires each button to a
 * handler by method name, and shows one of two pages, EXP packs or unlock items, which the arrow
 * buttons switch between. A buy handler first checks that the product can still be bought; OnBuy
 * then logs the click and either asks for confirmation or goes straight to OnPurchaseConfirm,
 * which locks input and starts the store purchase. The outcome comes back through events bound in
 * OnEnableImpl, and success, cancel, failure and the timeout all end in CleanUpShop, which unlocks
 * input and grays owned products. Controller input moves a highlight across the button grid built
 * in ConfigButtons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DorbeBex;

public class SkateShopHandler : UIController
{
	/// <summary>
	/// Which of the two pages is showing. currentShopState is never assigned before Start, so it
	/// keeps the default EXP and the shop opens on page 1.
	/// </summary>
	public enum eShopState
	{
		EXP,
		ITEMS,
	}
	
	int MAX_PACK_ITEM = 2; // max # of pkg items to show

	/// <summary>
	/// Touch region given in reference-screen pixels. Start scales it in place once; scaling it
	/// again would compound the ratios.
	/// </summary>
	Rect swipeArea = new Rect(313, 145, 144, 100);

	eShopState currentShopState;
	
	GameObject profileGO;
	GameObject buttonsGO;
	GameObject panelBuyExpGO;
	GameObject panelItemGO;

	GameObject page1GO;
	GameObject page2GO;
	
	GameObject page1PanelTextEXPGO;
	GameObject page1PanelTextNoEXPGO;
	GameObject page2PanelTextEXPGO;
	GameObject page2PanelTextNoEXPGO;

	PlayerProfile currentProfile;
	
	/// <summary>
	/// EXP label in the profile panel. ConfigProfile rewrites it, and purchaseSuccessful runs
	/// ConfigProfile again half a second after a purchase.
	/// </summary>
	SpriteText expText;
	/// <summary>
	/// SyncShopState reads whether this button is active to choose each page's text panel.
	/// ConfigButtons must assign it before SyncShopState first runs.
	/// </summary>
	GameObject freeExpGO;
	GameObject _100ExpGO;
	GameObject _250ExpGO;
	GameObject _500ExpGO;
	GameObject _700ExpGO;
	GameObject _doubleEXPGO;
	GameObject _quadEXPGO;
	GameObject _UnlimitedExpGO;
	GameObject _UnlockLocationGO;
	GameObject _UnlockSkaterGO;
	GameObject _level5GO;
	GameObject _level6GO;
	
	SpriteText buyNoteText;
	SpriteText buyNoteTextExt;
	
	/// <summary>
	/// Index into bundleNames for the success analytics event. OnBuy copies it from each handler's
	/// constant; for example, OnBuy500 passes 2, which reports "Buy 800 EXP".
	/// </summary>
	int bundleIndex = 0;
    int currentItemIndex;

	GameObject itemListGo;
	
	/// <summary>
	/// Product chosen by the latest OnBuy. OnPurchaseConfirm and alertButtonClicked both purchase
	/// this key, so OnBuy must set it before either runs.
	/// </summary>
	IAPKeys.ProductKeys lastSelectedBundel;
	
	GameObject overLayGO;
	
	bool startedTouch = false;
	Vector2 touchStartPoint;
	Vector2 touchEndPoint;
	
	/// <summary>
	/// Analytics labels indexed by bundleIndex. Their order must match the indices 0 to 10 that the
	/// buy handlers pass; for example, OnBuyUnlockLevel5 passes 7, which is "Buy Level 5".
	/// </summary>
	string[] bundleNames = new string[] {
		"Buy 200 EXP",
		"Buy 500 EXP",
		"Buy 800 EXP",
		"Buy 1150 EXP",
		"Buy Unlimited",
		"Buy Unlock All Locations",
		"Buy Unlock All Skaters",
		"Buy Level 5",
		"Buy Level 6",
		"Buy Double Gen",
		"Buy Quad Gen"
	};

	/// <summary>
	/// Maps each product to the localization key for its name in the confirm popup. Every key
	/// passed to OnBuy needs an entry here, or the indexer in OnBuy throws KeyNotFoundException.
	/// </summary>
	Dictionary<IAPKeys.ProductKeys, string> iapDictionary = new Dictionary<IAPKeys.ProductKeys, string>();

	protected override bool UIHandlesRichRewards
	{
		get { return true; }
	}
	
	public override void Awake ()
	{
		// Set before base.Awake runs, so any use of prefabName or the dictionary there sees these
		// values.
		prefabName = "SKATE_SHOP_";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_200_EXP]					= "in_app_popop_poseur_bundle";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_500_EXP]					= "in_app_popop_amateur_bundle";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_800_EXP]				= "in_app_popop_novice_bundle";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_1150_EXP]					= "in_app_popop_pro_bundle";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_LEVEL_5]			= "in_app_popop_skatepark_items";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_LEVEL_6]			= "in_app_popop_oceanside_items";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_BUY_UNLIMITED]			= "in_app_popop_unlimitedexp_items";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_UNLOCK_LEVELS]			= "in_app_popop_Unlockall_items";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_UPGRADE]			= "in_app_popop_upgrade_item";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_DOUBLE_EXP]			= "in_app_popop_doubleexp_items";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_QUAD_EXP]			= "in_app_popop_quadexp_items";
		iapDictionary[IAPKeys.ProductKeys.BUNDLE_UNLOCK_SKATERS]			= "in_app_popop_unlockriders_items";

		base.Awake();
	}
	
	public override void Start ()
	{	
		base.Start();
		
		// Cached once. The buy guards, ConfigProfile and SyncShopButtons all read this same
		// profile.
		currentProfile = PlayerProfileManager.GetCurrentProfile();
		
		// Every later lookup searches inside these roots, so these must be found before the Config
		// calls below.
		profileGO = Utils.FindChildByName(prefabGO, "PROFILE_INFO", false);
		buttonsGO = Utils.FindChildByName(prefabGO, "BUTTONS", false);
		panelBuyExpGO = Utils.FindChildByName(prefabGO, "PANEL_BUY_EXP", false);
		panelItemGO = Utils.FindChildByName(prefabGO, "PANEL_PURCHASE", false);
		
		page1GO = Utils.FindChildByName(buttonsGO, "PAGE 1", false);
		page2GO = Utils.FindChildByName(buttonsGO, "PAGE 2", false);
		
		page1PanelTextEXPGO = Utils.FindChildByName(page1GO, "PANEL_TEXT", false);
		page1PanelTextNoEXPGO = Utils.FindChildByName(page1GO, "PANEL_TEXT_NO_EXP", false);
		page2PanelTextEXPGO = Utils.FindChildByName(page2GO, "PANEL_TEXT", false);
		page2PanelTextNoEXPGO = Utils.FindChildByName(page2GO, "PANEL_TEXT_NO_EXP", false);
		
		// Order matters: ConfigButtons assigns the button fields that SyncShopButtons grays and
		// the freeExpGO that SyncShopState reads.
		ConfigProfile();
		ConfigButtons();
		ConfigBuyExp();
		SyncShopButtons();
		
		SyncShopState(currentShopState);
		
		// Converts the swipe rectangle to this screen. For example, a width ratio of 2 turns x 313
		// and width 144 into 626 and 288.
		swipeArea.x *= CONST.WIDTH_RATIO;
		swipeArea.y *= CONST.HEIGHT_RATIO;
		swipeArea.width *= CONST.WIDTH_RATIO;
		swipeArea.height *= CONST.HEIGHT_RATIO;
		
		// The title is hidden only when the mediation controller is implemented and this is not a
		// TV build. The banner below is shown whenever the controller is implemented.
		if(DorbeBexs.GetInstance().MediationController.IsImplemented() && !isTV)		
		{
			GameObject titleGO = Utils.FindChildByName(prefabGO, "TITLE_TEXT", false);
			titleGO.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);	
		}
		
		if(DorbeBexs.GetInstance().MediationController.IsImplemented() )
            DorbeBexs.GetInstance().MediationController.ShowBannerAd();

		// The pending-reward check runs through the popup queue. When the queue empties,
		// OnQueueComplete picks a highlighted button.
		m_popupQueue.Enqueue(CheckPendingReward);
		NextPopup();
	}

	protected override void OnQueueComplete()
	{
		// Only controller users get an initial highlight; with touch input no button is
		// preselected.
		if(RRInput.AnyActiveController())
		{
			FindNextNav();
		}
	}

	protected override void OnEnableImpl()
	{

        // Each binding here has a matching unbind in OnDisableImpl. Because += adds another
        // subscription on every call, a binding without its unbind would fire its handler twice
        // after a second enable.
        PluginController.purchaseDone += purchaseDone;
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);	
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindCancelEvent(OnControllerBack);
		RRInput.Instance.BindDeviceBackEvent(OnControllerBack);	
		PopUpController.onPopupOpen += OnPopupOpen;
		PopUpController.onPopupDone += OnPopupDone;
        // Cancel and failure share one handler, because both only need the overlay and input lock
        // cleared.
        RRIAP.OnProductPurchasedCancelEvent += purchaseCancelled;
        RRIAP.OnProductPurchasedFailEvent += purchaseCancelled;
	}

	protected override void OnDisableImpl()
	{
        PluginController.purchaseDone -= purchaseDone;
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);	
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindCancelEvent(OnControllerBack);
		RRInput.Instance.UnbindDeviceBackEvent(OnControllerBack);
		PopUpController.onPopupOpen -= OnPopupOpen;
		PopUpController.onPopupDone -= OnPopupDone;
		RRIAP.OnProductPurchasedCancelEvent -= purchaseCancelled;
        RRIAP.OnProductPurchasedFailEvent -= purchaseCancelled;
	}
	
	/// <summary>
	/// Shows one page and hides the other, then picks that page's text panel. It shows the EXP text
	/// when the free-EXP button is active, the no-EXP text when it is inactive, and the EXP text
	/// when the button was never found.
	/// </summary>
	void SyncShopState (eShopState aShopState)
	{
		switch (aShopState) {
			case eShopState.EXP:
				page1GO.SetActive (true);
				page2GO.SetActive (false);
			if(freeExpGO != null)		
			{
				if (freeExpGO.activeSelf) {
					page1PanelTextEXPGO.SetActive (true);
					page1PanelTextNoEXPGO.SetActive (false);
				} else {
					page1PanelTextEXPGO.SetActive (false);
					page1PanelTextNoEXPGO.SetActive (true);
				}		
			}
			else
			{
				page1PanelTextEXPGO.SetActive(true);
				page1PanelTextNoEXPGO.SetActive(false);
			}
					
				break;

			case eShopState.ITEMS:
				page1GO.SetActive (false);
				page2GO.SetActive (true);
			
			if(freeExpGO != null)	
			{			
				if (freeExpGO.activeSelf) {
					page2PanelTextEXPGO.SetActive (true);
					page2PanelTextNoEXPGO.SetActive (false);
				} else {
					page2PanelTextEXPGO.SetActive (false);
					page2PanelTextNoEXPGO.SetActive (true);
				}
			}
			else
			{
				page2PanelTextEXPGO.SetActive (true);
				page2PanelTextNoEXPGO.SetActive (false);
			}
				break;
		}

		// Stored last, so the arrow handlers toggle from the page that is actually shown.
		currentShopState = aShopState;
	}
	
	/// <summary>
	/// With only two states, each arrow simply flips to the other page, so left and right give the
	/// same result.
	/// </summary>
	void OnLeftArrow ()
	{
		if (currentShopState == eShopState.EXP) {
			SyncShopState (eShopState.ITEMS);
		} else {
			SyncShopState (eShopState.EXP);
		}
	}
	
	void OnRightArrow ()
	{
		if (currentShopState == eShopState.EXP) {
			SyncShopState (eShopState.ITEMS);
		} else {
			SyncShopState (eShopState.EXP);
		}
	}

    // Info
    protected override void ConfigProfile() {
        GameObject go = null;
        SpriteText txt = null;

        // Fills the name and EXP labels from currentProfile. purchaseSuccessful calls this method
        // through Invoke by its string name, so renaming it silently stops that refresh.
        go = Utils.FindChildByName(profileGO, "NAME");
        txt = go.GetComponent<SpriteText>();
        txt.Text = "NAME: " + currentProfile.Name;
       
        go = Utils.FindChildByName(profileGO, "PTS");
        expText = go.GetComponent<SpriteText>();
        expText.Text = currentProfile.ExpPoint.ToString() + " EXP";
    }
	
    // Buttons
    void ConfigButtons ()
	{
		// Each block finds a button, keeps a reference to it, and names its tap handler by string.
		// The same names are repeated as navigation callbacks below, and OnItemSelect reaches them
		// through SendMessage, so a renamed handler must be renamed in every place.
		GameObject col = null;
		UIButton btn = null;
		GameObject HUDBackButton = null;
		GameObject BTN_LEFT_ARROW = null;
		GameObject BTN_RIGHT_ARROW = null;
		GameObject BTN_GET_FREE_EXP = null;
		
		{
            col = Utils.FindChildByName(buttonsGO, "BTN_BACK");
            HUDBackButton = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBack";
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_LEFT_ARROW");
            BTN_LEFT_ARROW = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnLeftArrow";
            
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_RIGHT_ARROW");
            BTN_RIGHT_ARROW = col;
			btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnRightArrow";
		}
		
		{ 
			col = Utils.FindChildByName(buttonsGO, "BTN_100_EXP");
			_100ExpGO = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBuy100";
		}

		{
			col = Utils.FindChildByName(buttonsGO, "BTN_250_EXP");
			_250ExpGO = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBuy250";
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_500_EXP");
			_500ExpGO = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBuy500";
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_700_EXP");
			_700ExpGO = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBuy700";
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_UNLIM_EXP");
			_UnlimitedExpGO = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBuyUnLim";
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_DOUBLE_EXP");
			_doubleEXPGO = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBuyDoubleEXP";
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_QUAD_EXP");
			_quadEXPGO = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBuyQuadEXP";
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_UNLOCK_ALL_LOCATIONS");
			_UnlockLocationGO = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBuyUnlockAllLocations";
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_UNLOCK_ALL_SKATERS");
			_UnlockSkaterGO = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBuyUnlockAllSkaters";
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_LEVEL_5");
			_level5GO = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBuyUnlockLevel5";
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_LEVEL_6");
			_level6GO = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnBuyUnlockLevel6";
		}
		
		{
			col = Utils.FindChildByName(buttonsGO, "BTN_FREE_EXP");
			freeExpGO = col;
            BTN_GET_FREE_EXP = col;
            btn = col.GetComponent<UIButton>();
			btn.scriptWithMethodToInvoke = this;
			btn.methodToInvoke = "OnGetExp";

			// Free EXP is hidden when there is no controller instance or it lacks reward support.
			// SyncShopState then shows the no-EXP text on both pages.
			if(FenmeRen.FenmeRenController.INSTANCE == null || !FenmeRen.FenmeRenController.INSTANCE.HasRewardSupport())
				col.SetActive(false);

		}

        // Builds the controller grid. Each call gives a button four neighbour arrays, the handler
        // run on OK and two navigation actions. Slots keep the same order across calls; for
        // example, _100ExpGO lists the left arrow first and _250ExpGO second. Where no neighbour
        // is found, OnChangeNavigation leaves the highlight in place.
        AddNavButton(HUDBackButton, null, null, new GameObject[] { _doubleEXPGO, _level5GO }, null, "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(BTN_GET_FREE_EXP, null, null, null, new GameObject[] { _700ExpGO, _UnlockLocationGO }, "OnGetExp", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(BTN_LEFT_ARROW, null, new GameObject[] { _100ExpGO, _UnlockSkaterGO }, null, new GameObject[] { HUDBackButton }, "OnLeftArrow", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(BTN_RIGHT_ARROW, new GameObject[] { _700ExpGO, _UnlockLocationGO }, null, null, null, "OnRightArrow", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_100ExpGO, new GameObject[] { BTN_LEFT_ARROW }, new GameObject[] { _250ExpGO }, new GameObject[] { BTN_GET_FREE_EXP }, new GameObject[] { _doubleEXPGO }, "OnBuy100", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_250ExpGO, new GameObject[] { _100ExpGO }, new GameObject[] { _500ExpGO }, new GameObject[] { BTN_GET_FREE_EXP }, new GameObject[] { _quadEXPGO }, "OnBuy250", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_500ExpGO, new GameObject[] { _250ExpGO }, new GameObject[] { _700ExpGO }, new GameObject[] { BTN_GET_FREE_EXP }, new GameObject[] { _quadEXPGO }, "OnBuy500", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_700ExpGO, new GameObject[] { _500ExpGO }, new GameObject[] { BTN_RIGHT_ARROW }, new GameObject[] { BTN_GET_FREE_EXP }, new GameObject[] { _UnlimitedExpGO }, "OnBuy700", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_UnlimitedExpGO, new GameObject[] { _quadEXPGO }, new GameObject[] { BTN_RIGHT_ARROW }, new GameObject[] { _700ExpGO }, new GameObject[] { HUDBackButton }, "OnBuyUnLim", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_quadEXPGO, new GameObject[] { _doubleEXPGO }, new GameObject[] { _UnlimitedExpGO }, new GameObject[] { _500ExpGO }, new GameObject[] { HUDBackButton }, "OnBuyQuadEXP", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_doubleEXPGO, new GameObject[] { HUDBackButton }, new GameObject[] { _quadEXPGO }, new GameObject[] { _100ExpGO }, new GameObject[] { HUDBackButton }, "OnBuyDoubleEXP", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_UnlockSkaterGO, new GameObject[] { BTN_LEFT_ARROW}, new GameObject[] { _UnlockLocationGO }, new GameObject[] { BTN_GET_FREE_EXP }, new GameObject[] { _level5GO }, "OnBuyUnlockAllSkaters", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_UnlockLocationGO, new GameObject[] { _UnlockSkaterGO}, new GameObject[] { BTN_RIGHT_ARROW }, new GameObject[] { BTN_GET_FREE_EXP }, new GameObject[] { _level6GO }, "OnBuyUnlockAllLocations", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_level5GO, new GameObject[] { BTN_LEFT_ARROW }, new GameObject[] { _level6GO }, new GameObject[] { _UnlockSkaterGO }, new GameObject[] { HUDBackButton }, "OnBuyUnlockLevel5", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(_level6GO, new GameObject[] { _level5GO }, new GameObject[] { BTN_RIGHT_ARROW }, new GameObject[] { _UnlockLocationGO }, new GameObject[] { HUDBackButton }, "OnBuyUnlockLevel6", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

    }
	
	// Page 1
	void ConfigBuyExp ()
	{
		GameObject go = null;
		
		// Hides the EXP-added note at setup. Hide is sent with Unity's default RequireReceiver
		// option, so the text object needs a component that handles it.
		go = Utils.FindChildByName(panelBuyExpGO, "TEXT_EXP_ADD");
		buyNoteText = go.GetComponent<SpriteText>();
		buyNoteText.SendMessage ("Hide", true);
	}
	
	/// <summary>
	/// Back closes an open popup first. Only when no popup is open does it leave the shop, loading
	/// the scene name stored under CONST.KEY_PREV_SCENE, or the main menu when none is stored.
	/// </summary>
	public void OnBack()
	{
		PlaySoundById(UISound.BACK_SOUND);
		
		if(PopUpController.GetInstance().IsPopupActive())
		{
			PopUpController.GetInstance().OnDone();
		}	
	    else if (!PopUpController.GetInstance().IsPopupActive ())
		{
			PlaySoundById (UISound.BACK_SOUND);	

			string prevScene =PlayerPrefs.GetString (CONST.KEY_PREV_SCENE, CONST.MAIN_MENU);

			StartCoroutine (LoadLevelByName (prevScene));
			
		} else {
			PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}

	}
	
	/// <summary>
	/// Shared buy path. With no network it only shows a connection error. Otherwise it records the
	/// product and bundleIndex, logs the click, and reads the localized price. An empty price skips
	/// the popup and buys at once; a known price goes into a yes/no popup whose yes button calls
	/// OnPurchaseConfirm by name.
	/// </summary>
	void OnBuy (IAPKeys.ProductKeys aProductKey, int aBundleIndex, string aAnalyticsID)
	{		
		if (Application.internetReachability != NetworkReachability.NotReachable) 
		{
			PlaySoundById(UISound.CLICK_SOUND);
			lastSelectedBundel = aProductKey;
			bundleIndex = aBundleIndex;

			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add ("In-App_Clicked", aAnalyticsID);		
			DorbeBexs.GetInstance ().Analytics.LogEventWithParameters ("SkateshopIn-AppClicked", parameters);

			string priceLocalString = DorbeBexs.GetInstance().IAP.GetFormattedPrice(PluginDatabase.Instance.GetProductDefinition(lastSelectedBundel).ProductKey);
			if(priceLocalString == string.Empty)
			{
				OnPurchaseConfirm();
			}
			else
			{
				// The product's display name and the price are passed to the localized format
				// string in that order.
				string msg = string.Format(Language.Get("in_app_popup_desc_purchase_confirm"), Language.Get(iapDictionary[aProductKey]), priceLocalString);
				PopUpController.GetInstance().ShowLargeYesNoPopup(msg, Language.Get("track_select_btn_purchase"), this, "OnPurchaseConfirm");
			}

		} 
		else 
		{
			PopUpController.GetInstance().ShowSmallInfoPopup (EN_LANG.CONNECTION_ERROR, EN_LANG.WARNING_TEXT, this);
		}
	}
	
	/// <summary>
	/// The overlay, input lock and timeout start before the purchase request, so the shop stays
	/// blocked until an outcome event or the timeout runs CleanUpShop.
	/// </summary>
	void OnPurchaseConfirm()
	{
		ShowBuyOverLay();
		DorbeBexs.GetInstance().IAP.PurchaseProduct(PluginDatabase.Instance.GetProductDefinition(lastSelectedBundel).ProductKey, 1);
	}
	
	/// <summary>
	/// Every EXP pack handler refuses while the unlimited-points flag holds any stored value above
	/// 0, playing the locked sound instead of buying.
	/// </summary>
	void OnBuy100 ()
	{
		if (PlayerPrefs.GetInt (CONST.KEY_UNLIMITED_PTS, 0) > 0) {
			UISoundController.GetInstance().PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}
		OnBuy(IAPKeys.ProductKeys.BUNDLE_200_EXP, 0, "In-App_1_Clicked");
	}
	
	void OnBuy250 ()
	{
		if (PlayerPrefs.GetInt (CONST.KEY_UNLIMITED_PTS, 0) > 0) {
			UISoundController.GetInstance().PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}
		OnBuy(IAPKeys.ProductKeys.BUNDLE_500_EXP, 1, "In-App_2_Clicked");
	}
	
	void OnBuy500 ()
	{
		if (PlayerPrefs.GetInt (CONST.KEY_UNLIMITED_PTS, 0) > 0) {
			UISoundController.GetInstance().PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}
		OnBuy(IAPKeys.ProductKeys.BUNDLE_800_EXP, 2, "In-App_3_Clicked");
	}
	
	void OnBuy700 ()
	{
		if (PlayerPrefs.GetInt (CONST.KEY_UNLIMITED_PTS, 0) > 0) {
			UISoundController.GetInstance().PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}
		OnBuy(IAPKeys.ProductKeys.BUNDLE_1150_EXP, 3, "In-App_4_Clicked");
	}
	
	void OnBuyUnLim ()
	{
		if (PlayerPrefs.GetInt (CONST.KEY_UNLIMITED_PTS, 0) > 0) {
			UISoundController.GetInstance().PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}
		OnBuy(IAPKeys.ProductKeys.BUNDLE_BUY_UNLIMITED, 4, "In-App_5_Clicked");
	}

	/// <summary>
	/// Locations are refused once all regular levels are unlocked, and always in the Lite app type,
	/// which matches the graying in SyncShopButtons.
	/// </summary>
	void OnBuyUnlockAllLocations ()
	{
		if (currentProfile.AllRegularLevelsUnlocked() || CONST.APP_TYPE == AppType.Lite) {
			UISoundController.GetInstance().PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}
		
		OnBuy(IAPKeys.ProductKeys.BUNDLE_UNLOCK_LEVELS, 5, "In-App_5_Clicked");
	}
	
	/// <summary>
	/// Skaters are refused when all characters are unlocked or unlimited points is set.
	/// </summary>
	void OnBuyUnlockAllSkaters ()
	{
		if(currentProfile.AllCharactersUnlocked() || PlayerPrefs.GetInt (CONST.KEY_UNLIMITED_PTS, 0) > 0)
		{
			UISoundController.GetInstance().PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}
		
		OnBuy(IAPKeys.ProductKeys.BUNDLE_UNLOCK_SKATERS, 6, "In-App_6_Clicked");
	}
	
	/// <summary>
	/// Refused when the double generator is already owned or unlimited points is set.
	/// </summary>
	void OnBuyDoubleEXP ()
	{
		if(currentProfile.UnlockDoubleEXPGenerator  || PlayerPrefs.GetInt (CONST.KEY_UNLIMITED_PTS, 0) > 0)
		{
			UISoundController.GetInstance().PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}
			
		OnBuy(IAPKeys.ProductKeys.BUNDLE_DOUBLE_EXP, 9, "In-App_9_Clicked");
	}

	void OnBuyQuadEXP()
	{
		if(currentProfile.UnlockQuadEXPGenerator || PlayerPrefs.GetInt (CONST.KEY_UNLIMITED_PTS, 0) > 0)
		{
			UISoundController.GetInstance ().PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}
		
		OnBuy(IAPKeys.ProductKeys.BUNDLE_QUAD_EXP, 10, "In-App_10_Clicked");
	}

	/// <summary>
	/// The Level 5 and Level 6 products check profile level indices 4 and 5, and are refused once
	/// that level is unlocked.
	/// </summary>
	void OnBuyUnlockLevel5 ()
	{
		if (!currentProfile.IsLevelLocked (4)) {
			UISoundController.GetInstance().PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}
		OnBuy(IAPKeys.ProductKeys.BUNDLE_LEVEL_5, 7, "In-App_7_Clicked");
	}
	
	void OnBuyUnlockLevel6 ()
	{
		if(!currentProfile.IsLevelLocked(5))
		{
			UISoundController.GetInstance ().PlaySoundById (UISound.LOCKED_SOUND);
			return;
		}
		OnBuy(IAPKeys.ProductKeys.BUNDLE_LEVEL_6, 8, "In-App_8_Clicked");
	}

	/// <summary>
	/// Shows the activity indicator when available, locks UI input, and schedules CleanUpShop after
	/// CONST.IAP_TIME_OUT seconds in case no purchase event arrives.
	/// </summary>
	void ShowBuyOverLay ()
	{
				if(DorbeBexs.GetInstance().ActivityView.IsImplemented())		
				DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(true, 10);	
		UIManager.instance.LockInput ();
		Invoke ("CleanUpShop", CONST.IAP_TIME_OUT);
	}
	
	/// <summary>
	/// Ends a purchase attempt on every path. CancelInvoke runs first, so a cleanup reached through
	/// an event does not run again when the timeout would have fired.
	/// </summary>
	void CleanUpShop ()
	{
		CancelInvoke("CleanUpShop");

		UIManager.instance.UnlockInput ();
		UIManager.instance.ClearInputLock();
        if(DorbeBexs.GetInstance().ActivityView.IsImplemented()) DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(false, 0);
		
		// Grays the buttons again so anything the purchase unlocked shows as unavailable.
		SyncShopButtons ();
	}

	/// <summary>
	/// Grays buttons for products that can no longer be bought. It only ever sets gray and never
	/// restores a colour, so a grayed button stays gray for the life of this screen. Owning quad
	/// also grays double. Unlimited points grays every EXP product and the skater unlock, but not
	/// the level or location buttons.
	/// </summary>
	void SyncShopButtons ()
	{
		if (currentProfile.UnlockDoubleEXPGenerator) {
			SetButtonGray (_doubleEXPGO);
		}
		
		if (currentProfile.UnlockQuadEXPGenerator) {
			SetButtonGray (_doubleEXPGO);
			SetButtonGray (_quadEXPGO);
		}
		
		if (PlayerPrefs.GetInt (CONST.KEY_UNLIMITED_PTS, 0) > 0) {
			SetButtonGray (_100ExpGO);
			SetButtonGray (_500ExpGO);
			SetButtonGray (_250ExpGO);
			SetButtonGray (_700ExpGO);
			SetButtonGray (_doubleEXPGO);
			SetButtonGray (_quadEXPGO);
			SetButtonGray (_UnlimitedExpGO);
			SetButtonGray (_UnlockSkaterGO);
		}
		
		if (!currentProfile.IsLevelLocked (4)) {
			SetButtonGray (_level5GO);
		}
		
		if (!currentProfile.IsLevelLocked (5)) {
			SetButtonGray (_level6GO);
		}
		
		if (currentProfile.AllRegularLevelsUnlocked() || CONST.APP_TYPE == AppType.Lite) {
			SetButtonGray (_UnlockLocationGO);
		}
		if (currentProfile.AllCharactersUnlocked()) {
			SetButtonGray (_UnlockSkaterGO);
		}
	}
	
	void SetButtonGray (GameObject rootGo)
	{
		SetButtonColor (rootGo, Color.gray);
	}
	
	/// <summary>
	/// Tints the UIButton or RRUIButton renderer material and every NORMAL child's text. HOVER
	/// children are tinted only when their shader colour is not black, so black hover text keeps
	/// its colour. Every NORMAL and HOVER child must carry an RRTextController, or GetComponent
	/// returns null and the call throws.
	/// </summary>
	void SetButtonColor (GameObject rootGo, Color col)
	{
		UIButton btn = rootGo.GetComponent<UIButton> ();
		if (btn != null) {
			btn.GetComponent<Renderer> ().material.color = col;
		}
		
		RRUIButton rrbtn = rootGo.GetComponent<RRUIButton> ();
		if (rrbtn != null) {
			rrbtn.GetComponent<Renderer> ().material.color = col;
		}
		
		GameObject[] norGos = Utils.FindChildrenByName (rootGo, "NORMAL");
		GameObject[] hovGos = Utils.FindChildrenByName (rootGo, "HOVER");
		
		foreach (GameObject go in norGos) {
			go.GetComponent<RRTextController> ().SetColor (col);
		}
		
		foreach (GameObject go in hovGos) {
			if (go.GetComponent<RRTextController> ().GetShaderColor () != Color.black)
				go.GetComponent<RRTextController> ().SetColor (col);
		}
	}

	public override void Update ()
	{
		//Find a touch 
		if(Input.touchCount > 0) 
		{
			//A new touch is detected
			Touch touch = Input.touches[0];
			
			//new touch
		    if(touch.phase == TouchPhase.Began) 
			{ 
				// Only the first entry in Input.touches is examined. startedTouch is set when that
				// touch begins and cleared when it ends.
				startedTouch = true;
		        touchStartPoint = touch.position;
			}
			
		    if(touch.phase == TouchPhase.Ended) 
		       startedTouch = false; //Clear the detection variables 
			
			if(touch.phase == TouchPhase.Moved && swipeArea.Contains(touch.position)) 
			{ 
		        if(Mathf.Abs(touch.deltaPosition.x) > CONST.LONG_SWIPE_DX && !PopUpController.GetInstance().IsPopupActive()) 
				{ 
		        }
		    }
		}
		
		return;
	}
	
	// IN-APP
    private void purchaseCancelled() {
        // No analytics is logged on cancel or failure; only the lock and overlay are cleared.
        CleanUpShop();
    }
    
    /// <summary>
    /// Logs the bundle name chosen by bundleIndex and clears the purchase lock. It then reruns
    /// ConfigProfile after 0.5 seconds through Invoke. The receipt argument is not used.
    /// </summary>
    private void purchaseSuccessful(string productIdentifier, string receipt, int quantity) {
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add ("In-App_Sales", bundleNames[bundleIndex]);
		DorbeBexs.GetInstance().Analytics.LogEventWithParameters ("SkateshopIn-AppSuccessful", parameters);
		
        CleanUpShop();
        Invoke ("ConfigProfile", 0.5f);
        Debug.Log("purchased product: " + productIdentifier + ", quantity: " + quantity);
    }

    private void purchaseDone(string productId, int qty) {
        // The plugin's quantity is not passed on. Every completed purchase is reported as quantity
        // 1 with an empty receipt.
        purchaseSuccessful(productId, string.Empty, 1);
    }

    /// <summary>
    /// "Cancel" clears the lock. Any other text restarts the timeout from zero and then buys
    /// lastSelectedBundel again, so the new request gets the full IAP_TIME_OUT.
    /// </summary>
    private void alertButtonClicked(string text) {
        Debug.Log("alert button clicked: " + text);
        if (text.Equals("Cancel")) {
            CleanUpShop();
            return;
        }
        // Confirm pressed
        CancelInvoke("CleanUpShop");
        Invoke ("CleanUpShop", CONST.IAP_TIME_OUT);
		DorbeBexs.GetInstance().IAP.PurchaseProduct(PluginDatabase.Instance.GetProductDefinition(lastSelectedBundel).ProductKey, 1);
	}

	/// <summary>
	/// Back from a controller or from the device back key is ignored while UIManager blocks input
	/// or while the event is marked dirty.
	/// </summary>
	void OnControllerBack(ref eInputEvent evt)
	{
		if( UIManager.instance.blockInput == false &&  evt.isDirty == false ) 
		{
			OnBack();
		}
	}

	/// <summary>
	/// OK sends the highlighted button's callback name through SendMessage, so it reaches the same
	/// handler a tap would.
	/// </summary>
	void OnItemSelect(ref eInputEvent evt)
	{
		if( evt.isDirty == false &&
		    CanUseCaurrentNav &&
		    CanBeActiveNav() != false )
		{
			SendMessage(currentNav.CallBack);
		}
		
	}

	/// <summary>
	/// Looks up the neighbour in the given direction from the grid built in ConfigButtons. The old
	/// owner is turned off before the new one is turned on, so only one button shows as
	/// highlighted.
	/// </summary>
	void OnChangeNavigation(RRInput.eInputNavigation direction, ref eInputEvent evt)
	{
		
		if( CanUseCaurrentNav && CanBeActiveNav()  )
		{
			UIButtonNavigation navObject = GetNavigationObject(currentNav.owner,direction);
			
			if( navObject != null)
			{
				SetUIControlState(currentNav.owner,false);
				
				currentNav = navObject;
				
				SetUIControlState(currentNav.owner,true);
			}
			else
			{
				Debug.Log ("OnChangeNavigation -> "+direction.ToString()+" no Nav!");
			}
		}
	}

	/// <summary>
	/// Highlight saved when a popup opens and restored when it closes.
	/// </summary>
	UIButtonNavigation m_lastNav;
	
	void OnPopupOpen()
	{
		m_lastNav = currentNav;
		ItemDeselect();
	}
	
	/// <summary>
	/// With a controller active, returns the highlight to the saved button, or finds one through
	/// FindNextNav when none was saved.
	/// </summary>
	void OnPopupDone()
	{
		if( RRInput.AnyActiveController() )
		{
			if(m_lastNav != null )
			{
				SetNavBy( m_lastNav.owner);
			}
			else 
			{
				FindNextNav();
			}
		}
	}
}
