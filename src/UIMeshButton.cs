using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's button on a mesh: a click (NGUI's OnClick message) runs onClick while the button is
/// enabled.
/// </summary>
public class UIMeshButton : MonoBehaviour
{
	public bool isEnabled = true;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (isEnabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}
