using System.Collections.Generic;
using UnityEngine;
using fastJSON;

/// <summary>
/// The bag: the inventory list script with its tabs (all, equipment, materials, soulstones) and
/// its modes. In "sell_single" a tap sells one stack or shows an equipment's card; in "info" a tap
/// shows what the item is; in "sell_multi" taps pick items and the sale button sells them all.
/// The caller sets the depth.
/// </summary>
public class PopInvenItemList : A2X_PopupBase
{
	public UIButton m_btnClose;
	public InvenItemList m_InvenList;
	public UIToggle m_togAll;
	public UIToggle m_togEquipment;
	public UIToggle m_togMaterial;
	public UIToggle m_togSoulStone;
	public UIButton m_btnSellSingle;
	public UIButton m_btnInfo;
	public UIButton m_btnSellMulti;
	// The bulk sale's bar: the total (the list's m_lblSellAllPrice) and the sale button.
	public GameObject m_goSellMulti;
	public UIButton m_btnSellAll;

	public static PopInvenItemList Pop()
	{
		PopInvenItemList ui = AddUI<PopInvenItemList>("Prefabs/In_Asset/NGUI/Inven/PopInvenItemList", true);
		ui.m_InvenList.SetData("all");
		ui.SetType("sell_single");
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
		EventDelegate.Add(m_togAll.onChange, OnToggleTab);
		EventDelegate.Add(m_togEquipment.onChange, OnToggleTab);
		EventDelegate.Add(m_togMaterial.onChange, OnToggleTab);
		EventDelegate.Add(m_togSoulStone.onChange, OnToggleTab);
		EventDelegate.Add(m_btnSellSingle.onClick, () => SetType("sell_single"));
		EventDelegate.Add(m_btnInfo.onClick, () => SetType("info"));
		EventDelegate.Add(m_btnSellMulti.onClick, () => SetType("sell_multi"));
		EventDelegate.Add(m_btnSellAll.onClick, OnClickSellAll);
	}

	void OnToggleTab()
	{
		if (!UIToggle.current.value)
			return;
		if (UIToggle.current == m_togEquipment)
			m_InvenList.SetData("equipment");
		else if (UIToggle.current == m_togMaterial)
			m_InvenList.SetData("mat_item");
		else if (UIToggle.current == m_togSoulStone)
			m_InvenList.SetData("soul_stone");
		else
			m_InvenList.SetData("all");
	}

	void SetType(string type)
	{
		m_goSellMulti.SetActive(type == "sell_multi");
		m_InvenList.SetType(type);
	}

	// Sells every item picked, each whole stack.
	void OnClickSellAll()
	{
		List<string> uids = new List<string>(m_InvenList.SelectList);
		if (uids.Count == 0)
			return;
		List<int> counts = uids.ConvertAll(uid => PlayerInventory.GetItemByUID(uid).Count);
		ClientNet.webServer.REQ_ItemSell(uids, counts, (int rcode, JsonData data) =>
		{
			if (rcode != 0)
				return;
			OnSold(data);
			SetType("sell_multi");
		});
	}

	/// <summary>
	/// Takes a sale's reply: the account's new gold, and the items sold out of the bag; the list
	/// shows what is left.
	/// </summary>
	public void OnSold(JsonData data)
	{
		PlayerHeros.Account.SetData(data.GetObject("account"), true);
		UI_Utill.MakeDeleteItemList(data, true);
		m_InvenList.SetData();
	}
}
