// The scene table: one entry for each scene the game loads, in build order (the intro first).
// Each entry builds the objects that scene holds, with the scripts on them and the inspector
// values they read, as Unity loads a scene. Nothing in an entry is for looks.
using System;
using UnityEngine;

public static class Scenes
{
	public const string INTRO = "RR_INTRO";

	public static void Register()
	{
		if (Engine.Scenes.Count > 0) return;

		// the intro holds the objects that live for the whole run; PlayerProfileManager keeps
		// its object (and so PluginController beside it) alive across scenes
		Engine.AddScene(INTRO, () =>
		{
			var globals = new GameObject(SyviTia.RR_GLOBAL_OBJECTS_NAME);
			globals.AddComponent<PlayerProfileManager>();
			globals.AddComponent<PluginController>();
			new GameObject("NetController").AddComponent<NetController>();
			DorbeBex.DorbeBexs.GetInstance();
			UISoundController.GetInstance();
			Screen("RRIntroController", typeof(RRIntroController));
		});
		Engine.AddScene(CONST.INTRO_LOADING, () =>
		{
			Screen("DummyLoader", typeof(DummyLoader));
			Screen("LoadingScreenHandler", typeof(LoadingScreenHandler));
		});
		Engine.AddScene(CONST.MAIN_MENU, () => Screen("MainMenuHandler", typeof(MainMenuHandler)));
		Engine.AddScene(CONST.OPTION_MENU, () => Screen("OptionMenuHandler", typeof(OptionMenuHandler)));
		Engine.AddScene(CONST.SKATE_SHOP, () => Screen("SkateShopHandler", typeof(SkateShopHandler)));
		Engine.AddScene(CONST.CHARA_MOD, () => Screen("CharacterRoomHandler", typeof(CharacterRoomHandler)));
		Engine.AddScene(CONST.SKATE_MOD, () =>
		{
			Screen("SkateboardRoomHandler", typeof(SkateboardRoomHandler));
			Screen("SkatingVoiceOverHandler", typeof(AudioSource), typeof(SkatingVoiceOverHandler));
		});
		Engine.AddScene(CONST.LEVEL_SELECTION, () =>
		{
			Screen("TrackSelectionHandler", typeof(TrackSelectionHandler));
			Screen("SkatingVoiceOverHandler", typeof(AudioSource), typeof(SkatingVoiceOverHandler));
		});
		Engine.AddScene(CONST.CONGRATS, () => Screen("CongratsHandler", typeof(CongratsHandler)));
		Engine.AddScene(CONST.UPGRADE_LITE, () => Screen("UpgradeHandler", typeof(UpgradeHandler)));
		// the results screen: the leaderboard (its Continue resets the run's record)
		Engine.AddScene(CONST.SESSION_RESULT, () => Screen("LeaderBoardHandler", typeof(LeaderBoardHandler)));
		// classes that are not in the code: empty scenes
		Engine.AddScene(CONST.MULTI_PLAYER, () => {});
		Engine.AddScene("MainTestScene", () => {});
		foreach (Type t in new[] { typeof(TestManagerDolby), typeof(TestManagerGameNetwork), typeof(TestManagerLocalNotification),
			typeof(TestManagerMail), typeof(TestManagerPushNotification), typeof(TestManagerTwitter) })
		{
			Type screen = t;
			Engine.AddScene(screen.Name, () => Screen(screen.Name, screen));
		}
	}

	static GameObject Screen(string name, params Type[] components)
	{
		var go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
}
