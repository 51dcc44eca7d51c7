/// <summary>
/// A team skill's mastery cost by level (TeamSkillUpgradeChargeInfo.json).
/// </summary>
public class TeamSkillUpgradeChargeData : GameData<TeamSkillUpgradeChargeData, TeamSkillUpgradeChargeInfo>
{
	// The row of that level; null past the last level.
	public static TeamSkillUpgradeChargeInfo GetData(int level)
	{
		return InfoList.Find(info => info.Level == level);
	}
}
