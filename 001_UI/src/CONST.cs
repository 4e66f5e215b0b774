using System.Collections.Generic;
using UnityEngine;

public static class CONST
{
	#region Scenes
	public const string INTRO_LOADING		= "INTRO_LOADING";
	public const string MAIN_MENU			= "MAIN_MENU";
	public const string OPTION_MENU		= "OPTION_MENU";
	public const string SKATE_SHOP		= "SKATE_SHOP";
	public const string CHARA_MOD			= "CHARA_MOD";
	public const string SKATE_MOD			= "SKATE_MOD";
	public const string LEVEL_SELECTION	= "LEVEL_SELECTION";
	public const string MULTI_PLAYER		= "MULTI_PLAYER";
	public const string LEVEL_1			= "LEVEL_1";
	public const string LEVEL_2			= "LEVEL_2";
	public const string LEVEL_3			= "LEVEL_3";
	public const string LEVEL_4			= "LEVEL_4";
	public const string LEVEL_5			= "LEVEL_5";
	public const string LEVEL_6			= "LEVEL_6";
	public const string CONGRATS			= "CONGRATS";
	public const string UPGRADE_LITE		= "UPGRADE_LITE";
	public const string SESSION_RESULT	= "SESSION_RESULT";

	public const int TOTAL_LEVEL = 6;
	#endregion

	#region PlayerPrefs keys
	public const string KEY_APP_RUN_COUNT			= "KEY_APP_RUN_COUNT";
	public const string KEY_CURRENT_SCENE			= "KEY_CURRENT_SCENE";
	public const string KEY_PREV_SCENE				= "KEY_PREV_SCENE";
	public const string KEY_LOADING_INDEX			= "KEY_LOADING_INDEX";
	public const string KEY_GAME_STATE				= "KEY_GAME_STATE";
	public const string KEY_PLAYER_PROFILE			= "KEY_PLAYER_PROFILE";
	public const string KEY_PLAYER_CURRENT_PROFILE	= "KEY_PLAYER_CURRENT_PROFILE";
	public const string KEY_PLAYER_EXP				= "KEY_PLAYER_EXP";
	public const string KEY_PLAYER_CAREER_PTS		= "KEY_PLAYER_CAREER_PTS";
	public const string KEY_PLAYER_LEVEL			= "KEY_PLAYER_LEVEL";
	public const string KEY_PLAYER_CHARACTER		= "KEY_PLAYER_CHARACTER";
	public const string KEY_PLAYER_BOARD			= "KEY_PLAYER_BOARD";
	public const string KEY_PLAYER_TRUCK			= "KEY_PLAYER_TRUCK";
	public const string KEY_PLAYER_WHEEL			= "KEY_PLAYER_WHEEL";
	public const string KEY_PLAYER_STANCE			= "KEY_PLAYER_STANCE";
	public const string KEY_PLAYER_OUTFIT			= "KEY_PLAYER_OUTFIT";
	public const string KEY_PLAYER_SHOE				= "KEY_PLAYER_SHOE";
	public const string KEY_PLAYER_SPEED			= "KEY_PLAYER_SPEED";
	public const string KEY_PLAYER_OLLIE			= "KEY_PLAYER_OLLIE";
	public const string KEY_PLAYER_BALANCE			= "KEY_PLAYER_BALANCE";
	public const string KEY_PLAYER_SPIN				= "KEY_PLAYER_SPIN";
	public const string KEY_PLAYER_ACHIEVEMENT		= "KEY_PLAYER_ACHIEVEMENT";
	public const string KEY_PLAYER_PICKUP			= "KEY_PLAYER_PICKUP";
	public const string KEY_PLAYER_CONGRATS			= "KEY_PLAYER_CONGRATS";
	public const string KEY_PLAYER_TUTORIAL			= "KEY_PLAYER_TUTORIAL";
	public const string KEY_PLAYER_REWARD_POPUP		= "KEY_PLAYER_REWARD_POPUP";
	public const string KEY_PLAYER_DOUBLE_EXP		= "KEY_PLAYER_DOUBLE_EXP";
	public const string KEY_PLAYER_QUAD_EXP			= "KEY_PLAYER_QUAD_EXP";
	public const string KEY_LOCAL_SCORE_COUNTER		= "KEY_LOCAL_SCORE_COUNTER";
	public const string KEY_UNLIMITED_PTS			= "KEY_UNLIMITED_PTS";
	public const string KEY_INTERNET_PERMISSION		= "KEY_INTERNET_PERMISSION";

	public const string KEY_MUSIC_LEVEL				= "KEY_MUSIC_LEVEL";
	public const string KEY_SOUND_LEVEL				= "KEY_SOUND_LEVEL";
	public const string KEY_COMMENTARY				= "KEY_COMMENTARY";
	public const string KEY_QUALITY_LEVEL			= "KEY_QUALITY_LEVEL";
	public const string KEY_AUTO_SUBMIT				= "KEY_AUTO_SUBMIT";
	public const string KEY_LB_DEFAULT				= "KEY_LB_DEFAULT";

	public const string KEY_UI_LAYOUT				= "KEY_UI_LAYOUT";
	public const string KEY_UI_OPACITY				= "KEY_UI_OPACITY";
	public const string KEY_UI_PLAYING_HAND			= "KEY_UI_PLAYING_HAND";
	public const string KEY_STICK_LOCK				= "KEY_STICK_LOCK";
	public const string KEY_STEERING_MODE			= "KEY_STEERING_MODE";
	public const string KEY_TRUCKS_TYPE				= "KEY_TRUCKS_TYPE";
	public const string KEY_STICK_BASE_OFFSET		= "KEY_STICK_BASE_OFFSET";
	public const string KEY_STICK_OFFSET			= "KEY_STICK_OFFSET";
	public const string KEY_GRAB_BUTTON				= "KEY_GRAB_BUTTON";
	public const string KEY_GRIND_BUTTON			= "KEY_GRIND_BUTTON";
	public const string KEY_KICK_BUTTON				= "KEY_KICK_BUTTON";
	public const string KEY_OLLIE_BUTTON			= "KEY_OLLIE_BUTTON";

	public const string KEY_ADVANCE_SHADOW			= "KEY_ADVANCE_SHADOW";
	public const string KEY_BLOOD_EFFECT			= "KEY_BLOOD_EFFECT";
	public const string KEY_SPARK_EFFECT			= "KEY_SPARK_EFFECT";

	public const string KEY_TWITTER_NAME			= "KEY_TWITTER_NAME";
	public const string KEY_TWITTER_PWD				= "KEY_TWITTER_PWD";
	public const string KEY_REMEMBER_TWITTER_INFO	= "KEY_REMEMBER_TWITTER_INFO";

	// value written to KEY_UNLIMITED_PTS when the unlimited EXP pack is bought (readers test > 0)
	public const int UNLIMITED_PTS_KEY = 1;
	#endregion

	#region Game globals (set at run time)
	// This build is the Lite app: every plugin definition hands out its Lite keys
	// (IAPDefinition.ProductKey, UnityCrashPUID_Lite ...). Buying the upgrade makes it Paid (PluginController).
	public static AppType APP_TYPE			= AppType.Lite;
	public static AppType AppTypeLite		= AppType.Lite;

	public static GameMode GAME_MODE		= GameMode.Career;
	public static GameState GAME_STATE		= GameState.STARTING;
	public static PlayingHand PLAYING_HAND	= PlayingHand.Right;
	public static SteeringSystem STERRING_TYPE = SteeringSystem.TOUCH_PAD;
	public static SpecialTrickType TRICK_TYPE = SpecialTrickType.DoubleArea;
	public static UIType GAME_UI			= UIType.UIIphone;

	public static int APP_RUN_COUNT			= 0;
	// 1 wipes the settings at every start (UnlockController / PlayerProfileManager)
	public const int FRESH_INSTALL			= 0;
	public static bool CROSS_PROMO			= true;

	// fast character shaders, no lightmap projection (set by OptimizeBasedOnDevice)
	public static bool PLAYER_DIFF_FAST		= false;

	// Play Games achievement ids, filled by PluginController
	public static List<string> achievementMetadata;

	// leaderboard ids: LEVEL_1..LEVEL_6, best combo, career total (LeaderBoardHandler MAX_STAGE = 8)
	public static string[] lbIdIndex = new string[]
	{
		"LB_LEVEL_1",
		"LB_LEVEL_2",
		"LB_LEVEL_3",
		"LB_LEVEL_4",
		"LB_LEVEL_5",
		"LB_LEVEL_6",
		"LB_BEST_COMBO",
		"LB_CAREER_TOTAL"
	};

	// EXP given for the 1st, 2nd ... day of the daily reward; the last value repeats
	public static long[] DAILY_REWARDS = new long[] { 25, 50, 75, 100, 125, 150, 200 };
	#endregion

	#region App texts and links
	public const int SHOW_POP_UP_AFTER		= 5;
	public const string REVIEW_TITLE		= "Enjoying the game?";
	public const string REVIEW_MSG			= "If you like the game, please take a moment to rate it. Thanks for your support!";
	public const string RRTermsURL			= "http://links.example/sp1/terms";
	public const string RRPanelURL			= "http://links.example/sp1/partners/rr";

	public const int MAX_PLAYER_NAME_LENGTH	= 12;
	public const float IAP_TIME_OUT			= 30.0f;
	public const float TIME_OUT				= 30.0f;
	#endregion

	#region UI
	public const string UI_PREFAB_BASE_PATH	= "Prefabs/UI/";

	// the menus are laid out for a 827 x 480 screen
	private const float UI_DESIGN_WIDTH		= 827.0f;
	private const float UI_DESIGN_HEIGHT	= 480.0f;
	// screens narrower than this (4:3) use the iPad layouts
	private const float PHONE_MIN_ASPECT	= 1.5f;
	private const int RETINA_MIN_HEIGHT		= 1536;

	public static float WIDTH_RATIO			= 1.0f;
	public static float HEIGHT_RATIO		= 1.0f;
	public static float DELTA_RATIO			= 1.0f;

	public const float LONG_SWIPE_DX		= 15.0f;

	// SkatingGUIHandler.MODE
	public const bool NORMAL_MODE			= false;
	public const bool EDIT_MODE				= true;
	#endregion

	#region Controls
	public const float IPHONE_STICK_RADIUS	= 50.0f;
	public const float MAGNITUDE_FACTOR		= 80.0f;
	public const float KICK_HOLD_TIME		= 0.2f;
	public const float OLLIE_HOLD_TIME		= 0.2f;
	public const float DEVICE_INPUT_SMOOTHING = 5.0f;

	// STEERING_VALUE = 5 / (1 + truck level) * STEERING_FACTOR: 1.0 with the default trucks
	public const float STEERING_FACTOR		= 0.6f;
	public static float STEERING_VALUE		= 5.0f / (1 + (int)TruckLevel.EIGHT_PACK) * STEERING_FACTOR;

	// moves the stick from the left to the right side of the screen (left-handed layout)
	public static Vector3 LEFT_HAND_POSITION_OFFSET = new Vector3(620.0f, 0.0f, 0.0f);
	#endregion

	#region Skating engine
	public const int GAME_TIME				= 120;
	public const int MM_GAME_TIME			= 120;
	public const float MM_SYNC_RATE			= 0.0667f;

	public const float MAX_PUSH_ANGLE		= 30.0f;
	public const float MIN_PUSH_SPEED		= 0.01f;
	public const float MAX_PUSH_SPEED		= 0.03f;
	public const float BREAK_FACTOR			= 0.02f;
	public const float MIN_SPEDD_BREAK_FX	= 0.3f;
	public const float S_RATIO_NORM			= 0.001f;
	public const float S_RATIO_BAIL			= 0.02f;
	public const float BURST_SPEED_PER		= 50.0f;
	public const float BURST_MULTI_FACTOR	= 1.5f;
	public const float MIN_ROT_SMOOTHING	= 0.1f;
	public const float MAX_ROT_SMOOTHING	= 1.0f;

	public const float MIN_KICK_POP			= 4.5f;
	public const float GRAVITY				= 0.5f;

	public const float MIN_SPIN_RATE		= 8.0f;
	public const float MAX_SPIN_RATE		= 10.0f;
	public const float VERT_SPIN_RATE		= 12.0f;
	public const float SPIN_DELAY			= 6.0f;

	public const float MIN_BAILLING_ANGLE	= 30.0f;
	public const float BAILLING_ANGLE		= 45.0f;
	public const float SWITCH_JUMP_ANGLE	= 30.0f;

	public const float VERT_LOCK_TIME		= 0.5f;
	public const float VERT_INPUT_LOCK		= 0.5f;
	public const float BOUNCE_INPUT_LOCK	= 0.5f;

	public const float MOVING_FRONT_RAY		= 1.5f;
	public const float MOVING_LEFT_RAY		= 1.0f;
	public const float MOVING_RIGHT_RAY		= 1.0f;
	public const float BUMP_ANGLE			= 60.0f;
	public const float BUMP_SPEED_FACTOR	= 2.0f;
	public const float BUMP_TIME_THRESHOLD	= 1.0f;
	public const int BUMP_RESET_COUNT		= 3;
	public const float BUMP_RESET_SPEED		= 0.3f;
	public const float SPEED_AFTER_BUMP		= 0.2f;

	public const float CAM_SPEED_FX_DIST	= 1.5f;
	public const float CAM_SPEED_FX_TIME	= 0.5f;

	public const float SHADOW_STRETCH_X_FACTOR	= 1.5f;
	public const float SHADOW_STRETCH_Z_FACTOR	= 1.5f;
	public const float SHADOW_STRETCH_X_OFFSET	= 0.5f;
	public const float SHADOW_STRETCH_Z_OFFSET	= 0.5f;

	public const float INTRO_CAM_TIME		= 3.0f;
	public const float INTRO_CAM_SPEED		= 10.0f;
	public const float INTRO_CAM_FOV		= 60.0f;

	public static Vector2 CHAR_LM_PROJ		= Vector2.one;
	public static float CHAR_LM_UPDATE		= 30.0f;
	#endregion

	#region Scoring
	public const int REPEAT_POOL_SIZE		= 5;
	public const float SCORING_SPEED_MIN	= 0.0f;
	public const float SCORING_SPEED_MAX	= 1.0f;
	public const float SPEED_SCORE_MIN		= 1.0f;
	public const float SPEED_SCORE_MAX		= 2.0f;
	public const int MEGA_COMBO_BASE_MULTI	= 4;
	public const int MONSTER_COMBO_BASE_MULTI = 6;
	public const int MIN_AWESOME_SCORE		= 150;
	public const int MIN_SICK_SCORE			= 300;
	public const float MIN_BALANCE_SPEED	= 0.02f;
	public const float MAX_BALANCE_SPEED	= 0.1f;
	#endregion

	#region Voice overs
	public const int BAIL_FX_COUNT			= 2;
	public const int TRICK_FX_COUNT			= 3;
	public const int INACTIVE_FX_COUNT		= 2;
	public const int SKATE_BOARD_VO_COUNT	= 3;
	public const float VO_VOL_FACTOR		= 1.0f;
	#endregion

	#region Texture folders (PLAYER_CONST.TEXTURE_PATH + folder + "/outfits/" ...)
	// in game
	public const string CHARACTER_BODY		= "256";
	public const string CHARACTER_SHOE		= "128";
	public const string SKATE_BOARD			= "128";
	public const string TRUCKS_BOARD		= "64";
	public const string WHEELS_BOARD		= "64";
	// locker room
	public const string LOCKER_CHARACTER_BODY	= "512";
	public const string LOCKER_CHARACTER_SHOE	= "256";
	public const string LOCKER_SKATE_BOARD		= "256";
	public const string LOCKER_TRUCKS_BOARD		= "128";
	public const string LOCKER_WHEELS_BOARD		= "128";

	private const string CHAR_LM_PATH		= "Textures/Lightmaps/CHAR_LM_LEVEL_";
	#endregion

	#region Store
	// the item names of the 12 store products (the same keys as the skate shop's confirmation texts)
	private static readonly Dictionary<IAPKeys.ProductKeys, string> BUNDLE_NAME_KEYS = new Dictionary<IAPKeys.ProductKeys, string>()
	{
		{ IAPKeys.ProductKeys.BUNDLE_200_EXP,			"in_app_popop_poseur_bundle" },
		{ IAPKeys.ProductKeys.BUNDLE_500_EXP,			"in_app_popop_amateur_bundle" },
		{ IAPKeys.ProductKeys.BUNDLE_800_EXP,			"in_app_popop_novice_bundle" },
		{ IAPKeys.ProductKeys.BUNDLE_1150_EXP,			"in_app_popop_pro_bundle" },
		{ IAPKeys.ProductKeys.BUNDLE_LEVEL_5,			"in_app_popop_skatepark_items" },
		{ IAPKeys.ProductKeys.BUNDLE_LEVEL_6,			"in_app_popop_oceanside_items" },
		{ IAPKeys.ProductKeys.BUNDLE_BUY_UNLIMITED,		"in_app_popop_unlimitedexp_items" },
		{ IAPKeys.ProductKeys.BUNDLE_UNLOCK_LEVELS,		"in_app_popop_Unlockall_items" },
		{ IAPKeys.ProductKeys.BUNDLE_UPGRADE,			"in_app_popop_upgrade_item" },
		{ IAPKeys.ProductKeys.BUNDLE_DOUBLE_EXP,		"in_app_popop_doubleexp_items" },
		{ IAPKeys.ProductKeys.BUNDLE_QUAD_EXP,			"in_app_popop_quadexp_items" },
		{ IAPKeys.ProductKeys.BUNDLE_UNLOCK_SKATERS,	"in_app_popop_unlockriders_items" }
	};
	#endregion

	static CONST()
	{
		RefreshScreenRatio();
	}

	#region Methods
	// Called once at start by RRIntroController
	public static void InitGlobal()
	{
		RefreshScreenRatio();

		// core object with the input
		SyviTia.Instance.Create();

		// the 8 skaters
		CharacterProfile.GenerateProfile();

		// a start goes through the loading scene to the main menu, not to the scene the last run left
		PlayerPrefs.DeleteKey(KEY_CURRENT_SCENE);
	}

	// Lighter effects and character shaders on small (low end) screens
	public static void OptimizeBasedOnDevice()
	{
		bool lowEndDevice = Mathf.Min(Screen.width, Screen.height) < (int)UI_DESIGN_HEIGHT;
		int effects = lowEndDevice ? 0 : 1;

		PLAYER_DIFF_FAST = lowEndDevice;
		CHAR_LM_UPDATE = lowEndDevice ? 15.0f : 30.0f;

		PlayerPrefs.SetInt(KEY_ADVANCE_SHADOW, effects);
		PlayerPrefs.SetInt(KEY_BLOOD_EFFECT, effects);
		PlayerPrefs.SetInt(KEY_SPARK_EFFECT, effects);
	}

	public static void RefreshScreenRatio()
	{
		WIDTH_RATIO = Screen.width / UI_DESIGN_WIDTH;
		HEIGHT_RATIO = Screen.height / UI_DESIGN_HEIGHT;
		DELTA_RATIO = WIDTH_RATIO / HEIGHT_RATIO;

		float aspect = (float)Screen.width / (float)Screen.height;
		if (aspect >= PHONE_MIN_ASPECT)
		{
			GAME_UI = UIType.UIIphone;
		}
		else if (Screen.height >= RETINA_MIN_HEIGHT)
		{
			GAME_UI = UIType.UIIpadRetina;
		}
		else
		{
			GAME_UI = UIType.UIIpad;
		}
	}

	// The folder and suffix of the views made for this screen
	public static string GetResolutionText()
	{
		if (GAME_UI == UIType.UIIpad || GAME_UI == UIType.UIIpadRetina)
		{
			return "1024";
		}
		return "827";
	}

	public static string PrefabLanguageSuffix
	{
		get
		{
			LanguageCode language = Language.CurrentLanguage();
			if (language == LanguageCode.ENGLISH)
			{
				return string.Empty;
			}
			return "_" + language.ToString();
		}
	}

	// No touch pad on a TV or when a game pad / key pad is in use
	public static InputMode GetInputMode()
	{
		if (RREtcetera.IsGoogleTV() || RREtcetera.IsAmazonTV() || RRInput.AnyActiveController())
		{
			return InputMode.ACCELEROMETER;
		}
		return InputMode.TOUCH_MODE;
	}

	public static string GetCharLMPath(int levelIndex)
	{
		return CHAR_LM_PATH + (levelIndex + 1);
	}

	public static GameObject ShowTutorial()
	{
		GameObject view = LoadUIView("TUTORIAL_");
		if (view.GetComponent<TutorialHandler>() == null)
		{
			view.AddComponent<TutorialHandler>();
		}
		return view;
	}

	public static GameObject ShowTrickList()
	{
		GameObject view = LoadUIView("TRICK_LIST_");
		if (view.GetComponent<TrickListHandler>() == null)
		{
			view.AddComponent<TrickListHandler>();
		}
		return view;
	}

	private static GameObject LoadUIView(string prefabName)
	{
		string res = GetResolutionText();
		return GameObject.Instantiate(Resources.Load(UI_PREFAB_BASE_PATH + res + "/" + prefabName + res + PrefabLanguageSuffix)) as GameObject;
	}

	// The store product id of the Lite to Paid upgrade
	public static string GetLiteToPaidId
	{
		get
		{
			return DorbeBex.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_UPGRADE).ProductKey;
		}
	}

	// The text of the popup shown once a store product is bought
	public static string GetBundelPopUpText(string productId)
	{
		string bundleName = productId;
		foreach (KeyValuePair<IAPKeys.ProductKeys, string> bundle in BUNDLE_NAME_KEYS)
		{
			if (productId == DorbeBex.PluginDatabase.Instance.GetProductDefinition(bundle.Key).ProductKey)
			{
				bundleName = Language.Get(bundle.Value);
				break;
			}
		}
		return string.Format(EN_LANG.PURCHASE_DONE, bundleName);
	}
	#endregion
}
