/// <summary>
/// An enemy monster in battle.
/// </summary>
public class CMonster : CActor
{
}
