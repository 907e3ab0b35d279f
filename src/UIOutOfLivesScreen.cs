using UnityEngine;

/// <summary>
/// The level-select popup shown with no lives left: buy lives with coins, ask friends, or close.
/// </summary>
public class UIOutOfLivesScreen : MonoBehaviour, IUIShow
{
	public static UIOutOfLivesScreen instance;

	public UIMeshButton closeButton;
	public UIMeshButton buyLivesButton;
	public UIMeshButton askFriendsButton;

	public int purchaseLivesCoinCost;

	[SoundGroup]
	public string purchasedLivesSG = "[None]";
	[SoundGroup]
	public string purchaseFailedSG = "[None]";

	void Awake()
	{
		instance = this;
		Hide();
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
