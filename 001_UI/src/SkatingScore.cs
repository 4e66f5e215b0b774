/*
 * Keeps one run's skating stats in shared static fields and saves finished results as local
 * high-score tables in PlayerPrefs. There are three tables: per-level scores, combos and career
 * totals. Each table is a counter key holding the number of saved entries, plus NAME, SCORE and
 * DATE keys built from that counter key and an entry index. The Save methods write entry N and
 * then raise the counter to N+1. The Get methods read entries 0 to counter-1 back as
 * RecordTemplate objects and sort them with RecordListSorter before returning.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// One saved table entry as rebuilt by the Get methods. A missing key reads back as name "EMPTY",
/// score 0 or date "0/0/0".
/// </summary>
public class RecordTemplate
{	public String name;
	public int score;
	public String date;
}

public class SkatingScore {
	/// <summary>
	/// These statics describe the current run and are shared by any code that touches SkatingScore,
	/// so they stay set until ResetRecord or a direct assignment changes them.
	/// </summary>
	public static int 		BEST_COMBO = 0;
	public static int 		TRICK_LANDED = 0;
	public static int		TRICK_BAILED = 0;
	public static int 		LONGEST_MANU = 0;
	public static int 		LONGEST_GRIND = 0;
	public static int 		LONGEST_SLIDE = 0;
	public static int 		LONGEST_GRAB = 0;
	public static int 		TOTAL_SCORE = 0;
	
	public static int 		EXP_GAIN = 0;
	public static int		CAREER_TOTAL = 0;
	
	public static int 		LEVEL_INDEX = -1;
	public static bool 		HAS_SUBMITTED = false;
	
	/// <summary>
	/// Clears the per-run stats, sets LEVEL_INDEX back to -1 and HAS_SUBMITTED back to false.
	/// CAREER_TOTAL is not reset here, so it keeps its value from run to run.
	/// </summary>
	public static void ResetRecord()
	{	BEST_COMBO = 0;
		TRICK_LANDED = 0;
		TRICK_BAILED = 0;
		LONGEST_MANU = 0;
		LONGEST_GRIND = 0;
		LONGEST_SLIDE = 0;
		LONGEST_GRAB = 0;
		TOTAL_SCORE = 0;
		EXP_GAIN = 0;
		
		LEVEL_INDEX = -1;
		HAS_SUBMITTED = false;
	}
	
	/// <summary>
	/// Appends one entry to the table for levelIndex. With counter constant K, level 3 and a stored
	/// count of 2, it writes keys "SCORE_K_3_2NAME", "SCORE_K_3_2SCORE" and "SCORE_K_3_2DATE", then
	/// sets "SCORE_K_3" to 3. Entries are never replaced or capped, so every call adds one.
	/// </summary>
	public static void SaveLocalScore(String name, int levelIndex, int totalScore)
	{	String keyCounter = "SCORE_" + CONST.KEY_LOCAL_SCORE_COUNTER + "_" + levelIndex.ToString();
		int indexNow = PlayerPrefs.GetInt(keyCounter, 0);

		DateTime now = System.DateTime.Now;
		PlayerPrefs.SetString(keyCounter + "_" + indexNow.ToString() + "NAME", name);
		PlayerPrefs.SetInt(keyCounter + "_"  + indexNow.ToString() + "SCORE", totalScore);
		// ToShortDateString formats the date with the current culture, so saved dates can look
		// different on devices with different locale settings.
		PlayerPrefs.SetString(keyCounter + "_"  + indexNow.ToString() + "DATE", now.ToShortDateString());
		
		Debug.Log("Index: " + indexNow + " name: " + name + " level: " + levelIndex + " score: " + totalScore);
		// The counter is raised only after the three fields are written, so the read loop's range
		// (0 to counter-1) includes this entry.
		PlayerPrefs.SetInt(keyCounter, indexNow + 1);
	}
	
	/// <summary>
	/// Reads every entry saved for levelIndex. If nothing was saved, the counter defaults to 0, the
	/// loop does not run, and an empty list is returned.
	/// </summary>
	public static ArrayList GetLocalScore(int levelIndex)
	{	String keyCounter = "SCORE_" + CONST.KEY_LOCAL_SCORE_COUNTER + "_" + levelIndex.ToString();
		int indexNow = PlayerPrefs.GetInt(keyCounter, 0);
		
		ArrayList list = new ArrayList();
		for (int index = 0; index < indexNow; ++index)
		{	RecordTemplate record = new RecordTemplate();
			record.name = PlayerPrefs.GetString(keyCounter + "_"  + index.ToString() + "NAME", "EMPTY");
			record.score = PlayerPrefs.GetInt(keyCounter + "_"  + index.ToString() + "SCORE", 0);
			record.date = PlayerPrefs.GetString(keyCounter + "_"  + index.ToString() + "DATE", "0/0/0");
		
			list.Add(record);
			
			Debug.Log(keyCounter + "_"  + index.ToString() + "SCORE->" + record.score);
		}
		list.Sort(new RecordListSorter());
		return list;
	}
	
		
	/// <summary>
	/// Same append scheme as SaveLocalScore but with a "COMBO_" prefix and no level part, so all
	/// combos share one table.
	/// </summary>
	public static void SaveLocalCombo(String name, int totalScore)
	{	String keyCounter = "COMBO_" + CONST.KEY_LOCAL_SCORE_COUNTER;
		int indexNow = PlayerPrefs.GetInt(keyCounter, 0);

		DateTime now = System.DateTime.Now;
		PlayerPrefs.SetString(keyCounter + "_" + indexNow.ToString() + "NAME", name);
		PlayerPrefs.SetInt(keyCounter + "_"  + indexNow.ToString() + "SCORE", totalScore);
		PlayerPrefs.SetString(keyCounter + "_"  + indexNow.ToString() + "DATE", now.ToShortDateString());
		PlayerPrefs.SetInt(keyCounter, indexNow + 1);
	}
	
	public static ArrayList GetLocalCombo()
	{	String keyCounter = "COMBO_" + CONST.KEY_LOCAL_SCORE_COUNTER;
		int indexNow = PlayerPrefs.GetInt(keyCounter, 0);
		
		ArrayList list = new ArrayList();
		for (int index = 0; index < indexNow; ++index)
		{	RecordTemplate record = new RecordTemplate();
			record.name = PlayerPrefs.GetString(keyCounter + "_"  + index.ToString() + "NAME", "EMPTY");
			record.score = PlayerPrefs.GetInt(keyCounter + "_"  + index.ToString() + "SCORE", 0);
			record.date = PlayerPrefs.GetString(keyCounter + "_"  + index.ToString() + "DATE", "0/0/0");
		
			list.Add(record);
		}
		list.Sort(new RecordListSorter());
		return list;
	}
	
	/// <summary>
	/// Same append scheme under a "CAREER_" prefix, one table for all levels.
	/// </summary>
	public static void SaveLocalCareerScore(String name, int totalScore)
	{	String keyCounter = "CAREER_" + CONST.KEY_LOCAL_SCORE_COUNTER;
		int indexNow = PlayerPrefs.GetInt(keyCounter, 0);

		DateTime now = System.DateTime.Now;
		PlayerPrefs.SetString(keyCounter + "_" + indexNow.ToString() + "NAME", name);
		PlayerPrefs.SetInt(keyCounter + "_"  + indexNow.ToString() + "SCORE", totalScore);
		PlayerPrefs.SetString(keyCounter + "_"  + indexNow.ToString() + "DATE", now.ToShortDateString());
		PlayerPrefs.SetInt(keyCounter, indexNow + 1);
	}
	
	public static ArrayList GetLocalCareer()
	{	String keyCounter = "CAREER_" + CONST.KEY_LOCAL_SCORE_COUNTER;
		int indexNow = PlayerPrefs.GetInt(keyCounter, 0);
		
		ArrayList list = new ArrayList();
		for (int index = 0; index < indexNow; ++index)
		{	RecordTemplate record = new RecordTemplate();
			record.name = PlayerPrefs.GetString(keyCounter + "_"  + index.ToString() + "NAME", "EMPTY");
			record.score = PlayerPrefs.GetInt(keyCounter + "_"  + index.ToString() + "SCORE", 0);
			record.date = PlayerPrefs.GetString(keyCounter + "_"  + index.ToString() + "DATE", "0/0/0");
		
			list.Add(record);
		}
		
		list.Sort(new RecordListSorter());
		return list;
	}
}
