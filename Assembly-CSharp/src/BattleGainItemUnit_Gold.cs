using UnityEngine;

// The gold gained so far.
public class BattleGainItemUnit_Gold : GainItemUnit
{
	public void SetValue(int value)
	{
		m_Value = 0;
		AddValue(value);
	}

	public int GetValue()
	{
		return m_Value;
	}
}
