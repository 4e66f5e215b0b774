// Stand-in for the Unity engine's static services: Time, Screen, Application, SystemInfo,
// Debug, Input, GUI, TouchScreenKeyboard and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public enum SleepTimeout { NeverSleep = -1, SystemSetting = -2 }

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
		public static float dpi = 240f;
		public static int sleepTimeout = (int)SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string s_dataPath = Path.Combine(Path.GetTempPath(), "rr_skate_data");

		// the app's own data folder; it always exists, as on a device
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(s_dataPath); return s_dataPath; }
			set { s_dataPath = value; }
		}
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get { return Engine.CurrentScene; } }
		public static int loadedLevel { get { return Engine.CurrentSceneIndex; } }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static bool CanStreamedLevelBeLoaded(string name) { return Engine.HasScene(name); }

		public static void OpenURL(string url)
		{
			Engine.OpenedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit() { Engine.RequestQuit(); }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Android device"; } }
		public static string deviceUniqueIdentifier
		{
			get
			{
				// a fixed hash of the machine's name, the same on every start (string.GetHashCode is not)
				uint hash = 2166136261;
				foreach (char c in Environment.MachineName) hash = (hash ^ c) * 16777619;
				return hash.ToString("x8") + "-stand-in";
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }

		public static void LogError(object message)
		{
			Engine.Errors.Add(message == null ? "null" : message.ToString());
			Console.WriteLine("Error: " + message);
		}

		public static void LogError(object message, Object context) { LogError(message); }

		public static void LogException(Exception exception) { LogError(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, D = 100, F = 102, G = 103, H = 104, J = 106, K = 107, S = 115, U = 117, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_queued = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly List<Touch> s_touches = new List<Touch>();
		static readonly Dictionary<KeyCode, int> s_holding = new Dictionary<KeyCode, int>();
		static readonly Queue<Touch[]> s_touchFrames = new Queue<Touch[]>();

		public static Vector3 acceleration = new Vector3(0f, 0f, -1f);
		public static Vector3 mousePosition { get { return Vector3.zero; } }

		internal static void Queue(KeyCode key) { s_queued.Add(key); }

		// the key goes down on the next frame and stays held for that many frames
		internal static void Hold(KeyCode key, int frames) { s_queued.Add(key); s_holding[key] = frames; }

		// one set of touches a frame, from the next frame on
		internal static void QueueTouches(params Touch[][] frames) { foreach (Touch[] t in frames) s_touchFrames.Enqueue(t); }

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_queued);
			s_held.Clear();
			s_held.UnionWith(s_queued);
			s_queued.Clear();
			foreach (KeyCode key in s_holding.Keys.ToList())
			{
				s_held.Add(key);
				if (--s_holding[key] <= 0) s_holding.Remove(key);
			}
			s_touches.Clear();
			if (s_touchFrames.Count > 0) s_touches.AddRange(s_touchFrames.Dequeue());
		}

		internal static void EndFrame() {}

		internal static void Reset()
		{
			s_queued.Clear(); s_down.Clear(); s_held.Clear(); s_touches.Clear(); s_holding.Clear(); s_touchFrames.Clear();
		}

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }

		public static int touchCount { get { return s_touches.Count; } }
		public static Touch[] touches { get { return s_touches.ToArray(); } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
	}

	public static class GUI
	{
		internal static string s_pending;
		static List<string> s_drawing = new List<string>();
		public static List<string> Drawn = new List<string>();

		internal static void BeginFrame() { s_drawing = new List<string>(); }

		internal static void EndFrame()
		{
			Drawn = s_drawing;
			s_pending = null;
		}

		internal static void Reset() { s_pending = null; s_drawing = new List<string>(); Drawn = new List<string>(); }

		public static bool Button(Rect position, string text)
		{
			s_drawing.Add("[" + text + "]");
			if (s_pending != text) return false;
			s_pending = null;
			return true;
		}

		public static void Label(Rect position, string text) { s_drawing.Add(text); }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable }

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_current;

		public string text;
		public bool done;
		public bool active;
		public bool wasCanceled;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default,
			bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			s_current = new TouchScreenKeyboard { text = text ?? "", active = true };
			return s_current;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) {}
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) {}
	}
}
