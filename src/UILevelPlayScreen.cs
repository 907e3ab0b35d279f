using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The popup shown before a level: title, description, targets, best score, stars and the
/// level's achievements, with Play and Close.
/// </summary>
public class UILevelPlayScreen : MonoBehaviour, IUIShow
{
	public UIMeshButton PlayButton;
	public UIMeshButton CloseButton;

	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public UILabel targetsLabel;
	public UILabel bestScoreLabel;
	public List<GameObject> stars = new List<GameObject>();
	public List<UILevelAchievment> achievments = new List<UILevelAchievment>();

	public void DisplayInfoFromLevelInfo(GummyLabLevelInfo info)
	{
		titleLabel.text = info.LevelTitle;
		descriptionLabel.text = info.LevelDescription;
		targetsLabel.text = GetTargetsText(info);
		bestScoreLabel.text = "0";
		ShowStars(stars, 0);
		ShowAchievments(achievments, info, null);
	}

	public void DisplayInfoFromRecord(LevelAndScoreRecordsManager.LevelRecord record)
	{
		DisplayInfoFromLevelInfo(record.LevelInfo);
		bestScoreLabel.text = record.HighestScore.ToString();
		ShowStars(stars, record.StarCount);
		ShowAchievments(achievments, record.LevelInfo, record.achievmentsAccomplished);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// One line per target the level sets (a target of 0 is off).
	/// </summary>
	private static string GetTargetsText(GummyLabLevelInfo info)
	{
		string text = "Score " + info.TargetMinScore;
		if (info.TargetMovesLimit > 0)
		{
			text += "\n" + info.TargetMovesLimit + " moves";
		}
		if (info.TargetTimeLimit > 0)
		{
			text += "\n" + info.TargetTimeLimit + " seconds";
		}
		if (info.TargetItems > 0)
		{
			text += "\n" + info.TargetItems + " viruses";
		}
		return text;
	}

	/// <summary>
	/// Lights the first count stars and dims the rest.
	/// </summary>
	public static void ShowStars(List<GameObject> stars, int count)
	{
		for (int i = 0; i < stars.Count; i++)
		{
			stars[i].SetActive(i < count);
		}
	}

	/// <summary>
	/// Fills one plaque per level achievement key that has a tracker, in key order, lit when the
	/// key is true in accomplished; spare plaques are hidden. Returns the keys shown.
	/// </summary>
	public static List<string> ShowAchievments(List<UILevelAchievment> plaques, GummyLabLevelInfo info, Dictionary<string, bool> accomplished)
	{
		List<string> keys = new List<string>();
		foreach (string key in info.levelAchivmentKeys)
		{
			if (AchievementManager.instance.GetTrackerByKey(key) != null)
			{
				keys.Add(key);
			}
		}

		for (int i = 0; i < plaques.Count; i++)
		{
			plaques[i].gameObject.SetActive(i < keys.Count);
			if (i < keys.Count)
			{
				bool achieved = accomplished != null && accomplished.ContainsKey(keys[i]) && accomplished[keys[i]];
				plaques[i].SetAchievment(AchievementManager.instance.GetTrackerByKey(keys[i]).GetDescription(achieved), achieved);
			}
		}
		return keys;
	}
}
