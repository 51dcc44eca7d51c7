using UnityEngine;

// A team skill's icon: read from the team-skill table, with its element's attribute icon.
public class TeamSkillIcon : SkillIcon
{
	public UISprite m_AttrSprite;

	public override void SetSkillByID(string id, int level)
	{
		BaseSkillInfo info = TeamSkillData.GetData(id);
		SetSkill(info, info.GetLevelEffect(level));
	}

	protected override void SetSkill(BaseSkillInfo info, SkillLevelEffect levelEffect)
	{
		base.SetSkill(info, levelEffect);
		m_AttrSprite.spriteName = "attribute_icon_" + info.eElementId.ToString().ToLower();
	}
}
