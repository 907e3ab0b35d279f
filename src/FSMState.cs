/*
 * Base for states driven by FiniteStateMachine, which sets Owner when the state is added and then
 * calls Enter, Execute and Exit.
 */
using UnityEngine;
using System;
using LitJson;

public abstract class FSMState<T> : MonoBehaviour
{
	[HideInInspector]
	public T Owner;
	
	public abstract void Enter(Enum previousState);

	public abstract void Execute();

	public abstract void Exit(Enum nextState);

	public void SetOwner(T owner)
	{
		Owner = owner;
	}

	/// <summary>
	/// Opens a JSON object and writes the class name, but leaves the object open for the caller or
	/// an override to close.
	/// </summary>
	public virtual void ToJson(JsonWriter JW)
	{
		JW.WriteObjectStart();
		JW.WritePropertyName("classname");
		JW.Write(this.GetType().FullName);
	}

	public virtual void FromJSON(JsonReader JR)
	{
	}
}
