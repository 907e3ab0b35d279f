/*
 * Places a fixed sequence of gummies on the board: entry i of GummiesList goes to board node i, up
 * to the shorter of the two lengths. No check is made of Blocking or of a gummy already there.
 * With DoFallAnimation each gummy drops from 10 units above its node, and the last callback
 * switches the owner to IDLE. Otherwise the gummies are placed at once and IDLE follows directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopulateSpecificBoardState : FSMState<BoardManager_SM>
{
	public bool DoFallAnimation;
	private int FallCount;
	public List<SpecificGummy> GummiesList = new List<SpecificGummy>();

	public override void Enter(Enum previousState)
	{
		
		for(int i = 0; i < Owner.BoardNodes.Length && i < GummiesList.Count; i++)
		{
			BaseGummyCharecter NewGummy = Owner.RequestGummy(GummiesList[i].GummyType, GummiesList[i].GummySpecial);
			// A null request is logged yet still assigned, which clears that node.
			if(NewGummy == null)
			{
				Debug.LogError("PopulateSpecificBoardState:: Board manager could not create a new gummy!");
			}
			Owner.BoardNodes[i].CurrentGummy = NewGummy;
		}

		if(DoFallAnimation == true)
		{
			foreach(BoardNode Node in Owner.BoardNodes)
			{
				if(Node.CurrentGummy != null)
				{
					
					Node.CurrentGummy.OnFallAnimationCompleteEvent = OnGummyFallComplete;
					FallCount++;
					Node.CurrentGummy.UseFallAnimationsOnPaths = true;
					Node.CurrentGummy.Fall(Owner.ToRearVector3(Node.transform.position) + new Vector3(0, 10, 0), Owner.ToRearVector3(Node.transform.position));
				}
			}
		}
		else
		{
			foreach(BoardNode Node in Owner.BoardNodes)
			{
				if(Node.CurrentGummy != null)
				{
					Node.CurrentGummy.transform.position = Node.transform.position;
				}
			}
			Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
		}
	}

	public override void Execute()
	{
	
	}

	public override void Exit(Enum nextState)
	{
		
	}

	public void OnGummyFallComplete(BaseGummyCharecter g)
	{
		g.OnFallAnimationCompleteEvent = null;
		FallCount--;
		if(FallCount == 0)
		{
			Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
		}
	}
}
