/*
 * Plays announcer voice lines from Resources on this object's AudioSource, mostly one at a time.
 * Most Play methods take the shared isPlaying lock and schedule ReleaseLock after the clip's
 * length; bail, landing and idle lines also wait on throttle counters and skip the last index.
 * Achievement and unlock requests made during a line are queued by name for ReleaseLock and other
 * lines are dropped, while the confirm and board selection methods ignore the lock.
 */
using UnityEngine;
using System.Collections;

public class SkatingVoiceOverHandler : MonoBehaviour
{
	private const string FX_BASE_PATH = "Audio/voice_overs/";

	public static SkatingVoiceOverHandler Instance = null;

	/// <summary>
	/// Cleared only by ReleaseLock, after the current clip's full length.
	/// </summary>
	private bool isPlaying;
	/// <summary>
	/// Method names waiting for the lock, oldest first.
	/// </summary>
	private ArrayList qedSFX = new ArrayList();

	/// <summary>
	/// These start at their limits so the first call of each kind can speak.
	/// </summary>
	private int bailFXCount = CONST.BAIL_FX_COUNT;
	private int trickFXCount = CONST.TRICK_FX_COUNT;
	private int inactiveFXCount = CONST.INACTIVE_FX_COUNT;

	private int boardLastIndex;

	private bool isVOActive = true;
	
	#region FX NAME CLIP
	/// <summary>
	/// Some names appear several times, which makes them likelier picks; the repeat check compares
	/// indices, so the same line can follow itself from another slot.
	/// </summary>
	private static string[] BAILLING_SFX = {
		"skating_bailing_ahmannnn",
		"skating_bailing_arwwwgh",
		"skating_bailing_atleastyourarehavingfun",
		"skating_bailing_awwww",
		"skating_bailing_awwww_low",
		"skating_bailing_comeon",
		"skating_bailing_errrrr",
		"skating_bailing_feelitdontthink",
		"skating_bailing_ifeelbadforyou",
		"skating_bailing_keepongoing",
		"skating_bailing_atleastyourarehavingfun",
		"skating_bailing_laughing",
		"skating_bailing_laughing_loud",
		"skating_bailing_nevergiveup",
		"skating_bailing_atleastyourarehavingfun",
		"skating_bailing_obstaclearetheretobeconquered",
		"skating_bailing_sonofa",
		"skating_bailing_whatthef",
		"skating_bailing_whatwasthat",
		"skating_bailing_youcandobetter",
		"skating_bailing_youneedtopracticethatone",
		"skating_bailing_youvegottobekiddingme"
	};

	private static string[] COMBO_SFX = {
		"skating_combo_youareonaroll",
		"general_goodjob",
		"general_thatswhatiamtalkingabout"
	};

	private static string[] NO_ACTIVITY_SFX = {
		"skating_notrick_dontactlikearobotdosomething",
		"skating_random_keepyourfocus"
	};

	private static string[] LANDING_SFX = {
		"skating_trick_canyoudothatagain",
		"skating_trick_damnnn",
		"skating_trick_goodone",
		"skating_trick_howdidyoudothat",
		"skating_trick_howthehelldidyoulandedthatone",
		"skating_trick_icallthatluck",
		"skating_trick_incredible",
		"skating_trick_leavemesomebones",		
		"skating_trick_narly",
		"skating_trick_nice",
		"skating_trick_rideon",
		"skating_trick_sick",
		"skating_trick_sweet",
		"skating_trick_thatshowiroll",
		"skating_trick_thatwasafluke",
		"skating_trick_thatwasrad",
		"skating_trick_thisistherealdeal",
		"skating_trick_unbelievable",
		"skating_trick_waytogoman",
		"skating_trick_wow",
		"skating_trick_yeahmanyourockedit",
		"skating_trick_yeahthatshowidoit",
		"skating_trick_youaremakingyourway"
	};
	
	private static string[] SAME_TRICK_SFX = {
		"skating_trickrepeating_comeonbecreative",
		"skating_trickrepeating_expressyourself"
	};

	private static string[] ACCOMPLISHMENT_SFX = {
		"general_goodjob",
		"general_thatswhatiamtalkingabout",
		"general_youcandothis"
	};

	private static string[] CHAR_SELECTION_CONFIRM = {
		"skateshop_pressingplay_enoughtalkingshowmewhatyougot"
	};

	private static string[] BOARD_SELECTION_SFX = {
		"selection_ohyeahgottalovethestyle",
		"selection_thatsaniceone",
	};


	private static string[] BOARD_SELECTION_CONFIRM = {
		"selection_rockinandrollin",
	};

	private static string[] UNLOCKABLE_SFX = {
		"unlock_congratsyouhaveunlockedanewitem"
	};
	#endregion
	
	/// <summary>
	/// Speaks only when unlocked and bailFXCount equals its limit; a spoken line resets the count
	/// to 0 and every other call adds one. With a limit of 3: the first call speaks, three silent
	/// calls raise the count to 3, and the fifth call speaks again.
	/// </summary>
	public void PlayBailingSFX()
	{
		Debug.Log ("PlayBailingSFX : " + isPlaying + " Count: " + bailFXCount);
		if(!isPlaying && bailFXCount == CONST.BAIL_FX_COUNT)
		{
			isPlaying = true;

			int index = UnityEngine.Random.Range(0, BAILLING_SFX.Length);

			// Rolling the last index plays nothing: the lock is released and the counter kept at
			// its limit, so the next call rolls again.
			if(lastBailIndex == index){
				//same SFX as last time, try again on the next call
				isPlaying = false;
				bailFXCount = CONST.BAIL_FX_COUNT;
			}
			else
			{
				AudioClip clip = GetClip(BAILLING_SFX[index]);

				float duration = clip.length;
				GetComponent<AudioSource>().PlayOneShot(clip);
				// Freed only after the clip's full length; ReleaseLock then starts any queued
				// line.
				Invoke("ReleaseLock", duration);

				lastBailIndex = index;
				bailFXCount = 0;
			}
		}
		else
			bailFXCount++;
	}
	
	/// <summary>
	/// -1 means nothing counts as a repeat at start and makes round-robin lists begin at index 0.
	/// </summary>
	private int lastBailIndex = -1;
	private int lastTrickIndex = -1;
	private int lastSameTrickIndex = -1;
	private int lastInactiveIndex = -1;
	private int lastComboIndex = -1;
	private int lastAchievIndex = -1;

	private bool isBelowComboMin;
	
	public void PlayTrickSFX()
	{
		Debug.Log ("PlayTrickSFX : " + isPlaying + " Count: " + trickFXCount);

		// Same throttle as bail lines, spaced by CONST.TRICK_FX_COUNT.
		if(!isPlaying && trickFXCount == CONST.TRICK_FX_COUNT)
		{
			isPlaying = true;
			int index = UnityEngine.Random.Range(0, LANDING_SFX.Length);

			if(lastTrickIndex == index){
				//same SFX as last time, try again on the next call
				isPlaying = false;
				trickFXCount = CONST.TRICK_FX_COUNT;
			}
			else
			{
				AudioClip clip = GetClip(LANDING_SFX[index]);
				
				float duration = clip.length;
				GetComponent<AudioSource>().PlayOneShot(clip);
				Invoke("ReleaseLock", duration);

				lastTrickIndex = index;
				trickFXCount = 0;
			}
		}
		else
			trickFXCount++;
	}

	public void PlaySameTrickSFX()
	{
		Debug.Log ("PlaySameTrickSFX : " + isPlaying);
		// No throttle, only the lock and the no-repeat rule; with two clips, after the first line
		// only the other clip can play.
		if(!isPlaying)
		{
			isPlaying = true;
			
			int index = UnityEngine.Random.Range(0, SAME_TRICK_SFX.Length);
			
			if(lastSameTrickIndex != index){
				AudioClip clip = GetClip(SAME_TRICK_SFX[index]);
				
				float duration = clip.length;
				GetComponent<AudioSource>().PlayOneShot(clip);
				Invoke("ReleaseLock", duration);
				
				lastSameTrickIndex = index;
			}
			else
			{
				isPlaying = false;
			}
		}
	}

	public void PlayNoActivitySFX()
	{
		Debug.Log ("PlayNoActivitySFX : " + isPlaying + " Count: " + inactiveFXCount);
		// Same throttle, spaced by CONST.INACTIVE_FX_COUNT.
		if(!isPlaying && inactiveFXCount == CONST.INACTIVE_FX_COUNT)
		{
			isPlaying = true;
			
			int index = UnityEngine.Random.Range(0, NO_ACTIVITY_SFX.Length);
			
			if(lastInactiveIndex == index){
				//same SFX as last time, try again on the next call
				isPlaying = false;
				inactiveFXCount = CONST.INACTIVE_FX_COUNT;
			}
			else
			{
				AudioClip clip = GetClip(NO_ACTIVITY_SFX[index]);
				
				float duration = clip.length;
				GetComponent<AudioSource>().PlayOneShot(clip);
				Invoke("ReleaseLock", duration);
				
				lastInactiveIndex = index;
				inactiveFXCount = 0;
			}
		}
		else
			inactiveFXCount++;
	}


	

	public void PlayComboSFX()
	{
		Debug.Log ("PlayComboSFX : " + isPlaying);
		if(!isPlaying)
		{
			isPlaying = true;

			// Round-robin, not random: 0, 1, 2, 0, ...; calls made while locked are dropped, not
			// queued.
			lastComboIndex = (lastComboIndex + 1) % COMBO_SFX.Length;
			AudioClip clip = GetClip(COMBO_SFX[lastComboIndex]);
			
			float duration = clip.length;
			GetComponent<AudioSource>().PlayOneShot(clip);
			Invoke("ReleaseLock", duration);
		}
	}

	public void PlayAchievementSFX()
	{
		if (!isPlaying)
		{
			isPlaying = true;
			lastAchievIndex = (lastAchievIndex + 1) % ACCOMPLISHMENT_SFX.Length;
			
			AudioClip clip = GetClip(ACCOMPLISHMENT_SFX[lastAchievIndex]);
			
			float duration = clip.length;
			GetComponent<AudioSource>().PlayOneShot(clip);
			Invoke("ReleaseLock", duration);
		}
		else
		{
			// ReleaseLock replays this by name through SendMessage when the current line ends.
			qedSFX.Add("PlayAchievementSFX");
		}
	}

	public void PlayUnlockSFX()
	{
		if (!isPlaying)
		{
			isPlaying = true;
			
			AudioClip clip = GetClip(UNLOCKABLE_SFX[0]);
			
			float duration = clip.length;
			GetComponent<AudioSource>().PlayOneShot(clip);
			Invoke("ReleaseLock", duration);
		}
		else
		{
			qedSFX.Add("PlayUnlockSFX");
		}
	}

	public void PlayCharConfirmSFX()
	{
		// Neither checks nor sets the lock, so it can overlap a line in progress.
		AudioClip clip = GetClip(CHAR_SELECTION_CONFIRM[0]);
		GetComponent<AudioSource>().PlayOneShot(clip);
	}

	public void PlayBoardConfirmSFX()
	{
		// A stored 1, the default, leaves the source unmuted and any other value mutes it; the
		// volume is also reset to CONST.VO_VOL_FACTOR.
		int intVO = PlayerPrefs.GetInt(CONST.KEY_COMMENTARY, 1);
		isVOActive = (intVO==1) ? false : true;
		GetComponent<AudioSource>().mute = isVOActive;
		GetComponent<AudioSource>().volume = CONST.VO_VOL_FACTOR;

		AudioClip clip = GetClip(BOARD_SELECTION_CONFIRM[0]);
		GetComponent<AudioSource>().PlayOneShot(clip);
	}

	public void PlayBoardSelectionSFX()
	{
		int intVO = PlayerPrefs.GetInt(CONST.KEY_COMMENTARY, 1);
		isVOActive = (intVO==1) ? false : true;
		GetComponent<AudioSource>().mute = isVOActive;
		GetComponent<AudioSource>().volume = CONST.VO_VOL_FACTOR;

		// Alternates the two clips 0, 1, 0, ... by call count.
		int index = boardLastIndex%2;
		
		AudioClip clip = GetClip(BOARD_SELECTION_SFX[index]);
		GetComponent<AudioSource>().PlayOneShot(clip);
		
		boardLastIndex++;
	}
	
	void Awake(){
		// The first instance to wake keeps the static reference.
		if (SkatingVoiceOverHandler.Instance == null) {
			SkatingVoiceOverHandler.Instance = this;
		}
	}
	
	/// <summary>
	///  Do not call This & repeat string manually unless you know what you're doing
	/// </summary>
	void ReleaseLock(){
		// Cleared before dequeuing so the replayed method finds the lock free and takes it again.
		isPlaying = false;
		
		if (qedSFX.Count > 0) {
			string methodName = (string) qedSFX[0];
			qedSFX.RemoveAt(0);
			// SendMessage reaches the method through its name string, so queued entries must match
			// a method name exactly.
			SendMessage (methodName);
			Debug.Log ("Calling from Q: " + methodName);
		} 
	}
	
	private AudioClip GetClip(string clipName){
		// Loaded on each call with no cache, unlike the skating effects.
		return Resources.Load (FX_BASE_PATH + clipName) as AudioClip;
	}

}
