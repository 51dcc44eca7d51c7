/// <summary>
/// A skill's icon on the battle panel; while it is pressed its tooltip (SkillToolTip) shows the
/// skill and level shown.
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

	void OnPress(bool isPressed)
	{
		if (isPressed)
			SkillToolTip.ShowPopup(this);
		else
			SkillToolTip.HidePopup();
	}
}
