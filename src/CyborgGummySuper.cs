/*
 * Drives the cyborg super gummy once it is dropped on a board gummy. StartSuper stores the board
 * and drag state, reads which special the target gummy carries, and slides this gummy onto it.
 * When the slide ends, SlideTweenComplete picks an effect from those flags: it scales the gummy
 * up, plays the cannons or a sound, and starts the special animation. For a super-clear target it
 * runs the bomb coroutine instead. Removals are queued on the board manager with per-gummy delays,
 * not done at once. The selection is cleared when the special animation completes, or, on the bomb
 * path, one antenna clip length after the coroutine starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CyborgGummySuper : BaseGummySuper
{

    #region fields
    private BoardManager_SM Owner;
    private SuperGummyCharecter thisGummy;
    /// <summary>
    /// Fetched from the board manager's GameObject on the first StartSuper that has a board, then
    /// reused; it supplies the block clear for a radioactive target.
    /// </summary>
    private DoSuperGummyDragDropBoardState state;
    private DoTwoComboBoardState doTwoComboBoardState;
    public Animation topCannonAnimation;
    public Animation bottomCannonAnimation;

    /// <summary>
    /// At most one of these four is true, set in StartSuper from the target gummy's special; a
    /// plain target leaves all four false.
    /// </summary>
    private bool isOnRadioactiveGummy;
    private bool isOnVClearGummy;
    private bool isOnHClearGummy;
    private bool isOnAllMightyGummy;

    public Animation antenaAnimationObject;
    public string antenaAnimationName;
    public string cyborgAntenaAnimationName;

    [SoundGroupAttribute]
    public string normalSG = "[None]";

    [SoundGroupAttribute]
    public string radioactiveSG = "[None]";

    [SoundGroupAttribute]
    public string stripeSG = "[None]";

    [SoundGroupAttribute]
    public string almightySG = "[None]";

    public float scaleUpRadioactiveSize = 2.8f;
    public float scaleUpRadioactiveTime = 0.5f;
    public float scaleUpAlmightySize = 1.8f;
    public float scaleUpAlmightyTime = 0.5f;
    /// <summary>
    /// Delay added per node as a line clear walks outward, so gummies are queued in a ripple from
    /// the dropped node.
    /// </summary>
    public float interKillTime= 0.1f;
    public CyborgBombObject cyberBombPrefab;

    /// <summary>
    /// Upper bound on bomb targets; fewer may be found because the random search stops after 100
    /// draws.
    /// </summary>
    public int bombTargetsNumber = 5;
    public float bombMinTime= 1f;
    public float bombMaxTime= 2f;

    #endregion
    #region unity methods
    // Use this for initialization
    void Start()
    {
        thisGummy = GetComponent<SuperGummyCharecter>();
        // Every path that ends in Special() relies on this callback to clear the selection.
        thisGummy.OnSpecialAnimationCompleteEvent = OnCyborgBlastAnimationComplete;
    }

    // Update is called once per frame
    void Update()
    {
    }
    #endregion

    #region implemented methods
    public override void StartSuper(BoardManager_SM owner, DoSuperGummyDragDropBoardState state)
    {
        Owner = owner;
        this.state = state;

        // With no board or state, all flags are cleared and no slide tween is started, so
        // SlideTweenComplete is never scheduled.
        if (owner == null || state == null)
        {
            isOnRadioactiveGummy = false;
            isOnHClearGummy = false;
            isOnVClearGummy = false;
            isOnAllMightyGummy = false;

            return;
        }

        if (doTwoComboBoardState == null)
        {
            doTwoComboBoardState = Owner.GetComponent<DoTwoComboBoardState>();
        }

        isOnRadioactiveGummy = (state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR);
        isOnHClearGummy = (state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR);
        isOnVClearGummy = (state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR);
        isOnAllMightyGummy = (state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR);
        // Only a drop onto a special gummy counts toward the super combo achievement.
        if (isOnRadioactiveGummy || isOnHClearGummy || isOnVClearGummy || isOnAllMightyGummy)
        {
            AchievementManager.instance.Track(AchievementManager.EventNameEnum.SUPER_COMBO, 1);
        }
        thisGummy.Scale(owner.SuperGummyScale);

        // Target is the board gummy's x and y with this object's own z, so the depth is kept while
        // sliding.
        Vector3 targetPos = new Vector3(state.SuperGummyManager.selectedBoardGummy.transform.position.x,
                                        state.SuperGummyManager.selectedBoardGummy.transform.position.y,
                                        this.transform.position.z);

        Go.to(transform, .1f, new GoTweenConfig().position(targetPos).onComplete(SlideTweenComplete));
    }

    public override void ExecuteSuper()
    {
    }

    public override void EndeSuper()
    {
    }

    #endregion
    #region custom methods

    /// <summary>
    /// The super-clear path starts a coroutine instead of Special(), so its selection is cleared by
    /// EndAlmightySpecialAnimationCO rather than by the animation callback.
    /// </summary>
    public void SlideTweenComplete(AbstractGoTween tween)
    {
        if (isOnAllMightyGummy)
        {
            // Example: with SuperGummyScale 1 and scaleUpAlmightySize 1.8, the gummy is set to
            // scale 1.8.
            SlowScale(Owner.SuperGummyScale * scaleUpAlmightySize, scaleUpAlmightyTime);
            StartCoroutine(DoAlmightySpecialCO());
        }
        else if (isOnRadioactiveGummy)
        {
            SlowScale(Owner.SuperGummyScale * scaleUpRadioactiveSize, scaleUpRadioactiveTime);
            AudioManager.PlaySound(radioactiveSG);
            thisGummy.Special();
        }
        else if (isOnVClearGummy || isOnHClearGummy)
        {
            if (topCannonAnimation != null)
            {
                topCannonAnimation.Play();
            }

            if (bottomCannonAnimation != null)
            {
                bottomCannonAnimation.Play();
            }
            thisGummy.Special();
        }
        else
        {
            thisGummy.Special();
        }
    }

    public void PlayNormalBlastSound()
    {
        AudioManager.PlaySound(normalSG);
    }

    /// <summary>
    /// Sets the scale at once on the transform and on every listed particle system, then starts a
    /// tween toward the same value over time.
    /// </summary>
    public void SlowScale(float scale, float time)
    {
        thisGummy.transform.localScale = new Vector3(scale, scale, scale);

        foreach (ParticleSystemRef P in thisGummy.ParticleSystems)
        {
            P.Scale(scale);
        }

        Go.to(thisGummy.transform, time, new GoTweenConfig().scale(scale));
    }

    /// <summary>
    /// Chooses the clear for the current target, then moves the board to DO_SPECIALS in every case;
    /// a super-clear target queues nothing here.
    /// </summary>
    private void DoCyborgBlast()
    {
        if (isOnRadioactiveGummy)
        {
            doTwoComboBoardState.HorizontalBlockClear(state.SuperGummyManager.selectedBoardNode);
        }
        else if (isOnAllMightyGummy)
        {
        }
        else if (isOnHClearGummy || isOnVClearGummy)
        {
            DoCrossLineKill();
        }
        else
        {
            DoRegularLineKill();
        }
        Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
    }

    /// <summary>
    /// Clears the selected node's row. The right walk includes the start node, and the left walk
    /// begins at its left neighbor, so the start is queued once. Each walk restarts its delay: with
    /// interKillTime 0.1, the start gets 0.1, its right neighbor 0.2, and its left neighbor also
    /// 0.1.
    /// </summary>
    private void DoRegularLineKill()
    {
        BoardNode startNode = state.SuperGummyManager.selectedBoardNode;
        BoardNode currentNode = startNode;

        float time = 0;
        while (currentNode != null)
        {
            time += interKillTime;
            RemoveGummy(currentNode.CurrentGummy, time);
            currentNode = currentNode.RightLink;
        }

        time = 0;
        currentNode = startNode.LeftLink;

        while (currentNode != null)
        {
            time += interKillTime;
            RemoveGummy(currentNode.CurrentGummy, time);
            currentNode = currentNode.LeftLink;
        }
    }

    /// <summary>
    /// Same outward walks as DoRegularLineKill, plus up and down the column. The vertical walks
    /// begin at the neighbors, so only the right walk queues the start node, and all four arms
    /// share the same delay pattern.
    /// </summary>
    private void DoCrossLineKill()
    {
        BoardNode startNode = state.SuperGummyManager.selectedBoardNode;
        BoardNode currentNode = startNode;

        float time = 0;
        while (currentNode != null)
        {
            time += interKillTime;
            RemoveGummy(currentNode.CurrentGummy, time);
            currentNode = currentNode.RightLink;
        }

        time = 0;
        currentNode = startNode.LeftLink;

        while (currentNode != null)
        {
            time += interKillTime;
            RemoveGummy(currentNode.CurrentGummy, time);
            currentNode = currentNode.LeftLink;
        }

        time = 0;
        currentNode = startNode.TopLink;

        while (currentNode != null)
        {
            time += interKillTime;
            RemoveGummy(currentNode.CurrentGummy, time);
            currentNode = currentNode.TopLink;
        }

        time = 0;
        currentNode = startNode.BottomLink;

        while (currentNode != null)
        {
            time += interKillTime;
            RemoveGummy(currentNode.CurrentGummy, time);
            currentNode = currentNode.BottomLink;
        }
    }

    /// <summary>
    /// Overload for neighbor links, which are null at board edges; empty nodes are skipped as well.
    /// </summary>
    private void RemoveGummy(BoardNode n, float time = 0)
    {
        if (n == null) return;
        if (n.CurrentGummy == null) return;
        Owner.AddGummyToRemoveList(n.CurrentGummy, time);
    }

    private void RemoveGummy(BaseGummyCharecter g, float time = 0)
    {
        if (g == null) return;
        Owner.AddGummyToRemoveList(g, time);
    }

    /// <summary>
    /// Runs when this gummy's special animation finishes; it clears the drag selection.
    /// </summary>
    private void OnCyborgBlastAnimationComplete(BaseGummyCharecter g)
    {
        state.SuperGummyManager.ClearSelection(true);
    }
    #endregion

    /// <summary>
    /// Bomb path for a super-clear target. The target gummy is released at once. After half of the
    /// antenna clip, a random set of plain gummies is bombed, each clearing its 3x3 block.
    /// </summary>
    private IEnumerator DoAlmightySpecialCO()
    {
        AudioManager.PlaySound(almightySG);

        antenaAnimationObject.Play();
        // Plays on this object's own legacy Animation; that clip's length sets both waits on this
        // path.
        animation.Play(cyborgAntenaAnimationName);
        Owner.ReleaseGummyOrItem(state.SuperGummyManager.selectedBoardGummy);
        // The node is emptied so the random search below cannot pick the consumed gummy.
        state.SuperGummyManager.selectedBoardNode.CurrentGummy = null;

        yield return new WaitForSeconds(animation[cyborgAntenaAnimationName].length / 2f);

        List<BoardNode> pickedNodes = new List<BoardNode>();
        System.Random R = new System.Random();
        int itiration = 0;
        int rIndex;
        // Picks random nodes whose gummy is plain and not already queued for removal. The search
        // is capped at 100 draws, so a board with few eligible gummies may yield fewer than
        // bombTargetsNumber targets, or none.
        while (pickedNodes.Count < bombTargetsNumber && itiration < 100)
        {
            rIndex = R.Next(Owner.BoardNodes.Length);

            if (Owner.BoardNodes[rIndex].CurrentGummy != null)
            {

            if(Owner.RemoveGummiesList.FindIndex (r => r.Gummy == Owner.BoardNodes[rIndex].CurrentGummy) == -1 && Owner.BoardNodes[rIndex].CurrentGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE)
                    pickedNodes.Add(Owner.BoardNodes[rIndex]);
            }
            itiration++;
        }

        float maxtime = 0f;
        foreach(BoardNode B in pickedNodes)
        {
            // Each bomb gets its own delay in [bombMinTime, bombMaxTime], for example 1.4 s, used
            // both for its drop and for removing its block.
            float time = UnityEngine.Random.Range(bombMinTime, bombMaxTime);
            maxtime = Mathf.Max(maxtime, time);
            // The bomb spawns offset by (-10, 20, 0) from this gummy before Drop is given its
            // target and delay.
            CyborgBombObject newItemObject = (CyborgBombObject)Instantiate(cyberBombPrefab, transform.position + new Vector3(-10, 20, 0), Quaternion.identity);
            newItemObject.Drop(Owner, B, time);
            // The target and all eight neighbors are queued with the same delay; neighbors missing
            // at an edge are skipped by RemoveGummy.
            RemoveGummy(B, time);
            RemoveGummy(B.RightLink, time);
            RemoveGummy(B.TopRightLink, time);
            RemoveGummy(B.TopLink, time);
            RemoveGummy(B.TopLeftLink, time);
            RemoveGummy(B.LeftLink, time);
            RemoveGummy(B.BottomLeftLink, time);
            RemoveGummy(B.BottomLink, time);
            RemoveGummy(B.BottomRightLink, time);
        }

        // The state changes now while the end coroutine waits out the second half of the clip.
        StartCoroutine(EndAlmightySpecialAnimationCO());

        Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
    }

    /// <summary>
    /// Second half of the antenna wait; it clears the selection that the animation callback clears
    /// on the other paths.
    /// </summary>
    private IEnumerator EndAlmightySpecialAnimationCO()
    {
        yield return new WaitForSeconds(animation[cyborgAntenaAnimationName].length / 2f);
        state.SuperGummyManager.ClearSelection(true);
    }
}
