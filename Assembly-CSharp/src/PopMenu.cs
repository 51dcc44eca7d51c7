using UnityEngine;

/// <summary>
/// The lobby's menu of settings and services; its buttons carry red dots (RedDotMgr updates them).
/// </summary>
public class PopMenu : A2X_PopupBase
{
	public UIButton m_btnClose;

	public static PopMenu Pop()
	{
		PopMenu ui = AddUI<PopMenu>("Prefabs/In_Asset/NGUI/Lobby/PopMenu", true);
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1, true);
		RedDotMgr.UpdateRedDot(ui);
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	public void OnBtnLogout()
	{
		LogOutDialog.Create();
	}
}
