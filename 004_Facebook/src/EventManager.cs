using UnityEngine;
using System;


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
