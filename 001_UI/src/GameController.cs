/*
 * Sets up a level scene. Awake registers a single instance, stops the menu music and reads the
 * current profile's level index. Start builds the skater from that profile, attaches sound,
 * achievement, rail, engine and optional lightmap components, picks a game track and sets the
 * state to STARTING. StartGame is then called from outside to hand control to the engine and GUI.
 * PauseGame and ResumeGame switch the global state and scale time through AdjustTimeScale.
 */
using System;
using UnityEngine;
			
public class GameController : MonoBehaviour
{

	public LayerMask layer;
	public CharacterProfile mmProfile;

	PlayerProfile profile;
	int levelIndex;
	/// <summary>
	/// Physics step at time scale 1; Start replaces it with the project's value so AdjustTimeScale
	/// can scale from it.
	/// </summary>
	float gameFixedDelta = 0.02f;
	GameObject gameMusicGO;

	string trackName = string.Empty;
	string[] musicTrack = new string[]{
		"1-whenitwontsaveyou",
		"2-abovethecrawl",
		"3-betterlife"
	};

	public SkatingEngine engine;

	public static GameController INSTANCE = null;

	void Awake() {
		gameObject.name = GetType().ToString();
		if (GameController.INSTANCE == null) {
			GameController.INSTANCE = this;
		} else {
			// Destroy does not end this method, so a duplicate still stops the UI music and reads
			// the profile below.
			Destroy(gameObject); 
		}

		// Stop UI Music
		UISoundController.GetInstance().StopUIMusic(true);

		// Get the player profile
		profile = PlayerProfileManager.GetCurrentProfile();
		// Read here so Start can build the level's character lightmap path from it.
		levelIndex = profile.LevelIndex;
	}

	void Start ()
	{
		gameFixedDelta = Time.fixedDeltaTime;

		// LIGHTMAPP DATA FOR THE MAP
		GameObject lightmapController = GameObject.Find("Char_Lmap_controller");
		// The lightmap data goes on the scene object named Char_Lmap_controller, and the per-mesh
		// projections added below listen for that same name.
		ShaderLightMapData lightMapData = lightmapController.AddComponent<ShaderLightMapData>();
		lightMapData.locatorStartName = "Loc_LMw_Start"; 
		lightMapData.locatorEndName = "Loc_LMw_End";
		lightMapData.texturePath = CONST.GetCharLMPath(levelIndex);

		// INSTANTIATE THE CORRECT MODEL
		GameObject profileChar = profile.GetProfileCharacter(CONST.PLAYER_DIFF_FAST);

		// Add sound handler
		GameObject componentAudio = Utils.FindChildByName(profileChar, "AudioComponent");
		componentAudio.AddComponent<SkatingSoundHandler>();

		// Add achievement handler
		Transform col = Utils.FindChildByName(profileChar, "PROXY_COLLISION").transform;
		col.gameObject.AddComponent<SkatingAchievementHandler>();

		// Add rail call back handler
		profileChar.AddComponent<SkatingRailHandler>();
		
		// Add skating engine
		this.engine = profileChar.AddComponent<SkatingEngine>();
		
		// Add additional LM projections to the character meshes
		ShaderLightMapProjection lmProj = null;
		// Only when PLAYER_DIFF_FAST is false, each of the five character meshes gets an identical
		// projection setup.
		if(CONST.PLAYER_DIFF_FAST == false) {
			lmProj = Utils.FindChildByName(profileChar, "skater_mesh").AddComponent<ShaderLightMapProjection>();
		    lmProj.listenForGameObjectNamed = "Char_Lmap_controller"; 
		    lmProj.lightmapProjectionSize = CONST.CHAR_LM_PROJ; 
		    lmProj.updateFrameRate = CONST.CHAR_LM_UPDATE;

			lmProj = Utils.FindChildByName(profileChar, "board_mesh").AddComponent<ShaderLightMapProjection>();
			lmProj.listenForGameObjectNamed = "Char_Lmap_controller"; 
			lmProj.lightmapProjectionSize = CONST.CHAR_LM_PROJ; 
			lmProj.updateFrameRate = CONST.CHAR_LM_UPDATE;
			
			lmProj = Utils.FindChildByName(profileChar, "shoes_mesh").AddComponent<ShaderLightMapProjection>();
			lmProj.listenForGameObjectNamed = "Char_Lmap_controller"; 
			lmProj.lightmapProjectionSize = CONST.CHAR_LM_PROJ; 
			lmProj.updateFrameRate = CONST.CHAR_LM_UPDATE;
			
			lmProj = Utils.FindChildByName(profileChar, "trucks_mesh").AddComponent<ShaderLightMapProjection>();
			lmProj.listenForGameObjectNamed = "Char_Lmap_controller"; 
			lmProj.lightmapProjectionSize = CONST.CHAR_LM_PROJ; 
			lmProj.updateFrameRate = CONST.CHAR_LM_UPDATE;
			
			lmProj = Utils.FindChildByName(profileChar, "wheels_mesh").AddComponent<ShaderLightMapProjection>();
			lmProj.listenForGameObjectNamed = "Char_Lmap_controller"; 
			lmProj.lightmapProjectionSize = CONST.CHAR_LM_PROJ; 
			lmProj.updateFrameRate = CONST.CHAR_LM_UPDATE;

		}

		// The int overload of Random.Range excludes its maximum, so this picks index 0, 1 or 2,
		// one of the three tracks; the name is kept so ResumeGame replays the same track.
		trackName = musicTrack[UnityEngine.Random.Range(0, 3)];
		UISoundController.GetInstance().PlayGameMusic(trackName, null, false);

		// Push the game state to STARTING 
		CONST.GAME_STATE = GameState.STARTING;
	}

	/// <summary>
	/// Called once the intro ends; the banner ad is closed only when the mediation controller
	/// reports it is implemented.
	/// </summary>
	public void StartGame() {
		engine.StartGame();
		SkatingGUIHandler.INSTANCE.StartGame();

		if (DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented()) {
			DorbeBex.DorbeBexs.GetInstance().MediationController.CloseBannerAd ();
		}
	}

	public void PauseGame() {
		UISoundController.GetInstance().PauseMusic(false);
		CONST.GAME_STATE = GameState.PAUSE_MENU;
		AdjustTimeScale(0);
	}

	public void ResumeGame() {
		UISoundController.GetInstance().PlayGameMusic(trackName, null, false);
		CONST.GAME_STATE = GameState.PLAYING;
		AdjustTimeScale(1);
	}

	/// <summary>
	/// Scales the physics step with the clock: with the default 0.02, pausing gives a scale of 0
	/// and a step of 0, and resuming gives 1 and 0.02.
	/// </summary>
	public void AdjustTimeScale(float timeScale) {
		Time.timeScale = timeScale;
		Time.fixedDeltaTime = gameFixedDelta * timeScale;
	}
}
