/*
 * Reshuffles a board that has no pre-combo, then animates the moved gummies back onto their nodes
 * before returning to idle. Enter keeps shuffling until a pre-combo exists and no combo does. It
 * then starts one fall per displaced gummy and counts each one in FallAnimationCount. Each
 * completion callback lowers that count, and Execute switches to IDLE once it reaches zero. When
 * nothing was shuffled, the state leaves on its first Execute.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckForPreComboAndSwapBoardState : FSMState<BoardManager_SM>
{
    public BasePreComboChecker PreComboChecker;
    public BaseComboChecker ComboChecker;
	public UIBoardMessageManager MessageManager;
    
    /// <summary>
    /// Fall animations still running: set in Enter, decremented by OnGummyFallAnimationComplete and
    /// polled by Execute.
    /// </summary>
    private int FallAnimationCount;

    public override void Enter(System.Enum previousState)
    {
        if (MessageManager == null)
        {
            MessageManager = Util.GetComponent<UIBoardMessageManager>("HUD_Messages");
        }

        if (PreComboChecker == null)
        {
            PreComboChecker = GetComponent<BasePreComboChecker>();
        }

        if (ComboChecker == null)
        {
            ComboChecker = GetComponent<BaseComboChecker>();
        }

        List<BaseGummyCharecter> preCombo = PreComboChecker.GetPreCombo(Owner.BoardNodes);
        BaseComboChecker.ComboList combos = null;
        
        bool swapped = false;

        bool needsShuffle = false;

        int shuffleCount = 0;

        FallAnimationCount = 0;

        if(preCombo.Count == 0)
        {
            needsShuffle = true;
        }

        while (needsShuffle)
        {
            swapped = true;

            ShuffleCurrentGummies();

            preCombo = PreComboChecker.GetPreCombo(Owner.BoardNodes);
            combos = ComboChecker.GetCombos(Owner.BoardNodes);

            shuffleCount++;

            // A shuffle is kept only when it yields a pre-combo and no existing combo; any other
            // result shuffles again.
            if (preCombo.Count > 0 && combos.Count == 0)
            {
                needsShuffle = false;
            }

            // Stops after 500 shuffles so a board with no acceptable arrangement cannot loop
            // forever; the last shuffle stays on the board.
            if (shuffleCount >= 500)
            {
                Debug.LogError("Shuffled board TOO MUCH, 100 times.");
                break;
            }
        }

        Debug.Log("Shuffled board " + shuffleCount + " times.");
        
        if(swapped)
        {
            if(MessageManager != null)
            {
                MessageManager.ShuffelingMessage.Show();
            }

            foreach (BoardNode node in Owner.BoardNodes)
            {
                // Only gummies whose world position no longer matches their node's get a path,
                // with two points, from where they stand to the node.
                if(node.CurrentGummy != null && node.CurrentGummy.transform.position != node.transform.position)
                {
                    List<Vector3> pathing = new List<Vector3>();
                    pathing.Add(node.CurrentGummy.transform.position);
                    pathing.Add(node.transform.position);

                    node.CurrentGummy.OnFallAnimationCompleteEvent = OnGummyFallAnimationComplete;
                    FallAnimationCount++;

                    node.CurrentGummy.UseFallAnimationsOnPaths = true;

                    node.CurrentGummy.Fall(pathing);
                }
            }
        }
    }

    public override void Execute()
    {
        if(FallAnimationCount == 0)
        {
            Owner.ChangeState(BoardManager_SM.StateIDs.IDLE);
        }
    }

    public override void Exit(System.Enum nextState)
    {

    }

    /// <summary>
    /// Fisher–Yates style pass from the end: node i swaps with a random j in [0, i]. A pair is
    /// skipped when either node is empty or holds an item, so items and empty nodes keep their
    /// places.
    /// </summary>
    void ShuffleCurrentGummies()
    {
        int i = Owner.BoardNodes.Length;
        while (i > 1)
        {
            i--;
            int j = UnityEngine.Random.Range(0, i + 1);

            if (Owner.BoardNodes[i].CurrentGummy != null && Owner.BoardNodes[j].CurrentGummy != null &&
                !Owner.BoardNodes[i].CurrentGummy.IsItem() && !Owner.BoardNodes[j].CurrentGummy.IsItem())
            {
                BaseGummyCharecter temp = Owner.BoardNodes[j].CurrentGummy;
                Owner.BoardNodes[j].CurrentGummy = Owner.BoardNodes[i].CurrentGummy;
                Owner.BoardNodes[i].CurrentGummy = temp;
            }
        }
    }

    public void OnGummyFallAnimationComplete(BaseGummyCharecter g)
    {
        g.OnFallAnimationCompleteEvent = null;
        FallAnimationCount--;
    }

}
