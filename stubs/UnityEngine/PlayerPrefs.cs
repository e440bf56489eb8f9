// Stand-in for UnityEngine.PlayerPrefs (Unity engine): saved keys in one JSON file at FilePath (default: the
// PLAYERPREFS_PATH environment variable, else PlayerPrefs.json beside the program); every change is written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Holds only ints and strings; Unity also has floats, HasKey, DeleteKey and Save.
	/// </summary>
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static string sFilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string env && env.Length > 0
			? env : Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		static Store sStore;

		// Setting the path makes the next access read that file.
		public static string FilePath
		{
			get { return sFilePath; }
			set { sFilePath = value; sStore = null; }
		}

		static Store Data
		{
			get
			{
				if (sStore == null)
				{
					sStore = File.Exists(sFilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(sFilePath)) ?? new Store() : new Store();
				}
				return sStore;
			}
		}

		static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(sFilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(sFilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
		}

		static void Remove(string key)
		{
			Data.ints.Remove(key);
			Data.strings.Remove(key);
		}

		public static void SetInt(string key, int value)
		{
			Remove(key);
			Data.ints[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			Remove(key);
			Data.strings[key] = value ?? string.Empty;
			Save();
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			return Data.strings.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void DeleteAll()
		{
			sStore = new Store();
			Save();
		}
	}
}
