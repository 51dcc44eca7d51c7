using UnityEngine;
using fastJSON;

/// <summary>
/// The material exchange shop: the trades (ExchangeList), the one selected, and the exchange. MyInfo.ToLobby
/// closes it with the other lobby screens.
/// </summary>
public class PopExchangeShop : A2X_PopupBase
{
	public ExchangeList m_exchangeList;
	public MaterialIcon m_matIconTake;
	public UILabel m_lblName;
	public UIButton m_btnExchange;
	public UIButton m_btnClose;

	TradeInfo m_selectedInfo;

	public static PopExchangeShop Pop(MonoBehaviour under)
	{
		PopExchangeShop ui = AddUI<PopExchangeShop>("Prefabs/In_Asset/NGUI/Shop/PopExchangeShop", true);
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
		EventDelegate.Add(m_btnExchange.onClick, OnClickExchange);
	}

	/// <summary>
	/// Shows the slot's trade as the one the exchange button makes.
	/// </summary>
	public void SetSelected(ExchangeSlot slot)
	{
		m_selectedInfo = slot.m_matInfo;
		MaterialInfo take = MaterialData.GetData(m_selectedInfo.TakeItemId);
		m_matIconTake.SetData(take, 1);
		m_lblName.text = take.Name;
	}

	// A row of the list was clicked (or one of its icons, which pass the click on to the row).
	public void OnClickSlot()
	{
		ExchangeSlot slot = UI_Utill.GetComponentToParent<ExchangeSlot>(UIButton.current.gameObject);
		SetSelected(slot);
		m_exchangeList.SetSelected(slot.m_matInfo);
	}

	/// <summary>
	/// Makes the selected trade: the server takes the materials given and adds the one taken; the list is
	/// sorted again, as what can be traded changed.
	/// </summary>
	public void OnClickExchange()
	{
		ClientNet.webServer.REQ_ItemExchange(m_selectedInfo.Id, (int rcode, JsonData data) =>
		{
			if (rcode != 0)
				return;

			UI_Utill.MakeDeleteItemList(data, true);
			PopItemGetList pop = PopItemGetList.pop(LM.Tr("KEY_Recv"), gameObject);
			pop.SetDataAndRecv(data);
			m_exchangeList.setData();
		});
	}
}
