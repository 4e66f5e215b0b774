using System.Linq;
using DorbeBex;
using UnityEngine;
using Xunit;

// Issue "A skating run", its pause: the pause menu of a run on level 1 and the in-game control settings.
public class PauseTests
{
	// Level 1 started as the main menu's mode button and track selection's CONTINUE start it (the mode,
	// then KEY_CURRENT_SCENE through the loading scene); a touch skips the intro.
	static void StartRun(GameMode mode = GameMode.Career, bool paid = false)
	{
		Run.ToMainMenu();
		if (paid)
		{
			string upgrade = PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_UPGRADE).ProductKey;
			PluginController.INSTANCE.purchaseSuccessful(upgrade, 1, ePurchaseSuccessReason.eRestored);
		}
		CONST.GAME_MODE = mode;
		PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, CONST.LEVEL_1);
		Engine.LoadScene(CONST.INTRO_LOADING);
		Run.UntilScene(CONST.LEVEL_1);
		SkipIntro();
	}

	static void SkipIntro()
	{
		Engine.Run(5);
		Engine.Swipe(400, 470, 400, 470);
		for (int i = 0; i < 100 && CONST.GAME_STATE != GameState.PLAYING; i++) Engine.Frame();
		Assert.Equal(GameState.PLAYING, CONST.GAME_STATE);
		Engine.Run(10);
	}

	static bool Paused
	{
		get
		{
			bool menu = Run.Find("UI_INGAME_OPTION_827(Clone)") != null;
			Assert.Equal(menu, CONST.GAME_STATE == GameState.PAUSE_MENU);
			Assert.Equal(menu ? 0f : 1f, Time.timeScale);
			Assert.Equal(menu, Run.Find("AudioComponent/Sk_SFX").GetComponent<AudioSource>().mute);
			Assert.Equal(!menu, UISoundController.GetInstance().GetComponents<AudioSource>().Any(music => music.isPlaying));
			return menu;
		}
	}

	static void Drag(string name, float x, float y)
	{
		Assert.True(Engine.Drag(name, x, y));
		Engine.Run(1);
	}

	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

	static UIButton Hud(string name) { return Run.Find("RR_UI_ELEMENTS/" + name).GetComponent<UIButton>(); }

	[Fact]
	public void TheTimerTheStartKeyAndBackPauseAndResumeGoesOn()
	{
		StartRun();
		Run.Tap("UI_timer_hud");
		Assert.True(Paused);
		string timer = Run.Text("UI_timer");
		Engine.Run(60);
		Assert.Equal(timer, Run.Text("UI_timer"));
		Run.Tap("GAME_OPTION/BTN_RESUME");
		Assert.False(Paused);
		Engine.Run(60);
		Assert.NotEqual(timer, Run.Text("UI_timer"));

		// the pad: Start pauses, Cancel resumes; device Back pauses and resumes
		Run.Key(KeyCode.Menu);
		Assert.True(Paused);
		Run.Key(KeyCode.Backspace);
		Assert.False(Paused);
		Run.Key(KeyCode.Escape);
		Assert.True(Paused);
		Run.Key(KeyCode.Escape);
		Assert.False(Paused);
		Run.NoErrors();
	}

	[Fact]
	public void RestartLoadsTheLevelAgain()
	{
		StartRun();
		Run.Tap("UI_timer_hud");
		Run.Tap("BTN_RESTART");
		Assert.Equal(1f, Time.timeScale);
		Engine.Run(3);
		Assert.Equal(CONST.LEVEL_1, Engine.CurrentScene);
		SkipIntro();
		Assert.False(Paused);
		Assert.Equal("", PlayerPrefs.GetString(CONST.KEY_GAME_STATE, ""));
		Run.NoErrors();
	}

	[Fact]
	public void QuittingACareerRunRecordsNothing()
	{
		StartRun();
		Run.Tap("UI_timer_hud");
		Run.Tap("BTN_MAIN_MENU");
		Run.UntilScene(CONST.UPGRADE_LITE);	// the Lite build offers the full version first
		Assert.Equal("quited", PlayerPrefs.GetString(CONST.KEY_GAME_STATE));
		Assert.Empty(SkatingScore.GetLocalScore(0));

		StartRun(GameMode.Career, true);
		Run.Tap("UI_timer_hud");
		Run.Tap("BTN_MAIN_MENU");
		Run.UntilScene(CONST.LEVEL_SELECTION);
		Assert.Empty(SkatingScore.GetLocalScore(0));
	}

	[Fact]
	public void QuittingAFreeSkateRunRecordsItAndShowsTheResults()
	{
		StartRun(GameMode.FreeSkate, true);
		Run.Tap("UI_timer_hud");
		Run.Tap("BTN_MAIN_MENU");
		Run.UntilScene(CONST.SESSION_RESULT);
		Assert.Equal("ended", PlayerPrefs.GetString(CONST.KEY_GAME_STATE));
		Assert.Single(SkatingScore.GetLocalScore(0));
		Assert.Single(SkatingScore.GetLocalCombo());
	}

	[Fact]
	public void TheTrickListOpensOverThePauseMenu()
	{
		StartRun();
		Run.Tap("UI_timer_hud");
		bool hasView = Resources.Load(CONST.UI_PREFAB_BASE_PATH + "827/TRICK_LIST_827") != null;
		Engine.Errors.Clear();
		Run.Tap("BTN_VIEW_TRICK");
		if (!hasView)
		{
			// the view is not in this tree yet: the menu asked CONST.ShowTrickList for it
			Assert.Contains(Engine.Errors, e => e.Contains("CONST.ShowTrickList"));
			return;
		}
		TrickListHandler list = Object.FindObjectOfType<TrickListHandler>();
		Assert.Same(SkatingGUIHandler.INSTANCE.transform, list.transform.parent);
		Run.Key(KeyCode.Menu);	// no resume while the list is open
		Assert.True(Paused);
		Run.Tap("BTN_CLOSE");
		Assert.Null(Object.FindObjectOfType<TrickListHandler>());
		Run.Tap("GAME_OPTION/BTN_RESUME");
		Assert.False(Paused);
		Run.NoErrors();
	}

	[Fact]
	public void OpacityHandSteeringStickAndTrucksAreSavedAndApplied()
	{
		StartRun();
		Run.Tap("UI_timer_hud");
		Run.Tap("BTN_ADJUST_CONTROL");
		Assert.NotNull(Run.Find("ADJUST_CONTROL/OPACITY"));
		Assert.False(Run.Find("OPACITY/MED").GetComponent<UIButton>().IsHidden());	// a fresh install's MED
		Run.Tap("OPACITY/MED");
		Assert.Equal((int)OpacityLevel.HIGH, PlayerPrefs.GetInt(CONST.KEY_UI_OPACITY));
		Run.Tap("HNADED/RIGHT_BTN");
		Assert.Equal((int)PlayingHand.Left, PlayerPrefs.GetInt(CONST.KEY_UI_PLAYING_HAND));
		Assert.True(Run.Find("HNADED/RIGHT_BTN").GetComponent<UIButton>().IsHidden());
		Assert.Equal(CONST.LEFT_HAND_POSITION_OFFSET, PlayerPrefsX.GetVector3(CONST.KEY_STICK_BASE_OFFSET));

		Run.Tap("BTN_NAVIGATION");
		Run.Tap("STEERING/TOUCH_PAD");
		Run.Tap("POSITION/AUTO");
		Run.Tap("TRUCKS/EIGHT_PACK");
		Assert.Equal((int)SteeringSystem.TILT, PlayerPrefs.GetInt(CONST.KEY_STEERING_MODE));
		Assert.Equal((int)ToggleValue.ON, PlayerPrefs.GetInt(CONST.KEY_STICK_LOCK));
		Assert.Equal((int)TruckLevel.TIGHT, PlayerPrefs.GetInt(CONST.KEY_TRUCKS_TYPE));
		Assert.False(Run.Find("TRUCKS/TIGHT").GetComponent<UIButton>().IsHidden());
		Run.Tap("NAVIGATION/BTN_CONFIRM");
		Assert.NotNull(Run.Find("ADJUST_CONTROL/OPACITY"));

		// Resume on the settings goes back to the menu first, then to the run
		Run.Tap("ADJUST_CONTROL/BTN_RESUME");
		Assert.NotNull(Run.Find("GAME_OPTION/BTN_RESUME"));
		Run.Tap("GAME_OPTION/BTN_RESUME");
		Assert.False(Paused);
		Assert.Equal(0.75f, Hud("UI_hud_grab").color.a);
		Assert.Equal(-1f, Hud("UI_hud_ollie").transform.localScale.x);
		Assert.Equal(CONST.LEFT_HAND_POSITION_OFFSET, Hud("UI_analog_stick_base").offset);
		Assert.Equal(SteeringSystem.TILT, CONST.STERRING_TYPE);
		Assert.Equal(5f / 4f * CONST.STEERING_FACTOR, CONST.STEERING_VALUE);
		Run.NoErrors();
	}

	[Fact]
	public void ThePresetLayoutMovesTheButtonsAndDefaultPutsItBack()
	{
		StartRun();
		Run.Tap("UI_timer_hud");
		Run.Tap("BTN_ADJUST_CONTROL");
		Run.Tap("BTN_POSITION");
		Assert.Equal(CONST.EDIT_MODE, SkatingGUIHandler.INSTANCE.MODE);
		Assert.False(Run.Find("PRESET_LAYOUT/LAYOUT_1").GetComponent<UIButton>().IsHidden());
		Run.Tap("PRESET_LAYOUT/LAYOUT_1");
		Assert.Equal(1, PlayerPrefs.GetInt(CONST.KEY_UI_LAYOUT));
		Assert.Equal(new Vector3(-0.5f, 0f, 0f), PlayerPrefsX.GetVector3(CONST.KEY_GRAB_BUTTON));
		Assert.Equal(new Vector3(0f, 0.5f, 0f), PlayerPrefsX.GetVector3(CONST.KEY_KICK_BUTTON));
		Assert.Equal(new Vector3(0f, 0.5f, 0f), Hud("UI_hud_kick").offset);

		// a moved button goes back to the chosen layout
		Hud("UI_hud_kick").SetOffset(new Vector3(2f, 2f, 0f));
		PlayerPrefsX.SetVector3(CONST.KEY_KICK_BUTTON, new Vector3(2f, 2f, 0f));
		Run.Tap("BTN_DEFAULT");
		Assert.Equal(new Vector3(0f, 0.5f, 0f), PlayerPrefsX.GetVector3(CONST.KEY_KICK_BUTTON));
		Run.Tap("POSITION/BTN_CONFIRM");
		Assert.NotNull(Run.Find("ADJUST_CONTROL/OPACITY"));
		Run.Tap("ADJUST_CONTROL/BTN_RESUME");
		Run.Tap("GAME_OPTION/BTN_RESUME");
		Assert.False(Paused);
		Assert.Equal(CONST.NORMAL_MODE, SkatingGUIHandler.INSTANCE.MODE);
		Engine.Run(2);
		Assert.Equal(new Vector3(-0.5f, 0f, 0f), Hud("UI_hud_grab").offset);
		Run.NoErrors();
	}

	[Fact]
	public void EditModeMovesAButtonWithinItsSideOfTheScreenAndTheRunKeepsIt()
	{
		StartRun();
		Run.Tap("UI_timer_hud");
		Run.Tap("BTN_ADJUST_CONTROL");
		Run.Tap("BTN_POSITION");
		// the UI camera shows the screen's pixels around its centre (400, 240)
		Drag("UI_hud_grab", 600, 200);
		Assert.Equal(new Vector3(200f, -40f, 0f), PlayerPrefsX.GetVector3(CONST.KEY_GRAB_BUTTON));
		// the buttons keep to the right 200 of 480 parts and below 80 % of the height; the stick to the left
		Drag("UI_hud_kick", 100, 450);
		Near(new Vector3(800f * 280f / 480f - 400f, 0.8f * 480f - 240f, 0f), PlayerPrefsX.GetVector3(CONST.KEY_KICK_BUTTON));
		Drag("UI_analog_stick_base", 700, 200);
		Near(new Vector3(800f * 200f / 480f - 400f, -40f, 0f), PlayerPrefsX.GetVector3(CONST.KEY_STICK_OFFSET));

		Run.Tap("POSITION/BTN_CONFIRM");
		Run.Tap("ADJUST_CONTROL/BTN_RESUME");
		Run.Tap("GAME_OPTION/BTN_RESUME");
		Engine.Run(2);
		Assert.Equal(new Vector3(200f, -40f, 0f), Hud("UI_hud_grab").offset);
		Assert.Equal(PlayerPrefsX.GetVector3(CONST.KEY_STICK_BASE_OFFSET), Hud("UI_analog_stick_base").offset);
		Run.NoErrors();
	}

	[Fact]
	public void ControlsCannotBeAdjustedWithAPadInUse()
	{
		StartRun();
		Run.Key(KeyCode.Menu);
		Run.Tap("BTN_ADJUST_CONTROL");
		Assert.Null(Run.Find("ADJUST_CONTROL"));
		Assert.NotNull(Run.Find("GAME_OPTION/BTN_RESUME"));
		// Ok on the highlighted item: the pad moves through the menu
		Run.Key(KeyCode.DownArrow);
		Run.Key(KeyCode.DownArrow);
		Run.Key(KeyCode.DownArrow);
		Run.Key(KeyCode.DownArrow);
		Run.Key(KeyCode.Return);
		Assert.Equal(CONST.LEVEL_1, Engine.CurrentScene);
		Assert.False(Paused);
		Run.NoErrors();
	}
}
