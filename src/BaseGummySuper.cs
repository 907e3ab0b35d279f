/*
 * Abstract component; subclasses implement StartSuper, given the board manager and drag-drop
 * state, plus ExecuteSuper and EndeSuper.
 */
using UnityEngine;


public abstract class BaseGummySuper : MonoBehaviour {
	
    public abstract void StartSuper(BoardManager_SM  owner, DoSuperGummyDragDropBoardState state);
	public abstract void ExecuteSuper();
	public abstract void EndeSuper();
	
}
