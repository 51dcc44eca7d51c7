// Stand-in for NGUI's UIPopupList: holds its items and the selected value; setting the value fires onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string m_Value;

	// Adds a choice to the end of the list; the selection stays.
	public void AddItem(string text)
	{
		items.Add(text);
	}

	public string value
	{
		get { return m_Value; }
		set
		{
			if (m_Value == value)
				return;
			m_Value = value;
			if (onChange == null)
				return;
			UIPopupList previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}
