// Stand-in for NGUI's UIScrollBar: a progress bar whose thumb covers barSize (0-1) of the track.
using UnityEngine;

public class UIScrollBar : UIProgressBar
{
	[SerializeField] float m_Size = 1f;

	public float barSize
	{
		get { return m_Size; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (m_Size == val)
				return;
			m_Size = val;
			// NGUI fires onChange for a new bar size too.
			if (isActiveAndEnabled)
				Notify();
		}
	}
}
