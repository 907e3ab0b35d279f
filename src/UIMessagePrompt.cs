using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A message with a title and OK/Cancel buttons; each button runs its own list.
/// </summary>
public class UIMessagePrompt : MonoBehaviour
{
	public UILabel title;
	public UILabel message;
	public UIMeshButton okButton;
	public UIMeshButton cancelButton;

	public List<EventDelegate> onOk = new List<EventDelegate>();
	public List<EventDelegate> onCancel = new List<EventDelegate>();

	void Start()
	{
		EventDelegate.Add(okButton.onClick, OnOkClicked);
		EventDelegate.Add(cancelButton.onClick, OnCancelClicked);
	}

	void OnOkClicked()
	{
		EventDelegate.Execute(onOk);
	}

	void OnCancelClicked()
	{
		EventDelegate.Execute(onCancel);
	}
}
