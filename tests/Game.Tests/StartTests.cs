using System;
using System.IO;
using System.Linq;
using DorbeBex;
using UnityEngine;
using Xunit;

// Issue "The start": the intro, the loading screen, the main menu and its pop-ups, as a player meets them.
public class StartTests
{
	[Fact]
	public void GameStartsThroughTheLoadingScreenToTheMainMenu()
	{
		Run.FreshStart();
		Assert.True(DorbeBexs.GetInstance().AppPermission.IsPermitted(RRAppPermissionType.READ_EXTERNAL_STORAGE));
		Assert.True(DorbeBexs.GetInstance().AppPermission.IsPermitted(RRAppPermissionType.GET_ACCOUNTS));
		Assert.NotNull(GameObject.Find(SyviTia.RR_CORE_NAME));
		Assert.NotNull(GameObject.Find("PopUpController"));
		Assert.NotNull(Run.Find("MAIN_MENU_827(Clone)/CAREER"));
		Assert.Null(UnityEngine.Object.FindObjectOfType<LoadingScreenHandler>());
		Run.NoErrors();

		// the way from a menu to another goes through the loading scene, which shows a tip
		Run.Type("bob");
		Run.Tap("BTN_CONFIRM");
		Engine.Tap("OPTIONS");
		Run.UntilScene(CONST.INTRO_LOADING);
		Engine.Frame();
		string tip = Run.Text("TIPS");
		Assert.Contains(tip, EN_LANG.TIPS_STRING.Select(t => t.ToUpper()));
		Run.UntilScene(CONST.OPTION_MENU);
		Engine.Run(5);
		Assert.Null(Run.Find("TIPS"));
		Run.NoErrors();
	}

	[Fact]
	public void FirstRunWritesTheDefaultSettingsAndLaterRunsKeepThem()
	{
		Run.ToMainMenu();
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_APP_RUN_COUNT));
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_UI_OPACITY));
		Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_TRUCKS_TYPE));
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_COMMENTARY));
		PlayerPrefs.SetInt(CONST.KEY_MUSIC_LEVEL, 4);
		PlayerPrefs.SetInt(CONST.KEY_TRUCKS_TYPE, 0);

		Run.Restart();
		Assert.Equal(2, PlayerPrefs.GetInt(CONST.KEY_APP_RUN_COUNT));
		Assert.Equal(2, CONST.APP_RUN_COUNT);
		Assert.Equal(4, PlayerPrefs.GetInt(CONST.KEY_MUSIC_LEVEL));
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_TRUCKS_TYPE));
		Assert.Equal("BOB", PlayerProfileManager.GetCurrentProfile().Name);
		Run.NoErrors();
	}

	[Fact]
	public void FirstRunMakesADefaultProfileAndAsksForAValidName()
	{
		Run.FreshStart();
		Assert.Equal("PLAYER", PlayerProfileManager.GetCurrentProfile().Name);
		Assert.Equal(PLAYER_CONST.DEFAULT_EXP_PTS, PlayerProfileManager.GetCurrentProfile().ExpPoint);
		Assert.NotNull(Run.Find("POPUP_SINGLE_INPUT/INPUT_AREA"));

		foreach (string refused in new[] { "", "player" })
		{
			Run.Type(refused);
			Run.Tap("BTN_CONFIRM");
			Assert.NotNull(Run.Find("POPUP_SINGLE_INPUT"));
		}
		Run.Key(KeyCode.Escape);
		Assert.NotNull(Run.Find("POPUP_SINGLE_INPUT"));

		Run.Type("sk8 er!");
		Run.Tap("BTN_CONFIRM");
		Assert.Equal("SK8ER", PlayerProfileManager.GetCurrentProfile().Name);
		Assert.False(Run.PopupOpen);
		Run.NoErrors();
	}

	[Fact]
	public void CareerAndFreeSkateSetTheModeAndOpenTheCharacterRoom()
	{
		Run.ToMainMenu();
		Assert.False(Engine.Tap("FREE_SKATE"));	// the Lite build sells free skate with the full version
		Run.Tap("CAREER");
		Assert.Equal(GameMode.Career, CONST.GAME_MODE);
		Run.UntilScene(CONST.CHARA_MOD);

		Run.ToMainMenu();
		string upgrade = PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_UPGRADE).ProductKey;
		PluginController.INSTANCE.purchaseSuccessful(upgrade, 1, ePurchaseSuccessReason.eRestored);
		Assert.Equal(AppType.Paid, CONST.APP_TYPE);
		Run.Tap("FREE_SKATE");
		Assert.Equal(GameMode.FreeSkate, CONST.GAME_MODE);
		Run.UntilScene(CONST.CHARA_MOD);
	}

	[Fact]
	public void BuyPointsOpensTheShopAndOptionsOpensTheOptions()
	{
		Run.ToMainMenu();
		Run.Tap("BUY_POINT");
		Run.UntilScene(CONST.SKATE_SHOP);
		Assert.Equal(CONST.MAIN_MENU, PlayerPrefs.GetString(CONST.KEY_PREV_SCENE));

		Run.ToMainMenu();
		Run.Tap("OPTIONS");
		Run.UntilScene(CONST.OPTION_MENU);
		Engine.Run(10);
		Assert.Equal("NAME: BOB", Run.Text("PROFILE_INFO/NAME"));
		Run.NoErrors();
	}

	[Fact]
	public void HighScoreAsksTheGameNetworkWhichSignsNobodyIn()
	{
		Run.ToMainMenu();
		int notAvailable = 0;
		Action count = () => notAvailable++;
		RRGameNetwork.OnNotAvailableEvent += count;
		try
		{
			Run.Tap("HIGH_SCORE");
			Run.Tap("HIGH_SCORE");
		}
		finally { RRGameNetwork.OnNotAvailableEvent -= count; }
		Assert.Equal(2, notAvailable);
		Assert.False(DorbeBexs.GetInstance().GameNetwork.IsAuthenticated());
		Assert.Equal(CONST.MAIN_MENU, Engine.CurrentScene);
		Run.NoErrors();
	}

	[Fact]
	public void ExitGameAsksAndOnlyYesQuits()
	{
		Run.ToMainMenu();
		Run.Tap("EXIT_GAME");
		Assert.Equal(EN_LANG.QUIT_APP.ToUpper(), Run.Text("POPUP_LARGE/BODY_TEXT").Trim());
		Run.Tap("BTN_NO");
		Assert.False(Engine.QuitRequested);
		Run.Tap("EXIT_GAME");
		Run.Tap("BTN_YES");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void CrossPromoOnTheSecondRunOpensItsPageOnceAndCloses()
	{
		Run.ToMainMenu();
		CONST.CROSS_PROMO = true;	// a new process: the flag is shown once a run
		Run.Restart();
		Run.Tap("BTN_PLAY");
		Assert.Single(Engine.OpenedURLs);
		Assert.False(PopUpController.GetInstance().IsPopupActive());
		Run.Tap("EXIT_GAME");
		Assert.Equal(EN_LANG.QUIT_APP.ToUpper(), Run.Text("POPUP_LARGE/BODY_TEXT").Trim());
	}

	[Fact]
	public void MoreGamesLinksAskThenOpenTheirPage()
	{
		Run.ToMainMenu();
		Run.Tap("RR_MORE");
		Run.Tap("BTN_NO");
		Assert.Empty(Engine.OpenedURLs);
		Run.Tap("RR_MORE");
		Run.Tap("BTN_YES");
		Run.Tap("SKATE_2");
		Run.Tap("BTN_YES");
		Assert.Equal(2, Engine.OpenedURLs.Count);
		Assert.Equal(CONST.RRPanelURL, Engine.OpenedURLs[0]);
		Assert.Contains("play.google.com", Engine.OpenedURLs[1]);
		Run.NoErrors();
	}

	// a script that a pop-up calls back by name
	public class Listener : MonoBehaviour
	{
		public string heard = "";
		void Done() { heard += "done;"; }
		void Yes() { heard += "yes;"; }
		void No() { heard += "no;"; }
	}

	[Fact]
	public void PopUpsCallBackTheirCallerAndCloseWithBackOrTheKeyboard()
	{
		Run.ToMainMenu();
		Listener listener = new GameObject("listener").AddComponent<Listener>();
		PopUpController popups = PopUpController.GetInstance();

		popups.ShowSmallInfoPopup("saved", "info", listener, "Done");
		Assert.Equal("SAVED", Run.Text("POPUP_SMALL/BODY_TEXT").Trim());
		Run.Tap("POPUP_SMALL/BTN_CLOSE");
		popups.ShowLargeYesNoPopup("sure?", "question", listener, "Yes", "No");
		Run.Tap("BTN_YES");
		popups.ShowLargeYesNoPopup("sure?", "question", listener, "Yes", "No");
		Run.Key(KeyCode.Escape);
		Assert.Equal("done;yes;no;", listener.heard);
		Assert.Equal(CONST.MAIN_MENU, Engine.CurrentScene);	// Escape was the pop-up's, not the menu's

		// the keyboard (in use since Escape) highlights Yes, moves to No at its left and presses it
		popups.ShowLargeYesNoPopup("sure?", "question", listener, "Yes", "No");
		Engine.Run(1);
		Assert.Equal(UIButton.CONTROL_STATE.OVER, Run.Find("BTN_YES").GetComponent<UIButton>().controlState);
		Run.Key(KeyCode.RightArrow);	// nothing at its right
		Assert.Equal(UIButton.CONTROL_STATE.OVER, Run.Find("BTN_YES").GetComponent<UIButton>().controlState);
		Run.Key(KeyCode.LeftArrow);
		Assert.Equal(UIButton.CONTROL_STATE.OVER, Run.Find("BTN_NO").GetComponent<UIButton>().controlState);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, Run.Find("BTN_YES").GetComponent<UIButton>().controlState);
		Run.Key(KeyCode.Return);
		Assert.Equal("done;yes;no;no;", listener.heard);
		Assert.False(Run.PopupOpen);
		Run.NoErrors();
	}

	[Fact]
	public void DailyRewardStartsOnTheFirstRunAndIsAnnouncedOnALaterDay()
	{
		DateTime today = new DateTime(2026, 12, 11, 10, 0, 0);
		RRDailyReward.Clock = () => today;
		try
		{
			Run.ToMainMenu();
			Assert.True(DorbeBexs.GetInstance().DailyReward.HasInitialDate());
			Assert.False(Run.PopupOpen);

			Run.Restart();
			Assert.Null(Run.Find("POPUP_SMALL_EN"));	// the same day: nothing yet

			today = today.AddDays(1);
			Run.Restart();
			Assert.Equal(Language.Get("daily_reward_available_title").ToUpper(), Run.Text("POPUP_SMALL_EN/TITLE_TEXT"));
			Assert.True(PlayerProfileManager.GetCurrentProfile().HasShownRewardAvailablePopup);
			Run.Key(KeyCode.Escape);

			Run.Restart();
			Assert.Null(Run.Find("POPUP_SMALL_EN"));	// announced once
		}
		finally { RRDailyReward.Clock = () => DateTime.Now; }
		Run.NoErrors();
	}

	[Fact]
	public void PlayerDataIsSavedEncryptedWhenTheAppPausesOrQuitsAndReadBack()
	{
		Run.ToMainMenu();
		string file = Path.Combine(Application.persistentDataPath, "rrdataJaneD.txt");
		File.Delete(file);
		Engine.Pause(false);
		Assert.False(File.Exists(file));
		Engine.Pause(true);
		Assert.True(File.Exists(file));
		File.Delete(file);
		Engine.Quit();
		string saved = File.ReadAllText(file);
		Assert.DoesNotContain("root", saved);
		Convert.FromBase64String(saved);

		// a later start reads the file back
		PlayerPrefsExt.DeleteKey("root");
		typeof(PlayerPrefsExt).GetMethod("Load", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
		Assert.True(PlayerPrefsExt.HasKey("root"));
	}
}
