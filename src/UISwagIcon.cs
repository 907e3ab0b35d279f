/*
 * Runs the inspector-assigned onClick delegates on press-down, exposing the pressed icon through
 * static current only while they run.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISwagIcon : MonoBehaviour
{

	public static UISwagIcon current;
	public string SwagID = string.Empty;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnPress(bool isDown)
	{
		if (isDown) 
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}
