using UnityEngine;
using FenmeRen;

namespace DorbeBex
{
	// The hub: creates every plugin module once, for the platform, on one object that lives
	// across the scenes.
	public class DorbeBexs
	{
		const string GAME_OBJECT_NAME = "DorbeBex";

		static DorbeBexs s_instance;

		GameObject m_gameObject;

		public RRActivityView ActivityView { get; private set; }
		public RRAlert Alert { get; private set; }
		public RRAnalytics Analytics { get; private set; }
		public RRAppPermission AppPermission { get; private set; }
		public RRDailyReward DailyReward { get; private set; }
		public RRDolby Dolby { get; private set; }
		public RRGameNetwork GameNetwork { get; private set; }
		public RRIAP IAP { get; private set; }
		public RRLicenseChecker LicenseChecker { get; private set; }
		public RRLocalNotification LocalNotification { get; private set; }
		public RRMail Mail { get; private set; }
		public RRMarketUserReview MarketUserReview { get; private set; }
		public RRMediaPlaylist MediaPlaylist { get; private set; }
		public FenmeRenController MediationController { get; private set; }
		public RRPushNotification PushNotification { get; private set; }
		public RRRecorder Recorder { get; private set; }
		public RRScreen Screen { get; private set; }
		public RRTwitter Twitter { get; private set; }

		public static DorbeBexs GetInstance()
		{
			// the object is gone when the engine was reset
			if(s_instance == null || s_instance.m_gameObject == null)
			{
				s_instance = new DorbeBexs();
				s_instance.CreateModules();
			}
			return s_instance;
		}

		void CreateModules()
		{
			m_gameObject = new GameObject(GAME_OBJECT_NAME);
			UnityEngine.Object.DontDestroyOnLoad(m_gameObject);

			// modules with an Android implementation
			ActivityView = AddModule<RRActivityView, RRActivityViewAndroid>();
			Analytics = AddModule<RRAnalytics, RRAnalyticsAndroid>();
			AppPermission = AddModule<RRAppPermission, RRAndroidAppPermission>();
			Dolby = AddModule<RRDolby, RRDolbyAndroid>();
			IAP = AddModule<RRIAP, RRIAPAndroid>();
			Mail = AddModule<RRMail, RRMailAndroid>();
			LocalNotification = AddModule<RRLocalNotification, RRLocalNotificationAndroid>();
			Screen = AddModule<RRScreen, RRScreenAndroid>();
			Twitter = AddModule<RRTwitter, RRTwitterAndroid>();

			// modules without one
			Alert = m_gameObject.AddComponent<RRAlert>();
			DailyReward = m_gameObject.AddComponent<RRDailyReward>();
			GameNetwork = m_gameObject.AddComponent<RRGameNetwork>();
			LicenseChecker = m_gameObject.AddComponent<RRLicenseChecker>();
			MarketUserReview = m_gameObject.AddComponent<RRMarketUserReview>();
			MediaPlaylist = m_gameObject.AddComponent<RRMediaPlaylist>();
			MediationController = m_gameObject.AddComponent<FenmeRenController>();
			PushNotification = m_gameObject.AddComponent<RRPushNotification>();
			Recorder = m_gameObject.AddComponent<RRRecorder>();
		}

		TBase AddModule<TBase, TAndroid>() where TBase : DorbeBexBase where TAndroid : TBase
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				return m_gameObject.AddComponent<TAndroid>();
			}
			return m_gameObject.AddComponent<TBase>();
		}

		// Unity's crash reporting service is not on this platform.
		public void EnableUnityCrashReporting(string aProjectId, string aGameVersion, string aUserId)
		{
			RRDebugLog.Log("Crash reporting for " + aProjectId + " " + aGameVersion + ": this functionality is not supported by this platform.");
		}
	}
}
