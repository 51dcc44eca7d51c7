using UnityEngine;

// The dungeon HUD's gains. What a dungeon run has brought is kept across the run's scenes (a help
// battle and back) until ClearCount ends the run.
public class BattleGainItemUI : MonoBehaviour
{
	static int ms_Gold = 0;
	// The HUD whose count carries over; ClearCount lets go of it.
	static BattleGainItemUI ms_Instance = null;

	public BattleGainItemUnit_Gold m_Gold;

	void Awake()
	{
		ms_Instance = this;
		m_Gold.AddValue(ms_Gold);
	}

	void OnDestroy()
	{
		if (ms_Instance == this)
		{
			ms_Gold = m_Gold.GetValue();
			ms_Instance = null;
		}
	}

	public static void ClearCount()
	{
		ms_Gold = 0;
		// The HUD still up belongs to the run that ended: it carries nothing over.
		ms_Instance = null;
	}
}
