/*
 * Every public setter ends in the protected SetSkill, directly or through the (info, level)
 * overload that looks up that level's effect; that method stores the info, sets the sprite from
 * the effect's icon and always shows the label with the effect's level.
 */
using UnityEngine;

// A skill's icon at a level: the level effect's icon and "Lv N".
public class SkillIcon : BaseIcon
{
	public UILabel m_lblLevel;

	protected BaseSkillInfo m_skill_info;

	public virtual void SetSkillByID(string id, int level)
	{
		BaseSkillInfo info = SkillData.GetData(id);
		SetSkill(info, info.GetLevelEffect(level));
	}

	public void SetSkill(TeamSkill skill)
	{
		SetSkill(skill.GetData(), skill.GetLvInfo());
	}

	public void SetSkill(CSkill skill)
	{
		SetSkill(skill.SkillInfo, skill.Level);
	}

	public virtual void SetSkill(BaseSkillInfo info, int level)
	{
		SetSkill(info, info.GetLevelEffect(level));
	}

	// Level 0 hides the level label.
	public void SetLevel(int level)
	{
		// Call after SetSkill, which re-shows the label; the text is written even when hidden,
		// e.g. "Lv 0".
		m_lblLevel.gameObject.SetActive(level != 0);
		m_lblLevel.text = "Lv " + level;
	}

	protected virtual void SetSkill(BaseSkillInfo info, SkillLevelEffect levelEffect)
	{
		m_skill_info = info;
		SetBaseSprite(levelEffect.Icon);
		m_lblLevel.gameObject.SetActive(true);
		m_lblLevel.text = "Lv " + levelEffect.Level;
	}
}
