using System;
using UnityEngine;
using fastJSON;

/// <summary>
/// The shop: its product lists, one a tab (Package, Crystal, Gold, ItemShop, FriendShop, EliteShop, Costume),
/// and the tabs that open the recommended packages and the material exchange over it.
/// </summary>
public class PopShop : A2X_PopupBase
{
	public UILabel m_lblTab;
	public UIButton m_btnClose;
	public ShopProductList m_packageList;
	public ShopProductList m_crystalList;
	public ShopProductList m_goldList;
	public ShopProductListETC m_etcList;
	public ShopProductListFriend m_friendList;
	public ShopProductListElitePoint m_eliteList;
	public CostumeList m_costumeList;

	// The tab (and shop category) of each product list, in the order SetTab lists them.
	static readonly string[] LIST_TABS = { "Package", "Crystal", "Gold", "ItemShop", "FriendShop", "EliteShop" };

	Action m_onClose;

	/// <summary>
	/// Opens the shop above under on the tab named tab (null: the first one); onClose runs when it
	/// closes.
	/// </summary>
	public static PopShop Pop(MonoBehaviour under, string tab = null, Action onClose = null)
	{
		PopShop ui = AddUI<PopShop>("Prefabs/In_Asset/NGUI/Shop/PopShop", true);
		ui.m_onClose = onClose;
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		ui.SetTab(tab ?? "Package");
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_onClose != null)
			m_onClose();
	}

	// A tab button, named after its tab.
	public void OnClickTab(GameObject tab)
	{
		SetTab(tab.name);
	}

	/// <summary>
	/// Shows the tab's list alone. Its products are fetched on its first showing, and again when a shop's
	/// renewal hour passed since the last fetch (ShopCategoryData.CheckData).
	/// </summary>
	public void SetTab(string tab)
	{
		if (tab == "Recommend")
		{
			PopRecommendShop.Pop(this);
			return;
		}
		if (tab == "Exchange")
		{
			PopExchangeShop.Pop(this);
			return;
		}

		m_lblTab.text = tab;
		m_costumeList.gameObject.SetActive(tab == "Costume");
		ShopProductList[] lists = { m_packageList, m_crystalList, m_goldList, m_etcList, m_friendList, m_eliteList };
		ShopProductList shown = null;
		for (int i = 0; i < lists.Length; i++)
		{
			lists[i].gameObject.SetActive(LIST_TABS[i] == tab);
			if (LIST_TABS[i] == tab)
				shown = lists[i];
		}
		if (shown == null)
			return;

		shown.ReqData(tab, !ShopCategoryData.CheckData(), (JsonData data) =>
		{
			// null: the list was shown from what it had.
			if (data == null)
				return;

			ShopCategoryData.checkTime = DateTime.Now;
			ShopCategoryData.isChecked = true;
			PlayerPrefs.SetString("shop_renewal_checkTime", ShopCategoryData.checkTime.ToString("s"));

			JsonData category = FindCategory(data, tab);
			if (shown == m_etcList)
				m_etcList.SetRefreshInfo(category);
			else if (shown == m_friendList)
				m_friendList.SetRefreshInfo(category);
			else if (shown == m_eliteList)
				m_eliteList.SetRefreshInfo(category);
		});
	}

	// The entry of that category in a REQ_ShopList reply.
	static JsonData FindCategory(JsonData data, string type)
	{
		for (int i = 0; i < data.Count; i++)
		{
			JsonData category = (JsonData)data[i];
			if (category.GetString("category_id") == type)
				return category;
		}
		return null;
	}
}
