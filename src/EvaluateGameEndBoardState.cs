/*
 * Decides after a move whether the level ends, and with what result. Enter checks time, moves and
 * the slime and item goals on ScoreManager, and returns to CHECK_FOR_PRE_COMBO when none of them
 * ends the game. Ending sets Owner.EndResult. A win with time or moves to spare then goes to
 * DO_CRITICAL_MASS; otherwise, after half a second, the passed or failed delegate fires.
 */
using UnityEngine;
using System.Collections;

public class EvaluateGameEndBoardState : FSMState<BoardManager_SM> {

	public ScoreManager ScoreCounter;
	public bool OutOfMoves() {
		if(ScoreCounter.HasMoveLimit) {
			if(ScoreCounter.MovesLeft <= 0) {
				return true;
			}
		}
		return false;
	}
	
	public bool OutOfTime() {
		if(ScoreCounter.HasTimeLimit) {
			if(ScoreCounter.TimeLeft <= 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true when the slime goal is met, meaning no slime is left.
	/// </summary>
	public bool SlimeCleared() {
		if(ScoreCounter.HasSlimeLimit) {
			if(ScoreCounter.SlimeLeft <= 0) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Like SlimeCleared, this returns false on levels without the limit, which is why Enter tests
	/// HasItemLimit and HasSlimeLimit separately for single-goal levels.
	/// </summary>
	public bool ItemsCleared() {
		if(ScoreCounter.HasItemLimit) {
			if(ScoreCounter.ItemsRemoved >= ScoreCounter.ItemsGoal) {
				return true;
			}
		}
		
		return false;
	}

	public EvaluateGameEndBoardState() { }
	
	/// <summary>
	/// State Trigger Events
	/// </summary>
	public override void Enter(System.Enum previousState) {
		if(ScoreCounter == null) {
			ScoreCounter = ScoreManager.Instance;
		}

		//test whether the game will end or go back to game play
		if(ScoreCounter != null) {
			// Running out of time or moves ends the game even with goals unmet; SetEndResult then
			// decides win or loss.
			if (OutOfTime() || OutOfMoves()) {
				EndIt();
			} else if (SlimeCleared() && ItemsCleared()) {
				EndIt();
			} else if (!ScoreCounter.HasItemLimit && SlimeCleared()) {
				//slime only game
				EndIt();
			} else if(!ScoreCounter.HasSlimeLimit && ItemsCleared()) {
				//items only game
				EndIt();
			} else {
				Owner.ChangeState(BoardManager_SM.StateIDs.CHECK_FOR_PRE_COMBO);
			}
		} else {
			//no game end condition stay in game play
			Owner.ChangeState(BoardManager_SM.StateIDs.CHECK_FOR_PRE_COMBO);
		}
		
	}

	private void EndIt() {
		SetEndResult();
		if(HasCriticalMass()) {
			Owner.ChangeState(BoardManager_SM.StateIDs.DO_CRITICAL_MASS);
		} else {
			NotifyIfPassed();
		}
	}

	private bool PassedItemsGoal() {
		return ScoreCounter.ItemsRemoved >= ScoreCounter.ItemsGoal;
	}

	private bool PassedAlgaeGoal() {
		if(ScoreCounter.HasSlimeLimit) {
			return ScoreCounter.SlimeLeft <= 0;
		}
		return true;
	}

	private bool PassedScoreGoal() {
		return ScoreCounter.CurrentScore >= ScoreCounter.ScoreGoal;
	}

	private bool Passed() {
		SetEndResult();
		return Owner.EndResult == BoardManager_SM.EndResultEnum.WON;
	}

	/// <summary>
	/// Later checks overwrite earlier ones, so the precedence runs slime-or-items, then items, then
	/// slime, then score, then WON. PassedItemsGoal compares counts even when HasItemLimit is
	/// false.
	/// </summary>
	private void SetEndResult() {
		Owner.EndResult = BoardManager_SM.EndResultEnum.WON;
		if(!PassedScoreGoal()) {
			Owner.EndResult = BoardManager_SM.EndResultEnum.DID_NOT_REACHE_MINIMUM_SCORE;
		}
		if(!PassedAlgaeGoal()) {
			Owner.EndResult = BoardManager_SM.EndResultEnum.DID_NOT_CLEAR_SLIME;
		}
		if(!PassedItemsGoal()) {
			Owner.EndResult = BoardManager_SM.EndResultEnum.DID_NOT_CLEAR_ITEMS;
		}

		if(!PassedAlgaeGoal() && !PassedItemsGoal()) {
			Owner.EndResult = BoardManager_SM.EndResultEnum.DID_NOT_CLEAR_SLIME_OR_ITEMS;
		}

        if (ScoreCounter.HasTimeLimit) {
            AchievementManager.instance.Track(AchievementManager.EventNameEnum.TIME_LEFT, ScoreCounter.TimeLeft);
        }
	}

	/// <summary>
	/// Only a win qualifies: at least 2 seconds left on a timed level, or at least 1 move left on a
	/// move-limited one. Each Passed call reruns SetEndResult.
	/// </summary>
	private bool HasCriticalMass() {
		//TIME
		if(Passed() && ScoreCounter.HasTimeLimit && ScoreCounter.TimeLeft >= 2f) {
			return true;
		}
		//MOVES
		if(Passed() && ScoreCounter.HasMoveLimit && ScoreCounter.MovesLeft >= 1) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Stops the level background animation and sets its blend to 0 before the delayed result
	/// event.
	/// </summary>
	private void NotifyIfPassed() {
		if(UILevelBackground.instance != null) {
			UILevelBackground.instance.animation.enabled = false;
			UILevelBackground.instance.blend = 0;
		}
		StartCoroutine(NotifyPassedDelayCO());
	}

	/// <summary>
	/// After 0.5 seconds it rechecks Passed, so the outcome reflects the score values at that
	/// moment.
	/// </summary>
	private IEnumerator NotifyPassedDelayCO() {
		yield return new WaitForSeconds(0.5f);
		if (Passed()) {
			EventDelegate.Execute(Owner.onBoardPassed);
		} else {
			EventDelegate.Execute(Owner.onBoardFailed);
		}
	}

	public override void Execute() {
	}
	
	public override void Exit(System.Enum nextState) {
	}
	
	private void OnLevelCompleteFinished() {
	}
	
	private void ClearScreen() {
	}

	private void SaveLevelWonRecord() {
	}
}
