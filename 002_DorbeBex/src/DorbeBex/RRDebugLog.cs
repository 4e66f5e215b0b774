using UnityEngine;

namespace DorbeBex
{
	public static class RRDebugLog
	{
		public static void Log(object aMessage)
		{
			Debug.Log(aMessage);
		}

		public static void LogWarning(object aMessage)
		{
			Debug.LogWarning(aMessage);
		}

		public static void LogError(object aMessage)
		{
			Debug.LogError(aMessage);
		}
	}
}
