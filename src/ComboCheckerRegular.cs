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
		List<List<BaseGummyCharecter>> list1 = this.HorizontalComboCheckN(boardNodes, 5);
		List<List<BaseGummyCharecter>> list2 = this.VerticalComboCheckN(boardNodes, 5);
		List<List<BaseGummyCharecter>> list3 = this.HorizontalComboCheckN(boardNodes, 4);
		List<List<BaseGummyCharecter>> list4 = this.VerticalComboCheckN(boardNodes, 4);
		List<List<BaseGummyCharecter>> list5 = this.HorizontalComboCheckN(boardNodes, 3);
		List<List<BaseGummyCharecter>> list6 = this.VerticalComboCheckN(boardNodes, 3);
		// Three-match lines sharing any piece with a four or five line are dropped, so a piece is
		// reported only in its longest line; fours are pruned against fives below.
		list5 = this.PruneGummyList(list5, list3);
		list5 = this.PruneGummyList(list5, list1);
		list6 = this.PruneGummyList(list6, list4);
		list6 = this.PruneGummyList(list6, list2);
		list3 = this.PruneGummyList(list3, list1);
		list4 = this.PruneGummyList(list4, list2);
		// Order matters: each pairing removes both lines, so fives and fours cross with threes
		// before the remaining threes cross each other, and a line joins at most one cross.
		comboList.CrossMatches.AddRange(this.GetCrossCombo(ref list1, ref list6));
		comboList.CrossMatches.AddRange(this.GetCrossCombo(ref list2, ref list5));
		comboList.CrossMatches.AddRange(this.GetCrossCombo(ref list3, ref list6));
		comboList.CrossMatches.AddRange(this.GetCrossCombo(ref list4, ref list5));
		comboList.CrossMatches.AddRange(this.GetCrossCombo(ref list5, ref list6));
		comboList.HorizontalMatches.AddRange(list5);
		comboList.HorizontalMatches.AddRange(list3);
		comboList.HorizontalMatches.AddRange(list1);
		comboList.VerticalMatches.AddRange(list6);
		comboList.VerticalMatches.AddRange(list4);
		comboList.VerticalMatches.AddRange(list2);
		return comboList;
	}

	public List<ComboList.CrossCombo> GetCrossCombo(ref List<List<BaseGummyCharecter>> HList, ref List<List<BaseGummyCharecter>> VList)
	{
		List<ComboList.CrossCombo> crossCombos = new List<ComboList.CrossCombo>();
		// Both loops run backwards so RemoveAt does not shift indices still to be visited; the
		// break stops at the first crossing vertical line.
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

	/// <summary>
	/// One shared piece is enough, e.g. a row and a column meeting at their corner.
	/// </summary>
	public bool CheckForCrossingComboMatch(List<BaseGummyCharecter> HMatch, List<BaseGummyCharecter> VMatch)
	{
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
		for (int i = LowerList.Count - 1; i >= 0; i--)
		{
			bool flag = false;
			// The flag carries the removal out of the inner loop so the removed line is not tested
			// again.
			foreach (BaseGummyCharecter baseGummyCharecter in LowerList[i])
			{
				foreach (List<BaseGummyCharecter> baseGummyCharecters in HigherList)
				{
					if (!baseGummyCharecters.Contains(baseGummyCharecter))
					{
						continue;
					}
					LowerList.RemoveAt(i);
					flag = true;
					break;
				}
				if (!flag)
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
		// Only nodeA is checked for an item, so an item pair fails here only when the item is
		// nodeA.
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
