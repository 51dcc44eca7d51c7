// Stand-in for NGUI's UIToggle: holds its on/off state; a click flips it, and a change fires onChange with current set. Before it starts, a value only sets startsActive, and Start applies that.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// The toggle whose onChange is running.
	public static UIToggle current;

	// Of the enabled toggles that share a group other than 0, one at most is on.
	public int group;
	static List<UIToggle> ms_Enabled = new List<UIToggle>();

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

	void OnEnable()
	{
		ms_Enabled.Add(this);
	}

	void OnDisable()
	{
		ms_Enabled.Remove(this);
	}

	// A click flips the toggle while it is enabled; one that is on in a group stays on.
	void OnClick()
	{
		if (enabled && !(group != 0 && value))
			value = !value;
	}

	void Set(bool state)
	{
		if (m_IsActive == state)
			return;
		m_IsActive = state;
		if (state && group != 0)
		{
			foreach (UIToggle other in ms_Enabled.ToArray())
			{
				if (other != this && other.group == group && other.m_Started)
					other.Set(false);
			}
		}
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
