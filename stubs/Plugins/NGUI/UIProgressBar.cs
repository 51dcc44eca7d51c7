// Stand-in for NGUI's UIProgressBar: holds its 0-1 value; setting it fires onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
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
				EventDelegate.Execute(onChange);
		}
	}
}
