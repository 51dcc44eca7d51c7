// Stand-in for NGUI's UIToggle: holds its on/off state; a change fires onChange with current set. Before it starts, a value only sets startsActive, and Start applies that.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// The toggle whose onChange is running.
	public static UIToggle current;

	// The state the toggle takes when it starts.
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool m_IsActive = true;
	bool m_Started;

	public bool value
	{
		get { return m_Started ? m_IsActive : startsActive; }
		set
		{
			if (!m_Started)
				startsActive = value;
			else
				Set(value);
		}
	}

	// As in NGUI, starting from the opposite state, so onChange fires once for the starting state.
	void Start()
	{
		if (m_Started)
			return;
		m_IsActive = !startsActive;
		m_Started = true;
		Set(startsActive);
	}

	void Set(bool state)
	{
		if (m_IsActive == state)
			return;
		m_IsActive = state;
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
