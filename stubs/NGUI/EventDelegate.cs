// Stand-in for NGUI's EventDelegate: a list entry holding a parameterless callback.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	public Callback callback;
	public bool oneShot;

	public EventDelegate(Callback callback)
	{
		this.callback = callback;
	}

	public bool Execute()
	{
		if (callback == null)
			return false;
		callback();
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
