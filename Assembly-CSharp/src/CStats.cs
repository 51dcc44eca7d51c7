using System.Collections.Generic;
using Dalsanex.Net.Constants;

/// <summary>
/// An actor's HP and mana with their maximums, and its other stats by type.
/// </summary>
public class CStats
{
	public int HP;
	public int MaxHP;
	public int Mana;
	public int MaxMana;

	Dictionary<StatTypes, int> m_Values = new Dictionary<StatTypes, int>();

	// A stat by type; ST_HP is MaxHP, one not given is 0.
	public int this[StatTypes type]
	{
		get
		{
			if (type == StatTypes.ST_HP)
				return MaxHP;
			int value;
			m_Values.TryGetValue(type, out value);
			return value;
		}
		set
		{
			if (type == StatTypes.ST_HP)
				MaxHP = value;
			else
				m_Values[type] = value;
		}
	}

	public CStats Clone()
	{
		return (CStats)MemberwiseClone();
	}
}
