/*
 * Slides a super gummy onto the chosen board cell and sets off an effect picked by the special of
 * the gummy already there. StartSuper records which of four specials that gummy has, scales this
 * gummy and tweens it to the cell in 0.1 seconds. SlideTweenComplete then plays the matching
 * sound, scale-up and star animations and starts the special animation, whose completion clears
 * the selection. The kill routines use the same flags and selected node to queue removals outward
 * from that node, each step later by interKillTime. Start must run before StartSuper, which uses
 * the component Start fetches.
 */
using UnityEngine;

public class NinjaGummySuper : BaseGummySuper {
	private BoardManager_SM Owner;
	private SuperGummyCharecter thisGummy;
	private DoSuperGummyDragDropBoardState state;
	private DoTwoComboBoardState doTwoComboBoardState;
	public Animation horizontalStarsAnimation;
	public Animation diagonalStarsAnimationA;
	public Animation diagonalStarsAnimationB;
	[SoundGroup]
	public string normalSG = "[None]";
	[SoundGroup]
	public string radioactiveSG = "[None]";
	[SoundGroup]
	public string stripeSG = "[None]";
	[SoundGroup]
	public string almightySG = "[None]";

	public float interKillTime = 0.06f;

	/// <summary>
	/// At most one flag is true, as each compares the same special with a different value; all
	/// false means a plain gummy or a null owner or state.
	/// </summary>
	private bool isOnRadioactiveGummy;
	private bool isOnVClearGummy;
	private bool isOnHClearGummy;
	private bool isOnAllMightyGummy;

	public float scaleUpAllmightySize = 1.2f;
	public float scaleUpSuperSize = 2.8f;
	public float scaleUpSuperTime = 0.5f;

	void Start () {
		thisGummy = GetComponent<SuperGummyCharecter>();
		thisGummy.OnSpecialAnimationCompleteEvent = OnSuperAnimationComplete;
	}
	
	void Update () {
	
	}
	
	public override void StartSuper(BoardManager_SM owner, DoSuperGummyDragDropBoardState state){
		this.Owner = owner;
		this.state = state;

		// Without a board or state there is no cell to slide to, so the flags are cleared and no
		// tween, and so no SlideTweenComplete, starts.
		if(owner == null || state == null){
			isOnRadioactiveGummy = false;
			isOnHClearGummy = false;
			isOnVClearGummy = false;
			isOnAllMightyGummy = false;
			return;
		}
		// Fetched once from the owner's GameObject and kept; DoNinjaKills uses it for the
		// radioactive case.
		if(doTwoComboBoardState == null){
			doTwoComboBoardState = Owner.GetComponent<DoTwoComboBoardState>();
		}
		
		isOnRadioactiveGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR;
		isOnHClearGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR;
		isOnVClearGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR;
		isOnAllMightyGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR;

        if (isOnRadioactiveGummy || isOnHClearGummy || isOnVClearGummy || isOnAllMightyGummy)
        {
            AchievementManager.instance.Track(AchievementManager.EventNameEnum.SUPER_COMBO);
        }

		thisGummy.Scale(owner.SuperGummyScale);
		
		// Only x and y come from the cell; z keeps this gummy's current depth through the slide.
		Vector3 targetPos = new Vector3(state.SuperGummyManager.selectedBoardNode.transform.position.x, state.SuperGummyManager.selectedBoardNode.transform.position.y , transform.position.z);
		Go.to(transform, 0.1f, new GoTweenConfig().position(targetPos).onComplete(SlideTweenComplete));
	}

	public override void ExecuteSuper(){}

	public override void EndeSuper(){}

	/// <summary>
	/// Runs when the slide ends. The branches are tested in the order radioactive, stripe,
	/// almighty, then plain; with SuperGummyScale 1, radioactive grows the gummy to 2.8 and
	/// almighty to 1.2. Every branch ends by starting the special animation.
	/// </summary>
	public void SlideTweenComplete(AbstractGoTween tween){
		
		if(isOnRadioactiveGummy){
			AudioManager.PlaySound(radioactiveSG);
			SlowScale(Owner.SuperGummyScale * scaleUpSuperSize);
		}else if(isOnHClearGummy || isOnVClearGummy){
			AudioManager.PlaySound(stripeSG);
			if(horizontalStarsAnimation != null){ horizontalStarsAnimation.Play(); }
		}else if(isOnAllMightyGummy){
			AudioManager.PlaySound(almightySG);
			SlowScale(Owner.SuperGummyScale * scaleUpAllmightySize);

			if(horizontalStarsAnimation != null){ horizontalStarsAnimation.Play(); }
			if(diagonalStarsAnimationA != null){ diagonalStarsAnimationA.Play(); }
			if(diagonalStarsAnimationB != null){ diagonalStarsAnimationB.Play(); }
		}else{
			AudioManager.PlaySound(normalSG);
		}

		thisGummy.Special();
	}
	
	/// <summary>
	/// Empty cells are skipped, so the walks can pass over them; time is the delay handed to the
	/// removal list.
	/// </summary>
	private void RemoveGummy(BaseGummyCharecter g, float time = 0){
		if(g == null){ return; }
		Owner.AddGummyToRemoveList(g, time);
	}

	/// <summary>
	/// Sets the scale at once on the transform and on each particle system, then tweens the
	/// transform to that same scale over scaleUpSuperTime.
	/// </summary>
	public void SlowScale(float scale) {
		thisGummy.transform.localScale = new Vector3(scale, scale, scale);
		foreach(ParticleSystemRef partSys in thisGummy.ParticleSystems){
			partSys.Scale(scale);
		}
		
		Go.to(thisGummy.transform, scaleUpSuperTime, new GoTweenConfig().scale(scale));
	}

	private void OnSuperAnimationComplete(BaseGummyCharecter g) {
		state.SuperGummyManager.ClearSelection();
	}	
	
	/// <summary>
	/// Picks one pattern in the order radioactive, almighty, stripe, plain, then moves the board to
	/// DO_SPECIALS.
	/// </summary>
	private void DoNinjaKills () {
        if (isOnRadioactiveGummy){
			doTwoComboBoardState.VerticleBlockClear(state.SuperGummyManager.selectedBoardNode);
        } else if (isOnAllMightyGummy) {
            DoNinjaAllKill ();
        } else if (isOnHClearGummy || isOnVClearGummy) {
            DoNinjaCrossKill ();
        } else {
            DoNinjaRegularKill ();
        }
		Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
    }

    private void DoNinjaRegularKill () {
		// Selected Column
		BoardNode StartNode = state.SuperGummyManager.selectedBoardNode;
		// The column is walked in two interleaved passes. With interKillTime 0.06 the downward
		// pass starts on the selected node itself at 0.06, then 0.12 and 0.18 below it; the upward
		// pass starts half a step later at the node above, at 0.09 then 0.15, so removals
		// alternate above and below every 0.03 seconds.
		BoardNode node = StartNode;
        float time = 0f;
        while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.BottomLink;
		}
        time = interKillTime/2f;
        node = StartNode.TopLink; 
		while(node != null) {
            time += interKillTime;
			RemoveGummy (node.CurrentGummy, time);
			node = node.TopLink;
		}
    }

    private void DoNinjaCrossKill () {

		BoardNode StartNode = state.SuperGummyManager.selectedBoardNode;

		// Selected Column
		BoardNode node = StartNode;
        float time = 0f;
        while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.BottomLink;
		}
        time = interKillTime/2f;
		node = StartNode.TopLink;
        while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.TopLink;
		}
        
		// Selected Row
        time = interKillTime/2f;
		// The row passes start at the neighbours rather than the selected node, so that node is
		// queued only once, by the column pass; with interKillTime 0.06 the first cell on each
		// side goes at 0.09.
		node = StartNode.RightLink;
		while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.RightLink;
		}
        time = interKillTime/2f;
		node = StartNode.LeftLink;
        while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.LeftLink;
		}

    }

    /// <summary>
    /// Same column and row walks as DoNinjaCrossKill, plus the four diagonals, each also starting
    /// half a step in.
    /// </summary>
    private void DoNinjaAllKill () {

		BoardNode StartNode = state.SuperGummyManager.selectedBoardNode;

		// Selected Column
		BoardNode node = StartNode;
        float time = 0f;
        while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.BottomLink;
		}
        time = interKillTime/2f;
		node = StartNode.TopLink;
        while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.TopLink;
		}
        
		// Selected Row
        time = interKillTime/2f;
		node = StartNode.RightLink;
		while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.RightLink;
		}
        time = interKillTime/2f;
		node = StartNode.LeftLink;
        while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.LeftLink;
		}
       
		// Selected Diagonals
        time = interKillTime/2f;
		node = StartNode.TopLeftLink;
		while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.TopLeftLink;
		}
        time = interKillTime/2f;
		node = StartNode.TopRightLink;
		while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.TopRightLink;
		}
        time = interKillTime/2f;
		node = StartNode.BottomLeftLink;
		while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.BottomLeftLink;
		}
        time = interKillTime/2f;
		node = StartNode.BottomRightLink;
		while(node != null) {
            time += interKillTime;
            RemoveGummy (node.CurrentGummy, time);
			node = node.BottomRightLink;
		}

    }

}
