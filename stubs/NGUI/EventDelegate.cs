// Stand-in for NGUI: EventDelegate, a callback kept in a list (onFinished, onClick...).
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private Callback _callback;

	public EventDelegate(Callback call)
	{
		_callback = call;
	}

	public void Execute()
	{
		if (_callback != null) _callback();
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// Copied so that a callback may change the list.
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}
}
