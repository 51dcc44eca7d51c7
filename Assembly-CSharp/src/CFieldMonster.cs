/// <summary>
/// A monster standing in the field, outside battle.
/// </summary>
public class CFieldMonster : CMonster
{
}
