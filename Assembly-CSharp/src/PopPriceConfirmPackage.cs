using System;
using UnityEngine;

/// <summary>
/// Asks to confirm buying a cash product: its name, description and price. OK is off when isCanBuy is false.
/// onOk runs on OK; closing without it ends the card's purchase (ShopProductCard.current).
/// </summary>
public class PopPriceConfirmPackage : A2X_PopupBase
{
	public UILabel m_lblTitle;
	public UILabel m_lblDesc;
	public UILabel m_lblPrice;
	public UIButton m_btnOk;
	public UIButton m_btnCancel;

	Action m_onOk;
	bool m_isOk;

	public static PopPriceConfirmPackage Pop(A2X_UI_Base under, bool isCanBuy, ShopPropertyInfo sInfo, Action onOk)
	{
		return Pop<PopPriceConfirmPackage>("Prefabs/In_Asset/NGUI/_BaseObj/PopPriceConfirmPackage", under, isCanBuy, sInfo, onOk);
	}

	protected static T Pop<T>(string path, A2X_UI_Base under, bool isCanBuy, ShopPropertyInfo sInfo, Action onOk) where T : PopPriceConfirmPackage
	{
		T ui = AddUI<T>(path);
		ui.SetData(isCanBuy, sInfo, onOk);
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnOk.onClick, OnClickOk);
		EventDelegate.Add(m_btnCancel.onClick, OnClosePopup);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (!m_isOk)
			ShopProductCard.current = null;
	}

	void SetData(bool isCanBuy, ShopPropertyInfo sInfo, Action onOk)
	{
		CashProductInfo cInfo = CashProductData.GetData(sInfo.product_id);
		m_lblTitle.text = cInfo.Name;
		m_lblDesc.text = cInfo.Desc;
		m_lblPrice.text = cInfo.Prices[0].Price.ToString("#,0");
		UI_Utill.ButtonEnable(m_btnOk, isCanBuy);
		m_onOk = onOk;
	}

	void OnClickOk()
	{
		m_isOk = true;
		OnClosePopup();
		if (m_onOk != null)
			m_onOk();
	}
}
