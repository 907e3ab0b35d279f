/*
 * Finds the match lines on a board and sorts them into a ComboList. The base class's scans gather
 * runs of five, four and three in each direction. A shorter run that shares a gummy with a longer
 * run in the same direction is dropped. Lines that cross a line of the other direction are then
 * moved into cross combos. The lists are changed in place, so each step only sees the lines that
 * earlier steps left behind.
 */
using System;
using System.Collections.Generic;

public class ComboCheckerRegular : BaseComboChecker
{
	public ComboCheckerRegular()
	{
	}

	public override ComboList GetCombos(BoardNode[] boardNodes)
	{
		ComboList comboList = new ComboList();
		List<List<BaseGummyCharecter>> horizontalFives = this.HorizontalComboCheckN(boardNodes, 5);
		List<List<BaseGummyCharecter>> verticalFives = this.VerticalComboCheckN(boardNodes, 5);
		List<List<BaseGummyCharecter>> horizontalFours = this.HorizontalComboCheckN(boardNodes, 4);
		List<List<BaseGummyCharecter>> verticalFours = this.VerticalComboCheckN(boardNodes, 4);
		List<List<BaseGummyCharecter>> horizontalThrees = this.HorizontalComboCheckN(boardNodes, 3);
		List<List<BaseGummyCharecter>> verticalThrees = this.VerticalComboCheckN(boardNodes, 3);
		// Pruning comes before crossing, so a gummy already in a longer run in the same direction
		// is not reported again in a shorter one.
		horizontalThrees = this.PruneGummyList(horizontalThrees, horizontalFours);
		horizontalThrees = this.PruneGummyList(horizontalThrees, horizontalFives);
		verticalThrees = this.PruneGummyList(verticalThrees, verticalFours);
		verticalThrees = this.PruneGummyList(verticalThrees, verticalFives);
		horizontalFours = this.PruneGummyList(horizontalFours, horizontalFives);
		verticalFours = this.PruneGummyList(verticalFours, verticalFives);
		// The call order sets priority: each pairing removes both lines, so a vertical three
		// claimed by a horizontal five is no longer there for a horizontal four.
		comboList.CrossMatches.AddRange(this.GetCrossCombo(ref horizontalFives, ref verticalThrees));
		comboList.CrossMatches.AddRange(this.GetCrossCombo(ref verticalFives, ref horizontalThrees));
		comboList.CrossMatches.AddRange(this.GetCrossCombo(ref horizontalFours, ref verticalThrees));
		comboList.CrossMatches.AddRange(this.GetCrossCombo(ref verticalFours, ref horizontalThrees));
		comboList.CrossMatches.AddRange(this.GetCrossCombo(ref horizontalThrees, ref verticalThrees));
		// Only the lines left unpaired by the crossing steps remain in these lists.
		comboList.HorizontalMatches.AddRange(horizontalThrees);
		comboList.HorizontalMatches.AddRange(horizontalFours);
		comboList.HorizontalMatches.AddRange(horizontalFives);
		comboList.VerticalMatches.AddRange(verticalThrees);
		comboList.VerticalMatches.AddRange(verticalFours);
		comboList.VerticalMatches.AddRange(verticalFives);
		return comboList;
	}

	public List<ComboList.CrossCombo> GetCrossCombo(ref List<List<BaseGummyCharecter>> HList, ref List<List<BaseGummyCharecter>> VList)
	{
		List<ComboList.CrossCombo> crossCombos = new List<ComboList.CrossCombo>();
		// Both loops run backwards, so RemoveAt never shifts an index that has not been visited
		// yet. After HList[i] is removed, the break leaves the inner loop, so each horizontal line
		// joins at most one vertical line.
		for (int i = HList.Count - 1; i >= 0; i--)
		{
			for (int j = VList.Count - 1; j >= 0; j--)
			{
				if (this.CheckForCrossingComboMatch(HList[i], VList[j]))
				{
					ComboList.CrossCombo crossCombo = new ComboList.CrossCombo()
					{
						VerticalMatch = VList[j],
						HorizontalMatch = HList[i]
					};
					VList.RemoveAt(j);
					HList.RemoveAt(i);
					crossCombos.Add(crossCombo);
					break;
				}
			}
		}
		return crossCombos;
	}

	public bool CheckForCrossingComboMatch(List<BaseGummyCharecter> HMatch, List<BaseGummyCharecter> VMatch)
	{
		// Lines cross when List.Contains finds an equal gummy in both, and an empty line never
		// crosses.
		for (int i = 0; i < HMatch.Count; i++)
		{
			if (VMatch.Contains(HMatch[i]))
			{
				return true;
			}
		}
		return false;
	}

	public List<List<BaseGummyCharecter>> PruneGummyList(List<List<BaseGummyCharecter>> LowerList, List<List<BaseGummyCharecter>> HigherList)
	{
		// The loop runs backwards, so removing index i keeps the lower indices valid. Any line
		// sharing even one gummy with a higher line is dropped, and the same list is returned.
		for (int i = LowerList.Count - 1; i >= 0; i--)
		{
			bool removed = false;
			// The removed flag carries the removal out of the inner loop so the removed line is not tested
			// again.
			foreach (BaseGummyCharecter gummy in LowerList[i])
			{
				foreach (List<BaseGummyCharecter> higherMatch in HigherList)
				{
					if (!higherMatch.Contains(gummy))
					{
						continue;
					}
					LowerList.RemoveAt(i);
					removed = true;
					break;
				}
				if (!removed)
				{
					continue;
				}
				break;
			}
		}
		return LowerList;
	}

	public override bool MatchGummies(BoardNode nodeA, BoardNode nodeB)
	{
		if (nodeA == null || nodeB == null)
		{
			return false;
		}
		if (nodeA.CurrentGummy == null || nodeB.CurrentGummy == null)
		{
			return false;
		}
		// Only nodeA's gummy is tested for being an item.
		if (nodeA.CurrentGummy.IsItem())
		{
			return false;
		}
		if (nodeA.CurrentGummy.GummyType == nodeB.CurrentGummy.GummyType)
		{
			return true;
		}
		return false;
	}
}
