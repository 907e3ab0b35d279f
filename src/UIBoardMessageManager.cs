/*
 * Holds references to the board's message screens and effects and publishes itself through the
 * static Instance in Awake, so the last one to wake is the one reached. At Start it hides each of
 * the five play, result and out-of-moves or out-of-time screens that is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBoardMessageManager : MonoBehaviour
{
	public static UIBoardMessageManager Instance;
	
	public UISingleAnimationMessage ShuffelingMessage;
	public UISingleAnimationMessage LevelCompleteMessage;
	public UILevelPlayScreen LevelPlayMessage;
	public UILevelFailScreen LevelFailMessage;
	public UILevelWinScreen LevelWinMessage;
	public UIOutOfMovesScreen OutOfMovesMessage;
	public UIOutOfMovesScreen OutOfTimeMessage;
	public ParticleSystemsEffect levelCompleteEffect;
	public UISingleAnimatorMessage readySetGoMessage;
	
	public UISingleAnimationMessage CriticalMassMessage;
	public List<UISingleAnimationMessage> ExclemationMessages = new List<UISingleAnimationMessage>();
	
	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		// The null checks let a scene leave any of these screens unassigned.
		if(LevelPlayMessage != null)
		{
			LevelPlayMessage.gameObject.SetActive(false);
		}
		
		if(LevelFailMessage != null)
		{
			LevelFailMessage.gameObject.SetActive(false);
		}
		
		if(LevelWinMessage != null)
		{
			LevelWinMessage.gameObject.SetActive(false);
		}
		
		if(OutOfMovesMessage != null)
		{
			OutOfMovesMessage.gameObject.SetActive(false);
		}
		
		if(OutOfTimeMessage != null)
		{
			OutOfTimeMessage.gameObject.SetActive(false);
		}
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
