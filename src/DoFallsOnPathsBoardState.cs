/*
 * Falls along PathToLink chains that begin at Owner.StartPathNodes instead of grid links. A pass
 * shifts gummies along each path, starting from the node farthest along it. Then, for every empty
 * node on each path, it spawns a gummy that enters from the path start. FallAnimationCount tracks
 * the running falls. Once it is zero and a pass shifts nothing, NextState goes to DO_ITEM_REMOVE
 * if any item is on the board, otherwise to CHECK_FOR_COMBO.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoFallsOnPathsBoardState : FSMState<BoardManager_SM> {
	
	public int FallAnimationCount;
	
	bool ItemAdded;

    public override void Enter(System.Enum previousState)
    {
		DoFalls();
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
		
		foreach(BoardNode B in Owner.StartPathNodes)
		{
			List<BoardNode> nodes = GetFullPath(B);
			// Reversing makes the farthest node shift first, which frees space for the nodes
			// behind it in the same pass.
			nodes.Reverse();
			foreach(BoardNode N in nodes)
			{
				if(ShiftGummyDown(N))
					moveHappened = true;
			}
		}
		
		foreach(BoardNode B in Owner.StartPathNodes)
		{
			ItemAdded = false;
			AddMissingGummies(B);
		}

		return moveHappened;
	}
	
	public void AddMissingGummies(BoardNode Node)
	{
		List<BoardNode> nodes = new List<BoardNode>();
		BoardNode next = Node;
		// Spawn points are spaced by the gap between the start node and its next node. They lie in
		// a line from the start toward EnterPosition.
		float distance = Node.PathToLink == null ? 0 : Vector3.Distance(Node.transform.position,Node.PathToLink.transform.position);
		
		Vector3 direction = (Node.EnterPosition.position - Node.transform.position).normalized;
		for(;next != null; next = next.PathToLink)
		{
			if(next.CurrentGummy==null) nodes.Add(next);
		}
		// After reversing, nodes[0] is the farthest empty node. Gummy i starts (i+1) gaps outside
		// the start. Example: with two empty nodes, the first gummy starts 1 gap out and travels
		// to the farther node. The second starts 2 gaps out and stops one node short, so the two
		// queue up.
		nodes.Reverse();
		for(int i = 0;i<nodes.Count;i++)
		{
			//Check for item spawn
			BaseGummyCharecter Gummy;
			// The item check uses the path's start node for every spawn, and ItemAdded limits each
			// path to one item per pass.
			if(Owner.ShouldSpawnItem(Node) && !ItemAdded){
				ItemAdded = true;
				Gummy = Owner.RequestItem(Node);
			}
			else
				Gummy = Owner.RequestRandomGummyType();


			if(Gummy == null)
			{
				Debug.LogError("Board manager could not create a new gummy to drop in!");
				// A failed request leaves that node empty and continues with the next one.
				continue;
			}
			nodes[i].CurrentGummy = Gummy;
			Gummy.OnFallAnimationCompleteEvent = new BaseGummyCharecter.EventHandler(OnGummyFallAnimationComplete);
			FallAnimationCount++;
			List<Vector3> v3List = new List<Vector3>();
			Vector3 moveOffset = direction * distance;
			v3List.Add(Node.transform.localPosition + (moveOffset*(i+1f)));
			// The waypoints are the spawn point, then each path node from the start up to this
			// gummy's target.
			for(next = Node;next != null; next = next.PathToLink)
			{
				v3List.Add(next.transform.localPosition);
				if(next == nodes[i]) break;
			}
			if(next == null && v3List.Count<=2)
			{
				Debug.Log("RUH ROH");
				Debug.Break();
			}
			Gummy.Fall(v3List,true);
		}
	}
	
	public bool ShiftGummyDown(BoardNode Node)
	{
		// Moves a gummy along its path to the farthest consecutive empty node, using local
		// positions. It does nothing if the next node is occupied or the path ends.
		if(Node.CurrentGummy==null) return false;
		BoardNode next = Node.PathToLink;
		
		if(next == null) return false;
		if(next.CurrentGummy!=null) return false;
		
		List<Vector3> v3List = new List<Vector3>();
		v3List.Add(Node.transform.localPosition);
		v3List.Add(next.transform.localPosition);

		while(next.PathToLink != null && next.PathToLink.CurrentGummy == null)
		{
			next = next.PathToLink;
			v3List.Add(next.transform.localPosition);
		}

		BaseGummyCharecter tempG = Node.CurrentGummy;

		tempG.OnFallAnimationCompleteEvent = new BaseGummyCharecter.EventHandler(OnGummyFallAnimationComplete);
		FallAnimationCount++;
		tempG.Fall(v3List,true);
		Owner.BoardNodes[Node.NodeIndex].CurrentGummy = null;
		Owner.BoardNodes[next.NodeIndex].CurrentGummy = tempG;
		
		return true;
	}
	
	public List<BoardNode> GetFullPath(BoardNode Node)
	{
		// Rebuilds the path from each start node and returns the first one that contains Node. It
		// returns an empty list if no path does.
		List<BoardNode> nodes = new List<BoardNode>();
		foreach(BoardNode B in Owner.StartPathNodes)
		{
			nodes.Clear();
			nodes.Add(B);
			for(BoardNode T = B.PathToLink; T!= null; T = T.PathToLink)
			{
				nodes.Add(T);
			}
			if(nodes.Contains(Node))
				return nodes;
		}
		return new List<BoardNode>();
	}

	public void OnGummyFallAnimationComplete(BaseGummyCharecter g)
	{
		g.OnFallAnimationCompleteEvent = null;
		FallAnimationCount--;
	}
	
	
}
