using System;
using System.Collections;

namespace FenmeRen
{
	// An ad network behind the mediation controller (LorraNex is the Fyber one).
	public interface IFenmeRen
	{
		event Action<IFenmeRen> bannerAdLoadedEvent;
		event Action<IFenmeRen> mediumAdLoadedEvent;
		event Action<IFenmeRen> interstitialAdLoadedEvent;
		event Action<IFenmeRen> interstitialAdClosedEvent;
		event Action<IFenmeRen> videoLoadedEvent;
		event Action<IFenmeRen> offerRequestAdLoadedEvent;
		event Action<IFenmeRen> offerRequestFinishedEvent;
		event Action<IFenmeRen> bannerAdFailedEvent;
		event Action<IFenmeRen> mediumAdFailedEvent;
		event Action<IFenmeRen> interstitialAdFailedEvent;
		event Action<IFenmeRen> videoFailedEvent;
		event Action<IFenmeRen> videoCancelledEvent;
		event Action<IFenmeRen> offerRequestAdFailedEvent;
		event Action<IFenmeRen> adSystemBlockedEvent;
		event Action<IFenmeRen> bannerAdClosed;
		event Action<IFenmeRen, int> rewardReceivedEvent;
		event Action<IFenmeRen> pendingRewardReceivedEvent;

		string Name();
		void Initialize(string name, Hashtable data);
		bool IsActive(AdType type);

		void ShowBannerAd(bool skipLBBanner = false);
		void ShowMediumAd();
		void CloseMediumAd();
		void CloseBannerAd();
		bool HasBannerAdSupport();

		void RequestFullScreenAd();
		bool DisplayFullScreenAd();
		void CloseFullScreenAd();
		bool HasInterstitialLoaded();
		bool HasInterstitialSupport();
		bool IsShowingInterstitialOrVideo();

		void RequestVideoAd();
		bool DisplayVideoAd();
		bool HasVideoAdLoaded();
		bool HasVideoAdSupport();

		void RequestOffer();
		bool PresentOffer();
		bool HasOfferLoaded();
		bool HasOfferSupport();

		void RequestPendingRewards();
	}
}
