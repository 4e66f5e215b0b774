// Stand-in for what the Unity engine does without an API: the objects of the running scenes,
// the frame loop with its messages, coroutines and invokes, the scene table, and the player's
// input and screen. The start (host) and the tests drive the game through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public string method;
			public float at;
			public float repeat;
		}

		class PendingDestroy
		{
			public Object target;
			public float at;
		}

		static readonly List<GameObject> s_roots = new List<GameObject>();
		static readonly List<PendingDestroy> s_destroyQueue = new List<PendingDestroy>();
		static readonly List<MonoBehaviour> s_pendingAwake = new List<MonoBehaviour>();
		static bool s_building;
		static string s_pendingScene;

		// --- the scene table: name -> builder, in build order ---
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
		public static string CurrentScene { get; private set; }
		public static int CurrentSceneIndex { get; private set; }
		public static event Action<string> SceneLoaded;

		// --- time and screen ---
		public static float FrameStep = 1f / 30f;
		public static bool QuitRequested { get; private set; }
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> OpenedURLs = new List<string>();

		/// <summary>Forgets every object, pending input and error, as at a new start of the program.</summary>
		public static void Reset()
		{
			// an object made while the others go (by an OnDisable or OnDestroy) goes too
			while (s_roots.Count > 0)
			{
				List<GameObject> roots = s_roots.ToList();
				s_roots.Clear();
				foreach (GameObject go in roots) DestroyNow(go);
			}
			s_destroyQueue.Clear();
			s_pendingAwake.Clear();
			s_pendingScene = null;
			CurrentScene = null;
			QuitRequested = false;
			s_quitPending = false;
			Errors.Clear();
			OpenedURLs.Clear();
			SceneLoaded = null;
			Input.Reset();
			GUI.Reset();
			TouchScreenKeyboard.s_current = null;
			Time.Reset();
			PlayerPrefs.Reload();
		}

		internal static void Register(GameObject go) { s_roots.Add(go); }
		internal static void Unroot(GameObject go) { s_roots.Remove(go); }
		internal static void Root(GameObject go) { if (!go.m_isAsset && !s_roots.Contains(go)) s_roots.Add(go); }

		public static IEnumerable<GameObject> AllGameObjects()
		{
			foreach (GameObject root in s_roots.ToList())
				foreach (Transform t in root.transform.SelfAndDescendants())
					if (!t.gameObject.m_destroyed) yield return t.gameObject;
		}

		static IEnumerable<MonoBehaviour> ActiveBehaviours()
		{
			return AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList();
		}

		// --- scenes ---

		public static void AddScene(string name, Action build) { Scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		public static bool HasScene(string name) { return Scenes.Any(s => s.Key == name); }

		internal static void RequestLoad(string name) { s_pendingScene = name; }

		internal static void RequestLoad(int index)
		{
			if (index >= 0 && index < Scenes.Count) s_pendingScene = Scenes[index].Key;
			else Debug.LogError("Scene index " + index + " couldn't be loaded because it has not been added to the build settings");
		}

		/// <summary>Loads a scene at once: destroys the objects that are not kept, then builds the scene.</summary>
		public static void LoadScene(string name)
		{
			int index = Scenes.FindIndex(s => s.Key == name);
			if (index < 0)
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in s_roots.ToList())
				if (!go.m_keepOnLoad) DestroyNow(go);
			CurrentScene = name;
			CurrentSceneIndex = index;
			s_building = true;
			try { Scenes[index].Value(); }
			finally { s_building = false; }
			List<MonoBehaviour> pending = s_pendingAwake.ToList();
			s_pendingAwake.Clear();
			foreach (MonoBehaviour mb in pending) Awaken(mb);
			foreach (MonoBehaviour mb in ActiveBehaviours()) Call(mb, "OnLevelWasLoaded", index);
			if (SceneLoaded != null) SceneLoaded(name);
			SceneManagement.SceneManager.RaiseLoaded(name, index);
		}

		// --- the frame ---

		public static void Run(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) Frame(); }

		public static void Frame()
		{
			Time.Advance(FrameStep);
			Input.BeginFrame();
			for (int pass = 0; pass < 10; pass++)
			{
				List<MonoBehaviour> toStart = ActiveBehaviours().Where(b => b.enabled && b.m_awoken && !b.m_started).ToList();
				if (toStart.Count == 0) break;
				foreach (MonoBehaviour mb in toStart)
				{
					if (mb.m_started || !mb.isActiveAndEnabled) continue;
					mb.m_started = true;
					Call(mb, "Start", null);
				}
			}
			if (Time.timeScale > 0f)
			{
				Broadcast("FixedUpdate");
				Physics.UpdateTriggers();
			}
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			foreach (Animation a in AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Animation>()).ToList())
				a.Advance(Time.deltaTime);
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			GUI.EndFrame();
			RunDestroyQueue();
			Input.EndFrame();
			if (s_quitPending)
			{
				s_quitPending = false;
				Quit();
				return;
			}
			if (s_pendingScene != null)
			{
				string scene = s_pendingScene;
				s_pendingScene = null;
				LoadScene(scene);
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
				if (mb.enabled && mb.m_started && !mb.m_destroyed && mb.gameObject.activeInHierarchy) Call(mb, message, null);
		}

		/// <summary>Sends OnApplicationPause to every script, as when the app goes to the background and back.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in ActiveBehaviours()) Call(mb, "OnApplicationPause", paused);
		}

		/// <summary>Quits as the app does: OnApplicationQuit, then every object is destroyed, then the preferences are saved.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in ActiveBehaviours()) Call(mb, "OnApplicationQuit", null);
			foreach (GameObject go in s_roots.ToList()) DestroyNow(go);
			PlayerPrefs.Save();
			QuitRequested = true;
		}

		static bool s_quitPending;

		internal static void RequestQuit() { s_quitPending = true; }

		// --- lifecycle ---

		internal static void OnComponentAdded(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || c.gameObject.m_isAsset || !c.gameObject.activeInHierarchy) return;
			if (s_building) s_pendingAwake.Add(mb);
			else Awaken(mb);
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (mb.m_destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.enabled && !mb.m_enabledCalled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.m_enabledCalled = true;
				Call(mb, "OnEnable", null);
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_enabledCalled) return;
			mb.m_enabledCalled = false;
			Call(mb, "OnDisable", null);
		}

		internal static void OnActiveChanged(GameObject go, bool wasActive) { OnActiveChanged(go, wasActive, true); }

		internal static void OnActiveChanged(GameObject go, bool wasActive, bool unused)
		{
			if (go.m_isAsset) return;
			bool nowActive = go.activeInHierarchy;
			if (nowActive == wasActive) return;
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
			{
				if (nowActive && !t.gameObject.activeInHierarchy) continue;
				if (!nowActive && !t.gameObject.m_activeSelf && t != go.transform) continue;
				foreach (MonoBehaviour mb in t.gameObject.m_components.OfType<MonoBehaviour>().ToList())
				{
					if (nowActive)
					{
						if (s_building && !mb.m_awoken) { if (!s_pendingAwake.Contains(mb)) s_pendingAwake.Add(mb); }
						else Awaken(mb);
					}
					else
					{
						Disable(mb);
						mb.StopAllCoroutines();
					}
				}
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || mb.gameObject == null || mb.gameObject.m_isAsset || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Awaken(mb);
			else Disable(mb);
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			s_destroyQueue.Add(new PendingDestroy { target = obj, at = Time.time + t });
		}

		static void RunDestroyQueue()
		{
			foreach (PendingDestroy p in s_destroyQueue.Where(p => p.at <= Time.time).ToList())
			{
				s_destroyQueue.Remove(p);
				DestroyNow(p.target);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			var go = obj as GameObject;
			if (go != null)
			{
				List<Transform> all = go.transform.SelfAndDescendants().ToList();
				if (!go.m_isAsset)
				{
					foreach (Transform t in all)
						foreach (MonoBehaviour mb in t.gameObject.m_components.OfType<MonoBehaviour>().ToList())
						{
							if (t.gameObject.activeInHierarchy) Disable(mb);
							mb.StopAllCoroutines();
							mb.CancelInvoke();
							if (mb.m_awoken) Call(mb, "OnDestroy", null);
						}
				}
				if (go.transform.parent != null) go.transform.parent.m_children.Remove(go.transform);
				else s_roots.Remove(go);
				foreach (Transform t in all)
				{
					foreach (Component c in t.gameObject.m_components) c.m_destroyed = true;
					t.gameObject.m_destroyed = true;
				}
				return;
			}
			var comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				var mb = comp as MonoBehaviour;
				if (mb != null)
				{
					if (mb.gameObject.activeInHierarchy) Disable(mb);
					mb.StopAllCoroutines();
					mb.CancelInvoke();
					if (mb.m_awoken) Call(mb, "OnDestroy", null);
				}
				comp.gameObject.m_components.Remove(comp);
				comp.m_destroyed = true;
				return;
			}
			obj.m_destroyed = true;
		}

		// --- messages by name ---

		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		/// <summary>Calls a method by name as Unity does for messages; an IEnumerator result runs as a coroutine.</summary>
		internal static object CallMethod(object target, string name, object arg, bool asRoutine)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
			try
			{
				object result = m.Invoke(target, args);
				var mb = target as MonoBehaviour;
				if (!asRoutine && mb != null && result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(arg)) return arg;
			try { return System.Convert.ChangeType(arg, type); }
			catch (Exception) { return type.IsValueType ? Activator.CreateInstance(type) : null; }
		}

		static bool Call(MonoBehaviour mb, string name, object arg)
		{
			if (FindMethod(mb.GetType(), name) == null) return false;
			CallMethod(mb, name, arg, false);
			return true;
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToList())
				if (!mb.m_destroyed) received |= Call(mb, name, arg);
			return received;
		}

		// --- invokes and coroutines ---

		static void RunInvokes()
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
				foreach (Invocation inv in mb.m_invokes.ToList())
				{
					if (inv.at > Time.time || mb.m_destroyed || !mb.m_invokes.Contains(inv)) continue;
					if (inv.repeat > 0f) inv.at += inv.repeat;
					else mb.m_invokes.Remove(inv);
					CallMethod(mb, inv.method, null, false);
				}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = owner };
			if (routine == null) { co.done = true; return co; }
			owner.m_coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more || co.done)
			{
				co.done = true;
				co.owner.m_coroutines.Remove(co);
				return;
			}
			object y = co.routine.Current;
			co.waitingOn = null;
			co.waitObject = null;
			co.waitUntil = 0f;
			if (y is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) co.waitingOn = (Coroutine)y;
			else if (y is IEnumerator) co.waitingOn = StartCoroutine(co.owner, (IEnumerator)y);
			else if (y is AsyncOperation || y is WWW) co.waitObject = y;
			s_steppedFrame[co] = Time.frameCount;
		}

		static readonly Dictionary<Coroutine, int> s_steppedFrame = new Dictionary<Coroutine, int>();

		static void RunCoroutines()
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
				foreach (Coroutine co in mb.m_coroutines.ToList())
				{
					if (co.done || mb.m_destroyed) continue;
					int stepped;
					if (s_steppedFrame.TryGetValue(co, out stepped) && stepped == Time.frameCount) continue;
					if (co.waitingOn != null && !co.waitingOn.done) continue;
					if (co.waitUntil > Time.time) continue;
					if (co.waitObject is AsyncOperation && !((AsyncOperation)co.waitObject).isDone) continue;
					if (co.waitObject is WWW && !((WWW)co.waitObject).isDone) continue;
					Step(co);
				}
			foreach (Coroutine co in s_steppedFrame.Keys.Where(c => c.done).ToList()) s_steppedFrame.Remove(co);
		}

		// --- copies (Instantiate) ---

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject;
			var comp = original as Component;
			if (go == null && comp == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? comp.gameObject;
			var map = new Dictionary<object, object>();
			bool wasBuilding = s_building;
			s_building = true;
			GameObject clone;
			try
			{
				clone = CloneTree(source, null, map);
				foreach (KeyValuePair<object, object> pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			finally { s_building = wasBuilding; }
			clone.name = source.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (!s_building)
			{
				List<MonoBehaviour> pending = s_pendingAwake.Where(m => m.gameObject.transform.IsChildOf(clone.transform)).ToList();
				foreach (MonoBehaviour mb in pending) s_pendingAwake.Remove(mb);
				foreach (MonoBehaviour mb in pending) Awaken(mb);
			}
			return go != null ? (Object)clone : (Object)map[comp];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_activeSelf = source.m_activeSelf;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				map[c] = copy;
				go.m_components.Add(copy);
			}
			foreach (Transform child in source.transform.m_children.ToList()) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			var fromB = from as Behaviour;
			if (fromB != null) ((Behaviour)to).enabled = fromB.enabled;
			if (to is MonoBehaviour && to.gameObject.activeInHierarchy) s_pendingAwake.Add((MonoBehaviour)to);
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null) return null;
			if (map.TryGetValue(value, out mapped)) return mapped;
			var array = value as Array;
			if (array != null)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// --- the player's input ---

		/// <summary>Touches the active control of that name (or path ending, such as "BUTTONS/BTN_BACK").</summary>
		public static bool Tap(string name)
		{
			foreach (GameObject go in FindActive(name))
				if (EZGUIInput.Tap(go)) return true;
			return false;
		}

		public static IEnumerable<GameObject> FindActive(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject go in AllGameObjects().Where(g => g.activeInHierarchy && g.name == parts[parts.Length - 1]).ToList())
			{
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match) yield return go;
			}
		}

		public static void Key(KeyCode key) { Input.Queue(key); }

		/// <summary>Holds a key down for that many frames.</summary>
		public static void Hold(KeyCode key, int frames) { Input.Hold(key, frames); }

		/// <summary>A finger put down at (x0, y0), moved to (x1, y1) over two frames and lifted there, a frame each: a swipe,
		/// or a touch where both are the same. As on a device, deltaPosition is the move since the frame before.</summary>
		public static void Swipe(float x0, float y0, float x1, float y1)
		{
			Vector2 to = new Vector2(x1, y1), half = new Vector2(x1 - x0, y1 - y0) / 2f;
			Input.QueueTouches(
				new[] { new Touch { position = new Vector2(x0, y0), phase = TouchPhase.Began } },
				new[] { new Touch { position = to - half, deltaPosition = half, phase = TouchPhase.Moved } },
				new[] { new Touch { position = to, deltaPosition = half, phase = TouchPhase.Moved } },
				new[] { new Touch { position = to, phase = TouchPhase.Ended } });
		}

		/// <summary>A finger put on the active control of that name and held at (x, y) on the screen, then lifted.</summary>
		public static bool Drag(string name, float x, float y)
		{
			GameObject go = FindActive(name).FirstOrDefault(g => EZGUIInput.Pointer(g, POINTER_INFO.INPUT_EVENT.PRESS));
			if (go == null) return false;
			Swipe(x, y, x, y);
			Run(4);
			EZGUIInput.Pointer(go, POINTER_INFO.INPUT_EVENT.RELEASE);
			return true;
		}

		public static void Gui(string label) { GUI.s_pending = label; }

		/// <summary>Types text into the open on-screen keyboard and closes it.</summary>
		public static bool Type(string text)
		{
			TouchScreenKeyboard kb = TouchScreenKeyboard.s_current;
			if (kb == null || kb.done) return false;
			kb.text = text;
			kb.done = true;
			kb.active = false;
			return true;
		}

		/// <summary>The active objects, the texts on screen and the OnGUI controls, as text.</summary>
		public static string Show()
		{
			var sb = new StringBuilder();
			sb.AppendLine("[" + CurrentScene + "]");
			foreach (GameObject root in s_roots.ToList())
				if (root.activeInHierarchy) Show(root.transform, 0, sb);
			foreach (string g in GUI.Drawn) sb.AppendLine("gui: " + g);
			return sb.ToString();
		}

		static void Show(Transform t, int depth, StringBuilder sb)
		{
			string extra = EZGUIInput.Describe(t.gameObject);
			sb.Append(' ', depth * 2).Append(t.name);
			if (!string.IsNullOrEmpty(extra)) sb.Append(" ").Append(extra);
			sb.AppendLine();
			foreach (Transform c in t.m_children.ToList())
				if (c.gameObject.m_activeSelf) Show(c, depth + 1, sb);
		}
	}
}
