/*
 * A state for BoardManager_SM whose Enter, Execute and Exit do nothing, so the board stays
 * untouched while it is active.
 */
using UnityEngine;

public class EmptyBoardState : FSMState<BoardManager_SM> {
	public EmptyBoardState() { }
	
	/// <summary>
	/// State Trigger Events
	/// </summary>
	public override void Enter(System.Enum previousState) {
	}
	
	public override void Execute() {
	}
	
	public override void Exit(System.Enum nextState) {
	}
}
