using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The skill tab of the character's details: its active skills by slot, each with its level and
/// mastery. A row opens the mastery upgrade; its reinforce button (btnReinforce) the reinforce.
/// </summary>
public class DetailInfo_SkillInfo : MonoBehaviour
{
	public CUIListView m_ListView;

	CAlly m_Actor;
	List<CSkill> m_Skills = new List<CSkill>();

	void Awake()
	{
		m_ListView.OnGetItemCount += () => m_Skills.Count;
		m_ListView.OnUpdateItem += OnUpdateItem;
		m_ListView.Init();
	}

	public void Initialize(CAlly actor)
	{
		m_Actor = actor;
		UpdateData();
	}

	/// <summary>
	/// Shows the skills as they are now (after an upgrade, for one).
	/// </summary>
	public void UpdateData()
	{
		m_Skills = m_Actor.Skill.ActiveSkills.OrderBy(pair => pair.Key).Select(pair => pair.Value).ToList();
		m_ListView.Refresh(true);
	}

	// A row: the skill's icon, its name, and "mastery / the next level's target" (the last level
	// shows its mastery alone).
	void OnUpdateItem(int index, GameObject go)
	{
		CSkill skill = m_Skills[index];
		go.transform.Find("SkillIcon").GetComponent<SkillIcon>().SetSkill(skill);
		go.transform.Find("lblName").GetComponent<UILabel>().text = skill.LevelEffect.Name;

		SkillUpgradeChargeInfo next = SkillUpgradeChargeData.GetData(skill.Level + 1);
		go.transform.Find("lblMastery").GetComponent<UILabel>().text = next != null ? skill.Mastery + "/" + next.TargetMastery : skill.Mastery.ToString();

		UIEventListener.Get(go).onClick = OnClickSkill;
		UIEventListener.Get(go.transform.Find("btnReinforce").gameObject).onClick = OnClickReinforce;
	}

	// Rows are named after the index they show.
	CSkill GetSkill(GameObject row)
	{
		return m_Skills[int.Parse(row.name)];
	}

	void OnClickSkill(GameObject row)
	{
		PopSkillMinorUpgrade.Pop(m_Actor, GetSkill(row), PopMyDetailInfo.m_Instance);
	}

	void OnClickReinforce(GameObject btn)
	{
		PopSkillUpgrade.Pop(m_Actor, GetSkill(btn.transform.parent.gameObject), PopMyDetailInfo.m_Instance);
	}
}
