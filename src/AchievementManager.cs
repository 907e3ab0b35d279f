/*
 * Keeps one tracker per achievement kind, configures the trackers for a level from "key;parameter"
 * strings, and broadcasts each game event to all trackers while keeping per-event totals. Awake
 * sets the static instance, rebuilds the tracker list and zeroes the totals.
 * LoadAchievmentsForLevel then sets goals and resets counts for the trackers the level names, and
 * Track feeds events during play.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{

	public static AchievementManager instance;

	/// <summary>
	/// Rebuilt in Awake, so entries assigned in the Inspector are cleared and replaced by the eight
	/// trackers created there.
	/// </summary>
	public List<AchievmentBase> achievmentTrackers = new List<AchievmentBase>();

	public enum EventNameEnum
	{
		USED_SUPER_GUMMY,
		TRIGGERED_POWER_GUMMY,
		USED_TWO_COMBO,
		SUPER_COMBO,
		POWER_GUMMY_CREATED,
		GAME_ENDED,
		MOVE_MADE,
		COMBO_MADE,
		COMBO_3_MADE,
		COMBO_4_MADE,
		COMBO_5_MADE,
		CHAINED_COMBO_MADE,
		CHAINED_COMBO_3_MADE,
		CHAINED_COMBO_4_MADE,
		CHAINED_COMBO_5_MADE,
		CHAINED_COMBO_HIGHEST,
		GUMMIES_TO_REMOVE,
		GUMMIES_REMOVED,
		ITEM_REMOVED,
		TIME_LEFT
	}

	/// <summary>
	/// Holds one entry per enum value after ResetEventCounts, so Track's indexer reads never hit a
	/// missing key.
	/// </summary>
	public Dictionary<EventNameEnum, int> eventCounts = new Dictionary<EventNameEnum, int>();

	void Awake()
	{
		instance = this;

		achievmentTrackers.Clear();
		achievmentTrackers.Add(new AchievmentNoSuperGummyUsed());
		achievmentTrackers.Add(new AchievmentChainReactions());
		achievmentTrackers.Add(new AchievmentSuperCombos());
		achievmentTrackers.Add(new AchievmentCompleteInLessMoves());
		achievmentTrackers.Add(new AchievmentRemovedItems());
		achievmentTrackers.Add(new AchievmentCompleteInLessTime());
		achievmentTrackers.Add(new AchievmentBiggestChainReaction());
		achievmentTrackers.Add(new AchievmentPowerGummies());

		ResetEventCounts();
	}

	void Start()
	{

	}

	void Update()
	{

	}

	public void LoadAchievmentsForLevel(LevelAndScoreRecordsManager.LevelRecord levelRecord)
	{
		if (levelRecord == null || levelRecord.LevelInfo == null)
		{
			return;
		}
		// Only trackers named by the level get Init; the others keep the goals and counts from
		// earlier play.
		foreach (string levelAchivmentKey in levelRecord.LevelInfo.levelAchivmentKeys)
		{
			string[] splitParams = levelAchivmentKey.Split(';');
			if (splitParams.Length <= 0)
			{
				continue;
			}
			// Matches the text before the first ';' to a tracker key, e.g. "chainreactions;3"
			// selects the chain-reaction tracker, and Init then receives both pieces and sets its
			// goal to 3.
			AchievmentBase tracker = achievmentTrackers.Find((o) => { return o.GetKey() == splitParams[0]; });
			if (tracker != null)
			{
				tracker.Init(splitParams);
			}
		}

		// Totals are zeroed after the trackers are set up, so the new level starts from empty
		// counts.
		ResetEventCounts();
	}

    public AchievmentBase GetTrackerByKey(string key)
    {
		string[] splitKey = key.Split(';');
		if (splitKey.Length > 0)
        {
			// Any parameters after the first ';' are ignored, so "supercombos;2" and "supercombos"
			// find the same tracker.
			return achievmentTrackers.Find((o) => { return o.GetKey() == splitKey[0]; });
        }
		return null;
    }

	void ResetEventCounts()
    {
		eventCounts.Clear();

		// Writes every enum member, so adding a member to EventNameEnum needs no change here.
		foreach (EventNameEnum eventName in System.Enum.GetValues(typeof(EventNameEnum)))
        {
			eventCounts[eventName] = 0;
		}
	}

	public void Track(EventNameEnum name, float value = 0)
	{
		if (name == EventNameEnum.CHAINED_COMBO_HIGHEST)
        {
			// Keeps the largest value seen, e.g. reports of 3, 5 and 4 leave 5.
			eventCounts[name] = Mathf.Max(eventCounts[name], (int)value);
		}
        else
        {
			// Adds the truncated value, so a call with the default 0 leaves the total unchanged
			// even though the trackers still see the event.
			eventCounts[name] += (int)value;
		}

		// Every tracker gets every event, and each one ignores the names it does not handle.
		foreach(AchievmentBase tracker in achievmentTrackers)
        {
			tracker.EventNotification(name, value);
        }
    }


}
