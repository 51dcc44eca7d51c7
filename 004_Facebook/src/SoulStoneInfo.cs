/// <summary>
/// A SoulStoneData row, keyed by the character grade it applies to.
/// </summary>
public class SoulStoneInfo
{
	public int Grade;
}
