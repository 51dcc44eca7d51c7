/// <summary>
/// A SkillData row: a hero's or ally's own skill.
/// </summary>
public class SkillInfo : BaseSkillInfo
{
	public int NeedGauge;		// mana the skill costs
}
