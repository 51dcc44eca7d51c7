using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Counts down on its label from m_Seconds, a whole second at a time; at 0 On_EndCountDown runs.
/// </summary>
public class TELSAVAN_CountDown : MonoBehaviour
{
	public UILabel m_Label;
	public int m_Seconds = 10;

	public Action On_EndCountDown;

	IEnumerator Start()
	{
		for (int remain = m_Seconds; remain > 0; --remain)
		{
			m_Label.text = remain.ToString();
			yield return new WaitForSeconds(1f);
		}
		m_Label.text = "0";
		if (On_EndCountDown != null)
			On_EndCountDown();
	}
}
