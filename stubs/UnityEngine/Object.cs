// Stand-in for the Unity engine (UnityEngine.Object, Component, Behaviour, MonoBehaviour,
// ScriptableObject): a plain object model that lets the game's scripts run without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId = 1;
		readonly int m_id = s_nextId++;
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public int GetInstanceID() { return m_id; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return m_id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			// an array of the asked type, as Unity gives, so that callers may cast it
			var typed = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed[i] = found[i];
			return typed;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return m_gameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_gameObject.GetComponentsInChildren(type, includeInactive); }
		public bool CompareTag(string t) { return m_gameObject.CompareTag(t); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_gameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Engine.OnEnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal Coroutine waitingOn;
		internal float waitUntil;
		internal object waitObject;
		internal bool done;
	}

	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_enabledCalled;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal readonly List<Engine.Invocation> m_invokes = new List<Engine.Invocation>();

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time)
		{
			m_invokes.Add(new Engine.Invocation { method = methodName, at = Time.time + time, repeat = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			m_invokes.Add(new Engine.Invocation { method = methodName, at = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke() { m_invokes.Clear(); }

		public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.method == methodName); }

		public bool IsInvoking(string methodName) { return m_invokes.Any(i => i.method == methodName); }

		public bool IsInvoking() { return m_invokes.Count > 0; }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Engine.CallMethod(this, methodName, value, true);
			return result is IEnumerator ? StartCoroutine((IEnumerator)result) : null;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_coroutines) c.done = true;
			m_coroutines.Clear();
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.CallMethod(so, "Awake", null, false);
			Engine.CallMethod(so, "OnEnable", null, false);
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
