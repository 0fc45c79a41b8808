// Stand-in for the Unity engine's scripting API: saved preferences, resources, textures, materials, meshes, downloads, asset bundles and curves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>Kept in memory; Save writes them all to Host.PlayerPrefsFile.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }

		internal static string Text(object v)
		{
			return v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
		}

		/// <summary>One line a key: type, key and value separated by tabs, with \ tab and newlines escaped.</summary>
		public static void Save()
		{
			if (string.IsNullOrEmpty(Host.PlayerPrefsFile))
				return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in values)
			{
				string type = p.Value is int ? "int" : p.Value is float ? "float" : "string";
				sb.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(Text(p.Value))).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(Host.PlayerPrefsFile));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Host.PlayerPrefsFile, sb.ToString());
		}

		/// <summary>Replaces what is in memory with the file's content (nothing when there is no file).</summary>
		internal static void Load()
		{
			values.Clear();
			if (string.IsNullOrEmpty(Host.PlayerPrefsFile) || !File.Exists(Host.PlayerPrefsFile))
				return;
			foreach (string line in File.ReadAllLines(Host.PlayerPrefsFile))
			{
				string[] part = line.Split('\t');
				if (part.Length != 3)
					continue;
				string key = Unescape(part[1]), value = Unescape(part[2]);
				if (part[0] == "int")
					values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (part[0] == "float")
					values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else
					values[key] = value;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length)
				{
					sb.Append(s[i]);
					continue;
				}
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c);
			}
			return sb.ToString();
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>An asset the host registered under the path, else Resources/&lt;path&gt;.txt beside the program as a TextAsset; null when neither fits.</summary>
		public static Object Load(string path, Type type)
		{
			Object asset;
			if (registered.TryGetValue(path, out asset))
				return type.IsInstanceOfType(asset) ? asset : null;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file) || !type.IsAssignableFrom(typeof(TextAsset)))
				return null;
			TextAsset text = new TextAsset();
			text.name = Path.GetFileName(path);
			text.text = File.ReadAllText(file);
			return text;
		}
	}

	public class TextAsset : Object
	{
		public string text = "";
	}

	/// <summary>A blank placeholder image.</summary>
	public class Texture : Object
	{
		public int width;
		public int height;

		public Texture(string name, int width, int height)
		{
			this.name = name;
			this.width = width;
			this.height = height;
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name, int width, int height) : base(name, width, height) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

		public void SetVector(string propertyName, Vector4 vector) { vectors[propertyName] = vector; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
		}

		/// <summary>Normals only feed a renderer, and nothing is rendered here, so none are made.</summary>
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>A file:// download, done on the next frame; yield it in a coroutine to wait.</summary>
	public class WWW : IYieldWait
	{
		readonly string url;
		readonly int startFrame;
		string body;
		AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url;
			startFrame = Time.frameCount;
		}

		bool Done { get { return Time.frameCount > startFrame; } }

		bool IYieldWait.KeepWaiting { get { return !Done; } }

		/// <summary>Once the download is done, body is the file's text, or "" when the URL is not a readable file:// path.</summary>
		void Fetch()
		{
			if (body != null || !Done)
				return;
			body = "";
			string path = url.StartsWith("file://", StringComparison.Ordinal) ? url.Substring("file://".Length) : null;
			if (path != null && File.Exists(path))
				body = File.ReadAllText(path).Trim();
		}

		/// <summary>A bundle whose main asset is the one the host registered under the name this file holds (null when unknown).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				Fetch();
				if (!Done)
					return null;
				if (bundle == null)
				{
					Object asset;
					bundle = new AssetBundle();
					bundle.name = body;
					AssetBundle.registered.TryGetValue(body, out asset);
					bundle.mainAsset = asset;
				}
				return bundle;
			}
		}
	}

	public class AssetBundle : Object
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public Object mainAsset;
	}

	[Serializable]
	public struct Keyframe
	{
		internal float time;
		internal float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	/// <summary>Linear between keys (sorted by time), clamped at the ends; no keys gives 0.</summary>
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
				return 0;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time <= b.time)
					return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
			}
			return keys[keys.Length - 1].value;
		}
	}
}
