/*
 * Moves gummies down into empty cells and drops new ones in from the top, working in passes. Each
 * pass first shifts existing gummies, from the highest board index to the lowest, then refills
 * down from each top-row node. Every fall it starts adds one to FallAnimationCount, and the
 * completion callback takes one off. Execute starts a new pass only at zero and leaves after a
 * pass that shifts nothing. It goes to DO_ITEM_REMOVE if any item is on the board, otherwise to
 * CHECK_FOR_COMBO. Enter counts a wave when its first pass shifted something.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoFallsBoardState : FSMState<BoardManager_SM> {
	
	public int FallAnimationCount;
	List<BoardNode> DiagonalMoves = new List<BoardNode>();
	/// <summary>
	/// When set, Enter skips falling and goes straight to choosing the next state.
	/// </summary>
	public bool TestSkip = false;
	
	/// <summary>
	/// Allows at most one item spawn per top-row column in each pass, because it is reset before
	/// each column is refilled.
	/// </summary>
	public bool ItemAdded;

    public override void Enter(System.Enum previousState)
    {
		if(TestSkip)
		{
			NextState();
			return;
		}
		FallAnimationCount = 0;
		if(DoFalls())
		{
			if(ScoreManager.Instance!=null)
				ScoreManager.Instance.CountWave();
		}

	}
	
    public override void Execute()
    {
		if(FallAnimationCount==0)
		{
			if(!DoFalls())
				NextState();
		}
    }
	
	private void NextState()
	{
		foreach(BoardNode B in Owner.BoardNodes)
		{
			if(B.CurrentGummy!=null)
			{
				if(B.CurrentGummy.IsItem())
				{
					Owner.ChangeState(BoardManager_SM.StateIDs.DO_ITEM_REMOVE);
					return;
				}
			}
		}
		Owner.ChangeState(BoardManager_SM.StateIDs.CHECK_FOR_COMBO);
	}

    public override void Exit(System.Enum nextState)
    {
	
	}
	
	public bool DoFalls()
	{
		bool moveHappened = false;
		// CurrentGummy is updated as each shift is made, so later nodes in the loop see the
		// updated board.
		for(int i = Owner.BoardNodes.Length-1;i>=0;i--)
		{
			if(ShiftGummyDown(Owner.BoardNodes[i]))
				moveHappened = true;
		}
		
		foreach(BoardNode B in Owner.TopRowNodes)
		{
			ItemAdded = false;
			AddMissingGummies(B);
		}
		DiagonalMoves.Clear();
		// Only shifts make this true; a pass that only refills returns false.
		return moveHappened;
	}

	public bool AddMissingGummies(BoardNode startNode)
	{
		if(startNode == null) return false;
		if(startNode.Blocking) return false;
		if(startNode.CurrentGummy == null)
		{
			// Recursing first fills the lowest empty cell of the column before the cells above it.
			// The recursion stops at a blocking cell or one that already holds a gummy.
			AddMissingGummies(startNode.BottomLink);
			
			//Check for item spawn
			BaseGummyCharecter Gummy;
			if(Owner.ShouldSpawnItem(startNode) && !ItemAdded){
				ItemAdded = true;
				Gummy = Owner.RequestItem(startNode);
			}
			else
				Gummy = Owner.RequestRandomGummyType();

			
			if(Gummy == null)
			{
				Debug.LogError("Board manager could not create a new gummy to drop in!");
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
	
	/// <summary>
	/// Walks up through TopLink and returns true if any blocking cell lies above. Diagonal moves
	/// use this so they only fill cells that cannot be fed from straight above.
	/// </summary>
	public bool IsVerticlyBlocked(BoardNode Node)
	{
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

		// Follows GetNextEmptyNode step by step, collecting waypoints, and moves the gummy to the
		// last empty cell in a single Fall.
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
			// The board is updated before the animation ends, so later shifts in this pass treat
			// the target as occupied.
			Owner.BoardNodes[startNode.NodeIndex].CurrentGummy = null;
			Owner.BoardNodes[nextNode.NodeIndex].CurrentGummy = tempG;
			
			return true;
			
		}
		return false;
	}
	
	public BoardNode GetNextEmptyNode(BoardNode node)
	{
		// Straight down comes first, then down-left, then down-right, and a diagonal is taken only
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
		g.OnFallAnimationCompleteEvent = null;
		FallAnimationCount--;
	}
}
