/*
 * Runs the end-of-level bonus, which spends the moves or whole seconds left in ScoreManager on
 * turning random plain gummies into power gummies and then queues every power gummy on the board
 * for removal. Enter shuffles a copy of the board once, and that same order is used both to find
 * existing power gummies and to pick spots for new ones. On the first Enter it sets
 * Owner.DoingCriticalMass and plays a timed intro coroutine. On a later Enter, with the flag still
 * set, it calls DoCriticalMass at once. Once no reactions are left, the shake stops and the state
 * machine moves to EVALUATE_GAME_END.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CriticalMassState : FSMState<BoardManager_SM> {
	
	List<BoardNode> selectedBoardNodes = new List<BoardNode>();
	Dictionary<BaseGummyCharecter,int> powerGummysToExplode = new Dictionary<BaseGummyCharecter,int>();
	/// <summary>
	/// Reads moves left if the level has a move limit, otherwise time left truncated to whole
	/// seconds, otherwise 0. The setter clamps at 0, writes every limit the level has and refreshes
	/// the score UI.
	/// </summary>
	private int criticalMassReactions
	{
		get
		{
			ScoreManager scoreManager = ScoreManager.Instance;
			if(scoreManager == null)
				return 0;
			
			if(scoreManager.HasMoveLimit)
				return scoreManager.MovesLeft;
			if(scoreManager.HasTimeLimit)
				return (int)scoreManager.TimeLeft;
			
			return 0;
		}
		set
		{
			ScoreManager scoreManager = ScoreManager.Instance;
			if(scoreManager!=null)
			{
				if(scoreManager.HasMoveLimit)
					scoreManager.MovesLeft = Math.Max(0,value);
				if(scoreManager.HasTimeLimit)
					scoreManager.TimeLeft = Math.Max(0,value);
				
				scoreManager.UpdateScoreUI();
			}
		}
	}		
	
	private float timeLaps;
	private int numberOfGummiesToReact;
	private int numberOfGummiesToReactMax = 5;
	
	private List<BoardNode> shuffledList;
	private List<BoardNode> currentPowerGummies;

	public string musicClipName = "GL_Critical_Mass_Loop__01_mus";
	
    public override void Enter(System.Enum previousState)
    {
		timeLaps = 0;
		
		// Shuffling a copy makes the picks random without reordering Owner.BoardNodes itself.
		shuffledList = Util.Shuffle(new List<BoardNode>(Owner.BoardNodes));
		
		currentPowerGummies = gatherPowerGummies();
		
		
		if(ScoreManager.Instance!=null)
		{
			ScoreManager.Instance.PauseTimer();
			ScoreManager.Instance.ResetComboMultiplier();
			ScoreManager.Instance.ResetWaveCount();
			ScoreManager.Instance.ResetComboCount();
			ScoreManager.Instance.UpdateScoreUI();
		}
		
		if(!Owner.DoingCriticalMass)
		{
			Owner.DoingCriticalMass = true;
			StartCoroutine(StartCriticalMassDelayCO());
		}
		else
		{
			DoCriticalMass();
		}
	}
	
	void DoCriticalMass()
	{
		// Also false with no ScoreManager or no limit, which leads straight to the game-end
		// evaluation.
		if(criticalMassReactions>0)
		{
			int addCount = 0;
			if(currentPowerGummies.Count<numberOfGummiesToReactMax) 
			{
				// Tops the board up to at most five power gummies, and never adds more than the
				// reactions left pay for (two seconds each on a timed level, a last odd second pays for
				// one). Example: 2 already on board and 10 reactions gives 3; 2 moves give 2, 3
				// seconds give 2.
				addCount = Mathf.Clamp( numberOfGummiesToReactMax - currentPowerGummies.Count, 0, ScoreManager.Instance.HasTimeLimit ? (criticalMassReactions + 1) / 2 : criticalMassReactions);
			}
			
			// With addCount 0 the list is empty, so the coroutine goes straight to removing the
			// power gummies already on the board.
			StartCoroutine( DoConvertToSuperGummyAndRemove(selectSpotsToAddPowerGummies(addCount)) );			
		}
		else
		{
			Owner.StopShake();
			criticalMassReactions = 0;
			Owner.ChangeState(BoardManager_SM.StateIDs.EVALUATE_GAME_END);
		}
	}
	
	IEnumerator StartCriticalMassDelayCO()
	{
		if(UILevelBackground.instance!=null)
		{
			UILevelBackground.instance.animation.enabled = true;
		}
		
		AudioManager.PlayMusic(musicClipName,0.10f); 

		// The intro runs as follows: music starts, then after 0.5 s the board shakes and the
		// message shows, and after 2 s more the first round begins.
		yield return new WaitForSeconds(0.5f);

		Owner.Shake(2f);

		if(UIBoardMessageManager.Instance != null)
		{
			UIBoardMessageManager.Instance.CriticalMassMessage.Show();
		}
		

		yield return new WaitForSeconds(2f);
		DoCriticalMass();
	}
	
	void DoRemoveAllPowerGummies()
	{
		RemoveGummies(gatherPowerGummies());
		Owner.Shake();
		Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
	}
	
	public void RemoveGummies(List<BoardNode> nodes)
	{
		// Removals are staggered: the first is queued at 0.5 s, then 0.7, 0.9 and so on.
		float delay = 0.5f;
		foreach(BoardNode B in nodes)
		{
			Owner.AddGummyToRemoveList(B.CurrentGummy,delay);
			delay += 0.2f;
		}
	}
	
    public override void Execute()
    {
		timeLaps += Time.deltaTime;
    }

    public override void Exit(System.Enum nextState)
    {
	
	}
	List<BoardNode> gatherPowerGummies()
	{
		List<BoardNode> temp = new List<BoardNode>();
		
		foreach(BoardNode B in shuffledList)
		{
			// Any special value above NONE counts as a power gummy.
			if(B.CurrentGummy!=null && B.CurrentGummy.GummySpecial>BaseGummyCharecter.GummySpecialEnum.NONE) {
				temp.Add(B);
			}
		}
		
		return temp;
	}
	
	List<BoardNode> selectSpotsToAddPowerGummies(int count)
	{
		List<BoardNode> temp = new List<BoardNode>();
		if(count<=0) return temp;

		foreach(BoardNode B in shuffledList)
		{
			// Only plain gummies up to STAR in the type order are candidates; items and other
			// types are skipped.
			if(B.CurrentGummy!=null && B.CurrentGummy.GummyType<=BaseGummyCharecter.GummyTypeEnum.STAR)
			{
				temp.Add(B);
				if(temp.Count>=count)
					break;
			}
		}
		
		return temp;
	}
	
	
	IEnumerator DoConvertToSuperGummyAndRemove(List<BoardNode> selectedBoardNodes)
	{
		float startdelay = 0.5f;
		
		foreach(BoardNode B in selectedBoardNodes)
		{
			startdelay += 0.2f;
			
			System.Random r = new System.Random();
			// Next(1,4) returns 1, 2 or 3, so only the first three non-zero values of the special
			// enum can be chosen.
			int index = r.Next(1,4);
			
			BaseGummyCharecter.GummySpecialEnum addSpecial = (BaseGummyCharecter.GummySpecialEnum)index;
	
			BaseGummyCharecter.GummyTypeEnum gtype = B.CurrentGummy.GummyType;
	
			// The old gummy is released before a replacement of the same type is requested, with
			// one frame between each step.
			Owner.ReleaseGummyOrItem(B.CurrentGummy);
			yield return new WaitForEndOfFrame();
			
			B.CurrentGummy = Owner.RequestGummy(gtype,addSpecial);
			yield return new WaitForEndOfFrame();
			if(B.CurrentGummy==null)
			{
				Debug.LogError("DoSuperGummyReplace() Did not get a gummy: "+gtype.ToString()+" of super: "+addSpecial.ToString());
			}
			else
			{
				B.CurrentGummy.Add();
				B.CurrentGummy.transform.position = Owner.ToRearVector3(B.transform.position);
			}
			// This charges the same price used for addCount: two seconds on a timed level,
			// otherwise one move.
			if(ScoreManager.Instance.HasTimeLimit)
			{
				criticalMassReactions -= 2;
			}
			else
			{
				criticalMassReactions--;
			}
			yield return new WaitForSeconds(0.25f);
		}
		
		// This also removes the power gummies just made, then moves on to DO_SPECIALS.
		DoRemoveAllPowerGummies();
	}
	
}
