using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Each level's record (scores, stars, accomplished achievements, movie watched), on the GameManager
/// object. Records are kept by level number and saved as JSON.
/// </summary>
public class LevelAndScoreRecordsManager : MonoBehaviour
{
	public static LevelAndScoreRecordsManager Instance;

	public GummyLabLevelList LevelsList;

	[Serializable]
	public class LevelRecord
	{
		[JsonIgnore]
		public GummyLabLevelInfo LevelInfo;

		public int HighestScore;

		public int LastScore;

		public int StarCount;

		public int LastStarCount;

		public bool MoviePlayed;

		/// <summary>
		/// Keyed by the level's achievement key, e.g. "chainreactions;5".
		/// </summary>
		public Dictionary<string, bool> achievmentsAccomplished = new Dictionary<string, bool>();

		public int lastCoinsEarned;
	}

	private const string RecordsKey = "LevelRecords";

	private Dictionary<int, LevelRecord> records = new Dictionary<int, LevelRecord>();

	void Awake()
	{
		Instance = this;
		LoadFromDisk();
	}

	/// <summary>
	/// The record of a level of LevelsList; null for a number not in the list.
	/// </summary>
	public LevelRecord GetRecord(int levelNumber)
	{
		return GetRecord(LevelsList.Levels.Find(o => o.LevelNumber == levelNumber));
	}

	/// <summary>
	/// The level's record, a blank one for a level never won.
	/// </summary>
	public LevelRecord GetRecord(GummyLabLevelInfo levelInfo)
	{
		if (levelInfo == null)
			return null;

		LevelRecord record;
		if (!records.TryGetValue(levelInfo.LevelNumber, out record))
		{
			record = new LevelRecord();
			records[levelInfo.LevelNumber] = record;
		}
		record.LevelInfo = levelInfo;
		return record;
	}

	public void RecordLevelWon(LevelRecord record)
	{
		records[record.LevelInfo.LevelNumber] = record;
		SaveToDisk();
	}

	public void RecordMoviePlayed(LevelRecord record)
	{
		record.MoviePlayed = true;
		records[record.LevelInfo.LevelNumber] = record;
		SaveToDisk();
	}

	public void ClearRecords()
	{
		records.Clear();
		SaveToDisk();
	}

	public void SaveToDisk()
	{
		EncryptedPlayerPrefs.SetString(RecordsKey, JsonConvert.SerializeObject(records));
		EncryptedPlayerPrefs.Save();
	}

	public void LoadFromDisk()
	{
		records = JsonConvert.DeserializeObject<Dictionary<int, LevelRecord>>(EncryptedPlayerPrefs.GetString(RecordsKey, "{}"));
	}
}
