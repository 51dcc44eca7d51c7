using UnityEngine;

// One kind of gain (gold, elite points, ...) and the amount gained so far, in a label.
public class GainItemUnit : MonoBehaviour
{
	public UILabel m_lblValue;

	protected int m_Value = 0;

	public void AddValue(int value)
	{
		m_Value += value;
		m_lblValue.text = m_Value.ToString("#,0");
	}
}
