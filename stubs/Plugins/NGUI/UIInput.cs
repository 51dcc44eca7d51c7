// Stand-in for NGUI's UIInput: holds the text typed into it; a change fires onChange with current set.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The input whose onChange is running.
	public static UIInput current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string m_Value = "";

	public string value
	{
		get { return m_Value; }
		set
		{
			value = value ?? "";
			if (m_Value == value)
				return;
			m_Value = value;
			if (current != null)
				return;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
	}
}
