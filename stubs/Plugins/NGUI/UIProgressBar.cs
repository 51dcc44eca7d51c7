// Stand-in for NGUI's UIProgressBar: holds its 0-1 value; setting it fires onChange with current set.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	// The bar whose onChange is running.
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float m_Value = 1f;

	public float value
	{
		get { return m_Value; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (m_Value == val)
				return;
			m_Value = val;
			// As in NGUI, only an active and enabled bar notifies.
			if (isActiveAndEnabled)
				Notify();
		}
	}

	// Runs onChange with current set to this bar, unless another bar's onChange is already running.
	protected void Notify()
	{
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
