/*
 * Replaces the gummy on the chosen board cell with this rainbow super, then acts on gummies
 * elsewhere that share the replaced gummy's type. StartSuper records that gummy's type and
 * special, releases it and empties its node, then slides this gummy onto the cell.
 * SlideTweenComplete branches on the recorded special. Radioactive and stripe send beams that turn
 * each plain same-type gummy into a block-clear or line-clear gummy before queueing it. Almighty
 * beams to every occupied cell, and a plain gummy removes every same-type gummy. Each path ends
 * with OutAnimationCo, which clears the selection and, unless the board state was already
 * switched, moves it to DO_SPECIALS.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RainbowGummySuper : BaseGummySuper {
	private BoardManager_SM Owner;
	private SuperGummyCharecter thisGummy;
	private DoSuperGummyDragDropBoardState state;

	public RainbowObject rainbowEfectObject;
	public BaseSpecialsEffect allmighty_effect;

	[SoundGroup]
	public string normalSG = "[None]";
	[SoundGroup]
	public string radioactiveSG = "[None]";
	[SoundGroup]
	public string stripeSG = "[None]";
	[SoundGroup]
	public string conversionSG = "[None]";
	[SoundGroup]
	public string almightySG = "[None]";

	public float scaleUpSuperSize = 2.8f;
	public float scaleUpSuperTime = 0.5f;

	/// <summary>
	/// Per-beam random ranges: a beam waits a start delay from the first pair, then runs for a
	/// duration from the second; in the removal paths its target is queued at the beam's midpoint.
	/// </summary>
	public float effectMinStartDelay = 0.1f;
	public float effectMaxStartDelay = 1.0f;
	public float effectMinDuration = 1f;
	public float effectMaxDuration = 1.5f;

	private bool isOnRadioactiveGummy;
	private bool isOnVClearGummy;
	private bool isOnHClearGummy;
	private bool isOnAllMightyGummy;
	/// <summary>
	/// Number of replace beams started and not yet finished; set by DoRadioactiveGummyReplace and
	/// DoLineGummyReplace and decremented in their completion coroutines.
	/// </summary>
	private int rainbowEffectCount;

	private BaseGummyCharecter.GummySpecialEnum selectedGummySpecial;
	private BaseGummyCharecter.GummyTypeEnum selectedGummType;

	public float scaleUpAllmightySize = 1.2f;
	public float outAnimationLength = 0.166666f;
    public string outAnimationName = "Rainbow_Out";

	void Start () {
		thisGummy = GetComponent<SuperGummyCharecter>();
		thisGummy.OnSpecialAnimationCompleteEvent = OnSuperAnimationComplete;
	}
	
	void Update () {
	
	}

	public override void StartSuper(BoardManager_SM owner, DoSuperGummyDragDropBoardState state){
		this.Owner = owner;
		this.state = state;

		// Type and special are copied before the gummy is released below, because the node is
		// emptied and later steps still need them to pick targets and replacement gummies.
		selectedGummySpecial = state.SuperGummyManager.selectedBoardGummy.GummySpecial;
		selectedGummType = state.SuperGummyManager.selectedBoardGummy.GummyType;

		isOnRadioactiveGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR;
		isOnHClearGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR;
		isOnVClearGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR;
		isOnAllMightyGummy = state.SuperGummyManager.selectedBoardGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.SUPER_CLEAR;

        if (isOnRadioactiveGummy || isOnHClearGummy || isOnVClearGummy || isOnAllMightyGummy)
        {
            AchievementManager.instance.Track(AchievementManager.EventNameEnum.SUPER_COMBO);
        }

		// Releasing the gummy and nulling the node frees the cell for this super, so the board
		// scans in the branches treat it as empty.
		Owner.ReleaseGummyOrItem (state.SuperGummyManager.selectedBoardGummy);
		state.SuperGummyManager.selectedBoardNode.CurrentGummy = null;
		thisGummy.Scale (owner.SuperGummyScale);

		Vector3 targetPos = new Vector3(state.SuperGummyManager.selectedBoardNode.transform.position.x, state.SuperGummyManager.selectedBoardNode.transform.position.y , transform.position.z);
		Go.to(transform, 0.1f, new GoTweenConfig().position(targetPos).onComplete(SlideTweenComplete));
		rainbowEffectCount = 0;
	}

	/// <summary>
	/// The two replace paths finish through their beam callbacks, while the two removal paths run
	/// as coroutines that wait for the longest beam.
	/// </summary>
	public void SlideTweenComplete(AbstractGoTween tween){
		
		if(isOnRadioactiveGummy){
			AudioManager.PlaySound(radioactiveSG);
			DoRadioactiveGummyReplace();
		}else if(isOnHClearGummy || isOnVClearGummy){
			AudioManager.PlaySound(stripeSG);
			DoLineGummyReplace();
		}else if(isOnAllMightyGummy){
			AudioManager.PlaySound(almightySG);
			StartCoroutine(DoRaindowRemoveAll());
		}else{
			AudioManager.PlaySound(normalSG);
			StartCoroutine(DoRaindowRemove());
		}
		
	}

	public override void ExecuteSuper(){}

	public override void EndeSuper(){}
	
	public void SlowScale(float scale) {
		thisGummy.transform.localScale = new Vector3(scale, scale, scale);
		foreach(ParticleSystemRef partSys in thisGummy.ParticleSystems){
			partSys.Scale(scale);
		}
		
		Go.to(thisGummy.transform, scaleUpSuperTime, new GoTweenConfig().scale(scale));
	}

	/// <summary>
	/// Queues every cell's gummy for removal at a random delay from 1 to 5 seconds, switches the
	/// board to DO_SPECIALS, and plays the out animation after one second without switching again.
	/// </summary>
	public IEnumerator DoAllmightyCombo(){
		SlowScale(Owner.SuperGummyScale * scaleUpAllmightySize);

		thisGummy.Special();
		
		BoardNode StartNode = state.SuperGummyManager.selectedBoardNode;
		float timelaps = 1;
		
		foreach(BoardNode n in Owner.BoardNodes){
			float time = Random.Range(1f, 5f);
			Owner.AddGummyToRemoveList(n.CurrentGummy, time);
		}
		
		Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
		
		yield return new WaitForSeconds(1);
		StartCoroutine(OutAnimationCo(false));
	}

	private IEnumerator DoRaindowRemoveAll () {
		List<BoardNode> selectedBoardNodes = new List<BoardNode>();

		// Only occupied cells are collected, so each beam has a gummy to remove; the cell this
		// super sits on was emptied in StartSuper and is not among them.
		foreach (BoardNode B in Owner.BoardNodes) {
			if (B.CurrentGummy != null) {
				selectedBoardNodes.Add(B);
			}
		}
		
		float longestAnimation = 0;
		foreach (BoardNode B in selectedBoardNodes) {
			float startDelay = Random.Range(effectMinStartDelay, effectMaxStartDelay);
			float duration = Random.Range(effectMinDuration, effectMaxDuration);
			longestAnimation = Mathf.Max(longestAnimation, startDelay + duration);

			if (rainbowEfectObject != null) {
				RainbowObject NewEffect = Instantiate(rainbowEfectObject);
				NewEffect.transform.position = transform.position + new Vector3(0,0,1);
				NewEffect.DoRainbowEfect(transform.position, B.transform.position, startDelay, duration);
			}

			// With startDelay 0.4 and duration 1.2 the gummy is queued at 1.0 seconds, and
			// longestAnimation becomes at least 1.6.
			Owner.AddGummyToRemoveList(B.CurrentGummy, startDelay + (duration/2));
		}

		thisGummy.Special();
		// The board switches state right away with the removals queued, so OutAnimationCo is told
		// not to switch again.
		Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);

		// Waiting for the largest start delay plus duration lets every beam finish before the out
		// animation plays.
		yield return new WaitForSeconds(longestAnimation);
		StartCoroutine(OutAnimationCo(false));
	}

	private IEnumerator DoRaindowRemove () {
		List<BoardNode> selectedBoardNodes = new List<BoardNode>();

		foreach (BoardNode B in Owner.BoardNodes) {
			// Targets are other gummies of the recorded type, whatever their special.
			if (B.CurrentGummy != null && B.CurrentGummy != state.SuperGummyManager.selectedBoardGummy && B.CurrentGummy.GummyType == selectedGummType) {
				selectedBoardNodes.Add(B);
			}
		}
		
		float longestAnimation = 0;
		foreach (BoardNode B in selectedBoardNodes) {
			float startDelay = Random.Range(effectMinStartDelay, effectMaxStartDelay);
			float duration = Random.Range(effectMinDuration, effectMaxDuration);
			longestAnimation = Mathf.Max(longestAnimation, startDelay + duration);

			if (rainbowEfectObject != null) {
				RainbowObject NewEffect = Instantiate(rainbowEfectObject);
				NewEffect.transform.position = transform.position + new Vector3(0,0,1);
				NewEffect.DoRainbowEfect(transform.position, B.transform.position, startDelay, duration);
			}

			Owner.AddGummyToRemoveList(B.CurrentGummy, startDelay + (duration/2));
		}

		thisGummy.Special();
		Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
		yield return new WaitForSeconds(longestAnimation);

		StartCoroutine(OutAnimationCo(false));
	}

	private void DoRadioactiveGummyReplace () {
		List<BoardNode> selectedBoardNodes = new List<BoardNode>();

		foreach (BoardNode B in Owner.BoardNodes) {
			// Only plain gummies of the recorded type are converted, so existing specials are left
			// as they are; the super's own node is excluded.
			if (B.CurrentGummy != null && B != state.SuperGummyManager.selectedBoardNode && B.CurrentGummy.GummyType == selectedGummType && B.CurrentGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE) {
				selectedBoardNodes.Add(B);
			}
		}
		
		float longestAnimation = 0;
		// The count only grows when an effect object exists; with no beam the out animation starts
		// at once.
		rainbowEffectCount = 0;
		thisGummy.Special();

		foreach (BoardNode B in selectedBoardNodes) {
			float startDelay = Random.Range(effectMinStartDelay, effectMaxStartDelay);
			float duration = Random.Range(effectMinDuration, effectMaxDuration);
			longestAnimation = Mathf.Max(longestAnimation, startDelay + duration);

			if (rainbowEfectObject != null) {
				RainbowObject NewEffect = Instantiate(rainbowEfectObject);
				NewEffect.transform.position = transform.position + new Vector3(0,0,1);
				// The callback goes on the beam's completion list, and TargetNode tells the
				// callback which cell to convert.
				EventDelegate.Add(NewEffect.OnComplete, new EventDelegate.Callback(OnRadioactiveRainbowComplete));
				NewEffect.TargetNode = B;
				NewEffect.DoRainbowEfect(transform.position, B.transform.position, startDelay, duration);
				rainbowEffectCount++;
			}
		}
		if (rainbowEffectCount == 0) {
			StartCoroutine(OutAnimationCo(true));
		}
	}

	/// <summary>
	/// The callback takes no argument, so the finished beam is read from RainbowObject.current and
	/// handed to the coroutine, which needs its target and start delay after its frame waits.
	/// </summary>
	private void OnRadioactiveRainbowComplete () {
		StartCoroutine(OnRadioactiveRainbowCompleteCO(RainbowObject.current));
	}

	private IEnumerator OnRadioactiveRainbowCompleteCO (RainbowObject R) {
		// Releases the target's gummy, requests a block-clear gummy of the recorded type at a
		// later frame end, and positions it after another frame end before queueing it.
		BoardNode B = R.TargetNode;
		Owner.ReleaseGummyOrItem(B.CurrentGummy);
		yield return new WaitForEndOfFrame();
		B.CurrentGummy = Owner.RequestGummy(selectedGummType, BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR);
		yield return new WaitForEndOfFrame();
		if (B.CurrentGummy == null) {
			Debug.LogError ("OnRadioactiveRainbowComplete() Did not get a gummy: " + selectedGummType +" of super: "+ BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR);
		} else {
			B.CurrentGummy.transform.position = Owner.ToRearVector3(B.transform.position);
		}
		// The converted gummy is queued with the beam's own start delay, so beams that started
		// later also set off their gummy later.
		Owner.AddGummyToRemoveList(B.CurrentGummy, R.startDelay);
		AudioManager.PlaySound(conversionSG);
		// Only the last beam to finish ends the super and switches the board state; the count drops
		// here, after the frame waits, so beams ending on near frames do not both see it reach zero.
		if (--rainbowEffectCount == 0) {
			StartCoroutine(OutAnimationCo(true));
		}
	}


	/// <summary>
	/// Same flow as DoRadioactiveGummyReplace, with line-clear replacements and
	/// OnLineRainbowComplete as the beam callback.
	/// </summary>
	private void DoLineGummyReplace () {
		List<BoardNode> selectedBoardNodes = new List<BoardNode>();
		
		foreach (BoardNode B in Owner.BoardNodes) {
			if (B.CurrentGummy != null && B != state.SuperGummyManager.selectedBoardNode && B.CurrentGummy.GummyType == selectedGummType && B.CurrentGummy.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE) {
				selectedBoardNodes.Add(B);
			}
		}

		thisGummy.Special();
		float longestAnimation = 0;
		rainbowEffectCount = 0;

		foreach (BoardNode B in selectedBoardNodes) {
			float startDelay = Random.Range(effectMinStartDelay, effectMaxStartDelay);
			float duration = Random.Range(effectMinDuration, effectMaxDuration);
			longestAnimation = Mathf.Max(longestAnimation, startDelay + duration);

			if (rainbowEfectObject != null) {
				RainbowObject NewEffect = Instantiate(rainbowEfectObject);
				NewEffect.transform.position = transform.position + new Vector3(0,0,1);
				EventDelegate.Add(NewEffect.OnComplete, new EventDelegate.Callback(OnLineRainbowComplete));
				NewEffect.TargetNode = B;
				NewEffect.DoRainbowEfect(transform.position, B.transform.position, startDelay, duration);
				rainbowEffectCount++;
			}
		}
		if (rainbowEffectCount == 0) {
			StartCoroutine(OutAnimationCo(true));
		}
	}

	private void OnLineRainbowComplete () {
		StartCoroutine(OnLineRainbowCompleteCO(RainbowObject.current));
	}

	private IEnumerator OnLineRainbowCompleteCO (RainbowObject R) {
		BoardNode B = R.TargetNode;
		Owner.ReleaseGummyOrItem(B.CurrentGummy);
		yield return new WaitForEndOfFrame();
		// Random.value lies in 0 to 1, so each converted gummy becomes vertical or horizontal with
		// about even odds.
		if (Random.value >= 0.5f) {
			B.CurrentGummy = Owner.RequestGummy(selectedGummType, BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR);
		} else {
			B.CurrentGummy = Owner.RequestGummy(selectedGummType, BaseGummyCharecter.GummySpecialEnum.HORIZONTAL_CLEAR);
		}
		yield return new WaitForEndOfFrame();
		if (B.CurrentGummy == null) {
			Debug.LogError ("OnRadioactiveRainbowComplete() Did not get a gummy: " + selectedGummType +" of super: "+ BaseGummyCharecter.GummySpecialEnum.VERTICAL_CLEAR);
		} else {
			B.CurrentGummy.transform.position = Owner.ToRearVector3(B.transform.position);
		}
		Owner.AddGummyToRemoveList(B.CurrentGummy, R.startDelay);
		AudioManager.PlaySound(conversionSG);
		if (--rainbowEffectCount == 0) {
			StartCoroutine(OutAnimationCo(true));
		}
	}

	private void OnSuperAnimationComplete(BaseGummyCharecter g) {
	}

	/// <summary>
	/// switchState is false when the calling path already moved the board to DO_SPECIALS, and true
	/// from the replace paths, which switch only here.
	/// </summary>
	private IEnumerator OutAnimationCo(bool switchState = true) {
        thisGummy.animation.Play(outAnimationName);
        // The selection is cleared only after outAnimationLength, so the selected node stays set
        // while the out animation plays.
        state.SuperGummyManager.selectedBoardNode.Hit();
        yield return new WaitForSeconds(outAnimationLength);
        state.SuperGummyManager.ClearSelection();
        if (switchState) {
            Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
        }
	}
}
