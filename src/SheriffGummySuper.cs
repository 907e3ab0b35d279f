/*
 * When started, the super swaps itself in for the selected board piece: it releases the old piece,
 * assigns itself to the node, scales to board size, marks itself for destruction on release, and
 * tweens onto the node at the front depth. It then spawns an optional placement effect and moves
 * the board to combo checking.
 */
using UnityEngine;

public class SheriffGummySuper : BaseGummySuper {
	private BoardManager_SM Owner = null;
	private BaseGummyCharecter thisGummy = null;
	private DoSuperGummyDragDropBoardState state = null;
	public BaseSpecialsEffect placementEffect = null;
	BaseComboChecker.ComboList comboList = new BaseComboChecker.ComboList();
	
	[SoundGroup]	
	public string normalSG = "[None]";
	
	public SheriffGummySuper() {}

	void Start () {
		// thisGummy is only set here, so StartSuper must run after Start.
		thisGummy = gameObject.GetComponent<BaseGummyCharecter>();
	}
	
	void Update () {}
	
	public override void StartSuper(BoardManager_SM owner, DoSuperGummyDragDropBoardState state) {
		Owner = owner;
		this.state = state;
		

		
		AudioManager.PlaySound(normalSG);
		Owner.ReleaseGummyOrItem(state.SuperGummyManager.selectedBoardGummy);
		state.SuperGummyManager.selectedBoardNode.CurrentGummy = thisGummy;
		thisGummy.Scale(Owner.GummyScale);
		thisGummy.DestroyOnRelease = true;
		
		Vector3 pos = new Vector3(state.SuperGummyManager.selectedBoardNode.transform.position.x, state.SuperGummyManager.selectedBoardNode.transform.position.y, Owner.FrontZDepth);
		Go.to(transform, 0.1f, new GoTweenConfig().position(pos));
		
		// Clears the selection after the selected node has been read above.
		state.SuperGummyManager.ClearSelection (false);
		
		if(placementEffect!=null) {
		ParticleSystemsEffect pse = (ParticleSystemsEffect)Instantiate(placementEffect);
		pse.transform.parent = null;
		pse.transform.position = transform.position;
		pse.PlayAndDestory();
		}

		Owner.ChangeState(BoardManager_SM.StateIDs.CHECK_FOR_COMBO);
	}
	
	public override void ExecuteSuper() {
	
	}
	
	public override void EndeSuper() {
	
	}
}
