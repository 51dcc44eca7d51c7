using UnityEngine;

// The gold gained so far.
public class BattleGainItemUnit_Gold : GainItemUnit
{
	public int GetValue()
	{
		return m_Value;
	}
}
