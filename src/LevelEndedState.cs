using UnityEngine;
using System;

/// <summary>
/// This gets called after the level has been won and scores have been tallied
/// </summary>
public class LevelEndedState : FSMState<GameManager>
{
    public override void Enter(Enum previousState)
    {
        
    }


    public override void Execute()
    {

    }


    public override void Exit(Enum nextState)
    {

    }
}
