/// <summary>
/// An AccountLevelExpData row; PK is the level. The level spans the account exp from MinExp up to
/// Exp, both counted from the start.
/// </summary>
public class AccountLevelExpInfo : GameInfo
{
	public int MinExp;
	public int Exp;
}
