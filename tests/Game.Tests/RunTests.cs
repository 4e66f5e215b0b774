using System;
using DorbeBex;
using UnityEngine;
using Xunit;

// A skating run on LEVEL_1, through the start's scene table: the intro, the keys that drive the
// skater, tricks and score, goals, the end of the run and what it credits to the profile.
public class RunTests
{
	static SkatingEngine Skater { get { return UnityEngine.Object.FindObjectOfType<SkatingEngine>(); } }
	static SkatingScoreHandler Score { get { return SkatingScoreHandler.INSTANCE; } }
	static PlayerProfile Profile { get { return PlayerProfileManager.GetCurrentProfile(); } }
	static string Message { get { return Run.Find("UI_message_system").GetComponent<UIStateToggleBtn>().StateName; } }

	// the level loaded through the loading scene, as track selection's CONTINUE does
	static void LoadLevel()
	{
		PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, CONST.LEVEL_1);
		Engine.LoadScene(CONST.INTRO_LOADING);
		Run.UntilScene(CONST.LEVEL_1);
	}

	// a Career run (as the main menu's CAREER sets it) unless atMenu chooses otherwise, its intro skipped with a touch
	static SkatingEngine StartRun(Action atMenu = null)
	{
		Run.ToMainMenu();
		CONST.GAME_MODE = GameMode.Career;
		if (atMenu != null) atMenu();
		LoadLevel();
		Engine.Run(5);
		Engine.Swipe(400f, 240f, 400f, 240f);
		Engine.Run(5);
		return Skater;
	}

	// the test's own purchase, reported as the store reports one
	static void Buy(IAPKeys.ProductKeys product)
	{
		PluginController.INSTANCE.purchaseSuccessful(PluginDatabase.Instance.GetProductDefinition(product).ProductKey, 1, ePurchaseSuccessReason.eGoogleAndiOS);
	}

	static void Hold(KeyCode key, int frames) { Engine.Hold(key, frames); Engine.Run(frames + 1); }

	// a trick landed through the score handler, as the engine reports one: the points it added
	static int Land(params string[] tricks)
	{
		int before = Score.gTotalScore;
		foreach (string trick in tricks) Score.compute_base_score(trick);
		Score.check_tricklist("perfect");
		return Score.gTotalScore - before;
	}

	// the message shows within 10 s
	static bool Shows(string message)
	{
		for (int i = 0; i < 300 && Message != message; i++) Engine.Frame();
		return Message == message;
	}

	[Fact]
	public void IntroCamerasPlayInTurnAndATouchStartsTheRun()
	{
		Run.ToMainMenu();
		CONST.GAME_MODE = GameMode.Career;
		LoadLevel();
		Engine.Run(5);
		Assert.Equal(GameState.STARTING, CONST.GAME_STATE);
		Assert.Null(UnityEngine.Object.FindObjectOfType<LoadingScreenHandler>());
		Assert.True(Run.Find("IntroCamera1").GetComponent<Camera>().enabled);
		Engine.Run((int)(CONST.INTRO_CAM_TIME * 30));
		Assert.False(Run.Find("IntroCamera1").GetComponent<Camera>().enabled);
		Assert.True(Run.Find("IntroCamera2").GetComponent<Camera>().enabled);
		Engine.Swipe(400f, 240f, 400f, 240f);
		Engine.Run(60);
		Assert.Equal(GameState.PLAYING, CONST.GAME_STATE);
		Assert.True(Run.Find("MainCamera").GetComponent<Camera>().enabled);
		Assert.Null(Run.Find("CINEMATIC"));
		Assert.Equal("01:59", Run.Text("UI_timer"));
		Run.NoErrors();
	}

	[Fact]
	public void KeysPushOllieGrindAndPickUp()
	{
		SkatingEngine skater = StartRun();
		Engine.Hold(KeyCode.UpArrow, 40);
		Engine.Run(20);
		Assert.Equal(1f, skater.pressureY);	// the key pushes at full pressure
		Engine.Run(21);
		Assert.True(skater.m_trans.position.z > 0.5f && skater.mySpeed > 0f);
		Hold(KeyCode.Space, 10);
		Engine.Run(10);
		Assert.True(skater.inAir);
		Assert.Contains("OLLIE", Run.Text("UI_trickname_new"));
		Engine.Run(60);
		Assert.False(skater.inAir);
		Assert.True(Score.gTotalScore > 0);
		Assert.Equal(Score.gTotalScore.ToString("000000"), Run.Text("UI_score"));

		Hold(KeyCode.UpArrow, 15);
		Engine.Hold(KeyCode.U, 20);
		Engine.Run(10);
		Assert.True(skater.isGrind);
		Assert.Contains("50/50", Run.Text("UI_trickname_new"));
		Assert.Equal("Balance", Message);
		Engine.Run(120);
		Assert.False(skater.isGrind);

		Hold(KeyCode.UpArrow, 60);
		Engine.Run(60);
		Assert.True(Profile.HasPickedup("pickup_1"));
		Assert.Equal("FOUND", Run.Find("UI_pickup_item01").GetComponent<UIStateToggleBtn>().StateName);
		Run.NoErrors();
	}

	[Fact]
	public void AManualFailedOnTheBalanceBailsAndRespawnsAtTheNearestRestartPoint()
	{
		SkatingEngine skater = StartRun();
		Hold(KeyCode.UpArrow, 30);
		Hold(KeyCode.Space, 10);
		Engine.Run(3);
		Engine.Key(KeyCode.UpArrow); Engine.Run(3);
		Engine.Key(KeyCode.UpArrow); Engine.Run(30);
		Assert.True(skater.isBalance);
		Assert.Contains("MANUAL", Run.Text("UI_trickname_new"));
		for (int i = 0; i < 60 && skater.myStat != "bail"; i++) Hold(KeyCode.LeftArrow, 5);
		Assert.Equal("bail", skater.myStat);
		Assert.Equal("PointsLost", Message);
		Assert.Equal(1, SkatingScore.TRICK_BAILED);
		Engine.Run(60);
		Assert.Equal(Vector3.zero, skater.m_trans.position);

		skater.m_trans.position = new Vector3(5f, -30f, 70f);
		Engine.Run(2);
		Assert.Equal(new Vector3(0f, 0f, 90f), skater.m_trans.position);
		Run.NoErrors();
	}

	[Fact]
	public void ARepeatedTrickLosesPointsAndCombosRiseInLevel()
	{
		StartRun();
		int first = Land("trick3U");
		Assert.True(first > 0);
		int second = Land("trick3U");
		Assert.True(second < first);
		Assert.True(Land("trick3U") < second);

		Engine.Run(120);
		Land("trick1U", "trick3U");
		Assert.Equal("Combo", Message);
		Engine.Run(120);
		Land("trick1U", "trick3U", "trick3D", "trick3L");
		Assert.Equal("MegaCombo", Message);
		Engine.Run(120);
		Land("trick1U", "trick4D", "trick4L", "trick4R", "trick4U", "ollie");
		Assert.Equal("MonsterCombo", Message);
		Assert.Equal(Score.gTotalScore, SkatingScore.TOTAL_SCORE);

		// within one combo a trick's fourth landing earns nothing
		Engine.Run(120);
		int thrice = Land("trick3U", "trick3U", "trick3U");
		Engine.Run(120);
		Assert.True(Land("trick3U", "trick3U", "trick3U", "trick3U") < thrice * 3 / 2);
		Run.NoErrors();
	}

	[Fact]
	public void AGoalIsMarkedAndTheFourthUnlocksTheNextLocation()
	{
		SkatingEngine skater = StartRun(() =>
		{
			Profile.UnlockAchievement(UnlockKey.Achievement_Sp_Trick);
			Profile.UnlockAchievement(UnlockKey.Achievement_AllPickups);
		});
		Assert.True(Profile.IsLevelLocked(1));

		// the secret area, entered: its trigger marks the goal
		skater.m_trans.position = new Vector3(-40f, 0f, 0f);
		Engine.Run(2);
		Assert.True(Profile.HasAchievedByLevel(UnlockKey.Achievement_SecretArea, 0));
		Assert.True(Profile.IsLevelLocked(1));

		// a combo over the level's minimum: the fourth goal
		Engine.Run(120);
		Land("trick3U", "trick3D", "trick3L", "trick3R", "trick1U", "trick1D", "trick1L", "trick1R");
		Assert.True(Profile.HasAchievedByLevel(UnlockKey.Achievement_MinCombo, 0));
		Assert.False(Profile.IsLevelLocked(1));
		Assert.True(Shows("LocationUnlocked"));
		Run.NoErrors();
	}

	[Theory]
	[InlineData(null, 1)]
	[InlineData(IAPKeys.ProductKeys.BUNDLE_DOUBLE_EXP, 2)]
	[InlineData(IAPKeys.ProductKeys.BUNDLE_QUAD_EXP, 4)]
	public void TheTimerEndsTheRunSavesTheScoresAndCreditsTheProfileOnce(IAPKeys.ProductKeys? generator, int multiplier)
	{
		int exp = 0;
		SkatingEngine skater = StartRun(() =>
		{
			if (generator.HasValue) Buy(generator.Value);
			exp = Profile.ExpPoint;
		});
		Land("trick3U", "trick3D", "trick3L", "trick3R");
		int total = Score.gTotalScore;

		skater.gTime = 12;
		Engine.Run(90);
		Assert.Equal("ingame_timer_runningout_beep", Run.Find("Sk_MISC").GetComponent<AudioSource>().clip.name);
		Assert.Equal(new Color(1, 0, 0, 1), Score.color_timer);
		Engine.Run(300);
		Assert.Equal(0, skater.gTime);
		Assert.Equal(GameState.ENDING, CONST.GAME_STATE);
		Run.NoErrors();
		Run.UntilScene(CONST.UPGRADE_LITE);

		Assert.Equal(total, SkatingScore.CAREER_TOTAL);
		Assert.Equal(total, ((RecordTemplate)SkatingScore.GetLocalScore(0)[0]).score);
		Assert.Equal("ended", PlayerPrefs.GetString(CONST.KEY_GAME_STATE));
		Assert.Equal(total, Profile.CareerPTS);
		Assert.Equal(exp + Mathf.RoundToInt(total * PLAYER_CONST.EXP_GAIN_PER / 100f) * multiplier, Profile.ExpPoint);
		Engine.Run(200);
		Assert.Equal(total, Profile.CareerPTS);
	}

	[Fact]
	public void AFreeSkateRunHasNoTimerAndItsEndGoesToTheResults()
	{
		int exp = 0;
		SkatingEngine skater = StartRun(() =>
		{
			Buy(IAPKeys.ProductKeys.BUNDLE_UPGRADE);
			Run.Tap("FREE_SKATE");
			exp = Profile.ExpPoint;
		});
		Assert.Equal("00:00", Run.Text("UI_timer"));
		int total = Land("trick3U", "trick3D", "trick3L", "trick3R");
		Engine.Run(150);
		Assert.Equal(CONST.GAME_TIME, skater.gTime);

		skater.SendMessage("exit_game");	// as the pause menu's quit does in Free Skate
		Run.UntilScene(CONST.SESSION_RESULT);
		Assert.Equal(total, Profile.CareerPTS);
		Assert.Equal(exp + Mathf.RoundToInt(total * PLAYER_CONST.FREE_EXP_GAIN_PER / 100f), Profile.ExpPoint);
	}
}
