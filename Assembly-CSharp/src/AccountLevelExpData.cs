/// <summary>
/// The account levels; GetData(level) finds a level's row by its PK.
/// </summary>
public class AccountLevelExpData : GameData_EX<AccountLevelExpData, AccountLevelExpInfo>
{
	protected override void PrepareData()
	{
		// Ascending MinExp, which GetLvFromExp walks.
		m_InfoList.Sort((a, b) => a.MinExp - b.MinExp);
	}

	/// <summary>
	/// The highest level whose MinExp exp has reached, e.g. 150 gives 2 when levels 1, 2, 3 start
	/// at 0, 100 and 300; below every MinExp, the first level.
	/// </summary>
	public static int GetLvFromExp(int exp)
	{
		int level = InfoList[0].PK;
		for (int i = 1; i < InfoList.Count; ++i)
		{
			if (InfoList[i].MinExp > exp)
				break;
			level = InfoList[i].PK;
		}
		return level;
	}

	/// <summary>
	/// The top level: the one with the highest MinExp.
	/// </summary>
	public static int GetMaxLv()
	{
		return InfoList[InfoList.Count - 1].PK;
	}
}
