using UnityEngine;

/// <summary>
/// A character's stats: class, HP and mana, with what its items add beside them ("1200 (+50)").
/// </summary>
public class DetailInfo_StatusInfo : MonoBehaviour
{
	public UILabel m_lblClass;
	public UILabel m_lblHP;
	public UILabel m_lblMana;

	// itemStats is null when no items count.
	public void SetAllyData(AllyCharacterInfo info, CStats stats, CStats itemStats)
	{
		m_lblClass.text = info.ClassId;
		m_lblHP.text = StatText(stats.MaxHP, itemStats != null ? itemStats.MaxHP : 0);
		m_lblMana.text = StatText(stats.MaxMana, itemStats != null ? itemStats.MaxMana : 0);
	}

	static string StatText(int value, int added)
	{
		return added > 0 ? value + " (+" + added + ")" : value.ToString();
	}
}
