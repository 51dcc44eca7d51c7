using UnityEngine;
using fastJSON;

/// <summary>
/// A skill's reinforce screen: the skill at its level and its mastery against the next level's
/// target. Once the mastery is full, reinforcing raises it a level and shows the result. Works on
/// a character's skill (owner and CSkill) or on a team skill. MyInfo.ToLobby closes it with the
/// other lobby screens.
/// </summary>
public class PopSkillUpgrade : A2X_PopupBase
{
	public SkillIcon m_SkillIcon;
	public UILabel m_lblTitle;
	public UILabel m_lblLevel;
	public UILabel m_lblMastery;
	public UIButton m_btnReinforce;
	public UIButton m_btnClose;

	CAlly m_owner;
	CSkill m_skill;
	TeamSkill m_teamSkill;

	public static PopSkillUpgrade Pop(CAlly owner, CSkill skill, MonoBehaviour under)
	{
		PopSkillUpgrade ui = AddUI<PopSkillUpgrade>("Prefabs/In_Asset/NGUI/PartyManager/PopSkillUpgrade", true);
		ui.m_owner = owner;
		ui.m_skill = skill;
		ui.UpdateData();
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	public static PopSkillUpgrade Pop(TeamSkill skill, MonoBehaviour under)
	{
		PopSkillUpgrade ui = AddUI<PopSkillUpgrade>("Prefabs/In_Asset/NGUI/PartyManager/PopSkillUpgrade", true);
		ui.m_teamSkill = skill;
		ui.UpdateData();
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnReinforce.onClick, OnClickReinforce);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	void UpdateData()
	{
		SkillLevelEffect effect;
		SkillUpgradeChargeInfo next;
		int mastery;
		if (m_teamSkill != null)
		{
			m_SkillIcon.SetSkill(m_teamSkill);
			effect = m_teamSkill.GetLvInfo();
			next = TeamSkillUpgradeChargeData.GetData(m_teamSkill.Level + 1);
			mastery = m_teamSkill.Mastery;
		}
		else
		{
			m_SkillIcon.SetSkill(m_skill);
			effect = m_skill.LevelEffect;
			next = SkillUpgradeChargeData.GetData(m_skill.Level + 1);
			mastery = m_skill.Mastery;
		}
		m_lblTitle.text = effect.Name;
		m_lblLevel.text = "Lv " + effect.Level;
		// The last level has no next target, and reinforces no more.
		m_lblMastery.text = next != null ? mastery + "/" + next.TargetMastery : mastery.ToString();
		UI_Utill.ButtonEnable(m_btnReinforce, next != null && mastery >= next.TargetMastery);
	}

	void OnClickReinforce()
	{
		if (m_teamSkill != null)
		{
			ClientNet.webServer.REQ_SkillUpgradeTeam(m_teamSkill.Id, (int rcode, JsonData data) =>
			{
				if (rcode != 0)
					return;
				PlayerHeros.HeroSkillSetting(PlayerHeros.Player, data.GetObject("character"));
				if (PopMyInfoTeamSetting.m_Instance != null)
					PopMyInfoTeamSetting.m_Instance.m_SkillList.SetData();
				UpdateData();
				PopSkillReinforceResult.Pop(m_teamSkill, null, gameObject);
			});
		}
		else
		{
			ClientNet.webServer.REQ_SkillUpgrade(m_owner, m_skill.Index.ToString(), (int rcode, JsonData data) =>
			{
				if (rcode != 0)
					return;
				if (m_owner is CHero)
					PlayerHeros.HeroSkillSetting(m_owner as CHero, data.GetObject("character"));
				else
					PlayerHeros.AllySkillSetting(m_owner, data.GetObject("ally"));
				if (PopMyDetailInfo.m_Instance != null)
					PopMyDetailInfo.m_Instance.m_SkillInfo.UpdateData();
				UpdateData();
				PopSkillReinforceResult.Pop(m_skill, null, gameObject);
			});
		}
	}
}
