using System;
using UnityEngine;

/***********************\
The player's profile. Every value lives in PlayerPrefs under the profile's index, so any number of
PlayerProfile objects made for the same index (PlayerProfileManager makes a new one each call) share it.
Unlocks of boards, trucks, wheels, locations, skaters and outfits are kept by UnlockController.
\***********************/

public class PlayerProfile
{
	#region Unlock keys, in the order of the indices the menus use

	private static readonly UnlockKey[] CHARACTER_KEYS = new UnlockKey[]
	{
		UnlockKey.P1_MikeVShortHair, UnlockKey.P2_MikeVCurrent, UnlockKey.P3_MikeVLongHair, UnlockKey.P4_Zoey,
		UnlockKey.P5_Darryl, UnlockKey.P6_Lucas, UnlockKey.P7_Rachel, UnlockKey.P8_Tyler
	};

	// [character, outfit]: outfit 0 is "A", outfit 1 is "B"
	private static readonly UnlockKey[,] OUTFIT_KEYS = new UnlockKey[,]
	{
		{ UnlockKey.Outfit1A, UnlockKey.Outfit1B }, { UnlockKey.Outfit2A, UnlockKey.Outfit2B },
		{ UnlockKey.Outfit3A, UnlockKey.Outfit3B }, { UnlockKey.Outfit4A, UnlockKey.Outfit4B },
		{ UnlockKey.Outfit5A, UnlockKey.Outfit5B }, { UnlockKey.Outfit6A, UnlockKey.Outfit6B },
		{ UnlockKey.Outfit7A, UnlockKey.Outfit7B }, { UnlockKey.Outfit8A, UnlockKey.Outfit8B }
	};

	private static readonly UnlockKey[] BOARD_KEYS = new UnlockKey[]
	{
		UnlockKey.Board1, UnlockKey.Board2, UnlockKey.Board3, UnlockKey.Board4, UnlockKey.Board5, UnlockKey.Board6, UnlockKey.Board7,
		UnlockKey.Board8, UnlockKey.Board9, UnlockKey.Board10, UnlockKey.Board11, UnlockKey.Board12, UnlockKey.Board13
	};

	private static readonly UnlockKey[] TRUCK_KEYS = new UnlockKey[]
	{
		UnlockKey.Trucks1, UnlockKey.Trucks2, UnlockKey.Trucks3, UnlockKey.Trucks4, UnlockKey.Trucks5
	};

	private static readonly UnlockKey[] WHEEL_KEYS = new UnlockKey[]
	{
		UnlockKey.Wheels1, UnlockKey.Wheels2, UnlockKey.Wheels3, UnlockKey.Wheels4, UnlockKey.Wheels5, UnlockKey.Wheels6,
		UnlockKey.Wheels7, UnlockKey.Wheels8, UnlockKey.Wheels9, UnlockKey.Wheels10, UnlockKey.Wheels11, UnlockKey.Wheels12
	};

	private static readonly UnlockKey[] LEVEL_KEYS = new UnlockKey[]
	{
		UnlockKey.Level_CommunityCenter, UnlockKey.Level_SunsetRoadMotel, UnlockKey.Level_DowntownPlaza,
		UnlockKey.Level_Junkyard, UnlockKey.Level_IndoorSkatePark, UnlockKey.Level_OceanSideVert
	};

	// The five goals of a location, in the order of its checklist (PLAYER_CONST.GetLevelTodo)
	private static readonly UnlockKey[] ACHIEVEMENT_KEYS = new UnlockKey[]
	{
		UnlockKey.Achievement_MinScore, UnlockKey.Achievement_MinCombo, UnlockKey.Achievement_Sp_Trick,
		UnlockKey.Achievement_AllPickups, UnlockKey.Achievement_SecretArea
	};

	#endregion

	#region Totals shown in the profile details

	// Locations from this index on are sold (the track selection offers BTN_PURCHASE for them):
	// progress never unlocks them, only a purchase does.
	private const int REGULAR_LEVEL_COUNT = 4;

	public static readonly int TOTAL_PROFILE_ACHIEVEMENT 		= LEVEL_KEYS.Length * ACHIEVEMENT_KEYS.Length;
	public static readonly int TOTAL_PROFILE_LEVEL 				= LEVEL_KEYS.Length;
	public static readonly int TOTAL_PROFILE_CHAR_OUTFIT 		= CHARACTER_KEYS.Length + OUTFIT_KEYS.Length;
	public static readonly int TOTAL_PROFILE_BOARD_TRUCK_WHEEL 	= BOARD_KEYS.Length + TRUCK_KEYS.Length + WHEEL_KEYS.Length;

	#endregion

	private const char PICKUP_SEPARATOR = ';';

	private int m_index;

	public PlayerProfile(int index, string name)
	{
		m_index = index;
		Name = name;
	}

	#region Identity and points

	public int ProfileIndex
	{
		get { return m_index; }
	}

	public string Name
	{
		get { return PlayerPrefs.GetString(CONST.KEY_PLAYER_PROFILE + m_index, "EMPTY"); }
		set { PlayerPrefs.SetString(CONST.KEY_PLAYER_PROFILE + m_index, value); }
	}

	public int ExpPoint
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_PLAYER_EXP + m_index, PLAYER_CONST.DEFAULT_EXP_PTS); }
		set { PlayerPrefs.SetInt(CONST.KEY_PLAYER_EXP + m_index, value); }
	}

	public int CareerPTS
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_PLAYER_CAREER_PTS + m_index, 0); }
		set { PlayerPrefs.SetInt(CONST.KEY_PLAYER_CAREER_PTS + m_index, value); }
	}

	#endregion

	#region Current choices

	public int LevelIndex
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_PLAYER_LEVEL + m_index, 0); }
		set { PlayerPrefs.SetInt(CONST.KEY_PLAYER_LEVEL + m_index, value); }
	}

	public int CharacterProfileID
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_PLAYER_CHARACTER + m_index, 0); }
		set { PlayerPrefs.SetInt(CONST.KEY_PLAYER_CHARACTER + m_index, value); }
	}

	public int BoardIndex
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_PLAYER_BOARD + m_index, 0); }
		set { PlayerPrefs.SetInt(CONST.KEY_PLAYER_BOARD + m_index, value); }
	}

	public int TruckIndex
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_PLAYER_TRUCK + m_index, 0); }
		set { PlayerPrefs.SetInt(CONST.KEY_PLAYER_TRUCK + m_index, value); }
	}

	public int WheelIndex
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_PLAYER_WHEEL + m_index, 0); }
		set { PlayerPrefs.SetInt(CONST.KEY_PLAYER_WHEEL + m_index, value); }
	}

	public StanceType StanceState
	{
		get { return (StanceType)PlayerPrefs.GetInt(CONST.KEY_PLAYER_STANCE + m_index, (int)StanceType.Regular); }
		set { PlayerPrefs.SetInt(CONST.KEY_PLAYER_STANCE + m_index, (int)value); }
	}

	public int GetOutFitByCharacter(int characterIndex)
	{
		return PlayerPrefs.GetInt(CharacterKey(CONST.KEY_PLAYER_OUTFIT, m_index, characterIndex), 0);
	}

	public void SetOutFitByCharacter(int characterIndex, int outfitIndex)
	{
		PlayerPrefs.SetInt(CharacterKey(CONST.KEY_PLAYER_OUTFIT, m_index, characterIndex), outfitIndex);
	}

	public int GetShoeByCharacter(int characterIndex)
	{
		return PlayerPrefs.GetInt(CharacterKey(CONST.KEY_PLAYER_SHOE, m_index, characterIndex), 0);
	}

	public void SetShoeByCharacter(int characterIndex, int shoeIndex)
	{
		PlayerPrefs.SetInt(CharacterKey(CONST.KEY_PLAYER_SHOE, m_index, characterIndex), shoeIndex);
	}

	#endregion

	#region Skater and stats

	// The CharacterProfile of the chosen skater
	public CharacterProfile RefProfile
	{
		get { return CharacterProfile.ALL_PROFILES[CharacterProfileID]; }
	}

	// Builds the chosen skater for the run, dressed and equipped as in the locker rooms
	public GameObject GetProfileCharacter(bool diffFast)
	{
		int characterIndex = CharacterProfileID;
		return RefProfile.GetCharacterModel(GetOutFitByCharacter(characterIndex), BoardIndex, TruckIndex, WheelIndex,
		                                    GetShoeByCharacter(characterIndex), StanceState, CONST.GetCharLMPath(LevelIndex), diffFast);
	}

	// In-game values of the chosen skater: the stat (base + upgrades, at most 100) as a part of its maximum
	public float Speed
	{
		get { return StatValue(RefProfile.SPEED + GetSpeedByCharacter(CharacterProfileID), PLAYER_CONST.MAX_SPEED); }
	}

	public float Ollie
	{
		get { return StatValue(RefProfile.OLLIE + GetOllieByCharacter(CharacterProfileID), PLAYER_CONST.MAX_OLLIE); }
	}

	public float Spin
	{
		get { return StatValue(RefProfile.SPIN + GetSpinByCharacter(CharacterProfileID), PLAYER_CONST.MAX_SPIN); }
	}

	public float Balance
	{
		get { return StatValue(RefProfile.BALANCE + GetBalanceByCharacter(CharacterProfileID), PLAYER_CONST.MAX_BALANCE); }
	}

	private static float StatValue(float stat, float maxValue)
	{
		return Mathf.Min(stat, 100f) / 100f * maxValue;
	}

	// Upgrades bought in the character room, added to the skater's base stats
	public int GetSpeedByCharacter(int characterIndex)
	{
		return PlayerPrefs.GetInt(CharacterKey(CONST.KEY_PLAYER_SPEED, m_index, characterIndex), 0);
	}

	public int GetOllieByCharacter(int characterIndex)
	{
		return PlayerPrefs.GetInt(CharacterKey(CONST.KEY_PLAYER_OLLIE, m_index, characterIndex), 0);
	}

	public int GetBalanceByCharacter(int characterIndex)
	{
		return PlayerPrefs.GetInt(CharacterKey(CONST.KEY_PLAYER_BALANCE, m_index, characterIndex), 0);
	}

	public int GetSpinByCharacter(int characterIndex)
	{
		return PlayerPrefs.GetInt(CharacterKey(CONST.KEY_PLAYER_SPIN, m_index, characterIndex), 0);
	}

	public void UpgradeCharacterSpeed(int characterIndex, int addOn)
	{
		PlayerPrefs.SetInt(CharacterKey(CONST.KEY_PLAYER_SPEED, m_index, characterIndex), GetSpeedByCharacter(characterIndex) + addOn);
	}

	public void UpgradeCharacterOllie(int characterIndex, int addOn)
	{
		PlayerPrefs.SetInt(CharacterKey(CONST.KEY_PLAYER_OLLIE, m_index, characterIndex), GetOllieByCharacter(characterIndex) + addOn);
	}

	public void UpgradeCharacterBalance(int characterIndex, int addOn)
	{
		PlayerPrefs.SetInt(CharacterKey(CONST.KEY_PLAYER_BALANCE, m_index, characterIndex), GetBalanceByCharacter(characterIndex) + addOn);
	}

	public void UpgradeCharacterSpin(int characterIndex, int addOn)
	{
		PlayerPrefs.SetInt(CharacterKey(CONST.KEY_PLAYER_SPIN, m_index, characterIndex), GetSpinByCharacter(characterIndex) + addOn);
	}

	#endregion

	#region Skaters and outfits

	public bool IsCharacterLocked(int characterIndex)
	{
		return UnlockController.IsLocked(m_index, CHARACTER_KEYS[characterIndex]);
	}

	public void UnlockCharacter(int characterIndex)
	{
		UnlockController.UnlockItem(m_index, CHARACTER_KEYS[characterIndex]);
	}

	public void UnlockAllCharacter()
	{
		foreach (UnlockKey key in CHARACTER_KEYS)
			UnlockController.UnlockItem(m_index, key);
	}

	public bool AllCharactersUnlocked()
	{
		return TotalUnlockedCharacter() == CHARACTER_KEYS.Length;
	}

	public int TotalUnlockedCharacter()
	{
		return CountUnlocked(CHARACTER_KEYS);
	}

	public bool IsOutfitLocked(int characterIndex, int outfitIndex)
	{
		return UnlockController.IsLocked(m_index, OUTFIT_KEYS[characterIndex, outfitIndex]);
	}

	public void UnlockOutfit(int characterIndex, int outfitIndex)
	{
		UnlockController.UnlockItem(m_index, OUTFIT_KEYS[characterIndex, outfitIndex]);
	}

	public int TotalUnlockedOutfit()
	{
		int count = 0;
		foreach (UnlockKey key in OUTFIT_KEYS)
		{
			if (!UnlockController.IsLocked(m_index, key))
				count++;
		}
		return count;
	}

	#endregion

	#region Boards, trucks and wheels

	public bool IsBoardLocked(int boardIndex)
	{
		return UnlockController.IsLocked(m_index, BOARD_KEYS[boardIndex]);
	}

	public bool IsTruckLocked(int truckIndex)
	{
		return UnlockController.IsLocked(m_index, TRUCK_KEYS[truckIndex]);
	}

	public bool IsWheelLocked(int wheelIndex)
	{
		return UnlockController.IsLocked(m_index, WHEEL_KEYS[wheelIndex]);
	}

	public int TotalUnlockedBoard()
	{
		return CountUnlocked(BOARD_KEYS);
	}

	public int TotalUnlockedTruck()
	{
		return CountUnlocked(TRUCK_KEYS);
	}

	public int TotalUnlockedWheel()
	{
		return CountUnlocked(WHEEL_KEYS);
	}

	#endregion

	#region Locations

	public bool IsLevelLocked(int levelIndex)
	{
		return UnlockController.IsLocked(m_index, LEVEL_KEYS[levelIndex]);
	}

	// purchased: the location was bought. Sold locations are never unlocked by progress.
	public void UnlockLevel(int levelIndex, bool purchased)
	{
		if (levelIndex < 0 || levelIndex >= LEVEL_KEYS.Length)
			return;

		if (levelIndex >= REGULAR_LEVEL_COUNT && !purchased)
			return;

		UnlockController.UnlockItem(m_index, LEVEL_KEYS[levelIndex]);
	}

	public void UnlockAllRegularLevel()
	{
		for (int i = 0; i < REGULAR_LEVEL_COUNT; i++)
			UnlockController.UnlockItem(m_index, LEVEL_KEYS[i]);
	}

	public bool AllRegularLevelsUnlocked()
	{
		for (int i = 0; i < REGULAR_LEVEL_COUNT; i++)
		{
			if (UnlockController.IsLocked(m_index, LEVEL_KEYS[i]))
				return false;
		}
		return true;
	}

	public int TotalUnlockedLevel()
	{
		return CountUnlocked(LEVEL_KEYS);
	}

	#endregion

	#region Location goals (achievements) and pickups

	// Marks a goal of the current location as reached; returns how many of its goals are reached now.
	public int UnlockAchievement(UnlockKey key)
	{
		int levelIndex = LevelIndex;
		if (!HasAchievedByLevel(key, levelIndex))
		{
			PlayerPrefs.SetInt(AchievementKey(m_index, levelIndex, key), 1);
			ReportAchievement(levelIndex, key);
		}
		return GetAchievementCount(levelIndex);
	}

	public bool HasAchievedByLevel(UnlockKey key, int levelIndex)
	{
		return PlayerPrefs.GetInt(AchievementKey(m_index, levelIndex, key), 0) == 1;
	}

	public bool[] GetAchievementList(int levelIndex)
	{
		bool[] list = new bool[ACHIEVEMENT_KEYS.Length];
		for (int i = 0; i < ACHIEVEMENT_KEYS.Length; i++)
			list[i] = HasAchievedByLevel(ACHIEVEMENT_KEYS[i], levelIndex);
		return list;
	}

	public int GetAchievementCount(int levelIndex)
	{
		int count = 0;
		foreach (bool achieved in GetAchievementList(levelIndex))
		{
			if (achieved)
				count++;
		}
		return count;
	}

	public int GetTotalAchievement()
	{
		int count = 0;
		for (int i = 0; i < LEVEL_KEYS.Length; i++)
			count += GetAchievementCount(i);
		return count;
	}

	// Sends the goal to the game network; CONST.achievementMetadata lists its ids location by location.
	private void ReportAchievement(int levelIndex, UnlockKey key)
	{
		int id = levelIndex * ACHIEVEMENT_KEYS.Length + Array.IndexOf(ACHIEVEMENT_KEYS, key);
		if (CONST.achievementMetadata == null || id < 0 || id >= CONST.achievementMetadata.Count)
			return;

		if (DorbeBex.DorbeBexs.GetInstance().GameNetwork.IsAuthenticated())
			DorbeBex.DorbeBexs.GetInstance().GameNetwork.ReportAchievements(CONST.achievementMetadata[id]);
	}

	// Pickup items of the current location collected in earlier runs, by object name
	public bool HasPickedup(string itemName)
	{
		string[] picked = PlayerPrefs.GetString(PickupKey(m_index, LevelIndex), string.Empty).Split(PICKUP_SEPARATOR);
		return Array.IndexOf(picked, itemName) >= 0;
	}

	public void MarkPickedup(string itemName)
	{
		if (HasPickedup(itemName))
			return;

		string key = PickupKey(m_index, LevelIndex);
		string picked = PlayerPrefs.GetString(key, string.Empty);
		PlayerPrefs.SetString(key, picked.Length == 0 ? itemName : picked + PICKUP_SEPARATOR + itemName);
	}

	#endregion

	#region Progress

	// Share of everything to reach, in percent (PLAYER_CONST.UpdateProgression works it out)
	private int m_progress;

	public int Progress
	{
		get
		{
			PLAYER_CONST.UpdateProgression(this);
			return m_progress;
		}
		set { m_progress = value; }
	}

	// The congratulations screen comes once, after every goal of every regular location is reached
	public bool CanShowCongrats()
	{
		if (PlayerPrefs.GetInt(CONST.KEY_PLAYER_CONGRATS + m_index, 0) == 1)
			return false;

		for (int i = 0; i < REGULAR_LEVEL_COUNT; i++)
		{
			if (GetAchievementCount(i) < ACHIEVEMENT_KEYS.Length)
				return false;
		}
		return true;
	}

	public void MarkCongrats()
	{
		PlayerPrefs.SetInt(CONST.KEY_PLAYER_CONGRATS + m_index, 1);
	}

	public bool HasShownTutorial()
	{
		return PlayerPrefs.GetInt(CONST.KEY_PLAYER_TUTORIAL + m_index, 0) == 1;
	}

	public void MarkTutorial()
	{
		PlayerPrefs.SetInt(CONST.KEY_PLAYER_TUTORIAL + m_index, 1);
	}

	public bool HasShownRewardAvailablePopup
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_PLAYER_REWARD_POPUP + m_index, 0) == 1; }
		set { PlayerPrefs.SetInt(CONST.KEY_PLAYER_REWARD_POPUP + m_index, value ? 1 : 0); }
	}

	#endregion

	#region EXP generators (bought in the skate shop)

	public bool UnlockDoubleEXPGenerator
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_PLAYER_DOUBLE_EXP + m_index, 0) == 1; }
		set { PlayerPrefs.SetInt(CONST.KEY_PLAYER_DOUBLE_EXP + m_index, value ? 1 : 0); }
	}

	public bool UnlockQuadEXPGenerator
	{
		get { return PlayerPrefs.GetInt(CONST.KEY_PLAYER_QUAD_EXP + m_index, 0) == 1; }
		set { PlayerPrefs.SetInt(CONST.KEY_PLAYER_QUAD_EXP + m_index, value ? 1 : 0); }
	}

	// EXP earned, multiplied by the best generator owned (the quadruple one makes the double one useless)
	public long EXPMultiplier(long exp)
	{
		if (UnlockQuadEXPGenerator)
			return exp * 4;
		if (UnlockDoubleEXPGenerator)
			return exp * 2;
		return exp;
	}

	#endregion

	#region Reset and delete

	// Back to a new profile of the same name (purchases come back through Restore)
	public void ResetProfile()
	{
		DeleteData(m_index);
		UnlockController.InitialSettings(m_index);
		CareerPTS = 0;
		ExpPoint = PLAYER_CONST.DEFAULT_EXP_PTS;
	}

	public static void DeleteProfile(int index)
	{
		DeleteData(index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_PROFILE + index);
	}

	// Every value of the profile but its name
	private static void DeleteData(int index)
	{
		UnlockController.RemoveUnlockInfo(index);

		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_EXP + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_CAREER_PTS + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_LEVEL + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_CHARACTER + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_BOARD + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_TRUCK + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_WHEEL + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_STANCE + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_CONGRATS + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_TUTORIAL + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_REWARD_POPUP + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_DOUBLE_EXP + index);
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_QUAD_EXP + index);

		for (int c = 0; c < CHARACTER_KEYS.Length; c++)
		{
			PlayerPrefs.DeleteKey(CharacterKey(CONST.KEY_PLAYER_OUTFIT, index, c));
			PlayerPrefs.DeleteKey(CharacterKey(CONST.KEY_PLAYER_SHOE, index, c));
			PlayerPrefs.DeleteKey(CharacterKey(CONST.KEY_PLAYER_SPEED, index, c));
			PlayerPrefs.DeleteKey(CharacterKey(CONST.KEY_PLAYER_OLLIE, index, c));
			PlayerPrefs.DeleteKey(CharacterKey(CONST.KEY_PLAYER_BALANCE, index, c));
			PlayerPrefs.DeleteKey(CharacterKey(CONST.KEY_PLAYER_SPIN, index, c));
		}

		for (int l = 0; l < LEVEL_KEYS.Length; l++)
		{
			foreach (UnlockKey key in ACHIEVEMENT_KEYS)
				PlayerPrefs.DeleteKey(AchievementKey(index, l, key));
			PlayerPrefs.DeleteKey(PickupKey(index, l));
		}
	}

	#endregion

	#region Keys

	private static string CharacterKey(string baseKey, int index, int characterIndex)
	{
		return baseKey + index + "_" + characterIndex;
	}

	private static string AchievementKey(int index, int levelIndex, UnlockKey key)
	{
		return CONST.KEY_PLAYER_ACHIEVEMENT + index + "_" + levelIndex + "_" + key.ToString();
	}

	private static string PickupKey(int index, int levelIndex)
	{
		return CONST.KEY_PLAYER_PICKUP + index + "_" + levelIndex;
	}

	private int CountUnlocked(UnlockKey[] keys)
	{
		int count = 0;
		foreach (UnlockKey key in keys)
		{
			if (!UnlockController.IsLocked(m_index, key))
				count++;
		}
		return count;
	}

	#endregion
}
