// The player's data: paths of the skater models and textures, EXP rules, unlock costs,
// the goals of each location and the skaters' base stats.
public class PLAYER_CONST
{
	#region Paths

	public const string PREFAB_PATH				= "Prefabs/3D/";
	public const string TEXTURE_PATH			= "Textures/";

	#endregion

	#region EXP

	// EXP of a new profile.
	public const int DEFAULT_EXP_PTS			= 200;

	// EXP for each +5 step of a skater's speed, ollie, balance or spin.
	public const int EXP_DEDUCTION				= 50;

	// EXP earned at the end of a run, in percent of the run's score (career / free skate).
	public const int EXP_GAIN_PER				= 5;
	public const int FREE_EXP_GAIN_PER			= 2;

	// EXP to unlock each skater (the first three are unlocked from the start).
	private static readonly int[] CHARACTER_COST	= { 0, 0, 0, 500, 750, 1000, 1250, 1500 };

	// EXP to unlock outfit A / B of a skater (every outfit A is unlocked from the start).
	private static readonly int[] OUTFIT_COST		= { 0, 250 };

	#endregion

	#region Skating

	// Top speed of a skater, in the engine's units (its fastest landing class starts at 1.5).
	public const float MAX_SPEED				= 1.5f;
	// Ollie pop, spin and balance of a skater at stat 100, in the engine's units (its kick pop is 4.5).
	public const float MAX_OLLIE				= 6f;
	public const float MAX_SPIN				= 1f;
	public const float MAX_BALANCE				= 1f;

	// Goals of the location being played; TrackSelectionHandler.OnContinue sets them per location.
	public static int MIN_ACHI_SCORE			= 2000;
	public static int MIN_COMBO_ACHI_SCORE		= 500;

	#endregion

	#region Skaters

	// Base SPEED, OLLIE, BALANCE, SPIN of each skater (upgraded by 5 up to 100).
	private static readonly float[,] CHARACTER_STATS =
	{
		{ 60, 60, 60, 60 },
		{ 65, 55, 60, 60 },
		{ 55, 65, 60, 60 },
		{ 60, 60, 70, 60 },
		{ 70, 55, 60, 65 },
		{ 60, 70, 60, 65 },
		{ 60, 65, 70, 70 },
		{ 70, 70, 65, 70 }
	};

	public static void InitCharacterProfile(int profileId, CharacterProfile profile)
	{
		string number = (profileId + 1).ToString();

		profile.CHAR_ID		= profileId;
		profile.SPEED		= CHARACTER_STATS[profileId, 0];
		profile.OLLIE		= CHARACTER_STATS[profileId, 1];
		profile.BALANCE		= CHARACTER_STATS[profileId, 2];
		profile.SPIN		= CHARACTER_STATS[profileId, 3];

		profile.PREFAB_NAME	= "SKATER_" + number;

		profile.OUT_FIT_TEXTURE	= new string[] { "OUTFIT_" + number + "A", "OUTFIT_" + number + "B" };
		profile.SHOES_TEXTURE	= new string[] { "SHOES_" + number + "A", "SHOES_" + number + "B" };
	}

	public static int GetCharacterCost(int characterIndex)
	{
		return CHARACTER_COST[characterIndex];
	}

	public static int GetOutfitCost(int characterIndex, int outfitIndex)
	{
		return OUTFIT_COST[outfitIndex];
	}

	public static string GetCharacterTitle(int characterIndex)
	{
		return EN_LANG.CHARACTER_TITLE[characterIndex];
	}

	public static string GetCharacterBio(int characterIndex)
	{
		return EN_LANG.CHARACTER_BIO[characterIndex];
	}

	public static string GetOutfitTitle(int characterIndex, int outfitIndex)
	{
		return EN_LANG.OUTFIT_TITLE[outfitIndex];
	}

	public static string GetShoeTitle(int characterIndex, int shoeIndex)
	{
		return EN_LANG.SHOE_TITLE[shoeIndex];
	}

	#endregion

	#region Skateboard parts

	public static string GetBoardTitle(int boardIndex)
	{
		return EN_LANG.BOARD_TITLE[boardIndex];
	}

	public static string GetTruckTitle(int truckIndex)
	{
		return EN_LANG.TRUCK_TITLE[truckIndex];
	}

	public static string GetWheelTitle(int wheelIndex)
	{
		return EN_LANG.WHEEL_TITLE[wheelIndex];
	}

	#endregion

	#region Locations

	public static string GetTrackTitle(int level)
	{
		return EN_LANG.LEVEL_TITLE[level];
	}

	public static string GetTrackInfo(int level)
	{
		return EN_LANG.LEVEL_INFO[level];
	}

	public static string GetTrackHowTo(int level)
	{
		return EN_LANG.LEVEL_HOWTO[level];
	}

	// The 5 goals of a location, in the order of PlayerProfile.GetAchievementList.
	public static string[] GetLevelTodo(int level)
	{
		return EN_LANG.LEVEL_TODO[level];
	}

	#endregion

	#region Progression

	// Brings the profile's completion (the PROGRESS shown in the profile details) up to date:
	// goals reached and locations, skaters, outfits, boards, trucks and wheels unlocked,
	// in percent of all of them.
	public static void UpdateProgression(PlayerProfile profile)
	{
		int done = profile.GetTotalAchievement()
				 + profile.TotalUnlockedLevel()
				 + profile.TotalUnlockedCharacter() + profile.TotalUnlockedOutfit()
				 + profile.TotalUnlockedBoard() + profile.TotalUnlockedTruck() + profile.TotalUnlockedWheel();

		int total = PlayerProfile.TOTAL_PROFILE_ACHIEVEMENT
				  + PlayerProfile.TOTAL_PROFILE_LEVEL
				  + PlayerProfile.TOTAL_PROFILE_CHAR_OUTFIT
				  + PlayerProfile.TOTAL_PROFILE_BOARD_TRUCK_WHEEL;

		profile.Progress = done * 100 / total;
	}

	#endregion
}
