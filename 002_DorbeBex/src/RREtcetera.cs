using UnityEngine;

public static class RREtcetera
{
	// SystemInfo.deviceModel of the TV boxes: Amazon's Fire TV models are "AFT...", Google's TV
	// boxes name themselves after the platform
	const string AMAZON_TV_MODEL_PREFIX = "Amazon AFT";
	static readonly string[] GOOGLE_TV_MODEL_NAMES = { "Google TV", "Android TV" };

	const string ACTIVITY_SPINNER_NAME = "ActivitySpinner";

	static GameObject s_activitySpinner;

	public static bool IsGoogleTV()
	{
		foreach (string modelName in GOOGLE_TV_MODEL_NAMES)
		{
			if (SystemInfo.deviceModel.Contains(modelName))
				return true;
		}
		return false;
	}

	public static bool IsAmazonTV()
	{
		return SystemInfo.deviceModel.StartsWith(AMAZON_TV_MODEL_PREFIX);
	}

	// The busy spinner over the screen, with its text; it closes by itself after aAutoCloseMilliseconds (0: stays).
	public static void SetActivitySpinnerVisible(bool aIsVisible, string aText, int aAutoCloseMilliseconds)
	{
		if (s_activitySpinner != null)
			Object.Destroy(s_activitySpinner);
		s_activitySpinner = null;

		if (!aIsVisible)
			return;

		s_activitySpinner = new GameObject(ACTIVITY_SPINNER_NAME);
		Object.DontDestroyOnLoad(s_activitySpinner);
		s_activitySpinner.AddComponent<SpriteText>().Text = aText;
		if (aAutoCloseMilliseconds > 0)
			Object.Destroy(s_activitySpinner, aAutoCloseMilliseconds / 1000f);
	}
}
