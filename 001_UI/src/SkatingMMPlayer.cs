/*
 * Mirrors a skater's state received as text messages onto this object and a separately
 * instantiated shadow proxy. Awake must run first: it finds the engine and sound handler, loads
 * the profile textures and resolves the child transforms and materials. LMReceiveData parses each
 * message and, for position updates, sets both transforms, their scales, the next animation, the
 * blend time and the sound volumes. Other message types swap textures, play sounds, toggle the
 * shadow, pause or resume, end the game or load a level. Update only crossfades when the requested
 * animation name changes.
 */
using System;
using UnityEngine;

public class SkatingMMPlayer : MonoBehaviour {
	/// <summary>
	/// Crossfade time passed to Animation.CrossFade; starts at 0.3 and is replaced by field 13 of
	/// each position message.
	/// </summary>
	private float blendFactor;
	/// <summary>
	/// Animation requested by the latest message; prevAnim holds the last one crossfaded, so each
	/// name change triggers exactly one CrossFade.
	/// </summary>
	private string nextAnim;
	private string prevAnim;
	/// <summary>
	/// g_proxy is the instantiated shadow prefab, moved independently of this object (r_proxy).
	/// </summary>
	private GameObject g_proxy;
	private GameObject r_proxy;
	private Transform skater_mesh;
	private Transform shadow_mesh;
	private Transform t_trans;
	private Transform g_trans;
	private Transform r_trans;
	private Transform start_node;
	private Transform shadowRoot;
	private Transform sk_obj;
	private Texture outfitA;
	private Texture outfitB;
	private Texture boardA;
	private Texture boardB;
	private Material sk_mat;
	private Transform board_obj;
	private Material board_mat;
	private GameObject bloodSplatGO;
	private GameObject frontSparkGO;
	private GameObject rearSparkGO;
	private GameObject sparkGO;
	private Vector3 skPosition;
    private Quaternion skRotation;
	private SkatingMMSoundHandler skSound;
	private SkatingEngine engine;

	public SkatingMMPlayer() {
        blendFactor = 0.3f;
        nextAnim = String.Empty;
        prevAnim = String.Empty;
        skPosition = Vector3.zero;
        skRotation = Quaternion.identity;
	}

	private void Awake() {
		gameObject.name = this.GetType().ToString();

		engine = (SkatingEngine)FindObjectOfType(typeof(SkatingEngine));
		skSound = (SkatingMMSoundHandler)FindObjectOfType(typeof(SkatingMMSoundHandler));
		skSound.Init();

		GameObject tempB = null;
		outfitA = GameController.INSTANCE.mmProfile.GetOFTexture();
		outfitB = GameController.INSTANCE.mmProfile.GetOFGoofyVersion();
		boardA = GameController.INSTANCE.mmProfile.GetBoardTexture();
		boardB = GameController.INSTANCE.mmProfile.GetBoardGoofyVersion();

		// Setup Proxy for Shadow Casting
		r_proxy = gameObject;
		g_proxy = Instantiate(Resources.Load("Prefabs/3D/Board_Shadow")) as GameObject;

		r_trans = r_proxy.transform;
		g_trans = g_proxy.transform;

		skater_mesh = Utils.FindChildByName(r_proxy, "SKATER_ROOT", false).transform;
		shadow_mesh = Utils.FindChildByName(g_proxy, "shadow_root", false).transform;

		sk_obj = Utils.FindChildByName(r_proxy, "skater_mesh", false).transform;
		// Renderer.materials returns per-renderer instances, so the texture swaps in SwitchStance
		// affect only this skater.
		sk_mat = sk_obj.GetComponent<Renderer>().materials[0];
		board_obj = Utils.FindChildByName(r_proxy, "board_mesh", false).transform;
		board_mat = board_obj.GetComponent<Renderer>().materials[0];

        // Setup Other 3d Objects
		bloodSplatGO = Utils.FindChildByName(skater_mesh.gameObject, "neck_jt", false);
        frontSparkGO = Utils.FindChildByName(skater_mesh.gameObject, "backTrucks_jt", false);
        rearSparkGO = Utils.FindChildByName(skater_mesh.gameObject, "frontTrucks_jt", false);

		// Requires a scene object named startPosition01; both this object and the shadow proxy
		// start at its position.
		tempB = GameObject.Find("startPosition01");
		Debug.Log("MM-> " + tempB.name);
		start_node = tempB.transform;

		r_trans.position = start_node.position;
		g_trans.position = r_trans.position;
		g_trans.rotation = r_trans.rotation;
	
		skPosition = start_node.position;

		// prevAnim is still empty, so the first Update crossfades to idle.
		nextAnim = "idle";
	}
	
	private void Update() {
		blend_animations();
	}

	private void ActiveCollision() {}

	private void blend_animations() {
		if (prevAnim != nextAnim){
			prevAnim = nextAnim;
			skater_mesh.GetComponent<Animation>().CrossFade(nextAnim, blendFactor);
		}
	}

	private void SwitchStance(bool isSwitched) {
		switch (isSwitched) {
			case false:
				sk_mat.mainTexture = outfitA;
				board_mat.mainTexture = boardA;
				break;
			case true:
				sk_mat.mainTexture = outfitB;
				board_mat.mainTexture = boardB;
				break;
		}
	}

	/// <summary>
	/// Expected form is "type|time:arg": type is an integer cast to SkatingMessage, time must parse
	/// as a float but is otherwise unused, and arg is the text between the first and second colon
	/// (may be absent). Malformed input returns silently.
	/// </summary>
	private void LMReceiveData(string msg) {

		// Get RealTime Data
		if (msg == null) { return; }
		string[] data = msg.Split('|');
		if (data.Length < 2) { return; }
		string[] subData = data[1].Split(':');
		int typeVal;
		float rTimeUpdate;
		if (!int.TryParse(data[0], out typeVal) || !float.TryParse(subData[0], out rTimeUpdate)) { return; }
		SkatingMessage type = (SkatingMessage)typeVal;
		string arg = subData.Length > 1 ? subData[1] : null;

		if (type == SkatingMessage.SkPosition) {
			if (arg == null) { return; }
			string[] data_ = arg.Split(',');
			// Position payload needs 23 comma fields: 0–5 this object's position and Euler
			// rotation, 6–11 the proxy's, 12 the animation name, 13 blend time, 14–15 grind and
			// roll volumes, 16–21 the two scales, 22 text for the opponent score display.
			if (data_.Length < 23) { return; }

			float[] v = new float[22];
			for (int i = 0; i < v.Length; i++) {
				// Field 12 is text, so it is skipped and v[12] stays 0; field 22 lies beyond v and
				// is also read as text.
				if (i == 12) { continue; }
				if (!float.TryParse(data_[i], out v[i])) { return; }
			}

			// Player Local Data
			float skPosX = v[0];
			float skPosY = v[1];
			float skPosZ = v[2];

			float skRotX = v[3];
			float skRotY = v[4];
			float skRotZ = v[5];

			// Height is raised 0.5 above the received value; the proxy gets no offset.
			skPosition = new Vector3(skPosX, skPosY+0.5f, skPosZ);
			skRotation = Quaternion.Euler(skRotX, skRotY, skRotZ);

			r_trans.position = skPosition;
			r_trans.rotation = skRotation;

			skPosX = v[6];
			skPosY = v[7];
			skPosZ = v[8];
			
			skRotX = v[9];
			skRotY = v[10];
			skRotZ = v[11];
			// Follower Local Data
			g_trans.position = new Vector3(skPosX, skPosY, skPosZ);
			g_trans.rotation = Quaternion.Euler(skRotX, skRotY, skRotZ);
			
			// Misc
			nextAnim = data_[12];
			blendFactor = v[13];

			skSound.UpdateCommonFx(v[14], v[15]);
			
			float scaleX = v[16];
			float scaleY = v[17];
			float scaleZ = v[18];
			r_trans.localScale = new Vector3(scaleX, scaleY, scaleZ);

			scaleX = v[19];
			scaleY = v[20];
			scaleZ = v[21];
			g_trans.localScale = new Vector3(scaleX, scaleY, scaleZ);
			
			SkatingScoreHandler.INSTANCE.display_opponent(data_[22]);
		}
		else if (type == SkatingMessage.SkSwitch) {
			if (arg == null) { return; }
			print (arg);
			int tempVal;
			if (!int.TryParse(arg, out tempVal)) { return; }
			// 1 selects the second texture pair, any other integer the first.
			SwitchStance((tempVal == 1 ? true : false));
		}
		else if (type == SkatingMessage.SkNormalFx) {
			if (arg == null) { return; }
			Debug.Log("Receieved -> " + subData[1]);
			bool isPlayOK = true;
			// arg equals subData[1] here; "end" and "beep" are accepted but not played.
			if (subData[1] == "end" || subData[1] == "beep") { isPlayOK = false; }
			if (isPlayOK) { skSound.play_audio(subData[1]); }
		}
		else if (type == SkatingMessage.SkGrindFx) {
			if (arg == null) { return; }
			skSound.play_grind_sound(subData[1]);
		}
		else if(type == SkatingMessage.SkToggleShadow) {
			int tempVal;
			if (arg == null || !int.TryParse(arg, out tempVal)) { return; }
			// 1 shows the shadow, any other integer hides it.
			shadow_mesh.GetComponent<Renderer>().enabled = (tempVal == 1 ? true : false);
		}
		else if (type == SkatingMessage.SkPauseGame) {
			Debug.Log("Receieved -> " + msg);
			SkatingGUIHandler.INSTANCE.pasue_game();
		}
		else if (type == SkatingMessage.SkResumeGame) {
			Debug.Log("Receieved -> " + msg);
			SkatingGUIHandler.INSTANCE.resume_game();
		}
		else if (type == SkatingMessage.SkScore) {
			Debug.Log("Receieved -> " + msg);
			int tempVal;
			if (arg == null || !int.TryParse(arg, out tempVal)) { return; }
            engine.mm_end_game(tempVal); 
		}
		else if (type == SkatingMessage.SkQuitGame) {
			// Time scale is restored to 1 before the level change.
			GameController.INSTANCE.AdjustTimeScale(1f);
			Application.LoadLevel(CONST.MULTI_PLAYER);
		}
		else if (type == SkatingMessage.SkRestart) {
			// arg must name a level that can be loaded, otherwise the message is ignored.
			if (arg == null || !Application.CanStreamedLevelBeLoaded(arg)) { return; }
			GameController.INSTANCE.AdjustTimeScale(1f);
			Application.LoadLevel(subData[1]);
		}
	}
}
