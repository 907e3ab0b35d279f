using UnityEngine;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Shows the video ads: one at the start of every levelsBetweenAds-th level unless the player
/// bought ads-free (kept across starts), and the rewarded video the player asks for.
/// </summary>
public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;

	public bool adsFree;

	public string levelStartZone = "defaultZone";

	public string rewardZone = "rewardedVideoZone";

	public int levelsBetweenAds = 3;

	private const string AdsFreeKey = "AdsFree";

	void Awake()
	{
		instance = this;
		adsFree = EncryptedPlayerPrefs.GetInt(AdsFreeKey, 0) == 1;
	}

	public void SetAdsFree(bool free)
	{
		adsFree = free;
		EncryptedPlayerPrefs.SetInt(AdsFreeKey, free ? 1 : 0);
		EncryptedPlayerPrefs.Save();
	}

	public void ShowAdForLevelStart(int levelNumber)
	{
		if (adsFree || levelNumber % levelsBetweenAds != 0)
			return;

		Advertisement.Show(levelStartZone, new ShowOptions());
	}

	/// <summary>
	/// The player chose to watch this one for a reward, so it shows when ads-free too.
	/// </summary>
	public void ShowAdForReward(Action<ShowResult> onResult)
	{
		Advertisement.Show(rewardZone, new ShowOptions { resultCallback = onResult });
	}
}
