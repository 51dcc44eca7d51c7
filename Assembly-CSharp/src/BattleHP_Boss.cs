using System.Collections.Generic;
using UnityEngine;

// A boss's HP bar: besides the soonest skill turn, an icon per skill with the turns until it is used.
public class BattleHP_Boss : BattleHP
{
	public UIGrid m_SkillGrid;

	Dictionary<string, UILabel> m_SkillIcons = new Dictionary<string, UILabel>();

	public void SetSkillTurnCount(string skillId, int turnCount)
	{
		UILabel icon;
		if (!m_SkillIcons.TryGetValue(skillId, out icon))
		{
			GameObject go = new GameObject(skillId);
			go.transform.SetParent(m_SkillGrid.transform, false);
			icon = go.AddComponent<UILabel>();
			m_SkillIcons[skillId] = icon;
			m_SkillGrid.Reposition();
		}
		icon.text = turnCount.ToString();
	}

	// A skill used once (a condition skill) leaves the bar.
	public void RemoveSkillIcon(string skillId)
	{
		UILabel icon;
		if (m_SkillIcons.TryGetValue(skillId, out icon))
		{
			m_SkillIcons.Remove(skillId);
			Destroy(icon.gameObject);
			m_SkillGrid.Reposition();
		}
	}
}
