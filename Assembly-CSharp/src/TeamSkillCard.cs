using UnityEngine;

/// <summary>
/// A team skill's card: icon, name and level. m_teamSkill is the player's own skill shown, null
/// for one not owned; a tap on an owned one opens its info.
/// </summary>
public class TeamSkillCard : MonoBehaviour
{
	public TeamSkillIcon m_icon;
	public UILabel m_lblName;
	public UILabel m_lblLevel;

	[HideInInspector]
	public TeamSkill m_teamSkill;

	public void SetData(TeamSkill skill)
	{
		SetData(skill.GetData(), skill.Level);
		m_teamSkill = skill;
	}

	public void SetData(TeamSkillInfo info, int level)
	{
		m_icon.SetSkillByID(info.Id, level);
		m_lblName.text = info.GetLevelEffect(level).Name;
		m_lblLevel.text = "Lv " + level;
	}

	// NGUI's click on the card.
	void OnClick()
	{
		if (m_teamSkill != null)
			PopTeamSkillInfo.Pop(m_teamSkill, this);
	}
}
