using UnityEngine;

/// <summary>
/// The Facebook messages popup: lists the app requests FacebookManager loaded, one line each.
/// </summary>
public class UIFacebookScreen : MonoBehaviour, IUIShow
{
	public static UIFacebookScreen instance;

	public UIMeshButton closeButton;
	public UILabel messagesLabel;

	void Awake()
	{
		instance = this;
		Hide();
	}

	void Start()
	{
		EventDelegate.Add(closeButton.onClick, Hide);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		string text = string.Empty;
		foreach (FacebookManager.AppRequestsInfo request in FacebookManager.instance.messages)
		{
			text += request.from.name + ": " + request.message + "\n";
		}
		messagesLabel.text = text;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
