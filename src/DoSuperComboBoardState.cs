/*
 * Plays the combo made when a super-clear gummy is swapped with another gummy. Enter finds which
 * of the two last-moved nodes holds the super, records the partner's special, brings the super to
 * the front and tweens its scale up. When that tween completes, ScaleTweenComplete takes one of
 * three paths. Two supers clear every node reachable from the super's node in breadth-first order.
 * A super with a row, column or block-clear partner turns each plain gummy of the partner's type
 * into a special through bolt effects. Any other partner removes every gummy of the partner's
 * type. Each path queues removals on the owner and ends by switching to the specials state. In the
 * bolt path, targetEffectCount links the spawning loop with the bolt callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class DoSuperComboBoardState : FSMState<BoardManager_SM>
{
    public BaseComboChecker.ComboList comboList = new BaseComboChecker.ComboList();

    /// <summary>
    /// Bolt start delays are drawn between these two bounds; since both duration bounds are 0.8,
    /// each bolt lasts 0.8 seconds.
    /// </summary>
    private float effectMinStartDelay = 0.5f;
    private float effectMaxStartDelay = 3f;
    private float effectMinDuration = 0.8f;
    private float effectMaxDuration = 0.8f;
    private float scaleUpSize = 1.2f;
    private float scaleUpTime = 0.5f;

    public BaseGummyCharecter superGummy;
    public BaseGummyCharecter baseGummy;

    public BoardNode superNode;
    public BoardNode baseNode;

    public AllMightyTarget allMightyTargetPrefab;
    public BaseSpecialsEffect allmightyEffect;
    public BaseSpecialsEffect backgroundEffect;

    /// <summary>
    /// Set in Enter from the partner's special; at most one is true, and ScaleTweenComplete chooses
    /// its path from them.
    /// </summary>
    private bool combinedWithRadioactiveGummy = false;
    private bool combinedWitVClearGummy = false;
    private bool combinedWitHClearGummy = false;
    private bool combinedWitAllMightyGummy = false;

    /// <summary>
    /// Bolts spawned in DoPowerGummyReplace that have not landed yet; the state changes when it
    /// returns to zero.
    /// </summary>
    private int targetEffectCount = 0;
    public override void Enter(Enum previousState)
    {
        BoardNode startNode = Owner.LastMovedStartNode;
        BoardNode endNode = Owner.LastMovedEndNode;

        // If the start node's gummy is not a super, the end node is taken to hold it. Both nodes
        // must hold gummies.
        if (startNode.CurrentGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR)
        {
            superNode = startNode;
            baseNode = endNode;
        }
        else
        {
            superNode = endNode;
            baseNode = startNode;
        }
        superGummy = superNode.CurrentGummy;
        baseGummy = baseNode.CurrentGummy;

        combinedWithRadioactiveGummy = baseGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR;
        combinedWitHClearGummy = baseGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR;
        combinedWitVClearGummy = baseGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR;
        combinedWitAllMightyGummy = baseGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR;

        // The target prefab is looked up once and kept. The two effects are read again on each
        // Enter from the super's AlmightyHelper, which must be present.
        if (allMightyTargetPrefab == null)
            allMightyTargetPrefab = superGummy.gameObject.GetComponent<AlmightyHelper>().allMightyTargetPrefab;
        allmightyEffect = superGummy.gameObject.GetComponent<AlmightyHelper>().allmightyEffect;
        backgroundEffect = superGummy.gameObject.GetComponent<AlmightyHelper>().allmightyBackgroundEffect;

        comboList = new BaseComboChecker.ComboList();

        // The super moves to the front layer and the partner to the rear, so the super draws over
        // it.
        superGummy.transform.position = Owner.ToFrontVector3(superGummy.transform.position);
        baseGummy.transform.position = Owner.ToRearVector3(baseGummy.transform.position);
        Go.to(superGummy.transform, scaleUpTime, new GoTweenConfig().scale(scaleUpSize).onComplete(ScaleTweenComplete));
        // With two supers, the partner also grows and slides onto the super's position.
        if (combinedWitAllMightyGummy)
        {
            Go.to(baseGummy.transform, scaleUpTime, new GoTweenConfig()
                                                .scale(scaleUpSize)
                                                .position(superGummy.transform.position));
        }
    }

    public override void Execute()
    {
    }

    public override void Exit(Enum nextState)
    {

    }

    /// <summary>
    /// Only the super's tween registers this callback, so it runs once per Enter.
    /// </summary>
    public void ScaleTweenComplete(AbstractGoTween tween)
    {
        if (combinedWitAllMightyGummy)
        {
            StartCoroutine(DoAllmightyCombo());
        }
        else {
            if (combinedWithRadioactiveGummy || combinedWitHClearGummy || combinedWitVClearGummy)
            {

                DoBackgroundEfect();
                DoPowerGummyReplace();
            }
            else {
                DoBackgroundEfect();

                StartCoroutine(DoNormalRemove());
            }
        }
    }

    private void DoBackgroundEfect()
    {
        if (backgroundEffect == null)
            return;

        // The field is replaced by the new instance, so the later Stop calls act on this copy. Its
        // position is read from allmightyEffect, so that field is used here too.
        backgroundEffect = GameObject.Instantiate(backgroundEffect);
        backgroundEffect.transform.parent = null;
        backgroundEffect.transform.position = allmightyEffect.transform.position;
        backgroundEffect.Play();
    }

    /// <summary>
    /// The super's own node is left out. The partner is included, because its node holds a gummy of
    /// the chosen type.
    /// </summary>
    IEnumerator DoNormalRemove()
    {
        List<BoardNode> selectedBoardNodes = new List<BoardNode>();
        foreach (BoardNode B in Owner.BoardNodes)
        {
            if (B.CurrentGummy != null && B != superNode && B.CurrentGummy.GummyType == baseGummy.GummyType)
            {
                selectedBoardNodes.Add(B);
            }
        }

        float longestAnimation = 0f;
        // The delay range grows with the number of targets. For 5 targets it is 0.5 to 1.75. For
        // 20 it is capped at 4. For 1 target the maximum is 0.35, and the minimum drops to 0.35 so
        // the range stays in order.
        float FudgeeffectMaxStartDelay = Mathf.Min(4f, selectedBoardNodes.Count * .35f);
        float FudgeeffectMinStartDelay = Mathf.Min(effectMinStartDelay, FudgeeffectMaxStartDelay);
        foreach (BoardNode B in selectedBoardNodes)
        {
            float startDelay = UnityEngine.Random.Range(FudgeeffectMinStartDelay, FudgeeffectMaxStartDelay);
            float duration = UnityEngine.Random.Range(effectMinDuration, effectMaxDuration);
            // The latest finish time, used so the super is removed only after its last bolt has
            // landed.
            longestAnimation = Mathf.Max(longestAnimation, startDelay + duration);

            if (allMightyTargetPrefab != null)
            {
                Vector3 sp = Owner.ToFrontVector3(superNode.transform.position);
                Vector3 ep = Owner.ToFrontVector3(B.transform.position);

                AllMightyTarget NewEffect = GameObject.Instantiate(allMightyTargetPrefab);
                NewEffect.transform.position = sp + new Vector3(0, 0, 1);
                NewEffect.DoAllmightyEffect(sp, ep, startDelay, duration);
            }

            // The target is queued with its bolt's start delay, even when no target prefab exists
            // to draw the bolt.
            Owner.AddGummyToRemoveList(B.CurrentGummy, startDelay);
        }

        Owner.AddGummyToRemoveList(superNode.CurrentGummy, longestAnimation);

        // The switch comes before the wait, so the specials state starts at once and only stopping
        // the background waits for the longest animation.
        Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);

        yield return new WaitForSeconds(longestAnimation);
        backgroundEffect.Stop(true);
    }

    /// <summary>
    /// The first pass queues, with no delay, the existing specials of the partner's type. A row or
    /// column partner takes row and column clears; a block partner takes block clears. The second
    /// pass collects the plain gummies of that type, which the bolts convert.
    /// </summary>
    private void DoPowerGummyReplace()
    {
        List<BoardNode> applicationNodes = new List<BoardNode>();

        //Do Power Gummy Removals
        foreach (BoardNode B in Owner.BoardNodes)
        {
            if (B == null || B.CurrentGummy == null)
                continue;

            bool matchLimitedToChrteristics = combinedWitHClearGummy || combinedWitVClearGummy;
            bool BombOrPower =
                (matchLimitedToChrteristics
                    && (B.CurrentGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR
                    || B.CurrentGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR))
                || (!matchLimitedToChrteristics && B.CurrentGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR)
                ;

            if (B.CurrentGummy != null && B != superNode && B.CurrentGummy.GummyType == baseGummy.GummyType && BombOrPower)
            {
                Owner.AddGummyToRemoveList(B.CurrentGummy, 0);
            }
        }

        //Do Normal Gummy Removals
        foreach (BoardNode B in Owner.BoardNodes)
        {
            if (B.CurrentGummy != null && B != superNode && B.CurrentGummy.GummyType == baseGummy.GummyType && B.CurrentGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE)
            {
                applicationNodes.Add(B);
            }
        }

        float longestAnimation = 0f;
        targetEffectCount = 0;
        foreach (var node in applicationNodes)
        {
            // This path uses the fixed 0.5 to 3 second range, not the range scaled by target
            // count.
            float startDelay = UnityEngine.Random.Range(effectMinStartDelay, effectMaxStartDelay);
            float duration = UnityEngine.Random.Range(effectMinDuration, effectMaxDuration);
            longestAnimation = Mathf.Max(longestAnimation, startDelay + duration);

            if (allMightyTargetPrefab != null)
            {
                Vector3 sp = Owner.ToFrontVector3(superNode.transform.position);
                Vector3 ep = Owner.ToFrontVector3(node.transform.position);

                AllMightyTarget NewEffect = GameObject.Instantiate(allMightyTargetPrefab);
                NewEffect.transform.position = sp + new Vector3(0, 0, 1);
                // The landing callback is registered, and TargetNode records the node, which
                // OnTargetCompleteCO reads back.
                EventDelegate.Add(NewEffect.OnLightingComplete, OnTargetComplete);
                NewEffect.TargetNode = node;

                NewEffect.DoAllmightyEffect(sp, ep, startDelay, duration);
                // Only bolts that were actually spawned are counted, because OnTargetComplete
                // decrements this count.
                targetEffectCount++;
            }
        }

        // With no bolt (no plain gummy of the type, or no target prefab) the super goes at once.
        if (targetEffectCount == 0)
        {
            Owner.AddGummyToRemoveList(superNode.CurrentGummy);
            Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
            backgroundEffect.Stop(true);
        }
    }

    /// <summary>
    /// The bolt that just finished is read from AllMightyTarget.current, and the work runs as a
    /// coroutine so it can wait between frames.
    /// </summary>
    private void OnTargetComplete()
    {
        StartCoroutine(OnTargetCompleteCO(AllMightyTarget.current));
    }

    IEnumerator OnTargetCompleteCO(AllMightyTarget T)
    {
        BaseGummyCharecter.GummySpecialEnum power;
        // A block partner always gives a block clear. A row or column partner gives a column or
        // row clear, each with half chance per bolt.
        if (combinedWithRadioactiveGummy)
        {
            power = BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR;
        }
        else
        {
            if (UnityEngine.Random.value >= .5f)
                power = BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR;
            else
                power = BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR;
        }

        BoardNode B = T.TargetNode;
        // The old gummy is released, and after a frame a gummy of the same type with the chosen
        // special takes its place. After another frame it is put at the rear and queued with no
        // delay.
        Owner.ReleaseGummyOrItem(B.CurrentGummy);
        yield return new WaitForEndOfFrame();
        B.CurrentGummy = Owner.RequestGummy(baseGummy.GummyType, power);
        yield return new WaitForEndOfFrame();

        if (B.CurrentGummy == null)
            Debug.LogError("OnRadioactiveRainbowComplete() Did not get a gummy: " + baseGummy.GummyType + " of super: " + power);
        else
            B.CurrentGummy.transform.position = Owner.ToRearVector3(B.transform.position);
        Owner.AddGummyToRemoveList(B.CurrentGummy);

        // Only the last bolt to land queues the super and advances the state, so the whole
        // transformation finishes before the specials run. The count drops only here, after the
        // frame waits, so bolts landing on near frames do not both see it reach zero.
        if (--targetEffectCount == 0)
        {
            Owner.AddGummyToRemoveList(superNode.CurrentGummy);
            Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
            backgroundEffect.Stop(true);
        }

    }

    /// <summary>
    /// The full-board clear. Nodes are queued at 1.02, 1.04 and so on, in the order the dictionary
    /// yields them, and empty nodes are skipped. After one second the super is queued at the last
    /// of those times; with 40 filled nodes both the last node and the super are queued at 1.8.
    /// </summary>
    public IEnumerator DoAllmightyCombo()
    {
        if (allmightyEffect != null)
        {
            BaseSpecialsEffect Neweffect = GameObject.Instantiate(allmightyEffect);
            Neweffect.transform.parent = null;
            Neweffect.transform.position = allmightyEffect.transform.position;
            Neweffect.PlayAndDestory();
        }

        Owner.Shake(4f);
        float longestRemove = 1;
        Dictionary<BoardNode, float> removeGummys = FillRemove(superNode, new Dictionary<BoardNode, float>(), 1);

        float time = 1f;
        foreach (var kvp in removeGummys)
        {
            if (kvp.Key.CurrentGummy == null)
                continue;
            time += 0.02f;
            Owner.AddGummyToRemoveList(kvp.Key.CurrentGummy, time);
        }

        yield return new WaitForSeconds(1);
        Owner.AddGummyToRemoveList(superNode.CurrentGummy, time);
        Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);

    }



    /// <summary>
    /// A breadth-first walk over all eight neighbour links from B. ContainsKey keeps each node to a
    /// single entry. The stored value is a counter that rises once per dequeued node, not once per
    /// ring. B itself is added only if some neighbour links back to it.
    /// </summary>
    private Dictionary<BoardNode, float> FillRemove(BoardNode B, Dictionary<BoardNode, float> removed, int it)
    {
        if (B == null)
            return removed;

        Queue<BoardNode> Q = new Queue<BoardNode>();
        Q.Enqueue(B);

        while (Q.Count > 0)
        {

            BoardNode N = Q.Dequeue();

            if (addFillNode(N.RightLink, removed, it))
                Q.Enqueue(N.RightLink);
            if (addFillNode(N.BottomRightLink, removed, it))
                Q.Enqueue(N.BottomRightLink);
            if (addFillNode(N.BottomLink, removed, it))
                Q.Enqueue(N.BottomLink);
            if (addFillNode(N.BottomLeftLink, removed, it))
                Q.Enqueue(N.BottomLeftLink);
            if (addFillNode(N.LeftLink, removed, it))
                Q.Enqueue(N.LeftLink);
            if (addFillNode(N.TopLeftLink, removed, it))
                Q.Enqueue(N.TopLeftLink);
            if (addFillNode(N.TopLink, removed, it))
                Q.Enqueue(N.TopLink);
            if (addFillNode(N.TopRightLink, removed, it))
                Q.Enqueue(N.TopRightLink);

            it++;
        }
        return removed;
    }

    /// <summary>
    /// Returns true only for a node not yet present, which the caller then enqueues; this stops the
    /// walk from visiting a node twice.
    /// </summary>
    private bool addFillNode(BoardNode B, Dictionary<BoardNode, float> removed, int it)
    {
        if (B != null && !removed.ContainsKey(B))
        {
            removed.Add(B, it);
            return true;
        }
        return false;
    }
}
