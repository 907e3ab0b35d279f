/*
 * Reverses the last swap: the gummies on the last moved start and end nodes slide back past each
 * other, and the node references are exchanged at once. Two slide callbacks count SlideCount down
 * from 2, and the second one switches the owner to IDLE.
 */
using UnityEngine;
using System;

public class UndoMoveBoardState : FSMState<BoardManager_SM>
{
	private int SlideCount;

	public override void Enter(Enum previousState)
	{
		SlideCount = 2;
		// Callbacks are hooked before the slides start, and both slides read CurrentGummy before
		// the swap below changes it.
		Owner.LastMovedStartNode.CurrentGummy.OnSlideAnimationCompleteEvent = OnGummySlideAComplete;
		Owner.LastMovedEndNode.CurrentGummy.OnSlideAnimationCompleteEvent = OnGummySlideBComplete;

		Owner.LastMovedStartNode.CurrentGummy.Slide(Owner.ToFrontVector3(Owner.LastMovedStartNode.transform.position), Owner.ToFrontVector3(Owner.LastMovedEndNode.transform.position));
		// The start gummy slides between front positions and the end gummy between rear positions.
		Owner.LastMovedEndNode.CurrentGummy.Slide(Owner.ToRearVector3(Owner.LastMovedEndNode.transform.position), Owner.ToRearVector3(Owner.LastMovedStartNode.transform.position));
		

		BaseGummyCharecter StartGummy = Owner.LastMovedStartNode.CurrentGummy;
		Owner.LastMovedStartNode.CurrentGummy = Owner.LastMovedEndNode.CurrentGummy;
		Owner.LastMovedEndNode.CurrentGummy = StartGummy;
	}

	public override void Execute()
	{
	
	}

	public override void Exit(Enum nextState)
	{
		
	}

	public void OnGummySlideAComplete(BaseGummyCharecter g)
	{
		g.OnSlideAnimationCompleteEvent = null;
		SlideCount--;
		MoveToNextState();
	}

	public void OnGummySlideBComplete(BaseGummyCharecter g)
	{
		g.OnSlideAnimationCompleteEvent = null;
		SlideCount--;
		MoveToNextState();
	}

	/// <summary>
	/// The switch to IDLE waits until both slides have reported, whatever order they finish in.
	/// </summary>
	private void MoveToNextState()
	{
		if(SlideCount == 0)
		{
			Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
		}
	}
}
