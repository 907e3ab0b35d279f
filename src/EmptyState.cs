using UnityEngine;
using System;

/// <summary>
/// A state that does nothing
/// </summary>
public class EmptyState : FSMState<GameManager>
{
	public override void Enter (Enum previousState)
	{

	}


	public override void Execute ()
	{

	}


	public override void Exit (Enum nextState)
	{

	}
}
