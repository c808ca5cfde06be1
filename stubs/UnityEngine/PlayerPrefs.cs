// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class PlayerPrefsException : System.Exception { public PlayerPrefsException(string error) : base(error) { } }

	public sealed class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}
		static Store _store;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Store Data
		{
			get
			{
				if (_store != null) return _store;
				if (File.Exists(FilePath)) { try { _store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)); } catch (JsonException e) { Debug.LogWarning("PlayerPrefs file unreadable: " + e.Message); } }
				return _store ?? (_store = new Store());
			}
		}

		static void Set<T>(Dictionary<string, T> target, string key, T value)
		{
			Data.Ints.Remove(key); Data.Floats.Remove(key); Data.Strings.Remove(key);
			target[key] = value;
			// Each set, like each delete, writes the whole file at once here, whereas Unity keeps
			// changes in memory until Save is called or the application quits.
			Save();
		}
		public static void SetFloat(string key, float value) => Set(Data.Floats, key, value);
		public static void SetString(string key, string value) => Set(Data.Strings, key, value);
		public static float GetFloat(string key, float defaultValue = 0f) => Data.Floats.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);
		public static void DeleteKey(string key) { Data.Ints.Remove(key); Data.Floats.Remove(key); Data.Strings.Remove(key); Save(); }
		public static void DeleteAll() { _store = new Store(); Save(); }
		public static void Save() { if (_store != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(_store)); }
	}
}
