using UnityEngine;

/// <summary>
/// An owned team skill: icon, name, description, level and mastery. Its buttons open the mastery
/// upgrade and the reinforce.
/// </summary>
public class PopTeamSkillInfo : A2X_PopupBase
{
	public TeamSkillIcon m_icon;
	public UILabel m_lblName;
	public UILabel m_lblDesc;
	public UILabel m_lblMastery;
	public UIButton m_btnMastery;
	public UIButton m_btnReinforce;
	public UIButton m_btnClose;

	TeamSkill m_teamSkill;

	public static PopTeamSkillInfo Pop(TeamSkill skill, MonoBehaviour under)
	{
		PopTeamSkillInfo ui = AddUI<PopTeamSkillInfo>("Prefabs/In_Asset/NGUI/PartyManager/PopTeamSkillInfo", true);
		ui.m_teamSkill = skill;
		ui.UpdateData();
		UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnMastery.onClick, () => PopSkillMinorUpgrade.Pop(m_teamSkill, this));
		EventDelegate.Add(m_btnReinforce.onClick, () => PopSkillUpgrade.Pop(m_teamSkill, this));
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	/// <summary>
	/// Shows the skill as it is now (after an upgrade, for one).
	/// </summary>
	public void UpdateData()
	{
		SkillLevelEffect effect = m_teamSkill.GetLvInfo();
		m_icon.SetSkill(m_teamSkill);
		m_lblName.text = effect.Name;
		m_lblDesc.text = effect.Desc;
		SkillUpgradeChargeInfo next = TeamSkillUpgradeChargeData.GetData(m_teamSkill.Level + 1);
		m_lblMastery.text = next != null ? m_teamSkill.Mastery + "/" + next.TargetMastery : m_teamSkill.Mastery.ToString();
	}
}
