using UnityEngine;

/// <summary>
/// How a player continues a game made on another device. The take-over dialogs it leads to (guest
/// code, platform accounts) close it when they succeed.
/// </summary>
public class ContinueLoginDialog : A2X_PopupBase
{
	public UIButton m_btnClose;

	public static void Create()
	{
		ContinueLoginDialog ui = AddUIFromResource<ContinueLoginDialog>("Prefabs/UI_Rsc/Login/ContinueLoginDialog");
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1);
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	// A guest's id and code from the other device.
	public void OnBtnGuestCode()
	{
		GuestCodeInputDialog.Create();
	}
}
