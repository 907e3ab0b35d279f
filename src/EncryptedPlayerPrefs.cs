using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// The store every data manager saves through. Values go to PlayerPrefs as they are, under their
/// own keys (no cipher here).
/// </summary>
public static class EncryptedPlayerPrefs
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Replaces the stored values with those of a server record: a JSON object of key to value.
	/// Whole numbers are stored as ints, strings as strings, and lists or objects as their JSON text
	/// (the form the managers save them in). Keys the record lacks keep their local values.
	/// </summary>
	public static void Restore(string payload)
	{
		JObject record = JObject.Parse(payload);
		foreach (JProperty value in record.Properties())
		{
			if (value.Value.Type == JTokenType.Integer)
			{
				SetInt(value.Name, (int)value.Value);
			}
			else if (value.Value.Type == JTokenType.String)
			{
				SetString(value.Name, (string)value.Value);
			}
			else
			{
				SetString(value.Name, value.Value.ToString(Formatting.None));
			}
		}
		Save();
	}
}
