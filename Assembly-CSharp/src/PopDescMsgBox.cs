using UnityEngine;

/// <summary>
/// A box of explanation text with a close button.
/// </summary>
public class PopDescMsgBox : A2X_PopupBase
{
	public UILabel m_lblDesc;
	public UIButton m_btnClose;

	public static PopDescMsgBox Pop(A2X_UI_Base under, string desc)
	{
		PopDescMsgBox ui = AddUI<PopDescMsgBox>("Prefabs/In_Asset/NGUI/_BaseObj/PopDescMsgBox");
		ui.m_lblDesc.text = desc;
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}
}
