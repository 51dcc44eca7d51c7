using System;
using UnityEngine;

/// <summary>
/// Asks to enlarge a bag ("Weapon" or "Armor"): shows the bag and its size now. OK closes and runs
/// onExpand, which redraws the caller's bag label; the close button only closes.
/// </summary>
public class PopSlotExpand : A2X_PopupBase
{
	public UILabel m_lblType;
	public UILabel m_lblSize;
	public UIButton m_btnOk;
	public UIButton m_btnClose;

	Action m_onExpand;

	public static PopSlotExpand Pop(string type, A2X_UI_Base under, Action onExpand)
	{
		PopSlotExpand ui = AddUI<PopSlotExpand>("Prefabs/In_Asset/NGUI/PartyManager/PopSlotExpand");
		ui.m_onExpand = onExpand;
		ui.m_lblType.text = type;
		ui.m_lblSize.text = (type == "Weapon" ? PlayerHeros.Account.inven_weapon.MaxSize : PlayerHeros.Account.inven_armor.MaxSize).ToString();
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnOk.onClick, OnClickOk);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	void OnClickOk()
	{
		if (m_onExpand != null)
			m_onExpand();
		OnClosePopup();
	}
}
