using System.Collections.Generic;
using UnityEngine;
using fastJSON;

/// <summary>
/// Sells some of a material stack from the bag: how many (1 up to the stack), and what they
/// fetch. The sale is handed to the bag it opened over.
/// </summary>
public class PopSellMaterialItem : A2X_PopupBase
{
	public MaterialIcon m_icon;
	public UILabel m_lblName;
	public UILabel m_lblCount;
	public UILabel m_lblPrice;
	public UIButton m_btnMinus;
	public UIButton m_btnPlus;
	public UIButton m_btnMax;
	public UIButton m_btnSell;
	public UIButton m_btnClose;

	TELSAVAN_UI_Base m_under;
	MaterialItem m_item;
	int m_count = 1;

	public static PopSellMaterialItem Pop(TELSAVAN_UI_Base under, MaterialItem item)
	{
		PopSellMaterialItem ui = AddUI<PopSellMaterialItem>("Prefabs/In_Asset/NGUI/Inven/PopSellMaterialItem");
		ui.m_under = under;
		ui.m_item = item;
		ui.m_icon.SetData(item);
		ui.m_lblName.text = item.GetStaticInfo().Name;
		ui.SetCount(1);
		// The shop takes neither a locked stack nor a material it doesn't buy.
		UI_Utill.ButtonEnable(ui.m_btnSell, item.GetStaticInfo().IsSaleable && !item.is_lock);
		UI_Utill.SetPanelDepthUp(under.gameObject, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnMinus.onClick, () => SetCount(m_count - 1));
		EventDelegate.Add(m_btnPlus.onClick, () => SetCount(m_count + 1));
		EventDelegate.Add(m_btnMax.onClick, () => SetCount(m_item.Count));
		EventDelegate.Add(m_btnSell.onClick, OnClickSell);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	void SetCount(int count)
	{
		m_count = Mathf.Clamp(count, 1, m_item.Count);
		m_lblCount.text = m_count.ToString();
		m_lblPrice.text = (m_item.GetPrice() * m_count).ToString();
	}

	void OnClickSell()
	{
		ClientNet.webServer.REQ_ItemSell(new List<string> { m_item.UID }, new List<int> { m_count }, (int rcode, JsonData data) =>
		{
			if (rcode != 0)
				return;
			((PopInvenItemList)m_under).OnSold(data);
			OnClosePopup();
		});
	}
}
