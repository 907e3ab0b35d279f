using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// How many of each super gummy the player owns, by SuperGummyItemID; saved on every change.
/// </summary>
public class SuperGummyManager : MonoBehaviour
{
	public static SuperGummyManager Instance;

	public SuperGummyList superGummyList;

	private const string SuperGummiesKey = "SuperGummies";

	private Dictionary<string, int> counts = new Dictionary<string, int>();

	void Awake()
	{
		Instance = this;
		LoadFromDisk();
	}

	public int getCount(string itemID)
	{
		int count;
		counts.TryGetValue(itemID, out count);
		return count;
	}

	/// <summary>
	/// A negative count uses units up; the count never goes below zero.
	/// </summary>
	public void AddSuperGummy(string itemID, int count)
	{
		counts[itemID] = Mathf.Max(0, getCount(itemID) + count);
		SaveSuperDBToDisk();
	}

	public void ResetSuperDB()
	{
		counts.Clear();
		SaveSuperDBToDisk();
	}

	public void SaveSuperDBToDisk()
	{
		EncryptedPlayerPrefs.SetString(SuperGummiesKey, JsonConvert.SerializeObject(counts));
		EncryptedPlayerPrefs.Save();
	}

	public void LoadFromDisk()
	{
		counts = JsonConvert.DeserializeObject<Dictionary<string, int>>(EncryptedPlayerPrefs.GetString(SuperGummiesKey, "{}"));
	}
}
