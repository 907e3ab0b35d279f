using UnityEngine;

/// <summary>
/// The offer shown when moves or time run out: buy more, watch a video, or close. The disabled
/// buttons stand in for the live ones when the offer cannot be taken.
/// </summary>
public class UIOutOfMovesScreen : MonoBehaviour, IUIShow
{
	public UIMeshButton BuyButton;
	public UIMeshButton BuyButtonDisabled;
	public UIMeshButton WatchVideoButton;
	public UIMeshButton WatchVideoDisabled;
	public UIMeshButton CloseButton;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
