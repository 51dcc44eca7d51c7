using System;
using System.Text;
using UnityEngine;
using fastJSON;

/// <summary>
/// Team setting: the current party group's members, or its team skill. Its slots and skill list are
/// the team setting scripts. Closing it dispatches "PopMyInfoTeamSetting destroy".
/// </summary>
public class PopMyInfoTeamSetting : A2X_PopupBase
{
	// Set before Pop to open on the team skill tab; Pop uses it up.
	public static bool m_StartOpenSkill = false;

	public UILabel m_lblTeam;
	public UILabel m_lblMembers;
	public UILabel m_lblTeamSkill;
	public GameObject m_goTeamTab;
	public GameObject m_goSkillTab;
	public UIButton m_btnClose;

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
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		EventManager.dispatchEvent("PopMyInfoTeamSetting destroy");
	}

	void SetData(PartyGroup group, bool isSkillTab)
	{
		m_goTeamTab.SetActive(!isSkillTab);
		m_goSkillTab.SetActive(isSkillTab);

		// Groups are 1-based: group 1 is team A.
		m_lblTeam.text = ((char)('A' + group.Index - 1)).ToString();
		m_lblTeamSkill.text = group.team_skill_id;

		StringBuilder members = new StringBuilder();
		for (int i = 0; i < group.Members.Length; ++i)
		{
			if (group.Members[i] == null)
				continue;
			if (members.Length > 0)
				members.Append('\n');
			members.Append(group.Members[i].Status.NAME);
		}
		m_lblMembers.text = members.ToString();
	}
}
