using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Asset holding an ordered list of super gummy menu items.
/// </summary>
public class SuperGummyList : ScriptableObject
{
	public List<UISuperGummyMenuItem> SuperGummyAssets = new List<UISuperGummyMenuItem>();
}
