using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using DorbeBex;
using UnityEngine;
using Xunit;

// Issue 10: the track selection, the session results (the leaderboard) and the congrats screen.
public class TrackTests
{
	static PlayerProfile Profile { get { return PlayerProfileManager.GetCurrentProfile(); } }

	// a fresh profile at the track selection, as the skateboard room's CONTINUE leaves it
	static void ToTrackSelection(Action<PlayerProfile> progress = null)
	{
		Run.ToMainMenu();
		if (progress != null) progress(Profile);
		Engine.LoadScene(CONST.LEVEL_SELECTION);
		Engine.Run(30);
	}

	static void ShowsLevel(int index, bool locked)
	{
		Assert.Equal(PLAYER_CONST.GetTrackTitle(index), Run.Text("UI_COMPO/TITLE_TEXT"));
		Assert.Equal(PLAYER_CONST.GetTrackInfo(index), Run.Text("UI_COMPO/DESC_TEXT"));
		Assert.False(Run.Find("LOCATIONS/" + (index + 1)).GetComponent<UIButton>().IsHidden());
		Assert.Equal(locked, Run.Find("LOCK_PAD") != null);
		Assert.Equal(locked, Run.Find("AVAILABLE") == null);
		Assert.Equal(locked && index < 4, Run.Find("BTN_HOW_UNLOCK") != null);
		Assert.Equal(locked && index >= 4, Run.Find("BTN_PURCHASE") != null);
	}

	// the first goals of a level reached, as a run on it marks them
	static void Goals(PlayerProfile profile, int level, int count)
	{
		profile.LevelIndex = level;
		foreach (UnlockKey goal in new[] { UnlockKey.Achievement_MinScore, UnlockKey.Achievement_MinCombo, UnlockKey.Achievement_Sp_Trick,
			UnlockKey.Achievement_AllPickups, UnlockKey.Achievement_SecretArea }.Take(count))
			profile.UnlockAchievement(goal);
		profile.LevelIndex = 0;
	}

	[Fact]
	public void TrackSelectionBrowsesTheSixLocations()
	{
		ToTrackSelection(p => Goals(p, 0, 2));
		ShowsLevel(0, false);
		Assert.Equal("2/5 COMPLETED", Run.Text("ACHIEV_TEXT"));
		Run.Tap("BTN_RIGHT_ARROW");
		ShowsLevel(1, true);
		Assert.Equal("0/5 COMPLETED", Run.Text("ACHIEV_TEXT"));
		Run.Tap("LOCATIONS/2");
		ShowsLevel(2, true);
		Engine.Swipe(300, 250, 100, 250);
		Engine.Run(4);
		ShowsLevel(3, true);
		Run.Tap("BTN_RIGHT_ARROW");
		ShowsLevel(4, true);
		for (int i = 0; i < 5; i++) Run.Tap("BTN_LEFT_ARROW");
		ShowsLevel(5, true);
		Engine.Swipe(100, 250, 300, 250);
		Engine.Run(4);
		ShowsLevel(4, true);
		Assert.Equal(0, Profile.LevelIndex);
		Run.NoErrors();
	}

	[Fact]
	public void ALevelUnlocksOnTheWayOnceFourGoalsOfThePreviousOneAreDone()
	{
		ToTrackSelection(p => { Goals(p, 0, 3); Goals(p, 1, 4); Goals(p, 4, 5); });
		Run.Tap("BTN_RIGHT_ARROW");
		ShowsLevel(1, true);
		Goals(Profile, 0, 4);
		Run.Tap("BTN_LEFT_ARROW");
		Run.Tap("BTN_RIGHT_ARROW");
		ShowsLevel(1, false);
		Assert.False(Profile.IsLevelLocked(1));
		Assert.Equal(1, Profile.LevelIndex);
		Run.Tap("BTN_RIGHT_ARROW");
		ShowsLevel(2, false);
		Run.Tap("BTN_RIGHT_ARROW");
		ShowsLevel(3, true);
		Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("BTN_RIGHT_ARROW");
		ShowsLevel(5, true);	// sold: goals never unlock it
		Run.NoErrors();
	}

	[Fact]
	public void ViewListShowsTheLevelsFiveGoalsWithTheirMarks()
	{
		ToTrackSelection(p => Goals(p, 0, 2));
		Run.Tap("BTN_VIEW_LIST");
		Assert.Equal(EN_LANG.ACHIEVEMENT_TEXT, Run.Text("ACHIEVEMENT_INFO/TITLE_TEXT"));
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(PLAYER_CONST.GetLevelTodo(0)[i], Run.Text("LIST/" + (i + 1) + "/TEXT"));
			Assert.Equal(i < 2 ? "ON" : "OFF", Run.Find("LIST/" + (i + 1) + "/MARK").GetComponent<UIStateToggleBtn>().StateName);
		}
		Run.Tap("ACHIEVEMENT_INFO/BTN_CLOSE");
		Assert.Null(Run.Find("ACHIEVEMENT_INFO"));
		Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("BTN_VIEW_LIST");
		Assert.Equal(PLAYER_CONST.GetLevelTodo(1)[0], Run.Text("LIST/1/TEXT"));
		Assert.Equal("OFF", Run.Find("LIST/1/MARK").GetComponent<UIStateToggleBtn>().StateName);
		Run.Tap("PANEL_BIG");
		Assert.Null(Run.Find("ACHIEVEMENT_INFO"));
		Run.NoErrors();
	}

	[Fact]
	public void LockedLevelsTellHowToUnlockOrGoThroughBilling()
	{
		ToTrackSelection();
		Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("BTN_HOW_UNLOCK");
		Assert.Equal(EN_LANG.LEVEL_HOWTO[1].ToUpper(), Run.Text("POPUP_LARGE/BODY_TEXT").Trim());
		Run.Tap("POPUP_LARGE/BTN_CLOSE");
		Assert.False(Run.PopupOpen);

		// with a price the player is asked first; without one (the empty IAP base) the purchase goes
		// to the store at once; the screen waits for the store's answer, which is never a sale
		for (int i = 0; i < 3; i++) Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("BTN_PURCHASE");
		if (Run.PopupOpen)
		{
			Assert.StartsWith("BUY THE INDOOR SKATE PARK LOCATION FOR", Run.Text("POPUP_LARGE/BODY_TEXT").Trim());
			Run.Tap("POPUP_LARGE/BG_LAYER");	// only the how-to pop-up before closed on its background
			Assert.True(Run.PopupOpen);
			Run.Tap("BTN_YES");
		}
		else
			Assert.True(UIManager.instance.blockInput);
		Engine.Run((int)(CONST.IAP_TIME_OUT / Engine.FrameStep) + 2);
		Assert.False(UIManager.instance.blockInput);
		ShowsLevel(4, true);
		Assert.True(Profile.IsLevelLocked(4));
		Run.NoErrors();
	}

	[Fact]
	public void HighScoreAndGooglePlayAskForASignInThatNeverComes()
	{
		ToTrackSelection();
		int refused = 0;
		Action onRefused = () => refused++;
		RRGameNetwork.OnNotAuthenticatedEvent += onRefused;
		try
		{
			Run.Tap("BTN_HIGH_SCORE");
			Run.Tap("BTN_GOOGLE_PLAY");
		}
		finally { RRGameNetwork.OnNotAuthenticatedEvent -= onRefused; }
		Assert.Equal(2, refused);
		Assert.False(Run.PopupOpen);
		Assert.Equal(CONST.LEVEL_SELECTION, Engine.CurrentScene);
		Run.NoErrors();
	}

	[Fact]
	public void ContinuePlaysAnUnlockedLevelWithItsGoalsAndRefusesALockedOne()
	{
		ToTrackSelection(p => Goals(p, 0, 4));
		Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("BTN_CONTINUE");
		Assert.Equal(EN_LANG.LOCKED_INFO.ToUpper(), Run.Text("POPUP_SMALL/BODY_TEXT").Trim());
		Run.Tap("POPUP_SMALL/BTN_CLOSE");
		Assert.Equal(CONST.LEVEL_SELECTION, Engine.CurrentScene);

		Run.Tap("BTN_LEFT_ARROW");
		Run.Tap("BTN_CONTINUE");
		Assert.Equal(3000, PLAYER_CONST.MIN_ACHI_SCORE);
		Assert.Equal(1000, PLAYER_CONST.MIN_COMBO_ACHI_SCORE);
		Assert.Equal(SpecialTrickType.DoubleArea, CONST.TRICK_TYPE);
		Run.NoErrors();
		Run.UntilScene(CONST.LEVEL_2);

		ToTrackSelection();
		Run.Tap("BTN_BACK");
		Run.UntilScene(CONST.SKATE_MOD);
	}

	// what a run on that level saves at its end (SkatingEngine.exit_game), in a freshly started app
	static void SaveRun(int level, int score, int combo)
	{
		SkatingScore.ResetRecord();
		SkatingScore.LEVEL_INDEX = level;
		SkatingScore.TOTAL_SCORE = SkatingScore.CAREER_TOTAL = score;
		SkatingScore.BEST_COMBO = combo;
		SkatingScore.SaveLocalScore(Profile.Name, level, score);
		SkatingScore.SaveLocalCombo(Profile.Name, combo);
		SkatingScore.SaveLocalCareerScore(Profile.Name, Profile.CareerPTS + score);
	}

	// the results after a run, reached from the congrats screen
	static void ToResults()
	{
		Engine.LoadScene(CONST.CONGRATS);
		Engine.Run(5);
		Run.Tap("BTN_CONTINUE");
		Run.UntilScene(CONST.SESSION_RESULT);
		Engine.Run(5);
	}

	// the rows on screen: "place name score date"
	static List<string> Rows()
	{
		var rows = new List<string>();
		for (int i = 1; i <= 15; i++)
		{
			string[] texts = new[] { "1_PLACE", "2_NAME", "3_HIGH_SCORE", "4_DATE" }
				.Select(c => Run.Find("TOP_LIST/" + i + "/" + c).GetComponent<SpriteText>())
				.Where(t => !t.IsHidden()).Select(t => t.Text).ToArray();
			if (texts.Length > 0) rows.Add(string.Join(" ", texts));
		}
		return rows;
	}

	static string Today { get { return DateTime.Now.ToShortDateString(); } }

	[Fact]
	public void LocalTabListsTheTopScoresOfEachStage()
	{
		Run.ToMainMenu();
		PlayerPrefs.SetInt(CONST.KEY_LB_DEFAULT, (int)ToggleValue.OFF);
		for (int i = 1; i <= 16; i++) SkatingScore.SaveLocalScore("P" + i, 0, (i * 7 % 16 + 1) * 100);
		SaveRun(4, 800, 150);
		SaveRun(4, 2500, 90);
		ToResults();
		Assert.Equal("COMMUNITY CENTER", Run.Text("TEXT_LEVEL_TITLE"));
		Assert.Equal("LOCAL", Run.Find("TOGGLE_TITLE").GetComponent<UIStateToggleBtn>().StateName);
		List<string> rows = Rows();
		Assert.Equal(15, rows.Count);
		Assert.Equal("1 P9 1600 PTS " + Today, rows[0]);
		Assert.Equal("15 P7 200 PTS " + Today, rows[14]);

		Run.Tap("BTN_RIGHT_ARROW");
		Assert.Equal("SUNSET ROAD MOTEL", Run.Text("TEXT_LEVEL_TITLE"));
		Run.Tap("BTN_LEFT_ARROW");
		Assert.Equal("COMMUNITY CENTER", Run.Text("TEXT_LEVEL_TITLE"));
		for (int i = 0; i < 4; i++) Run.Tap("BTN_RIGHT_ARROW");
		Assert.Equal(EN_LANG.LEVEL_TITLE[4].ToUpper(), Run.Text("TEXT_LEVEL_TITLE"));
		Assert.Equal(new[] { "1 BOB 2500 PTS " + Today, "2 BOB 800 PTS " + Today }, Rows());
		Engine.Swipe(500, 240, 300, 240);
		Engine.Run(4);
		Assert.Equal("OCEANSIDE VERT", Run.Text("TEXT_LEVEL_TITLE"));
		Assert.Empty(Rows());
		Run.Tap("BTN_RIGHT_ARROW");
		Assert.Equal(EN_LANG.BEST_COMBO_TEXT, Run.Text("TEXT_LEVEL_TITLE"));
		Assert.Equal(new[] { "1 BOB 150 PTS " + Today, "2 BOB 90 PTS " + Today }, Rows());
		Run.Tap("BTN_RIGHT_ARROW");
		Assert.Equal(EN_LANG.TOTAL_CAREER_TEXT, Run.Text("TEXT_LEVEL_TITLE"));
		Assert.Equal(new[] { "1 BOB 2500 PTS " + Today, "2 BOB 800 PTS " + Today }, Rows());
		Run.Tap("BTN_LEFT_ARROW");
		Assert.Equal(EN_LANG.BEST_COMBO_TEXT, Run.Text("TEXT_LEVEL_TITLE"));
		Run.NoErrors();
	}

	// another player's run, posted from another device
	static void PostFromElsewhere(ScoreServer server, string name, int score)
	{
		var form = new Dictionary<string, string> { { "uuid", name + "-device0" }, { "name", name }, { "track", "1" },
			{ "score", score.ToString() }, { "request_type", "score" }, { "sending_date", "1/2/2026" } };
		using (var client = new HttpClient())
			client.PostAsync(server.Address, new FormUrlEncodedContent(form)).Result.Dispose();
	}

	[Fact]
	public void OnlineTabAsksFirstThenPostsTheRunOnceAndListsTheRankedRows()
	{
		using (var server = new ScoreServer())
		{
			server.Use();
			try
			{
				PostFromElsewhere(server, "ANN", 900);
				PostFromElsewhere(server, "CID", 100);
				Run.ToMainMenu();
				SaveRun(0, 500, 120);
				ToResults();
				Assert.Equal(EN_LANG.INTERNET_PERMISSION.ToUpper(), Run.Text("POPUP_LARGE/BODY_TEXT").Trim());
				Run.Tap("BTN_YES");
				Engine.Run(3);
				var ranked = new[] { "1 ANN 900 PTS 1/2/2026", "2 BOB 500 PTS " + Today, "3 CID 100 PTS 1/2/2026" };
				Assert.Equal(ranked, Rows());
				Assert.Equal("2", Run.Text("TEXT_RANK"));
				Assert.Equal("ONLINE", Run.Find("TOGGLE_TITLE").GetComponent<UIStateToggleBtn>().StateName);

				// asked again: the run's score is not posted a second time
				Run.Tap("TOGGLE_LOCAL");
				Assert.Equal(new[] { "1 BOB 500 PTS " + Today }, Rows());
				Run.Tap("TOGGLE_ONLINE");
				Engine.Run(3);
				Assert.Equal(ranked, Rows());

				// the combo and career boards hold each player's own figure
				Run.Tap("BTN_LEFT_ARROW");
				Engine.Run(3);
				Assert.Equal(EN_LANG.TOTAL_CAREER_TEXT, Run.Text("TEXT_LEVEL_TITLE"));
				Assert.Empty(Rows());
				Run.Tap("BTN_LEFT_ARROW");
				Engine.Run(3);
				Assert.Equal(new[] { "1 BOB 120 PTS " + Today }, Rows());
				Assert.Equal("1", Run.Text("TEXT_RANK"));

				// with auto-submit off the boards are still pulled
				PlayerPrefs.SetInt(CONST.KEY_AUTO_SUBMIT, (int)ToggleValue.OFF);
				Run.Tap("TOGGLE_LOCAL");
				Run.Tap("TOGGLE_ONLINE");
				Engine.Run(3);
				Assert.Equal(new[] { "1 BOB 120 PTS " + Today }, Rows());
				Run.NoErrors();
			}
			finally { Environment.SetEnvironmentVariable("RR_WWW_HOST", null); }
		}
	}

	[Fact]
	public void OnlineTabWithoutTheScoreServerReportsTheConnectionErrorAndPostsTheRunLater()
	{
		Run.ToMainMenu();
		SaveRun(0, 500, 120);
		ToResults();
		Run.Tap("BTN_NO");
		Engine.Run(3);
		Assert.Equal(EN_LANG.CONNECTION_ERROR.ToUpper(), Run.Text("POPUP_SMALL/BODY_TEXT").Trim());
		Assert.Empty(Rows());
		Assert.Equal("0", Run.Text("TEXT_RANK"));

		// asked again once the server answers: the run's score, not sent yet, is posted
		using (var server = new ScoreServer())
		{
			server.Use();
			try
			{
				Run.Tap("BTN_CLOSE");
				Run.Tap("TOGGLE_LOCAL");
				Run.Tap("TOGGLE_ONLINE");
				Engine.Run(3);
				Assert.Equal(new[] { "1 BOB 500 PTS " + Today }, Rows());
			}
			finally { Environment.SetEnvironmentVariable("RR_WWW_HOST", null); }
		}
		Run.NoErrors();
	}

	[Fact]
	public void CongratsLeadsToTheResultsWhoseContinueEndsTheRun()
	{
		Run.ToMainMenu();
		PlayerPrefs.SetInt(CONST.KEY_LB_DEFAULT, (int)ToggleValue.OFF);
		SaveRun(0, 500, 120);
		ToResults();
		Run.Tap("BTN_CONTINUE");
		Assert.Equal(0, SkatingScore.TOTAL_SCORE);
		Assert.Equal(-1, SkatingScore.LEVEL_INDEX);
		Run.UntilScene(CONST.LEVEL_SELECTION);
		Engine.Run(30);
		Run.NoErrors();
	}

	[Fact]
	public void ResultsStraightAfterARunOnlyGoBackToTheTrackSelection()
	{
		ToTrackSelection(p => PlayerPrefs.SetInt(CONST.KEY_LB_DEFAULT, (int)ToggleValue.OFF));
		Run.Tap("BTN_CONTINUE");
		Run.UntilScene(CONST.LEVEL_1);
		SaveRun(0, 500, 120);
		Engine.LoadScene(CONST.SESSION_RESULT);	// as the end of a run in the Paid build once the congrats were shown
		Engine.Run(5);
		Assert.True(Run.Find("BTN_CONTINUE").GetComponent<UIButton>().IsHidden());
		Run.Tap("BTN_BACK");
		Run.UntilScene(CONST.LEVEL_SELECTION);
	}
}
