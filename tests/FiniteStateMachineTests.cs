/*
 * Checks when FiniteStateMachine applies a ChangeState and which ids it passes to Exit and Enter.
 * Machine registers a StateA and a StateB component in Awake and forwards Update to the machine.
 * Each Recorder logs its callbacks into Machine.log and asks for one change: StateA from Enter,
 * StateB from Execute. Each Frame.Step then shows one step of the A to B to A cycle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FiniteStateMachineTests
{
	enum Id { A, B }

	class Machine : MonoBehaviour
	{
		public FiniteStateMachine<Machine> fsm;
		public List<string> log = new List<string>();
		void Awake()
		{
			fsm = new FiniteStateMachine<Machine>(this);
			fsm.AddState(Id.A, GetComponent<StateA>());
			fsm.AddState(Id.B, GetComponent<StateB>());
		}
		void Update() { fsm.Update(); }
	}

	// Asks once for a change to `next`, in Enter (StateA) or in Execute (StateB).
	abstract class Recorder : FSMState<Machine>
	{
		public Enum next;
		/// <summary>
		/// Clearing next after the request keeps each recorder from asking twice, so StateA's later
		/// Enter(B) adds no change.
		/// </summary>
		protected void Ask() { if (next != null) { Owner.fsm.ChangeState(next); next = null; } }
		public override void Enter(Enum previousState) { Owner.log.Add(GetType().Name + ".Enter(" + previousState + ")"); if (this is StateA) Ask(); }
		public override void Execute() { Owner.log.Add(GetType().Name + ".Execute"); if (this is StateB) Ask(); }
		public override void Exit(Enum nextState) { Owner.log.Add(GetType().Name + ".Exit(" + nextState + ")"); }
	}
	class StateA : Recorder { }
	class StateB : Recorder { }

	[Fact]
	public void ChangesTakeEffectOnTheNextUpdateWithNextAndPreviousIds()
	{
		Frame.Reset();
		var go = new GameObject("Machine");
		var a = go.AddComponent<StateA>();
		var b = go.AddComponent<StateB>();
		// Added after both states, so the GetComponent calls in Machine's Awake find them; m.fsm
		// is used on the next lines.
		var m = go.AddComponent<Machine>();
		a.next = Id.B;
		b.next = Id.A;
		m.fsm.ChangeState(Id.A);

		Frame.Step(0.1f);
		// The first Enter has no previous state, so its id prints empty. StateA's request made in
		// Enter is not applied in this step.
		Assert.Equal(new[] { "StateA.Enter()" }, m.log);
		Assert.Equal(Id.A, m.fsm.CurrentState);

		m.log.Clear();
		Frame.Step(0.1f);
		// The request StateA made in Enter is applied only after its Execute on this step.
		Assert.Equal(new[] { "StateA.Execute", "StateA.Exit(B)", "StateB.Enter(A)" }, m.log);

		m.log.Clear();
		Frame.Step(0.1f);
		// StateB's request, made during Execute, is applied within the same step.
		Assert.Equal(new[] { "StateB.Execute", "StateB.Exit(A)", "StateA.Enter(B)" }, m.log);
		Assert.Equal(Id.A, m.fsm.CurrentState);
		Frame.Reset();
	}
}
