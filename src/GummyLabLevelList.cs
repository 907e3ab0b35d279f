/*
 * Asset holding level info entries and a highest-level number that defaults to 72.
 */
using UnityEngine;
using System.Collections.Generic;

public class GummyLabLevelList : ScriptableObject
{
	public List<GummyLabLevelInfo> Levels = new List<GummyLabLevelInfo>();

	public int HighestLevel = 72;
}
