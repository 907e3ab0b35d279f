/*
 * Fills the board much like the path-based fill, except that nodes listed in itemStartPositions
 * get an item of their entry's prefab type instead of a random gummy. Ready combos are then broken
 * up by replacing single gummies rather than by shuffling, with no pre-combo check and no
 * iteration cap. Gummies then fall in along their PathToLink chain or are placed directly, and the
 * owner switches to IDLE once every counted fall has reported back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopulateOnPathsWithItemsState : FSMState<BoardManager_SM>
{
    [Serializable]
    public class NodeItemSpawn
    {
        public BoardNode boardNode;
        public BaseGummyCharecter itemPrefabs;
    }

	public BaseComboChecker ComboChecker;
	public BasePreComboChecker PreComboChecker;
	private int FallCount;
	public bool DoFallAnimation;

    public NodeItemSpawn[] itemStartPositions;

    /// <summary>
    /// Linear scan that returns the first matching entry's prefab, or null when the node has no
    /// entry.
    /// </summary>
    public BaseGummyCharecter hasItemSpawn(BoardNode node)
    {
        for (int i = 0; i < itemStartPositions.Length; ++i)
        {
            if (itemStartPositions[i].boardNode == node)
                return itemStartPositions[i].itemPrefabs;
        }
        return null;
    }

	public override void Enter(Enum previousState)
	{
		if(ComboChecker == null)
		{
			ComboChecker = GetComponent<BaseComboChecker>();
		}

       

		foreach(BoardNode Node in Owner.BoardNodes)
		{
			BaseGummyCharecter itemPrefab = hasItemSpawn(Node);
			if (itemPrefab == null)
            {
                if (Node.CurrentGummy == null && Node.Blocking == false)
                {
                    BaseGummyCharecter NewGummy = Owner.RequestRandomGummyType(BaseGummyCharecter.GummyTypeEnum.NONE, BaseGummyCharecter.GummySpecialEnum.NONE);
                    if (NewGummy == null)
                    {
                        Debug.LogError("Board manager could not create a new gummy!");
                    }
                    Node.CurrentGummy = NewGummy;
                }
            }
            else
            {
                // Item nodes are filled whatever they held and even when Blocking is set.
                BaseGummyCharecter NewGummy = Owner.RequestItem(itemPrefab.GummyType);
                Node.CurrentGummy = NewGummy;
            }
		}

		BaseComboChecker.ComboList Combos = ComboChecker.GetCombos(Owner.BoardNodes);

		// Each pass replaces one gummy in the first horizontal match, the first vertical match and
		// the horizontal part of the first cross match, then checks again; the loop ends only when
		// GetCombos reports no combo.
		while(Combos.Count > 0)
		{
            foreach (List<BaseGummyCharecter> Horiz in Combos.HorizontalMatches)
            {
                Owner.ReplaceOneGummy(Horiz);
                break;
            }

            foreach (List<BaseGummyCharecter> Vert in Combos.VerticalMatches)
            {
                Owner.ReplaceOneGummy(Vert);
                break;
            }

            foreach (BaseComboChecker.ComboList.CrossCombo Cross in Combos.CrossMatches)
            {
                Owner.ReplaceOneGummy(Cross.HorizontalMatch);
                break;
			}

			Combos = ComboChecker.GetCombos(Owner.BoardNodes);
		}

		if(DoFallAnimation == true)
		{
			foreach(BoardNode Node in Owner.BoardNodes)
			{
				if(Node.CurrentGummy != null)
				{
				
					List<BoardNode> OutPath  = GetFullPath(Node);

					// Nodes on no path, or on a one-node path, are set on their node at once and
					// not counted, so they never hold up the switch to IDLE.
					if(OutPath.Count < 2)
					{
						Node.CurrentGummy.transform.position = Node.transform.position;
						continue;
					}

					List<Vector3> FallPath = new List<Vector3>();
			
					// Example: on a 4-node path the node at index 1 gets NodesAway 3, so its fall
					// starts three first-node gaps out and then passes path nodes 0 and 1.
					float NodesAway = OutPath.Count - OutPath.IndexOf(Node);
					float Distance = Vector3.Distance(OutPath[0].transform.position, OutPath[1].transform.position);
				

					Debug.Log(Node.name + " start = " + Node.EnterPosition);
					// Points from the path's first node toward its EnterPosition, fixing the side
					// the gummies come in from.
					Vector3 Direction = (OutPath[0].EnterPosition.position - OutPath[0].transform.position).normalized;
					FallPath.Add(OutPath[0].transform.localPosition + Direction * Distance * NodesAway);
				
					Debug.Log(Node.name + " direction: " + Direction.ToString() + " distance: " + Distance + " invPoistion: " + NodesAway);

					// Route points stop at this node, so gummies lower on a path pass through more
					// nodes before settling.
					for(int i = 0; i < OutPath.Count; i++)
					{
						FallPath.Add(OutPath[i].transform.localPosition);
						if(OutPath[i] == Node)
							break;
					}

					// Hooking the callback before Fall lets this gummy's landing reach
					// OnGummyFallComplete.
					Node.CurrentGummy.OnFallAnimationCompleteEvent = OnGummyFallComplete;
					// Every counted gummy must call back once for the count to reach zero and
					// release IDLE.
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

	/// <summary>
	/// Rebuilds each start node's chain in turn and returns the first one that contains Node; a
	/// fresh empty list means none does.
	/// </summary>
	public List<BoardNode> GetFullPath(BoardNode Node)
	{
		List<BoardNode> OutPath  = new List<BoardNode>();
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
		// Unhooks the callback so that a later fall of the same gummy no longer reaches this
		// state.
		g.OnFallAnimationCompleteEvent = null;
		FallCount--;
		if(FallCount == 0)
		{
			Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
		}
	}
}
