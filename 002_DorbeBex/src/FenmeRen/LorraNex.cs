/*
 * Adapts the Fyber SDK to the IFenmeRen ad interface. Only rewarded video and the offer wall are
 * backed by the SDK; banner, medium and interstitial calls do nothing beyond clearing flags,
 * logging, or reporting no support. Fyber callbacks cache each available Ad in a field, and
 * DisplayVideoAd or PresentOffer starts that Ad and clears the field, so each loaded ad is started
 * at most once. Pending rewards are polled through a virtual currency request on every scene load
 * and after every finished ad, and positive deltas are passed to FenmeRenController.INSTANCE.
 */
using System;
using UnityEngine;
using FyberPlugin;
using System.Collections;
using UnityEngine.SceneManagement;

namespace FenmeRen
{
	public class LorraNex : MonoBehaviour, IFenmeRen {
		private string m_name = string.Empty;
		private bool m_isActive = false;

		private string m_appId = string.Empty;
		private string m_securityToken = string.Empty;
		private string m_credentialsToken = string.Empty;
		private bool m_hasAnyNativeError = false;
        private bool m_isVideoAdAvailable = false;
        private bool m_isInterstitialAvailable = false;
		private FyberPlugin.Ad ofwAd       = null;
		private FyberPlugin.Ad rewardedVideoAd = null;
		/// <summary>
		/// Set when a virtual currency request is sent and cleared by either its success or its
		/// error callback, so at most one poll runs at a time; it stays true until one of those
		/// callbacks fires.
		/// </summary>
		private bool pendingRewardRequest = false;

        public event Action<IFenmeRen> bannerAdLoadedEvent;
		public event Action<IFenmeRen> mediumAdLoadedEvent;
		public event Action<IFenmeRen> interstitialAdLoadedEvent;
		public event Action<IFenmeRen> interstitialAdClosedEvent;
		public event Action<IFenmeRen> videoLoadedEvent;
		public event Action<IFenmeRen> offerRequestAdLoadedEvent;
		public event Action<IFenmeRen> offerRequestFinishedEvent;
		public event Action<IFenmeRen> bannerAdFailedEvent;
		public event Action<IFenmeRen> mediumAdFailedEvent;
		public event Action<IFenmeRen> interstitialAdFailedEvent;
		public event Action<IFenmeRen> videoFailedEvent;
		public event Action<IFenmeRen> videoCancelledEvent;
		public event Action<IFenmeRen> offerRequestAdFailedEvent;
		public event Action<IFenmeRen> adSystemBlockedEvent;
		public event Action<IFenmeRen> bannerAdClosed;
		public event Action<IFenmeRen,int> rewardReceivedEvent;
		public event Action<IFenmeRen> pendingRewardReceivedEvent;

		/// <summary>
		/// Subscribing here and unsubscribing in OnDisable keeps the scene handler attached only
		/// while this component is enabled.
		/// </summary>
		void OnEnable() {
			SceneManager.sceneLoaded += OnSceneLoaded;
		}

		void OnDisable() {
			SceneManager.sceneLoaded -= OnSceneLoaded;
		}

		/// <summary>
		/// Every scene load polls for rewards earned while the previous scene was running.
		/// </summary>
		private void OnSceneLoaded(Scene aScene, LoadSceneMode aLoadSceneMode) {
			RequestPendingRewards();
		}

		void Log(string aMessage)
		{
			// Log output appears only when the controller's debug flag is on.
			if(FenmeRenController.AdDebug)
				Debug.Log (string.Format("[LorraNex::{0}]", aMessage));
		}
   
		void Start() {
			
			// Ensure that MediationController is never destroyed
			DontDestroyOnLoad(this.gameObject);

			// Start reads m_appId and m_securityToken, so Initialize has to store them before
			// Unity calls Start; otherwise the empty defaults, or null from a missing key, are
			// what reach the SDK.
			var settings = Fyber.With(m_appId).WithSecurityToken(m_securityToken).Start();
			settings.NotifyUserOnCompletion(FenmeRenController.AdDebug);
			settings.NotifyUserOnReward(FenmeRenController.AdDebug);

			// These handlers are attached once per Start, and the object persists across scenes,
			// so they stay attached for the object's lifetime.
			FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
			FyberCallback.AdAvailable += OnAdAvailable;
            FyberCallback.AdNotAvailable += OnAdNotAvailable;
			FyberCallback.RequestFail += OnRequestFail;
            FyberCallback.AdStarted += OnAdStarted;
            FyberCallback.AdFinished += OnAdFinished;
			FyberCallback.VirtualCurrencySuccess += OnCurrencyResponse;
			FyberCallback.VirtualCurrencyError += OnCurrencyErrorResponse;
			FyberLogger.EnableLogging(FenmeRenController.AdDebug);
        }

        public void OnNativeExceptionReceivedFromSDK(string message)
        {
            m_hasAnyNativeError = true;
            Debug.Log("Something went wrong at native side : " + message);
        }

        /// <summary>
        /// Caches the Ad by format so the matching Has/Display/Present methods can use it; formats
        /// other than offer wall and rewarded video are logged and ignored.
        /// </summary>
        void OnAdAvailable(FyberPlugin.Ad ad) {
			Debug.Log("OnAdAvailable format: " + ad.AdFormat);
            switch (ad.AdFormat)
            {
                case FyberPlugin.AdFormat.OFFER_WALL:
					ofwAd = ad;
					if( offerRequestAdLoadedEvent != null )
						offerRequestAdLoadedEvent( this );
                    break;
				case FyberPlugin.AdFormat.REWARDED_VIDEO:
					rewardedVideoAd = ad;
					if( videoLoadedEvent != null )
                     	videoLoadedEvent( this );
                    break;
            }
		}
        
        /// <summary>
        /// Clears the cached Ad for the format before raising the failure event, so HasOfferLoaded
        /// or HasVideoAdLoaded reports false from then on.
        /// </summary>
        void OnAdNotAvailable(FyberPlugin.AdFormat adFormat)
        {
            Debug.Log("OnAdNotAvailable format: " + adFormat);
            switch (adFormat)
            {
                case FyberPlugin.AdFormat.OFFER_WALL:
					ofwAd = null;
					if( offerRequestAdFailedEvent != null )
						offerRequestAdFailedEvent( this );
                    break;
				case FyberPlugin.AdFormat.REWARDED_VIDEO:
					rewardedVideoAd = null;
					if( videoFailedEvent != null )
						videoFailedEvent( this );
                    break;

            }
        }
		/// <summary>
		/// Dropping the cached video once it starts keeps HasVideoAdLoaded false while it plays.
		/// </summary>
		void OnAdStarted(FyberPlugin.Ad ad)
		{
			Debug.Log("OnAdStarted format: " + ad.AdFormat );
			switch (ad.AdFormat)
			{
				case FyberPlugin.AdFormat.REWARDED_VIDEO:
				rewardedVideoAd = null;
					break;
			}
		}

		/// <summary>
		/// Rewarded video raises no event here; rewards for any format are picked up by the
		/// currency poll after the switch.
		/// </summary>
		void OnAdFinished (FyberPlugin.AdResult result) {
            Debug.Log("Format : " + result.AdFormat + " result: " + result.Status + " and message: " + result.Message);
            switch (result.AdFormat)
            {
               
                case FyberPlugin.AdFormat.REWARDED_VIDEO:
					break;
                case FyberPlugin.AdFormat.OFFER_WALL:
					if( offerRequestFinishedEvent != null )
							offerRequestFinishedEvent( this );
					break;
            }

			RequestPendingRewards();
        }
        
        public void OnCurrencyResponse(VirtualCurrencyResponse response)
		{
			pendingRewardRequest = false;
			Debug.Log("Delta of coins: "+ response.DeltaOfCoins +". Transaction ID: "+ response.LatestTransactionId + ".\nCurreny ID: "+response.CurrencyId + ". Currency Name: "+ response.CurrencyName );
			// The delta is a float and the cast truncates, so 2.7 adds 2 and 0.5 passes this check
			// yet adds 0; zero or negative deltas add nothing and raise no event.
			if( response.DeltaOfCoins > 0.0f )
			{
				FenmeRenController.INSTANCE.AddPendingReward((int)response.DeltaOfCoins);
				if( pendingRewardReceivedEvent != null )
					pendingRewardReceivedEvent( this );
			}
		}

		public void OnCurrencyErrorResponse(VirtualCurrencyErrorResponse vcsError)
		{
			// Clearing the flag on error too lets the next scene load or finished ad send a new
			// poll.
			pendingRewardRequest = false;
			if( vcsError != null )
				Debug.Log(String.Format("Delta of coins request failed.\nError Type: {0}\nError Code: {1}\nError Message: {2}", vcsError.Type, vcsError.Code, vcsError.Message));
			else
				Debug.Log("LorraNex::OnCurrencyErrorResponse::vcsError:"+vcsError);
		}

		void OnRequestFail(FyberPlugin.RequestError error) {			
            Debug.Log("OnRequestError: " + error.Description );
            // Any failed request is reported as a video failure, whatever format was requested.
            if (videoFailedEvent != null)
				videoFailedEvent(this);
        }
        
		public string Name() {
			return m_name;
		}

		public void Initialize(string name, Hashtable data)
		{
			m_name = name;
			// A missing or non-string entry gives null rather than an error.
			m_appId = data["app_id"] as string;
			m_securityToken = data["token"] as string;
            
			Debug.Log ("<color=green>Fyber Module Initialized!</color>");
		}

		public bool IsActive(AdType type)
		{
			// The type is ignored, and nothing in this class sets m_isActive to true.
			return m_isActive;
		}

		public void ShowBannerAd(bool skipLBBanner = false) {
			m_isActive = false;
		}

		public void ShowMediumAd()
		{
			m_isActive = false;
		}

		public void CloseMediumAd()
		{
		}

		public void CloseBannerAd() {
			m_isActive = false;
		}
		
		public bool HasBannerAdSupport () {
			return false;
		}

		public void RequestFullScreenAd() {
			Debug.Log("Interstitial not Implemented! "+GetType().Name);
		}

		public bool DisplayFullScreenAd() {
			Debug.Log("Interstitial not Implemented! "+GetType().Name);
			return false;
		}
		
		public void CloseFullScreenAd() {
			m_isInterstitialAvailable = false;
		}
		
		public bool HasInterstitialLoaded() {
			return false;
		}
		
		public bool HasInterstitialSupport() {
			return false;
		}

        public bool IsShowingInterstitialOrVideo()
        {
            return false;
        }

        public void RequestVideoAd()
		{
			// The outcome arrives later through OnAdAvailable, OnAdNotAvailable or OnRequestFail,
			// not through a return value.
			RewardedVideoRequester.Create().NotifyUserOnCompletion(FenmeRenController.AdDebug).Request();
		}
        
        public bool DisplayVideoAd() {
			bool started = false;
			// Returns false when no video is cached yet, for example before OnAdAvailable fires;
			// clearing the field after Start prevents a second start of the same Ad.
			if( rewardedVideoAd != null )
			{
				rewardedVideoAd.Start();
				rewardedVideoAd = null;
				started = true;
			}
			return started;
        }
		
		public bool HasVideoAdLoaded() {
			return rewardedVideoAd != null;
		}
		
		public bool HasVideoAdSupport() {
			return true;
		}

		public void RequestOffer() {
			 // Asks for an offer wall that stays open when the user is redirected; the result
			 // arrives through the same availability callbacks as video.
			 OfferWallRequester.Create().CloseOnRedirect(false).Request();
		}

		public bool PresentOffer() {
			bool started = false;
			// Same pattern as DisplayVideoAd: a cached offer wall is started once and then
			// forgotten.
			if( ofwAd != null )
			{
				ofwAd.Start();
				ofwAd = null;
				started = true;
			}
			return started;
		}

		public bool HasOfferLoaded() {
			return ofwAd != null;
		}
		
		public bool HasOfferSupport() {
			return true;
		}

		public void RequestPendingRewards() {
			// Calls made while a request is outstanding are dropped, not queued.
			if( !pendingRewardRequest )
			{
				pendingRewardRequest = true;
				VirtualCurrencyRequester request = VirtualCurrencyRequester.Create();
				request.Request ();
			}
		}
	}
}
