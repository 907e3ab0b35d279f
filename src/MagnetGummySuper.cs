/*
 * Drives the magnet super gummy dropped onto a board gummy. StartSuper reads the target's special,
 * consumes that gummy, and slides the magnet onto the emptied node. SlideTweenComplete then either
 * starts the special animation, clones the magnet along the target's column, or runs a vortex that
 * pulls in every plain gummy. DoMagnetShift applies the pull for the current flags, moving gummies
 * along rows into emptied cells from the isLeftPull side. Clones are full copies of this
 * GameObject that never receive StartSuper, so their Owner and state stay null: their shift does
 * nothing, and they destroy themselves when their special animation completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagnetGummySuper : BaseGummySuper {


    #region fields
    private BoardManager_SM Owner;
    private SuperGummyCharecter thisGummy;
    private DoSuperGummyDragDropBoardState state;
    /// <summary>
    /// When true, gummies are pulled in from the left neighbor; when false, from the right. Clones
    /// copy this value.
    /// </summary>
    public bool isLeftPull = false;
    private bool isOnRadioactiveGummy;
    private bool isOnVClearGummy;
    private bool isOnHClearGummy;
    private bool isOnAllMightyGummy;

    /// <summary>
    /// Filled by DoLineMagnetShift and LateLineSpecial: the magnets (this one first, then each
    /// clone) and the column nodes they sit on, starting with the selected node.
    /// </summary>
    List<SuperGummyCharecter> magnetLineGummies = new List<SuperGummyCharecter>();
    List<BoardNode> magnetLineBoardNode = new List<BoardNode>();

    public BaseSpecialsEffect magnetClonePoof;
    public GameObject Vortex;
    public GameObject SpinningMagnet;
    public GameObject RootObject;

    [SoundGroupAttribute]
    public string normalSG = "[None]";

    [SoundGroupAttribute]
    public string radioactiveSG = "[None]";

    [SoundGroupAttribute]
    public string vortexSG = "[None]";

    [SoundGroupAttribute]
    public string suckingSG = "[None]";

    public float scaleUpSuperSize = 2.8f;
    public float scaleUpSuperTime = 0.5f;
    public float lineSpawnDelay = .1f;

    /// <summary>
    /// Number of gummies the vortex takes per pass; each pass then waits half of
    /// suckingDelayPerGroup.
    /// </summary>
    public int suckingGroupSize = 3;
    public float suckingDelayPerGroup = 0.25f;

    public float vortextScaleUpDuration = 0.5f;
    public float vortextScaleDownDuration = 0.25f;
    public float vortextScaleSize = 1.15f;
    public float spinningmgnetDuration = 0.5f;
    #endregion
    #region unity methods
    // Use this for initialization
    void Start()
    {
        thisGummy = GetComponent<SuperGummyCharecter>();
        // Clones also run Start, so each one gets this callback and its own component reference.
        thisGummy.OnSpecialAnimationCompleteEvent = OnSuperAnimationComplete;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PlayNormalMagnetSound()
    {
        AudioManager.PlaySound(normalSG);
    }
    #endregion
    #region implemented methods
    public override void StartSuper(BoardManager_SM owner, DoSuperGummyDragDropBoardState state)
    {
        Owner = owner;
        this.state = state;

        isOnRadioactiveGummy = (state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR);
        isOnHClearGummy = (state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR);
        isOnVClearGummy = (state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR);
        isOnAllMightyGummy = (state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR);

        if (isOnRadioactiveGummy || isOnHClearGummy || isOnVClearGummy || isOnAllMightyGummy)
        {
            AchievementManager.instance.Track(AchievementManager.EventNameEnum.SUPER_COMBO, 1);
        }
        // The target gummy is consumed before the slide. Its node is hit and left empty, so the
        // magnet can sit there and the later pull can fill it.
        Owner.ReleaseGummyOrItem(state.SuperGummyManager.selectedBoardGummy);
        state.SuperGummyManager.selectedBoardNode.CurrentGummy = null;
        state.SuperGummyManager.selectedBoardNode.Hit();
        // Scales with GummyScale here; the radioactive path later rescales from SuperGummyScale.
        thisGummy.Scale(Owner.GummyScale);

        // The target is the node's x and y, since its gummy was just released; this object's z is
        // kept.
        Vector3 targetPos = new Vector3(state.SuperGummyManager.selectedBoardNode.transform.position.x,
                                        state.SuperGummyManager.selectedBoardNode.transform.position.y,
                                        this.transform.position.z);

        Go.to(transform, .1f, new GoTweenConfig().position(targetPos).onComplete(SlideTweenComplete));
    }


    public void SlideTweenComplete(AbstractGoTween tween)
    {
        // This is a separate if: a radioactive target scales up and then falls to the final else,
        // so it still plays Special().
        if (isOnRadioactiveGummy)
        {
            AudioManager.PlaySound(radioactiveSG);
            SlowScale(Owner.SuperGummyScale * scaleUpSuperSize);
        }

        if (isOnVClearGummy || isOnHClearGummy)
        {
            // On the line path, Special() waits until every clone has spawned.
            DoLineMagnetShift();
        }
        else if (isOnAllMightyGummy)
        {
            StartCoroutine(DoVortex());
        }
        else
        {
            thisGummy.Special();
        }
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
    /// The scale is set at once on the transform and particle systems, then tweened to the same
    /// value over scaleUpSuperTime.
    /// </summary>
    public void SlowScale(float scale)
    {
        thisGummy.transform.localScale = new Vector3(scale, scale, scale);

        foreach (ParticleSystemRef P in thisGummy.ParticleSystems)
        {
            P.Scale(scale);
        }

        Go.to(thisGummy.transform, scaleUpSuperTime, new GoTweenConfig().scale(scale));
    }

    private void OnSuperAnimationComplete(BaseGummyCharecter g)
    {

        // Only clones, or a magnet that never started, reach this; they remove themselves instead
        // of touching the board.
        if (Owner == null || state == null)
        {
            Destroy(this.gameObject);
            return;
        }
        // The vortex path does these same two steps itself at its end.
        state.SuperGummyManager.ClearSelection(true);
        Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS); 
    }

    /// <summary>
    /// Applies the pull that matches the target's special and returns at once on clones. A
    /// super-clear target gets the plain row pull here. A line target pulls the row of every magnet
    /// node collected by DoLineMagnetShift.
    /// </summary>
    public void DoMagnetShift()
    {
        if (Owner == null || state == null)
            return;

        Debug.Log(" DoMagnetShift() for " + this.name);
        if (isOnRadioactiveGummy)
        {
            DoRadioactiveMagnetShift(state.SuperGummyManager.selectedBoardNode);
        }
        else if (isOnAllMightyGummy)
        {
            DoRegularMagnetShift(state.SuperGummyManager.selectedBoardNode);
        }
        else if (isOnHClearGummy || isOnVClearGummy)
        {
            Debug.Log(" DoMagnetShift() isOnHClearGummy || isOnVClearGummy");
            foreach (BoardNode B in magnetLineBoardNode)
            {
                DoRegularMagnetShift(B);
            }
        }
        else
        {
            Debug.Log(" DoMagnetShift() regular");
            DoRegularMagnetShift(state.SuperGummyManager.selectedBoardNode);
        }
    }

    /// <summary>
    /// Walks from startNode toward the pull side, moving each next node's gummy into the current
    /// node with a slide, so the row closes the gap and the far end is left empty. Example with a
    /// right pull on a row A(empty) B C: B's gummy goes to A, C's goes to B, and C ends empty. The
    /// walk stops at the row end or at a blocking current node; empty next nodes simply move a null
    /// along.
    /// </summary>
    public void DoRegularMagnetShift(BoardNode startNode)
    {
        BoardNode currentNode = startNode;
        BoardNode nextNode = isLeftPull ? currentNode.LeftLink : currentNode.RightLink;

        while (currentNode != null && nextNode != null && !currentNode.Blocking)
        {
            if (nextNode.CurrentGummy != null)
            {
                nextNode.CurrentGummy.Slide(Owner.ToRearVector3(nextNode.transform.position), Owner.ToRearVector3(currentNode.transform.position));
            }
            currentNode.CurrentGummy = nextNode.CurrentGummy;
            nextNode.CurrentGummy = null;
            currentNode = nextNode;
            nextNode = isLeftPull ? currentNode.LeftLink : currentNode.RightLink;
        }
    }

    /// <summary>
    /// Clears the eight neighbors of startNode, then refills the emptied 3x3 block row by row from
    /// the pull side. Each row starts at the block cell farthest from the pull side and reads from
    /// the cell just past the block, so gummies move three columns. Example with a right pull,
    /// start at column 3 of columns 0 to 6: the top row's columns 2 to 4 are cleared, column 5
    /// moves to 2 and column 6 to 3, leaving 4 to 6 empty. Blocking nodes are not checked here.
    /// </summary>
    public void DoRadioactiveMagnetShift(BoardNode startNode)
    {
        BoardNode currentNode = startNode;
        BoardNode nextNode = isLeftPull ? currentNode.LeftLink : currentNode.RightLink;

        //Clear al gummies and items
        if (startNode.TopLink != null)
        {
            // Each neighbor's gummy is released by the board manager and the node emptied;
            // neighbors beyond the board edge are skipped.
            Owner.ReleaseGummyOrItem(startNode.TopLink.CurrentGummy);
            startNode.TopLink.CurrentGummy = null;
        }

        if (startNode.TopLeftLink != null)
        {
            Owner.ReleaseGummyOrItem(startNode.TopLeftLink.CurrentGummy);
            startNode.TopLeftLink.CurrentGummy = null;
        }


        if (startNode.TopRightLink != null)
        {
            Owner.ReleaseGummyOrItem(startNode.TopRightLink.CurrentGummy);
            startNode.TopRightLink.CurrentGummy = null;
        }

        if (startNode.LeftLink != null)
        {
            Owner.ReleaseGummyOrItem(startNode.LeftLink.CurrentGummy);
            startNode.LeftLink.CurrentGummy = null;
        }

        if (startNode.RightLink != null)
        {
            Owner.ReleaseGummyOrItem(startNode.RightLink.CurrentGummy);
            startNode.RightLink.CurrentGummy = null;
        }

        if (startNode.BottomLeftLink != null)
        {
            Owner.ReleaseGummyOrItem(startNode.BottomLeftLink.CurrentGummy);
            startNode.BottomLeftLink.CurrentGummy = null;
        }

        if (startNode.BottomLink != null)
        {
            Owner.ReleaseGummyOrItem(startNode.BottomLink.CurrentGummy);
            startNode.BottomLink.CurrentGummy = null;
        }

        if (startNode.BottomRightLink != null)
        {
            Owner.ReleaseGummyOrItem(startNode.BottomRightLink.CurrentGummy);
            startNode.BottomRightLink.CurrentGummy = null;
        }

       

        // Pull Up /////////////////////////////
        currentNode = isLeftPull ? startNode.TopRightLink : startNode.TopLeftLink;

        // If it does not have diagional link go straight up
        if (currentNode == null)
        {
            // With no diagonal, the row starts at the top node, so this row shifts by two columns
            // instead of three.
            currentNode = startNode.TopLink;
        }

        // The source begins one past the pull-side diagonal; if that diagonal is missing, this row
        // is not pulled at all.
        nextNode = isLeftPull ? startNode.TopLeftLink : startNode.TopRightLink;

        if (nextNode != null)
        {
            nextNode = isLeftPull ? nextNode.LeftLink : nextNode.RightLink;
        }

        // Both cursors step toward the pull side together, keeping their distance, until either
        // one leaves the row.
        while (currentNode != null && nextNode != null)
        {
            if (nextNode.CurrentGummy != null)
            {
                nextNode.CurrentGummy.Slide(Owner.ToRearVector3(nextNode.transform.position), Owner.ToRearVector3(currentNode.transform.position));
            }
            currentNode.CurrentGummy = nextNode.CurrentGummy;
            nextNode.CurrentGummy = null;
            currentNode = isLeftPull ? currentNode.LeftLink : currentNode.RightLink;
            nextNode = isLeftPull ? nextNode.LeftLink : nextNode.RightLink; ;
        }


        // Pull Down /////////////////////////////
        currentNode = isLeftPull ? startNode.BottomRightLink : startNode.BottomLeftLink;

        // If it does not have diagional link go straight down
        if (currentNode == null)
        {
            // Same edge fallback as the top row.
            currentNode = startNode.BottomLink;
        }

        nextNode = isLeftPull ? startNode.BottomLeftLink : startNode.BottomRightLink;

        if (nextNode != null)
        {
            nextNode = isLeftPull ? nextNode.LeftLink : nextNode.RightLink;
        }

        while (currentNode != null && nextNode != null)
        {
            if (nextNode.CurrentGummy != null)
            {
                nextNode.CurrentGummy.Slide(Owner.ToRearVector3(nextNode.transform.position), Owner.ToRearVector3(currentNode.transform.position));
            }
            currentNode.CurrentGummy = nextNode.CurrentGummy;
            nextNode.CurrentGummy = null;
            currentNode = isLeftPull ? currentNode.LeftLink : currentNode.RightLink;
            nextNode = isLeftPull ? nextNode.LeftLink : nextNode.RightLink; ;
        }


        // Pull Left /////////////////////////////
        currentNode = isLeftPull ? startNode.RightLink : startNode.LeftLink;

        // If it does not have a side link start from the node itself
        if (currentNode == null)
        {
            // Middle row: with no opposite-side neighbor, the pull starts at the start node
            // itself, which StartSuper emptied, giving a shift of two.
            currentNode = startNode;
        }

        nextNode = isLeftPull ? startNode.LeftLink : startNode.RightLink;

        if (nextNode != null)
        {
            nextNode = isLeftPull ? nextNode.LeftLink : nextNode.RightLink;
        }

        while (currentNode != null && nextNode != null)
        {
            if (nextNode.CurrentGummy != null)
            {
                nextNode.CurrentGummy.Slide(Owner.ToRearVector3(nextNode.transform.position), Owner.ToRearVector3(currentNode.transform.position));
            }
            currentNode.CurrentGummy = nextNode.CurrentGummy;
            nextNode.CurrentGummy = null;
            currentNode = isLeftPull ? currentNode.LeftLink : currentNode.RightLink;
            nextNode = isLeftPull ? nextNode.LeftLink : nextNode.RightLink; ;
        }
    }

    /// <summary>
    /// Collects the selected node and every non-blocking node above and then below it in the
    /// column, skipping nodes that hold an item; empty nodes are kept. The list order, nearest
    /// above first and then nearest below, is the order in which clones appear.
    /// </summary>
    public void DoLineMagnetShift()
    {
        Debug.Log(" DoLineMagnetShift() for " + this.name);
        BoardNode startNode = state.SuperGummyManager.selectedBoardNode;
        BoardNode currentNode = startNode;

        magnetLineBoardNode.Clear();
        magnetLineGummies.Clear();

        magnetLineGummies.Add(thisGummy);
        magnetLineBoardNode.Add(startNode);

        // The lists already hold this magnet and the node before this check, so a null start
        // leaves one entry in each and spawns no clones.
        if (startNode == null)
        {
            return;
        }

        currentNode = startNode.TopLink;
        while (currentNode != null)
        {
            if (!currentNode.Blocking)
            {
                if (currentNode.CurrentGummy != null ? !currentNode.CurrentGummy.IsItem() : true)
                    magnetLineBoardNode.Add(currentNode);
            }

            currentNode = currentNode.TopLink;
        }

        currentNode = startNode.BottomLink;
        while (currentNode != null)
        {
            if (!currentNode.Blocking)
            {
                if (currentNode.CurrentGummy != null ? !currentNode.CurrentGummy.IsItem() : true)
                    magnetLineBoardNode.Add(currentNode);
            }

            currentNode = currentNode.BottomLink;
        }

        StartCoroutine(LateLineSpecial());
    }

    /// <summary>
    /// Spawns one clone per collected node, lineSpawnDelay apart; with 6 extra nodes and a 0.1 s
    /// delay, the last clone appears after 0.6 s. Each node's gummy is released, the node is hit
    /// and emptied, and a copy of this whole GameObject is placed there at this object's z. After
    /// one more delay, every magnet, the original included, starts its special animation together.
    /// </summary>
    IEnumerator LateLineSpecial()
    {
        foreach (BoardNode B in magnetLineBoardNode)
        {
            // The selected node already holds this magnet, so it is skipped.
            if (B != state.SuperGummyManager.selectedBoardNode)
            {
                yield return new WaitForSeconds(lineSpawnDelay);

                Owner.ReleaseGummyOrItem(B.CurrentGummy);
                B.Hit();
                B.CurrentGummy = null;
                GameObject newMagnetGO = (GameObject)Instantiate(this.gameObject, new Vector3(B.transform.position.x, B.transform.position.y, transform.position.z), Quaternion.identity);
                SuperGummyCharecter newMagnet = (SuperGummyCharecter)newMagnetGO.GetComponent<SuperGummyCharecter>();
                newMagnet.Scale(Owner.SuperGummyScale);
                magnetLineGummies.Add(newMagnet);

                // Optional poof effect, detached from any parent and placed at the clone's node
                // before playing.
                if (magnetClonePoof != null)
                {
                    ParticleSystemsEffect NewEffect = (ParticleSystemsEffect)Instantiate(magnetClonePoof);
                    NewEffect.transform.parent = null;
                    NewEffect.transform.position = new Vector3(B.transform.position.x, B.transform.position.y, magnetClonePoof.transform.position.z);
                    NewEffect.PlayAndDestory();
                }
            }
        }

        yield return new WaitForSeconds(lineSpawnDelay);

        foreach (SuperGummyCharecter S in magnetLineGummies)
        {
            S.Special();
        }
    }
    #endregion


    /// <summary>
    /// Super-clear path: hides the magnet body, spins for spinningmgnetDuration, and grows the
    /// vortex from zero. It then pulls in plain gummies in groups until none remain, shrinks the
    /// vortex, and ends the super itself.
    /// </summary>
    private IEnumerator DoVortex()
    {
        AudioManager.PlaySound(vortexSG);

        RootObject.SetActive(false);
        SpinningMagnet.SetActive(true);

        yield return new WaitForSeconds(spinningmgnetDuration);

        Vortex.SetActive(true);
        Vortex.transform.localScale = Vector3.zero;

        GoTween scaleTween = Go.to(Vortex.transform, vortextScaleUpDuration, new GoTweenConfig().scale(vortextScaleSize));

        yield return scaleTween.waitForCompletion();

        bool continueSucking = true;
        List<BaseGummyCharecter> GummiesToSuck = new List<BaseGummyCharecter>();
        // Shuffled once, so every pass scans the same random order. Taken nodes are emptied and
        // skipped by later passes, so each pass yields the next group.
        List<BoardNode> ShuffledNodes = new List<BoardNode>(Owner.BoardNodes);
        ShuffledNodes = Util.Shuffle(ShuffledNodes);

        while (continueSucking)
        {
            GummiesToSuck.Clear();
            foreach (BoardNode B in ShuffledNodes)
            {
                if (B.CurrentGummy != null && !B.CurrentGummy.IsItem())
                {
                    GummiesToSuck.Add(B.CurrentGummy);
                    B.CurrentGummy = null;
                    B.Hit();
                }

                // The group-full check runs after every node; with suckingGroupSize zero or less,
                // the scan stops after the first node.
                if (GummiesToSuck.Count >= suckingGroupSize)
                {
                    break;
                }
            }

            // The loop ends only when a full scan finds no plain gummy. Example: 20 plain gummies
            // in groups of 3 give 7 passes, each waiting half of suckingDelayPerGroup.
            if (GummiesToSuck.Count == 0)
            {
                continueSucking = false;
            }
            else
            {
                foreach (BaseGummyCharecter G in GummiesToSuck)
                {
                    DoSuckingTween(G, suckingDelayPerGroup);
                }

                // The vortex gets a relative 0.1 scale tween for each group it takes.
                Go.to(Vortex.transform, suckingDelayPerGroup / 2, new GoTweenConfig().scale(0.1f, true));

                yield return new WaitForSeconds(suckingDelayPerGroup / 2);
            }
        }

        yield return new WaitForSeconds(suckingDelayPerGroup / 2);

        scaleTween = Go.to(Vortex.transform, vortextScaleDownDuration, new GoTweenConfig().scale(0));

        // Polls the tween state each frame until the shrink finishes, and only then hides the
        // vortex.
        while (scaleTween.state == GoTweenState.Running)
        {
            yield return null;
        }

        Vortex.SetActive(false);


        state.SuperGummyManager.ClearSelection(true);

        Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
    }

    /// <summary>
    /// Flies one gummy into the vortex over duration. Meanwhile a chained pulse scales it to 1.5
    /// and then 0.5 of its size at call time, each step taking half of duration. Scoring and
    /// release wait until the move finishes; the gummy has already been taken off its node.
    /// </summary>
    public void DoSuckingTween(BaseGummyCharecter G, float duration)
    {
        AudioManager.PlaySound(suckingSG);


        // Places the gummy at a fixed depth offset of 0.3 from the vortex.
        G.transform.position = new Vector3(G.transform.position.x, G.transform.position.y, Vortex.transform.position.z + 0.3f);

        GoTweenChain loopChain = new GoTweenChain();
        GoTweenConfig scaleUpConfig = new GoTweenConfig();
        GoTweenConfig scaleDownConfig = new GoTweenConfig();

       

        scaleUpConfig.scale(G.transform.localScale * 1.5f);
        scaleDownConfig.scale(G.transform.localScale * .5f);
        loopChain.append(new GoTween(G.transform, duration * .5f, scaleUpConfig));
        loopChain.append(new GoTween(G.transform, duration * .5f, scaleDownConfig));
        loopChain.play();

        GoTween tweenA = Go.to(G.transform, duration, new GoTweenConfig().position(Vortex.transform.position).onComplete(c => 
        {
                ScoreManager.Instance.ScoreGummy(G); Owner.ReleaseGummyOrItem(G);
        }));
    }
}
