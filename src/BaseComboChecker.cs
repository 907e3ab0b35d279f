/*
 * Base for board components that find combos. Subclasses supply the match rule and the overall
 * search, and can build it from the shared scans here. The scans try every node as the start of a
 * straight run of a fixed length, following right or bottom links.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseComboChecker : MonoBehaviour
{
	public class ComboList
	{
		public class CrossCombo
		{
			public List<BaseGummyCharecter> HorizontalMatch = new List<BaseGummyCharecter> ();
			public List<BaseGummyCharecter> VerticalMatch = new List<BaseGummyCharecter> ();
		}

		public List<List<BaseGummyCharecter>> HorizontalMatches = new List<List<BaseGummyCharecter>> ();
		public List<List<BaseGummyCharecter>> VerticalMatches = new List<List<BaseGummyCharecter>> ();
		public List<CrossCombo> CrossMatches = new List<CrossCombo> ();
		public List<BaseGummyCharecter> LooseMatches = new List<BaseGummyCharecter> ();
		/// <summary>
		/// LooseMatches is not part of this total.
		/// </summary>
		public int Count { get { return HorizontalMatches.Count + VerticalMatches.Count + CrossMatches.Count; } }
	}

	public abstract ComboList GetCombos(BoardNode[] boardNodes);

	public abstract bool MatchGummies(BoardNode nodeA, BoardNode nodeB);

	/// <summary>
	/// Returns one list per starting node whose next count gummies to the right all match that
	/// node. Runs overlap, so a row of four matches with count 3 yields two lists, starting at the
	/// first and second node.
	/// </summary>
	public List<List<BaseGummyCharecter>> HorizontalComboCheckN(BoardNode[] boardNodes, int count)
	{
		List<List<BaseGummyCharecter>> horizontalMatches = new List<List<BaseGummyCharecter>>();
		for (int i = 0; i < boardNodes.Length; i++)
		{
			List<BaseGummyCharecter> horizontalMatch = new List<BaseGummyCharecter>();
			BoardNode tmpNode = boardNodes[i];
			BoardNode firstNode = tmpNode;
			for (int k = 0; k < count; k++)
			{
				// The first step compares the start node with itself, and each later node is
				// compared with the start node instead of its neighbour.
				if (MatchGummies(firstNode, tmpNode))
				{
					horizontalMatch.Add(tmpNode.CurrentGummy);
					// MatchGummies receives whatever RightLink returns, so how a run ends at the
					// board edge depends on that override.
					tmpNode = tmpNode.RightLink;
				}
				else
				{
					break;
				}
			}
			// A run cut short by a mismatch is dropped, and a longer run is split into overlapping
			// windows of exactly count.
			if (horizontalMatch.Count == count)
			{
				horizontalMatches.Add(horizontalMatch);
			}
		}
		return horizontalMatches;
	}
    
    
    /// <summary>
    /// Same scan as HorizontalComboCheckN but walks BottomLink, so overlapping vertical windows
    /// appear in the same way.
    /// </summary>
    public List<List<BaseGummyCharecter>> VerticalComboCheckN(BoardNode[] boardNodes, int count)
	{
		List<List<BaseGummyCharecter>> verticalMatches = new List<List<BaseGummyCharecter>>();
		for (int i = 0; i < boardNodes.Length; i++)
		{
			List<BaseGummyCharecter> verticalMatch = new List<BaseGummyCharecter>();
			BoardNode tmpNode = boardNodes[i];
			BoardNode firstNode = tmpNode;
			for (int k = 0; k < count; k++)
			{
				if (MatchGummies(firstNode, tmpNode))
				{
					verticalMatch.Add(tmpNode.CurrentGummy);
					tmpNode = tmpNode.BottomLink;
				}
				else
				{
					break;
				}
			}
			if (verticalMatch.Count == count)
			{
				verticalMatches.Add(verticalMatch);
			}
		}
		return verticalMatches;
	}
}
