using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Asset holding an ordered list of state component info assets.
/// </summary>
public class StateComponentList : ScriptableObject
{
	public List<StateComponentInfo> StateComponents = new List<StateComponentInfo>();
}
