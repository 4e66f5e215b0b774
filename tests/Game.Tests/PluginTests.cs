using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DorbeBex;
using DorbeBex.WelteVan;
using FenmeRen;
using UnityEngine;
using Xunit;

// Issue 12: the plugin layer's services and its test screens, as a caller or a tester meets them.
public class PluginTests
{
	// a test screen opened through the start's scene table, on a data folder of its own
	static void Open(string screen)
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rr-plugin-tests-" + Environment.ProcessId);
		Scenes.Register();
		Engine.LoadScene(screen);
		Engine.Run(2);
	}

	static void Press(params string[] labels)
	{
		foreach (string label in labels)
		{
			Engine.Gui(label);
			Engine.Run(1);
		}
	}

	static void Seconds(float seconds) { Engine.Run((int)Math.Round(seconds / Engine.FrameStep)); }

	// what the game and the stand-ins print while it plays
	static string Output(Action play)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { play(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	[Fact]
	public void TwitterScreenInitialisesAndTheOfflineDeviceFailsLoginAndPosts()
	{
		Open("TestManagerTwitter");
		string log = Output(() => Press("Initialize", "Login", "Logout", "Perform Get Request", "Text Post", "Image Post"));
		Assert.Contains("Twitter successfully initialized", log);
		Assert.Contains("Error: Twitter login failed: twitter is not reachable", log);
		Assert.Contains("Error: On request did fail - Error: twitter is not reachable", log);
		Assert.Contains("test_image_300.jpg", log);
		Assert.Contains("Twitter Logged In: False", GUI.Drawn);

		Press("Back");
		Assert.Equal("MainTestScene", Engine.CurrentScene);
	}

	[Fact]
	public void MailScreenOpensTheComposerWithSubjectAndBodyAndHasNoImagePost()
	{
		Open("TestManagerMail");
		Assert.Contains("showEmailComposer: Test Subject / Test Message", Output(() => Press("Share Post")));
		Assert.Contains("not supported by this platform", Output(() => Press("Share Image Post")));
		Run.NoErrors();
	}

	[Fact]
	public void GameNetworkScreenAnswersAsWhenNobodyIsSignedIn()
	{
		Open("TestManagerGameNetwork");
		string login = Output(() => Press("Login"));
		Assert.Contains("Game service not available", login);
		Assert.Contains("Not authenticated", login);
		foreach (string label in new[] { "Show Leaderboard", "Report Leaderboard Score", "Reset Achievements", "Report Achievements", "Show Achievements" })
			Assert.Contains("Game service not available", Output(() => Press(label)));
		Assert.False(DorbeBexs.GetInstance().GameNetwork.IsAuthenticated());
	}

	[Fact]
	public void PushScreenRegistersOnAPlatformWithoutPushNotifications()
	{
		Open("TestManagerPushNotification");
		Assert.Contains("not supported by this platform", Output(() => Press("Register")));
	}

	[Fact]
	public void DolbyScreenShowsThatTheDeviceHasNoDolby()
	{
		Open("TestManagerDolby");
		Assert.Contains("Dolby Available: False", GUI.Drawn);
	}

	[Fact]
	public void NotificationScreenCountsTheNotificationFiveSecondsLater()
	{
		Open("TestManagerLocalNotification");
		Hashtable received = null;
		Action<Hashtable> listener = userData => received = userData;
		RRLocalNotification.OnLocalNotificationReceivedEvent += listener;
		try
		{
			Press("Notification After 5 Seconds");
			Seconds(4.9f);
			Assert.Contains("Notification Action Counter: 0", GUI.Drawn);
			Seconds(0.2f);
			Assert.Contains("Notification Action Counter: 1", GUI.Drawn);
			Assert.Equal("Repeated", received["type"]);
		}
		finally { RRLocalNotification.OnLocalNotificationReceivedEvent -= listener; }
	}

	[Fact]
	public void NotificationsFallDueAfterTheirHoursAndDaysAndCancelDropsAllPendingOnes()
	{
		Open("TestManagerLocalNotification");
		RRLocalNotification notifications = DorbeBexs.GetInstance().LocalNotification;
		var received = new List<string>();
		Action<Hashtable> listener = userData => received.Add((string)userData["when"]);
		RRLocalNotification.OnLocalNotificationReceivedEvent += listener;
		float step = Engine.FrameStep;
		Engine.FrameStep = 60f;
		try
		{
			notifications.ScheduleAfterDays(1, "day", "NotificationAction", new Hashtable { { "when", "day" } });
			notifications.ScheduleAfterHrs(1, "hour", "NotificationAction", new Hashtable { { "when", "hour" } });
			Engine.Run(59);
			Assert.Empty(received);
			Engine.Run(2);
			Assert.Equal(new[] { "hour" }, received);
			Engine.Run(24 * 60 - 63);
			Assert.Equal(new[] { "hour" }, received);
			Engine.Run(3);
			Assert.Equal(new[] { "hour", "day" }, received);
			Assert.Contains("Notification Action Counter: 2", GUI.Drawn);

			// the screen's cancel drops every pending one
			notifications.ScheduleAfterSeconds(120, "minutes", "NotificationAction", new Hashtable { { "when", "minutes" } });
			notifications.ScheduleAfterHrs(1, "hour", "NotificationAction", new Hashtable { { "when", "hour" } });
			Press("Cancel All Notifications");
			Engine.Run(120);
			Assert.Equal(2, received.Count);
			Assert.Contains("Notification Action Counter: 2", GUI.Drawn);
		}
		finally
		{
			Engine.FrameStep = step;
			RRLocalNotification.OnLocalNotificationReceivedEvent -= listener;
		}
	}

	[Fact]
	public void GameEventsReachFlurryWithTheirParameters()
	{
		string log = Output(() => Run.ToMainMenu());
		Assert.Contains("FlurryAnalytics.startSession", log);
		Assert.Contains("FlurryAnalytics.logEvent: PiracyStats [State, Valid]", log);
		log = Output(() => Run.Tap("CAREER"));
		Assert.Contains("FlurryAnalytics.logEvent: FavoriteSkateboardMode [SkateboardModesUsed, Career_Mode]", log);
	}

	[Fact]
	public void RestoreShowsTheSpinnerWhichClosesByItselfAfterItsDelay()
	{
		Run.ToMainMenu();
		Run.Tap("OPTIONS");
		Run.UntilScene(CONST.OPTION_MENU);
		Engine.Run(5);
		Run.Tap("PROFILES_BTN");
		Run.Tap("BTN_RESTORE");
		Assert.Equal("Loading...", Run.Text("ActivitySpinner"));
		Seconds(1f);
		Assert.Null(Run.Find("ActivitySpinner"));

		// nobody closes it: it goes after its delay
		DorbeBexs.GetInstance().ActivityView.SetActivityViewEnabled(true, 10f);
		Seconds(9.5f);
		Assert.NotNull(Run.Find("ActivitySpinner"));
		Seconds(0.6f);
		Assert.Null(Run.Find("ActivitySpinner"));
	}

	[Fact]
	public void AScreenSizeChangeReachesTheListeningScreens()
	{
		Run.ToMainMenu();
		int resized = 0;
		DorbeBexs.GetInstance().Screen.OnScreenResize += () => resized++;
		try
		{
			Screen.width = 1280;
			Screen.height = 720;
			Engine.Run(1);
			Assert.Equal(1, resized);
			Assert.Equal((1280f / 827f) / (720f / 480f), CONST.DELTA_RATIO, 4);
			Assert.Equal(CONST.DELTA_RATIO, Run.Find("MAIN_MENU_827(Clone)").transform.localScale.x, 4);
			Engine.Run(1);
			Assert.Equal(1, resized);
		}
		finally
		{
			Screen.width = 800;
			Screen.height = 480;
			Engine.Run(1);
		}
	}

	[Fact]
	public void MediationStartsWithFyberAsksForRewardsOnSceneLoadsAndHasNoAd()
	{
		Run.ToMainMenu();
		FenmeRenController mediation = DorbeBexs.GetInstance().MediationController;
		Assert.NotNull(mediation.GetComponent<LorraNex>());
		string log = Output(() => { Run.Tap("OPTIONS"); Run.UntilScene(CONST.OPTION_MENU); });
		Assert.Contains("Delta of coins request failed.", log);
		Assert.False(mediation.HasVideoAdLoaded());
		Assert.False(mediation.HasOfferLoaded());
		// what the rooms and the shop show BTN_FREE_EXP by
		Assert.False(FenmeRenController.INSTANCE.HasRewardSupport());
	}

	[Fact]
	public void TheDeviceClassFollowsTheScreenDiagonal()
	{
		Run.FreshStart();
		Assert.False(DeviceSettingsController.IsTablet());
		RRDeviceDefinition device = RRDeviceDatabase.Instance.CurrentDefinition;
		Assert.False(device.HasOverscan());
		Assert.False(device.CanExitApplication());

		// a 10" screen
		Screen.width = 1280;
		Screen.height = 800;
		Screen.dpi = 150f;
		try
		{
			Run.FreshStart();
			Assert.True(DeviceSettingsController.IsTablet());
			Assert.Equal(eDeviceClass.Tablet, device.GetDeviceClass());
		}
		finally
		{
			Screen.width = 800;
			Screen.height = 480;
			Screen.dpi = 240f;
		}
	}

	[Fact]
	public void AnObjectIsDisabledOnTheListedPlatformsOnly()
	{
		Engine.Reset();
		var objects = new List<GameObject>();
		foreach (RuntimePlatform[] platforms in new[] { new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.Android }, new[] { RuntimePlatform.IPhonePlayer } })
		{
			var go = new GameObject("ad");
			go.SetActive(false);
			go.AddComponent<RRDisableOnPlatform>().m_disabledPlatforms = platforms;
			go.SetActive(true);
			objects.Add(go);
		}
		Assert.False(objects[0].activeSelf);
		Assert.True(objects[1].activeSelf);
	}
}
