// Stand-in for the Unity engine's Resources, PlayerPrefs and the asset types. A prefab is read
// from a plain text view, Resources/<path>.prefab: one object a line, two spaces of indent per
// level, "NAME" then optionally " : Component, Component(member=value, member=a|b)". Art that
// is missing (textures, clips, materials) comes back as a blank object named after its path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.Name;
			Object found;
			if (s_cache.TryGetValue(key, out found)) return found;
			string prefab = Path.Combine(RootPath, path + ".prefab");
			string text = Path.Combine(RootPath, path + ".txt");
			if (File.Exists(prefab) && type.IsAssignableFrom(typeof(GameObject))) found = Prefab.Read(prefab);
			else if (File.Exists(text) && type.IsAssignableFrom(typeof(TextAsset))) found = new TextAsset(File.ReadAllText(text));
			// untyped, a missing sound file is still a sound
			else if (type == typeof(Object) && path.StartsWith("Audio/")) found = new AudioClip();
			else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) found = ScriptableObject.CreateInstance(type);
			else if (type != typeof(Object) && typeof(Object).IsAssignableFrom(type) && !type.IsAbstract
				&& !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
				found = (Object)Activator.CreateInstance(type, true);
			else return null;
			found.name = Path.GetFileName(path);
			s_cache[key] = found;
			return found;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		static class Prefab
		{
			public static GameObject Read(string file)
			{
				var stack = new List<GameObject>();
				GameObject root = null;
				foreach (string raw in File.ReadAllLines(file))
				{
					if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
					int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
					string line = raw.Trim();
					int colon = line.IndexOf(" : ", StringComparison.Ordinal);
					string name = colon < 0 ? line : line.Substring(0, colon);
					bool inactive = name.StartsWith("-");
					var go = new GameObject(inactive ? name.Substring(1) : name, true);
					go.m_activeSelf = !inactive;
					if (depth == 0) root = go;
					else go.transform.SetParent(stack[depth - 1].transform, false);
					if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
					stack.Add(go);
					if (colon >= 0)
						foreach (string spec in Split(line.Substring(colon + 3), ','))
							AddComponent(go, spec.Trim(), file);
				}
				return root;
			}

			static void AddComponent(GameObject go, string spec, string file)
			{
				int open = spec.IndexOf('(');
				string typeName = open < 0 ? spec : spec.Substring(0, open).Trim();
				Type type = FindType(typeName);
				if (type == null) throw new InvalidDataException(file + ": no component named " + typeName);
				Component c = go.AddComponent(type);
				if (open < 0) return;
				foreach (string member in Split(spec.Substring(open + 1, spec.LastIndexOf(')') - open - 1), ','))
				{
					int eq = member.IndexOf('=');
					SetMember(c, member.Substring(0, eq).Trim(), member.Substring(eq + 1).Trim().Trim('"'));
				}
			}

			static IEnumerable<string> Split(string s, char sep)
			{
				int depth = 0, start = 0;
				bool quoted = false;
				for (int i = 0; i < s.Length; i++)
				{
					char ch = s[i];
					if (ch == '"') quoted = !quoted;
					else if (!quoted && ch == '(') depth++;
					else if (!quoted && ch == ')') depth--;
					else if (!quoted && depth == 0 && ch == sep) { yield return s.Substring(start, i - start); start = i + 1; }
				}
				if (start < s.Length) yield return s.Substring(start);
			}

			static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

			static Type FindType(string name)
			{
				Type t;
				if (s_types.TryGetValue(name, out t)) return t;
				t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
					.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				s_types[name] = t;
				return t;
			}

			static void SetMember(Component c, string name, string value)
			{
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					if (f != null) { f.SetValue(c, Parse(value, f.FieldType)); return; }
					PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					if (p != null && p.CanWrite) { p.SetValue(c, Parse(value, p.PropertyType)); return; }
				}
				throw new InvalidDataException(c.GetType().Name + " has no member " + name);
			}

			static object Parse(string value, Type type)
			{
				if (type == typeof(string)) return value;
				if (type == typeof(Material)) return new Material { name = value };
				if (type.IsEnum) return Enum.Parse(type, value);
				if (type.IsArray)
				{
					string[] items = value.Length == 0 ? new string[0] : value.Split('|');
					Array a = Array.CreateInstance(type.GetElementType(), items.Length);
					for (int i = 0; i < items.Length; i++) a.SetValue(Parse(items[i], type.GetElementType()), i);
					return a;
				}
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					var list = (IList)Activator.CreateInstance(type);
					foreach (string item in value.Split('|')) list.Add(Parse(item, type.GetGenericArguments()[0]));
					return list;
				}
				if (type == typeof(Vector3) || type == typeof(Vector2))
				{
					float[] v = value.Split('|').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
					return type == typeof(Vector3) ? (object)new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f) : new Vector2(v[0], v[1]);
				}
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
		}
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_store;
		static string s_loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Data
		{
			get
			{
				if (s_store == null || s_loadedFrom != FilePath) Reload();
				return s_store;
			}
		}

		internal static void Reload()
		{
			s_loadedFrom = FilePath;
			s_store = File.Exists(s_loadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(s_loadedFrom)) : new Store();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
		public static void SetFloat(string key, float value) { DeleteKey(key); Data.floats[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }

		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		public static void DeleteAll() { s_store = new Store(); }
	}

	public class TextAsset : Object
	{
		readonly string m_text;
		public TextAsset() : this("") {}
		public TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture {}

	public class AudioClip : Object
	{
		public float length;
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() {}
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }

		public void SetTexture(string property, Texture texture) { m_values[property] = texture; if (property == "_MainTex") mainTexture = texture; }
		public void SetVector(string property, Vector4 vector) { m_values[property] = vector; }
		public Vector4 GetVector(string property) { object v; return m_values.TryGetValue(property, out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }
		public void SetTextureOffset(string property, Vector2 offset) { m_values[property + "_ST_offset"] = offset; }
		public void SetTextureScale(string property, Vector2 scale) { m_values[property + "_ST_scale"] = scale; }
		public void SetMatrix(string property, Matrix4x4 matrix) { m_values[property] = matrix; }
		public void SetColor(string property, Color c) { m_values[property] = c; if (property == "_Color") color = c; }
		public void SetFloat(string property, float value) { m_values[property] = value; }
	}
}
