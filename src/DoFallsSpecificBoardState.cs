/*
 * Runs the same passes as grid falling: shift existing gummies down, then refill from the top row.
 * Refills take their type and special from GummiesList in order, wrapping back to the start, and
 * use random gummies when the list is empty. Enter resets the list index and the animation count.
 * Execute waits for FallAnimationCount to reach zero. When a pass shifts nothing, it goes straight
 * to CHECK_FOR_COMBO, with no item check or wave count.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoFallsSpecificBoardState : FSMState<BoardManager_SM> {
	
	public int FallAnimationCount;
	/// <summary>
	/// The list order holds across passes within one Enter, because GummyListIndex is reset only in
	/// Enter.
	/// </summary>
	public List<SpecificGummy> GummiesList = new List<SpecificGummy>();
	int GummyListIndex;
	List<BoardNode> DiagonalMoves = new List<BoardNode>();

    public override void Enter(System.Enum previousState)
    {
		GummyListIndex = 0;
		FallAnimationCount = 0;
		DoFalls();
	}
	
    public override void Execute()
    {
		if(FallAnimationCount==0)
		{
			if(!DoFalls())
				Owner.ChangeState(BoardManager_SM.StateIDs.CHECK_FOR_COMBO);
		}
    }

    public override void Exit(System.Enum nextState)
    {
	
	}
	
	public bool DoFalls()
	{
		bool moveHappened = false;
		for(int i = Owner.BoardNodes.Length-1;i>=0;i--)
		{
			if(ShiftGummyDown(Owner.BoardNodes[i]))
				moveHappened = true;
		}
		
		foreach(BoardNode B in Owner.TopRowNodes)
		{
			AddMissingGummies(B);
		}
		DiagonalMoves.Clear();
		return moveHappened;
	}

	public bool AddMissingGummies(BoardNode startNode)
	{
		if(startNode == null) return false;
		if(startNode.Blocking) return false;
		if(startNode.CurrentGummy == null)
		{
			// The recursion fills the lowest empty cell first, so list entries are used from the
			// bottom of each column upward, one column at a time in TopRowNodes order.
			AddMissingGummies(startNode.BottomLink);
			BaseGummyCharecter Gummy;
			
			if(GummiesList.Count == 0)
			{
				Gummy = Owner.RequestRandomGummyType();
			}
			else
			{
				Gummy = Owner.RequestGummy(GummiesList[GummyListIndex].GummyType,GummiesList[GummyListIndex].GummySpecial);
			}
			
			// The index advances even when the request fails. Example: with 3 entries it runs 0,
			// 1, 2, 0. With an empty list, 1 >= 0 sends it back to 0 each time.
			GummyListIndex += 1;
			if(GummyListIndex >= GummiesList.Count)
				GummyListIndex = 0;

			if(Gummy == null)
			{
				Debug.LogError("DoFallsSpecificBoardState:: Board manager could not create a new gummy to drop in!");
				return false;
			}
			startNode.CurrentGummy = Gummy;
			Gummy.OnFallAnimationCompleteEvent = new BaseGummyCharecter.EventHandler(OnGummyFallAnimationComplete);
			FallAnimationCount++;
			Gummy.UseFallAnimationsOnPaths = true;
			// Each new gummy falls from DropHeight above its own cell to the cell's rear position.
			Gummy.Fall(Owner.ToRearVector3(startNode.transform.position) + new Vector3(0,Owner.DropHeight,0), Owner.ToRearVector3(startNode.transform.position));
		}	
		return false;
	}
	
	public bool IsVerticlyBlocked(BoardNode Node)
	{
		// Returns true if any cell above, reached through TopLink, is blocking, and false at the
		// top. Diagonal moves depend on this.
		if(Node == null) return false;
		if(Node.TopLink != null)
		{
			if(Node.TopLink.Blocking)
				return true;
			else
				return IsVerticlyBlocked(Node.TopLink);
		}
		return false;
	}
	
	
	public bool ShiftGummyDown(BoardNode startNode)
	{
		
		if(startNode.CurrentGummy==null) return false;

		// Chains GetNextEmptyNode to the last reachable empty cell, collecting world-position
		// waypoints for a single Fall.
		BoardNode nextNode = GetNextEmptyNode(startNode);
		if(nextNode != null)
		{
			List<Vector3> v3List = new List<Vector3>();
			v3List.Add(startNode.transform.position);
			v3List.Add(nextNode.transform.position);
			bool looping = true;
			while(looping)
			{
				BoardNode Temp = GetNextEmptyNode(nextNode);
				if(Temp == null)
					looping = false;
				else
				{
					nextNode = GetNextEmptyNode(nextNode);
					v3List.Add(nextNode.transform.position);
				}
			}
			
			BaseGummyCharecter tempG = startNode.CurrentGummy;

			tempG.OnFallAnimationCompleteEvent = new BaseGummyCharecter.EventHandler(OnGummyFallAnimationComplete);
			FallAnimationCount++;
			tempG.UseFallAnimationsOnPaths = true;
			tempG.Fall(v3List);
			// The board changes at once, so later shifts in this pass see the target as full.
			Owner.BoardNodes[startNode.NodeIndex].CurrentGummy = null;
			Owner.BoardNodes[nextNode.NodeIndex].CurrentGummy = tempG;
			
			return true;
			
		}
		return false;
	}
	
	public BoardNode GetNextEmptyNode(BoardNode node)
	{
		// Straight down comes first, then down-left, then down-right. A diagonal is taken only
		// when that cell is blocked from above.
		if(node.BottomLink != null && !node.BottomLink.Blocking && node.BottomLink.CurrentGummy == null) return node.BottomLink;
		if(node.BottomLeftLink != null && !node.BottomLeftLink.Blocking && node.BottomLeftLink.CurrentGummy == null)
		{
			if(IsVerticlyBlocked(node.BottomLeftLink))
				return node.BottomLeftLink;
		}
		if(node.BottomRightLink != null && !node.BottomRightLink.Blocking && node.BottomRightLink.CurrentGummy == null)
		{
			if(IsVerticlyBlocked(node.BottomRightLink))
				return node.BottomRightLink;
		}
		return null;
	}
	
	public void OnGummyFallAnimationComplete(BaseGummyCharecter g)
	{
		// Clearing the handler first keeps a repeated completion from decrementing the count
		// twice.
		g.OnFallAnimationCompleteEvent = null;
		FallAnimationCount--;
	}
}
