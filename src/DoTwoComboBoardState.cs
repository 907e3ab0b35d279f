/*
 * Resolves a swap between two special gummies into a board clear and then hands off to the
 * DO_REMOVES state. Enter records the achievement, fills any empty effect slots from Resources,
 * and calls DoSuperSpecials. DoSuperSpecials reads the two gummies of the last move into A and B
 * and picks a combo from their specials. Line and block pairings first scale a gummy with a Go
 * tween, and only clear and change state in the tween's completion callback, so A and B must stay
 * set until then. Cross and super-clear pairings clear and change state at once, and every clear
 * only queues gummies through Owner.AddGummyToRemoveList with a delay.
 */
using UnityEngine;
using System.Xml.Serialization;

public class DoTwoComboBoardState : FSMState<BoardManager_SM> {

    public BaseSpecialsEffect CrossClearSpecialEffect;
    public BaseSpecialsEffect AllMightySpecial;
    public BaseSpecialsEffect DoubleRadioactiveClearSpecial;
    public BaseSpecialsEffect BlockHClearSpecialEffect;
    public BaseSpecialsEffect BlockVClearSpecialEffect;

    /// <summary>
    /// A is the gummy now on the move's start node and B the one on its end node; DoSuperSpecials
    /// sets both, and the tween callbacks read them again later.
    /// </summary>
    private BaseGummyCharecter A;
    private BaseGummyCharecter B;
    public float scaleUpSuperSize = 2.8f;
    public float scaleUpSuperTime = 0.5f;
    /// <summary>
    /// Delay step, in seconds, added for each successive gummy in HClear and VClear.
    /// </summary>
    private float interRemovalTime = 0.1f;

    public DoTwoComboBoardState() { }

	/// <summary>
	/// State Trigger Events
	/// </summary>
	public override void Enter(System.Enum previousState) {
        AchievementManager.instance.Track(AchievementManager.EventNameEnum.USED_TWO_COMBO, 1);

        // Effects assigned in the Inspector are kept; the named Resources assets are loaded only
        // into empty slots, and a slot left null is skipped by the effect code.
        if (DoubleRadioactiveClearSpecial == null) {
            DoubleRadioactiveClearSpecial = Resources.Load<BaseSpecialsEffect>("TwoRadioactive_25Clear");
        }

        if (BlockHClearSpecialEffect == null) {
            BlockHClearSpecialEffect = Resources.Load<BaseSpecialsEffect>("BlockHClearEffect");
        }

        if (BlockVClearSpecialEffect == null) {
            BlockVClearSpecialEffect = Resources.Load<BaseSpecialsEffect>("BlockVClearEffect");
        }

        DoSuperSpecials();
	}

	public override void Execute() {
	}

	public override void Exit(System.Enum nextState) {
	}

	public void DoSuperSpecials() {
		
		A = Owner.LastMovedStartNode.CurrentGummy;
		B = Owner.LastMovedEndNode.CurrentGummy;
		// Both specials are marked as activated before any branch is chosen.
		Owner.ActivatedSpecials.Add(A);
		Owner.ActivatedSpecials.Add(B);
		
		//if both are square clear
		if (A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR && B.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR) {
            SlowScaleDoubleBlockClear(Owner.LastMovedEndNode);
		}
		//if one is horizontal and the other is square
        else if ((A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR && B.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR)
               || (A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR && B.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR)) {
			SlowScaleLineClear(false);
		}
		else if ((A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR && B.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR)
               || (A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR && B.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR)) {
            SlowScaleLineClear(true);
        } else if (A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR) {
            // MightyClear queues its removals synchronously, so the state can change straight
            // after it.
            MightyClear(A, B);
            Owner.ChangeState(BoardManager_SM.StateIDs.DO_REMOVES);
        } else if (B.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR) {
            MightyClear(B, A);
            Owner.ChangeState(BoardManager_SM.StateIDs.DO_REMOVES);
        }
		else if((A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR && B.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR) 
              || ( A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR && B.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR)
              || ( A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR && B.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR)
                || ( A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR && B.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR)) {

            // A same-direction pair gets its second effect rotated 90 degrees, so two horizontals
            // still show a cross; the clear itself is always the full row plus column through the
            // end node.
            DoCrossSpecialEffect(B.SpecialEffect, A.SpecialEffect, A.GummySpecial == B.GummySpecial);
			CrossClear(Owner.LastMovedEndNode);
			Owner.ChangeState(BoardManager_SM.StateIDs.DO_REMOVES);
		}
	}
    public void SlowScaleLineClear(bool vertical) {
        // The line gummy is whichever of the pair is not the block clear; with A =
        // HORIZONTAL_CLEAR and B = BLOCK_CLEAR this picks A.
        BaseGummyCharecter lineGummy = A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR ? B : A;
        lineGummy.transform.position = Owner.ToFrontVector3(lineGummy.transform.position);
        if (vertical)
            Go.to(lineGummy.transform, scaleUpSuperTime, new GoTweenConfig().scale(scaleUpSuperSize).onComplete(VerticalScaleTweenComplete));
        else
            Go.to(lineGummy.transform, scaleUpSuperTime, new GoTweenConfig().scale(scaleUpSuperSize).onComplete(HorizontalScaleTweenComplete));
    }
    /// <summary>
    /// Tween callback: plays the horizontal effect at the scaled gummy's position, clears three
    /// rows through the end node, then leaves for DO_REMOVES.
    /// </summary>
    public void HorizontalScaleTweenComplete(AbstractGoTween tween) {
        BaseGummyCharecter lineGummy = A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR ? B : A;
        if (BlockHClearSpecialEffect != null) {
            BaseSpecialsEffect go = Instantiate(BlockHClearSpecialEffect);
            // remove parent
            go.transform.parent = null;
            go.transform.position = lineGummy.transform.position;
            go.PlayAndDestory();
        }

        HorizontalBlockClear(Owner.LastMovedEndNode);
        Owner.ChangeState(BoardManager_SM.StateIDs.DO_REMOVES);
    }
    /// <summary>
    /// Vertical counterpart of HorizontalScaleTweenComplete, clearing three columns through the end
    /// node.
    /// </summary>
    public void VerticalScaleTweenComplete(AbstractGoTween tween) {
        BaseGummyCharecter lineGummy = A.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR ? B : A;
        if (BlockVClearSpecialEffect != null) {
            BaseSpecialsEffect go = Instantiate(BlockVClearSpecialEffect);
            // remove parent
            go.transform.parent = null;
            go.transform.position = lineGummy.transform.position;
            go.PlayAndDestory();
        }

        VerticleBlockClear(Owner.LastMovedEndNode);
        Owner.ChangeState(BoardManager_SM.StateIDs.DO_REMOVES);
    }
    /// <summary>
    /// Used when both gummies are block clears: the gummy on startNode scales up, and
    /// DoubleBlockClear runs from the tween's completion lambda.
    /// </summary>
    public void SlowScaleDoubleBlockClear(BoardNode startNode) {
        BaseGummyCharecter Gummy = startNode.CurrentGummy;
        Gummy.transform.position = Owner.ToFrontVector3(Gummy.transform.position);
        Go.to(Gummy.transform, scaleUpSuperTime, new GoTweenConfig().scale(scaleUpSuperSize).onComplete((AbstractGoTween o) => { DoubleBlockClear(startNode); return; }));
    }
    /// <summary>
    /// Removes a 5 by 5 square centred on startNode, all with zero delay, after finding the node's
    /// grid position by rebuilding node names.
    /// </summary>
    public void DoubleBlockClear(BoardNode startNode) {


        BoardNode node = startNode;
        BaseGummyCharecter Gummy = startNode.CurrentGummy;
        if (DoubleRadioactiveClearSpecial != null) {
            BaseSpecialsEffect go = Instantiate(DoubleRadioactiveClearSpecial);
            // remove parent
            go.transform.parent = null;
            go.transform.position = Gummy.transform.position;
            go.PlayAndDestory();
        }



		// x and y stay -1 when no name matches; the method then logs and returns without changing
		// state.
		int x = -1;
		int y = -1;
		bool found = false;
		string name = string.Empty;
		// Scans a fixed 10 by 10 grid of generated names. Example: i = 2, j = 3 gives Name(2, 3) =
		// "BoardNode3D", so a node with that name yields y = 2 and x = 3.
		for(var i = 0; i < 10; i++) {

			for(var j = 0; j < 10; j++) {
                name = Name(i, j);
                if (name == node.name) {
					y = i;
					x = j;
					found = true;
					break;
				}

			}

			if(found) {
				break;
			}
		}

		if(!found) {
			Debug.Log(node.name + " Not Found   name: " + name);
			return;
		}

		// The centre and its eight neighbours come first, then the sixteen cells of the outer
		// ring, 25 in all. An offset outside 0 to 9 puts 'X' in the name; when no node has that
		// name, Remove only logs it.
		Remove(Name(y, x), 0f);
		Remove(Name(y+1, x), 0f);
		Remove(Name(y+1, x+1), 0f);
		Remove(Name(y, x+1), 0f);
		Remove(Name(y-1, x+1), 0f);
		Remove(Name(y-1, x), 0f);
		Remove(Name(y-1, x-1), 0f);
		Remove(Name(y, x-1), 0f);
		Remove(Name(y+1, x-1), 0f);

		Remove(Name(y+2, x-1), 0f);
		Remove(Name(y+2, x), 0f);
		Remove(Name(y+2, x+1), 0f);
		Remove(Name(y+2, x+2), 0f);
		Remove(Name(y+1, x+2), 0f);
		Remove(Name(y, x+2), 0f);
		Remove(Name(y-1, x+2), 0f);
		Remove(Name(y-2, x+2), 0f);
		Remove(Name(y-2, x+1), 0f);
		Remove(Name(y-2, x), 0f);
		Remove(Name(y-2, x-1), 0f);
		Remove(Name(y-2, x-2), 0f);
		Remove(Name(y-1, x-2), 0f);
		Remove(Name(y, x-2), 0f);
		Remove(Name(y+1, x-2), 0f);
		Remove(Name(y+2, x-2), 0f);

		Owner.ChangeState(BoardManager_SM.StateIDs.DO_REMOVES);

	}
	/// <summary>
	/// Clears the column through startNode and, where they exist, the columns to its left and
	/// right, so up to three columns.
	/// </summary>
	public void VerticleBlockClear(BoardNode startNode) {
		VClear(startNode);
		if(startNode.LeftLink != null) {
			VClear(startNode.LeftLink);
		}

		if(startNode.RightLink != null) {
			VClear(startNode.RightLink);
		}
	}

	public void HorizontalBlockClear(BoardNode startNode) {
		HClear(startNode);
		if(startNode.TopLink != null) {
			HClear(startNode.TopLink);
		}

		if(startNode.BottomLink != null) {
			HClear(startNode.BottomLink);
		}
	}

	/// <summary>
	/// Full row and column through startNode; the start node's gummy is queued by both passes.
	/// </summary>
	public void CrossClear(BoardNode startNode) {
		HClear(startNode);
		VClear(startNode);
	}

	/// <summary>
	/// Queues every gummy that shares typeGummy's GummyType, but only when typeGummy has no
	/// special; any other pairing queues nothing here.
	/// </summary>
	private void MightyClear(BaseGummyCharecter mightyGummy, BaseGummyCharecter typeGummy) {
		if(typeGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE) {
			//remove all gummies of the swapped gummy's type
			foreach(BoardNode b in Owner.BoardNodes) {
				if(b.CurrentGummy != null && b.CurrentGummy.GummyType == typeGummy.GummyType) {
					Owner.AddGummyToRemoveList(b.CurrentGummy, 0f);
				}
			}
		}
	}


	/// <summary>
	/// The second direction restarts its delay one step in, so the clear spreads out both ways from
	/// the start node evenly. Example: with 0.1s steps, the start node goes at 0.1s and its right and
	/// left neighbours both at 0.2s.
	/// </summary>
	private void HClear(BoardNode startNode) {
        float interval = 0.0f;
		if(startNode == null) {
			return;
		}
		//remove all righties
		BoardNode n = startNode;
		while(n != null) {
            interval += interRemovalTime;
			Remove(n.CurrentGummy, interval);
			n = n.RightLink;
		}
		//remove all lefties
        interval = interRemovalTime;
		n = startNode.LeftLink;
		while(n != null) {
            interval += interRemovalTime;
			Remove(n.CurrentGummy, interval);
			n = n.LeftLink;
		}
	}
	/// <summary>
	/// Column version of HClear: upward from the start node with growing delays, then downward
	/// restarting one step in, so both sides spread out evenly.
	/// </summary>
	private void VClear(BoardNode startNode) {
        float interval = 0.0f;
		if(startNode == null) {
			return;
		}
		//remove all upees
		BoardNode n = startNode;
		while(n != null) {
            interval += interRemovalTime;
            Remove(n.CurrentGummy, interval);
			n = n.TopLink;
		}
		//remove all downees
        interval = interRemovalTime;
		n = startNode.BottomLink;
		while(n != null) {
            interval += interRemovalTime;
			Remove(n.CurrentGummy, interval);
			n = n.BottomLink;
		}
	}

	/// <summary>
	/// Builds a node name from a column index, then a row index; for example, Name(0, 0) gives
	/// "BoardNode1A".
	/// </summary>
	private string Name(int x, int y) {
		return "BoardNode" + GetCol(x) + GetRow(y);
	}

	/// <summary>
	/// All three Remove overloads end in Owner.AddGummyToRemoveList: by name through a linear
	/// GetNode lookup, by node through its CurrentGummy, or by gummy directly.
	/// </summary>
	private void Remove(string nodeName, float time = 0) {
		BoardNode node = GetNode(nodeName);
		if(node != null) {
			Remove(node, time);
		} else {
			Debug.Log("RemoveGummyAt Could Not Find " + nodeName);
		}
	}

	private void Remove(BoardNode node, float time = 0) {
		Remove(node.CurrentGummy, time);
	}

	private void Remove(BaseGummyCharecter g, float time = 0) {
		Owner.AddGummyToRemoveList(g, time);
	}

	/// <summary>
	/// Maps indices 0 to 8 to '1' to '9' and index 9 to '0'; any other index gives 'X', as GetRow
	/// does.
	/// </summary>
	private char GetCol(int index) {
		char[] col = {'1', '2', '3', '4', '5', '6', '7', '8', '9', '0'};
		
		if(index < 0) {
			return 'X';
		}
		
		if (index >= col.Length) {
			return 'X';
		}
		
		return col[index];
	}
	
	private char GetRow(int index) {
		char[] row = {'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J'};
		
		if(index < 0) {
			return 'X';
		}
		
		if (index >= row.Length) {
			return 'X';
		}
		
		return row[index];
	}

	/// <summary>
	/// Linear scan of Owner.BoardNodes by object name; the first match is returned, or null when
	/// there is none.
	/// </summary>
	private BoardNode GetNode(string nodeName) {
		foreach(BoardNode b in Owner.BoardNodes) {
			if(b.name == nodeName) {
				return b;
			}
		}
		//no gummie
		return null;
	}

    /// <summary>
    /// The second effect plays only when the main one is non-null, and both copies are placed at
    /// effectMain's own transform position.
    /// </summary>
    public void DoCrossSpecialEffect(BaseSpecialsEffect effectMain, BaseSpecialsEffect effectSecond, bool rotateSecond) {
        if (effectMain != null) {
            BaseSpecialsEffect go = Instantiate(effectMain);
            // remove parent
            go.transform.parent = null;
            go.transform.position = effectMain.transform.position;
            go.PlayAndDestory();
            if (effectSecond != null) {
                BaseSpecialsEffect go2 = Instantiate(effectSecond);
                go2.transform.parent = null;
                go2.transform.position = effectMain.transform.position;
                if (rotateSecond) {
                    go2.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 90);
                }
                go2.PlayAndDestory();
            }
        }
    }
}
