/*
 * Plays out the board's queued removals over time. Each Execute call adds the frame time to a
 * timer, removes every queued gummy whose delay has passed, and moves the board to the falls state
 * once nothing is left to remove and every removal animation has reported back. Removing a gummy
 * clears and hits its node, fires its special through DoSpecialsBoardState if that special has not
 * fired yet, plays a splat copy, scores it and counts one pending animation. Callbacks set on the
 * gummy lower that count and hand the gummy back to the owner for release.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DoRemovesBoardState : FSMState<BoardManager_SM>
{
    public ScoreManager ScoreCounter;
    /// <summary>
    /// Seconds since Enter, compared with each queued entry's Time; an entry with Time 0.2 is
    /// removed on the first frame where the sum reaches 0.2.
    /// </summary>
    private float removeTimerLaps;

    /// <summary>
    /// Removals whose animation has not completed yet; the state cannot leave while this is above
    /// zero.
    /// </summary>
    public int RemoveAnimationCount;
    public DoSpecialsBoardState doSpecialsBoardState;
    public DoRemovesBoardState()
    {
    }
    public override void Enter(Enum previousState)
    {
        if (ScoreCounter == null)
            ScoreCounter = ScoreManager.Instance;

        if (doSpecialsBoardState == null)
            doSpecialsBoardState = this.GetComponent<DoSpecialsBoardState>();

        removeTimerLaps = 0;
        RemoveAnimationCount = 0;
    }
    private int getNumberOfGummiesLeftToRemove()
    {
        int result = 0;
        foreach (var rg in Owner.RemoveGummiesList)
        {
            if (!rg.removed)
                result++;
        }
        return result;
    }
    public override void Execute()
    {
        removeTimerLaps += Time.deltaTime;

        if (getNumberOfGummiesLeftToRemove() > 0)
        {
            // Due entries are marked and collected first and removed afterwards, because a removal
            // can fire specials that queue more removals on the owner while the list is being
            // walked.
            List<BoardManager_SM.RemoveGummy> toRemove = new List<BoardManager_SM.RemoveGummy>();
            foreach (var rg in Owner.RemoveGummiesList)
            {
                if (!rg.removed && removeTimerLaps >= rg.Time)
                {
                    rg.removed = true;
                    toRemove.Add(rg);
                }
            }

            foreach (var rg in toRemove)
            {
                DoGummyRemove(rg.Gummy);
            }
        }
        else
        {
            // Both checks are needed, so falls start only after the last removal animation has
            // finished, not merely when the queue is empty.
            if (RemoveAnimationCount == 0)
            {
                Owner.ChangeState(BoardManager_SM.StateIDs.DO_FALLS);
            }
        }

    }

    public override void Exit(Enum nextState)
    {
        Owner.RemoveGummiesList.Clear();
    }

    public void DoGummyRemove(BaseGummyCharecter g)
    {
        if (g == null)
            return;

        // A gummy already removing or removed is skipped, so it is not scored, hit or counted
        // twice when queued more than once.
        if (g.GummyState == BaseGummyCharecter.GummyStateEnum.REMOVED || g.GummyState == BaseGummyCharecter.GummyStateEnum.REMOVING)
            return;
        if (g.GummySpecial != BaseGummyCharecter.GummySpecialEnum.NONE)
        {
            // A special already fired by another clear is not fired again here.
            if (!doSpecialsBoardState.SpecialActivated(g))
            {
                doSpecialsBoardState.DoSpecial(g);
            }
        }
        BoardNode node = Owner.GetNode(g);
        if (node != null)
        {
            node.CurrentGummy = null;
            node.Hit();
        }
        // The callbacks are set before Remove is called, so an animation that completes at once
        // still reaches this state.
        g.OnRemoveAnimationCompleteEvent = OnGummyRemoveAnimationComplete;
        g.OnReleaseRequestEvent = OnGummyRequestRelease;


        g.Remove();
        DoSplatEffect(g.SplatEffect);

        if (ScoreCounter != null)
            ScoreCounter.ScoreGummy(g);
        // Balanced by OnGummyRemoveAnimationComplete; one increment per gummy that got past the
        // checks above.
        RemoveAnimationCount++;
    }

    public void OnGummyRemoveAnimationComplete(BaseGummyCharecter g)
    {
        // The handler is cleared first, so a later completion from the same gummy does not lower
        // the count again.
        g.OnRemoveAnimationCompleteEvent = null;
        RemoveAnimationCount--;
    }

    public void OnGummyRequestRelease(BaseGummyCharecter g)
    {
        g.OnReleaseRequestEvent = null;
        Owner.ReleaseGummyOrItem(g);
    }

    public void DoSplatEffect(BaseSpecialsEffect effect)
    {
        if (effect != null)
        {
            // A copy is played, detached and at the source's position, so the effect object on the
            // gummy itself is left untouched.
            BaseSpecialsEffect newEffect = GameObject.Instantiate(effect);

            newEffect.transform.parent = null;
            newEffect.transform.position = effect.transform.position;
            newEffect.PlayAndDestory();
        }
    }
}
