using UnityEngine;
using fastJSON;
using Dalsanex.Net.Constants;

/// <summary>
/// An item's reinforce screen: the item at its level, and the gold a reinforce costs
/// (ItemUpgradeConst "Reinforce": Gold, up to MaxLevel). Reinforcing shows the result, the levels
/// gained and the quality reached. MyInfo.ToLobby closes it with the other lobby screens.
/// </summary>
public class PopItemReinforce : A2X_PopupBase
{
	public EquipInvenIcon m_icon;
	public UILabel m_lblName;
	public UILabel m_lblLevel;
	public UILabel m_lblPrice;
	public UIButton m_btnReinforce;
	public UIButton m_btnClose;

	EquipInvenItem m_item;

	public static PopItemReinforce Pop(EquipInvenItem item, MonoBehaviour under)
	{
		PopItemReinforce ui = AddUI<PopItemReinforce>("Prefabs/In_Asset/NGUI/PartyManager/PopItemReinforce", true);
		ui.m_item = item;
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
		int price = (int)ItemUpgradeConstData.GetValue("Reinforce", "Gold");
		m_icon.SetData(m_item);
		m_lblName.text = m_item.GetStaticInfo().Name;
		m_lblLevel.text = "+" + m_item.ItemLv;
		m_lblPrice.text = price.ToString();
		m_lblPrice.color = PlayerHeros.Gold < price ? Color.red : Color.white;
		UI_Utill.ButtonEnable(m_btnReinforce, PlayerHeros.Gold >= price && m_item.ItemLv < (int)ItemUpgradeConstData.GetValue("Reinforce", "MaxLevel"));
	}

	void OnClickReinforce()
	{
		ItemQualitys beforeQuality = m_item.Quality;
		int beforeLevel = m_item.ItemLv;
		ClientNet.webServer.REQ_ItemReinforce(m_item, (int rcode, JsonData data) =>
		{
			if (rcode != 0)
				return;
			PlayerHeros.Account.SetData(data.GetObject("account"), true);
			UI_Utill.MakeDeleteItemList(data, true);
			JsonData item = data.GetObject("item");
			m_item.ItemLv = item.GetInt("level");
			m_item.Quality = item.GetString("quality").ParseEnum<ItemQualitys>();
			// A worn weapon glows by its new level.
			CAlly wearer = m_item.GetEquipedActor();
			if (wearer != null && m_item is WeaponItem)
				wearer.WeaponLv = m_item.ItemLv;
			UpdateData();
			PopItemReinforceResult.Pop(m_item, beforeQuality, m_item.ItemLv - beforeLevel, null, gameObject);
		});
	}
}
