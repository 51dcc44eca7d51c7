/// <summary>
/// A team skill's mastery cost at a level; its own type gives the team skills' table its own file,
/// TeamSkillUpgradeChargeInfo.json.
/// </summary>
public class TeamSkillUpgradeChargeInfo : SkillUpgradeChargeInfo
{
}
