using System.Collections.Generic;
using UnityEngine;

/***********************\
Sits on the skater's PROXY_COLLISION and meets the trigger areas SkatingRailHandler.init_achievement sets up
in Career mode: pickup items ("PickupItem"), secret areas ("SecretArea") and special-trick areas ("SpecialTrick").
Finding every pickup of the location and reaching a secret area are goals of the location; the special-trick
goal is checked by SkatingEngine through HasValidSpecialArea when a trick lands or a grind runs.
\***********************/

public class SkatingAchievementHandler : MonoBehaviour
{
	public static SkatingAchievementHandler INSTANCE = null;

	private PlayerProfile m_profile;
	private int m_pickupCount;
	private int m_pickedCount;

	// special-trick areas the skater is in now, and those a trick was done in during this run
	private List<GameObject> m_insideAreas = new List<GameObject>();
	private List<GameObject> m_trickedAreas = new List<GameObject>();

	void Awake()
	{
		INSTANCE = this;
		m_profile = PlayerProfileManager.GetCurrentProfile();
	}

	void Start()
	{
		GameObject environment = GameObject.Find("environment");
		if (environment == null)
			return;

		foreach (Transform child in environment.transform)
		{
			if (child.name.IndexOf("pickup_") > -1)
			{
				m_pickupCount++;
				if (m_profile.HasPickedup(child.name))
					m_pickedCount++;
			}
		}
	}

	void OnDestroy()
	{
		if (INSTANCE == this)
			INSTANCE = null;
	}

	void OnTriggerEnter(Collider other)
	{
		GameObject go = other.gameObject;

		if (go.CompareTag(AchievementTag.PickupItem.ToString()))
		{
			OnPickup(go, other);
		}
		else if (go.CompareTag(AchievementTag.SecretArea.ToString()))
		{
			ReachGoal(UnlockKey.Achievement_SecretArea, "secretArea");
		}
		else if (go.CompareTag(AchievementTag.SpecialTrick.ToString()))
		{
			if (!m_insideAreas.Contains(go))
				m_insideAreas.Add(go);
		}
	}

	void OnTriggerExit(Collider other)
	{
		m_insideAreas.Remove(other.gameObject);
	}

	// True when the skater is in a special-trick area and, on a location of SpecialTrickType.DoubleArea,
	// has done a trick in the other area as well. Called as a trick lands or a grind runs, so the area counts as tricked.
	public bool HasValidSpecialArea()
	{
		if (m_insideAreas.Count == 0)
			return false;

		foreach (GameObject area in m_insideAreas)
		{
			if (!m_trickedAreas.Contains(area))
				m_trickedAreas.Add(area);
		}

		int areasNeeded = (CONST.TRICK_TYPE == SpecialTrickType.DoubleArea) ? 2 : 1;
		return m_trickedAreas.Count >= areasNeeded;
	}

	private void OnPickup(GameObject item, Collider trigger)
	{
		trigger.enabled = false;
		Renderer rend = item.GetComponent<Renderer>();
		if (rend != null)
			rend.enabled = false;

		if (m_profile.HasPickedup(item.name))
			return;

		m_profile.MarkPickedup(item.name);
		SkatingGUIHandler.INSTANCE.pickup_item(m_pickedCount);
		m_pickedCount++;

		if (m_pickedCount >= m_pickupCount)
			ReachGoal(UnlockKey.Achievement_AllPickups, "foundAllHidden");
	}

	// As the score handler does for its goals: the goal's message, "Achievement", and the next location at the 4th goal
	private void ReachGoal(UnlockKey key, string goalMessage)
	{
		if (m_profile.HasAchievedByLevel(key, m_profile.LevelIndex))
			return;

		SkatingScoreHandler.INSTANCE.add_to_msgQ(new MSGPack(goalMessage, UIMSGPriority.P8, string.Empty));
		SkatingScoreHandler.INSTANCE.add_to_msgQ(new MSGPack("Achievement", UIMSGPriority.P7, string.Empty));

		int reached = m_profile.UnlockAchievement(key);
		if (reached == 4)
		{
			SkatingScoreHandler.INSTANCE.add_to_msgQ(new MSGPack("LocationUnlocked", UIMSGPriority.P6, string.Empty));
			m_profile.UnlockLevel(m_profile.LevelIndex + 1, false);
		}
	}
}
