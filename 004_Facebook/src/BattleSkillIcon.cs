/// <summary>
/// A skill's icon on the battle panel; its tooltip (SkillToolTip) reads the skill and level shown.
/// The battle panel that holds it comes with the battle screens.
/// </summary>
public class BattleSkillIcon : SkillIcon
{
	public BaseSkillInfo SkillInfo
	{
		get { return m_skill_info; }
	}

	public int Level { get; private set; }

	public override void SetSkill(BaseSkillInfo info, int level)
	{
		Level = level;
		base.SetSkill(info, level);
	}
}
