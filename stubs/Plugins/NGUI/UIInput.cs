// Stand-in for NGUI's UIInput: holds the text typed into it and shows it on its label (and the placeholder shown while it is empty); a change fires onChange with current set.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The input whose onChange is running.
	public static UIInput current;

	// The label that shows the text.
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string m_Value = "";
	[SerializeField] string m_DefaultText = "";

	// The placeholder shown while nothing is typed; it is not the value.
	public string defaultText
	{
		get { return m_DefaultText; }
		set { m_DefaultText = value ?? ""; }
	}

	public string value
	{
		get { return m_Value; }
		set
		{
			value = value ?? "";
			if (m_Value == value)
				return;
			m_Value = value;
			if (label != null)
				label.text = value;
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
