// Stand-in for the Unity engine's GameObject: name, tag, layer, active state, components and
// the messages that Unity sends by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		internal bool m_isAsset;
		Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {}

		public GameObject(string name) : this(name, false) {}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_isAsset = isAsset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!isAsset) Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.parent)
					if (!t.gameObject.m_activeSelf) return false;
				return !m_destroyed;
			}
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			Engine.OnActiveChanged(this, wasActive);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in m_transform.SelfAndDescendants().ToList()) t.gameObject.SetActive(state);
		}

		public bool CompareTag(string t) { return tag == t; }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			Engine.OnComponentAdded(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed); }

		public Component GetComponent(string type) { return m_components.FirstOrDefault(c => c.GetType().Name == type && !c.m_destroyed); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type) { return m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray(); }

		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return m_transform.SelfAndDescendants()
				.Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.GetComponents(type)).ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = false;
			foreach (Transform t in m_transform.SelfAndDescendants().ToList())
				received |= Engine.Send(t.gameObject, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] path = name.TrimStart('/').Split('/');
				GameObject root = Find(path[0]);
				if (root == null) return null;
				Transform t = root.transform.Find(string.Join("/", path.Skip(1)));
				return t == null ? null : t.gameObject;
			}
			return Engine.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}



	}
}
