using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using fastJSON;

/// <summary>
/// Team setting: the current party group's members, or its team skill. The members stand in the
/// team slots (TeamSlot3D, the children of m_gridSlots, one a party slot; the grid's parent, this
/// popup, is where they are dropped): a member dropped on another slot changes places with it, one
/// dropped outside the popup leaves the team (the leader stays). The skill tab lists the team
/// skills (m_SkillList); an owned one dropped on m_TeamSkillArea becomes the team's. Each change is
/// saved at once. Closing it dispatches "PopMyInfoTeamSetting destroy".
/// </summary>
public class PopMyInfoTeamSetting : A2X_PopupBase
{
	public static PopMyInfoTeamSetting m_Instance = null;

	// Set before Pop to open on the team skill tab; Pop uses it up.
	public static bool m_StartOpenSkill = false;

	public UILabel m_lblTeam;
	public UILabel m_lblMembers;
	public UILabel m_lblTeamSkill;
	public UIButton m_btnClose;
	public UIGrid m_gridSlots;
	public TeamSettingSkillList m_SkillList;
	// The team's skill, where a card is dropped.
	public UIWidget m_TeamSkillArea;
	public TeamSkillCard m_TeamSkillCard;

	List<TeamSlot3D> m_Slots = new List<TeamSlot3D>();
	PartyGroup m_group;

	public static PopMyInfoTeamSetting Pop(MonoBehaviour under = null)
	{
		PopMyInfoTeamSetting ui = AddUI<PopMyInfoTeamSetting>("Prefabs/In_Asset/NGUI/PartyManager/PopMyInfoTeamSetting", true);
		ui.SetData(PlayerHeros.partyGroup, m_StartOpenSkill);
		m_StartOpenSkill = false;
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	/// <summary>
	/// Saves group as the account's current party group on the server; onRecv gets the rcode.
	/// </summary>
	public static void SendCurGroupInfo(PartyGroup group, Action<int> onRecv)
	{
		ClientNet.webServer.REQ_GroupUpdate(group, (int rcode, JsonData data) =>
		{
			if (rcode == 0)
				PlayerHeros.Account.group_num = group.Index;
			if (onRecv != null)
				onRecv(rcode);
		});
	}

	void Awake()
	{
		m_Instance = this;
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
		foreach (Transform child in m_gridSlots.GetChildList())
			m_Slots.Add(child.GetComponent<TeamSlot3D>());
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_Instance == this)
			m_Instance = null;
		EventManager.dispatchEvent("PopMyInfoTeamSetting destroy");
	}

	void SetData(PartyGroup group, bool isSkillTab)
	{
		m_group = group;
		m_gridSlots.gameObject.SetActive(!isSkillTab);
		m_SkillList.gameObject.SetActive(isSkillTab);
		m_TeamSkillArea.gameObject.SetActive(isSkillTab);

		// Groups are 1-based: group 1 is team A.
		m_lblTeam.text = ((char)('A' + group.Index - 1)).ToString();
		if (isSkillTab)
			m_SkillList.SetData();
		Refresh();
	}

	void Refresh()
	{
		m_lblTeamSkill.text = m_group.team_skill_id;
		TeamSkill teamSkill = PlayerTeamSkillList.GetTeamSkill(m_group.team_skill_id);
		if (teamSkill != null)
			m_TeamSkillCard.SetData(teamSkill);

		StringBuilder members = new StringBuilder();
		for (int i = 0; i < m_group.Members.Length; ++i)
		{
			if (i < m_Slots.Count)
				m_Slots[i].SetActor(m_group.Members[i], i);
			if (m_group.Members[i] == null)
				continue;
			if (members.Length > 0)
				members.Append('\n');
			members.Append(m_group.Members[i].Status.NAME);
		}
		m_lblMembers.text = members.ToString();
	}

	// The slot's member was dropped outside the slots: it leaves the team, unless it is the leader.
	public void SetSlotEmpty(TeamSlot3D slot)
	{
		if (slot.isLeader())
			return;
		m_group.Members[m_Slots.IndexOf(slot)] = null;
		Save();
	}

	// The slot was dropped among the slots: it changes places with the slot it was dropped on.
	public void SetSlotMoved(TeamSlot3D slot)
	{
		TeamSlot3D target = UI_Utill.GetComponentToParent<TeamSlot3D>(UICamera.hoveredObject);
		if (target == null || target == slot)
			return;
		int from = m_Slots.IndexOf(slot);
		int to = m_Slots.IndexOf(target);
		CAlly moved = m_group.Members[from];
		m_group.Members[from] = m_group.Members[to];
		m_group.Members[to] = moved;
		Save();
	}

	// A team skill card was dropped on the team's skill.
	public void SetTeamSkill(TeamSkill skill)
	{
		m_group.team_skill_id = skill.Id;
		Save();
	}

	void Save()
	{
		Refresh();
		SendCurGroupInfo(m_group, null);
	}
}
