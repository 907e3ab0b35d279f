/*
 * Flies this object by tween to a board node's front position, then swaps that node's gummy for a
 * BLOCK_CLEAR gummy of the same type at the rear position. A static counter shared by all
 * instances tracks pieces in flight, and the last one to land moves the board to DO_SPECIALS.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShrapnelObject : MonoBehaviour {

	private BoardManager_SM Owner;
	private BoardNode Node;
	public ParticleSystem targetParticleSystem;

	public List<EventDelegate> OnComplete = new List<EventDelegate>();

	/// <summary>
	/// Rises in Convert and falls in TweenComplete, so it counts tweens still running.
	/// </summary>
	private static int shrapnelCount = 0; 
	void Start () {
		if(targetParticleSystem != null)
		{
			targetParticleSystem.Stop ();
		}
		

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Convert(BoardManager_SM owner, BoardNode node, float time = 0.1f)
	{
		Owner = owner;
		Node = node;
		
		shrapnelCount ++;
		
		Go.to (transform, time, new GoTweenConfig ().position (Owner.ToFrontVector3(Node.transform.position)).onComplete (TweenComplete));

		if(targetParticleSystem != null)
		{
			targetParticleSystem.Play ();
		}
		
	}

	public void TweenComplete(AbstractGoTween tween)
	{
		
		
		
		Owner.ReleaseGummyOrItem (Node.CurrentGummy);
		
		
		
		// The old gummy's type is read after its release, so the released object must still hold
		// it.
		Node.CurrentGummy = Owner.RequestGummy (Node.CurrentGummy.GummyType, BaseGummyCharecter.GummySpecialEnum.BLOCK_CLEAR);
		
		
		
		Node.CurrentGummy.transform.position = Owner.ToRearVector3(Node.transform.position);
		
		Debug.Log ("ShrapnelComplete " + shrapnelCount);
		
		
		shrapnelCount --;
		
		
		// With three pieces launched, only the third to land changes state.
		if(shrapnelCount == 0)
		{
			
			Owner.ChangeState(BoardManager_SM.StateIDs.DO_SPECIALS);
			
		}	
		
		
		Destroy(gameObject);
		
	}
}
