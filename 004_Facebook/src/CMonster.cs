using Dalsanex.Net.Constants;

/// <summary>
/// An enemy monster in battle.
/// </summary>
public class CMonster : CActor
{
	public MonsterTypes Type;
}
