/*
 * Sets up the game's plugin services on a MonoBehaviour and turns completed in-app purchases into
 * changes to the player profile. Start starts the Initalize coroutine and subscribes to
 * purchase-success, purchase-failure and house-ad purchase events. The coroutine waits one frame,
 * then, once only, fills the achievement list, enables crash reporting, registers ad mediators,
 * starts IAP and sets up the Twitter client. Update asks for the product list again while IAP is
 * initialized but still has no list. purchaseSuccessful applies each purchase by product ID,
 * raises purchaseDone and can show a confirmation popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RR_BuildInfo;
using FenmeRen;
using DorbeBex;
using UnityEngine;

public class PluginController : MonoBehaviour
{
    // Static
    #region Static
    public static PluginController INSTANCE = null;

    public static event Action restorationDone;
    public static event Action restorationFailed;
    public static event Action<string, int> purchaseDone;
    /// <summary>
    /// Update waits at least this many seconds of unscaled time between product list retries, and
    /// sends at most PRODUCT_LIST_REQUEST_MAX_COUNT of them. With 5 s and 10 retries, a missing
    /// list is asked for again for about 50 seconds after Initalize and then never again.
    /// </summary>
    private const float PRODUCT_LIST_REQUEST_DELTA = 5.0f;
    private const int PRODUCT_LIST_REQUEST_MAX_COUNT = 10;

    #endregion

    // Private
    #region Private

    private bool hasInitialized;
    /// <summary>
    /// Stays 0 until Initalize sets it, so the first retry comes no sooner than 5 seconds after
    /// initialization.
    /// </summary>
    private float m_lastProductListRequestTime;
    private int m_productListRequestCount;
    private int notificationIndex;

    #endregion

    // Monobehaviour

    #region Monobehaviour
    void Awake()
    {
        INSTANCE = this;
    }

    void Start()
    {
        // StartCoroutine runs Initalize only up to its first yield here, so the event
        // subscriptions below are made before any initialization work runs on the next frame.
        this.StartCoroutine(this.Initalize());

        // Legacy local notification
        this.ScheduleLocalNotification();

        DorbeBex.RRIAP.OnProductPurchasedEvent += this.purchaseSuccessful;
        DorbeBex.RRIAP.OnProductPurchasedFailEvent += this.purchaseFailedEvent;

        // HouseAdProducts check
        FenmeRenController.houseAdIAPSuccess += HandleHouseAdIAPSuccess;
    }

    void OnApplicationPause(bool aIsPaused)
    {
        // Runs only when the app goes into the background, not when it resumes.
        if (aIsPaused)
        {
            // Legacy local notification
            this.ScheduleLocalNotification();
        }
    }

    /// <summary>
    /// All four checks must pass. Unscaled time is used so that a Time.timeScale of zero, for
    /// example while the game is paused, does not stop the retries.
    /// </summary>
    void Update()
    {
        // try to load the products few more times, in case the product list is empty
        if (m_productListRequestCount < PRODUCT_LIST_REQUEST_MAX_COUNT &&
            DorbeBexs.GetInstance().IAP.HasInitialized() &&
            !DorbeBexs.GetInstance().IAP.HasProductList &&
            Time.unscaledTime > m_lastProductListRequestTime + PRODUCT_LIST_REQUEST_DELTA)
        {
            Debug.LogWarning("Still no product list available! SendProductListRequest");

            // The counter and timestamp are updated before the request is sent, so each retry
            // counts even if it fails.
            m_productListRequestCount++;
            m_lastProductListRequestTime = Time.unscaledTime;
            DorbeBexs.GetInstance().IAP.SendProductListRequest();
        }
    }

    #endregion

    // Private
    #region Private
    private void InitializeAchievements()
    {
        // Builds a new list on every call, so nothing is added twice. The 30 IDs keep this order,
        // and the order may matter to any code that reads the list by index.
        CONST.achievementMetadata = new List<string>();
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQAg");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQAw");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQBA");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQBQ");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQBg");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQBw");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQCA");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQCQ");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQCg");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQCw");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQDA");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQDQ");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQDg");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQDw");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQEA");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQEQ");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQEg");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQEw");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQFA");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQFQ");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQFg");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQFw");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQGA");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQGQ");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQGg");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQGw");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQHA");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQHQ");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQHg");
        CONST.achievementMetadata.Add("CgkImdfP1ZUbEAIQHw");
    }

    private void InitializeUnityCrashReporting()
    {
        // Crash reporting is turned on only when the configured ID is non-empty. The game version
        // and device identifier are sent with it.
        if (!string.IsNullOrEmpty(PluginDatabase.Instance.UnityCrashPUID_Lite))
        {
            DorbeBexs.GetInstance().EnableUnityCrashReporting(PluginDatabase.Instance.UnityCrashPUID_Lite, RRBuildInfo.GetInfo().GameVersion, SystemInfo.deviceUniqueIdentifier);
        }
    }

    #endregion

    #region Public
    public IEnumerator Initalize()
    {
        // Waiting one frame lets the other objects' Awake and Start run before the plugins are set
        // up.
        yield return 0;

        // Initalize is public and could be started more than once. This flag makes sure mediators,
        // IAP and Twitter are set up only on the first run.
        if (!this.hasInitialized)
        {
            m_lastProductListRequestTime = Time.unscaledTime;

            this.InitializeAchievements();

            this.InitializeUnityCrashReporting();


            // Ad mediation is skipped when either RREtcetera check returns true. The three
            // mediators are added before StartMediation is called with the mediation URL.
            if (!RREtcetera.IsGoogleTV() && !RREtcetera.IsAmazonTV())
            {
                FenmeRenController mediationController = DorbeBexs.GetInstance().MediationController;
                mediationController.AddMediator(eMediator.AdMob, PluginDatabase.Instance.AdMobDataHashtable);
                mediationController.AddMediator(eMediator.Fyber, PluginDatabase.Instance.FyberDataHashtable);
                mediationController.AddMediator(eMediator.MoPub, PluginDatabase.Instance.MoPubDataHashtable);
                mediationController.StartMediation(PluginDatabase.Instance.MediationURL);
            }

            // A paid build is marked as full version before IAP starts.
            if (CONST.APP_TYPE == AppType.Paid)
            {
                FenmeRenController.IsFullVersion = true;
            }

            DorbeBexs.GetInstance().IAP.Initialize();
            DorbeBexs.GetInstance().Twitter.Init(PluginDatabase.Instance.Twitter.ConsumerKey, PluginDatabase.Instance.Twitter.ConsumerSecret);
            this.hasInitialized = true;
        }
    }

    private void purchaseFailedEvent()
    {
        PopUpController.GetInstance().ShowLargeInfoPopup(EN_LANG.IN_APP_ERROR, EN_LANG.WARNING_TEXT, this, null);
    }

    // House ad products are treated like normal IAP to speed up
    // UnlockController and upgrading.
    private void HandleHouseAdIAPSuccess(string obj)
    {

        // House-ad purchases always take the full purchase path with quantity 1. Passing
        // eGoogleAndiOS means a confirmation popup is shown for them.
        purchaseSuccessful(obj, 1, ePurchaseSuccessReason.eGoogleAndiOS);
    }
    public void purchaseSuccessful(string productId, int quantity, ePurchaseSuccessReason aPurchaseSuccessReason)
    {
        Debug.Log("purchased product: " + productId + ", quantity: " + quantity);

        // The popup is shown only for the eGoogleAndiOS reason. Purchases with any other reason
        // are applied without it.
        bool shouldShowPurchasedPopup = aPurchaseSuccessReason == ePurchaseSuccessReason.eGoogleAndiOS ? true : false;

        PlayerProfile currentPlayer = PlayerProfileManager.GetCurrentProfile();
        // Creates a profile when none exists, so the purchase is never lost for lack of a profile.
        if (currentPlayer == null)
            currentPlayer = PlayerProfileManager.CreateNewProfile("PLAYER", 0);

        int respectPts = UnlockController.GetBundelRespectPoint(productId);

        // Respect points are checked first. Any product worth more than 0 points takes this branch
        // and skips every level or unlock check below. Only the unlimited bundle also writes the
        // unlimited-points key to PlayerPrefs.
        if (respectPts > 0)
        {
            currentPlayer.ExpPoint = currentPlayer.ExpPoint + respectPts;
            if (productId == PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_BUY_UNLIMITED).ProductKey)
            {
                PlayerPrefs.SetInt(CONST.KEY_UNLIMITED_PTS, CONST.UNLIMITED_PTS_KEY);
            }
        }
        else if (productId == PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_LEVEL_5).ProductKey)
        {
            currentPlayer.UnlockLevel(4, true);
        }
        else if (productId == PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_LEVEL_6).ProductKey)
        {
            currentPlayer.UnlockLevel(5, true);
        }
        else if (productId == PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_UNLOCK_LEVELS).ProductKey)
        {
            currentPlayer.UnlockAllRegularLevel();
        }
        else if (productId == PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_DOUBLE_EXP).ProductKey)
        {
            currentPlayer.UnlockDoubleEXPGenerator = true;
        }
        else if (productId == PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_QUAD_EXP).ProductKey)
        {
            currentPlayer.UnlockQuadEXPGenerator = true;
        }
        else if (productId == PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_UNLOCK_SKATERS).ProductKey)
        {
            currentPlayer.UnlockAllCharacter();
        }
        else
        {
            // Prevent user from seeing HA when it is launched.
            CONST.AppTypeLite = AppType.Paid;
            CONST.APP_TYPE = AppType.Paid;
            // The banner is closed and IsFullVersion is set only when a mediation controller
            // exists and reports that it is implemented. Otherwise only the app type changes.
            if (DorbeBexs.GetInstance().MediationController != null && DorbeBexs.GetInstance().MediationController.IsImplemented())
            {
                DorbeBexs.GetInstance().MediationController.CloseBannerAd();
                FenmeRenController.IsFullVersion = true;
            }

            // After progression is updated, each of achievement groups 0 to 2 with 4 or more
            // completed achievements unlocks the next level. For example, 4 completed achievements
            // in group 1 give UnlockLevel(2, false).
            PLAYER_CONST.UpdateProgression(currentPlayer);

            int achievementCompletedCount = currentPlayer.GetAchievementCount(0);
            if (achievementCompletedCount >= 4)
            {
                currentPlayer.UnlockLevel(1, false);
            }

            achievementCompletedCount = currentPlayer.GetAchievementCount(1);
            if (achievementCompletedCount >= 4)
            {
                currentPlayer.UnlockLevel(2, false);
            }

            achievementCompletedCount = currentPlayer.GetAchievementCount(2);
            if (achievementCompletedCount >= 4)
            {
                currentPlayer.UnlockLevel(3, false);
            }
        }

        // Notify other UI if listening
        if (purchaseDone != null)
        {
            purchaseDone(productId, quantity);
        }

        // Also checks that the popup controller exists, since a purchase event can arrive when no
        // popup controller is available.
        if (shouldShowPurchasedPopup && PopUpController.GetInstance() != null)
        {
            PopUpController.GetInstance().ShowSmallInfoPopup(CONST.GetBundelPopUpText(productId),
                                                             EN_LANG.PURCHASE_TITLE, null, null, false);
        }

        Debug.Log("At profile: " + currentPlayer.Name + " purchased product: " + productId + " adding " +
                   UnlockController.GetBundelRespectPoint(productId));
    }
    #endregion

    private void ScheduleLocalNotification()
    {
    }
}
