using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The save game: a key/value store with the PlayerPrefs calls, kept in one file under
/// Application.persistentDataPath. Every change writes the file; it is read back on first use,
/// and again whenever persistentDataPath points somewhere else. The file is not .xml, because
/// every .xml file there is taken for a mod.
/// </summary>
public static class FileBasedPrefs
{
	static Dictionary<string, string> values;
	static string loadedFrom;

	static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "savegame.json"); }
	}

	static Dictionary<string, string> Values
	{
		get
		{
			string path = FilePath;
			if (values == null || loadedFrom != path)
			{
				loadedFrom = path;
				values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
			}
			return values;
		}
	}

	static void Set(string key, string value)
	{
		Values[key] = value;
		File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
	}

	public static void SetInt(string key, int value)
	{
		Set(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static void SetFloat(string key, float value)
	{
		Set(key, value.ToString("R", CultureInfo.InvariantCulture));
	}

	public static void SetString(string key, string value)
	{
		Set(key, value ?? string.Empty);
	}

	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	public static int GetInt(string key, int defaultValue)
	{
		string s;
		int v;
		return Values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		string s;
		float v;
		return Values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
	}

	public static string GetString(string key, string defaultValue)
	{
		string s;
		return Values.TryGetValue(key, out s) ? s : defaultValue;
	}

	public static bool HasKey(string key)
	{
		return Values.ContainsKey(key);
	}

	public static void DeleteKey(string key)
	{
		if (Values.Remove(key))
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
	}
}
