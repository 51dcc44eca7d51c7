/// <summary>
/// An actor's HP and mana with their maximums.
/// </summary>
public class CStats
{
	public int HP;
	public int MaxHP;
	public int Mana;
	public int MaxMana;

	public CStats Clone()
	{
		return (CStats)MemberwiseClone();
	}
}
