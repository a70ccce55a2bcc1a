// Stand-in for NGUI: EventDelegate, a callback kept in a list and run when the list is executed.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;
	public bool oneShot;
	// a link the editor saved: a method of a script, by name
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	internal EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public void Execute()
	{
		if (mCallback != null) mCallback();
		else if (mTarget) Engine.Call(mTarget, mMethodName, null, false);
	}

	/// Adds the callback unless the list holds it already; returns the entry that runs it.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.mCallback == callback) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	/// As Add, and a one-shot entry is removed from the list once it has run.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		EventDelegate del = Add(list, callback);
		if (del != null) del.oneShot = oneShot;
		return del;
	}

	/// Runs every entry; entries may add or remove entries while the list runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null)
			{
				d.Execute();
				if (d.oneShot) list.Remove(d);
			}
	}
}
