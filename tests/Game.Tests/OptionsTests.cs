using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue "Options, profiles, and the tutorial and trick-list viewers": the options screen, its
// profiles, and the tutorial and trick-list viewers, as a player meets them.
public class OptionsTests
{
	// main menu -> OPTIONS
	static void ToOptions()
	{
		Run.ToMainMenu();
		Run.Tap("OPTIONS");
		Run.UntilScene(CONST.OPTION_MENU);
		Engine.Run(10);
	}

	static string State(string path) { return Run.Find(path).GetComponent<UIStateToggleBtn>().StateName; }

	static PlayerProfile Current { get { return PlayerProfileManager.GetCurrentProfile(); } }

	// what the game writes to the console (Debug.Log, the analytics stand-in) while it runs
	static string Log(Action run)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { run(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	static void TypeName(string name)
	{
		Run.Type(name);
		Run.Tap("BTN_CONFIRM");
	}

	[Fact]
	public void EachSettingRowStepsWithItsArrowsTabAndToggleAndIsKeptForTheNextStart()
	{
		ToOptions();
		var rows = new[]
		{
			Tuple.Create("MUSIC_FX", CONST.KEY_MUSIC_LEVEL, 3, "HIGH"),
			Tuple.Create("SOUND_FX", CONST.KEY_SOUND_LEVEL, 3, "HIGH"),
			Tuple.Create("COMMENTS", CONST.KEY_COMMENTARY, 0, "OFF"),
			Tuple.Create("STEERING", CONST.KEY_STEERING_MODE, 1, "TILT"),
			Tuple.Create("TRUCKS_FX", CONST.KEY_TRUCKS_TYPE, 3, "TIGHT")
		};
		foreach (var row in rows)
		{
			foreach (string control in new[] { "LEFT", "LEFT", "RIGHT", "TAB", "TOGGLE" })
				Run.Tap(row.Item1 + "/" + control);
			Assert.Equal(row.Item3, PlayerPrefs.GetInt(row.Item2));
			Assert.Equal(row.Item4, State(row.Item1 + "/TOGGLE"));
		}
		Assert.Equal(0.6f, UISoundController.GetInstance().GetComponent<AudioSource>().volume, 3);	// the menus' music follows

		Run.Tap("BTN_BACK");
		Run.UntilScene(CONST.MAIN_MENU);
		Run.Restart();
		Run.Tap("OPTIONS");
		Run.UntilScene(CONST.OPTION_MENU);
		Engine.Run(10);
		foreach (var row in rows)
			Assert.Equal(row.Item4, State(row.Item1 + "/TOGGLE"));
		Run.NoErrors();
	}

	[Fact]
	public void SettingsWrapAroundAtBothEnds()
	{
		ToOptions();
		foreach (string row in new[] { "MUSIC_FX", "SOUND_FX", "TRUCKS_FX" })
		{
			UIStateToggleBtn toggle = Run.Find(row + "/TOGGLE").GetComponent<UIStateToggleBtn>();
			Run.Tap(row + "/LEFT");
			Run.Tap(row + "/LEFT");
			Run.Tap(row + "/LEFT");
			Assert.Equal(toggle.states.Last(), toggle.StateName);
			Run.Tap(row + "/RIGHT");
			Assert.Equal(toggle.states.First(), toggle.StateName);
		}
		foreach (string row in new[] { "COMMENTS", "STEERING" })
		{
			string before = State(row + "/TOGGLE");
			Run.Tap(row + "/LEFT");
			Assert.NotEqual(before, State(row + "/TOGGLE"));
			Run.Tap(row + "/RIGHT");
			Assert.Equal(before, State(row + "/TOGGLE"));
		}
		Assert.Equal(0, PlayerPrefs.GetInt(CONST.KEY_MUSIC_LEVEL));
		Run.NoErrors();
	}

	[Fact]
	public void QualityIsSetForTheDeviceAndOnlyWarns()
	{
		ToOptions();
		Assert.Null(Run.Find("SETTINGS/QUALITY"));	// the row is off
		UnityEngine.Object.FindObjectOfType<OptionMenuHandler>().QualityRight();
		Assert.Equal(EN_LANG.QUALITY_WARNING.ToUpper(), Run.Text("POPUP_LARGE/BODY_TEXT").Trim());
		Assert.Equal((int)QLevel.HIGH, PlayerPrefs.GetInt(CONST.KEY_QUALITY_LEVEL));
		Run.Key(KeyCode.Escape);
		Assert.False(Run.PopupOpen);
		Assert.Equal(CONST.OPTION_MENU, Engine.CurrentScene);
	}

	[Fact]
	public void HowToPlayPagesAndClosesByButtonCancelOrAfterItsLastPage()
	{
		ToOptions();
		string log = Log(() => Run.Tap("BTN_HOW_TO_PLAY"));
		Assert.Contains("FlurryAnalytics.logEvent: MiscFeaturesUsed", log);
		Assert.Equal("1/8", Run.Text("PAGE_TEXT"));
		Run.Tap("BTN_NEXT_ARROW");
		Run.Tap("PAGES/2");
		Run.Tap("BTN_PREV_ARROW");
		Assert.Equal("2/8", Run.Text("PAGE_TEXT"));
		Assert.False(Run.Find("PAGES/2").GetComponent<SpriteText>().IsHidden());
		Assert.True(Run.Find("PAGES/1").GetComponent<SpriteText>().IsHidden());
		Engine.Swipe(600, 240, 200, 240);	// one swipe, one page
		Engine.Run(4);
		Assert.Equal("3/8", Run.Text("PAGE_TEXT"));
		for (int i = 0; i < 8; i++) Run.Tap(i % 2 == 0 ? "BTN_PREV_ARROW" : "BTN_NEXT_ARROW");	// back and forth: not every page seen
		Assert.Equal("3/8", Run.Text("PAGE_TEXT"));
		Run.Key(KeyCode.Backspace);
		Assert.Null(Run.Find("TUTORIAL_827(Clone)"));
		Assert.Equal(CONST.OPTION_MENU, Engine.CurrentScene);	// Cancel was the tutorial's

		Run.Tap("BTN_HOW_TO_PLAY");
		Run.Tap("BTN_CLOSE");
		Assert.Null(Run.Find("TUTORIAL_827(Clone)"));

		Run.Tap("BTN_HOW_TO_PLAY");
		for (int i = 0; i < 7; i++) Run.Tap("BTN_NEXT_ARROW");
		Assert.Equal("8/8", Run.Text("PAGE_TEXT"));
		Run.Tap("BTN_NEXT_ARROW");
		Assert.Null(Run.Find("TUTORIAL_827(Clone)"));
		Run.Key(KeyCode.Escape);	// the options have the keys again
		Run.UntilScene(CONST.MAIN_MENU);
		Run.NoErrors();
	}

	[Fact]
	public void TrickListWrapsAtBothEndsAndClosesByButtonOrBack()
	{
		ToOptions();
		Run.Tap("BTN_TRICK_LIST");
		Assert.Equal("1/4", Run.Text("PAGE_TEXT"));
		Run.Tap("BTN_PREV_ARROW");
		Assert.Equal("4/4", Run.Text("PAGE_TEXT"));
		Assert.StartsWith("BALANCE TRICKS", Run.Text("PAGES/4"));
		Run.Tap("BTN_NEXT_ARROW");
		Run.Tap("PAGES/1");
		Assert.Equal("2/4", Run.Text("PAGE_TEXT"));
		Engine.Swipe(200, 240, 600, 240);	// one swipe, one page
		Engine.Run(4);
		Assert.Equal("1/4", Run.Text("PAGE_TEXT"));
		Run.Tap("BTN_CLOSE");
		Assert.Null(Run.Find("TRICK_LIST_827(Clone)"));

		Run.Tap("BTN_TRICK_LIST");
		for (int i = 0; i < 9; i++) Run.Tap("BTN_NEXT_ARROW");	// the trick list never closes itself
		Assert.Equal("2/4", Run.Text("PAGE_TEXT"));
		Run.Key(KeyCode.Escape);
		Assert.Null(Run.Find("TRICK_LIST_827(Clone)"));
		Assert.Equal(CONST.OPTION_MENU, Engine.CurrentScene);
		Run.NoErrors();
	}

	[Fact]
	public void TheTutorialOpensFromAnySceneAndCountsEveryPageSeen()
	{
		Run.ToMainMenu();
		Engine.LoadScene(CONST.MULTI_PLAYER);
		int done = 0;
		TutorialHandler.TutorialEventHandler count = () => done++;
		TutorialHandler.onTutorialDone += count;
		try
		{
			CONST.ShowTutorial();
			Engine.Run(2);
			Run.Tap("BTN_PREV_ARROW");
			Assert.Equal("8/8", Run.Text("PAGE_TEXT"));
			for (int i = 0; i < 6; i++) Run.Tap("BTN_PREV_ARROW");
			Assert.Equal("2/8", Run.Text("PAGE_TEXT"));
			Run.Tap("BTN_PREV_ARROW");	// the 9th page seen: done
			Assert.Null(Run.Find("TUTORIAL_827(Clone)"));
		}
		finally { TutorialHandler.onTutorialDone -= count; }
		Assert.Equal(1, done);
		Run.NoErrors();
	}

	[Fact]
	public void TabsShowTheirPanelAndTheTitleFollows()
	{
		ToOptions();
		string[] panels = { "SETTINGS", "PROFILES", "PARTNERS", "CREDITS" };
		foreach (string panel in new[] { "PROFILES", "PARTNERS", "CREDITS", "SETTINGS" })
		{
			Run.Tap(panel + "_BTN");
			Assert.Equal(panel, State("BG_LAYER/TITLE"));
			Assert.Equal("ON", State(panel + "_BTN"));
			Assert.Equal(new[] { panel }, panels.Where(p => Run.Find("OPTION_MENU_827(Clone)/" + p) != null));
		}
		Run.NoErrors();
	}

	[Fact]
	public void SlotsSelectAProfileAndShowItsDetails()
	{
		ToOptions();
		Run.Tap("PROFILES_BTN");
		Run.Tap("SLOT_2/TOGGLE");
		TypeName("ann");
		Current.ExpPoint = 900;
		Current.CareerPTS = 1234;

		Run.Tap("SLOT_1/TOGGLE");
		Assert.Equal("BOB", Current.Name);
		Assert.Equal("200", Run.Text("DETAILS/3_EXP_POINT"));
		Assert.Equal("0", Run.Text("DETAILS/2_CAREER_TOTAL"));
		Assert.Equal("1/6", Run.Text("DETAILS/5_LOCATION"));
		Run.Tap("SLOT_2/TOGGLE");
		Assert.Equal("ANN", Current.Name);
		Assert.Equal("ANN", Run.Text("DETAILS/1_NAME"));
		Assert.Equal("900", Run.Text("DETAILS/3_EXP_POINT"));
		Assert.Equal("1234", Run.Text("DETAILS/2_CAREER_TOTAL"));
		Assert.Equal("900 EXP", Run.Text("PROFILE_INFO/PTS"));
		Assert.Equal("ON", State("SLOT_2/TOGGLE"));
		Assert.Equal("OFF", State("SLOT_1/TOGGLE"));
		Run.NoErrors();
	}

	[Fact]
	public void AnEmptySlotTakesANewUniqueNameAndAsksAgainOtherwise()
	{
		ToOptions();
		Run.Tap("PROFILES_BTN");
		Run.Tap("SLOT_2/TOGGLE");
		Assert.Equal("EMPTY", Run.Text("DETAILS/1_NAME"));
		TypeName("ann");
		Run.Tap("SLOT_3/TOGGLE");
		foreach (string refused in new[] { "", "bob", "Ann", "!?" })
		{
			TypeName(refused);
			Assert.NotNull(Run.Find("POPUP_SINGLE_INPUT"));
		}
		TypeName("cy 2");
		Assert.Equal("CY2", PlayerProfileManager.GetProfileNameAtIndex(2));
		Assert.Equal(2, Current.ProfileIndex);
		Assert.Equal(PLAYER_CONST.DEFAULT_EXP_PTS, Current.ExpPoint);
		Assert.False(Current.IsBoardLocked(0));

		// the default name is taken here, and the main menu asks for a name again
		Run.Tap("SLOT_4/TOGGLE");
		TypeName("player");
		Assert.Equal("PLAYER", Current.Name);
		Run.Tap("BTN_BACK");
		Run.UntilScene(CONST.MAIN_MENU);
		Engine.Run(30);
		Assert.NotNull(Run.Find("POPUP_SINGLE_INPUT"));
		Run.NoErrors();
	}

	[Fact]
	public void RenameChangesTheSelectedProfilesNameAndRefusesAnEmptyOne()
	{
		ToOptions();
		Run.Tap("PROFILES_BTN");
		Run.Tap("BTN_RENAME");
		Assert.Equal("BOB", Run.Text("POPUP_SINGLE_INPUT/INPUT_TEXT"));
		TypeName("");
		Assert.NotNull(Run.Find("POPUP_SINGLE_INPUT"));
		TypeName("dan");
		Assert.Equal("DAN", Current.Name);
		Assert.Equal("DAN", Run.Text("DETAILS/1_NAME"));
		Assert.Equal("NAME: DAN", Run.Text("PROFILE_INFO/NAME"));
		Run.NoErrors();
	}

	[Fact]
	public void EraseAsksThenTheNextProfileOrANewNameTakesOver()
	{
		ToOptions();
		Run.Tap("PROFILES_BTN");
		Run.Tap("SLOT_3/TOGGLE");
		TypeName("ann");
		Run.Tap("BTN_ERASE");
		Run.Tap("BTN_NO");
		Assert.Equal("ANN", Current.Name);

		Run.Tap("BTN_ERASE");
		Run.Tap("BTN_YES");
		Assert.Equal("EMPTY", PlayerProfileManager.GetProfileNameAtIndex(2));
		Assert.Equal("BOB", Current.Name);	// the erased one was current
		Assert.Equal("BOB", Run.Text("DETAILS/1_NAME"));

		// the last one: a new profile must be named
		Run.Tap("BTN_ERASE");
		Run.Tap("BTN_YES");
		Assert.Null(Current);
		Assert.Null(Run.Find("BTN_CANCEL"));
		TypeName("cy");
		Assert.Equal("CY", Current.Name);
		Assert.Equal(0, Current.ProfileIndex);
		Run.NoErrors();
	}

	[Fact]
	public void ResetTakesTheProfileBackToItsStartAndKeepsItsName()
	{
		ToOptions();
		Current.ExpPoint = 900;
		Current.CareerPTS = 5000;
		Current.UnlockLevel(1, false);
		Current.UnlockCharacter(5);
		Current.MarkTutorial();
		Run.Tap("PROFILES_BTN");
		Assert.Equal("2/6", Run.Text("DETAILS/5_LOCATION"));
		Run.Tap("BTN_RESET");
		Run.Tap("BTN_NO");
		Assert.Equal(900, Current.ExpPoint);

		Run.Tap("BTN_RESET");
		Run.Tap("BTN_YES");
		Assert.Equal("BOB", Current.Name);
		Assert.Equal("200", Run.Text("DETAILS/3_EXP_POINT"));
		Assert.Equal("0", Run.Text("DETAILS/2_CAREER_TOTAL"));
		Assert.Equal("1/6", Run.Text("DETAILS/5_LOCATION"));
		Assert.True(Current.IsCharacterLocked(5));
		Assert.False(Current.IsCharacterLocked(0));
		Assert.False(Current.HasShownTutorial());
		Assert.False(Run.PopupOpen);	// the name is valid: the name step asks nothing

		// a profile still named PLAYER is asked for a name after its reset
		Current.Name = "PLAYER";
		Run.Tap("BTN_RESET");
		Run.Tap("BTN_YES");
		Assert.NotNull(Run.Find("POPUP_SINGLE_INPUT"));
		TypeName("eve");
		Assert.Equal("EVE", Current.Name);
		Run.NoErrors();
	}

	[Fact]
	public void PartnerAndCreditLinksAskAndYesOpensThePage()
	{
		ToOptions();
		string log = Log(() =>
		{
			Run.Tap("PARTNERS_BTN");
			Run.Tap("LOGO_TORK");
			Run.Tap("BTN_NO");
			foreach (string logo in new[] { "AIRWALK", "BONES", "CONCRETWAVE", "GOODFIGHT", "IRONFIST", "POW", "RATBONES", "TORK" })
			{
				Run.Tap("LOGO_" + logo);
				Run.Tap("BTN_YES");
			}
			Run.Tap("CREDITS_BTN");
			foreach (string link in new[] { "ALBUM_FLUOR", "LOGO_CONDITION", "ALBUM_ROLLIN", "LOGO_REVOLUTION" })
			{
				Run.Tap(link);
				Run.Tap("BTN_YES");
			}
		});
		Assert.Equal(12, Engine.OpenedURLs.Count);
		Assert.Equal("http://links.example/sp1/partners/aw", Engine.OpenedURLs[0]);
		Assert.Equal("http://links.example/sp1/partners/tt", Engine.OpenedURLs[7]);
		Assert.Equal("http://links.example/sp1/soundtrack/all/conditions", Engine.OpenedURLs[8]);
		Assert.Equal(12, log.Split('\n').Count(l => l.Trim().StartsWith("FlurryAnalytics.logEvent: OpeningURL")));
		Run.NoErrors();
	}

	[Fact]
	public void BackCancelAndDeviceBackReturnToTheMainMenuAfterClosingAPopup()
	{
		foreach (string way in new[] { "BTN_BACK", "Backspace", "Escape" })
		{
			ToOptions();
			Run.Tap("PARTNERS_BTN");
			Run.Tap("LOGO_POW");
			Run.Key(KeyCode.Escape);
			Assert.False(Run.PopupOpen);
			Assert.Equal(CONST.OPTION_MENU, Engine.CurrentScene);
			if (way == "BTN_BACK") Run.Tap(way);
			else Run.Key((KeyCode)Enum.Parse(typeof(KeyCode), way));
			Run.UntilScene(CONST.MAIN_MENU);
		}
		Assert.Empty(Engine.OpenedURLs);
		Run.NoErrors();
	}
}
