using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The panel shown after a lost level: why it was lost, the best score and the level's
/// achievements, with Retry and Close.
/// </summary>
public class UILevelFailScreen : MonoBehaviour
{
	public UIMeshButton RetryButton;
	public UIMeshButton CloseButton;

	public UILabel titleLabel;
	public UILabel messageLabel;
	public UILabel bestScoreLabel;
	public List<UILevelAchievment> achievments = new List<UILevelAchievment>();

	public void DisplayInfoFromRecord(LevelAndScoreRecordsManager.LevelRecord record)
	{
		titleLabel.text = record.LevelInfo.LevelTitle;
		bestScoreLabel.text = record.HighestScore.ToString();
		UILevelPlayScreen.ShowAchievments(achievments, record.LevelInfo, record.achievmentsAccomplished);
	}

	public void SetMessage(string message)
	{
		messageLabel.text = message;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
}
