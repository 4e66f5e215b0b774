using System;
using System.Globalization;
using UnityEngine;

namespace DorbeBex
{
	// A reward a day. The streak starts on the initial date; each day in a row that the reward is
	// consumed adds one to the day index, and a missed day starts the streak again.
	public class RRDailyReward : DorbeBexBase
	{
		public enum eConsumeResult
		{
			Consumed,
			NotConsumed
		}

		const string KEY_INITIAL_DATE = "RRDailyReward_InitialDate";
		const string KEY_LAST_CONSUMED_DATE = "RRDailyReward_LastConsumedDate";
		const string DATE_FORMAT = "yyyy-MM-dd";

		// The clock the days are counted on. Only code sets it (a test gives its own dates).
		public static Func<DateTime> Clock = () => DateTime.Now;

		public bool HasInitialDate()
		{
			return PlayerPrefs.HasKey(KEY_INITIAL_DATE);
		}

		public bool IsRewardAvailable()
		{
			return !HasInitialDate() || Today() > LoadDate(KEY_LAST_CONSUMED_DATE);
		}

		public eConsumeResult ConsumeReward(out int aDayIndex)
		{
			if(!IsRewardAvailable())
			{
				aDayIndex = (LoadDate(KEY_LAST_CONSUMED_DATE) - LoadDate(KEY_INITIAL_DATE)).Days;
				return eConsumeResult.NotConsumed;
			}

			DateTime today = Today();
			if(!HasInitialDate() || (today - LoadDate(KEY_LAST_CONSUMED_DATE)).Days > 1)
			{
				PlayerPrefs.SetString(KEY_INITIAL_DATE, today.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
			}
			PlayerPrefs.SetString(KEY_LAST_CONSUMED_DATE, today.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));

			aDayIndex = (today - LoadDate(KEY_INITIAL_DATE)).Days;
			return eConsumeResult.Consumed;
		}

		static DateTime Today()
		{
			return Clock().Date;
		}

		static DateTime LoadDate(string aKey)
		{
			return DateTime.ParseExact(PlayerPrefs.GetString(aKey), DATE_FORMAT, CultureInfo.InvariantCulture);
		}
	}
}
