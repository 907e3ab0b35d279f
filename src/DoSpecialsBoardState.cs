/*
 * Fires the special gummies in the owner's current combinations, then moves straight on to the
 * combo state, all inside Enter. Cross, vertical, horizontal and loose matches are walked in that
 * order, and DoSpecial is called on each gummy. Row, column and 3x3 clears queue every gummy they
 * reach on the owner's removal list with rising delays, and any special they reach is fired in
 * turn, so chains spread across the board. Owner.ActivatedSpecials, emptied at the start of each
 * pass, records which gummies have fired, so each fires once. DoRemovesBoardState uses
 * SpecialActivated and DoSpecial for gummies it removes later.
 */
using UnityEngine;
using System;

public class DoSpecialsBoardState : FSMState<BoardManager_SM>
{
    /// <summary>
    /// Delay step in seconds between successive removals that spread out from a special.
    /// </summary>
    public float interRemovalTime = 0.1f;

    public DoSpecialsBoardState()
    {
    }

    public override void Enter(Enum previousState)
    {
        DoSpecials();
        // Execute does nothing, so the whole pass and the state change happen here on entry.
        Owner.ChangeState(BoardManager_SM.StateIDs.DO_COMBO);
    }

    public override void Execute()
    {
    }

    public override void Exit(Enum nextState)
    {
    }

    public void DoSpecials()
    {
        BaseComboChecker.ComboList combos = Owner.Combinations;
        // Emptied so that gummies fired in an earlier pass can fire again in this one.
        Owner.ActivatedSpecials.Clear();

        foreach (var combination in combos.CrossMatches)
        {
            foreach (var gummy in combination.HorizontalMatch)
            {
                DoSpecial(gummy);
            }
            foreach (var gummy in combination.VerticalMatch)
            {
                DoSpecial(gummy);
            }
        }

        foreach (var combination in combos.VerticalMatches)
        {
            foreach (var gummy in combination)
            {
                DoSpecial(gummy);
            }
        }

        foreach (var combination in combos.HorizontalMatches)
        {
            foreach (var gummy in combination)
            {
                DoSpecial(gummy);
            }
        }
        foreach (var gummy in combos.LooseMatches)
        {
            DoSpecial(gummy);
        }
    }

    /// <summary>
    /// Only the three clear kinds do anything; a gummy with no special, or any other special, is
    /// ignored.
    /// </summary>
    public void DoSpecial(BaseGummyCharecter g)
    {
        switch (g.GummySpecial)
        {
            case BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR:
                HClear(g);
                break;
            case BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR:
                VClear(g);
                break;
            case BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR:
                NineClear(g);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// With a step of 0.1 the gummy itself goes at 0.1, the cells to its right at 0.2, 0.3 and so
    /// on, and the cells to its left at 0.2, 0.3 and so on, so both sides move outward in step.
    /// </summary>
    private void HClear(BaseGummyCharecter g)
    {
        float time = 0;
        BoardNode node = Owner.GetNode(g);
        if (node == null)
            return;

        BoardNode iterNode = node;
        while (iterNode != null)
        {
            time += interRemovalTime;
            Remove(iterNode.CurrentGummy, time);
            iterNode = iterNode.RightLink;
        }

        // Reset to one step, so the first left cell matches the first right cell rather than
        // continuing the right-hand count.
        time = interRemovalTime;
        iterNode = node.LeftLink;
        while (iterNode != null)
        {
            time += interRemovalTime;
            Remove(iterNode.CurrentGummy, time);
            iterNode = iterNode.LeftLink;
        }
    }

    /// <summary>
    /// Same timing as HClear, going up from the gummy and then down from the cell below it.
    /// </summary>
    private void VClear(BaseGummyCharecter g)
    {
        float time = 0;
        BoardNode node = Owner.GetNode(g);
        if (node == null)
            return;

        BoardNode iterNode = node;
        while (iterNode != null)
        {
            time += interRemovalTime;
            Remove(iterNode.CurrentGummy, time);
            iterNode = iterNode.TopLink;
        }

        time = interRemovalTime;
        iterNode = node.BottomLink;
        while (iterNode != null)
        {
            time += interRemovalTime;
            Remove(iterNode.CurrentGummy, time);
            iterNode = iterNode.BottomLink;
        }
    }

    /// <summary>
    /// The centre goes at once. The cells beside it and the cells above and below go one step
    /// later, and the corner cells two steps later. Rows or columns missing at the board edge are
    /// skipped.
    /// </summary>
    private void NineClear(BaseGummyCharecter g)
    {
        BoardNode node = Owner.GetNode(g);
        BoardNode iterNode = node;
        if (iterNode == null)
            return;
        if (iterNode.TopLink != null)
        {
            iterNode = iterNode.TopLink;

            Remove(iterNode.CurrentGummy, interRemovalTime);
            if (iterNode.LeftLink != null)
                Remove(iterNode.LeftLink.CurrentGummy, interRemovalTime + interRemovalTime);
            if (iterNode.RightLink != null)
                Remove(iterNode.RightLink.CurrentGummy, interRemovalTime + interRemovalTime);
        }

        iterNode = node;
        Remove(iterNode.CurrentGummy, 0);

        if (iterNode.LeftLink != null)
            Remove(iterNode.LeftLink.CurrentGummy, interRemovalTime);
        if (iterNode.RightLink != null)
            Remove(iterNode.RightLink.CurrentGummy, interRemovalTime);

        if (iterNode.BottomLink != null)
        {
            iterNode = iterNode.BottomLink;

            Remove(iterNode.CurrentGummy, interRemovalTime);
            if (iterNode.LeftLink != null)
                Remove(iterNode.LeftLink.CurrentGummy, interRemovalTime + interRemovalTime);
            if (iterNode.RightLink != null)
                Remove(iterNode.RightLink.CurrentGummy, interRemovalTime + interRemovalTime);
        }
    }

    /// <summary>
    /// The gummy is added to ActivatedSpecials before DoSpecial runs, so two specials inside each
    /// other's range do not fire each other forever. Plain gummies are marked as well, and, unless
    /// the owner is doing critical mass, each first visit sends an achievement event.
    /// </summary>
    private void Remove(BaseGummyCharecter g, float time = 0)
    {
        if (g == null)
            return;
        if (!SpecialActivated(g))
        {
            Owner.ActivatedSpecials.Add(g);
            DoSpecialEffect(g.SpecialEffect);
            DoSpecial(g);
            if (!Owner.DoingCriticalMass)
                AchievementManager.instance.Track(AchievementManager.EventNameEnum.TRIGGERED_POWER_GUMMY, 1f);
        }
        // Queued every time it is reached, whether or not its special fired on this visit.
        Owner.AddGummyToRemoveList(g, time);
    }

    public bool SpecialActivated(BaseGummyCharecter g)
    {
        return Owner.ActivatedSpecials.Contains(g);
    }

    /// <summary>
    /// Plays a detached copy at the source effect's position and leaves the source object
    /// untouched.
    /// </summary>
    public void DoSpecialEffect(BaseSpecialsEffect effect)
    {
        if (effect != null)
        {
            BaseSpecialsEffect newEffect = GameObject.Instantiate(effect);

            newEffect.transform.parent = null;
            newEffect.transform.position = effect.transform.position;
            newEffect.PlayAndDestory();
        }
    }
}
