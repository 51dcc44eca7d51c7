/// <summary>
/// A hero's or ally's skill mastery cost by level (SkillUpgradeChargeInfo.json).
/// </summary>
public class SkillUpgradeChargeData : GameData<SkillUpgradeChargeData, SkillUpgradeChargeInfo>
{
	// The row of that level; null past the last level.
	public static SkillUpgradeChargeInfo GetData(int level)
	{
		return InfoList.Find(info => info.Level == level);
	}
}
