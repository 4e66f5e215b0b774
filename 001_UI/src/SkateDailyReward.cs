/*
 * Connects a daily reward tracker, reached through DorbeBexs.GetInstance().DailyReward, to the
 * current player profile and the popup controller. TryShowDailyRewardPopup shows the "reward
 * available" popup once per reward, tracked by the profile's HasShownRewardAvailablePopup flag.
 * TryConsumeReward clears that flag when a reward is consumed and turns the day index into an
 * amount from CONST.DAILY_REWARDS. Both popups pass targetMono and targetDone on to the popup
 * controller. Every path that reads the profile expects a current profile to exist.
 */
using DorbeBex;
using System;
using UnityEngine;

public static class SkateDailyReward
{
	public static void UpdateDebugButtons()
	{
		// Meant to be polled for debug keys: D spawns a GameObject carrying
		// TestManagerDailyReward, F shows the consumed popup for 10, and G shows the available
		// popup.
		if (Input.GetKeyDown(KeyCode.D))
		{
			Debug.Log("DEBUG DAILY REWARDS");
			new GameObject("DailyReward", new Type[]
			{
				typeof(TestManagerDailyReward)
			});
		}
		if (Input.GetKeyDown(KeyCode.F))
		{
			Debug.Log("DEBUG DAILY REWARDS");
			SkateDailyReward.test2();
		}
		if (Input.GetKeyDown(KeyCode.G))
		{
			Debug.Log("DEBUG DAILY REWARDS");
			SkateDailyReward.test1();
		}
	}

	public static bool TryShowDailyRewardPopup(MonoBehaviour targetMono, string targetDone)
	{
		// When the tracker has no initial date yet, one consume call is made first; its result and
		// day index are not used here.
		if (!DorbeBexs.GetInstance().DailyReward.HasInitialDate())
		{
			int dayIndex;
			RRDailyReward.eConsumeResult consumeResult = DorbeBexs.GetInstance().DailyReward.ConsumeReward(out dayIndex);
		}
		// Returns true only when the popup was actually shown.
		if (SkateDailyReward.CanShowRewardAvailablePopup())
		{
			SkateDailyReward.ShowDailyRewardAvailablePopup(targetMono, targetDone);
			return true;
		}
		return false;
	}

	public static long TryConsumeReward()
	{
		long reward = 0L;
		int dayIndex = 0;
		// The result stays NotConsumed when no reward is available, so the method returns 0.
		RRDailyReward.eConsumeResult consumeResult = RRDailyReward.eConsumeResult.NotConsumed;
		if (DorbeBexs.GetInstance().DailyReward.IsRewardAvailable())
		{
			consumeResult = DorbeBexs.GetInstance().DailyReward.ConsumeReward(out dayIndex);
		}
		if (consumeResult == RRDailyReward.eConsumeResult.Consumed)
		{
			PlayerProfile currentProfile = PlayerProfileManager.GetCurrentProfile();
			// Clearing the flag lets the available popup show again for the next reward.
			currentProfile.HasShownRewardAvailablePopup = false;
			if (CONST.DAILY_REWARDS != null)
			{
				int rewardCount = CONST.DAILY_REWARDS.Length;
				// The day index is clamped to the last entry; with five rewards configured, day
				// index 7 gives DAILY_REWARDS[4].
				reward = CONST.DAILY_REWARDS[Mathf.Min(dayIndex, rewardCount - 1)];
			}
			else
			{
				// This logs the exception instead of throwing it and returns 0.
				Debug.LogException(new Exception("You cannot consume rewards if there are no rewards points configured in the SnowboardGameDatabase asset!"));
			}
		}
		return reward;
	}

	private static void ShowDailyRewardAvailablePopup(MonoBehaviour targetMono, string targetDone)
	{
		PopUpController.GetInstance().ShowSmallInfoENPopup(Language.Get("daily_reward_available_body"), Language.Get("daily_reward_available_title"), targetMono, targetDone, false, false);
		PlayerProfile currentProfile = PlayerProfileManager.GetCurrentProfile();
		// The flag is set after the popup request, so the same reward does not prompt twice.
		currentProfile.HasShownRewardAvailablePopup = true;
	}

	public static void ShowRewardConsumedPopup(long consumedEXP, MonoBehaviour targetMono, string targetDone)
	{
		PlayerProfile currentProfile = PlayerProfileManager.GetCurrentProfile();
		// The amount shown goes through EXPMultiplier, so it can differ from consumedEXP.
		string body = string.Format(Language.Get("daily_reward_consume_body"), currentProfile.EXPMultiplier(consumedEXP).ToString());
		PopUpController.GetInstance().ShowSmallInfoENPopup(body, Language.Get("daily_reward_consume_title"), targetMono, targetDone, false, true);
	}

	private static bool CanShowRewardAvailablePopup()
	{
		PlayerProfile currentProfile = PlayerProfileManager.GetCurrentProfile();
		// All three must hold: a reward is available, its popup has not been shown yet, and no
		// other popup is active.
		return DorbeBexs.GetInstance().DailyReward.IsRewardAvailable() && !currentProfile.HasShownRewardAvailablePopup && !PopUpController.GetInstance().IsPopupActive();
	}

	public static void test1()
	{
		// The popup gets no target object and an empty callback name.
		SkateDailyReward.ShowDailyRewardAvailablePopup(null, string.Empty);
	}

	public static void test2()
	{
		SkateDailyReward.ShowRewardConsumedPopup(10L, null, string.Empty);
	}
}
