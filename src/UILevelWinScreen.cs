using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The panel shown after a won level: this run's score, best score, stars, coins and the level's
/// achievements, with Retry, Close and Next.
/// </summary>
public class UILevelWinScreen : MonoBehaviour
{
	public UIMeshButton RetryButton;
	public UIMeshButton CloseButton;
	public UIMeshButton NextButton;

	public UILabel titleLabel;
	public UILabel scoreLabel;
	public UILabel bestScoreLabel;
	public UILabel coinsLabel;
	public List<GameObject> stars = new List<GameObject>();
	public List<UILevelAchievment> achievments = new List<UILevelAchievment>();

	/// <summary>
	/// The achievement keys in plaque order, as the last SetLevelinformation filled them.
	/// </summary>
	private List<string> achievmentKeys = new List<string>();

	public void SetLevelinformation(LevelAndScoreRecordsManager.LevelRecord record)
	{
		titleLabel.text = record.LevelInfo.LevelTitle;
		scoreLabel.text = record.LastScore.ToString();
		bestScoreLabel.text = record.HighestScore.ToString();
		coinsLabel.text = record.lastCoinsEarned.ToString();
		UILevelPlayScreen.ShowStars(stars, record.LastStarCount);
		achievmentKeys = UILevelPlayScreen.ShowAchievments(achievments, record.LevelInfo, record.achievmentsAccomplished);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Sparks and a bounce on each plaque whose achievement was first won in this run.
	/// </summary>
	public void CelebrateNewAchievments()
	{
		Dictionary<string, bool> newAchievments = ScoreManager.Instance.GetThisGameAchievmentsAccomplished();
		for (int i = 0; i < achievmentKeys.Count && i < achievments.Count; i++)
		{
			if (newAchievments.ContainsKey(achievmentKeys[i]))
			{
				achievments[i].PlaySparks();
				achievments[i].PlayBounceAnimation();
			}
		}
	}
}
