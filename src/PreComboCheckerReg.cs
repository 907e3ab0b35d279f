/*
 * Finds and creates pre-combos, where a start node and two nodes reached through one of sixteen
 * fixed direction patterns hold gummies of the same type. Each pattern holds three direction
 * functions. The first steps from the start to n1, the second steps from n1 to n2, and the third
 * steps from the start to n3, which must exist but is not type-checked. GetPreCombo scans every
 * node from a random start against all patterns. CreateRandomPreCombo scans with one random
 * pattern for a node where a single replacement would complete it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreComboCheckerReg : BasePreComboChecker 
{
	/// <summary>
	/// Steps from a node to one neighbour. Every implementation returns null for a null input or a
	/// missing link, so chained steps pass null along instead of throwing.
	/// </summary>
	private delegate BoardNode CheckDelegate(BoardNode n);
	
	private struct CheckPatternStruct
	{	
		public CheckDelegate[] CheckDirections;
		
		public CheckPatternStruct(CheckDelegate[] directions)
		{
			CheckDirections = directions;
		}
	}
	
	/// <summary>
	/// Example: {DR, R, D} takes n1 as the start's bottom-right neighbour, n2 as the node right of
	/// n1, and n3 as the node below the start. {R, RR, RR} takes n1 one right, n2 two further right
	/// (three from the start), and n3 two right of the start.
	/// </summary>
	CheckPatternStruct[] Patterns = new CheckPatternStruct[]
	{
		new CheckPatternStruct(new CheckDelegate[]{DR, R, D}),
		new CheckPatternStruct(new CheckDelegate[]{UR, R, U}),
		new CheckPatternStruct(new CheckDelegate[]{R, UR, RR}),
		new CheckPatternStruct(new CheckDelegate[]{R, DR, RR}),
		new CheckPatternStruct(new CheckDelegate[]{UR, DR, R}),
		new CheckPatternStruct(new CheckDelegate[]{DR, UR, R}),
		new CheckPatternStruct(new CheckDelegate[]{DL, D, L}),
		new CheckPatternStruct(new CheckDelegate[]{DR, D, R}),
		new CheckPatternStruct(new CheckDelegate[]{D, DR, DD}),
		new CheckPatternStruct(new CheckDelegate[]{D, DL, DD}),
		new CheckPatternStruct(new CheckDelegate[]{DR, DL, D}),
		new CheckPatternStruct(new CheckDelegate[]{DL, DR, D}),
		new CheckPatternStruct(new CheckDelegate[]{R, RR, RR}),
		new CheckPatternStruct(new CheckDelegate[]{RR, R, R}),
		new CheckPatternStruct(new CheckDelegate[]{D, DD, DD}),
		new CheckPatternStruct(new CheckDelegate[]{DD, D, D})
	};
	
	private static BoardNode R(BoardNode n)
	{
		if(n == null)
		{
			 return null;
		}
		
		return n.RightLink;
	}
	
	/// <summary>
	/// Two steps right; returns null when the first step has no right link.
	/// </summary>
	private static BoardNode RR(BoardNode n)
	{
		if(n == null)
		{
			 return null;
		}
		
		if(n.RightLink == null)
		{
			return null;
		}
		
		return n.RightLink.RightLink;
	}
	
	private static BoardNode L(BoardNode n)
	{
		if(n == null)
		{
			 return null;
		}
		
		return n.LeftLink;
	}
	
	private static BoardNode U(BoardNode n)
	{
		if(n == null)
		{
			 return null;
		}
		
		return n.TopLink;
	}
	
	private static BoardNode D(BoardNode n)
	{
		if(n == null)
		{
			 return null;
		}
		
		return n.BottomLink;
	}
	
	private static BoardNode DD(BoardNode n)
	{
		if(n == null)
		{
			 return null;
		}
		
		if(n.BottomLink == null)
		{
			return null;
		}
		
		return n.BottomLink.BottomLink;
	}
	
	private static BoardNode DR(BoardNode n)
	{
		if(n == null)
		{
			 return null;
		}
		
		return n.BottomRightLink;
	}
	
	private static BoardNode UR(BoardNode n)
	{
		if(n == null)
		{
			 return null;
		}
		
		return n.TopRightLink;
	}
	
	private static BoardNode DL(BoardNode n)
	{
		if(n == null)
		{
			 return null;
		}
		
		return n.BottomLeftLink;
	}
	

	/// <summary>
	/// Tries each node once as the start, beginning at a random index and wrapping to 0. It returns
	/// the gummies of start, n1 and n2 for the first hit. An empty list means no node matched,
	/// which is also the result for an empty array.
	/// </summary>
	public override List<BaseGummyCharecter> GetPreCombo(BoardNode[] boardNodes)
	{
		List<BaseGummyCharecter> preComboList = new List<BaseGummyCharecter>();
		
		int index = Random.Range(0, boardNodes.Length);
		
		for(int i = 0; i < boardNodes.Length; i++)
		{
			BoardNode startNode = boardNodes[index];
			preComboList = RunPatternCheck(boardNodes, startNode);
			
			
			if(preComboList.Count > 0)
			{
				return preComboList;
			}
			
			index++;
			if(index >= boardNodes.Length)
			{
				index = 0;
			}
		}

		return preComboList;
	}
	
	private List<BaseGummyCharecter> RunPatternCheck(BoardNode[] boardNodes, BoardNode startNode)
	{
		List<BaseGummyCharecter> preComboList = new List<BaseGummyCharecter>();
		
		foreach(CheckPatternStruct pattern in Patterns)
		{
			BoardNode n1 = pattern.CheckDirections[0](startNode);
			BoardNode n2 = pattern.CheckDirections[1](n1);
			// n3 is resolved from the start node, not from n2, and only needs to exist, be
			// non-blocking and hold a gummy.
			BoardNode n3 =  pattern.CheckDirections[2](startNode);
			
			if(	startNode != null && n1 != null && n2 != null && n3 != null &&
				!startNode.Blocking && !n1.Blocking && !n2.Blocking &&  !n3.Blocking &&
				startNode.CurrentGummy != null &&  n1.CurrentGummy != null &&  n2.CurrentGummy != null &&  n3.CurrentGummy != null &&
				MatchGummies(startNode, n1) && MatchGummies(startNode, n2))
			{	

				// Only the first matching pattern for this start node is reported.
				preComboList.Add(startNode.CurrentGummy);
				preComboList.Add(n1.CurrentGummy);
				preComboList.Add(n2.CurrentGummy);
				return preComboList;
			}
		}
		
		return preComboList;
		
	}
	
	/// <summary>
	/// Uses one random pattern for the whole scan and only its first two directions. Among start,
	/// n1 and n2, the pair that matches decides which third node gets replaced: start=n1 replaces
	/// n2, start=n2 replaces n1, and n1=n2 replaces start. The replacement takes the matching
	/// pair's type.
	/// </summary>
	public override KeyValuePair<BoardNode,BaseGummyCharecter.GummyTypeEnum> CreateRandomPreCombo(BoardNode[] boardNodes)
	{
		int index = Random.Range(0, boardNodes.Length);
		int patternIndex = Random.Range(0,Patterns.Length);
		
		for(int i = 0; i < boardNodes.Length; i++)
		{
			BoardNode startNode = boardNodes[index];
			BoardNode n1 = Patterns[patternIndex].CheckDirections[0](startNode);
			BoardNode n2 = Patterns[patternIndex].CheckDirections[1](n1);
			
			if(	startNode != null && n1 != null && n2 != null &&
				!startNode.Blocking && !n1.Blocking && !n2.Blocking &&
				startNode.CurrentGummy != null &&  n1.CurrentGummy != null &&  n2.CurrentGummy != null)
			{
				if(MatchGummies(startNode, n1))
				{
					return new KeyValuePair<BoardNode, BaseGummyCharecter.GummyTypeEnum>(n2, startNode.CurrentGummy.GummyType);
				}
				else if(MatchGummies(startNode, n2))
				{
					return new KeyValuePair<BoardNode, BaseGummyCharecter.GummyTypeEnum>(n1, startNode.CurrentGummy.GummyType);
				}
				else if(MatchGummies(n1, n2))
				{
					return new KeyValuePair<BoardNode, BaseGummyCharecter.GummyTypeEnum>(startNode, n1.CurrentGummy.GummyType);
				}
			}
			
			index++;
			if(index >= boardNodes.Length)
			{
				index = 0;
			}
		}

		// No node fitted, so the default pair with a null key is returned.
		return new KeyValuePair<BoardNode, BaseGummyCharecter.GummyTypeEnum>();
	}
	
	/// <summary>
	/// Argument order matters: only nodeA's gummy is tested with IsItem, so an item there never
	/// matches.
	/// </summary>
	public bool MatchGummies(BoardNode nodeA, BoardNode nodeB)
	{
		
		if(nodeA ==  null || nodeB ==  null)
		{
			return false;
		}
		
		if(nodeA.CurrentGummy == null || nodeB.CurrentGummy == null)
		{
			return false;
		}
		
		if(nodeA.CurrentGummy.IsItem())
		{
			return false;
		}
		
		if(nodeA.CurrentGummy.GummyType == nodeB.CurrentGummy.GummyType)
		{
			return true;	
		}
		
		return false;
	}
}
