/*
 * Asset holding SwagObject entries; Init, also available from the context menu, calls Init on each
 * entry in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwagObjectList : ScriptableObject
{
	public List<SwagObject> SwagAssets = new List<SwagObject>();
	
	[ContextMenu("Init SubObjects")]
	public void Init()
	{
		foreach(SwagObject swagObject in SwagAssets)
		{
			swagObject.Init();
		}
	}
}
