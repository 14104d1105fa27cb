// Stand-in for UnityEngine (Unity engine API): Resources (files under the output's Resources/) and PlayerPrefs (in memory). Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// A path names a file without its extension; the extension gives the type: .png Texture2D (a Sprite when
	// a Sprite is asked for), .mat Material, .wav/.ogg/.mp3 AudioClip, .anim AnimationClip, .prefab a blank
	// asset GameObject with a MeshRenderer, .txt/.bytes/.json/.xml TextAsset. The same file gives the same object.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Files(dir))
			{
				if (Path.GetFileNameWithoutExtension(f) != file) continue;
				Object a = Asset(f, type);
				if (a != null) return a;
			}
			return null;
		}

		// Every asset of the type directly in the folder, sorted by file name.
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
			{
				foreach (string f in Files(dir))
				{
					Object a = Asset(f, type);
					if (a != null) list.Add(a);
				}
			}
			else
			{
				Object one = Load(path, type);
				if (one != null) list.Add(one);
			}
			return list.ToArray();
		}

		static string[] Files(string dir)
		{
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			return files;
		}

		static Object Asset(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			bool sprite = ext == ".png" && type.IsAssignableFrom(typeof(Sprite)) && type != typeof(Object);
			string key = file + (sprite ? "|sprite" : "");
			Object a;
			if (!cache.TryGetValue(key, out a) || Object.Dead(a))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				switch (ext)
				{
					case ".png": a = sprite ? new Sprite(name, (Texture2D)Asset(file, typeof(Texture2D))) : new Texture2D(name); break;
					case ".mat": a = new Material(Shader.Find("Diffuse")) { name = name }; break;
					case ".wav": case ".ogg": case ".mp3": a = new AudioClip(name); break;
					case ".anim": a = new AnimationClip(name); break;
					case ".prefab":
						GameObject go = Host.Prefab(name);
						go.AddComponent<MeshRenderer>();
						a = go;
						break;
					case ".txt": case ".bytes": case ".json": case ".xml": a = new TextAsset(File.ReadAllText(file)) { name = name }; break;
					default: return null;
				}
				cache[key] = a;
			}
			return type.IsInstanceOfType(a) ? a : null;
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}
}
