// The characters' levels (heroes and allies): each level's row, in ascending Level.
public class LevelExpData : GameData<LevelExpData, LevelExpInfo>
{
	protected override void PrepareData()
	{
		m_InfoList.Sort((a, b) => a.Level - b.Level);
	}

	// The highest level whose MinExp exp has reached; below every MinExp, the first level.
	public static int GetLvFromExp(int exp)
	{
		int level = InfoList[0].Level;
		for (int i = 1; i < InfoList.Count; ++i)
		{
			if (InfoList[i].MinExp > exp)
				break;
			level = InfoList[i].Level;
		}
		return level;
	}

	// Null past the table.
	public static LevelExpInfo GetData(int level)
	{
		return InfoList.Find(info => info.Level == level);
	}
}
