using UnityEngine;

/// <summary>
/// Data backup: shows the account this device plays (its id and how it signs in), which the player
/// links to keep the game.
/// </summary>
public class AccountLinkDialog : A2X_PopupBase
{
	public UILabel m_lblAccountID;
	public UILabel m_lblAccountType;
	public UIButton m_btnClose;

	public static void Create(MonoBehaviour under)
	{
		AccountLinkDialog ui = AddUIFromResource<AccountLinkDialog>("Prefabs/UI_Rsc/Login/AccountLinkDialog");
		ui.m_lblAccountID.text = UserAccount.accountID;
		ui.m_lblAccountType.text = UserAccount.accountTYPE;
		UI_Utill.SetPanelDepthUp(under != null ? under.gameObject : NGUIScene.guiRoot, ui.gameObject, 1);
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	// A guest keeps the game with a code issued for it, taken to the other device.
	public void OnBtnGuestCode()
	{
		GuestCodeIssuedDialog.Create();
	}
}
