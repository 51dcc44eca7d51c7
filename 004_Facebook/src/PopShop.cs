using System;
using UnityEngine;

/// <summary>
/// The shop. Its product lists are the shop list scripts; this is their frame, open on a tab.
/// </summary>
public class PopShop : A2X_PopupBase
{
	public UILabel m_lblTab;
	public UIButton m_btnClose;

	Action m_onClose;

	/// <summary>
	/// Opens the shop above under on the tab named tab (null: the first one); onClose runs when it
	/// closes.
	/// </summary>
	public static PopShop Pop(MonoBehaviour under, string tab = null, Action onClose = null)
	{
		PopShop ui = AddUI<PopShop>("Prefabs/In_Asset/NGUI/Shop/PopShop", true);
		ui.m_lblTab.text = tab ?? string.Empty;
		ui.m_onClose = onClose;
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1, true);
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
}
