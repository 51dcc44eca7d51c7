using System;
using UnityEngine;

/// <summary>
/// Asks to confirm a payment: the message, what it costs (a caption, the amount and its currency) and OK,
/// whose label the caller may change. onOk runs on OK; cancel only closes.
/// </summary>
public class PopPriceConfirm : A2X_PopupBase
{
	public UILabel m_lblMsg;
	public UILabel m_lblPriceCaption;
	public UILabel m_lblPrice;
	public UISprite m_sprCurrency;
	public UIButton m_btnOk;
	public UILabel m_lblOk;
	public UIButton m_btnCancel;

	Action m_onOk;

	public static PopPriceConfirm Pop(A2X_UI_Base under, string msg, Action onOk)
	{
		PopPriceConfirm ui = AddUI<PopPriceConfirm>("Prefabs/In_Asset/NGUI/_BaseObj/PopPriceConfirm");
		ui.m_lblMsg.text = msg;
		ui.m_onOk = onOk;
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnOk.onClick, OnClickOk);
		EventDelegate.Add(m_btnCancel.onClick, OnClosePopup);
	}

	public void SetOkButtonLabel(string label)
	{
		m_lblOk.text = label;
	}

	public void SetPrice(string caption, int price, string currency)
	{
		m_lblPriceCaption.text = caption;
		m_lblPrice.text = price.ToString("#,0");
		m_sprCurrency.spriteName = currency;
	}

	void OnClickOk()
	{
		OnClosePopup();
		if (m_onOk != null)
			m_onOk();
	}
}
