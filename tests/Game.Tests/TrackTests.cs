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
		Engine.Run(3);
		ShowsLevel(3, true);
		Run.Tap("BTN_RIGHT_ARROW");
		ShowsLevel(4, true);
		Run.Tap("BTN_LEFT_ARROW");
		Run.Tap("BTN_LEFT_ARROW");
		Run.Tap("BTN_LEFT_ARROW");
		Run.Tap("BTN_LEFT_ARROW");
		Run.Tap("BTN_LEFT_ARROW");
		ShowsLevel(5, true);
		Engine.Swipe(100, 250, 300, 250);
		Engine.Run(3);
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
		Profile.LevelIndex = 0;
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
		Run.Tap("BTN_CLOSE");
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

		// no price from the store: the purchase is asked at once, the screen waits for the store's answer
		for (int i = 0; i < 3; i++) Run.Tap("BTN_RIGHT_ARROW");
		Run.Tap("BTN_PURCHASE");
		Assert.False(Run.PopupOpen);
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
}
