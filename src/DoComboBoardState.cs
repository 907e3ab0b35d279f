/*
 * Turns the owner's found combinations into removals and new power gummies, then waits for the add
 * animations before moving on to DO_REMOVES. DoCombos scores the combos and queues every matched
 * gummy for immediate removal. It handles crosses first, then vertical runs, then horizontal runs,
 * and creates a special at a chosen node for each match that qualifies. addAnimationCount rises
 * with each special created and falls in OnAddAnimationComplete, and Execute changes state only at
 * zero.
 */
using UnityEngine;

public class DoComboBoardState : FSMState<BoardManager_SM> {
	
	int addAnimationCount=0;

    public override void Enter(System.Enum previousState)
    {
		addAnimationCount = 0;
		DoCombos();
	}
	
    public override void Execute()
    {
		if(addAnimationCount==0)
		{
			Owner.ChangeState(BoardManager_SM.StateIDs.DO_REMOVES);
		}
    }

    public override void Exit(System.Enum nextState)
    {
	
	}
	
	
	public void DoCombos() 
	{
		BaseComboChecker.ComboList combos = Owner.Combinations;

		if(ScoreManager.Instance!=null)
		{
			// All horizontal runs together count as one combo and all vertical runs as one, and
			// each cross adds one. Example: 2 horizontal runs, 0 vertical runs and 1 cross give 2.
			int count = combos.HorizontalMatches.Count > 0 ? 1 : 0;
			count += combos.VerticalMatches.Count > 0 ? 1 : 0;
			count += combos.CrossMatches.Count;
			ScoreManager.Instance.CountCombos(count);
		}

		foreach (BaseComboChecker.ComboList.CrossCombo item in combos.CrossMatches) 
		{
			foreach (BaseGummyCharecter g in item.HorizontalMatch) 
			{
				Owner.AddGummyToRemoveList(g,0);
			}
			foreach (BaseGummyCharecter g in item.VerticalMatch) 
			{
				Owner.AddGummyToRemoveList(g,0);
			}
			
			BaseGummyCharecter specialPoint = null;
			
			// Finds the gummy that lies in both arms of the cross, which is where the special
			// goes. If no shared gummy is found, nothing is created.
			foreach (BaseGummyCharecter X in item.HorizontalMatch)
			{
				foreach (BaseGummyCharecter Y in item.VerticalMatch)
				{
					if(X == Y)
					{
						specialPoint = X;
						break;
					}
				}
				if(specialPoint != null)
					break;
			}
			
			BoardNode specialNode = Owner.GetNode(specialPoint);
			
			if(specialPoint != null && specialNode != null)
			{

				//Create SUPER CLEAR GUMMY
				if(item.HorizontalMatch.Count > 3 || item.VerticalMatch.Count > 3)
				{
					AddSpecial(BaseGummyCharecter.GummyTypeEnum.ALLMIGHTY, BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR, specialNode);
				}
				else
				{
					AddSpecial(specialPoint.GummyType, BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR, specialNode);
				}
			}

			
		}
		
		foreach (System.Collections.Generic.List<BaseGummyCharecter> listItem in combos.VerticalMatches) 
		{
			// A column of 5 makes a SUPER_CLEAR and a column of 4 makes a HORIZONTAL_CLEAR. Runs
			// of other lengths are only removed.
			if(listItem.Count == 5)
			{
				AddSpecial(BaseGummyCharecter.GummyTypeEnum.ALLMIGHTY,BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR, GetSpecialPosition(listItem));
			}
			
			if(listItem.Count == 4)
			{
				AddSpecial(listItem[0].GummyType,BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR, GetSpecialPosition(listItem));
			}
			
			foreach (BaseGummyCharecter g in listItem) 
			{
				Owner.AddGummyToRemoveList(g,0);
			}
			
		}
		
		foreach (System.Collections.Generic.List<BaseGummyCharecter> listItem in combos.HorizontalMatches) 
		{
			if(listItem.Count == 5)
			{
				AddSpecial(BaseGummyCharecter.GummyTypeEnum.ALLMIGHTY,BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR, GetSpecialPosition(listItem));
			}
			
			if(listItem.Count == 4)
			{
				// Rows of 4 make the crosswise clear, VERTICAL_CLEAR.
				AddSpecial(listItem[0].GummyType,BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR, GetSpecialPosition(listItem));
			}
			
			foreach (BaseGummyCharecter g in listItem) 
			{
				Owner.AddGummyToRemoveList(g,0);
			}
		}
	}
	
	/// <summary>
	/// Prefers the node of the gummy the player last moved. Otherwise it picks a random member,
	/// since Range with int arguments excludes its maximum. The list must not be empty.
	/// </summary>
	public BoardNode GetSpecialPosition(System.Collections.Generic.List<BaseGummyCharecter> list)
	{
		if(Owner.LastMovedEndNode != null && Owner.LastMovedEndNode.CurrentGummy != null)
		{
			foreach(BaseGummyCharecter G in list)
			{
				if(G == Owner.LastMovedEndNode.CurrentGummy)
					return Owner.GetNode(G);
			}
		}
		return Owner.GetNode(list[UnityEngine.Random.Range(0,list.Count)]); 
	}
	
	public void AddSpecial(BaseGummyCharecter.GummyTypeEnum type, BaseGummyCharecter.GummySpecialEnum special, BoardNode node)
	{
		if(node == null)
		{
			Debug.LogWarning("AddSpecial node == null WTF is this ? "+type.ToString()+" of special "+special.ToString());
			return;
		}
		BaseGummyCharecter newGummy = Owner.RequestGummy(type, special);
		if(newGummy!=null)
		{
			// The new gummy takes over the node at once, in front of the matched one already
			// queued for removal. The node is hit and a coin is rewarded there.
			newGummy.transform.position = Owner.ToFrontVector3(node.transform.position);
			newGummy.OnAddAnimationCompleteEvent = new BaseGummyCharecter.EventHandler(OnAddAnimationComplete);
			addAnimationCount++;
			node.CurrentGummy = newGummy;
			newGummy.Add();
			node.Hit();
			if(ScoreManager.Instance!=null)
				ScoreManager.Instance.RewardCoin(newGummy.transform.position);
			// The achievement is tracked only outside critical mass, so gummies made by the bonus
			// don't count.
			if(!Owner.DoingCriticalMass)
				AchievementManager.instance.Track(AchievementManager.EventNameEnum.POWER_GUMMY_CREATED,1f);
		}
	}
	
	
	private void OnAddAnimationComplete(BaseGummyCharecter g)
	{
		// Clearing the handler first means a repeated completion event from this gummy cannot
		// decrement the count again.
		g.OnAddAnimationCompleteEvent = null;
		addAnimationCount--;
	}
	
	
}
