/*
 * Runs a state machine for an owner of type T, with states registered as FSMState components under
 * enum IDs. Each Update executes the optional global state and then the current state. ChangeState
 * only queues a switch, and the next Update applies it after both states have executed.
 * Registering a state also hands it the owner, and CleanUp exits both active states and forgets
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FiniteStateMachine<T>
{
	private T Owner;
	private Enum m_CurrentState;
	private Enum m_NextState;
	private Enum m_GlobalState;
	private Enum m_PreviousState;
	private Dictionary<Enum, FSMState<T>> m_States = new Dictionary<Enum, FSMState<T>>();


	public FiniteStateMachine(T owner)
	{
		Owner = owner;
	}


	public Enum CurrentState
	{
		get
		{
			return m_CurrentState;
		}
	}

	public Dictionary<Enum, FSMState<T>> states
	{
		get
		{
			return m_States;
		}
	}

	/// <summary>
	/// Returns null when the ID is unknown or when the stored state's runtime type is not exactly
	/// U, so a subclass of U does not match.
	/// </summary>
	public U GetState<U>(Enum StateID)
	where U : class
	{
		if(m_States.ContainsKey(StateID) == false)
		{
			return null;
		}

		if(m_States[StateID].GetType() != typeof(U))
		{
			return null;
		}

		return m_States[StateID] as U;
	}

	/// <summary>
	/// Takes the first non-null argument, so callers can list candidates in order of preference; a
	/// later call with the same ID replaces the earlier state.
	/// </summary>
	public void AddState(Enum StateID, params FSMState<T>[] NewStates)
    {
        FSMState<T> NewState = null;
        foreach(FSMState<T> State in NewStates)
        {
            if(State != null)
            {
                NewState = State;
                break;
            }
        }

        if(NewState == null)
        {
            Debug.LogError("FiniteStateMachine.AddState : State for ID " + StateID.ToString() + " is NULL. Did you forgrt to add it as a component ?");
            return;
        }

		NewState.SetOwner(Owner);
        m_States[StateID] = NewState;
    }

	public void SetOwner(T owner)
	{
		Owner = owner;
	}

	public void CleanUp()
	{
		// Each active state is exited with its own ID as the next-state argument.
		if(m_GlobalState != null && m_States.ContainsKey(m_GlobalState) == true)
		{
			m_States[m_GlobalState].Exit(m_GlobalState);
		}

		if(m_CurrentState != null && m_States.ContainsKey(m_CurrentState) == true)
		{
			m_States[m_CurrentState].Exit(m_CurrentState);
		}

		m_CurrentState = null;
		m_GlobalState = null;
		m_PreviousState = null;
	}

	public void SetGlobalState(Enum StateID)
	{
		m_GlobalState = StateID;

		if(m_GlobalState != null && m_States.ContainsKey(m_GlobalState) == true)
		{
			m_States[m_GlobalState].Enter(m_GlobalState);
		}
	}

	public void Update()
	{
		if(Owner == null)
		{
			return;
		}

		if(m_GlobalState != null && m_States.ContainsKey(m_GlobalState) == true)
		{
			m_States[m_GlobalState].Execute();
		}

		if(m_CurrentState != null && m_States.ContainsKey(m_CurrentState) == true)
		{
			m_States[m_CurrentState].Execute();
		}

		// Applies a queued switch from A to B as A.Exit(B), then B.Enter(A), with the previous
		// state recorded in between.
		if(m_NextState != null)
		{
			if(m_CurrentState != null && m_States.ContainsKey(m_CurrentState) == true)
			{
				m_States[m_CurrentState].Exit(m_NextState);
			}
			m_PreviousState = m_CurrentState;
			m_CurrentState = m_NextState;
			m_NextState = null;
			if(m_CurrentState != null && m_States.ContainsKey(m_CurrentState) == true)
			{
				m_States[m_CurrentState].Enter(m_PreviousState);
			}
		}

	}

	public void ChangeState(Enum NewState)
	{
		if(Owner == null)
		{
			return;
		}

		// Unknown IDs are rejected here, and this is the only place m_NextState is set, so Update
		// never switches to an unregistered state.
		if(m_States.ContainsKey(NewState) == false)
		{
			Debug.LogError("FiniteStateMachine.ChangeState: State for ID " + NewState.ToString() + " Does not exist. Did you forgrt to FiniteStateMachine.AddState ?");
			return;
		}

		m_NextState = NewState;
	}
}
