/*
 * Asset pairing a state name with a board state component.
 */
using UnityEngine;

public class StateComponentInfo : ScriptableObject
{
	public string StateName = string.Empty;

	public FSMState<BoardManager_SM> StateComponent;
}
