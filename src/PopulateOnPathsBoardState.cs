/*
 * Fills every empty non-blocking node with a random gummy, then reshuffles until the board has at
 * least one pre-combo and no ready combo. Each gummy then either drops in along its fall path or
 * is placed directly on its node. Falling gummies report back through OnGummyFallComplete, which
 * counts them down and switches the owner to IDLE when the last one lands. GetFullPath finds the
 * PathToLink chain that holds a given node.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopulateOnPathsBoardState : FSMState<BoardManager_SM>
{
	public BaseComboChecker ComboChecker;
	public BasePreComboChecker PreComboChecker;
	private int FallCount;
	public bool DoFallAnimation;

	public override void Enter(Enum previousState)
	{
		if(ComboChecker == null)
		{
			ComboChecker = GetComponent<BaseComboChecker>();
		}

		if(PreComboChecker == null)
		{
			PreComboChecker = GetComponent<BasePreComboChecker>();
		}


		foreach(BoardNode Node in Owner.BoardNodes)
		{
			if(Node.CurrentGummy == null && Node.Blocking == false)
			{
				BaseGummyCharecter NewGummy = Owner.RequestRandomGummyType(BaseGummyCharecter.GummyTypeEnum.NONE, BaseGummyCharecter.GummySpecialEnum.NONE);
				// A null result is logged but still stored, so that node stays empty.
				if(NewGummy == null)
				{
					Debug.LogError("Board manager could not create a new gummy!");
				}
				Node.CurrentGummy = NewGummy;
			}
		}

		BaseComboChecker.ComboList Combos = ComboChecker.GetCombos(Owner.BoardNodes);
		List<BaseGummyCharecter> Precombos = PreComboChecker.GetPreCombo(Owner.BoardNodes);


		bool NeedsShuffle = false;
		int ShufflesPerformed = 0;
		// A shuffle is needed when no pre-combo exists or a combo is already on the board.
		if(Precombos.Count == 0 || Combos.Count != 0)
		{
			NeedsShuffle = true;
		}

		while(NeedsShuffle)
		{
			ShuffleCurrentGummies();

			Precombos = PreComboChecker.GetPreCombo(Owner.BoardNodes);
			Combos = ComboChecker.GetCombos(Owner.BoardNodes);
		
			ShufflesPerformed++;

			if(Precombos.Count > 0 && Combos.Count == 0)
			{
				NeedsShuffle = false;
			}

			// Caps the loop at 5000 shuffles, after which the board is kept as it is even if the
			// condition still fails.
			if(ShufflesPerformed >= 5000)
			{
				Debug.LogError("Shuffled board TOO MUCH, 5000 times.");
				break;
			}
		}
		Debug.Log("Shuffled board " + ShufflesPerformed + " times.");

		if(DoFallAnimation == true)
		{
			foreach(BoardNode Node in Owner.BoardNodes)
			{
				if(Node.CurrentGummy != null)
				{
				
					List<BoardNode> OutPath  = GetFullPath(Node);

					// Nodes on no path, or on a one-node path, get no fall animation and are not
					// counted in FallCount; they are set on their node at once.
					if(OutPath.Count < 2)
					{
						Node.CurrentGummy.transform.position = Node.transform.position;
						continue;
					}

					List<Vector3> FallPath = new List<Vector3>();
			
					// Counts from the node to the path's end inclusive: on a 5-node path, index 0
					// gives 5 and index 4 gives 1.
					float NodesAway = OutPath.Count - OutPath.IndexOf(Node);
					float Distance = Vector3.Distance(OutPath[0].transform.position, OutPath[1].transform.position);
				

					Debug.Log(Node.name + " start = " + Node.EnterPosition);
					// Unit vector from the path's first node toward its EnterPosition, which gives
					// the side that gummies enter from.
					Vector3 Direction = (OutPath[0].EnterPosition.position - OutPath[0].transform.position).normalized;
					// The first point lies NodesAway gaps beyond the first node, each gap being
					// the distance between the first two nodes, so gummies nearer the path's start
					// begin farther out.
					FallPath.Add(OutPath[0].transform.localPosition + Direction * Distance * NodesAway);
				
					Debug.Log(Node.name + " direction: " + Direction.ToString() + " distance: " + Distance + " invPoistion: " + NodesAway);

					// The rest of the route runs from the path's first node down to this node,
					// inclusive.
					for(int i = 0; i < OutPath.Count; i++)
					{
						FallPath.Add(OutPath[i].transform.localPosition);
						if(OutPath[i] == Node)
							break;
					}

					// The callback is hooked before Fall starts, and FallCount is raised once for
					// each hooked gummy.
					Node.CurrentGummy.OnFallAnimationCompleteEvent = OnGummyFallComplete;

					FallCount++;
					Node.CurrentGummy.Fall(FallPath, true);
				}
			}
			// With no gummy to fall in, no callback comes to switch to IDLE.
			if(FallCount == 0)
			{
				Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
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

	public List<BoardNode> GetFullPath(BoardNode Node)
	{
		List<BoardNode> OutPath  = new List<BoardNode>();
		// Each chain is followed until a null PathToLink, and the first chain that holds the node
		// wins.
		foreach(BoardNode StartNode in Owner.StartPathNodes)
		{
			OutPath.Clear();
			OutPath.Add(StartNode);

			for(BoardNode Test = StartNode.PathToLink; Test != null; Test = Test.PathToLink)
			{
				OutPath.Add(Test);
			}

			if(OutPath.Contains(Node))
				return OutPath;
		}

		return new List<BoardNode>();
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

	private void ShuffleCurrentGummies()
	{
		// A Fisher-Yates pass in which k ranges from 0 to n, because Unity's integer Random.Range
		// excludes its upper bound. Swaps happen only when both nodes hold a gummy, so gummies
		// move only among occupied nodes.
		int n = Owner.BoardNodes.Length;
		while(n > 1)
		{
			n--;
			int k = UnityEngine.Random.Range(0, n + 1);
			if(Owner.BoardNodes[n].CurrentGummy != null && Owner.BoardNodes[k].CurrentGummy != null)
			{
				BaseGummyCharecter Temp = Owner.BoardNodes[k].CurrentGummy;
				Owner.BoardNodes[k].CurrentGummy = Owner.BoardNodes[n].CurrentGummy;
				Owner.BoardNodes[n].CurrentGummy = Temp;
			}
		}
	}
}
