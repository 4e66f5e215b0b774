using UnityEngine;

public class SkatingEngine : MonoBehaviour {
	
	
	/// <summary>
	/// Effect switches default to on but are overwritten in Awake from PlayerPrefs, where a stored
	/// 1, or no stored value, means enabled.
	/// </summary>
	private bool sparkEnabled = true; 
	private bool bloodEnabled = true;
	/// <summary>
	/// When true, Awake instantiates the character shadow prefab and animates and toggles its
	/// skater and board meshes; when false it uses the simpler board shadow, whose root renderer is
	/// toggled instead.
	/// </summary>
	private bool advaceShadowEnabled = true;
	
	
	/// <summary>
	/// Handler scripts are found by type in Awake, and each gets this engine through its gScript
	/// field before its Init runs.
	/// </summary>
	public SkatingSoundHandler sound_script;
	private SkatingGUIHandler ui_script; 
	private SkatingRailHandler rail_script;
	public SkatingScoreHandler score_script;
	
	/// <summary>
	/// Replaced in Awake by CONST.MM_SYNC_RATE.
	/// </summary>
	private float sending_rate = 0.0667f;
	
	/// <summary>
	/// Variant A textures are used in the normal stance and variant B (the goofy version) while
	/// isSwitched is true; switch_stance swaps them.
	/// </summary>
	private Texture outfitA, outfitB;
	private Texture boardA, boardB; 
	
	/// <summary>
	/// Shadow object instantiated by CreateShadow; its transform, g_trans, is the ground-contact
	/// proxy that map_terrain places on the surface.
	/// </summary>
	private GameObject g_proxy; 
	/// <summary>
	/// r_proxy is this GameObject and holds the rendered skater model; m_proxy is the scene object
	/// named proxy_main that the physics moves.
	/// </summary>
	private GameObject r_proxy;
	private GameObject m_proxy;
	
	/// <summary>
	/// Holds the Animation component that every clip play, speed change and crossfade in this class
	/// goes through.
	/// </summary>
	private Transform skater_mesh;
	private Transform shadow_mesh;
	
	private Camera cam;
	private GameObject cambox_root;
	private Transform cambox_tail;
	
	/// <summary>
	/// Only assigned when advanced shadows are enabled; toggle_shadow reads them only under the
	/// same flag.
	/// </summary>
	private Transform sm1, sm2; 
	
	
	//shader
	private Transform sk_obj;
	/// <summary>
	/// Per-renderer material instances whose mainTexture switch_stance swaps between the A and B
	/// textures.
	/// </summary>
	private Material sk_mat;
	private Transform board_obj;
	private Material board_mat;
	
	//references
	private Transform t_trans;
	/// <summary>
	/// Ground proxy: map_terrain places it on the surface hit point each frame, and it is copied
	/// into m_trans while landing is allowed.
	/// </summary>
	private Transform g_trans;
	/// <summary>
	/// Rendered skater: follows the position of m_trans every frame and its rotation through a
	/// slerp, except during air spins, where check_keys rotates it directly.
	/// </summary>
	private Transform r_trans;
	/// <summary>
	/// Mover: the transform the physics translates; every other proxy and the camera rig are
	/// derived from it.
	/// </summary>
	public Transform m_trans;
	
	private Transform cam_trans;
	/// <summary>
	/// Camera rig root and tail: LateUpdate eases the root toward m_trans and the tail toward one
	/// of the campos anchors, then copies the tail's pose onto the camera.
	/// </summary>
	public Transform cb_root_trans;
	private Transform cb_tail_trans;
	
	/// <summary>
	/// Camera anchors under the rig: campos_1 is the default, campos_2 is used while grinding and
	/// campos_3 on the way up a switch jump; campos_end, which sits under m_proxy, frames the round
	/// end.
	/// </summary>
	private Transform campos_1;
	private Transform campos_2;
	private Transform campos_3;
	private Transform campos_end;
	
	
	/// <summary>
	/// Collision boxes around m_proxy. bf_trans and bb_trans are the alternating spin references in
	/// count_spins, and the forward of bf_trans also measures slope tilt; the forwards of bl_trans
	/// and br_trans give the side ray directions in check_terrainHeight.
	/// </summary>
	public Transform bf_trans;
	private Transform bb_trans;
	private Transform bl_trans;
	private Transform br_trans;
	
	/// <summary>
	/// sr_trans receives obstacle hit points and normals from check_terrainHeight, while sr2_trans
	/// is the surface target that map_terrain copies into g_trans.
	/// </summary>
	private Transform sr_trans;
	private Transform sr2_trans;
	/// <summary>
	/// Pointer that check_surface and map_terrain aim downward; on the way down a switch jump,
	/// move_skater copies its rotation into m_trans.
	/// </summary>
	private Transform switch_ptr;
	public Transform balance_ptr;
	
	/// <summary>
	/// Scene node named startPosition01, which supplies the respawn position and yaw.
	/// </summary>
	private Transform start_node;
	
	private GameObject colObj;
	public Transform col_trans;
	
	/// <summary>
	/// Steering target: on grounded frames move_skater rebuilds it as a yaw of vRot degrees about
	/// the ground normal.
	/// </summary>
	private Transform rot_follow;
	
	/// <summary>
	/// Skater joints used as anchors: blood spawns at the neck joint, and spark prefabs are
	/// parented under the truck joints.
	/// </summary>
	private GameObject bloodSplatGO;
	private GameObject frontSparkGO;
	private GameObject rearSparkGO;
	private GameObject sparkGO;
	
	//!@ inputs
	public bool button_U, button_D, button_L, button_R;
	/// <summary>
	/// Button flags are public and written from outside this class; check_keys compares each one
	/// with its hold_ or *Hold partner to tell a new press or release apart from a held button.
	/// </summary>
	public bool button_1, button_2, button_3, button_4;
	/// <summary>
	/// Direction suffix chosen by check_key_combo: "U", "D", "L", "R" or empty.
	/// </summary>
	private string dirPressed;
	//!@ commands
	public string sCommand;
	
	/// <summary>
	/// Times of the latest direction presses, used to measure the gap between two taps; a gap under
	/// 0.3 seconds counts as a double tap.
	/// </summary>
	private float last_U, last_D, last_L, last_R;
	/// <summary>
	/// Set by the apply_button methods when a UI button is pressed.
	/// </summary>
	public float last_1, last_2, last_3, last_4;

	//!@ flags	
	public bool inAir;
	/// <summary>
	/// True while riding switch: the three proxies are mirrored on local x and the B textures are
	/// shown.
	/// </summary>
	private bool isSwitched;
	/// <summary>
	/// Set while left or right is held in the air; check_landing uses it to judge the landing
	/// rotation and then clears it.
	/// </summary>
	private bool isSpin;
	/// <summary>
	/// True while a timed clip has a releaseLock pending; play_animation cancels that invoke before
	/// starting a higher-priority clip.
	/// </summary>
	private bool isPlaying;
	/// <summary>
	/// Set by kick tricks, air grabs and grounded shove-its; check_landing bails when it is still
	/// true at touchdown.
	/// </summary>
	private bool isTrick;
	/// <summary>
	/// Grinding on a rail: rail_script.follow_nodes moves the skater each frame, and most ground
	/// movement code is skipped.
	/// </summary>
	public bool isGrind;
	private bool isSwitchJump;
	/// <summary>
	/// A manual or plant is in progress; it ends through release_balance_grind.
	/// </summary>
	public bool isBalance;
	private bool isPlant;
	/// <summary>
	/// When false, play_animation ignores every command, so code that must force a state sets this
	/// to true first.
	/// </summary>
	public bool isOkToInterrupt;
	private bool isMoving;
	/// <summary>
	/// Cleared on a wall bump and set again by resolve_pos once the fy timer runs out.
	/// </summary>
	private bool isOkToPass;
	/// <summary>
	/// Cleared by determine_surface_rot on steep surfaces, which stops the mover and the ground
	/// proxy from snapping to the surface point.
	/// </summary>
	private bool isOkToLand;
	private bool isOkToRotate;
	/// <summary>
	/// While false, map_terrain runs its vert and switch follow-up block; switch_transition(1)
	/// clears it and the other transitions set it.
	/// </summary>
	public bool isOkToCast;
	/// <summary>
	/// Set by a revert; it blocks steering and the automatic uphill revert until the board is level
	/// or tilted down.
	/// </summary>
	private bool isRevert;
	private bool isBoost;
	
	
	
	//!@varibles
	public float mySpeed;
	/// <summary>
	/// Held states of button_1, button_4 and button_3, used to detect release edges.
	/// </summary>
	private bool  grabHold; 
	private bool jumpHold;
	private bool kickHold;
	/// <summary>
	/// Frames, counted in 60 Hz units, that left or right has been held in the air; spinning starts
	/// when the count reaches CONST.SPIN_DELAY.
	/// </summary>
	private float  spinHoldL;
	private float spinHoldR;
	/// <summary>
	/// Counts 60 Hz frames of button_D; braking starts at 10.
	/// </summary>
	private float brakeHold;
	private bool hold_U, hold_D, hold_L, hold_R;
	public bool hold_2;
	/// <summary>
	/// Seconds between the two latest presses of each direction. Set to 1000 whenever a trick
	/// button is first pressed, so an earlier tap cannot complete a double tap.
	/// </summary>
	private float timeDiff_U, timeDiff_D, timeDiff_L, timeDiff_R;
	/// <summary>
	/// Current state name. Most branches in this class test it, and "bail" blocks input in Update.
	/// </summary>
	public string myStat;
	/// <summary>
	/// nextAnim is the clip to play; blend_animations crossfades to it once whenever it differs
	/// from the clip played last.
	/// </summary>
	private string currentAnim, nextAnim;
	/// <summary>
	/// Priority of the current state. play_animation only accepts a command with a higher level, so
	/// 0 lets anything through and the round end at 100 blocks everything.
	/// </summary>
	public int animOverride;
	/// <summary>
	/// One of "land", "air" or "both"; when the board leaves the ground, check_animation switches
	/// to the air idle only for "land" states.
	/// </summary>
	private string animClass;
	/// <summary>
	/// Crossfade time in seconds, passed to CrossFade.
	/// </summary>
	private float blendFactor;
	/// <summary>
	/// Camera follow style: 0 is normal; 1 is a slower follow after a revert or bump, which
	/// LateUpdate resets to 0 after about 1.7 seconds.
	/// </summary>
	private int cfollowType;
	private float fTimer;
	/// <summary>
	/// Upward impulse while airborne: it adds to lift and decays at 5.4 per second.
	/// </summary>
	private float pop;
	private int spinRate;
	/// <summary>
	/// Spin turns counted in the air, at most 6; the count picks the spin multiplier.
	/// </summary>
	public int spinCount;
	private string spinLock;
	/// <summary>
	/// Transform whose forward the rendered skater is compared with to count a spin; it alternates
	/// between bf_trans and bb_trans.
	/// </summary>
	private Transform spinPeg;
	private float lastAngle;
	/// <summary>
	/// Set to "grab" or "kick" by push_command; only "grab" exempts a landing from the nose-angle
	/// check.
	/// </summary>
	private string trickType;
	/// <summary>
	/// Slope direction read from the front box: "tiltDown", "tiltUp" or "levelled".
	/// </summary>
	private string tiltDir;
	/// <summary>
	/// Armed manual, either "trickBU" or "trickBD", set by an air double tap, or "none";
	/// check_landing uses it to land straight into a manual.
	/// </summary>
	private string manualTrick;
	/// <summary>
	/// Armed plant, either "trickBL" or "trickBR", set by a grounded double tap, or "none";
	/// switch_transition(3) uses it on a vert.
	/// </summary>
	private string plantTrick;
	/// <summary>
	/// Sideways push strength (fx) and its timer (fy); the side rays set them, and resolve_pos
	/// decays them and slides the mover.
	/// </summary>
	private float fx, fy;
	/// <summary>
	/// Direction of the side push: "left" moves along the mover's +x axis, "right" along its -x
	/// axis.
	/// </summary>
	private string px;
	/// <summary>
	/// Bumps that arrive within CONST.BUMP_TIME_THRESHOLD of each other; reaching
	/// CONST.BUMP_RESET_COUNT respawns the skater.
	/// </summary>
	private int bumpCount;
	private float lastBump;
	/// <summary>
	/// Analog inputs used as Mathf.Lerp factors, which clamps them to 0–1. pressureX scales spin
	/// and steering; pressureY scales push strength and camera pull-back.
	/// </summary>
	public float pressureX;
	public float pressureY;
	/// <summary>
	/// Range of the terrain mapper's forward ray: 50 near switch or vert colliders, 100 elsewhere.
	/// </summary>
	private float castLength;
	/// <summary>
	/// Selects the branch of move_skater: "normal", "vert", "switch" or "reset".
	/// </summary>
	private string surfaceType;
	/// <summary>
	/// Kind of surface hit last, "normal" or "switch"; it also picks the follow-up block in
	/// map_terrain.
	/// </summary>
	private string lastSurface;
	/// <summary>
	/// Set when a switch jump starts; while true, move_skater runs the up-then-down vert motion.
	/// </summary>
	private bool isAlignedToSwitch;
	private bool isswitchArea;
	/// <summary>
	/// "up" while climbing a vert, "down" once speed has fallen to 0.2, "none" otherwise.
	/// </summary>
	private string switchJumpDir;
	/// <summary>
	/// Angle between the mover and the switch pointer, refreshed on each switch or vert hit.
	/// </summary>
	private float switchAngle;
	/// <summary>
	/// Name of the collider map_terrain hit last; substrings such as "ramps_", "wall" and "switch"
	/// in it select behaviour.
	/// </summary>
	private string colName;
	
	/// <summary>
	/// Respawn pose; Awake lowers the position 5 units below the start node.
	/// </summary>
	public Vector3 restartPos, restartRot;
	
	/// <summary>
	/// Time the skater last went idle; bored clips play after 10 seconds without moving.
	/// </summary>
	private float elapsedTime;
	/// <summary>
	/// Bails that push_land counts within 6 seconds of the first one; the third plays bailC.
	/// </summary>
	private int bailCount;
	private float lastBailTime;
	
	/// <summary>
	/// "game" while playing, "roundend" once the timer reaches zero.
	/// </summary>
	private string gMode;
	/// <summary>
	/// Seconds left in the round, counted down by update_time and overwritten by sync_server_time.
	/// </summary>
	public int gTime;
	/// <summary>
	/// tmins is derived from gTime; tsecs is a separate counter from 60 down to 0 that is shown as
	/// the seconds.
	/// </summary>
	private int tmins, tsecs;
	/// <summary>
	/// While true, Update and LateUpdate return at once; it is true from Awake until StartGame.
	/// </summary>
	public bool gPause;
	/// <summary>
	/// Clip speed saved when pausing, so that resuming can restore it.
	/// </summary>
	private float gPauseFrame;
	
	/// <summary>
	/// Set only on level ground; end_game waits for it before playing the round-end animation.
	/// </summary>
	private bool isReadyToEnd;
	/// <summary>
	/// Once set, Update forces the speed to zero every frame.
	/// </summary>
	private bool isExiting;
	
	/// <summary>
	/// Spin reference during a switch jump, flipped between up and down on each counted turn.
	/// </summary>
	private Vector3 cVec;
	/// <summary>
	/// Mover position saved when a vert or rail transition starts.
	/// </summary>
	private Vector3 switchVec;
	
	/// <summary>
	/// Yaw in degrees used by the steering target; reverts and wall deflections change it.
	/// </summary>
	public float vRot;
	/// <summary>
	/// "normal" allows steering. "cancelled_bump", "cancelled_inclined" and "cancelled_revert"
	/// suspend it until resolve_pos or level ground restores "normal".
	/// </summary>
	private string navMode;
	
	/// <summary>
	/// Root of the shadow object, which stretch_shadow shifts.
	/// </summary>
	private Transform shadowRoot;
	
	// minimum height before player is restarted. This value is set in Awake from the "stopfallbox" in Scene 
	private float levelMinHeight;
	
	/// <summary>
	/// Current player profile; Awake copies its Ollie, Spin and Speed values.
	/// </summary>
	private PlayerProfile currentProfile;
	
	private float last_sent;
	
	
	/// <summary>
	/// Profile stats: Ollie caps the charged pop, Spin scales the spin rate, and Speed caps ground
	/// speed.
	/// </summary>
	private float userProfileOllie;
	private float userProfileSpeed;
	private float userProfileSpin;
	
	/// <summary>
	/// Camera pull-back distance, smoothed with SmoothDamp using distanceVelocity as its state.
	/// </summary>
	private float currentDistance;
	
	private float distanceVelocity;
	
	/// <summary>
	/// Set for CONST.VERT_LOCK_TIME after leaving a grind with a trick; while set, check_surface
	/// keeps the ramp's vert object lowered.
	/// </summary>
	private bool isVertLocked;
	
	
	/// <summary>
	/// Extra speed added on downhill frames after leaving a vert; it decays toward zero on the
	/// ground.
	/// </summary>
	public float speedBurst;
	
	
	/// <summary>
	/// Set after bounces and vert exits; UnlockMoving clears it after a delay.
	/// </summary>
	public bool isMoveingLock;
	
	
	private float lastSwitchTime;
	
	
	/// <summary>
	/// Start time of an air grab, used by calculate_grab_time.
	/// </summary>
	private float grabStartAt;
	private bool hasGrabStarted;
	
	
	/// <summary>
	/// Start positions of a manual, slide or grind, with flags that mark a measurement in progress.
	/// </summary>
	private Vector3 manualStartAt = Vector3.zero;
	private bool hasManuStarted;
	
	private Vector3 slideStartAt = Vector3.zero;
	private Vector3 grindStartAt = Vector3.zero;
	
	private bool hasSlideStarted;
	private bool hasGrindStarted;
	
	/// <summary>
	/// Surface rotation from the latest check_terrainHeight probe, or identity when no ray hit; a
	/// grounded ollie is only allowed when its Euler angles total under 1 degree.
	/// </summary>
	private Quaternion lastSurfaceRot;
	
	
	
	/// <summary>
	/// Height used by the "reset" surface branch, which lifts the skater to bumpY + 1.
	/// </summary>
	private float bumpY;
	
	
	/// <summary>
	/// When true, check_terrainHeight realigns sr_trans with a downward ray while standing still,
	/// and check_landing forces a bail; map_terrain clears it whenever the forward ray hits.
	/// </summary>
	private bool hasFoundDownRay;
	
	
	/// <summary>
	/// Whether the last normal surface hit was a ramps_ collider.
	/// </summary>
	private bool wasRamps;
	
	
	/// <summary>
	/// restart skips rail_script.find_point on its first run after Awake.
	/// </summary>
	private bool isStartingFirstTime = true;
	
	
	/// <summary>
	/// Offsets that stretch_shadow applied last time; they are removed before the new ones are
	/// added.
	/// </summary>
	private float pivotX = 0f;
	private float pivotZ = 0f;
	
	/// <summary>
	/// Maximum distance of the downward raycasts.
	/// </summary>
	private float RAY_DOWN_DIRECTION = 37f;
	
	
	
	/// <summary>
	/// Signs for the shadow offsets, either +1 or -1.
	/// </summary>
	private float signX = 1f;
	private float signZ = 1f;
	
	
	
	//START
	void Awake()
	{
		// Settings are read first because CreateShadow and the shadow lookups below depend on
		// advaceShadowEnabled.
		sending_rate = CONST.MM_SYNC_RATE;
		sparkEnabled = PlayerPrefs.GetInt( CONST.KEY_SPARK_EFFECT, 1) == 1; 
		bloodEnabled = PlayerPrefs.GetInt( CONST.KEY_BLOOD_EFFECT, 1) == 1;
		advaceShadowEnabled = PlayerPrefs.GetInt( CONST.KEY_ADVANCE_SHADOW, 1) == 1;
		
		// The profile must exist here; its stats set the speed, spin and pop limits for the whole
		// session.
		currentProfile =PlayerProfileManager.GetCurrentProfile();
		
		userProfileOllie = currentProfile.Ollie;
		userProfileSpin =  currentProfile.Spin;
		userProfileSpeed =   currentProfile.Speed;
		
		// Records are reset before this run's level index is stored.
		SkatingScore.ResetRecord();
		
		SkatingScore.LEVEL_INDEX =  currentProfile.LevelIndex;
		
		
		outfitA = currentProfile.RefProfile.GetOFTexture();
		outfitB = currentProfile.RefProfile.GetOFGoofyVersion();
		boardA = currentProfile.RefProfile.GetBoardTexture();
		boardB = currentProfile.RefProfile.GetBoardGoofyVersion();
		
		GameObject go = null;
		// FindObjectOfType returns null when a handler is not in the scene, and the gScript
		// assignments below would then throw.
		sound_script = (SkatingSoundHandler)FindObjectOfType(typeof(SkatingSoundHandler));
		ui_script = (SkatingGUIHandler)FindObjectOfType(typeof(SkatingGUIHandler));
		rail_script = (SkatingRailHandler)FindObjectOfType(typeof(SkatingRailHandler));
		score_script = (SkatingScoreHandler)FindObjectOfType(typeof(SkatingScoreHandler));
		
		// Back-references are set before any Init call, so each handler already holds this engine
		// when its own Init runs.
		sound_script.gScript = this;
		score_script.gScript = this;
		ui_script.gScript = this;
		rail_script.gScript = this;
		
		sound_script.Init();
		ui_script.Init();
		rail_script.Init();
		score_script.Init();
		
		// get the "stopfallbox" and set the MinHeight before skater goes for restart
		Transform stopfallBox = GameObject.Find("stopfallbox_box").transform;
		levelMinHeight = stopfallBox.position.y; // get the Y value of the "stopfall box"
		
		// r_proxy is this object; the rendered skater model lives under it as SKATER_ROOT.
		r_proxy = this.gameObject; //Scene
		// Must run after the shadow flag is read, because the flag picks which prefab to
		// instantiate.
		g_proxy = CreateShadow();
		
		
		m_proxy = GameObject.Find("proxy_main");
			
		cam = Camera.main;
		cambox_root = GameObject.Find("proxy_cambox_root");
		
		
		
		skater_mesh = Utils.FindChildByName(r_proxy, "SKATER_ROOT", false).transform;
		// The animated shadow mesh is the skater-shaped mesh when advanced shadows are on,
		// otherwise the board shadow root.
		if(advaceShadowEnabled)
		{
			shadow_mesh = Utils.FindChildByName(g_proxy, "shadow_mesh", false).transform;
		}
		else
		{
			shadow_mesh = Utils.FindChildByName(g_proxy, "shadow_root", false).transform;
		}
		
		shadowRoot = g_proxy.transform;
		
		bloodSplatGO = Utils.FindChildByName(skater_mesh.gameObject, "neck_jt", false);
		
		//get fx spark holder
		frontSparkGO = Utils.FindChildByName(skater_mesh.gameObject, "backTrucks_jt", false);
		rearSparkGO = Utils.FindChildByName(skater_mesh.gameObject, "frontTrucks_jt", false);
		
		
		// GameObject.Find returns null for a name that is not in the scene, so reading transform
		// here throws unless each of these objects exists.
		sr_trans = GameObject.Find("proxy_surface_rot").transform;
		sr2_trans = GameObject.Find("proxy_surface_rotation").transform;
		switch_ptr = GameObject.Find("proxy_switch_pointer").transform; 
		balance_ptr = GameObject.Find("proxy_balance").transform; 
		
		go = GameObject.Find("startPosition01");
		Debug.Log("SP-> "+go.name);
		start_node = go.transform;
		
		colObj = GameObject.Find("collision");
		col_trans = colObj.transform;
		
		rot_follow = GameObject.Find("proxy_r360").transform;
		
		//shadow
		if(advaceShadowEnabled)
		{
			sm1 = Utils.FindChildByName(g_proxy, "skater_mesh", false).transform;
			sm2 = Utils.FindChildByName(g_proxy, "board_mesh", false).transform;
		}
		//shader
		sk_obj = Utils.FindChildByName(r_proxy, "skater_mesh", false).transform;
		// Renderer.material returns this renderer's own material instance, so texture swaps affect
		// only this skater.
		sk_mat = sk_obj.GetComponent<Renderer>().material;
		board_obj = Utils.FindChildByName(r_proxy, "board_mesh", false).transform;
		board_mat = board_obj.GetComponent<Renderer>().material;
		
		//!@ references
		r_trans = r_proxy.transform;
		// Cached transforms; every movement call below works on these rather than on the
		// GameObjects.
		g_trans = g_proxy.transform;
		m_trans = m_proxy.transform;
		
		t_trans = Utils.FindChildByName(m_proxy, "proxy_terrainmapper", false).transform;
		
		cam_trans = cam.transform;
		cb_root_trans = cambox_root.transform;
		cb_tail_trans = Utils.FindChildByName(cambox_root, "proxy_cambox_tail", false).transform;
		campos_1 = Utils.FindChildByName(cambox_root, "proxy_campos_1", false).transform;
		campos_2  = Utils.FindChildByName(cambox_root, "proxy_campos_2", false).transform;
		campos_3 = Utils.FindChildByName(cambox_root, "proxy_campos_3", false).transform;
		// campos_end sits under m_proxy rather than under the camera rig.
		campos_end =  Utils.FindChildByName(m_proxy, "proxy_campos_end", false).transform;
		
		bf_trans = Utils.FindChildByName(m_proxy, "proxy_colbox_f", false).transform;
		bb_trans = Utils.FindChildByName(m_proxy, "proxy_colbox_b", false).transform;
		bl_trans = Utils.FindChildByName(m_proxy, "proxy_colbox_l", false).transform;
		br_trans = Utils.FindChildByName(m_proxy, "proxy_colbox_r", false).transform;
		
		
		//!@ flags
		inAir = false;
		// isOkToInterrupt, isOkToPass, isOkToLand and isOkToCast start true; every other flag in
		// this block starts false.
		isSwitched = false;
		isSpin = false;
		isPlaying = false;
		isTrick = false;
		isGrind = false;
		isSwitchJump = false;
		isBalance = false;
		isOkToInterrupt = true;
		isMoving = false;
		isOkToPass = true;
		isOkToLand = true;
		isOkToCast = true;
		isRevert = false;
		isBoost = false;
		
		
		//!@varibles
		mySpeed = 0.0f;
		myStat = "idle";
		currentAnim = "idle";
		nextAnim = "idle";
		animOverride = 0;
		animClass = "land";
		blendFactor = 0.2f;
		
		
		jumpHold =false;
		kickHold = false;
		grabHold =  false;
		spinHoldL = 0.0f;
		spinHoldR = 0.0f;
		brakeHold = 0.0f;
		// Direction timestamps start at 100 and button timestamps at 1000, so presses made well
		// before those times produce large gaps.
		last_U = 100.0f;
		last_D = 100.0f;
		last_L = 100.0f;
		last_R = 100.0f;
		
		last_1 = 1000.0f;
		last_2 = 1000.0f;
		last_3 = 1000.0f;
		last_4 = 1000.0f;
		
		hold_2 = false;
		
		cfollowType = 0;
		pop = 0.0f;
		spinRate = 0;
		// Spin counting starts against the front box.
		spinPeg = bf_trans;
		spinLock = "none";
		spinCount = 0;
		lastAngle = 0.0f;
		manualTrick = "none";
		plantTrick = "none";
		
		fx = 0.0f; 
		fy = 0.0f; 
		px = "left";
		bumpCount = 0;
		
		// The mapper ray starts with a range of 50 units.
		castLength = 50.0f;
		surfaceType = "normal";
		lastSurface = "normal";
		isAlignedToSwitch = false; 
		isswitchArea = false; 
		switchAngle = 180.0f; 
		// The idle timer starts at load time.
		elapsedTime =  Time.time;
		bailCount = 0;
		lastBailTime = 0.0f;
		
		
		// Clip speeds are set once, before anything plays.
		init_animations();
		
		
		// Rail handler setup order: colliders, then rails, then points, then achievements.
		rail_script.apply_colliders();
		
		rail_script.init_rails();
		rail_script.init_points();
		
		rail_script.init_achievement();
		
	
		// The respawn pose is taken from the start node.
		restartPos = start_node.position;
		restartRot = start_node.eulerAngles;
		
		
		//!@ GAME DATA
		gMode = "game";
		
		// Multiplayer rounds use CONST.MM_GAME_TIME and other rounds CONST.GAME_TIME, in seconds
		// that update_time counts down.
		if(CONST.GAME_MODE == GameMode.MultiPlayer)
		{
			gTime = CONST.MM_GAME_TIME;
		}
		else
		{
			gTime = CONST.GAME_TIME;
		}
		
		tmins = 0;
		// tsecs starts at 60, so the first update_time tick shows 59.
		tsecs = 60;
		// Stays paused until StartGame, so Update and LateUpdate do nothing before then.
		gPause = true;
		
		isReadyToEnd = false;
		
		cVec = Vector3.up;
		
		navMode = "normal";
		
		vRot = 0.0f;
		
		// The main camera is disabled here, but LateUpdate and restart still drive its transform.
		cam.enabled = false;
		
		
		//**************LAST************************
		
		restartPos = new Vector3(restartPos.x, restartPos.y - 5, restartPos.z);
		
		
		// restartPos now sits 5 units below the start node. The mover, rendered skater, ground
		// proxy, surface target and camera rig all snap to it so nothing eases in from elsewhere
		// on the first frame, and the camera takes the tail's pose.
		m_trans.position = restartPos;
		m_trans.eulerAngles = new Vector3(0, 0.0f, 0);
		
		//edit 04/15/2014
		r_trans.position = m_trans.position;
		r_trans.rotation = m_trans.rotation;
		
		g_trans.position = m_trans.position;
		g_trans.rotation = m_trans.rotation;
		
		sr2_trans.position = m_trans.position;
		sr2_trans.rotation = m_trans.rotation;
		
		cb_root_trans.position = m_trans.position;
		cb_root_trans.rotation = m_trans.rotation;
		
		cam_trans.position = cb_tail_trans.position;
		cam_trans.rotation = cb_tail_trans.rotation;
	}
	
	/// <summary>
	/// Instantiates the prefab by its Resources path; Resources.Load returns null for a prefab that
	/// is not there, and Instantiate then throws.
	/// </summary>
	private GameObject CreateShadow()
	{
		if(advaceShadowEnabled)
		{
			return Instantiate(Resources.Load("Prefabs/3D/character_shadow")) as GameObject;
		}
		
		return Instantiate(Resources.Load("Prefabs/3D/Board_Shadow")) as GameObject;
	}
	
	/// <summary>
	/// Each named clip must exist on the skater's Animation component, because the indexer returns
	/// null for an unknown name.
	/// </summary>
	private void init_animations()
	{
		skater_mesh.GetComponent<Animation>()["kick_kickflip"].speed = 1.1f;
		skater_mesh.GetComponent<Animation>()["kick_nollie_kickflip"].speed = 1.15f;
		skater_mesh.GetComponent<Animation>()["kick_heelflip"].speed = 1.15f;
		skater_mesh.GetComponent<Animation>()["kick_nollie_heelflip"].speed = 1.15f;
		skater_mesh.GetComponent<Animation>()["kick_impossible"].speed = 1.0f;
		skater_mesh.GetComponent<Animation>()["shoveit_FS"].speed = 1.2f;
		skater_mesh.GetComponent<Animation>()["judo_end"].speed = 1.1f;
	}
	
	
	/// <summary>
	/// Public entry point that starts play. It unpauses, respawns through restart and, in career or
	/// multiplayer, calls update_time every second starting one second later; other modes show a
	/// fixed 00:00.
	/// </summary>
	public void StartGame()
	{
		gPause = false;
		
		restart();
		
		if(CONST.GAME_MODE == GameMode.Career || CONST.GAME_MODE == GameMode.MultiPlayer)
		{
			InvokeRepeating("update_time", 1.0f, 1.0f);
		}
		else
		{
			score_script.display_text("00:00", "time");
		}
		
		
		// An idle command puts the animation state machine into its base state.
		sCommand = "idle";
		push_command();	
		
		ui_script.ChangeUIMode(CONST.NORMAL_MODE);
		
	}
	
	
	
	
	
	
	//UPDATE
	void Update()
	{
		// Nothing runs while paused, including physics and animation blending.
		if(gPause)
		{
			return;
		}
		
		// While a round is running, input and pushing are skipped during a bail; in "roundend",
		// end_game runs every frame until its exit conditions hold.
		if(gMode == "game")
		{
			ui_script.update_UI();
			
			if(myStat != "bail")
			{
				check_keys();
				boost_skater();
			}
			else 
			{
				// During a bail, the GUI's active button is cleared every frame.
				ui_script.activeButton =  ButtonInput.NotActive;
			}
		}
		else if(gMode == "roundend")
		{
			end_game();
			ui_script.reset_stick();
			ui_script.reset_values();
		}
		
		
		// Zeroes the speed before move_skater, so the skater stops once the exit sequence has
		// started.
		if(isExiting)
		 mySpeed = 0.0f;
		
		//!@ physics
		move_skater();
		
		// Blending after physics lets a clip chosen this frame start its crossfade in the same
		// frame.
		blend_animations();
	}
	
	
	
	
	/// <summary>
	/// The body is empty, so calling this has no effect.
	/// </summary>
	public void mm_end_game(int score)
	{

	}
	
	
	
	
	
	/// <summary>
	/// Public push entry, for the ground only. If the last crossfaded clip is push_cycle and the
	/// board's up axis is within CONST.MAX_PUSH_ANGLE of world up, another push starts; otherwise a
	/// push needs an idle, bored or lean state that has played past 10% of its clip.
	/// </summary>
	public void push_skater()
	{
		if(!inAir)
		{
			// Angle between the board's up axis and world up; 0 on flat ground.
			float range = Vector3.Angle(m_trans.up, Vector3.up);
		
			// prevAnim is the clip blend_animations crossfaded last, so this chains pushes while
			// one is playing.
			if(prevAnim == "push_cycle" && range <= CONST.MAX_PUSH_ANGLE)
			{	
					sCommand = "up";
					push_command();
			}
			else
			{
				if(!isGrind && !isBalance)
				{
					// normalizedTime above 0.1 means the state's clip has been playing for a
					// moment. lean_back checks the crouch clip because that state plays it, and
					// lean_forward needs no time check.
					if((myStat == "idle" && skater_mesh.GetComponent<Animation>()["idle"].normalizedTime > 0.1f) ||
						(myStat == "boredA" && skater_mesh.GetComponent<Animation>()["boredA"].normalizedTime > 0.1f) ||
						(myStat == "boredB" && skater_mesh.GetComponent<Animation>()["boredB"].normalizedTime > 0.1f) ||
						(myStat == "boredC" && skater_mesh.GetComponent<Animation>()["boredC"].normalizedTime > 0.1f) ||
						(myStat == "lean_back" && skater_mesh.GetComponent<Animation>()["crouch"].normalizedTime > 0.1f) ||
						(myStat == "lean_forward"))
					{
						if(range <= CONST.MAX_PUSH_ANGLE)
						{
							sCommand = "up";
							push_command();
						}	
					}
				}
			}
		}
	}
	
	private float bumpFactor = 1.0f;
	private float minInteval= 3.0f;
	
	/// <summary>
	/// Adds push speed while the push_cycle clip plays on a normal surface with the board's roll
	/// within CONST.MAX_PUSH_ANGLE, starting half a second into the clip.
	/// </summary>
	private void boost_skater()
	{
		// Seconds into the push clip (time, not normalizedTime).
		float fTime = skater_mesh.GetComponent<Animation>()["push_cycle"].time;
		
	  
			switch(surfaceType)
			{
				case "normal":
					// Roll away from level: the board's right axis is 90 degrees from world up
					// when level, so a 10-degree roll gives 80 or 100 and a diff of 10.
					float diff = Mathf.Abs(Vector3.Angle(m_trans.right, Vector3.up) - 90f);
					if(skater_mesh.GetComponent<Animation>().IsPlaying("push_cycle") && diff <= CONST.MAX_PUSH_ANGLE)
					{
						
						// Before 0.5 seconds nothing changes, and isBoost keeps its previous
						// value.
						if(fTime > 0.5f)
						{
							// A bump in rotate_180 sets bumpFactor to 0, and it eases back toward
							// 1 here, so the push cap grows back gradually.
							bumpFactor = Mathf.Lerp(bumpFactor, 1.0f, Time.deltaTime * CONST.BUMP_SPEED_FACTOR);
							
							float pVal = Mathf.Lerp(CONST.MIN_PUSH_SPEED, CONST.MAX_PUSH_SPEED, pressureY);
							
							// Speed rises by pVal per 60 Hz frame, capped at profile speed times
							// bumpFactor. Example: pVal 0.05 at 60 fps adds 0.05 per frame; right
							// after a bump the cap is near 0, and this step also lowers any higher
							// speed to the cap.
							mySpeed = Mathf.Min(mySpeed + pVal * 60.0f * Time.deltaTime, userProfileSpeed * bumpFactor);
							
							isBoost = true;
						}
					}
					else
					{
						isBoost = false;
					}
				break;
				default:
					isBoost = false;
				break;
			}
	}
	
	/// <summary>
	/// Toggles pause while a round is running, except during a bail. Pausing freezes the current
	/// clip on the skater and the shadow by setting its speed to 0, and cancels the pending
	/// releaseLock; resuming restores the saved speed and, if a timed clip was playing, schedules
	/// releaseLock again.
	/// </summary>
	public void pause_game()
	{
		switch(gMode)
		{
			case "game":
				if(myStat != "bail")
				{
					if(!gPause)
					{
						gPause = true;
						// Saves the clip's speed so that resuming can restore it.
						gPauseFrame = skater_mesh.GetComponent<Animation>()[nextAnim].speed;
						skater_mesh.GetComponent<Animation>()[nextAnim].speed = 0.0f;
						shadow_mesh.GetComponent<Animation>()[nextAnim].speed = 0.0f;
						
						CancelInvoke("releaseLock");
					}
					else if(gPause == true)
					{
						gPause = false;
						skater_mesh.GetComponent<Animation>()[nextAnim].speed = gPauseFrame;
						shadow_mesh.GetComponent<Animation>()[nextAnim].speed = gPauseFrame;
						
						if(isPlaying != true)
							return;
					
						// The lock is rescheduled for the clip's full length, not for the time
						// that was left when the game was paused.
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
					}	
				}
			break;
		}
	}
	
	
	
	
	//UPDATE
	void LateUpdate()
	{
		// Camera work is skipped while paused.
		if(gPause)
		{
			return;
		}
		
		// Outside ramps_ colliders, the ground proxy follows the rendered skater horizontally
		// while keeping its own height; nothing happens until a collider name is known.
		if(colName != null && colName.IndexOf("ramps_") <= -1)
		g_trans.position = new Vector3(r_trans.position.x, g_trans.position.y, r_trans.position.z);
		
		float panTS = 0.0f;
		float panTS_2 = 0.0f;
		
		// Follow rates per 60 Hz frame: type 0 closes 0.1 of the height gap and 0.05 of the angle
		// (0.03 during a switch jump); type 1 uses 0.05 and 0.02.
		switch(cfollowType)
		{
			case 0:
				panTS = 0.1f;
				if(isSwitchJump)
				{
					panTS_2 = 0.03f;
				}
				else
				{
					panTS_2 = 0.05f;
				}
				break;
			case 1:
				panTS = 0.05f;
				panTS_2 = 0.02f;
				break;
		}
		
		// Example at 60 fps with type 0: the root closes 10% of the vertical gap each frame, while
		// its x and z are set exactly to the mover's.
		Vector3 c1 = Vector3.Lerp(cb_root_trans.position, m_trans.position, panTS * 60.0f * Time.deltaTime); 
		Quaternion q1 = Quaternion.Slerp(cb_root_trans.rotation, m_trans.rotation, panTS_2 * 60.0f * Time.deltaTime);
		
		cb_root_trans.position = new Vector3(m_trans.position.x, c1.y, m_trans.position.z);
		cb_root_trans.eulerAngles = q1.eulerAngles;
		
		
		Transform t;
		
		// While grinding, campos_2 slides along its local x axis at 12 units per second, up to 5
		// in regular stance or down to -5 when switched.
		if(isGrind)
		{
			t = campos_2;
			
			if(!isSwitched)
			{
				t.localPosition = new Vector3(Mathf.Min(t.localPosition.x + 12.0f * Time.deltaTime, 5.0f), t.localPosition.y, t.localPosition.z);
			}
			else if(isSwitched == true)
			{
				t.localPosition = new Vector3(Mathf.Max(t.localPosition.x - 12.0f * Time.deltaTime, -5.0f), t.localPosition.y, t.localPosition.z);
			}
		}
		else if(isSwitchJump)
		{
			// During a switch jump, the higher anchor frames the climb and the default anchor
			// frames the descent.
			if(switchJumpDir == "up")
			{
				t = campos_3;
			}
			else
			{
				t = campos_1;
			}
		}
		else
		{
			// At the round end, campos_end moves 20 units to one side, with the sign set by
			// stance, and looks at a point 10 units above the skater.
			if(myStat == "roundend")
			{
				if(!isSwitched)
				{
					campos_end.localPosition = new Vector3(20.0f, campos_end.localPosition.y, campos_end.localPosition.z);
				}
				else if(isSwitched == true)
				{
					campos_end.localPosition = new Vector3(-20.0f, campos_end.localPosition.y, campos_end.localPosition.z);
				}
				
				Vector3 tVec = new Vector3(m_trans.position.x, m_trans.position.y + 10.0f, m_trans.position.z);
				
				campos_end.LookAt(tVec, Vector3.up);
				
				t = campos_end;
			}
			else
			{
				t = campos_1;
			}
		}
		
		// Backward direction of the chosen anchor; the camera is pulled out along it.
		Vector3 dir = t.rotation * -Vector3.forward;
		
		// The pull-back distance eases toward pressureY times CONST.CAM_SPEED_FX_DIST over roughly
		// CONST.CAM_SPEED_FX_TIME, and is forced to 0 while grinding or balancing.
		currentDistance =  Mathf.SmoothDamp(currentDistance, pressureY * CONST.CAM_SPEED_FX_DIST, ref distanceVelocity, CONST.CAM_SPEED_FX_TIME);
		
		if(isGrind | isBalance)
		{
			currentDistance = 0.0f;
		}
		
		// The tail closes 1.5 × deltaTime of the position gap each frame. Its turn rate grows with
		// speed, with speeds below 1 treated as 1: mySpeed 2 at 60 fps gives 2 × 0.025 = 0.05 of
		// the angle per frame.
		Vector3 c2 = Vector3.Lerp(cb_tail_trans.position, t.position + dir * currentDistance, 1.5f * Time.deltaTime); 
		Quaternion q2 = Quaternion.Slerp(cb_tail_trans.rotation, t.rotation, Mathf.Max(1.0f, mySpeed) * 0.025f * 60.0f * Time.deltaTime);
		
		cb_tail_trans.position = c2;
		cb_tail_trans.rotation = q2;
		
		
		// The camera copies the tail's pose exactly.
		cam_trans.position = cb_tail_trans.position;
		cam_trans.eulerAngles = new Vector3(cb_tail_trans.eulerAngles.x, cb_tail_trans.eulerAngles.y, cb_tail_trans.eulerAngles.z);
		
		
		
		
		//incremental value
		if(cfollowType > 0)
		{
			// fTimer rises by 0.6 per second, so the type 1 follow lasts about 1.7 seconds before
			// returning to type 0 with the timer reset.
			if(fTimer < 1.0f)
			{
				fTimer = Mathf.Min(fTimer + 0.6f * Time.deltaTime, 1.0f);
			}
			else
			{
				cfollowType = 0;
				fTimer = 0.0f;
			}
			
		}
	}
	
	
	private void send_remote_data()
	{
		
	}
	
	
	/// <summary>
	/// Picks one direction suffix by priority U, D, L, R, or empty when none is held. Callers
	/// append it to a trick name, so "trick3" plus "L" becomes "trick3L", and no direction keeps
	/// "trick3".
	/// </summary>
	private void check_key_combo()
	{
		dirPressed = string.Empty;
		if(button_U)
			dirPressed = "U";
		else if(button_D)
			dirPressed = "D";
		else if(button_L)
			dirPressed = "L";
		else if(button_R)
			dirPressed = "R";
	}
	
	/// <summary>
	/// Turns the button flags into commands once per frame while not bailing. Each button compares
	/// its flag with a held flag so it acts once on press or release. Directions also time double
	/// taps, left and right spin in the air or lean on the ground, and the four action buttons
	/// start grinds, kicks, grabs and ollies, releasing any active grind or balance first.
	/// </summary>
	private void check_keys()
	{
		//!@ Interrupts
		//if action is Idle, Running, Pushing
		//allow these interrupts
	
		if(!button_U)
		{ 
			// Releasing up only clears its held flag.
			hold_U = false;
		}
		else if(button_U == true)
		{
			if(hold_U == false)
			{
				// Interval since the previous up press, measured only on the press edge.
				timeDiff_U = Mathf.Abs(Time.time - last_U);
				last_U = Time.time;
			}
			
			if(inAir == true)
			{	
				// An up double tap within 0.3 seconds in the air arms a nose manual for the
				// landing.
				if(timeDiff_U < 0.3)
				{
					manualTrick = "trickBU";
				}
			}
			
			hold_U = true;
		}
		
		// Releasing down ends the brake count.
		if(!button_D) 
		{
			brakeHold = 0.0f;
			hold_D = false;
		}
		else if(button_D == true)
		{
				// brakeHold grows by 1 per 60 Hz frame. From 10 (about a sixth of a second), on
				// the ground, moving and with neither left nor right held, a brake command is
				// pushed every frame while down stays held.
				brakeHold += 60.0f * Time.deltaTime;
				
				if(hold_D == false)
				{
					timeDiff_D = Mathf.Abs(Time.time - last_D);
					last_D = Time.time;
				}
				
				if(inAir == false)
				{
					if(mySpeed > 0.0f && brakeHold >= 10.0f && !button_L && !button_R)
					{
						sCommand = "down";
						push_command();
					}
				}
				else if(inAir == true)
				{
					// A down double tap in the air arms a regular manual.
					if(timeDiff_D < 0.3)
					{
						manualTrick = "trickBD";
					}
				}
				
				hold_D = true;
			
		}
		
		
		//spin rate
		
		float spinR;
		// Spin rate is a fixed CONST.VERT_SPIN_RATE on a switch jump; otherwise it is
		// CONST.MIN_SPIN_RATE plus speed, capped at CONST.MAX_SPIN_RATE. Both are scaled by the
		// profile's Spin stat.
		if(isSwitchJump)
		{
			spinR = CONST.VERT_SPIN_RATE * userProfileSpin;
		}
		else
		{
			spinR = Mathf.Min(CONST.MIN_SPIN_RATE + mySpeed, CONST.MAX_SPIN_RATE) * userProfileSpin;
		}
		
		
		// While bailing, the ground proxy takes the rendered skater's rotation.
		if(myStat =="bail"){
		g_trans.rotation = r_trans.rotation;
		}
		
		// spinT is the number of degrees actually turned per 60 Hz frame, scaled by pressureX.
		float spinT = Mathf.Lerp(0.0f, spinR, pressureX);
		
		if(!button_L)
		{
			spinHoldL = 0.0f;
			hold_L = false;
			
			// Letting go of left while leaning left returns to idle, with animOverride cleared so
			// the idle command outranks the lean.
			if(myStat == "lean_left")
			{
				animOverride = 0;
				sCommand = "idle";
				push_command();
			}
		}
		else if(button_L == true)
		{
			if(hold_L == false)
			{
				timeDiff_L = Mathf.Abs(Time.time - last_L);
				last_L = Time.time;
			}
			
			// Left acts only when right is up, and not while bailing, grinding or balancing.
			if(!button_R && myStat != "bail" && !isGrind && !isBalance)
			{
				// In the air, once CONST.SPIN_DELAY frames have been held, left turns the rendered
				// skater (not the mover) by spinT per frame and counts spins; isRestarting blocks
				// this just after a respawn.
				if(inAir == true && !isRestarting)
				{
					isSpin = true;
					
					spinHoldL += 60.0f * Time.deltaTime;
					
					if(spinHoldL >= CONST.SPIN_DELAY)
					{
						r_trans.Rotate(0.0f, -(spinT * 60.0f * Time.deltaTime), 0.0f);
						
						count_spins();	
					}
				}
				else
				{
					
					// On the ground, a left double tap within 0.3 seconds arms a handplant for the
					// next vert contact, if the crouch clip was played last and no kick or jump is
					// held; otherwise left leans.
					if(timeDiff_L < 0.3 && prevAnim == "crouch"  && !kickHold && !jumpHold)
					{
						if(!isBalance)
						{
							plantTrick = "trickBL";
						}
					}	
					else
					{
						if(!isGrind)
						{
							if(!isBalance)
							{
								sCommand = "lean_left";
								push_command();
							}
							
						}
					}
				}
				
				
				
			}
			
			hold_L = true;
		}
		
		
		if(!button_R)
		{
			spinHoldR = 0.0f;
			hold_R = false;
			
			if(myStat == "lean_right")
			{
				animOverride = 0;
				sCommand = "idle";
				push_command();
			}
		}
		else if(button_R == true)
		{
			if(hold_R == false)
			{
				timeDiff_R = Mathf.Abs(Time.time - last_R);
				last_R = Time.time;
			}
			
			// Right mirrors left: positive rotation in the air, and a lean or an armed eggplant on
			// the ground.
			if(!button_L && myStat != "bail" && !isGrind && !isBalance)
			{
				
				if(inAir == true && !isRestarting)
				{
					
					isSpin = true;
					
					spinHoldR += 60.0f * Time.deltaTime;
					
					if(spinHoldR >= CONST.SPIN_DELAY)
					{
						r_trans.Rotate(0.0f, spinT * 60.0f * Time.deltaTime, 0.0f);
						
						count_spins();	
					}
				}
				else
				{
					
					if(timeDiff_R < 0.3 && prevAnim == "crouch"  && !kickHold && !jumpHold)
					{
						if(!isBalance)
						{
							plantTrick = "trickBR";
						}
					}	
					else
					{
						if(!isGrind)
						{
							if(!isBalance)
							{
								sCommand = "lean_right";
								push_command();
							}
						}
						else if(isGrind == true)
						{
							balance_ptr.Rotate(0.0f, Mathf.Lerp(0.0f, 2.0f, pressureX) * 60.0f * Time.deltaTime, 0.0f);
						}
					}

				}
				
			}
			
			hold_R = true;
		}
		
		
		
		
		
		//key LT
		if(!button_2)
		{
			// Button_2 starts a grind on its press edge.
			hold_2 = false;
		}
		else if(button_2 == true)
		{
			if(hold_2 == false)
			{
				// Any new trick press sets the direction gaps to 1000 and disarms manuals and
				// plants, so no double tap can span it.
				timeDiff_U = 1000.0f;
				timeDiff_D = 1000.0f;
				timeDiff_L = 1000.0f;
				timeDiff_R = 1000.0f;
				
				manualTrick = "none";
				plantTrick = "none";
				
			
				
				// A grind starts only when not on a rail or in a manual, at least 12 units from
				// the last rail position and not while bailing; rail_script then searches for a
				// node using the trick name "trick2" plus the direction.
				if(!isBalance)
				{
					if(!isGrind)
					{
						check_key_combo();
							
						float dist = Vector3.Distance(m_trans.position, rail_script.lastPos);
						
						if(dist > 12.0f && myStat != "bail")
						{
							spinCount = 0;
							rail_script.grindTrick = "trick2"+dirPressed;
							rail_script.resetTrick = true;
							rail_script.find_node();
						}
					}
				}
			}
		}
		
		
		//key RT 
		if(!button_3)
		{
			// Releasing button_3 after holding it launches a kick trick from the crouch.
			if(kickHold == true)
			{ 
				if(!inAir)
				{
					if(myStat == "crouch")
					{
						Debug.Log("inAir-> point6");
						
						// Pop is the profile's Ollie, but at least CONST.MIN_KICK_POP, when moving
						// faster than 0.5; otherwise it is a fixed 4.5.
						if(mySpeed > 0.5f)
						{
							pop = Mathf.Max(CONST.MIN_KICK_POP, userProfileOllie); 
						}
						else
						{
							pop = 4.5f; 
						}
						
						// Lifts the mover along its own up axis by 90 × deltaTime, which is 1.5
						// units at 60 fps, to start the jump.
						m_trans.Translate(0, 90.0f * Time.deltaTime, 0, Space.Self);
						
						check_key_combo();
						
						sCommand = "trick3"+dirPressed;
						push_command();
					}
				}
				else if(myStat == "crouch")
				{
					
					// If the skater is already airborne in a crouch, the release still fires the
					// kick trick.
					Debug.Log("isOkToInterrupt-> point7");
					
					check_key_combo();
					
					sCommand = "trick3"+dirPressed;
					push_command();
				}
			} 
			kickHold = false;
		}
		else if(button_3 == true)
		{
			// Pressing button_3 crouches on the ground when interruptible, or fires a kick trick
			// at once in the air if moving.
			if(kickHold == false)
			{
				timeDiff_U = 1000.0f;
				timeDiff_D = 1000.0f;
				timeDiff_L = 1000.0f;
				timeDiff_R = 1000.0f;
				
				manualTrick = "none";
				plantTrick = "none";
				
				if(inAir == false)
				{ 
					if(myStat != "bail" && isOkToInterrupt == true)
					{
						Debug.Log("isOkToInterrupt-> point2");
						
						sCommand = "crouch";
						push_command();
					}
				}
				else if(inAir == true)
				{
				
					if(mySpeed > 0.0f)
					{
						Debug.Log("inAir-> point1");
						
						check_key_combo();
						
						sCommand = "trick3"+dirPressed;
						push_command();
						
					}
				}
				
				
					// Kicking out of a grind: vert contact is locked for CONST.VERT_LOCK_TIME, the
					// grind ends cleanly, and the mover is nudged up and sideways before the kick
					// trick.
					if(isGrind == true)
					{
						Debug.Log("isGrind-> point3");
						
						isVertLocked = true;
						
						CancelInvoke("UnlockVertLock");
						Invoke("UnlockVertLock", CONST.VERT_LOCK_TIME);
						
						release_balance_grind ("grind", 0);
						
						
						if(mySpeed > 0.5f)
						{
							pop = Mathf.Max(CONST.MIN_KICK_POP, userProfileOllie); 
						}
						else
						{
							pop = 4.5f; 
						}
						
						m_trans.Translate(90.0f * Time.deltaTime, 90.0f * Time.deltaTime, 0, Space.Self);   //return to ground
						
						check_key_combo();
						
						sCommand = "trick3"+dirPressed;
						push_command();
					}
					
					if(isBalance == true)
					{
						// A plant ends with its end clip; a manual ends silently (code 2), and the
						// skater kicks out of it with a fresh pop.
						if(isPlant)
						{
							release_balance_grind ("balance", 0);
						}
						else
						{
							Debug.Log("isBalance-> point4");
							
							release_balance_grind ("balance", 2);
						
						
						if(mySpeed > 0.5f)
						{
							pop = Mathf.Max(CONST.MIN_KICK_POP, userProfileOllie); 
						}
						else
						{
							pop = 4.5f; 
						}
						
						
						m_trans.Translate(0, 90.0f * Time.deltaTime, 0, Space.Self);   
						
						
						
						check_key_combo();
						
						sCommand = "trick3"+dirPressed;
						push_command();
						}
					}
				
				// kickHold marks the press so that the release branch runs.
				kickHold = true;
				
				
			}
			else if(inAir == false && myStat == "idle")
			{ 
				// While button_3 is still held on the ground, a return to idle re-enters the
				// crouch.
				Debug.Log("crouch-> point5");
				
				sCommand = "crouch";
				push_command();
			}
		}
		
		
		
		//key_A
		if(!button_1)
		{
			// Releasing button_1 after a grab in the air plays the matching end clip. For any
			// other state no case matches, and sCommand keeps its previous value, normally the
			// "none" that push_command leaves behind.
			if(grabHold == true)
			{ 
				if(inAir == true)
				{
					switch(myStat)
					{
						case "trick1":
							sCommand = "trick1_end";
						break;
						case "trick1U":
							sCommand = "trick1U_end";
						break;
						case "trick1D":
							sCommand = "trick1D_end";
						break;
						case "trick1L":
							sCommand = "trick1L_end";
						break;
						case "trick1R":
							sCommand = "trick1R_end";
						break;
					}
					
					push_command();
				}
				
				grabHold = false;
			} 
		}
		else if(button_1 == true)
		{
			// Pressing button_1 starts a flatland trick on the ground (trick1G plus direction) or
			// a grab in the air (trick1 plus direction).
			if(grabHold == false)
			{
				timeDiff_U = 1000.0f;
				timeDiff_D = 1000.0f;
				timeDiff_L = 1000.0f;
				timeDiff_R = 1000.0f;
				
				manualTrick = "none";
				plantTrick = "none";
				
				if(inAir == false)
				{ 
					check_key_combo();
					
					sCommand = "trick1G"+dirPressed;
					push_command();
				}
				else if(inAir == true)
				{
					check_key_combo();
					
					sCommand = "trick1"+dirPressed;
					push_command();
				}
				
				// From a grind: vert lock, clean release, animOverride cleared and a sideways
				// nudge, then the flatland trick is pushed again after the idle that the release
				// pushed.
				if(isGrind == true)
				{
					isVertLocked = true;
						
					CancelInvoke("UnlockVertLock");
					Invoke("UnlockVertLock", CONST.VERT_LOCK_TIME);
					
					release_balance_grind ("grind", 0);
					animOverride = 0;
					
					m_trans.Translate(90.0f * Time.deltaTime, 0, 0, Space.Self);   
						
					check_key_combo();
					
					sCommand = "trick1G"+dirPressed;
					push_command();
				}
				
				// From a manual or plant, button_1 ends it with its end clip.
				if(isBalance == true)
				{
					release_balance_grind ("balance", 0);
				}
				
				grabHold = true;
			}
		}
		
		
		
		//key_B
		if(!button_4)
		{
			// Releasing button_4 ollies.
			if(jumpHold == true)
			{ 
				if(!inAir)
				{
					// A grounded ollie needs a near-flat surface probe: identity has Euler angles
					// (0,0,0) and passes, as does any rotation whose Euler angles total under 1
					// degree.
					if(lastSurfaceRot.eulerAngles.magnitude < 1.0f)
					{
						check_key_combo();
						
						sCommand = "trick4"+dirPressed;
						push_command();
					}
				}
				
				// From a grind, the ollie uses the vert lock, a clean release and an
				// up-and-sideways nudge; pop is set to 3.4 after push_command, replacing any
				// charged pop.
				if(isGrind == true)
				{
					isVertLocked = true;
						
					CancelInvoke("UnlockVertLock");
					Invoke("UnlockVertLock", CONST.VERT_LOCK_TIME);
					
					release_balance_grind ("grind", 0);
						
						
					m_trans.Translate(90.0f * Time.deltaTime, 90.0f * Time.deltaTime, 0, Space.Self);   
						
					check_key_combo();
					
					sCommand = "trick4"+dirPressed;
					push_command();
						
					pop = 3.4f;
				}
				
				// From a manual or plant, the balance ends silently (code 2) and the skater
				// ollies.
				if(isBalance == true)
				{
					release_balance_grind ("balance", 2);

						
						
					check_key_combo();
					
					sCommand = "trick4"+dirPressed;
					
					
					push_command();
				}
				
				jumpHold = false;
			} 
		}
		else if(button_4 == true)
		{
			// Pressing button_4 crouches on the ground; from a plant it ends the plant with its
			// end clip.
			if(jumpHold == false)
			{
				timeDiff_U = 1000.0f;
				timeDiff_D = 1000.0f;
				timeDiff_L = 1000.0f;
				timeDiff_R = 1000.0f;
				
				manualTrick = "none";
				plantTrick = "none";
				
				if(inAir == false)
				{ 
					sCommand = "crouch";
					push_command();
				}
				
				
				if(isBalance == true)
				{
					
						if(isPlant)
						{
							
							release_balance_grind ("balance", 0);
						}
					
				}
				
				jumpHold = true;
			}
			else if(inAir == false && myStat == "idle" && myStat != "crouch")
			{ 				
				// Holding button_4 on the ground re-crouches from idle.
				sCommand = "crouch";
				push_command();
			}
			
			// pop grows by 1 per frame, not per second, up to the profile's Ollie; with Ollie 6 it
			// is full after 6 frames.
			if(!inAir)
			{
				pop = Mathf.Min(pop + 1.0f, userProfileOllie);
			}
		}
		
		
	}
	
	/// <summary>
	/// Invoked by name after CONST.VERT_LOCK_TIME to clear the vert lock.
	/// </summary>
	private void UnlockVertLock()
	{
		Debug.Log("UnlockVertLock -> "+Time.time);
		isVertLocked = false;
	}
	
	
	//check spins
	private void count_spins()
	{
		// Outside a switch jump, a spin counts when the rendered skater's forward is more than 120
		// degrees from spinPeg's forward; spinPeg then switches between the front and back boxes
		// for the next count.
		if(!isSwitchJump)
		{
			float angleDiff = Vector3.Angle(r_trans.forward, spinPeg.forward);
			
			if(angleDiff > 120)
			{
				// The count caps at 6. Grinding or balancing forces it to 0, which matches no
				// multiplier case.
				spinCount = Mathf.Min(spinCount + 1, 6);
				
				if(isGrind == true || isBalance == true)
				{
					spinCount = 0;
				}
				
				// Shows the count as new-trick text and marks the current trick as not landed.
				score_script.format_string(spinCount.ToString(), "newtrick");
				
				score_script.trick_landed = false;
				
				//update SPIN multi
				switch(spinCount)
				{
					// The multiplier rises by 0.25 per counted turn, from 1.25 for one turn up to
					// 2.50 for six.
					case 1:
					score_script.increase_multiplier(1.25f);
					break;
					case 2: 
					score_script.increase_multiplier(1.50f);
					break;
					case 3: 
					score_script.increase_multiplier(1.75f);
					break;
					case 4: 
					score_script.increase_multiplier(2.00f);
					break;
					case 5: 
					score_script.increase_multiplier(2.25f);
					break;
					case 6: 
					score_script.increase_multiplier(2.50f);
					break;
				}
				
				switch(spinPeg.name)
				{
					case "proxy_colbox_f":
						spinPeg = bb_trans;
					break;
					case "proxy_colbox_b":
						spinPeg = bf_trans;
					break;
				}
			}
		}
		else if(isSwitchJump == true)
		{
			
			
			// During a switch jump the reference is cVec, which flips between world up and down
			// after each count; trick_landed is left as it is.
			float angleDiff = Vector3.Angle(r_trans.forward, cVec);
			
			if(angleDiff > 120)
			{
				spinCount = Mathf.Min(spinCount + 1, 6);
				
				if(isGrind == true || isBalance == true)
				{
					spinCount = 0;
				}
				
				score_script.format_string(spinCount.ToString(), "newtrick");
				
				//update SPIN multi
				switch(spinCount)
				{
					case 1:
					score_script.increase_multiplier(1.25f);
					break;
					case 2: 
					score_script.increase_multiplier(1.50f);
					break;
					case 3: 
					score_script.increase_multiplier(1.75f);
					break;
					case 4: 
					score_script.increase_multiplier(2.00f);
					break;
					case 5: 
					score_script.increase_multiplier(2.25f);
					break;
					case 6: 
					score_script.increase_multiplier(2.50f);
					break;
				}
				
				if(cVec == Vector3.up)
				{
					cVec = Vector3.down;
				}
				else if(cVec == Vector3.down)
				{
					cVec = Vector3.up;
				}
			
			}
			
		}
	}
	
	public void push_command()
	{
		// Maps sCommand to a clip and a priority for play_animation, then sets sCommand to "none".
		// Priorities: idle 1; leans and brake 2; push 3; crouch 4; ollie and bounce 5; kicks, air
		// grabs and shove-its 6; flatland tricks and grab ends 7; landing, off-balance and revert
		// 8; grinds and manuals 9; manual ends 10; bail 20; round end 100.
		switch(sCommand)
		{
			case "idle":
				play_animation("idle", 1);
			break;
			
			case "boredA":
				play_animation("boredA", 1);
			break;
			
			case "boredB":
				play_animation("boredB", 1);
			break;
			
			case "boredC":
				play_animation("boredC", 1);
			break;
			
			case "idle_air":
				play_animation("idle_air", 1);
			break;
			
			case "up":
				play_animation("push", 3);
			break;
			
			case "down":
				play_animation("brake", 2);
			break;
			
			case "lean_forward":
				play_animation("lean_forward", 2);
			break;
			
			case "lean_back":
				play_animation("lean_back", 2);
			break;
			
			case "lean_left":
				play_animation("lean_left", 2);
			break;
			
			case "lean_right":
				play_animation("lean_right", 2);
			break;
			
			case "crouch":
				play_animation("crouch", 4);
			break;
			
			case "bounce":
				play_animation("bounce", 5);
			break;
			
			case "land":
				play_animation("land", 8);
			break;
			
			case "offbalanceR":
				play_animation("offbalanceR", 8);
			break;
			
			case "offbalanceL":
				play_animation("offbalanceL", 8);
			break;
			
			case "revert":
				play_animation("revert", 8);
			break;
			
			case "bail":
				play_animation("bail", 20);
			break;
			
			case "trick4U":
				play_animation("trick4U", 6);
			break;
			
			// "trick4D" and "trick4" both request the ollie clip.
			case "trick4D":
				play_animation("ollie", 5);
			break;
			
			case "trick4L":
				play_animation("trick4L", 6);
			break;
			
			case "trick4R":
				play_animation("trick4R", 6);
			break;
			
			case "trick4": 
				play_animation("ollie", 5);
			break;
			
			case "trickBU": 
				play_animation("trickBU", 9);
			break;
			
			case "trickBD": 
				play_animation("trickBD", 9);
			break;
			
			case "trickBL": 
				play_animation("trickBL", 9);
			break;
			
			case "trickBR": 
				play_animation("trickBR", 9);
			break;
			
			case "trickBU_end":
				play_animation("trickBU_end", 10);
			break;
			
			case "trickBD_end":
				play_animation("trickBD_end", 10);
			break;
			
			case "trickBL_end":
				play_animation("trickBL_end", 10);
			break;
			
			case "trickBR_end":
				play_animation("trickBR_end", 10);
			break;
			
			// Grab and flatland commands set trickType to "grab", and kicks set it to "kick", even
			// when play_animation refuses the clip.
			case "trick1U":
				play_animation("trick1U", 6);
				trickType = "grab";
			break;
			
			case "trick1D":
				play_animation("trick1D", 6);
				trickType = "grab";
			break;
			
			case "trick1L":
				play_animation("trick1L", 6);
				trickType = "grab";
			break;
			
			case "trick1R":
				play_animation("trick1R", 6);
				trickType = "grab";
			break;
			
			case "trick1": 
				play_animation("trick1", 6);
				trickType = "grab";
			break;
			
			case "trick1U_end":
				play_animation("trick1U_end", 7);
			break;
			
			case "trick1D_end":
				play_animation("trick1D_end", 7);
			break;
			
			case "trick1R_end":
				play_animation("trick1R_end",7);
			break;
			
			case "trick1L_end":
				play_animation("trick1L_end", 7);
			break;
			
			case "trick1_end": 
				play_animation("trick1_end", 7);
			break;
			
			case "trick1GU":
				play_animation("trick1GU", 7);
				trickType = "grab";
			break;
			
			case "trick1GD":
				play_animation("trick1GD", 7);
				trickType = "grab";
			break;
			
			case "trick1GL":
				play_animation("trick1GL", 7);
				trickType = "grab";
			break;
			
			case "trick1GR":
				play_animation("trick1GR", 7);
				trickType = "grab";
			break;
			
			case "trick1G": 
				play_animation("trick1G", 7);
				trickType = "grab";
			break;
			
			case "trick1GU_end":
				play_animation("trick1GU_end", 7);
			break;
			
			case "trick2U":
				play_animation("trick2U", 9);
			break;
			
			case "trick2D": 
				play_animation("trick2D", 9);
			break;
			
			case "trick2R":
				play_animation("trick2R", 9);
			break;
			
			case "trick2L":
				play_animation("trick2L", 9);
			break;
			
			case "trick2": 
				play_animation("trick2", 9);
			break;
			
			case "trick3U":
				play_animation("trick3U", 6);
				trickType = "kick";
			break;
			
			case "trick3D":
				play_animation("trick3D", 6);
				trickType = "kick";
			break;
			
			case "trick3L":
				play_animation("trick3L", 6);
				trickType = "kick";
			break;
			
			case "trick3R":
				play_animation("trick3R", 6);
				trickType = "kick";
			break;
			
			case "trick3": 
				play_animation("trick3", 6);
				trickType = "kick";
			break;
			
			// The round end uses priority 100, so no other command can outrank it.
			case "roundend":
				play_animation("roundend", 100);
			break;
		}
		
		
		// sCommand is cleared after every call, whatever the outcome.
		sCommand = "none";
		
	} 
	
	
	/// <summary>
	/// Applies the sideways push from the side rays. fx decays at 6 per second and moves the mover
	/// along its local x axis each frame; at 60 fps with fx 0.4 the mover shifts 0.3, 0.2 and 0.1
	/// units on successive frames, 0.6 in total. fy is a separate timer that decays at 1.8 per
	/// second; once it reaches 0, passing is allowed again and a bump's steering cancel ends.
	/// </summary>
	private void resolve_pos()
	{
		if(fx > 0.0f)
		{
			fx = Mathf.Max(fx - 6.0f * Time.deltaTime, 0.0f);
		}
		
		if(fy > 0.0f)
		{
			fy = Mathf.Max(fy - 1.8f * Time.deltaTime, 0.0f);
		}
		else
		{
			isOkToPass = true;
			
			switch(navMode)
			{
				case "cancelled_bump":
					navMode = "normal";
				break;
			}
		}
		
		
		
		switch(px)
		{
			case "left":
				m_trans.Translate(fx * 60.0f * Time.deltaTime, 0, 0, Space.Self);
			break;
			
			case "right":
				m_trans.Translate(-fx * 60.0f * Time.deltaTime, 0, 0, Space.Self);
			break;
		}
	} 
	
	
	/// <summary>
	/// Turns the skater around and swaps stance, but only on the ground and outside bail and lean
	/// states. Bailing or leaning just zeroes the speed, and in the air nothing changes. rType 0 is
	/// a revert; rType 1 is a bump off a wall, which also counts bumps and may respawn.
	/// </summary>
	private void rotate_180(int rType)
	{
		if(myStat != "bail" && myStat !="lean_right" && myStat !="lean_left")
		{
			
			// On the ground, a revert ends any balance silently, plays the revert clip and scores
			// it as perfect.
			if(!inAir)
			{
				if(isBalance)
				{
					
					release_balance_grind ("balance", 2);
				}
				
				sCommand = "revert";
				push_command();
				
					score_script.check_tricklist("perfect");
			}
			else
			{
				return;//fix position
			}
			
		
			m_trans.Rotate(0,180,0);
			
			// vRot takes the new yaw before the -8-degree nudge, so the steering target sits 8
			// degrees off the mover's final yaw.
			vRot = m_trans.eulerAngles.y;
			
			switch_stance();
			
			switch(rType)
			{
				case 0:
					isRevert = true;
					m_trans.Rotate(0, -8, 0);
				break;
				
				case 1:
					// The first bump starts the count. Later bumps within
					// CONST.BUMP_TIME_THRESHOLD seconds of the previous one add to it, and slower
					// ones reset it to 0.
					if(bumpCount == 0)
					{
						bumpCount = 1;
						lastBump =  Time.time;
					}
					else
					{
						float t = Time.time;
						float d = t - lastBump;
						
						
						
						if(d < CONST.BUMP_TIME_THRESHOLD)
						{
							bumpCount= Mathf.Min(bumpCount + 1, CONST.BUMP_RESET_COUNT);
							lastBump = Time.time;
							
							Debug.Log("bumpCount-> "+bumpCount);
						}
						else
						{
							bumpCount = 0;
							lastBump = Time.time;
						}
						
						// Reaching CONST.BUMP_RESET_COUNT respawns the skater and leaves the
						// switch, skipping the bump speed settings below.
						if(bumpCount >= CONST.BUMP_RESET_COUNT)
						{
							bumpCount = 0;
							lastBump =  Time.time;
							
							mySpeed = 0.0f;
							isRestarting = true;
							restart();
							break;
						}
					}
					
					// A bump zeroes bumpFactor, so the push cap in boost_skater restarts from
					// nothing, and sets the speed to CONST.SPEED_AFTER_BUMP.
					bumpFactor = 0.0f;
					
					
					m_trans.Rotate(0, -8, 0);
					mySpeed = CONST.SPEED_AFTER_BUMP;
				break;
			}
			
			
			// Every accepted turn switches the camera to the slower follow for about 1.7 seconds.
			cfollowType = 1;
			fTimer = 0.0f;
		}
		else
		{
			// Bailing or leaning: the speed drops to 0 and nothing turns.
			mySpeed = 0;
		}
	}
	
	/// <summary>
	/// Mirrors the skater between stances by flipping the x scale of the mover, the rendered skater
	/// and the ground proxy, swaps in the matching textures and updates the stance button. The
	/// label reads "Switch" whenever the stance differs from the profile's home stance; for a goofy
	/// profile, home is the mirrored state that restart puts it in.
	/// </summary>
	private void switch_stance()
	{
		if(!isSwitched)
		{
			r_trans.localScale = new Vector3(-1.0f, r_trans.localScale.y, r_trans.localScale.z);
			g_trans.localScale = new Vector3(-1.0f, g_trans.localScale.y, g_trans.localScale.z);
			m_trans.localScale = new Vector3(-1.0f, m_trans.localScale.y, m_trans.localScale.z);
			
			isSwitched = true;
			
			sk_mat.mainTexture = outfitB;
			board_mat.mainTexture = boardB;
			
			if(currentProfile.StanceState == StanceType.Goofy)
			{
				score_script.toggle_button_state("stance", "Goofy");
			}
			else
			{
				score_script.toggle_button_state("stance", "Switch");
			}
		}
		else if(isSwitched == true)
		{
			r_trans.localScale = new Vector3(1.0f, r_trans.localScale.y, r_trans.localScale.z);
			g_trans.localScale = new Vector3(1.0f, g_trans.localScale.y, g_trans.localScale.z);
			m_trans.localScale = new Vector3(1.0f, m_trans.localScale.y, m_trans.localScale.z);
			
			isSwitched = false;
			
			sk_mat.mainTexture = outfitA;
			board_mat.mainTexture = boardA;
			
			if(currentProfile.StanceState == StanceType.Regular)
			{
				score_script.toggle_button_state("stance", "Regular");
			}
			else
			{
				score_script.toggle_button_state("stance", "Switch");
			}
		}
	}
	
	/// <summary>
	/// Moves the skater by one frame. map_terrain first places the surface target and the ground
	/// proxy, and grinding hands the motion to rail_script. The surfaceType branch then applies
	/// ground friction, slope, steering and alignment, air lift and gravity, vert climbing or a
	/// reset, and finally copies the mover's position onto the rendered skater.
	/// </summary>
	private void move_skater()
	{
		// Rotation blend taken before anything changes this frame; it is applied to the rendered
		// skater later at 18 × deltaTime.
		Quaternion rFollow = Quaternion.Slerp(r_trans.rotation, m_trans.rotation, 18.0f * Time.deltaTime);
		
		map_terrain();
		
		if(isGrind == true)
		{
			rail_script.follow_nodes();
			r_trans.rotation = m_trans.rotation;
			
			// Grinding in a valid special area in career mode unlocks the special-trick
			// achievement unless the profile already has it for this level; when UnlockAchievement
			// returns 4, the next level is unlocked too.
			if(SkatingAchievementHandler.INSTANCE.HasValidSpecialArea() && CONST.GAME_MODE == GameMode.Career && !currentProfile.HasAchievedByLevel(UnlockKey.Achievement_Sp_Trick,currentProfile.LevelIndex))
			{
				Debug.Log("Special Trick done!");
				
				int justReached = currentProfile.UnlockAchievement(UnlockKey.Achievement_Sp_Trick);
				
				score_script.add_to_msgQ(new MSGPack("trickGoal", UIMSGPriority.P8,string.Empty));
				score_script.add_to_msgQ(new MSGPack("Achievement", UIMSGPriority.P7,string.Empty));
				
				if(justReached == 4)
				{
					score_script.add_to_msgQ(new MSGPack("LocationUnlocked", UIMSGPriority.P6,string.Empty));
					currentProfile.UnlockLevel(currentProfile.LevelIndex + 1,false);
				}
			}
		}
		
		switch(surfaceType)
		{
			case "normal":
				check_terrainHeight();
				
				if(!isGrind)
				{
					resolve_pos();
					
					// Distances from the terrain mapper. If the ground proxy is more than 0.3
					// units farther away than the mover, the board is treated as having left the
					// surface and check_animation marks it airborne; otherwise check_landing can
					// settle a landing.
					float mDist = Vector3.Distance(t_trans.position, m_trans.position);
					float gDist = Vector3.Distance(t_trans.position, g_trans.position);
					float hDiff = gDist - mDist;
					
					if(mDist + 0.3 < gDist)
					{
						if(!inAir)
						{
							if(!isGrind)
							{
								check_animation();
							}
						}
					}
					else if(lastSurface == "normal" && !isGrind)
					{
						check_landing(hDiff);
					}
				}
				
				if(!inAir)
				{
					if(!isGrind)
					{
						float sRatio;
						
						// Ground friction per 60 Hz frame is CONST.S_RATIO_BAIL while bailing and
						// CONST.S_RATIO_NORM otherwise, and there is none during a push.
						switch(myStat)
						{
							case "bail":
								sRatio = CONST.S_RATIO_BAIL;
							break;
							default:
								sRatio = CONST.S_RATIO_NORM;
							break;
						}
						
						if(mySpeed > 0.0f)
						{
							isMoving = true;
							
							if(myStat != "push")
							{
								mySpeed = Mathf.Max(mySpeed - sRatio * 60.0f * Time.deltaTime, 0.0f);
							}
						}
						else
						{
							isMoving = false;
						}
						
						// Burst speed fades quickly, losing 20 × deltaTime of what remains each
						// frame.
						speedBurst = Mathf.Lerp(speedBurst, 0.0f, Time.deltaTime * 20.0f);
						
						// Speed is clamped to the profile speed here; the downhill step below can
						// then add past it, up to PLAYER_CONST.MAX_SPEED ×
						// CONST.BURST_MULTI_FACTOR.
						mySpeed = Mathf.Clamp(mySpeed, 0.0f, userProfileSpeed);
						
						// fAngle is 90 on flat ground; above 91 the nose points downhill and below
						// 89 uphill. Example: a 10-degree downhill gives fAngle 100, tilt 10 and,
						// in game mode, slopeAccel = min(10 × 0.0025, 0.04) = 0.025.
						float fAngle = Vector3.Angle(bf_trans.forward, Vector3.up);
						float tilt = fAngle - 90.0f;
						float slopeAccel = 0.0f;
						
						// Downhill clears the round-end readiness and the revert flag; at 95 or
						// more, an idle skater leans forward.
						if(fAngle > 91.0f)
						{
							tiltDir = "tiltDown";
							isReadyToEnd = false;
							isRevert = false;
							
							if(!isGrind && !isBalance && myStat == "idle" && fAngle >= 95.0f)
							{
								sCommand = "lean_forward";
								push_command();
							}
						}
						else if(fAngle < 89.0f)
						{
							// Uphill removes 0.3 speed per second, and at 70 or less an idle
							// skater leans back.
							tiltDir = "tiltUp";
							isReadyToEnd = false;
							
							mySpeed = Mathf.Max(mySpeed - 0.3f * Time.deltaTime, 0.0f);
							
							if(!isGrind && !isBalance && myStat == "idle" && fAngle <= 70.0f)
							{
								sCommand = "lean_back";
								push_command();
							}
						}
						else
						{
							// Only the 89–91 band counts as level: it allows the round to end,
							// clears the revert flag and the inclined and revert steering cancels,
							// and returns a leaning skater to idle.
							tiltDir = "levelled";
							isReadyToEnd = true;
							isRevert = false;
							
							switch(navMode)
							{
								case "cancelled_inclined":
									navMode = "normal";
								break;
								case "cancelled_revert":
									navMode = "normal";
								break;
							}
							
							if(!isGrind && !isBalance && (myStat == "lean_forward" || myStat == "lean_back"))
							{
								animOverride = 0;
								sCommand = "idle";
								push_command();
							}
						}
						
						// Turning off a rolled surface is allowed, except uphill on a ramp
						// collider with fAngle of 50 or less.
						bool isOkToTurn = false;
						
						switch(tiltDir)
						{
							case "tiltUp":
								if(colName.IndexOf("ramp") > -1)
								{
									if(fAngle > 50.0f)
									{
										isOkToTurn = true;
									}
								}
								else
								{
									isOkToTurn = true;
								}
							break;
							default:
								isOkToTurn = true;
							break;
						}
						
						if(isOkToTurn)
						{
							// On a wall collider, the mover yaws at 300 degrees per second, in a
							// direction set by whether the ground proxy's roll is past 180, and
							// steering is suspended. Elsewhere it yaws at 180 degrees per second,
							// but only when the roll is between 40 and 320 degrees.
							if(colName.IndexOf("wall") > -1)
							{
								if(g_trans.eulerAngles.z >= 0.0f && g_trans.eulerAngles.z <= 359.0f)
								{
									navMode = "cancelled_inclined";
									
									if(g_trans.eulerAngles.z >= 180.0f)
									{
										m_trans.Rotate(0.0f, 300.0f * Time.deltaTime, 0.0f);
									}
									else
									{
										m_trans.Rotate(0.0f, -300.0f * Time.deltaTime, 0.0f);
									}
								}
							}
							else
							{
								if(g_trans.eulerAngles.z >= 40.0f && g_trans.eulerAngles.z <= 320.0f)
								{
									if(g_trans.eulerAngles.z >= 180.0f)
									{
										m_trans.Rotate(0.0f, 180.0f * Time.deltaTime, 0.0f);
									}
									else
									{
										m_trans.Rotate(0.0f, -180.0f * Time.deltaTime, 0.0f);
									}
								}
							}
						}
						
						// Slope acceleration applies during play; after the round ends it applies
						// only off level ground.
						switch(gMode)
						{
							case "game":
								slopeAccel = Mathf.Min(tilt * 0.0025f, 0.04f);
							break;
							case "roundend":
								if(tiltDir != "levelled")
								{
									slopeAccel = Mathf.Min(tilt * 0.0025f, 0.04f);
								}
								else
								{
									slopeAccel = 0.0f;
								}
							break;
						}
						
						// A manual or plant bails when the nose is within 25 degrees of straight
						// up or 30 degrees of straight down.
						if((fAngle < 25.0f || fAngle > 150.0f) && isBalance)
						{
							release_balance_grind ("balance", 1);
							score_script.check_tricklist("bail");
						}
						
						// Stopped on an uphill, the skater reverts (rType 0) unless already
						// reverting.
						switch(tiltDir)
						{
							case "tiltUp":
								if(mySpeed <= 0.0f && !isRevert)
								{
									navMode = "cancelled_revert";
									rotate_180(0);
								}
							break;
							case "tiltDown":
								// Downhill adds slopeAccel per 60 Hz frame, plus any burst.
								mySpeed = Mathf.Min(mySpeed + slopeAccel * 60.0f * Time.deltaTime + speedBurst, PLAYER_CONST.MAX_SPEED * CONST.BURST_MULTI_FACTOR);
							break;
						}
						
						// The mover takes the ground proxy's position unless a steep surface has
						// cleared isOkToLand.
						if(isOkToLand)
						{
							m_trans.position = g_trans.position;
						}
						
						rot_follow.rotation = Quaternion.Slerp(rot_follow.rotation, g_trans.rotation, 15.0f * Time.deltaTime);
						// The steering target is set to a yaw of vRot degrees about the ground
						// normal.
						rot_follow.rotation = Quaternion.AngleAxis(vRot, g_trans.up);
						
						// steerRot moves toward that target by pressureX × 60 × deltaTime, that is
						// pressureX of the way per 60 Hz frame.
						Quaternion steerRot = Quaternion.Slerp(m_trans.rotation, rot_follow.rotation, pressureX * 60.0f * Time.deltaTime);
						
						if(!isRevert)
						{
							if(!isPlant)
							{
								if(navMode == "normal")
								{
									// Steering smoothing grows with speed: at half the profile
									// speed the factor is 0.5, clamped to
									// CONST.MIN_ROT_SMOOTHING–CONST.MAX_ROT_SMOOTHING. It needs
									// navMode "normal" and no revert or plant.
									m_trans.rotation = Quaternion.Slerp(m_trans.rotation, steerRot, Mathf.Clamp(mySpeed / userProfileSpeed, CONST.MIN_ROT_SMOOTHING, CONST.MAX_ROT_SMOOTHING));
								}
								
								// The mover's up axis is then turned onto the ground normal,
								// keeping its heading.
								Quaternion alignRot = Quaternion.FromToRotation(m_trans.up, g_trans.up);
								m_trans.rotation = alignRot * m_trans.rotation;
							}
						}
						
						r_trans.rotation = rFollow;
						
						// Random.Range with integers excludes the upper bound, so it gives 1, 2 or
						// 3: 1 plays boredA, 3 boredC and 2 boredB.
						int rnd = Random.Range(1, 4);
						
						if(myStat == "idle" && mySpeed <= 0.0f)
						{
							// Bored clips start after 10 idle seconds. The return to idle after
							// each one resets elapsedTime, so they repeat roughly every 10 seconds
							// plus the clip length.
							float idleTime = Time.time - elapsedTime;
							
							if(idleTime > 10.0f)
							{
								animOverride = 0;
								
								switch(rnd)
								{
									case 1:
										sCommand = "boredA";
									break;
									case 3:
										sCommand = "boredC";
									break;
									default:
										sCommand = "boredB";
									break;
								}
								
								push_command();
							}
						}
					}
				}
				else if(inAir == true)
				{
					// In the air, speed bleeds 0.36 per second but stays at 0.01 or more, and pop
					// bleeds 5.4 per second.
					if(mySpeed > 0.0f)
					{
						mySpeed = Mathf.Max(mySpeed - 0.36f * Time.deltaTime, 0.01f);
					}
					
					pop = Mathf.Max(pop - 5.4f * Time.deltaTime, 0.0f);
					
					// While pop is large, gravity is pop − 7.8 × deltaTime, so rise = 7.8 ×
					// deltaTime + speed / 5 and pop cancels out; at 60 fps with speed 1, rise is
					// 0.13 + 0.2 = 0.33 units per frame. Once pop − 7.8 × deltaTime falls below
					// CONST.GRAVITY, rise becomes pop + speed / 5 − CONST.GRAVITY.
					float gravity = Mathf.Max(pop - 7.8f * Time.deltaTime, CONST.GRAVITY);
					float lift = pop + mySpeed / 5.0f;
					float rise = lift - gravity;
					
					// A local pitch above 180 degrees is raised by 180 degrees per second toward
					// 359, levelling the board in the air.
					if(m_trans.localEulerAngles.x > 0.0f)
					{
						if(m_trans.localEulerAngles.x > 180.0f)
						{
							m_trans.localEulerAngles = new Vector3(Mathf.Min(m_trans.localEulerAngles.x + 180.0f * Time.deltaTime, 359.0f), m_trans.localEulerAngles.y, m_trans.localEulerAngles.z);
						}
					}
					
					m_trans.Translate(0.0f, rise * 60.0f * Time.deltaTime, 0.0f, Space.World);
					
					// During a spin, the rendered skater keeps its own rotation so that the spin
					// is visible.
					if(!isSpin)
					{
						r_trans.rotation = rFollow;
					}
				}
				
				// Forward motion along the mover's local z axis at mySpeed per 60 Hz frame, except
				// while the rail handler is moving it.
				if(!isGrind)
				{
					m_trans.Translate(0.0f, 0.0f, mySpeed * 60.0f * Time.deltaTime, Space.Self);
				}
				
				r_trans.position = m_trans.position;
			break;
			
			// Vert and switch surfaces. Once aligned to a switch the skater is airborne and climbs
			// while speed falls 1.8 per second, not below 0.1, until it reaches 0.2; it then
			// descends along switch_ptr while speed rises 0.9 per second up to 2. Example:
			// entering at 1.35, the climb lasts about (1.35 − 0.2) / 1.8 ≈ 0.64 seconds.
			case "vert":
			case "switch":
				if(!isGrind)
				{
					if(isAlignedToSwitch)
					{
						inAir = true;
						
						switch(switchJumpDir)
						{
							case "up":
								mySpeed = Mathf.Max(mySpeed - 1.8f * Time.deltaTime, 0.1f);
								
								if(mySpeed <= 0.2f && switchJumpDir == "up")
								{
									switchJumpDir = "down";
								}
							break;
							case "down":
								m_trans.rotation = switch_ptr.rotation;
								mySpeed = Mathf.Min(mySpeed + 0.9f * Time.deltaTime, 2.0f);
							break;
						}
						
						// Each frame the mover restarts from the ground proxy and is then pushed
						// forward.
						m_trans.position = g_trans.position;
						m_trans.Translate(0.0f, 0.0f, mySpeed * 60.0f * Time.deltaTime, Space.Self);
					}
					
					r_trans.position = m_trans.position;
				}
			break;
			
			// Reset: speed becomes 0.5, the mover steps 0.5 units toward x = 0 and sits at bumpY +
			// 1, every proxy keeps only its yaw, and the surface returns to normal for the next
			// frame.
			case "reset":
				mySpeed = 0.5f;
				
				float xPos = m_trans.position.x;
				
				if(xPos >= 0.0f)
				{
					m_trans.position = new Vector3(xPos - 0.5f, m_trans.position.y, m_trans.position.z);
				}
				else
				{
					m_trans.position = new Vector3(xPos + 0.5f, m_trans.position.y, m_trans.position.z);
				}
				
				m_trans.position = new Vector3(m_trans.position.x, bumpY + 1.0f, m_trans.position.z);
				
				sr2_trans.position = m_trans.position;
				g_trans.position = m_trans.position;
				r_trans.position = m_trans.position;
				
				float yRot = m_trans.eulerAngles.y;
				
				sr2_trans.eulerAngles = new Vector3(0.0f, yRot, 0.0f);
				g_trans.eulerAngles = new Vector3(0.0f, yRot, 0.0f);
				m_trans.eulerAngles = new Vector3(0.0f, yRot, 0.0f);
				r_trans.eulerAngles = new Vector3(0.0f, yRot, 0.0f);
				
				surfaceType = "normal";
			break;
		}
		
		// Above CONST.BUMP_RESET_SPEED, the bump count is cleared.
		if(mySpeed > CONST.BUMP_RESET_SPEED)
		{
			bumpCount = 0;
		}
	}
	
	/// <summary>
	/// Invoked by name after an input-lock delay to clear isMoveingLock.
	/// </summary>
	void UnlockMoving()
	{
		isMoveingLock = false;
	}
	
	/// <summary>
	/// Public mode switch for vert and rail contact: 0 returns to normal riding, 1 starts a switch
	/// jump up a vert, 2 starts riding a vert rail, 3 lands a plant on a vert, and 4 drops onto the
	/// surface below the terrain mapper. Modes 2–4 move rail_script.vObj to y −1000.
	/// </summary>
	public void switch_transition(int whatMode)
	{
		Debug.Log("switch_transition -> "+whatMode);
		
		RaycastHit hit = new RaycastHit();
		Vector3 hPoint = Vector3.zero;
		
		switch(whatMode)
		{
			case 0:
				switchJumpDir = "none";
				isAlignedToSwitch = false;
				isSwitchJump = false;
				isOkToCast = true;
				surfaceType = "normal";
				
				lastSwitchTime = Time.time;
				
				ui_script.reset_values();
				
				isMoveingLock = true;
				
				// Leaving a vert with an even spin count, including zero, swaps stance unless
				// grinding.
				if(spinCount % 2 == 0 && !isGrind)
				{
					switch_stance();
				}
				
				// The burst equals the profile speed plus CONST.BURST_SPEED_PER percent of it;
				// with speed 2 and 50 percent it is 3, and it then fades on the ground.
				speedBurst = userProfileSpeed + userProfileSpeed * CONST.BURST_SPEED_PER / 100.0f;
				
				CancelInvoke("UnlockMoving");
				// Movement input stays locked for CONST.VERT_INPUT_LOCK seconds.
				Invoke("UnlockMoving", CONST.VERT_INPUT_LOCK);
				
			break;
			
			case 1:
				// Entering the vert marks the skater airborne and aligns the mover with the ground
				// proxy.
				check_animation();
				m_trans.rotation = g_trans.rotation;
				
				
				// Any speed of 1.25 or more becomes exactly 1.35, so speeds from 1.25 up to 1.35
				// are raised.
				if(mySpeed >= 1.25f)
				{
					//if speed was more than 1.5 speed will be set to 1.35
					//this will prevent the skater from breaking easiliy.
					mySpeed = 1.35f;
					
				}
				
				
				switchJumpDir = "up";
				isSwitchJump = true;
				isOkToCast = false;
				
				cVec = Vector3.up;
				
				surfaceType = "switch";	
			break;
			
			case 2: //ride-able rails
				// Moving the rail handler's vObj to y −1000 puts it out of reach; check_surface
				// raises it to 0 on ramps.
				rail_script.vObj.position = new Vector3(rail_script.vObj.position.x, -1000.0f, rail_script.vObj.position.z);
				switchVec = m_trans.position;
				
				// The surface target goes to the world origin, pop is set to 2 and the speed is
				// capped at 1.
				sr2_trans.position =  new Vector3(0, 0, 0);
				
				switchJumpDir = "none";
				pop = 2.0f;
				
				if(mySpeed >= 1.0f)
				{
					mySpeed = 1.0f; //make smooth buti wala na muna
				}
				
				isAlignedToSwitch = false;
				isSwitchJump = false;
				isOkToCast = true;
			break;
			
			case 3: //do trick in middle of vert
				rail_script.vObj.position = new Vector3(rail_script.vObj.position.x, -1000.0f, rail_script.vObj.position.z);
				switchVec = m_trans.position;
				
				// Plant: a ray straight down from the mover finds the ground. With no hit, hPoint
				// stays (0,0,0) and every proxy drops to height 0.
				if(Physics.Raycast(m_trans.position, Vector3.down, out hit, 100.0f))
				{
					hPoint = hit.point;
				}
				
				sr2_trans.position = new Vector3(sr2_trans.position.x, hPoint.y, sr2_trans.position.z);
				
				g_trans.position = new Vector3(g_trans.position.x, hPoint.y, g_trans.position.z);
				
				m_trans.position = new Vector3(m_trans.position.x, hPoint.y, m_trans.position.z);
				// The rendered skater sits 1 unit lower than the other proxies during the plant.
				r_trans.position = new Vector3(r_trans.position.x, hPoint.y - 1.0f, r_trans.position.z);
				
				isPlant = true;
				
				// Plays the armed plant, trickBL or trickBR; when "none" is armed, no command case
				// matches.
				sCommand = plantTrick;
		
				push_command();
				
				// Keeps only the yaw, turns 180 degrees and stops the skater.
				m_trans.rotation = Quaternion.Euler(0.0f, m_trans.eulerAngles.y, 0.0f);
				m_trans.Rotate(0, 180, 0);
				
				
				mySpeed = 0.0f;
				
			break;
			
			case 4:
				rail_script.vObj.position = new Vector3(rail_script.vObj.position.x, -1000.0f, rail_script.vObj.position.z);
				switchVec = m_trans.position;
				
				
				sr2_trans.position = m_trans.position;
				
				// Mode 4 places the surface target on whatever lies within 100 units under the
				// terrain mapper, or at the origin if nothing does.
				if(Physics.Raycast(t_trans.position, Vector3.down, out hit, 100.0f))
				{
					hPoint = hit.point;
				}
				
				sr2_trans.position = hPoint;
				
				isSwitchJump = false;
				isOkToCast = true;
			break;
		}
		
		
		
		
	}
	
	
	/// <summary>
	/// Applies a command as a state. It is refused unless isOkToInterrupt is true and the level is
	/// higher than animOverride. An accepted command cancels any pending releaseLock, records its
	/// level, sets myStat and nextAnim (which blend_animations crossfades) and, for timed clips,
	/// schedules releaseLock after the clip length. States without that invoke, such as crouch,
	/// leans, grabs, grinds and manuals, last until a higher command or a release path replaces
	/// them.
	/// </summary>
	private void play_animation(string anim, int animLevel)
	{
		if(isOkToInterrupt == true)
		{
				// blendFactor is reset even when the level check below fails.
				blendFactor = 0.2f;	
				
			if(animLevel > animOverride)
			{
				if(isPlaying == true)
				{
					CancelInvoke("releaseLock");
					isPlaying = false;
				}
				
				// The level is stored before the case runs; the bored clips then lower it to 0.
				animOverride = animLevel;
	
				
				switch(anim)
				{
					// Idle keeps level 1 and restarts the idle timer used for bored clips.
					case "idle":
						myStat = "idle";
						nextAnim = "idle";
						isOkToInterrupt = true;
						animOverride = 1;
						
						
						elapsedTime =  Time.time;
						
						animClass = "land";
					break;
						// The air idle uses air_idle2 and class "air", so check_animation leaves
						// it alone.
						case "idle_air":
						myStat = "idle";
						nextAnim = "air_idle2";
						isOkToInterrupt = true;
						animOverride = 1;
					
						animClass = "air";
					break;
					// Bored clips use level 0, so even idle can replace them; when they end,
					// releaseLock returns to idle.
					case "boredA":
						myStat = "boredA";
						nextAnim = "boredA";
						isOkToInterrupt = true;
						isPlaying = true;
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						
						animOverride = 0;
						
						elapsedTime =  Time.time;
						animClass = "land";
					
						SkatingVoiceOverHandler.Instance.PlayNoActivitySFX();
					break;
					
					
					case "boredB":
						myStat = "boredB";
						nextAnim = "boredB";
						isOkToInterrupt = true;
						isPlaying = true;
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						
						
						elapsedTime =  Time.time;
						animOverride = 0;
						animClass = "land";
					
						SkatingVoiceOverHandler.Instance.PlayNoActivitySFX();
					
					break;
					
					
					case "boredC":
						myStat = "boredC";
						nextAnim = "boredC";
						
						isOkToInterrupt = true;
						isPlaying = true;
						
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						elapsedTime =  Time.time;
						animOverride = 0;
						animClass = "land";
					
						SkatingVoiceOverHandler.Instance.PlayNoActivitySFX();
					break;
					
					// The round end slows a moving skater to 0.2 and cannot be interrupted;
					// releaseLock does nothing for this state.
					case "roundend":
						if(mySpeed > 0.0f)
						{
							mySpeed = 0.2f;
						}
						
						myStat = "roundend";
						nextAnim = "game_end";
						isOkToInterrupt = false;
						isPlaying = true;
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						animClass = "land";
						
						Debug.Log("roundend");
					break;
					
					// One push_cycle length later, releaseLock returns to idle unless another push
					// has started.
					case "push":
						nextAnim = "push_cycle";
						myStat = "push";
						isOkToInterrupt = true;
						isPlaying = true;
						
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						sound_script.play_audio("push");
						animClass = "land";
					break;
					
					// Re-entering lean_forward keeps the current clip.
					case "lean_forward":
						if(myStat != "lean_forward")
						{
							myStat = "lean_forward";
							nextAnim = "lean_forward";
							
							isOkToInterrupt = true;
						}
						
						animClass = "land";
					break;
					
					// Leaning back plays the crouch clip.
					case "lean_back":
						myStat = "lean_back";
						nextAnim = "crouch";
						
						isOkToInterrupt = true;
						
						animClass = "land";
					break;
					
					// Because switch stance mirrors the model, the left and right clips swap when
					// isSwitched is true; standing still uses the kickturn start clips instead of
					// the leans.
					case "lean_left":
						myStat = "lean_left";
						if(!isSwitched)
						{
							
							if(mySpeed > 0.0f)
							{
								nextAnim = "lean_left";
							}
							else
							{
								nextAnim = "kickturn_left_start";
							}
						}
						else if(isSwitched == true)
						{
							if(mySpeed > 0.0f)
							{
								nextAnim = "lean_right";
							}
							else
							{
								nextAnim = "kickturn_right_start";
							}
						}
						
						isOkToInterrupt = true;
						
						animClass = "land";
					break;
					
					case "lean_right":
						myStat = "lean_right";
						if(!isSwitched)
						{
							if(mySpeed > 0.0f)
							{
								nextAnim = "lean_right";
							}
							else
							{
								nextAnim = "kickturn_right_start";
							}
						}
						else if(isSwitched == true)
						{
							if(mySpeed > 0.0f)
							{
								nextAnim = "lean_left";
							}
							else
							{
								nextAnim = "kickturn_left_start";
							}
						}
						
						isOkToInterrupt = true;
						
						animClass = "land";
					break;
					
					// Braking takes effect only when moving. The repeated brake commands that
					// check_keys sends while down is held are refused, because isOkToInterrupt is
					// false and the level is already 2, so speed drops by CONST.BREAK_FACTOR × 60
					// × deltaTime once per brake clip.
					case "brake":
						if(mySpeed > 0.0f)
						{
							myStat = "brake";
							
							mySpeed = Mathf.Max(mySpeed - CONST.BREAK_FACTOR * 60.0f * Time.deltaTime, 0.0f);
							
							nextAnim = "brake";	
							
							isOkToInterrupt = false;
							isPlaying = true;
							Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
							
							if(mySpeed > CONST.MIN_SPEDD_BREAK_FX)
							{
								sound_script.play_audio("break");
							}
						}
						animClass = "land";
					break;
					
					case "crouch":
						myStat = "crouch";
						nextAnim = "crouch";
						
						isOkToInterrupt = true;
						
						animClass = "land";
					break;
					
					// Bounce off a wall: cannot be interrupted for the length of the bouncewall
					// clip.
					case "bounce":
						myStat = "bounce";
						nextAnim = "bouncewall";
						
						isOkToInterrupt = false;
						
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						animClass = "land";
					break;
						
					// Nollie: a lift of 72 × deltaTime, 1.2 units at 60 fps, starts the jump.
					case "trick4U":
						myStat = "trick4U";
		
						m_trans.Translate(0.0f, 72.0f * Time.deltaTime, 0.0f, Space.Self);
						
						nextAnim = "nollie";
						isOkToInterrupt = false;
						isPlaying = true;
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						sound_script.play_audio("ollie");
		
						
						animClass = "both";
						score_script.compute_base_score(myStat);
					break;
			
					// Sets its own pop of 5 and a larger lift of 120 × deltaTime.
					case "trick4D":
						myStat = "trick4D";
	
						pop = 5.0f; 
						
						m_trans.Translate(0.0f, 120.0f * Time.deltaTime, 0.0f, Space.Self);
		
						nextAnim = "ollie_up";
						isOkToInterrupt = true;
						sound_script.play_audio("ollie");
		
						animClass = "both";
						score_script.compute_base_score(myStat);
					break;
					
					// Shove-its set isTrick and play the ollie sound only when started on the
					// ground; they are scored in releaseLock.
					case "trick4R":
						myStat = "trick4R";
						
						nextAnim = "shoveit_FS";
						isOkToInterrupt = false;
						isPlaying = true;
						
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						if(!inAir)
						{
							isTrick = true;
							sound_script.play_audio("ollie");
						}
		
						animClass = "land";
						
					break;
					
					case "trick4L":
						myStat = "trick4L";

						nextAnim = "shoveit_BS";
						isOkToInterrupt = false;
						isPlaying = true;
						
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						if(!inAir)
						{
							isTrick = true;
							sound_script.play_audio("ollie");
						}
		
						animClass = "land";
					break;
						
					// The ollie uses the pop charged while button_4 was held.
					case "ollie": 
						m_trans.Translate(0.0f, 72.0f * Time.deltaTime, 0.0f, Space.Self);
		
						myStat = "ollie";
						nextAnim = "ollie_up";
						isOkToInterrupt = true;
 
						isPlaying = true;
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						sound_script.play_audio("ollie");
		
						animClass = "both";
						
						score_script.compute_base_score(myStat);
					break;
					
					// Landing cannot be interrupted for the length of the land clip; releaseLock
					// then returns to idle.
					case "land":
						myStat = "land";
						nextAnim = "land";
						isOkToInterrupt = false;
						isPlaying = true;
							
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						animClass = "land";
					break;
					
					case "revert":
						myStat = "revert";
						nextAnim = "push_reverse_end";
						isOkToInterrupt = false;
						isPlaying = true;
							
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						animClass = "land";
					break;
					
					// Bail: Random.Range(1, 3) gives 1 or 2, choosing bailA or bailB. Once
					// push_land has counted three bails within 6 seconds, bailC plays with speed 1
					// and the count restarts.
					case "bail":
						int rnd = Random.Range(1, 3);
						
						myStat = "bail";
						
						if(bailCount >= 3)
						{
							nextAnim = "bailC";
							mySpeed = 1.0f;
							bailCount = 0;
						}
						else
						{
							switch(rnd)
							{
								case 1:
								nextAnim = "bailA";
								break;
								default:
								nextAnim = "bailB";
								break;
							}
						}
						
						isMoving = false;
						isOkToInterrupt = false;
						isPlaying = true;
						
						// The lock runs half a second past the clip, and releaseLock then respawns
						// the skater.
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length + 0.5f);
						
						// Blood appears 40% of the way into bailA or bailB when enabled.
						if( nextAnim != "bailC" && bloodEnabled)
						{
							Invoke("bloodEffect", skater_mesh.GetComponent<Animation>()[nextAnim].length * 0.4f);
						}	
						
						sound_script.play_audio("bail");
						animClass = "land";
						// Knocks the mover sideways by 90 × deltaTime, 1.5 units at 60 fps.
						m_trans.Translate(90.0f * Time.deltaTime, 0, 0, Space.Self);
						
						
						toggle_shadow(false);
						
						SkatingVoiceOverHandler.Instance.PlayBailingSFX();
						
						
						break;
					
					case "offbalanceR":
						myStat = "offbalanceR";
						nextAnim = "offbalance_right";
						isOkToInterrupt = false;
						isPlaying = true;
							
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						animClass = "land";
						
						break;
					
					case "offbalanceL":
						myStat = "offbalanceL";
						nextAnim = "offbalance_left";
						isOkToInterrupt = false;
						isPlaying = true;
							
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						animClass = "land";
						
						break;
					
					
					// Manuals have no timed release; they end through release_balance_grind,
					// releaseLock or end_game. The start position is recorded for the
					// longest-manual record.
					case "trickBU":
						myStat = "trickBU";
					
						nextAnim = "balance_nose_manual";
						isBalance = true;
						animClass = "land";
						
						score_script.compute_base_score(myStat);
						
						manualStartAt = this.transform.position;
						hasManuStarted = true;
						
					break;
					
					case "trickBD":
						myStat = "trickBD";
				
						nextAnim = "balance_manual";
						isBalance = true;

						animClass = "land";
						
						score_script.compute_base_score(myStat);
						
						manualStartAt = this.transform.position;
						hasManuStarted = true;
						
						
					break;
					
					// Plants stop the skater, refuse interrupts and hide the shadow until their
					// end clip finishes.
					case "trickBL":
						myStat = "trickBL";
						
						nextAnim = "handplant_start";
						
						mySpeed = 0.0f;
						isOkToInterrupt = false;
						isBalance = true;
						animClass = "land";
						
						toggle_shadow(false);
						
						score_script.compute_base_score(myStat);
						
					break;
					
					case "trickBR":
						
						myStat = "trickBR";
						nextAnim = "eggplant_start";
						
						mySpeed = 0.0f;
						isOkToInterrupt = false;
						isBalance = true;
						animClass = "land";
						
						toggle_shadow(false);
						
						score_script.compute_base_score(myStat);
						
					break;
					
					// Ending a manual plays its end clip; when it finishes, both releaseLock and
					// the manual-distance record run.
					case "trickBU_end":
						myStat = "trickBU_end";
						
						nextAnim = "nose_manual_end";
						isOkToInterrupt = false;
						isPlaying = true;
						
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						Invoke("calculate_manual_dist", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						isBalance = false;
						
						sound_script.play_audio("land");
						animClass = "land";
					break;
					
					case "trickBD_end":
						myStat = "trickBD_end";
						
						nextAnim = "manual_end";
						isOkToInterrupt = false;
						isPlaying = true;
						
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						Invoke("calculate_manual_dist", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						isBalance = false;
						
						sound_script.play_audio("land");
						animClass = "land";
					break;
					
					// Plant ends restore the shadow once the end clip finishes.
					case "trickBL_end":
						myStat = "trickBL_end";
						
						nextAnim = "handplant_end";
						isOkToInterrupt = false;
						isPlaying = true;
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						isPlant = false;
						isBalance = false;

						sound_script.play_audio("land");
						Invoke("active_shadow", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						animClass = "land";
					break;
					
					case "trickBR_end":
						myStat = "trickBR_end";
						
						nextAnim = "eggplant_end";
						isOkToInterrupt = false;
						isPlaying = true;
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						isPlant = false;
						isBalance = false;
						
						sound_script.play_audio("land");
						Invoke("active_shadow", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						

						animClass = "land";
					break;
					
					// Grabs have no timed release. They hold until button_1 is released, whose end
					// command at level 7 outranks the grab at 6; the start time is recorded.
					case "trick1U":
						myStat = "trick1U";
						
						nextAnim = "grab_rocket_start";
						isTrick = true;
						
						animClass = "both";
						
						score_script.compute_base_score(myStat);
						
						grabStartAt = Time.time;
						hasGrabStarted = true;
					break;
					
					case "trick1D":
						myStat = "trick1D";
						
						nextAnim = "grab_japan_start";
						isTrick = true;
						
						animClass = "both";
						
						score_script.compute_base_score(myStat);
						
						grabStartAt = Time.time;
						hasGrabStarted = true;
					break;
					
					case "trick1L":
						myStat = "trick1L";
						
						nextAnim = "grab_judo_start";
						isTrick = true;
						
						animClass = "both";
						
						score_script.compute_base_score(myStat);
						
						grabStartAt = Time.time;
						hasGrabStarted = true;
					break;
					
					case "trick1R":
						myStat = "trick1R";
						
						nextAnim = "grab_stalefish_start";
						isTrick = true;
						
						animClass = "both";
						
						score_script.compute_base_score(myStat);
						
						grabStartAt = Time.time;
						hasGrabStarted = true;
					break;
					
					case "trick1": 
						myStat = "trick1";
						
						nextAnim = "grab_method_start";
						isTrick = true;
						
						animClass = "both";
						
						score_script.compute_base_score(myStat);
						
						grabStartAt = Time.time;
						hasGrabStarted = true;
					break;
					
					// Grab ends call calculate_grab_time after the end clip, so the recorded grab
					// time includes that clip.
					case "trick1U_end":
						myStat = "trick1U_end";
						
						nextAnim = "rocket_air_end";
						isOkToInterrupt = true;
						isTrick = false;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						Invoke("calculate_grab_time", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						animClass = "both";
					break;
					
					case "trick1D_end":
						myStat = "trick1D_end";
						
						nextAnim = "air_idle2";
						isOkToInterrupt = true;
						isTrick = false;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						Invoke("calculate_grab_time", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						animClass = "both";
						
						break;
					
					case "trick1L_end":
						myStat = "trick1L_end";
						
						nextAnim = "judo_end";
						isOkToInterrupt = true;
						isTrick = false;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						Invoke("calculate_grab_time", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						animClass = "both";
						break;
					
					case "trick1R_end":
						myStat = "trick1R_end";
						
						nextAnim = "stalefish_end";
						isOkToInterrupt = true;
						isTrick = false;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						Invoke("calculate_grab_time", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						animClass = "both";
						break;
					
					case "trick1_end": 
						myStat = "trick1_end";
						
						nextAnim = "method_air_end";
						isOkToInterrupt = true;
						isTrick = false;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						Invoke("calculate_grab_time", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						animClass = "both";
						break;
					
					// Airwalk: releaseLock chains into its end clip.
					case "trick1GU":
						myStat = "trick1GU";
						
						nextAnim = "airwalk_start";
						isOkToInterrupt = false;
						isPlaying = true;
						
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						
						pop = 4.0f; 
						
						m_trans.Translate(0.0f, 72.0f * Time.deltaTime, 0.0f, Space.Self);
						
						sound_script.play_audio("ollie");
						animClass = "both";
						score_script.compute_base_score(myStat);
					break;
			
					case "trick1GU_end":
						myStat = "trick1GU_end";
						
						nextAnim = "airwalk_end";
						isOkToInterrupt = true;
						isPlaying = true;
						
						Invoke("releaseLock", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						Invoke("calculate_grab_time", skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						animClass = "both";
					break;
					
					case "trick1GD":
						myStat = "trick1GD";
						
						nextAnim = "benihana";
						isOkToInterrupt = false;
						isPlaying = true;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						pop = 4.0f; 
						
						m_trans.Translate(0.0f, 72.0f * Time.deltaTime, 0.0f, Space.Self);
						
						sound_script.play_audio("ollie");
						animClass = "both";
						
						score_script.compute_base_score(myStat);
					break;
			
					// A low pop now, plus a second lift from latePop 0.4 seconds later; a
					// stationary skater is given speed 0.5.
					case "trick1GL":
						myStat = "trick1GL";
						
						nextAnim = "NoComply";
						isOkToInterrupt = false;
						isPlaying = true;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
		
						pop = 1.5f; 
						
						Invoke("latePop", 0.4f);
						
						if(mySpeed <= 0.0f)
						{
							mySpeed = 0.5f;
						}	
						
						
						sound_script.play_audio("land");
						
						animClass = "both";
						
						score_script.compute_base_score(myStat);
					break;
			
					case "trick1GR":
						myStat = "trick1GR";
						
						nextAnim = "jump_fingerflip";
						isOkToInterrupt = false;
						isPlaying = true;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						
						pop = 1.5f; 
						
						Invoke("latePop", 0.5f);
						
						
						if(mySpeed <= 0.0f)
						{
							mySpeed = 0.5f;
						}
						
						
						sound_script.play_audio("land");
						
						animClass = "both";
						
						score_script.compute_base_score(myStat);
					break;
				
				
					case "trick1G":
						myStat = "trick1G";
						
						nextAnim = "boneless";
						isOkToInterrupt = false;
						isPlaying = true;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length);
						
						
						pop = 2.0f; 
						
						Invoke("latePop", 0.5f);
						
						if(mySpeed <= 0.0f)
						{
							mySpeed = 0.5f;
						}
						
						animClass = "both";
						
						score_script.compute_base_score(myStat);
					break;
							  
					// Grinds record their start for the longest-grind record and attach sparks:
					// the nose grind to frontSparkGO, the tail and 50-50 grinds to rearSparkGO.
					// Slides record the longest-slide start and add no sparks.
					case "trick2U":
						myStat = "trick2U";
						
						nextAnim = "nose_grind_loop";
						
						animClass = "land";
						
						score_script.compute_base_score(myStat);
						
						grindStartAt = this.transform.position;
						hasGrindStarted = true;
						
						add_spark(0);
					break;
			
					case "trick2D": 
						myStat = "trick2D";
						
						nextAnim = "tail_grind_loop";
						
						animClass = "land";
						
						score_script.compute_base_score(myStat);
						
						grindStartAt = this.transform.position;
						hasGrindStarted = true;
						
						add_spark(1);
					break;
			
					case "trick2L":
						myStat = "trick2L";
						
						nextAnim = "nose_slide_loop";
						
						animClass = "land";
						
						score_script.compute_base_score(myStat);
					
						slideStartAt = this.transform.position;
						hasSlideStarted = true;
					break;
			
					case "trick2R":
						myStat = "trick2R";
						
						nextAnim = "tailslide_loop";
						
						animClass = "land";
						
						score_script.compute_base_score(myStat);
					
						slideStartAt = this.transform.position;
						hasSlideStarted = true;
					break;
			
					case "trick2": 
						myStat = "trick2";
						
						nextAnim = "50-50_loop";
						
						animClass = "land";
						
						score_script.compute_base_score(myStat);
						
						grindStartAt = this.transform.position;
						hasGrindStarted = true;
						
						add_spark(1);
					break;
							  
					// The nollie kickflip, heelflip and nollie heelflip release 0.25 seconds
					// before their clip ends and the kickflip 0.5 seconds before; the impossible
					// uses the full length.
					case "trick3U":
						myStat = "trick3U";
						
						nextAnim = "kick_nollie_kickflip";
						isOkToInterrupt = false;
						isTrick = true;
						isPlaying = true;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length - 0.25f);
						
						
						animClass = "both";
						
						score_script.compute_base_score(myStat);
					break;
			
					case "trick3D": 
						myStat = "trick3D";
						
						nextAnim = "kick_impossible";
						isOkToInterrupt = false;
						isTrick = true;
						isPlaying = true;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length);
											
						animClass = "both";
						
						score_script.compute_base_score(myStat);
					break;
			
					case "trick3L":
						myStat = "trick3L";
						
						nextAnim = "kick_heelflip";
						isOkToInterrupt = false;
						isTrick = true;
						isPlaying = true;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length - 0.25f); 
											
						animClass = "both";
						score_script.compute_base_score(myStat);
					break;
			
					case "trick3R":
						myStat = "trick3R";
						
						nextAnim = "kick_nollie_heelflip";
						isOkToInterrupt = false;
						isTrick = true;
						isPlaying = true;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length - 0.25f); 
											
						animClass = "both";
						score_script.compute_base_score(myStat);
					break;
			
					case "trick3": 
						myStat = "trick3";
						
						nextAnim = "kick_kickflip";
						isOkToInterrupt = false;
						isTrick = true;
						isPlaying = true;
						
						Invoke("releaseLock",  skater_mesh.GetComponent<Animation>()[nextAnim].length - 0.5f); 
						
						animClass = "both";
						score_script.compute_base_score(myStat);
					break;
							  
					default:
					break;
				}
				
				
			}
		}
	}
	
	
	/// <summary>
	/// Spawns the blood prefab at the neck joint, facing the camera's rotation.
	/// </summary>
	private  void bloodEffect()
	{
		GameObject bloodSplat = (GameObject)Instantiate(Resources.Load("Prefabs/3D/Blood"));
		bloodSplat.transform.position = bloodSplatGO.transform.position;
		bloodSplat.transform.rotation = cam.transform.rotation;
	}
	
	
	
	
	//fx
	private void add_spark(int side)
	{
		// Only the newest spark is kept in sparkGO for remove_spark; side 0 uses frontSparkGO and
		// any other value rearSparkGO.
		if(sparkEnabled)
		{
			sparkGO = (GameObject)Instantiate(Resources.Load("Prefabs/3D/Spark"));
		
			if(side == 0)
			{
				sparkGO.transform.parent = frontSparkGO.transform;
				sparkGO.transform.localPosition = Vector3.zero;
				sparkGO.transform.localRotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
				
			}
			else
			{
				sparkGO.transform.parent = rearSparkGO.transform;
				sparkGO.transform.localPosition = Vector3.zero;
				sparkGO.transform.localRotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
			}
		}
	}
	
	/// <summary>
	/// Unparents the spark before Destroy so it leaves the skater at once; Destroy itself completes
	/// after the current update.
	/// </summary>
	private void remove_spark()
	{
		if(sparkGO != null)
		{
			
			sparkGO.transform.parent = null;
			Destroy(sparkGO);
		}
	}
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Called when the board leaves the surface. For "land"-class states other than bail, it ends
	/// any balance as a perfect trick and switches to the air idle with the priority reset; "air"
	/// and "both" states keep playing. inAir is set in every case.
	/// </summary>
	private void check_animation()
	{
		switch(animClass)
		{
			case "land":
				if(myStat != "bail")
				{
					if(isBalance == true)
					{
						release_balance_grind ("balance", 2);
						score_script.check_tricklist("perfect");
					}
					
					isOkToInterrupt = true;
					animOverride = 0;
					blendFactor = 0.2f;
					
					sCommand = "idle_air";
					push_command();
				}
			break;
			
			default:
			break;
		}
		
		inAir = true;
	}
	
	/// <summary>
	/// Second lift for the low-pop flatland tricks; CancelInvoke also drops any other pending
	/// latePop.
	/// </summary>
	private void latePop()
	{
		m_trans.Translate(0.0f, 72.0f * Time.deltaTime, 0.0f, Space.Self);
		CancelInvoke("latePop");
	}
	
	/// <summary>
	/// Runs when a timed clip ends and decides what follows. A balance is ended silently first. A
	/// bail respawns once grounded, retrying every 0.5 seconds while in the air. The airwalk chains
	/// to its end clip, the round end stays as it is, and every other state clears its trick flags
	/// and returns to idle on the ground (unless grinding) or to the air idle.
	/// </summary>
	private void releaseLock()
	{
		if(isBalance == true)
		{
			release_balance_grind ("balance", 2);
		}
		
		switch(myStat)
		{
			case "bail":
				hold_U = false;
				hold_D = false;
				
				// Still airborne after a bail: try again in half a second.
				if(inAir == true)
				{
					CancelInvoke("releaseLock");
					Invoke("releaseLock", 0.5f);
					return;
				}
				// The respawn is flagged so that air spins stay blocked until start_game runs.
				mySpeed = 0.0f;
				isRestarting = true;
				restart();
			break;
			
			case "roundend":
				
			break;
			case "trick1GU":
				animOverride = 0;
				
				isOkToInterrupt = true;
				
				sCommand = "trick1GU_end";
				push_command();
			break;
			
			default:
				// Shove-its are scored here: the frontside one only when it finishes on the
				// ground, with a perfect landing, and the backside one always.
				if(myStat == "trick4R" && !inAir)
				{
					score_script.compute_base_score(myStat);
					score_script.check_tricklist("perfect");
				}
				else if(myStat == "trick4L")
				{
					score_script.compute_base_score(myStat);
				}
				
				
				isPlaying = false;
				isOkToInterrupt = true;
				isTrick = false;
				
				isPlant = false;
		
				animOverride = 0;
				
				if(inAir == false)
				{
					if(isGrind == false)
					{
						sCommand = "idle";
						push_command();
					}
				}
				else if(inAir == true)
				{
					Debug.Log("releaseLock -> idle_air");
					sCommand = "idle_air";
					push_command();
				}
				break;
		}
		
		// Because this runs last, it also cancels any releaseLock scheduled by a command pushed
		// above; only the airborne-bail retry returns before reaching it.
		CancelInvoke("releaseLock");
		
	}
	
	/// <summary>
	/// Name of the clip crossfaded last; push_skater and check_keys read it.
	/// </summary>
	private string prevAnim = string.Empty;
	
	/// <summary>
	/// Crossfades to nextAnim once when it changes, on layer 0, and plays the same clip on the
	/// shadow when advanced shadows are on.
	/// </summary>
	private void blend_animations()
	{
		if(nextAnim != prevAnim)
		{
			Debug.Log(nextAnim);
			
			prevAnim = nextAnim;
			
			
			skater_mesh.GetComponent<Animation>()[nextAnim].layer = 0;
			skater_mesh.GetComponent<Animation>().CrossFade(nextAnim, blendFactor); 
			
			if(advaceShadowEnabled)
				shadow_mesh.GetComponent<Animation>().CrossFade(nextAnim, blendFactor);
		}
	}
	
	
	
	/// <summary>
	/// Decides how an airborne skater touches down. It judges any spin by the angle between the
	/// forwards of the mover and the rendered skater, and skips landing non-grab tricks whose nose
	/// is pitched up. It then lands cleanly, into a manual, off-balance or as a bail, updates the
	/// shadow and the achievement, and clears all air state.
	/// </summary>
	private void check_landing(float diff)
	{
		if(inAir != true)
		return;
		
		// xAngle is the board's tilt from upright, sAngle is the nose's angle from world up (90
		// when level), and rAngle is how far the visible spin is from the travel direction.
		float xAngle = Vector3.Angle(m_trans.up, Vector3.up);
		float sAngle = Vector3.Angle(m_trans.forward, Vector3.up);
		float rAngle = Vector3.Angle(m_trans.forward, r_trans.forward);
		
		bool isBail = false;
		
		if(isSpin == true)
		{
			// A landing tilted at least CONST.MIN_BAILLING_ANGLE bails when the spin is more than
			// CONST.BAILLING_ANGLE off.
			if(xAngle >= CONST.MIN_BAILLING_ANGLE)
			{
				if(rAngle > CONST.BAILLING_ANGLE)
				{
					isSpin = false;
					isBail = true;
				}
				else
				{
					isSpin = false;
				}
			}
			else if(mySpeed >= 1.5)
			{
				
				// At speed 1.5 or more: up to 75 degrees off bails, 111 or more swaps stance
				// cleanly, 110 to 111 swaps stance and bails, and 75 to 110 leaves the spin
				// unfinished, which bails below.
				if(rAngle <= 75.0f)
				{
					isSpin = false;
					isBail = true;
				}
				else if(rAngle >=  111.0f)
				{
					isSpin = false;
					
					switch_stance();
				}
				else if(rAngle >= 110.0f)
				{
					isSpin = false;
					isBail = true;
					
					switch_stance();
				}
				else
				{
					isSpin = true;
				}
			}
			else if(mySpeed < 1.5 && mySpeed >= 1.0f)
			{
				
				// From 1.0 up to 1.5: up to 90 degrees bails, 91 or more swaps stance, and 90 to
				// 91 swaps stance and bails, so every angle falls in one of these bands.
				if(rAngle <= 90.0f)
				{
					isSpin = false;
					isBail = true;
				}
				else if(rAngle >=  91.0f)
				{
					isSpin = false;
					
					switch_stance();
				}
				else if(rAngle >= 90.0f)
				{
					isSpin = false;
					isBail = true;
					
					switch_stance();
				}
				else
				{
					isSpin = true;
				}
			}
			else
			{
				// Below 1.0: within 25 degrees lands cleanly, 120 or more swaps stance, and
				// anything in between leaves the spin unfinished.
				if(rAngle <= 25.0f)
				{
					isSpin = false;
				}
				else if(rAngle >= 120.0f)
				{
					isSpin = false;
					
					switch_stance();
				}
				else
				{
					isSpin = true;
				}
			}
				
			
		}
		
		
		bool isRequireBail = false;
		
		// Grab tricks skip the nose check; any other trickType, including one left over from an
		// earlier trick, is subject to it.
		switch(trickType)
		{
			case "grab":
				isRequireBail = false;
			break;
			
			default:
				isRequireBail = true;
			break;
		}
		
		bool bailLimit = false;
		
		
		// With the nose within 75 degrees of straight up on a non-grab trick, no landing command
		// is pushed at all and the skater keeps its current state.
		if(sAngle <= 75.0f && isRequireBail == true)
		{
			bailLimit = true;
		}
		
		
		
		if(myStat != "bail")
		{
			if(!bailLimit)
			{
				// Outcomes: a set down-ray flag bails; an unfinished spin or a trick still running
				// bails; a spin judged bad lands off-balance; an armed manual lands straight into
				// it; otherwise the landing is clean, except while grinding.
				if(hasFoundDownRay)
				{
					Debug.Log("Force Push Land : ");
					push_land("bail");
				}
				else if(isSpin == false && isTrick == false)
				{
					if(isBail == false)
					{
						if(!isGrind)
						{
							if(manualTrick != "none")
							{
								switch(manualTrick)
								{
									case "trickBU":
										push_land("balance");
									break;
									
									case "trickBD":
										push_land("balance");
									break;
								}
							}
							else
							{
								push_land("land");
							}
						}
					}
					else if(isBail == true)
					{
						push_land("sketchy");
					}
				}
				else
				{
					Debug.Log("spin : "+isSpin + " Trick: "+ isTrick);
					push_land("bail");
				}
			}
		}
		
		// The shadow comes back on every landing, subject to toggle_shadow's bail rules.
		toggle_shadow(true);
		
		
		// The same special-area achievement check as for grinding, skipped while bailing.
		if(myStat != "bail")
		{
			if(SkatingAchievementHandler.INSTANCE.HasValidSpecialArea() && CONST.GAME_MODE == GameMode.Career && !currentProfile.HasAchievedByLevel(UnlockKey.Achievement_Sp_Trick,currentProfile.LevelIndex))
			{
				Debug.Log("Special Trick done!");
				
				int justReached = currentProfile.UnlockAchievement(UnlockKey.Achievement_Sp_Trick);
				
				score_script.add_to_msgQ(new MSGPack("trickGoal", UIMSGPriority.P8,string.Empty));
				score_script.add_to_msgQ(new MSGPack("Achievement", UIMSGPriority.P7,string.Empty));
				
				if(justReached == 4)
				{
					score_script.add_to_msgQ(new MSGPack("LocationUnlocked", UIMSGPriority.P6,string.Empty));
					currentProfile.UnlockLevel(currentProfile.LevelIndex + 1,false);
				}
			}
		}
		
		// Air state is cleared whatever the outcome, including any armed manual or plant.
		inAir = false;
		isTrick = false;
		isSpin = false;
		spinLock = "none";
		spinPeg = bf_trans;
		spinCount = 0;
		manualTrick = "none";
		plantTrick = "none";
		pop = 0.0f;
	}
	
	/// <summary>
	/// Pushes the landing outcome with interrupts forced on, so a locked state cannot refuse it;
	/// priority still applies.
	/// </summary>
	private void push_land(string whichMode)
	{
		isOkToInterrupt = true;
		
		switch(whichMode)
		{
			case "land": 
				sCommand ="land";
				push_command();
				score_script.check_tricklist("perfect");
				sound_script.play_audio("land");
				
			break;
			
			
			case "balance": 
				sCommand = manualTrick;
				push_command();
				sound_script.play_audio("land");
			break;
			
			case "sketchy":
				// Random.Range(1, 3) yields 1 or 2, choosing right or left off-balance; both still
				// score as perfect.
				int rnd = Random.Range(1, 3);
		
				if(rnd == 1)
				{
						sCommand = "offbalanceR";
						push_command();
						score_script.check_tricklist("perfect");	
				}
				else
				{
						sCommand = "offbalanceL";
						push_command();
						score_script.check_tricklist("perfect");
				}
				
				sound_script.play_audio("land");
			break;
			
			case "bail":
				// Bail count: the first bail records its time. Later bails within 6 seconds of
				// that first time raise the count, to at most 3, and a later one resets it to 0
				// without counting itself. Example: bails at 0, 2 and 4 seconds give counts 1, 2
				// and 3, so the third plays bailC.
				if(bailCount < 1)
				{
					lastBailTime = Time.time;
					bailCount = 1;
				}
				else
				{
					float t  = Time.time;
					float d = t - lastBailTime;
					
					if(d < 6.0f)
					{
						bailCount = Mathf.Min(bailCount + 1, 3);
					}
					else
					{
						bailCount = 0;
					}
				}
				
				Debug.Log("Bail point: Push_land"); 
				 
				sCommand = "bail";
				push_command();
				score_script.check_tricklist("fail");
			break;
		}
	}
	
	
	/// <summary>
	/// Probes around the skater to steer and bounce it. Standing still, a down ray realigns
	/// sr_trans only when hasFoundDownRay is set. Moving, a forward ray detects obstacles and side
	/// rays push the skater away from steep walls. Grinding, a short forward ray ends the grind on
	/// steep surfaces that are not switch or vert. The last probe's rotation is kept in
	/// lastSurfaceRot.
	/// </summary>
	private void check_terrainHeight()
	{
		RaycastHit hit;
		Quaternion rot = Quaternion.identity;
		
		if(isGrind == false)
		{
			if(isMoving == false)
			{
				if(hasFoundDownRay)
				{
					RaycastHit hit2;
					
					Vector3 tempPos = new Vector3(m_trans.position.x, m_trans.position.y + 0.1f, m_trans.position.z);
					
					if(Physics.Raycast(tempPos, Vector3.down, out hit2, RAY_DOWN_DIRECTION))
					{
						Vector3 _point = hit2.point;
						
						Vector3 _point2 = hit2.point;
						
						rot = Quaternion.FromToRotation(Vector3.up, hit2.normal);
					
						Quaternion rot2 = rot * Quaternion.AngleAxis(sr_trans.eulerAngles.y, Vector3.up);
					
						sr_trans.position = _point2;
						sr_trans.rotation = rot2;
					}
				}
			}
			else if(isMoving == true)
			{
				// A second forward ray 8 units higher reads the name of whatever stands above the
				// obstacle, so a low hit under a wall collider can be told apart.
				Vector3 tempPos = new Vector3(m_trans.position.x, m_trans.position.y + 0.1f, m_trans.position.z);
				
				if(Physics.Raycast(tempPos, m_trans.forward, out hit, CONST.MOVING_FRONT_RAY))
				{
					
					string hitStr = string.Empty;
					
					Vector3 hitPos = new Vector3(m_trans.position.x, m_trans.position.y + 8.0f, m_trans.position.z);
					
					RaycastHit hit2;
					if(Physics.Raycast(hitPos, m_trans.forward, out hit2, CONST.MOVING_FRONT_RAY))
					{
						hitStr = hit2.collider.name;
					}
					
					Vector3 _point = hit.point;
					
					Vector3 _point2 = hit.point;
					
					rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
				
					Quaternion rot2 = rot * Quaternion.AngleAxis(sr_trans.eulerAngles.y, Vector3.up);
				
					sr_trans.position = _point2;
					sr_trans.rotation = rot2;
					
					//compute angle
					float angle = Vector3.Angle(Vector3.up, sr_trans.up);
			
					//compute angle
					float lAngle = Vector3.Angle(m_trans.up, sr_trans.up);
						

					
					// hUp is the horizontal line along the hit surface. hr is the angle between
					// the heading and that line, folded into 0–90, so small values mean glancing
					// contact and large values head-on contact.
					Vector3 hUp = Vector3.Cross(Vector3.up, hit.normal);
					
					Vector3 nRot = hUp;
					
					float hr = Vector3.Angle(m_trans.forward, hUp);
					
					float hr2 = Vector3.Dot(m_trans.forward, hUp);
					
					if(hr2 < 0) 
					{
						nRot = -hUp;
					
						hr = 180.0f - hr;
					}
					
						// Wall protection: a wall collider above with a non-wall hit below still
						// bumps the skater back.
						if( hitStr.Contains("wall_") && !hit.transform.name.Contains("wall_"))
						{
							isOkToPass = false;
							navMode = "cancelled_bump";
							fy = 0.8f;
							rotate_180(1);
							Debug.Log("wall protection!");	
						}
						else if(hit.transform.name.IndexOf("ramps_") > -1 || hit.transform.name.IndexOf("switch_") > -1 || hit.transform.name.IndexOf("vert_") > -1)
						{
							
						}
						else
						{
							// Steep obstacles, 80 degrees or more from flat, cause a bump when met
							// more head-on than CONST.BUMP_ANGLE, with a bail if airborne;
							// glancing ones deflect the heading instead.
							if(angle >= 80.0f && myStat != "bail")
							{
								if(hr > CONST.BUMP_ANGLE )
								{
									
									Debug.Log("Bump......");
									
									isOkToPass = false;
									
									navMode = "cancelled_bump";
									fy = 0.8f;
									rotate_180(1);
									
									if(inAir)
									{
										mySpeed = 0.0f;
										push_land("bail");
									}
									else
									{
										isMoveingLock = true;
										
										CancelInvoke("UnlockMoving");
										Invoke("UnlockMoving", CONST.BOUNCE_INPUT_LOCK);	
									}
									
								}
								else
								{
									// The deflection is 1.5 times hr, signed by which way the
									// heading leans: hr 20 with a positive dot gives a −30-degree
									// turn, which is recorded in vRot.
									float nVal = hr * Mathf.Sign(hr2) * -1.5f;
											
									m_trans.Rotate(0.0f, nVal, 0.0f);
									
									vRot = m_trans.eulerAngles.y;
									
									if(!inAir)
									{
										sCommand = "bounce";
										push_command();
										
										isMoveingLock = true;
										
										CancelInvoke("UnlockMoving");
										Invoke("UnlockMoving", CONST.BOUNCE_INPUT_LOCK);	
									}
										
									Debug.Log("After: "+ m_trans.eulerAngles.y);
								}
							}
					}
					
							
				}
				
					// Side rays: a steep surface within range sets a push of 0.4 away from it.
					// Both rays overwrite sr_trans, and they run whether or not the forward ray
					// hit.
					if(Physics.Raycast(tempPos, br_trans.forward, out hit, CONST.MOVING_LEFT_RAY))
					{
			
						Vector3 _point = hit.point;
						
						Vector3 _point2 = hit.point;
						
						rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
					
						Quaternion rot2 = rot * Quaternion.AngleAxis(sr_trans.eulerAngles.y, Vector3.up);
					
						sr_trans.position = _point2;
						sr_trans.rotation = rot2;
						
						
						float angle = Vector3.Angle(Vector3.up, sr_trans.up);
						
						if(angle > 80.0f)
						{
							px = "left";
							fx = 0.4f;
						}
					}
					
					
					if(Physics.Raycast(tempPos, bl_trans.forward, out hit, CONST.MOVING_RIGHT_RAY))
					{
		
						Vector3 _point = hit.point;
						
						Vector3 _point2 = hit.point;
						
						rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
					
						Quaternion rot2 = rot * Quaternion.AngleAxis(sr_trans.eulerAngles.y, Vector3.up);
					
						sr_trans.position = _point2;
						sr_trans.rotation = rot2;
						
						
						float angle = Vector3.Angle(Vector3.up, sr_trans.up);
						
						if(angle > 80.0f)
						{
							px = "right";
							fx = 0.4f;
						}
					}
					
					
					
			}
			
			
		
			
		
		}
		else if(isGrind == true)
		{
			// While grinding, only a 5-unit forward ray runs; a non-vert surface more than 50
			// degrees off the board ends the grind cleanly.
			Vector3 tempPos = new Vector3(m_trans.position.x, m_trans.position.y + 0.1f, m_trans.position.z);
			
			if(Physics.Raycast(tempPos, m_trans.forward, out hit, 5.0f))
			{
		
				Vector3 _point = hit.point;
				
				Vector3 _point2 = hit.point;
				
				rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
			
				Quaternion rot2 = rot * Quaternion.AngleAxis(sr_trans.eulerAngles.y, Vector3.up);
			
				string hitStr = hit.collider.gameObject.name;
				
				sr_trans.position = _point2;
				sr_trans.rotation = rot2;
				
				//compute angle
				float angle = Vector3.Angle(m_trans.up, sr_trans.up);
			
				if(!switch_or_vert(hitStr))
				{
					if(angle > 50.0f)
					{
						release_balance_grind ("grind", 0);
					}
				}
				
			}
		}
				
		// Identity when no probe hit this frame.
		lastSurfaceRot = rot;
	}
	
	/// <summary>
	/// Case-sensitive substring test: "vert_03" matches, "Vert_03" does not.
	/// </summary>
	private bool switch_or_vert(string type)
	{
		if(type.IndexOf("switch") > -1 || type.IndexOf("vert") > -1)
		{
			return true;
		}
		
		return false;
	}
	
	
	
	/// <summary>
	/// Locates the surface. Falling below the stopfallbox respawns the skater; otherwise the
	/// terrain mapper casts forward, and if that misses, a down ray from 1 unit above the mover is
	/// tried. A hit sets colName, and check_surface places sr2_trans, which g_trans then follows;
	/// when neither ray hits and the skater is not grinding, the mover sinks each frame.
	/// </summary>
	private void map_terrain()
	{
		RaycastHit hit;
		hit = new RaycastHit();
		
		bool mergedTrapper = false;
		bool hasFoundAnOtherRay = false;
		
		Vector3 tMod = t_trans.forward;
		
		
		//added restart when player is below the levelMinHeight
		if(m_trans.position.y < levelMinHeight) 
		{
			// Below the stopfallbox height the skater respawns, and no ray is cast this frame.
			restart();
		}
		else if(Physics.Raycast(t_trans.position, tMod, out hit, castLength))
		{	
			// A forward mapper hit clears the down-ray flag.
			colName = hit.collider.gameObject.name;
			hasFoundDownRay = false;
			check_surface(colName, hit);
			
			mergedTrapper = true;
		}
		else if(!mergedTrapper)
		{
			Vector3 hPos = new Vector3(m_trans.position.x, m_trans.position.y + 1.0f, m_trans.position.z);
			
			// A fallback down-ray hit resets switch and vert state to normal riding and widens the
			// mapper range to 100.
			if(Physics.Raycast(hPos, Vector3.down, out hit,  RAY_DOWN_DIRECTION))
			{
				if(!hasFoundDownRay)
				{
					
					hasFoundAnOtherRay = true;
					
					castLength = 100.0f;
					
					Debug.Log("Down ray-> "+hit.collider.gameObject.name);
					
					
					isOkToCast = true; 
					isSwitchJump = false;
					isAlignedToSwitch = false;
					lastSurface = "normal";
					surfaceType = "normal";
					
					colName = hit.collider.gameObject.name;
					
					
					check_surface(colName, hit);
				}
			}
		}
		
		
		// While a switch jump has casting disabled: on a vert or switch, the surface target
		// follows the hit point or the mover. On a normal surface, the switch pointer is aimed at
		// the point with the mover's x and z at height 0, and within 10 units of the hit point the
		// jump ends through switch_transition(0).
		if(!isOkToCast)
		{
			switch(lastSurface)
			{
				case "vert":
				case "switch":
					if(mergedTrapper && switch_or_vert(colName))
					{
						sr2_trans.position = hit.point;
					}
					else
					{
						
						sr2_trans.position = m_trans.position;
					}
				break;
				
				case "normal":
					
					if(isSwitchJump)
					{
						
						switch_ptr.position = m_trans.position;
						
						switch_ptr.rotation = m_trans.rotation;
						
						switch_ptr.LookAt(new Vector3(m_trans.position.x, 0, m_trans.position.z), switch_ptr.up);
						
						// With no hit this frame, hit.point is (0,0,0), so the distance is
						// measured to the origin.
						float hDist = Vector3.Distance(hit.point, m_trans.position);
						
						if(hDist <= 10.0f)
						switch_transition(0);
					}
				break;
				
				default:
				break;
			}
		}
		
		// The ground proxy copies the surface target: position and rotation on normal surfaces
		// while landing is allowed, position only on vert or switch.
		switch(surfaceType)
		{
			case "normal":
				
				if(isOkToLand)
				{
					g_trans.position = sr2_trans.position;
					g_trans.rotation = sr2_trans.rotation;
				}
				
			break;
			
			case "vert":
			case "switch":
				g_trans.position = sr2_trans.position;
			break;
		}
		
		
		
		if(!isGrind)
		{
			if(!mergedTrapper)
			{
				
				if(!hasFoundAnOtherRay)
				{
					
					// With no surface below, and no bail or armed plant, the mover drops 0.8 units
					// per 60 Hz frame (48 per second) and every proxy follows keeping only its
					// yaw, until a ray hits or the height limit respawns the skater.
					if(myStat != "bail" && plantTrick == "none")
					{
						m_trans.position = new Vector3(m_trans.position.x, m_trans.position.y - 0.8f * Time.deltaTime * 60.0f, m_trans.position.z);
						
						sr2_trans.position = m_trans.position;
						g_trans.position = m_trans.position;
						r_trans.position = m_trans.position;
						
						
						float v1 = m_trans.eulerAngles.y;
						float v2 = 0;
						float v3 = 0;
						
						sr2_trans.eulerAngles = new Vector3(v2, v1, v3);
						g_trans.eulerAngles = sr2_trans.eulerAngles;
						
						Debug.Log("Adjusting -> "+ m_trans.position);
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Places the surface target on the hit, with its up along the surface normal and the mover's
	/// yaw, then reacts to the collider's name: switch or vert starts a vert transition,
	/// PROXY_COLLISION bails, and anything else is a normal surface.
	/// </summary>
	private void check_surface(string colName, RaycastHit hitSurface)
	{
		Quaternion rot = Quaternion.FromToRotation(Vector3.up, hitSurface.normal);
	
		Quaternion rot2 = rot * Quaternion.AngleAxis(m_trans.eulerAngles.y, Vector3.up);
	
		sr2_trans.position = hitSurface.point;
		
		sr2_trans.rotation = rot2;
		
			if(switch_or_vert(colName) && !isGrind)
			{
				// On a switch or vert collider, a board tilted more than 30 degrees starts a
				// transition unless a switch jump is already under way.
				switchAngle = Vector3.Angle(m_trans.forward, switch_ptr.forward);
				float chkAngle = Vector3.Angle(m_trans.up, Vector3.up);
				
				float sAngle = Vector3.Angle(m_trans.forward, Vector3.up);
				
				castLength = 50.0f;
				
				switch_ptr.position = m_trans.position;
			
				switch_ptr.rotation = m_trans.rotation;
				
				// The pointer looks at a point far below the mover, so its forward points down.
				switch_ptr.LookAt(new Vector3(m_trans.position.x, -100.0f, m_trans.position.z), switch_ptr.up);
				
				if(!isSwitchJump)
				{
					if(chkAngle > 30.0f)
					{
						float acVert = Input.acceleration.y;
						// Device tilt from the accelerometer: acos(y) − 90 is 0 when y is 0 and
						// −30 when y is 0.5. Mathf.Acos of a value beyond ±1 gives NaN, which
						// fails both comparisons below.
						float phVert = Mathf.Acos(acVert) * Mathf.Rad2Deg;
						
						phVert -= 90.0f;
						
						
						// On a switch collider with the device held within
						// CONST.SWITCH_JUMP_ANGLE, the skater rides the rail (mode 2). Otherwise
						// an armed plant lands (mode 3) or a switch jump starts (mode 1), and a
						// bailing skater is bumped back.
						if(colName.IndexOf("switch") > -1 && (phVert >= -CONST.SWITCH_JUMP_ANGLE && phVert <= CONST.SWITCH_JUMP_ANGLE))
						{
							switch_transition(2);
							
							isAlignedToSwitch = false;
						}
						else if(myStat != "bail")
						{
							if(!isGrind)
							{
								if(plantTrick != "none")
								{
									switch_transition(3);
									toggle_shadow(false);
								}
								else
								{
									switch_transition(1);
									toggle_shadow(false);
									isAlignedToSwitch = true;
								}
							}
						}
						else
						{
							fy = 0.8f;
							rotate_180(1);
						}
					}
				}
				else if(isSwitchJump == true)
				{
					// During a switch jump, the rail handler's vObj is raised to 0.
					rail_script.vObj.position = new Vector3(rail_script.vObj.position.x, 0.0f, rail_script.vObj.position.z);
				}
				
				lastSurface = "switch";
			}
			else if(colName.IndexOf("PROXY_COLLISION") > -1)
			{
				if(myStat != "bail")
				{
					if(inAir)
					{
						push_land("bail");
					}
					else
					{
						sCommand = "bail";
						push_command();
					}
				}
			}
			else
			{
				castLength = 100.0f;
				
				determine_surface_rot();
				
				// Rail and wall colliders hide the shadow.
				if(colName.IndexOf("rails") > -1|| colName.IndexOf("wall_") > -1)
				{
					toggle_shadow(false);
				}
				
				// On ramps, vObj is raised to 0, except while grinding or vert-locked; other
				// surfaces lower it to −1000.
				if(colName.IndexOf("ramps_") > -1)
				{
					wasRamps = true;
					
					if(!isGrind && !isVertLocked)
					{
						rail_script.vObj.position = new Vector3(rail_script.vObj.position.x, 0.0f, rail_script.vObj.position.z);
					}
					else
					{
						rail_script.vObj.position = new Vector3(rail_script.vObj.position.x, -1000.0f, rail_script.vObj.position.z);
					}
				}
				else
				{
					wasRamps = false;
					
					rail_script.vObj.position = new Vector3(rail_script.vObj.position.x, -1000.0f, rail_script.vObj.position.z);
				}
				
				lastSurface = "normal";
			}
	}
	
	
	/// <summary>
	/// Public bail entry for collision events, following the same rule as a PROXY_COLLISION hit.
	/// </summary>
	public void player_collision_bail()
	{
		if(myStat != "bail")
		{
			Debug.Log("PROXY_COLLISION -> Bail");
			
			if(inAir)
			{
				push_land("bail");
			}
			else
			{
				sCommand = "bail";
				push_command();
			}
		}
	}
	
	
	
	
	//this is for special terrain types
	private void determine_surface_rot()
	{
		// On surfaces 80 degrees or more from flat, landing is refused when the board is more than
		// 50 degrees off the surface, and smaller differences leave the flag unchanged. Flatter
		// surfaces always allow landing.
		float angle = Vector3.Angle(Vector3.up, sr2_trans.up);
		
		if(angle >= 80.0f)
		{
			float lAngle = Vector3.Angle(m_trans.up, sr2_trans.up);
			
			if(lAngle > 50.0f)
			{
				isOkToLand = false;
			}
		}
		else
		{
			isOkToLand = true;
		}
	}
	
	
	
	
	
	/// <summary>
	/// Invoked by name after the plant end clips.
	/// </summary>
	private void active_shadow()
	{
		toggle_shadow(true);
	}
	
	
	/// <summary>
	/// Shows or hides the shadow meshes; a bail overrides mode. During a bail with a plant armed
	/// and mode true, everything is hidden; in other bail cases the advanced skater shadow shows
	/// without the board and the simple shadow is hidden.
	/// </summary>
	public void toggle_shadow(bool mode)
	{
		if(myStat == "bail" && mode == true && plantTrick != "none")
		{
			if(advaceShadowEnabled)
			{
				sm1.GetComponent<Renderer>().enabled = false;
				sm2.GetComponent<Renderer>().enabled = false;
			}
			else
			{
				shadow_mesh.GetComponent<Renderer>().enabled = false;
			}
		}
		else if(myStat == "bail")
		{
			if(advaceShadowEnabled)
			{
				sm1.GetComponent<Renderer>().enabled = true;
				sm2.GetComponent<Renderer>().enabled = false;
			}
			else
			{
				shadow_mesh.GetComponent<Renderer>().enabled = false;
			}
		}
		else
		{
			if(mode == false)
			{
				if(advaceShadowEnabled)
				{
					sm1.GetComponent<Renderer>().enabled = false;
					sm2.GetComponent<Renderer>().enabled = false;
				}
				else
				{
					shadow_mesh.GetComponent<Renderer>().enabled = false;
				}
			}
			else if(mode == true)
			{
				if(advaceShadowEnabled)
				{
					sm1.GetComponent<Renderer>().enabled = true;
					sm2.GetComponent<Renderer>()	.enabled = true;
				}
				else
				{
					shadow_mesh.GetComponent<Renderer>().enabled = true;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Stretches and offsets the shadow according to the board's pitch and roll. It first removes
	/// the previous frame's pivot offsets, then recomputes signs, scales and offsets and applies
	/// them, so the offsets do not pile up from frame to frame.
	/// </summary>
	private void stretch_shadow()
	{
			shadowRoot.localPosition += new Vector3(signX * -pivotX, 0, signZ * -pivotZ);
			shadow_mesh.localPosition += new Vector3(signX * pivotX, 0, signZ * pivotZ);
			
			float zAngle = Vector3.Angle(m_trans.up, Vector3.up);
			float xAngle = Vector3.Angle(m_trans.forward, Vector3.up);
			float rAngle = Vector3.Angle(m_trans.forward, r_trans.forward);
			float lAngle = Vector3.Angle(m_trans.right, Vector3.up);
			
			if(xAngle < 90.0f)
			{
				signZ = 1;
			}
			else
			{
				signZ = -1;
			}
			
			if((isSwitched && lAngle < 90.0f) || (!isSwitched && lAngle > 90.0f))
			{
				signX = -1;
			}
			else
			{
				signX = 1;
			}
			
			// Roll and pitch become deviations from level: a 45-degree roll gives lAngle 45 and an
			// xScale halfway between 0.8 and CONST.SHADOW_STRETCH_X_FACTOR.
			lAngle -= 90.0f;
			lAngle = Mathf.Abs(lAngle);
			
			
			xAngle -= 90.0f;
			xAngle = Mathf.Abs(xAngle);
			
			float xScale = Mathf.Lerp(0.8f, CONST.SHADOW_STRETCH_X_FACTOR, lAngle / 90.0f);
			float zScale = Mathf.Lerp(1.0f, CONST.SHADOW_STRETCH_Z_FACTOR, xAngle / 90.0f);
			
			
			
			pivotX = Mathf.Lerp(0.0f, CONST.SHADOW_STRETCH_X_OFFSET, lAngle / 90);
			pivotZ = Mathf.Lerp(0.0f, CONST.SHADOW_STRETCH_Z_OFFSET, xAngle / 90);
			
			shadowRoot.localPosition += new Vector3(signX * pivotX, 0, signZ * pivotZ);
			shadow_mesh.localPosition += new Vector3(signX * -pivotX, 0, signZ * -pivotZ);
			
			// A y scale of 0 flattens the shadow mesh.
			shadow_mesh.localScale = new Vector3(xScale, 0, zScale);
	}
	
	
	
	/// <summary>
	/// Set when a bail or repeated bumps respawn the skater; start_game clears it after the length
	/// of the air_idle2 clip, and until then air spins are blocked.
	/// </summary>
	private bool isRestarting;
	
	private void start_game()
	{
		isRestarting = false;
	}
	
	/// <summary>
	/// Invoked by name half a second after a restart while the game state is STARTING.
	/// </summary>
	private void mark_playing() 
	{
		CONST.GAME_STATE = GameState.PLAYING;
	}
	
	/// <summary>
	/// Respawns the skater at restartPos with all movement and trick state cleared, puts the stance
	/// back to the profile's home stance and faces the restart yaw.
	/// </summary>
	private void restart()
	{
		
		// While the game state is still STARTING, PLAYING is set after 0.5 seconds; otherwise it
		// is set at once.
		if(CONST.GAME_STATE == GameState.STARTING)
			Invoke("mark_playing", 0.5f);
		else
			CONST.GAME_STATE = GameState.PLAYING;
		
		score_script.check_tricklist("reset");
		
		// Multiplayer respawns at the start node itself, without the 5-unit drop applied in Awake;
		// other modes call rail_script.find_point on every run after the first.
		if(CONST.GAME_MODE == GameMode.MultiPlayer)
		{
			restartPos = start_node.position;
			restartRot = start_node.eulerAngles;	
		}
		
		//skip the first time we restart since this is already handled by Awake()
		else if(!isStartingFirstTime)  
		{
			rail_script.find_point();	
		}
		
		Debug.Log("restart -> "+IsInvoking("restart"));
		
		bumpCount = 0;
		
		surfaceType = "normal";
		
		// isRestarting is cleared once the length of one air_idle2 clip has passed.
		Invoke("start_game", skater_mesh.GetComponent<Animation>()["air_idle2"].length);
		
		// Input is unlocked through the UI manager.
		UIManager.instance.UnlockInput(false);
		kickHold = false;
		jumpHold = false;
		grabHold = false;
		
		animOverride = 0;
		
		isGrind = false;
		isOkToCast = true;
		isSwitchJump = false;
		isAlignedToSwitch = false;
		lastSurface = "normal";
		surfaceType = "normal";
		toggle_shadow(true);
		
		
		inAir = false;
		isTrick = false;
		isSpin = false;
		isOkToInterrupt = true;
		spinLock = "none";
		spinPeg = bf_trans;
		spinCount = 0;
		manualTrick = "none";
		pop = 0.0f;
		
		mySpeed = 0.0f;
		
		m_trans.position = restartPos;
		m_trans.eulerAngles = new Vector3(0, 0.0f, 0);
		
		//edit 04/15/2014
		r_trans.position = m_trans.position;
		r_trans.rotation = m_trans.rotation;
		
		g_trans.position = m_trans.position;
		g_trans.rotation = m_trans.rotation;
		
		sr2_trans.position = m_trans.position;
		sr2_trans.rotation = m_trans.rotation;
		
		cb_root_trans.position = m_trans.position;
		cb_root_trans.rotation = m_trans.rotation;
		
		cam_trans.position = cb_tail_trans.position;
		cam_trans.rotation = cb_tail_trans.rotation;
		
		// The idle command runs before the stance check so that myStat is no longer "bail", which
		// rotate_180 requires before it will turn. isOkToInterrupt and animOverride were reset
		// above, so idle is accepted.
		sCommand = "idle";
		push_command();
		
		vRot = 0.0f;
		
		
		Debug.Log(currentProfile.StanceState +"&"+isSwitched);
		
		// A goofy profile rides with isSwitched true and a regular profile with it false; when
		// they disagree, rotate_180(0) swaps the stance and also plays the revert clip.
		if(currentProfile.StanceState == StanceType.Goofy && !isSwitched)
		{
			m_trans.eulerAngles = new Vector3(m_trans.eulerAngles.x, 180.0f, m_trans.eulerAngles.z);
			rotate_180(0);
		}
		else if(currentProfile.StanceState == StanceType.Regular && isSwitched)
		{
			m_trans.eulerAngles = new Vector3(m_trans.eulerAngles.x, 180.0f, m_trans.eulerAngles.z);
			rotate_180(0);
		}
		
		// The final yaw comes from restartRot and replaces the rotations set above; every proxy
		// and the camera copy it.
		m_trans.rotation = Quaternion.Euler(0.0f, restartRot.y, 0.0f);
		
		r_trans.rotation = m_trans.rotation;
		
		g_trans.rotation = m_trans.rotation;
		
		sr2_trans.rotation = m_trans.rotation;
		cb_root_trans.rotation = m_trans.rotation;
		
		cam_trans.rotation = cb_tail_trans.rotation;
		
		isStartingFirstTime = false;
		
		

		
	}
	
	/// <summary>
	/// Public setter for the round clock: gTime in seconds, plus the displayed seconds counter.
	/// </summary>
	public void sync_server_time(int serverClock, int tsec)
	{
		tsecs = tsec;
		gTime = serverClock;
	}
	
	/// <summary>
	/// Called every second by InvokeRepeating. Counts gTime down and formats it as mm:ss, beeps and
	/// turns the timer red in the last 10 seconds, and raises the balance knob speed and the
	/// multiplier for held grabs, grinds, manuals and plants; at zero it ends the round.
	/// </summary>
	private void update_time()
	{
		if(gPause)
		{
			return;
		}
		
		string tmStr;
		
		if(gTime > 0)
		{
			bool hasSecChanged = false; 
			
			hasSecChanged = true;
			
			gTime = Mathf.Max(gTime - 1, 0);
			// Minutes come from gTime. The seconds shown come from tsecs, which counts down to 0
			// on its own and then wraps: a tsecs of 0 becomes 60 and then 59.
			tmins = gTime / 60;
			
			if(hasSecChanged)
			{
				if(tsecs <= 0)
				{
					tsecs = 60;
				}
				
				tsecs = Mathf.Max(tsecs - 1, 0);
			}
			
			string mins;
			string secs;
			
			// Values under 10 get a leading zero, so 5 becomes "05".
			if(tmins >= 10)
			{
				mins =  tmins.ToString();
			}
			else
			{
				mins =  "0"+tmins.ToString();
			}
			
			if(tsecs >= 10)
			{
				secs = tsecs.ToString();
			}
			else
			{
				secs = "0"+tsecs.ToString();
			}
			
			
			// In the last 10 seconds, each tick beeps and the timer turns red.
			if(gTime <= 10)
			{
				sound_script.play_audio("beep");
				score_script.color_timer = new Color(1,0,0,1);
				tmStr = mins+":"+secs;
				
			}
			else
			{
				score_script.color_timer = new Color(1,1,1,1);
				tmStr = mins+":"+secs;
			}
			
			
				
				score_script.display_text(tmStr, "time");
				
				
				// Each second on a rail or in a manual, the balance knob speeds up by 0.1, to at
				// most 1.
				if(isBalance || isGrind)
				{
					score_script.knobSpeed = Mathf.Min(score_script.knobSpeed + 0.1f, 1.0f);
				}
				
				// Held states raise the multiplier once per second: 1.5 for air grabs, 1.0 for
				// grinds, slides and manuals, and 0.5 for plants.
				switch(myStat)
				{
					case "trick1U":
						score_script.increase_multiplier(1.5f);
					break;
					case "trick1D":
						score_script.increase_multiplier(1.5f);
					break;
					case "trick1L":
						score_script.increase_multiplier(1.5f);
					break;
					case "trick1R":
						score_script.increase_multiplier(1.5f);
					break;
					case "trick1":
						score_script.increase_multiplier(1.5f);
					break;
					case "trick2U":
						score_script.increase_multiplier(1.0f);
					break;
					case "trick2D":
						score_script.increase_multiplier(1.0f);
					break;
					case "trick2L":
						score_script.increase_multiplier(1.0f);
					break;
					case "trick2R":
						score_script.increase_multiplier(1.0f);
					break;
					case "trick2":
						score_script.increase_multiplier(1.0f);
					break;
					case "trickBU":
						score_script.increase_multiplier(1.0f);
					break;
					case "trickBD":
						score_script.increase_multiplier(1.0f);
					break;
					case "trickBL":
						score_script.increase_multiplier(0.5f);
					break;
					case "trickBR":
						score_script.increase_multiplier(0.5f);
					break;
				}
				
		}
		else
		{
			
			// At zero, the state becomes ENDING, the timer stops and Update starts calling
			// end_game.
			CONST.GAME_STATE = GameState.ENDING;
			CancelInvoke("update_time");
			
			gMode = "roundend";
		}
		
	}
	
	
	/// <summary>
	/// Settles the session. It computes experience from the total score, saves scores and career
	/// points, shows a banner ad when the mediation controller reports it is implemented, and then
	/// loads the congratulations, upgrade or results scene.
	/// </summary>
	private void exit_game()
	{
		//Calculate EXP
		
		
		float expGainPer = PLAYER_CONST.EXP_GAIN_PER;
		
		if(CONST.GAME_MODE == GameMode.FreeSkate)
		{
			expGainPer = PLAYER_CONST.FREE_EXP_GAIN_PER;
		}
		
		SkatingScore.CAREER_TOTAL = score_script.gTotalScore;
		// Example: a total of 10000 with a 10 percent gain gives 1000 experience, rounded to the
		// nearest integer, before the profile's multiplier is applied.
		SkatingScore.EXP_GAIN = Mathf.RoundToInt(SkatingScore.CAREER_TOTAL * expGainPer / 100);
		
		SkatingScore.SaveLocalScore(currentProfile.Name,currentProfile.LevelIndex,
							SkatingScore.TOTAL_SCORE);
		SkatingScore.SaveLocalCombo(currentProfile.Name,
							SkatingScore.BEST_COMBO);
		
		// The saved career score adds this run's total to the profile's points before the profile
		// itself is updated.
		SkatingScore.SaveLocalCareerScore(currentProfile.Name,currentProfile.CareerPTS + SkatingScore.CAREER_TOTAL);
		currentProfile.CareerPTS += SkatingScore.CAREER_TOTAL;
		currentProfile.ExpPoint += (int)currentProfile.EXPMultiplier(SkatingScore.EXP_GAIN);
		
		
		if(DorbeBex.DorbeBexs.GetInstance().MediationController.IsImplemented())
		{
			DorbeBex.DorbeBexs.GetInstance().MediationController.ShowBannerAd();
		}
		
		
		bool hasShownCongrats = false;
		
		// In the paid build, career players who have earned congratulations see that scene;
		// otherwise the lite build goes to the upgrade scene and other builds to the results.
		if(CONST.GAME_MODE == GameMode.Career &&currentProfile.CanShowCongrats())
		{
			if(CONST.AppTypeLite == AppType.Paid || CONST.APP_TYPE == AppType.Paid)
			{
				currentProfile.MarkCongrats();
				Application.LoadLevel(CONST.CONGRATS);
				hasShownCongrats = true;
			}
		}
		
		if(!hasShownCongrats)
		{
			if(CONST.APP_TYPE == AppType.Lite)
			{
				Application.LoadLevel(CONST.UPGRADE_LITE);
			}
			else
			{
				Application.LoadLevel(CONST.SESSION_RESULT);
			}
		}
		
		
		// Written after the load request, since Application.LoadLevel changes the scene after the
		// current frame.
		PlayerPrefs.SetString(CONST.KEY_GAME_STATE, "ended");
	}
	
	/// <summary>
	/// Runs every frame once the round is over, and each call queues the time-up message and hides
	/// the balance button again. An idle, grounded, non-grinding skater on level ground plays the
	/// round end, and exit_game follows 4 seconds later. Otherwise a manual or plant is ended, an
	/// airborne skater goes to the air idle, and anything else is pushed toward idle.
	/// </summary>
	private void end_game()
	{
		CONST.GAME_STATE = GameState.ENDING;
		
		score_script.add_to_msgQ(new MSGPack("TimeUp", UIMSGPriority.P9, string.Empty));
		
		score_script.toggle_button_state("balance_hide","Balance");
		
		if(myStat == "idle" && inAir == false && !isGrind)
		{
			// Once the round end starts, myStat is "roundend" and isOkToInterrupt is false, so
			// later frames fall through to the idle branch, which play_animation refuses;
			// exit_game is therefore scheduled only once.
			if(isReadyToEnd == true)
			{
				isExiting = true;
				score_script.end_game();
				
				sound_script.play_audio("end");
				sCommand = "roundend";
				push_command();
				
				Invoke("exit_game", 4.0f);
			}
		}
		else if(isBalance == true)
		{
			if(myStat == "trickBU")
			{
				isOkToInterrupt = true;
				sCommand = "trickBU_end";
				push_command();
			}
			else if(myStat == "trickBD")
			{
				isOkToInterrupt = true;
				sCommand = "trickBD_end";
				push_command();
			}
			else if(myStat == "trickBL")
			{
				isOkToInterrupt = true;
				sCommand = "trickBL_end";
				push_command();
			}
			else if(myStat == "trickBR")
			{
				isOkToInterrupt = true;
				sCommand = "trickBR_end";
				push_command();
			}
			
			// Armed manuals and plants are cleared along with the balance flags.
			plantTrick = "none";					
			manualTrick = "none";	
			
			isBalance = false;
			isPlant = false;
		}
		else if(inAir == true)
		{
			animOverride = 0;
			sCommand = "idle_air";
			push_command();
		}
			else
		{
			animOverride = 0;
			sCommand = "idle";
			push_command();
		}
	}
	
	/// <summary>
	/// Records the time of the button press and sets the GUI's matching pressed flag.
	/// </summary>
	public void apply_button1()
	{
		last_1 = Time.time;	
		ui_script.p1 = true;
	}
	
	public void apply_button2()
	{
		last_2 = Time.time;	
		ui_script.p2 = true;
	}
	
	public void apply_button3()
	{
		last_3 = Time.time;	
		ui_script.p3 = true;
	}
	
	public void apply_button4()
	{
		last_4 = Time.time;	
		ui_script.p4 = true;
	}
	
	/// <summary>
	/// Resets a whole round: score, mode, timer and air state, then places every proxy and the
	/// camera at restartPos.
	/// </summary>
	private void restart_game()
	{	
		score_script.restart_game();
		
		gMode = "game";
		
		
		if(CONST.GAME_MODE == GameMode.MultiPlayer)
		{
			gTime = CONST.MM_GAME_TIME;
		}
		else
		{
			gTime = CONST.GAME_TIME;
		}
		
		tmins = 0;
		tsecs = 60;
		gPause = false;
			
		animOverride = 0;
		
		toggle_shadow(true);
		
		inAir = false;
		isTrick = false;
		isSpin = false;
		isOkToInterrupt = true;
		spinLock = "none";
		spinPeg = bf_trans;
		spinCount = 0;
		manualTrick = "none";
		pop = 0.0f;
		
		isReadyToEnd = false;
		
		m_trans.position = restartPos;
		m_trans.eulerAngles = new Vector3(0, 0.0f, 0);
		
		// Faces 180 degrees when the respawn point is on the positive z side, otherwise 0.
		if(m_trans.position.z > 0.0f)
		{
			m_trans.eulerAngles = new Vector3(m_trans.eulerAngles.x, 180.0f, m_trans.eulerAngles.z);
		}
		else
		{
			m_trans.eulerAngles = new Vector3(m_trans.eulerAngles.x, 0.0f, m_trans.eulerAngles.z);
		}
		
		//edit 04/15/2014
		r_trans.position = m_trans.position;
		r_trans.rotation = m_trans.rotation;
		
		g_trans.position = m_trans.position;
		g_trans.rotation = m_trans.rotation;
		
		sr2_trans.position = m_trans.position;
		sr2_trans.rotation = m_trans.rotation;
		
		cb_root_trans.position = m_trans.position;
		cb_root_trans.rotation = m_trans.rotation;
		
		cam_trans.position = cb_tail_trans.position;
		cam_trans.rotation = cb_tail_trans.rotation;
		
		sCommand = "idle";
		push_command();
		
		vRot = 0.0f;
	} 	
	
	/// <summary>
	/// Ends a grind or a balance, chosen by whatState. releaseCode 0 ends cleanly and 1 ends in a
	/// bail; for balances, 2 ends silently without an end clip. Each of these codes hides the
	/// balance button again.
	/// </summary>
	public void release_balance_grind(string whatState, int releaseCode)
	{
		switch(whatState)
		{
			case "grind":
				// Before any release code runs, the grind's distance goes to the slide record or
				// the grind record, chosen by rail_script.isSliding.
				if(rail_script.isSliding)
				{
					sound_script.play_audio("sliding_end_fx");
					calculate_slide_dist();
				}
				else
				{
					sound_script.play_audio("grind_end_fx");
					calculate_grind_dist();
				}
				
				switch(releaseCode)
				{
					// Clean grind exit: flags and rail state are cleared, idle is pushed with the
					// priority reset, pop is cleared and the spark is removed.
					case 0:
						isTrick = false;
						isGrind = false;
						isOkToInterrupt = true;
				
						rail_script.isNode = false;
						rail_script.isOnSlider = false;
						rail_script.resetTrick = true;
				
						animOverride = 0;
				
						sCommand = "idle";
						push_command();
				
						pop = 0.0f;
				
						remove_spark();
						
						score_script.toggle_button_state("balance_hide","Balance");
					break;
					
					// Grind bail: the rail state is reset and a bail is pushed.
					case 1:
						Debug.Log("Bail point: release_balance_grind -> grind "); 
						isGrind = false;
						isOkToInterrupt = true;
				
						rail_script.isOnSlider = false;
						rail_script.resetTrick = true;
						animOverride = 0;
				
						sCommand = "bail";
						push_command();
				
						pop = 0.0f;
				
						remove_spark();
						
						score_script.toggle_button_state("balance_hide","Balance");
					break;
				}
			break;
			
			case "balance":
				switch(releaseCode)
				{
					
					// Clean balance exit: the matching end clip plays with interrupts forced on
					// and is scored as perfect, and plants leave with speed 0.1. The end clip's
					// case in play_animation clears isBalance itself.
					case 0:
						if(myStat == "trickBU")
						{
							isOkToInterrupt = true;
							sCommand = "trickBU_end";
							push_command();
							
							score_script.check_tricklist("perfect");
						}
						else if(myStat == "trickBD")
						{
							isOkToInterrupt = true;
							sCommand = "trickBD_end";
							push_command();
							
							score_script.check_tricklist("perfect");
						}
						else if(myStat == "trickBL")
						{
							isOkToInterrupt = true;
							sCommand = "trickBL_end";
							push_command();
							mySpeed = 0.1f;
							score_script.check_tricklist("perfect");
						}
						else if(myStat == "trickBR")
						{
							isOkToInterrupt = true;
							sCommand = "trickBR_end";
							push_command();
							mySpeed = 0.1f;
							score_script.check_tricklist("perfect");
						}
						
						score_script.toggle_button_state("balance_hide","Balance");
					break;
					
					case 1:
						Debug.Log("Bail point: release_balance_grind -> balance "); 
						isBalance = false;
						isOkToInterrupt = true;
						sCommand = "bail";
						push_command();
						
						score_script.toggle_button_state("balance_hide","Balance");
					break;
					
					// Silent exit used when leaving the ground, reverting, kicking out and in
					// releaseLock: no end clip, just the flags cleared and the manual distance
					// recorded.
					case 2:
						Debug.Log("balance_hide -> release_balance_grind");
						
						isBalance = false;
						animOverride = 0;
						isOkToInterrupt = true;
						
						score_script.toggle_button_state("balance_hide","Balance");
						
						calculate_manual_dist();
						
					break;
				}
			break;
		}
	}
	
	
	
	/// <summary>
	/// Records the longest slide, measured in a straight line from its start to the skater's
	/// current position and rounded: against a record of 12, a slide of 12.6 stores 13, while 12.4
	/// also beats it but stores 12.
	/// </summary>
	private void calculate_slide_dist()
	{
		if(hasSlideStarted)
		{
			hasSlideStarted = false;
			
			float dist = Vector3.Distance(slideStartAt, this.transform.position);
			
			if(dist > SkatingScore.LONGEST_SLIDE)
			{
				SkatingScore.LONGEST_SLIDE = Mathf.RoundToInt(dist);
				
				Debug.Log("Slide Dist-> "+SkatingScore.LONGEST_SLIDE.ToString());
			}
		}
	}
	
	/// <summary>
	/// Same record rule for grinds.
	/// </summary>
	private void calculate_grind_dist()
	{
		if(hasGrindStarted)
		{
			hasGrindStarted = false;
			
			float dist = Vector3.Distance(grindStartAt, this.transform.position);
			
			if(dist > SkatingScore.LONGEST_GRIND)
			{
				SkatingScore.LONGEST_GRIND = Mathf.RoundToInt(dist);
				
				Debug.Log("Grind Dist-> "+SkatingScore.LONGEST_GRIND.ToString());
			}
			
			Debug.Log(SkatingScore.LONGEST_GRIND);
		}
	}
	
	/// <summary>
	/// Grab time in seconds, from the grab's start to the end of its end clip, rounded the same way
	/// before it is compared.
	/// </summary>
	private void calculate_grab_time()
	{
		if(hasGrabStarted)
		{
			hasGrabStarted = false;
			
			float dT = Time.time - grabStartAt;
			
			Debug.Log("Grab End time-> "+Time.time);
			
			if(dT > SkatingScore.LONGEST_GRAB)
			{
				SkatingScore.LONGEST_GRAB = Mathf.RoundToInt(dT);
				
				Debug.Log("Grab Time-> "+ SkatingScore.LONGEST_GRAB.ToString());
			}	
		}
	}
	
	/// <summary>
	/// Same record rule for manuals, measured from the manual's start position.
	/// </summary>
	private void calculate_manual_dist()
	{
		if(hasManuStarted)
		{
			hasManuStarted = false;
			
			float dist = Vector3.Distance(manualStartAt, this.transform.position);
			if(dist > SkatingScore.LONGEST_MANU)
			{
				SkatingScore.LONGEST_MANU = Mathf.RoundToInt(dist);
				
				Debug.Log("Manual Dist-> "+SkatingScore.LONGEST_MANU.ToString());
			}
		}
	}
	
	
	

}
