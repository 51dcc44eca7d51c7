using UnityEngine;
using fastJSON;

/// <summary>
/// Details of one of the player's characters: name, level, grade, job and element. Its equipment,
/// skill and growth tabs are the detail info scripts; the evolve button evolves it. m_Instance is
/// the open one.
/// </summary>
public class PopMyDetailInfo : A2X_PopupBase
{
	public static PopMyDetailInfo m_Instance = null;

	public UILabel m_lblName;
	public UILabel m_lblLevel;
	public UILabel m_lblGrade;
	public UILabel m_lblJob;
	public UILabel m_lblElement;
	public UIButton m_btnClose;
	public UIButton m_btnEvolution;
	public DetailInfo_EquipInfo m_EquipInfo;
	public DetailInfo_SkillInfo m_SkillInfo;
	public DetailInfo_GrowUp m_GrowUpInfo;

	CAlly m_actor;

	public static PopMyDetailInfo Pop(CAlly actor)
	{
		PopMyDetailInfo ui = AddUI<PopMyDetailInfo>("Prefabs/In_Asset/NGUI/PartyManager/PopMyDetailInfo", true);
		ui.m_actor = actor;
		ui.UpdateData();
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		m_Instance = this;
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
		EventDelegate.Add(m_btnEvolution.onClick, OnClickEvolution);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_Instance == this)
			m_Instance = null;
	}

	/// <summary>
	/// Shows the character as it is now (after an evolution, for one).
	/// </summary>
	public void UpdateData()
	{
		CStatus status = m_actor.Status;
		m_lblName.text = status.NAME;
		m_lblLevel.text = status.LV.ToString();
		m_lblGrade.text = status.GRADE.ToString();
		m_lblJob.text = status.JOB;
		m_lblElement.text = status.ATTR;
		m_EquipInfo.Initialize(m_actor);
		m_SkillInfo.Initialize(m_actor);
		m_GrowUpInfo.Initialize(m_actor);
	}

	// Evolution to the next grade takes the character's soulstones and gold (SoulStoneData of its
	// grade); the server takes them, then the evolution plays.
	void OnClickEvolution()
	{
		ClientNet.webServer.REQ_AllyEvolution(m_actor, (int rcode, JsonData data) =>
		{
			if (rcode != 0)
				return;
			PlayerHeros.Account.SetData(data.GetObject("account"), true);
			UI_Utill.MakeDeleteItemList(data, true);
			m_actor.Status.GRADE = data.GetInt("grade");
			PopAllyEvolution.Pop(m_actor, this, null);
		});
	}
}
