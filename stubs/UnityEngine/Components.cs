// Stand-in for the Unity engine's built-in components. Rendering and audio are plain: they keep
// the values the scripts set; an animation plays a clip for its length. Physics answers rays
// against box colliders and sends trigger messages where boxes overlap.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_materials = { new Material() };
		public bool enabled = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material material { get { return m_materials[0]; } set { m_materials[0] = value; } }
		public Material[] materials { get { return m_materials; } set { m_materials = value; } }
	}


	public class SkinnedMeshRenderer : Renderer
	{
		public bool updateWhenOffscreen;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;
		public bool orthographic;
		public float depth;

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

		public static Camera main
		{
			get
			{
				return Engine.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		// an orthographic view of Screen pixels: one world unit a pixel, centred on the camera
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
		public float weight = 1f;
		public float length = 1f;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	// The clips come from the view as "name:seconds" or "name:seconds:Loop"; the playing clip
	// advances with the scaled time each frame and stops at its end unless it loops.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		string m_playing;
		public WrapMode wrapMode;
		public string[] clips = new string[0];

		public AnimationState this[string name]
		{
			get
			{
				if (m_states.Count == 0)
					foreach (string[] c in clips.Select(c => c.Split(':')))
						m_states[c[0]] = new AnimationState { name = c[0], length = float.Parse(c[1], System.Globalization.CultureInfo.InvariantCulture),
							wrapMode = c.Length > 2 ? (WrapMode)Enum.Parse(typeof(WrapMode), c[2]) : wrapMode };
				AnimationState s;
				if (!m_states.TryGetValue(name, out s)) m_states[name] = s = new AnimationState { name = name, wrapMode = wrapMode };
				return s;
			}
		}

		public bool isPlaying { get { return m_playing != null; } }
		public bool IsPlaying(string name) { return m_playing == name; }

		public bool Play() { return m_playing != null; }
		public bool Play(string name) { m_playing = name; this[name].time = 0f; this[name].enabled = true; return true; }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { m_playing = null; }
		public void Stop(string name) { if (m_playing == name) m_playing = null; }

		internal void Advance(float deltaTime)
		{
			if (m_playing == null || !enabled) return;
			AnimationState s = this[m_playing];
			s.time += deltaTime * s.speed;
			if (s.time < s.length || s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.ClampForever) return;
			s.time = 0f;
			s.enabled = false;
			m_playing = null;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) {}
		public void PlayOneShot(AudioClip c, float volumeScale) {}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual bool Raycast(Vector3 origin, Vector3 dir, float max, out RaycastHit hit)
		{
			hit = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal bool Overlaps(BoxCollider other)
		{
			Bounds a = WorldBounds(), b = other.WorldBounds();
			for (int i = 0; i < 3; i++)
				if (a.min[i] > b.max[i] || b.min[i] > a.max[i]) return false;
			return true;
		}

		struct Bounds { public Vector3 min, max; }

		Bounds WorldBounds()
		{
			var b = new Bounds { min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue };
			for (int corner = 0; corner < 8; corner++)
			{
				Vector3 p = transform.TransformPoint(center + Vector3.Scale(size, new Vector3((corner & 1) - 0.5f, (corner >> 1 & 1) - 0.5f, (corner >> 2 & 1) - 0.5f)));
				for (int i = 0; i < 3; i++)
				{
					b.min[i] = Mathf.Min(b.min[i], p[i]);
					b.max[i] = Mathf.Max(b.max[i], p[i]);
				}
			}
			return b;
		}

		// slab test in the collider's local space
		internal override bool Raycast(Vector3 origin, Vector3 dir, float max, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(origin), d = toLocal.MultiplyVector(dir);
			float tmin = 0f, tmax = float.MaxValue;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - size[i] / 2f, hi = center[i] + size[i] / 2f;
				if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			Vector3 localHit = o + d * tmin;
			Vector3 worldHit = transform.TransformPoint(localHit);
			float dist = (worldHit - origin).magnitude;
			if (dist > max) return false;
			Vector3 n = Vector3.zero;
			if (axis >= 0) n[axis] = -Mathf.Sign(d[axis]);
			hit = new RaycastHit { point = worldHit, distance = dist, normal = transform.TransformDirection(n).normalized, collider = this };
			return true;
		}
	}

	public class MeshCollider : BoxCollider {}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<Tuple<BoxCollider, BoxCollider>> s_touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();

		// a trigger and a collider whose boxes overlap get OnTriggerEnter, then OnTriggerExit when apart
		internal static void UpdateTriggers()
		{
			List<BoxCollider> boxes = Engine.AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>()).Where(c => c.enabled).ToList();
			var now = new HashSet<Tuple<BoxCollider, BoxCollider>>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j])) now.Add(Tuple.Create(boxes[i], boxes[j]));
			foreach (Tuple<BoxCollider, BoxCollider> p in now.Where(p => !s_touching.Contains(p)).ToList()) Touch(p, "OnTriggerEnter");
			foreach (Tuple<BoxCollider, BoxCollider> p in s_touching.Where(p => !now.Contains(p) && !p.Item1.m_destroyed && !p.Item2.m_destroyed).ToList()) Touch(p, "OnTriggerExit");
			s_touching = now;
		}

		static void Touch(Tuple<BoxCollider, BoxCollider> p, string message)
		{
			Engine.Send(p.Item1.gameObject, message, p.Item2);
			Engine.Send(p.Item2.gameObject, message, p.Item1);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.MaxValue); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			Vector3 dir = direction.normalized;
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Collider c in go.GetComponents<Collider>())
				{
					RaycastHit h;
					if (!c.enabled || c.isTrigger || !c.Raycast(origin, dir, maxDistance, out h)) continue;
					if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
				}
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance); }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// a real HTTP request, done in the background
	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> m_task;
		string m_error;

		public WWW(string url) : this(url, null) {}

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			m_task = Fetch(url, form);
		}

		async Task<string> Fetch(string address, WWWForm form)
		{
			try
			{
				HttpResponseMessage r = form == null ? await s_client.GetAsync(address)
					: await s_client.PostAsync(address, new FormUrlEncodedContent(form.fields));
				string body = await r.Content.ReadAsStringAsync();
				if (!r.IsSuccessStatusCode) m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
				return body;
			}
			catch (Exception e)
			{
				m_error = e.Message;
				return "";
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return m_task.IsCompleted; } }
		public string text { get { return isDone ? m_task.Result : ""; } }
		public string error { get { return isDone ? m_error : null; } }
		public void Dispose() {}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name;
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string name) { Engine.RequestLoad(name); }

		internal static void RaiseLoaded(string name, int index)
		{
			if (sceneLoaded != null) sceneLoaded(new Scene { name = name, buildIndex = index }, LoadSceneMode.Single);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
