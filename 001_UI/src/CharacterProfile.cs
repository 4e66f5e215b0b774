/*
 * Holds per-character stats and texture names, and builds a dressed character model from them.
 * GenerateProfile fills the static array with one profile per slot, each passed to
 * PLAYER_CONST.InitCharacterProfile. GetCharacterModel instantiates the prefab once, stores the
 * chosen part indices and stance, and picks out five materials by name. ApplySettings then loads a
 * texture into each material from a path built from those indices, and the texture getters reuse
 * the same stored indices.
 */
using UnityEngine;

public class CharacterProfile
{
	/// <summary>
	/// Eight slots, indexed by profile id 0 to 7; entries stay null until GenerateProfile runs.
	/// </summary>
	public static CharacterProfile[] ALL_PROFILES = new CharacterProfile[8];

	#region Public Members

	public int CHAR_ID;
	public float SPEED 			= 60;
	public float OLLIE			= 60;
	public float BALANCE		= 60;
	public float SPIN 			= 60;

	public string PREFAB_NAME 	= string.Empty;
	
	public int 		MAX_OUTFIT 		= 2;
	public int 		MAX_SHOE 		= 2;
	
	public string[] OUT_FIT_TEXTURE;
	public string[] SHOES_TEXTURE;

	public Renderer[] RENDERER_LIST;

	#endregion

	#region 

	private GameObject characterGO;

	private Material outfitMat;
	private Material boardMat;
	private Material truckMat;
	private Material wheelMat;
	private Material shoeMat;

	private StanceType stanceType;
	private int outfitIndex;
	private int boardIndex;
	private int truckIndex;
	private int wheelIndex;
	private int shoeIndex;
	private string lmPath = string.Empty;

	public GameObject GetCharacterModel(int outfitIndex, int boardIndex, int truckIndex, int wheelIndex, int shoeIndex, StanceType stanceType, string lmPath, bool diffFast)
	{
		// The prefab is instantiated only on the first call; later calls restyle the same object,
		// so every caller receives the same instance.
		if(characterGO == null)
			characterGO	= GameObject.Instantiate(Resources.Load(PLAYER_CONST.PREFAB_PATH + PREFAB_NAME)) as GameObject;

		this.stanceType = stanceType;
		this.outfitIndex = outfitIndex;
		this.boardIndex = boardIndex;
		this.truckIndex = truckIndex;
		this.wheelIndex = wheelIndex;
		this.shoeIndex	= shoeIndex;
		this.lmPath = lmPath;

		RENDERER_LIST = characterGO.GetComponentsInChildren<Renderer>();

		// Each renderer's material is matched by substring in the order shown, so a name
		// containing more than one key goes to the first match, and a later renderer with the same
		// key replaces an earlier one.
		foreach(Renderer rend in RENDERER_LIST)
		{
			if(diffFast)
				rend.material.shader = Shader.Find("Tellatix/RR_Basic");

			if(rend.material.name.IndexOf("outfit_mat")>-1)
				outfitMat = rend.material;
			else if(rend.material.name.IndexOf("board_mat")>-1)
				boardMat = rend.material;
			else if(rend.material.name.IndexOf("wheel_mat")>-1)
				wheelMat = rend.material;
			else if(rend.material.name.IndexOf("truck_mat")>-1)
				truckMat = rend.material;
			else if(rend.material.name.IndexOf("shoe_mat")>-1)
				shoeMat = rend.material;
		}

		// ApplySettings expects all five materials to have been found in the loop above.
		ApplySettings(diffFast);

		return characterGO;
	}

	private void ApplySettings(bool diffFast)
	{
		string ofPath  = PLAYER_CONST.TEXTURE_PATH + CONST.CHARACTER_BODY + "/outfits/" + OUT_FIT_TEXTURE[outfitIndex];
		string shoePath= PLAYER_CONST.TEXTURE_PATH + CONST.CHARACTER_SHOE + "/shoes/" + SHOES_TEXTURE[shoeIndex];

		// Board, truck and wheel textures are numbered from 1, so index 0 loads BOARD_1 and, for
		// Goofy stance, BOARD_1_GOOFY.
		string boardPath = PLAYER_CONST.TEXTURE_PATH + CONST.SKATE_BOARD + "/boards/BOARD_" + (boardIndex+1);
		string truckPath = PLAYER_CONST.TEXTURE_PATH + CONST.TRUCKS_BOARD + "/trucks/TRUCKS_" + (truckIndex+1);
		string wheelsPath = PLAYER_CONST.TEXTURE_PATH + CONST.WHEELS_BOARD + "/wheels/WHEELS_" + (wheelIndex+1);

		// Add Goofy Versions
		if(stanceType == StanceType.Goofy)
		{
			ofPath 		+= "_GOOFY";
			boardPath 	+= "_GOOFY";
		}

		outfitMat.mainTexture = Utils.LoadTexture(ofPath);
		boardMat.mainTexture = Utils.LoadTexture(boardPath);
		truckMat.mainTexture = Utils.LoadTexture(truckPath);
		wheelMat.mainTexture = Utils.LoadTexture(wheelsPath);
		shoeMat.mainTexture = Utils.LoadTexture(shoePath);

		// Difficulty Fast
		if(!diffFast)
		{
			Texture lmTex = Utils.LoadTexture(lmPath);

			outfitMat.SetTexture("_LightTex", lmTex);
			boardMat.SetTexture("_LightTex", lmTex);
			truckMat.SetTexture("_LightTex", lmTex);
			wheelMat.SetTexture("_LightTex", lmTex);
			shoeMat.SetTexture("_LightTex", lmTex);
		}
	}

	/// <summary>
	/// Uses the outfit index stored by the last GetCharacterModel call, or 0 before any call, and
	/// ignores stance.
	/// </summary>
	public Texture GetOFTexture()
	{
		string path = PLAYER_CONST.TEXTURE_PATH + CONST.CHARACTER_BODY + "/outfits/" + OUT_FIT_TEXTURE[outfitIndex];
		return Utils.LoadTexture(path);
	}

	public Texture GetOFGoofyVersion()
	{
		string path = PLAYER_CONST.TEXTURE_PATH + CONST.CHARACTER_BODY + "/outfits/" + OUT_FIT_TEXTURE[outfitIndex];
		path += "_GOOFY";
		return Utils.LoadTexture(path);
	}

	public Texture GetBoardTexture()
	{
		string path = PLAYER_CONST.TEXTURE_PATH + CONST.SKATE_BOARD + "/boards/BOARD_" + (boardIndex+1);
		return Utils.LoadTexture(path);
	}

	public Texture GetBoardGoofyVersion()
	{
		string path = PLAYER_CONST.TEXTURE_PATH + CONST.SKATE_BOARD + "/boards/BOARD_" + (boardIndex+1);
		path += "_GOOFY";
		return Utils.LoadTexture(path);
	}

	#endregion

	#region Instantiate Profile

	public static void GenerateProfile()
	{
		for(int x=0; x<ALL_PROFILES.Length; x++)
			ALL_PROFILES[x] = new CharacterProfile(x);
	}

	public CharacterProfile(int profileId)
	{
		PLAYER_CONST.InitCharacterProfile(profileId, this);
	}

	#endregion
}
