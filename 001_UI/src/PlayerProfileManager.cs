/*
 * Keeps a single GameObject alive across scene loads and offers static helpers for up to five
 * player profiles stored in PlayerPrefs. Each profile name sits under a shared key prefix plus its
 * slot index, and the string "EMPTY" is the default for an unused slot. A separate int key holds
 * the current slot, or -1 when it was never set. Creating a profile checks the uppercased name,
 * makes its slot current and then sets up unlocks for that slot. Deleting the current profile
 * moves the current index to the lowest occupied slot.
 */
using UnityEngine;

public class PlayerProfileManager : MonoBehaviour 
{ 
	//constant section starts
	private const int MAX_PROFILE=5;
	//constant section ends
	private static PlayerProfileManager instance = null;
	
	void Awake ()
	{
		// The first instance survives scene loads and gets an UnlockController added; any later
		// copy, such as one from reloading its scene, destroys its own GameObject.
		if (instance == null)
		{
			instance = this;
			gameObject.AddComponent<UnlockController>();
			DontDestroyOnLoad (gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// When this flag equals 1, every PlayerPrefs key is wiped at start, including all profile
		// names and the current index.
		if (CONST.FRESH_INSTALL == 1)
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save ();
		}
		
	}
	
	/// <summary>
	/// Returns true when newName already fills one of the five slots, so true means the name is
	/// taken. The comparison is case sensitive, which is why callers uppercase the name first.
	/// </summary>
	private static bool CheckValidProfile(string newName)
	{
		for (int i= 0; i < MAX_PROFILE; i++)
		{
			string name = PlayerPrefs.GetString(CONST.KEY_PLAYER_PROFILE +i,"EMPTY");
			if (newName == name)
				return true;
		}
		return false;
	}
	
	public static bool IsNameVaild(string newName) 
    {
		newName = newName.ToUpper();
		// Example: "bob" becomes "BOB" and passes unless a slot already holds "BOB"; "empty" and
		// "name" fail because after uppercasing they match the reserved strings.
		return ((newName.Length > 0) && (newName != "EMPTY") && (newName != "NAME") && (!CheckValidProfile(newName)));
	}
	
	public static PlayerProfile CreateNewProfile(string profileName = "PLAYER", int index = 0)
    {
		PlayerProfile newProfile = null;
		// An invalid name returns null and leaves PlayerPrefs unchanged; index is not checked
		// against the slot range here.
		if (IsNameVaild(profileName))
		{
			profileName = profileName.ToUpper();
			newProfile  = new PlayerProfile(index, profileName);
			newProfile.CareerPTS = 0;
			newProfile.ExpPoint = PLAYER_CONST.DEFAULT_EXP_PTS;
			// The new slot becomes current before unlock settings are set up for it.
			SetCurrentProfile(index);
			UnlockController.InitialSettings(index);
			Debug.Log ("!!! Profile Created!!!! " + newProfile.Name);
		}
		return newProfile;
	}
	
	public static void SetCurrentProfile(int index)
    {
		PlayerPrefs.SetInt (CONST.KEY_PLAYER_CURRENT_PROFILE, index);
	}
	
	public static PlayerProfile GetCurrentProfile()
    {
		int index = PlayerPrefs.GetInt(CONST.KEY_PLAYER_CURRENT_PROFILE, -1);
		if (index == -1)
        {
            return null;
        }
		// This can still return null if the stored index points to an unused slot.
		return GetProfileAtIndex(index);
	}
	
	public static PlayerProfile GetProfileAtIndex(int index)
    {
		string profileName = PlayerPrefs.GetString(CONST.KEY_PLAYER_PROFILE + index,"EMPTY");
		if(profileName != "EMPTY")
		{
			return new PlayerProfile(index, profileName);
		}
		else
			return null;
	}
	
    public static string GetProfileNameAtIndex(int index)
    {
		// Unlike GetProfileAtIndex, this returns the raw "EMPTY" string for an unused slot instead
		// of null.
		return PlayerPrefs.GetString(CONST.KEY_PLAYER_PROFILE + index, "EMPTY");
	}
	
	public static PlayerProfile GetGuestProfile(int index, string profileName)
	{
		// The guest is built from the given name and reset; nothing here writes it into a slot.
		PlayerProfile guestProfile = new PlayerProfile(index, profileName);
		guestProfile.ResetProfile();
		return guestProfile;
	}
	
	public static bool DeleteProfileAtIndex(int index)
    {
		// The current index is read before deletion. The method returns true only when the deleted
		// slot was current and ShiftForActiveProfile then finds no occupied slot. Example:
		// deleting current slot 2 while slot 0 is occupied makes slot 0 current and returns false.
		int currentProfile = PlayerPrefs.GetInt (CONST.KEY_PLAYER_CURRENT_PROFILE, -1);
		PlayerProfile.DeleteProfile (index);
		if (index == currentProfile)
        {
			return !ShiftForActiveProfile();
		}
		return false;
	}
	
	private static bool ShiftForActiveProfile()
    {
		// Scans slots 0 to 4 in order and makes the first one that is not "EMPTY" current.
		for(int i = 0; i < MAX_PROFILE; i++)
        {
			string profileName = PlayerPrefs.GetString(CONST.KEY_PLAYER_PROFILE + i, "EMPTY");
			if(profileName != "EMPTY")
            {
				SetCurrentProfile(i);
				return true;
			}
		}
		return false;
	}
	
	public static void DeleteAllProfile()
    {
		for(int i = 0; i < MAX_PROFILE; i++)
        {
			string profileName = PlayerPrefs.GetString(CONST.KEY_PLAYER_PROFILE + i, "EMPTY");
			if(profileName != "EMPTY")
            {
				PlayerProfile.DeleteProfile(i);
				PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_PROFILE + i);
			}
		}
		// With the current index removed, GetCurrentProfile returns null until a slot is set
		// again.
		PlayerPrefs.DeleteKey(CONST.KEY_PLAYER_CURRENT_PROFILE);
	}
	
	void OnDisable()
    {
        PlayerPrefsExt.Save();
    }
	
	void OnApplicationPause(bool pause)
    {
        // Saves when the app is paused, not when it resumes.
        if (pause)
        {
            PlayerPrefsExt.Save();
        }
    }
}
