// Stand-in for NGUI's EventDelegate: a list entry holding a parameterless callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Like NGUI it keeps the target and method name, so a copied (Instantiated) list calls the copy's own method;
// a lambda keeps no target and is left out of a copy, as in NGUI.
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	[NonSerialized] Callback cached;

	EventDelegate()
	{
	}

	public EventDelegate(Callback callback)
	{
		cached = callback;
		if (callback != null && callback.Target is MonoBehaviour)
		{
			target = (MonoBehaviour)callback.Target;
			methodName = callback.Method.Name;
		}
	}

	public Callback callback
	{
		get
		{
			if (cached == null && target != null && methodName != null)
			{
				for (Type t = target.GetType(); t != null && cached == null; t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m != null && m.ReturnType == typeof(void))
						cached = (Callback)Delegate.CreateDelegate(typeof(Callback), target, m);
				}
			}
			return cached;
		}
	}

	public bool Execute()
	{
		Callback c = callback;
		if (c == null)
			return false;
		c();
		return true;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null || callback == null)
			return null;
		foreach (EventDelegate d in list)
			if (d != null && d.callback == callback)
				return d;
		EventDelegate added = new EventDelegate(callback);
		added.oneShot = oneShot;
		list.Add(added);
		return added;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
			return false;
		int i = list.FindIndex(d => d != null && d.callback == callback);
		if (i < 0)
			return false;
		list.RemoveAt(i);
		return true;
	}

	// Runs each entry in order; an entry removed by an earlier callback is skipped, one added
	// meanwhile waits for the next call.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d == null || !list.Contains(d))
				continue;
			if (d.oneShot)
				list.Remove(d);
			d.Execute();
		}
	}
}
