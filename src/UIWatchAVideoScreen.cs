using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The free coins popup: a finished rewarded video credits rewardCoins and closes it; a skipped or
/// failed one leaves it open.
/// </summary>
public class UIWatchAVideoScreen : MonoBehaviour, IUIShow
{
	public static UIWatchAVideoScreen instance;

	public UIMeshButton watchButton;
	public UIMeshButton closeButton;
	public int rewardCoins;

	void Awake()
	{
		instance = this;
		Hide();
	}

	void Start()
	{
		EventDelegate.Add(watchButton.onClick, OnWatchClicked);
		EventDelegate.Add(closeButton.onClick, Hide);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void OnWatchClicked()
	{
		AdsManager.instance.ShowAdForReward(OnAdResult);
	}

	void OnAdResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			CoinageManager.Instance.Credit(rewardCoins);
			Hide();
		}
	}
}
