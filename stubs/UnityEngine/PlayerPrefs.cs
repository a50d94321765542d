// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): plain, written for this game's scripts.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Int, float and string values kept apart in one JSON file, read at first use and written on
	/// each set, so they survive a restart. The path is UNITY_PLAYERPREFS_FILE, else
	/// "game.playerprefs.json" in the working folder.
	/// </summary>
	public static class PlayerPrefs
	{
		/// <summary>The file's contents: one map per value type.</summary>
		class Store
		{
			public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static string FilePath
		{
			get
			{
				string path = System.Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(path) ? "game.playerprefs.json" : path;
			}
		}

		static Store Data
		{
			get
			{
				if (store == null)
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return store;
			}
		}

		static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
		{
			return values.TryGetValue(key, out T value) ? value : defaultValue;
		}

		static void Set<T>(Dictionary<string, T> values, string key, T value)
		{
			values[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
		}

		public static int GetInt(string key, int defaultValue = 0) => Get(Data.Int, key, defaultValue);
		public static void SetInt(string key, int value) => Set(Data.Int, key, value);
		public static float GetFloat(string key, float defaultValue = 0) => Get(Data.Float, key, defaultValue);
		public static void SetFloat(string key, float value) => Set(Data.Float, key, value);
		public static string GetString(string key, string defaultValue = "") => Get(Data.String, key, defaultValue);
		public static void SetString(string key, string value) => Set(Data.String, key, value);

		/// <summary>Drops what is in memory, so the next use reads the file again (a restart).</summary>
		internal static void Forget()
		{
			store = null;
		}
	}
}
