// Stand-in for Unity's static services: Time, Input, Screen, Application, Resources, Debug and PlayerPrefs
// (in memory, and in a file when the host names one). The host sets the frame step, the screen size and the
// touch through Runtime.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class Time
	{
		public static float deltaTime { get { return Runtime.DeltaTime; } }
		public static float time { get { return Runtime.time; } }
	}

	public sealed class Input
	{
		public static Vector3 mousePosition { get { return Runtime.mousePosition; } }
		public static bool GetMouseButton(int button) { return button == 0 && Runtime.mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Runtime.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Runtime.mouseUp; }
	}

	public sealed class Screen
	{
		public static int width { get { return Runtime.screenWidth; } }
		public static int height { get { return Runtime.screenHeight; } }
	}

	public sealed class Application
	{
		public static int loadedLevel { get { return Runtime.loadedLevel; } }

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			Runtime.LoadLevel(Runtime.SceneIndex(name), null);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation operation = new AsyncOperation();
			Runtime.LoadLevel(index, operation);
			return operation;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}

	public sealed class Resources
	{
		/// <summary>
		/// GameObjects come from the prefabs the host registered, TextAssets from the Resources folder, art is a
		/// blank placeholder named after the path; anything else is null.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			Type type = typeof(T);
			if (type == typeof(GameObject))
				return Runtime.LoadPrefab(path) as T;
			if (type == typeof(TextAsset))
			{
				string folder = Path.Combine(Runtime.ResourcesRoot, Path.GetDirectoryName(path));
				if (!Directory.Exists(folder))
					return null;
				foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
				return null;
			}
			if (type == typeof(Texture) || type == typeof(AudioClip))
			{
				T art = (T)Activator.CreateInstance(type);
				art.name = path;
				return art;
			}
			return null;
		}
	}

	public sealed class Debug
	{
		public static void Log(object message) { Write(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }

		private static void Write(object message)
		{
			Runtime.Log.Add(message == null ? "Null" : message.ToString());
		}
	}

	public sealed class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }

		/// <summary>The host's handle (not Unity API): the file that Save writes, as a device keeps its prefs between launches.</summary>
		public static string FilePath;

		/// <summary>The host's handle (not Unity API): the prefs kept in the file, none if it does not exist yet.</summary>
		public static void Load(string filePath)
		{
			FilePath = filePath;
			values.Clear();
			if (!File.Exists(filePath))
				return;
			var kept = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, JsonElement>>>(File.ReadAllText(filePath));
			foreach (var pair in kept["int"])
				values[pair.Key] = pair.Value.GetInt32();
			foreach (var pair in kept["float"])
				values[pair.Key] = pair.Value.GetSingle();
			foreach (var pair in kept["string"])
				values[pair.Key] = pair.Value.GetString();
		}

		public static void Save()
		{
			if (FilePath == null)
				return;
			var kept = new Dictionary<string, Dictionary<string, object>> { { "int", new Dictionary<string, object>() }, { "float", new Dictionary<string, object>() }, { "string", new Dictionary<string, object>() } };
			foreach (var pair in values)
				kept[pair.Value is int ? "int" : pair.Value is float ? "float" : "string"][pair.Key] = pair.Value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(kept));
		}

		private static T Get<T>(string key, T defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}
	}
}
