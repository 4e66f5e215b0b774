using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorbeBex;

namespace FenmeRen
{
	// The ad mediation: drives the ad networks (IFenmeRen) that were added to it.
	public class FenmeRenController : DorbeBexBase
	{
		const string KEY_PENDING_REWARD = "FenmeRen_PendingReward";

		public static FenmeRenController INSTANCE = null;
		public static bool AdDebug = false;
		public static bool IsFullVersion = false;

		// a product bought through a house ad
		public static event Action<string> houseAdIAPSuccess;

		// the scene on screen may choose its banner size
		public event Func<eSceneAdSize> getBannerTypeForScene;

		readonly List<IFenmeRen> m_mediators = new List<IFenmeRen>();

		protected override void Awake()
		{
			base.Awake();
			INSTANCE = this;
		}

		public static bool IsVaild()
		{
			return INSTANCE != null && INSTANCE.IsImplemented();
		}

		// the ad networks' SDKs run on Android
		public override bool IsImplemented()
		{
			return Application.platform == RuntimePlatform.Android;
		}

		public void AddMediator(eMediator aMediator, Hashtable aData)
		{
			if (FindMediator(aMediator.ToString()) != null)
				return;

			IFenmeRen mediator = null;
			switch (aMediator)
			{
				case eMediator.Fyber:
					mediator = gameObject.AddComponent<LorraNex>();
					break;
				default:
					Debug.Log("[FenmeRenController] no " + aMediator + " adapter in this build, mediator skipped");
					return;
			}

			mediator.Initialize(aMediator.ToString(), aData);
			m_mediators.Add(mediator);
		}

		public void StartMediation(string aMediationURL)
		{
			Log("StartMediation " + aMediationURL + " with " + m_mediators.Count + " mediator(s)");

			// preload what the player can ask for at any time
			RequestVideoAd();
			RequestOffer();
		}

		#region Banner
		public void ShowBannerAd()
		{
			if (IsFullVersion)
				return;

			eSceneAdSize adSize = getBannerTypeForScene != null ? getBannerTypeForScene() : eSceneAdSize.eSceneAdSize_banner;
			foreach (IFenmeRen mediator in m_mediators)
			{
				if (!mediator.HasBannerAdSupport())
					continue;

				Log("ShowBannerAd " + adSize + " by " + mediator.Name());
				if (adSize == eSceneAdSize.eSceneAdSize_mediumRectangle)
					mediator.ShowMediumAd();
				else
					mediator.ShowBannerAd(adSize != eSceneAdSize.eSceneAdSize_tablet);
				return;
			}
		}

		public void CloseBannerAd()
		{
			foreach (IFenmeRen mediator in m_mediators)
			{
				if (mediator.IsActive(AdType.Banner))
					mediator.CloseBannerAd();
				if (mediator.IsActive(AdType.MediumRectangle))
					mediator.CloseMediumAd();
			}
		}
		#endregion

		#region Rich media (full screen)
		public void RequestRichMedia(bool aDisplayIfLoaded)
		{
			if (IsFullVersion)
				return;

			foreach (IFenmeRen mediator in m_mediators)
			{
				if (!mediator.HasInterstitialSupport())
					continue;

				if (aDisplayIfLoaded && mediator.HasInterstitialLoaded() && mediator.DisplayFullScreenAd())
					return;
				mediator.RequestFullScreenAd();
			}
		}
		#endregion

		#region Rewards: video and offer wall
		// a reward the player can have now: a video or an offer wall that has loaded
		public bool HasRewardSupport()
		{
			return HasVideoAdLoaded() || HasOfferLoaded();
		}

		public void RequestVideoAd()
		{
			foreach (IFenmeRen mediator in m_mediators)
			{
				if (mediator.HasVideoAdSupport())
					mediator.RequestVideoAd();
			}
		}

		public bool HasVideoAdLoaded()
		{
			foreach (IFenmeRen mediator in m_mediators)
			{
				if (mediator.HasVideoAdLoaded())
					return true;
			}
			return false;
		}

		public bool DisplayVideoAd()
		{
			foreach (IFenmeRen mediator in m_mediators)
			{
				if (mediator.HasVideoAdLoaded() && mediator.DisplayVideoAd())
					return true;
			}
			return false;
		}

		public void RequestOffer()
		{
			foreach (IFenmeRen mediator in m_mediators)
			{
				if (mediator.HasOfferSupport())
					mediator.RequestOffer();
			}
		}

		public bool HasOfferLoaded()
		{
			foreach (IFenmeRen mediator in m_mediators)
			{
				if (mediator.HasOfferLoaded())
					return true;
			}
			return false;
		}

		public bool PresentOffer()
		{
			foreach (IFenmeRen mediator in m_mediators)
			{
				if (mediator.HasOfferLoaded() && mediator.PresentOffer())
					return true;
			}
			return false;
		}

		public void RequestPendingRewards()
		{
			foreach (IFenmeRen mediator in m_mediators)
				mediator.RequestPendingRewards();
		}

		// a reward the ad networks granted; kept until the game hands it to the player
		public void AddPendingReward(int aAmount)
		{
			PlayerPrefs.SetInt(KEY_PENDING_REWARD, PlayerPrefs.GetInt(KEY_PENDING_REWARD, 0) + aAmount);
			Log("AddPendingReward " + aAmount);
		}

		public int ConsumePendingReward()
		{
			int reward = PlayerPrefs.GetInt(KEY_PENDING_REWARD, 0);
			PlayerPrefs.DeleteKey(KEY_PENDING_REWARD);
			return reward;
		}
		#endregion

		IFenmeRen FindMediator(string aName)
		{
			foreach (IFenmeRen mediator in m_mediators)
			{
				if (mediator.Name() == aName)
					return mediator;
			}
			return null;
		}

		void Log(string aMessage)
		{
			if (AdDebug)
				Debug.Log("[FenmeRenController::" + aMessage + "]");
		}
	}
}
