/*
 * Tweens this object to a board node's front position, then plays an explosion effect and sound,
 * invokes OnComplete and destroys itself. Drop must be called first, because TweenComplete reads
 * the Owner and targetNode that Drop sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class CyborgBombObject : MonoBehaviour {
	
	//--- Object References ---//
	public ParticleSystemsEffect explosionParticleSystem;
	
	//--- Sound ---//
	[SoundGroup]
	public string explosionSG = "[None]";
	[SoundGroup]
	public string dropSG = "[None]";	
	
	//--- Variables ---//
	BoardManager_SM Owner;
	public BoardNode targetNode;
	public List<EventDelegate> OnComplete = new List<EventDelegate>();
	
	/// <summary>
	/// Shared by all instances: each Drop adds one and each completion subtracts one after logging.
	/// The logged value therefore counts the bombs still in flight, this one included.
	/// </summary>
	static int cyberBombCount = 0;  // for debug

	private static CyborgBombObject current = null;
	
	// Use this for initialization
	void Start () {
		
	}

	void Update () {

	}
	
	//-- Setting target to drop to and speed --//
	public void Drop(BoardManager_SM owner,BoardNode node, float time = .5f)
	{
		Owner = owner;
		targetNode = node;

		cyberBombCount++;
				
		Go.to(transform, time, new GoTweenConfig().position(Owner.ToFrontVector3(targetNode.transform.position), false).onComplete(TweenComplete));	
		
		AudioManager.PlaySound(dropSG);
	}	
	
	//--- delegate for tween complete ---//
	public void TweenComplete(AbstractGoTween tween)
	{
		// do the patitcle effect
		if (explosionParticleSystem != null)
		{
			explosionParticleSystem.Instantiate(null,Owner.ToFrontVector3(targetNode.transform.position),new Quaternion()).PlayAndDestory(); 
		}
		AudioManager.PlaySound(explosionSG);
		
		Debug.Log("Cybog Bomb Complete "+(cyberBombCount));
		cyberBombCount--;

		current = this;
		EventDelegate.Execute(OnComplete);
		current = null;
		Destroy(this.gameObject);
		
	}
}
