// Stand-in for NGUI's EventDelegate: the NGUI asset is not to be had here.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;
	readonly bool oneShot;

	EventDelegate(Callback callback, bool oneShot)
	{
		this.callback = callback;
		this.oneShot = oneShot;
	}

	public static void Set(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		list.Clear();
		list.Add(new EventDelegate(callback, oneShot));
	}

	/// <summary>
	/// Runs each callback of the list; one-shot ones are removed first.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate item in list.ToArray())
		{
			if (item.oneShot)
			{
				list.Remove(item);
			}

			item.callback();
		}
	}
}
