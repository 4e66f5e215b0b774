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
		foreach (string level in new[] { CONST.LEVEL_1, CONST.LEVEL_2, CONST.LEVEL_3, CONST.LEVEL_4, CONST.LEVEL_5, CONST.LEVEL_6 })
			Engine.AddScene(level, GameScene);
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

	// A skating location: the game's scripts and the named objects SkatingEngine, SkatingRailHandler
	// and ShaderLightMapData look up; the character comes from the profile at run time.
	static void GameScene()
	{
		Screen("GameController", typeof(GameController));
		var mainCamera = Screen("MainCamera", typeof(Camera));
		mainCamera.tag = "MainCamera";
		var intro = Screen("GameIntroHandler", typeof(GameIntroHandler)).GetComponent<GameIntroHandler>();
		intro.introGOList = new GameObject[4];
		for (int i = 0; i < 4; i++) intro.introGOList[i] = Screen("IntroCamera" + (i + 1), typeof(Camera));
		intro.mainCamera = mainCamera.GetComponent<Camera>();
		Screen("SkatingGUIHandler", typeof(SkatingGUIHandler));
		Screen("SkatingScoreHandler", typeof(SkatingScoreHandler));
		Screen("SkatingVoiceOverHandler", typeof(AudioSource), typeof(SkatingVoiceOverHandler));

		Place(Parent("Char_Lmap_controller", "Loc_LMw_Start", "Loc_LMw_End").transform.GetChild(1), 100f, 0f, 100f);
		Place(Screen("stopfallbox_box").transform, 0f, -20f, 0f);
		// the skater's rig: the terrain mapper looks down from above, the collision boxes around the board
		Transform rig = Parent("proxy_main", "proxy_terrainmapper", "proxy_campos_end", "proxy_colbox_f", "proxy_colbox_b", "proxy_colbox_l", "proxy_colbox_r").transform;
		rig.GetChild(0).localPosition = new Vector3(0f, 2f, 0f);
		rig.GetChild(0).localEulerAngles = new Vector3(90f, 0f, 0f);
		float[,] rigAt = { { 0f, 3f, -6f }, { 0f, 0.5f, 1f }, { 0f, 0.5f, -1f }, { -0.5f, 0.5f, 0f }, { 0.5f, 0.5f, 0f } };
		for (int i = 1; i < rig.childCount; i++) rig.GetChild(i).localPosition = new Vector3(rigAt[i - 1, 0], rigAt[i - 1, 1], rigAt[i - 1, 2]);
		Parent("proxy_cambox_root", "proxy_cambox_tail", "proxy_campos_1", "proxy_campos_2", "proxy_campos_3").transform.GetChild(0).localPosition = new Vector3(0f, 3f, -6f);
		foreach (string proxy in new[] { "proxy_surface_rot", "proxy_surface_rotation", "proxy_switch_pointer", "proxy_balance", "proxy_r360", "proxy_node_follow" })
			Screen(proxy);
		Place(Screen("startPosition01").transform, 0f, 5f, 0f);

		// the skater starts at the origin facing +z: the ground, a ramp ahead on the left, a rail beside the way,
		// two restart points, the pickups on the way, a secret area aside, two special-trick areas on the way
		// (LEVEL_1 asks for a trick in both)
		Transform collision = Parent("collision", "ground_mesh", "ramps_1").transform;
		Box(collision.GetChild(0), 0f, -0.5f, 0f, 400f, 1f, 400f);
		Box(collision.GetChild(1), -15f, 0f, 60f, 10f, 1f, 12f).eulerAngles = new Vector3(-15f, 0f, 0f);
		Transform rail = Parent("raildata", "node_1", "node_2", "node_3", "node_4", "node_5", "node_6", "node_7", "node_8").transform;
		for (int i = 0; i < rail.childCount; i++) Place(rail.GetChild(i), 3f, 0.5f, 10f + i * 12f);
		Transform restart = Parent("restart", "restart_1", "restart_2").transform;
		Place(restart.GetChild(1), 0f, 0f, 90f);
		Transform environment = Parent("environment", "pickup_1", "pickup_2", "pickup_3", "pickup_4", "secret_1", "special_trick_1", "special_trick_2").transform;
		float[,] areas = { { 0f, 80f, 8f }, { 0f, 100f, 8f }, { -20f, 40f, 2f }, { 20f, 40f, 2f }, { -40f, 0f, 20f }, { 0f, 45f, 10f }, { 0f, 120f, 10f } };
		for (int i = 0; i < environment.childCount; i++)
		{
			environment.GetChild(i).gameObject.AddComponent<Renderer>();
			Box(environment.GetChild(i), areas[i, 0], 1f, areas[i, 1], areas[i, 2], 4f, areas[i, 2]);
		}
	}

	static Transform Box(Transform t, float x, float y, float z, float width, float height, float length)
	{
		Place(t, x, y, z);
		t.localScale = new Vector3(width, height, length);
		return t;
	}

	static GameObject Parent(string name, params string[] children)
	{
		var go = new GameObject(name);
		foreach (string child in children) new GameObject(child).transform.parent = go.transform;
		return go;
	}

	static void Place(Transform t, float x, float y, float z) { t.position = new Vector3(x, y, z); }

	static GameObject Screen(string name, params Type[] components)
	{
		var go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
}
