using UnityEngine;

/// <summary>
/// Details of one of the player's characters: name, level, grade, job and element. Its equipment and
/// skill tabs are the detail info scripts. m_Instance is the open one.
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
	public DetailInfo_EquipInfo m_EquipInfo;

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
	}
}
