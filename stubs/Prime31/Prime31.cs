// Stand-in for Prime31's Android plugins (Etcetera, Twitter, Flurry) and its JSON helpers. The
// device and the services are not here: each call is logged and answered as the service would
// answer a device that is offline. JSON text is handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
		{
			Debug.Log("EtceteraAndroid.showEmailComposer: " + subject + " / " + text);
		}
	}

	public static class FlurryAnalytics
	{
		public static void startSession(string apiKey, bool enableCrashReporting) { Debug.Log("FlurryAnalytics.startSession"); }
		public static void logEvent(string eventName, bool isTimed = false) { Debug.Log("FlurryAnalytics.logEvent: " + eventName); }
		public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed = false)
		{
			Debug.Log("FlurryAnalytics.logEvent: " + eventName + " " + string.Join(", ", parameters));
		}
	}

	public static class TwitterManager
	{
		public static event Action twitterInitializedEvent;
		public static event Action<string> loginSucceededEvent;
		public static event Action<string> loginFailedEvent;
		public static event Action<object> requestDidFinishEvent;
		public static event Action<string> requestDidFailEvent;

		internal static void Initialized() { if (twitterInitializedEvent != null) twitterInitializedEvent(); }

		internal static void Fail(string error, bool login)
		{
			if (login) { if (loginFailedEvent != null) loginFailedEvent(error); }
			else if (requestDidFailEvent != null) requestDidFailEvent(error);
		}
	}

	public static class TwitterAndroid
	{
		const string Offline = "twitter is not reachable from this device";

		public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme) { Debug.Log("TwitterAndroid.init"); TwitterManager.Initialized(); }
		public static void showLoginDialog(bool useExternalBrowser) { TwitterManager.Fail(Offline, true); }
		public static void logout() {}
		public static bool isLoggedIn() { return false; }
		public static void postStatusUpdate(string status) { TwitterManager.Fail(Offline, false); }
		public static void postStatusUpdate(string status, byte[] image) { TwitterManager.Fail(Offline, false); }
	}
}

// Prime31 JSON helpers: callers use them without importing the Prime31 namespace
public static class JsonExtensions
{
	public static string toJson(this Hashtable table)
	{
		var plain = new Dictionary<string, object>();
		foreach (DictionaryEntry e in table) plain[e.Key.ToString()] = e.Value;
		return JsonSerializer.Serialize(plain);
	}

	public static Hashtable hashtableFromJson(this string json)
	{
		var table = new Hashtable();
		using (JsonDocument doc = JsonDocument.Parse(json))
			foreach (JsonProperty p in doc.RootElement.EnumerateObject()) table[p.Name] = Plain(p.Value);
		return table;
	}

	static object Plain(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			case JsonValueKind.Object:
				var t = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) t[p.Name] = Plain(p.Value);
				return t;
			case JsonValueKind.Array:
				var list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Plain(item));
				return list;
			default: return null;
		}
	}
}
