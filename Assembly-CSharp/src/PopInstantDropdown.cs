using System;
using UnityEngine;

/// <summary>
/// Debug choice from a drop-down list the caller fills; each choice goes to the caller and shows in
/// m_lblMsg.
/// </summary>
public class PopInstantDropdown : A2X_PopupBase
{
	public UIPopupList m_dropDown;
	public UILabel m_lblMsg;
	public UIButton m_btnClose;

	Action<string> m_onSelect;

	public static PopInstantDropdown Pop(Action<string> onSelect)
	{
		PopInstantDropdown ui = AddUIFromResource<PopInstantDropdown>("Prefabs/UI_Rsc/PopInstantDropdown");
		ui.m_onSelect = onSelect;
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_dropDown.onChange, OnChangeValue);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	void OnChangeValue()
	{
		string value = UIPopupList.current.value;
		m_lblMsg.text = value;
		if (m_onSelect != null)
			m_onSelect(value);
	}
}
