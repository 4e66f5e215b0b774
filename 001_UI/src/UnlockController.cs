/*
 * Stores unlock and achievement state, plus first-run default settings, in PlayerPrefs, keyed per
 * index (for example a profile or slot number). An item or achievement lives under the key
 * "<index>_<enum name>". For items, 1 means unlocked and 0 or a missing key means locked. For
 * achievements, a non-zero value holds the points awarded. Awake runs once per scene object: it
 * records the singleton, may wipe the run count, and increments the run count. On the first
 * counted run it writes the default settings. The other methods are static and work without an
 * instance.
 */
using UnityEngine;

public class UnlockController : MonoBehaviour {
	/// <summary>
	/// The first UnlockController to run Awake becomes the instance, and later ones do not replace
	/// it. GetInstance returns null until some instance has woken.
	/// </summary>
	static UnlockController instance = null;
	
	public static UnlockController GetInstance()
	{	return instance;
	}
	
	public void Awake()
	{	if (instance == null)
		{	instance = this;
		}
		
		// MasterReset sets the run count to 0 before the increment below, so a fresh install
		// always counts as run 1. That means the first-run branch also runs and writes the default
		// settings a second time.
		if (CONST.FRESH_INSTALL == 1)
		{	MasterReset();
		}
		
		// The persisted count and CONST.APP_RUN_COUNT are both set to the new value, so the rest
		// of the app can read the count without going back to PlayerPrefs.
		int runCount = PlayerPrefs.GetInt(CONST.KEY_APP_RUN_COUNT, 0);
		PlayerPrefs.SetInt(CONST.KEY_APP_RUN_COUNT, runCount + 1);
		CONST.APP_RUN_COUNT = runCount + 1;
		
		// Only true when the stored count was 0 before this launch: a first install, a
		// MasterReset, or a deleted run-count key.
		if (CONST.APP_RUN_COUNT == 1)
		{	CONST.AppTypeLite = CONST.APP_TYPE;
			SyncForFreshSettings();
		}
	}
	
	/// <summary>
	/// Sets the run count to 0, so the next Awake is treated as a first run. It also restores the
	/// default settings right away. Unlock and achievement keys are left alone.
	/// </summary>
	public static void MasterReset()
	{	PlayerPrefs.SetInt(CONST.KEY_APP_RUN_COUNT, 0);
		SyncForFreshSettings();
	}
	
	/// <summary>
	/// Overwrites the listed settings keys with fixed defaults. Any value the player chose for
	/// these keys is lost, and keys not listed are left unchanged.
	/// </summary>
	public static void SyncForFreshSettings()
	{	PlayerPrefs.SetInt(CONST.KEY_UI_LAYOUT, 0);
		PlayerPrefs.SetInt(CONST.KEY_UI_OPACITY, 1);
		PlayerPrefs.SetInt(CONST.KEY_UI_PLAYING_HAND, 0);
		PlayerPrefs.SetInt(CONST.KEY_STICK_LOCK, 0);
		
		PlayerPrefs.SetInt(CONST.KEY_MUSIC_LEVEL, 2);
		PlayerPrefs.SetInt(CONST.KEY_SOUND_LEVEL, 2);
		PlayerPrefs.SetInt(CONST.KEY_COMMENTARY, 1);
		
		PlayerPrefs.SetInt(CONST.KEY_AUTO_SUBMIT, 1);
		PlayerPrefs.SetInt(CONST.KEY_LB_DEFAULT, 1);
		
		PlayerPrefs.SetInt(CONST.KEY_STEERING_MODE, 0);
		PlayerPrefs.SetInt(CONST.KEY_TRUCKS_TYPE, 2);
		PlayerPrefs.SetInt(CONST.KEY_INTERNET_PERMISSION, 0);
		PlayerPrefs.SetInt(CONST.KEY_UNLIMITED_PTS, 0);
	}
	
	/// <summary>
	/// Builds the key from the index and the enum name. For example, index 0 with Board3 gives
	/// "0_Board3". Writing 0 locks the item and writing 1 unlocks it.
	/// </summary>
	public static void LockItem(int index, UnlockKey key)
	{	PlayerPrefs.SetInt(index.ToString() + "_" + key.ToString(), 0);
	}
	
	public static void UnlockItem(int index, UnlockKey key)
	{	PlayerPrefs.SetInt(index.ToString() + "_" + key.ToString(), 1);
	}
	
	/// <summary>
	/// A key that was never written reads as 0, so every item counts as locked until UnlockItem
	/// stores 1 for it.
	/// </summary>
	public static bool IsLocked(int index, UnlockKey key)
	{	int locked = PlayerPrefs.GetInt(index.ToString() + "_" + key.ToString(), 0);
		 
		if (locked == 0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Deletes each listed item key for this index. IsLocked then falls back to its default and
	/// reports every deleted item as locked, the same as after LockItem.
	/// </summary>
	public static void RemoveUnlockInfo(int index)
	{	PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board1.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board2.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board3.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board4.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board5.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board6.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board7.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board8.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board9.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board10.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board11.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board12.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Board13.ToString());
		
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Trucks1.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Trucks2.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Trucks3.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Trucks4.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Trucks5.ToString());
		
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels1.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels2.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels3.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels4.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels5.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels6.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels7.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels8.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels9.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels10.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels11.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Wheels12.ToString());
		
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit1A.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit2A.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit3A.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit4A.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit5A.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit6A.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit7A.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit8A.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit1B.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit2B.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit3B.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit4B.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit5B.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit6B.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit7B.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Outfit8B.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Level_CommunityCenter.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Level_SunsetRoadMotel.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Level_DowntownPlaza.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Level_Junkyard.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Level_IndoorSkatePark.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.Level_OceanSideVert.ToString());
		
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.P1_MikeVShortHair.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.P2_MikeVCurrent.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.P3_MikeVLongHair.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.P4_Zoey.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.P5_Darryl.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.P6_Lucas.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.P7_Rachel.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + UnlockKey.P8_Tyler.ToString());
	}
	
	/// <summary>
	/// Unlocks the starter set for a new index: two boards, one trucks, three wheels, one level,
	/// three characters and the eight A outfits. Everything else stays locked by default.
	/// </summary>
	public static void InitialSettings(int index)
	{	UnlockItem(index, UnlockKey.Board1);
		UnlockItem(index, UnlockKey.Board2);
		
		UnlockItem(index, UnlockKey.Trucks1);
		
		UnlockItem(index, UnlockKey.Wheels1);
		UnlockItem(index, UnlockKey.Wheels2);
		UnlockItem(index, UnlockKey.Wheels3);
		
		UnlockItem(index, UnlockKey.Level_CommunityCenter);
		
		UnlockItem(index, UnlockKey.P1_MikeVShortHair);
		UnlockItem(index, UnlockKey.P2_MikeVCurrent);
		UnlockItem(index, UnlockKey.P3_MikeVLongHair);
		
		UnlockItem(index, UnlockKey.Outfit1A);
		UnlockItem(index, UnlockKey.Outfit2A);
		UnlockItem(index, UnlockKey.Outfit3A);
		UnlockItem(index, UnlockKey.Outfit4A);
		UnlockItem(index, UnlockKey.Outfit5A);
		UnlockItem(index, UnlockKey.Outfit6A);
		UnlockItem(index, UnlockKey.Outfit7A);
		UnlockItem(index, UnlockKey.Outfit8A);
	}
	
	/// <summary>
	/// Writes 1 for each item key listed here. UnlockKey values not named in this list keep
	/// whatever state they had.
	/// </summary>
	public static void UnlockAll(int index)
	{	
		UnlockItem(index, UnlockKey.Board1);
		UnlockItem(index, UnlockKey.Board2);
		UnlockItem(index, UnlockKey.Board3);
		UnlockItem(index, UnlockKey.Board4);
		UnlockItem(index, UnlockKey.Board5);
		UnlockItem(index, UnlockKey.Board6);
		UnlockItem(index, UnlockKey.Board7);
		UnlockItem(index, UnlockKey.Board8);
		UnlockItem(index, UnlockKey.Board9);
		UnlockItem(index, UnlockKey.Board10);
		UnlockItem(index, UnlockKey.Board11);
		UnlockItem(index, UnlockKey.Board12);
		UnlockItem(index, UnlockKey.Board13);
		
		UnlockItem(index, UnlockKey.Trucks1);
		UnlockItem(index, UnlockKey.Trucks2);
		UnlockItem(index, UnlockKey.Trucks3);
		UnlockItem(index, UnlockKey.Trucks4);
		UnlockItem(index, UnlockKey.Trucks5);
		
		UnlockItem(index, UnlockKey.Wheels1);
		UnlockItem(index, UnlockKey.Wheels2);
		UnlockItem(index, UnlockKey.Wheels3);
		UnlockItem(index, UnlockKey.Wheels4);
		UnlockItem(index, UnlockKey.Wheels5);
		UnlockItem(index, UnlockKey.Wheels6);
		UnlockItem(index, UnlockKey.Wheels7);
		UnlockItem(index, UnlockKey.Wheels8);
		UnlockItem(index, UnlockKey.Wheels9);
		UnlockItem(index, UnlockKey.Wheels10);
		UnlockItem(index, UnlockKey.Wheels11);
		UnlockItem(index, UnlockKey.Wheels12);
		
		UnlockItem(index, UnlockKey.Outfit1A);
		UnlockItem(index, UnlockKey.Outfit2A);
		UnlockItem(index, UnlockKey.Outfit3A);
		UnlockItem(index, UnlockKey.Outfit4A);
		UnlockItem(index, UnlockKey.Outfit5A);
		UnlockItem(index, UnlockKey.Outfit6A);
		UnlockItem(index, UnlockKey.Outfit7A);
		UnlockItem(index, UnlockKey.Outfit8A);
		UnlockItem(index, UnlockKey.Outfit1B);
		UnlockItem(index, UnlockKey.Outfit2B);
		UnlockItem(index, UnlockKey.Outfit3B);
		UnlockItem(index, UnlockKey.Outfit4B);
		UnlockItem(index, UnlockKey.Outfit5B);
		UnlockItem(index, UnlockKey.Outfit6B);
		UnlockItem(index, UnlockKey.Outfit7B);
		UnlockItem(index, UnlockKey.Outfit8B);
		
		UnlockItem(index, UnlockKey.Level_CommunityCenter);
		UnlockItem(index, UnlockKey.Level_SunsetRoadMotel);
		UnlockItem(index, UnlockKey.Level_DowntownPlaza);
		UnlockItem(index, UnlockKey.Level_Junkyard);
		UnlockItem(index, UnlockKey.Level_IndoorSkatePark);
		UnlockItem(index, UnlockKey.Level_OceanSideVert);
		
		UnlockItem(index, UnlockKey.P1_MikeVShortHair);
		UnlockItem(index, UnlockKey.P2_MikeVCurrent);
		UnlockItem(index, UnlockKey.P3_MikeVLongHair);
		UnlockItem(index, UnlockKey.P4_Zoey);
		UnlockItem(index, UnlockKey.P5_Darryl);
		UnlockItem(index, UnlockKey.P6_Lucas);
		UnlockItem(index, UnlockKey.P7_Rachel);
		UnlockItem(index, UnlockKey.P8_Tyler);
	}
	
	/// <summary>
	/// Stores the achievement's point value under "&lt;index&gt;_&lt;name&gt;" the first time and
	/// returns those points; later calls return 0, so points are granted only once. An achievement
	/// not listed in GetPtsForAchievement stores 0, so it still reads as not unlocked and keeps
	/// returning 0.
	/// </summary>
	public static int MarkAchievement(int index, Achievements achv)
	{	if (HasAchievementUnclocked(index, achv) == false)
		{	PlayerPrefs.SetInt(index.ToString() + "_" + achv.ToString(), GetPtsForAchievement(achv));
			return GetPtsForAchievement(achv);
		}
		
		return 0;
	}
	
	/// <summary>
	/// Any non-zero stored value counts as unlocked. A missing key reads as 0, which means not
	/// unlocked.
	/// </summary>
	public static bool HasAchievementUnclocked(int index, Achievements achv)
	{	int unlocked = PlayerPrefs.GetInt(index.ToString() + "_" + achv.ToString(), 0);
		 
		if (unlocked == 0)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Deletes the listed achievement keys for this index, so each of them can be marked, and its
	/// points awarded, again.
	/// </summary>
	public static void RemoveAchievementInfo(int index)
	{	PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.CompleteTutorial.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.ThrowOneSpecialPunch.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.OneComboBreak.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.Execute3HitCombo.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.Execute4HitCombo.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.Execute5HitCombo.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.Execute6HitCombo.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.UpgradePlayer.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.Throw35Punches.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.FinishWith100Health.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.CompleteTournament.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.ShareOnTwitter.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.ShareOnFacebook.ToString());
		PlayerPrefs.DeleteKey(index.ToString() + "_" + Achievements.ShareYoueFriend.ToString());
	}
	
	/// <summary>
	/// Fixed point values per achievement. For example, Execute3HitCombo to Execute6HitCombo give
	/// 15, 20, 25 and 30. Unlisted values return 0.
	/// </summary>
	public static int GetPtsForAchievement(Achievements achv)
	{	if (achv == Achievements.CompleteTutorial) return 10;
		if (achv == Achievements.ThrowOneSpecialPunch) return 10;
		if (achv == Achievements.OneComboBreak) return 10;
		if (achv == Achievements.Execute3HitCombo) return 15;
		if (achv == Achievements.Execute4HitCombo) return 20;
		if (achv == Achievements.Execute5HitCombo) return 25;
		if (achv == Achievements.Execute6HitCombo) return 30;
		if (achv == Achievements.UpgradePlayer) return 10;
		if (achv == Achievements.Throw35Punches) return 15;
		if (achv == Achievements.FinishWith100Health) return 20;
		if (achv == Achievements.CompleteTournament) return 30;
		if (achv == Achievements.ShareOnTwitter) return 35;
		if (achv == Achievements.ShareOnFacebook) return 35;
		if (achv == Achievements.ShareYoueFriend) return 40;
		
		return 0;
	}
	
	/// <summary>
	/// Display text for each listed achievement, or null for any other value, so callers that show
	/// this text must handle null.
	/// </summary>
	public static string GetTextForAchievement(Achievements achv)
	{	if (achv == Achievements.CompleteTutorial) return "Complete the tutorial";
		if (achv == Achievements.ThrowOneSpecialPunch) return "Throw 1 special punch";
		if (achv == Achievements.OneComboBreak) return "Break an opponent combo";
		if (achv == Achievements.Execute3HitCombo) return "Execute a 3 hit combo";
		if (achv == Achievements.Execute4HitCombo) return "Execute a 4 hit combo";
		if (achv == Achievements.Execute5HitCombo) return "Execute a 5 hit combo";
		if (achv == Achievements.Execute6HitCombo) return "Execute a 6 hit combo";
		if (achv == Achievements.UpgradePlayer) return "Upgrade your player";
		if (achv == Achievements.Throw35Punches) return "Throw over 65 punches";
		if (achv == Achievements.FinishWith100Health) return "Finish with 90% Health";
		if (achv == Achievements.CompleteTournament) return "Complete a tournament";
		if (achv == Achievements.ShareOnTwitter) return "Share on twitter";
		if (achv == Achievements.ShareOnFacebook) return "Share on Facebook";
		if (achv == Achievements.ShareYoueFriend) return "Share by email";
		
		return null;
	}
	
	/// <summary>
	/// Matches a purchased productId against each bundle's ProductKey from DorbeBex.PluginDatabase
	/// and returns that bundle's point amount. The first match wins, and an unknown id returns 0.
	/// Each comparison looks up the product definition again.
	/// </summary>
	public static int GetBundelRespectPoint(string productId)
	{	if (productId == DorbeBex.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_200_EXP).ProductKey) return 200;
		if (productId == DorbeBex.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_500_EXP).ProductKey) return 500;
		if (productId == DorbeBex.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_800_EXP).ProductKey) return 800;
		if (productId == DorbeBex.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_1150_EXP).ProductKey) return 1150;
		if (productId == DorbeBex.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.BUNDLE_BUY_UNLIMITED).ProductKey) return 999999;
		
		return 0;
	}
}
