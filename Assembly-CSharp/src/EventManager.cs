using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Observer event. _data stays null when created without a payload.
/// </summary>
public class ZEvent
{
	//CallBack
	public Action<ZEvent> _callback;

	//ID
	public string _eventID;

	//data passed to observer
	public object _data = null;

	//constructure
	public ZEvent()
	{

	}

	public ZEvent(object data)
	{
		_data = data;
	}
}

class EventObj
{
	//callback function
	public object _tag;
	public Action<ZEvent> _callback;
}

/// <summary>
/// Static observer: listeners are kept per event id in the order they were added.
/// </summary>
public static class EventManager
{
	static Dictionary<string, List<EventObj>> ms_Listeners = new Dictionary<string, List<EventObj>>();

	public static void addEventListener(string eventID, Action<ZEvent> callback, object tag = null)
	{
		List<EventObj> list;
		if (!ms_Listeners.TryGetValue(eventID, out list))
		{
			list = new List<EventObj>();
			ms_Listeners.Add(eventID, list);
		}
		list.Add(new EventObj { _tag = tag, _callback = callback });
	}

	/// <summary>
	/// Removes the listener that received e.
	/// </summary>
	public static void removeEventListener(ZEvent e)
	{
		List<EventObj> list;
		if (ms_Listeners.TryGetValue(e._eventID, out list))
			list.RemoveAll(obj => obj._callback == e._callback);
	}

	public static void removeEventListenerByTag(string eventID, object tag)
	{
		List<EventObj> list;
		if (ms_Listeners.TryGetValue(eventID, out list))
			list.RemoveAll(obj => Equals(obj._tag, tag));
	}

	/// <summary>
	/// Removes the listeners of every event that were added with tag.
	/// </summary>
	public static void removeEventListenerByTag(object tag)
	{
		foreach (List<EventObj> list in ms_Listeners.Values)
			list.RemoveAll(obj => Equals(obj._tag, tag));
	}

	/// <summary>
	/// Whether a listener was added to eventID with tag.
	/// </summary>
	public static bool isHaveEventListener(string eventID, object tag)
	{
		List<EventObj> list;
		return ms_Listeners.TryGetValue(eventID, out list) && list.Exists(obj => Equals(obj._tag, tag));
	}

	/// <summary>
	/// Logs each event that has listeners, with their count and tags.
	/// </summary>
	public static void Log()
	{
		foreach (KeyValuePair<string, List<EventObj>> pair in ms_Listeners)
		{
			if (pair.Value.Count == 0)
				continue;
			A2X.Log("EventManager : " + pair.Key + " x" + pair.Value.Count + " [" + string.Join(", ", pair.Value.ConvertAll(obj => obj._tag == null ? "-" : obj._tag.ToString())) + "]");
		}
	}

	/// <summary>
	/// Each listener gets its own event. The list is copied first, so a listener may add or remove
	/// listeners while it runs.
	/// </summary>
	public static void dispatchEvent(string eventID, object data = null)
	{
		List<EventObj> list;
		if (!ms_Listeners.TryGetValue(eventID, out list))
			return;
		foreach (EventObj obj in list.ToArray())
		{
			ZEvent e = new ZEvent(data);
			e._eventID = eventID;
			e._callback = obj._callback;
			obj._callback(e);
		}
	}
}
