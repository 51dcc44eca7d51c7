using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks which character of the party tries a costume on: one row a member; the one clicked shows the costume
/// as a preview (nothing is bought or worn).
/// </summary>
public class PopSelectChar : A2X_PopupBase
{
	public UILabel m_lblName;
	public UIGrid m_gridChar;
	public GameObject m_charTemplate;
	public UIButton m_btnClose;

	CostumeInfo m_info;
	List<CAlly> m_chars = new List<CAlly>();

	public static PopSelectChar Pop(A2X_UI_Base under)
	{
		PopSelectChar ui = AddUI<PopSelectChar>("Prefabs/In_Asset/NGUI/Shop/PopSelectChar");
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		m_charTemplate.SetActive(false);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	public void SetData(CostumeInfo info)
	{
		m_info = info;
		m_lblName.text = info.Id;
		foreach (CAlly member in PlayerHeros.PlayMember)
		{
			if (member == null)
				continue;
			GameObject row = NGUITools.AddChild(m_gridChar.gameObject, m_charTemplate);
			row.name = m_chars.Count.ToString("00");
			row.SetActive(true);
			UI_Utill.GetComponentRecursively<UILabel>(row).text = member.Status.NAME;
			m_chars.Add(member);
		}
		m_gridChar.Reposition();
	}

	public void OnClickChar()
	{
		m_chars[int.Parse(UIButton.current.name)].SetCostume(m_info.Id, true);
		OnClosePopup();
	}
}
