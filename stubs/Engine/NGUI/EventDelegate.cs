// Stands in for NGUI's EventDelegate: a callback kept in a tween's or animation's onFinished list.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback callback)
	{
		mCallback = callback;
	}

	public void Execute()
	{
		if (mCallback != null)
			mCallback();
	}

	/// <summary>
	/// Adds the callback unless the list already holds it (same method on the same object), as NGUI does.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].mCallback == callback)
				return list[i];
		}
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	/// <summary>
	/// Calls each callback of the list in order; a callback may change the list meanwhile.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; i++)
			copy[i].Execute();
	}
}
