/// <summary>
/// A SoulStoneData row, keyed by the character grade it applies to.
/// </summary>
public class SoulStoneInfo
{
	public int Grade;
	public int SummonSoulstone;		// soulstones a summon takes
	public int EvolveGold;			// gold a summon or evolution costs
}
