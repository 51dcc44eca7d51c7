using System;
using UnityEngine;
using fastJSON;

/// <summary>
/// Asks to enlarge a bag ("Weapon" or "Armor"): shows the bag, its size now and what its next step
/// costs in crystals. OK sends the expansion; once the server has taken the crystals and raised
/// the size it closes and runs onExpand, which redraws the caller's bag label. The close button
/// only closes.
/// </summary>
public class PopSlotExpand : A2X_PopupBase
{
	public UILabel m_lblType;
	public UILabel m_lblSize;
	public UILabel m_lblCost;
	public UIButton m_btnOk;
	public UIButton m_btnClose;

	string m_type;
	Action m_onExpand;

	public static PopSlotExpand Pop(string type, A2X_UI_Base under, Action onExpand)
	{
		PopSlotExpand ui = AddUI<PopSlotExpand>("Prefabs/In_Asset/NGUI/PartyManager/PopSlotExpand");
		ui.m_type = type;
		ui.m_onExpand = onExpand;
		ui.m_lblType.text = type;
		ui.m_lblSize.text = (type == "Weapon" ? PlayerHeros.Account.inven_weapon.MaxSize : PlayerHeros.Account.inven_armor.MaxSize).ToString();
		// The last step reached, the bag grows no more.
		ExpandInfo next = InvenExpandData.GetNext(type);
		ui.m_lblCost.text = next != null ? next.Cost.ToString() : "-";
		UI_Utill.ButtonEnable(ui.m_btnOk, next != null);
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
		ClientNet.webServer.REQ_InvenExpand(m_type, (int rcode, JsonData data) =>
		{
			if (rcode != 0)
				return;
			PlayerHeros.Account.SetData(data.GetObject("account"), true);
			if (m_onExpand != null)
				m_onExpand();
			OnClosePopup();
		});
	}
}
