/// <summary>
/// A party room player's battle state: the revives it has left.
/// </summary>
public class PartyBattleMeta
{
	public int revival_count;
}
