/*
 * Shows a two-page logout confirmation: the first page explains the outcome, with different text
 * for guest and linked accounts, and the second asks the user to retype a random number before
 * PlayerHeros.Logout runs. The back key and OnClosePopup step from the second page back to the
 * first, and they close the dialog only from the first page.
 */
using UnityEngine;
using System;

public class LogOutDialog : A2X_PopupBase {
    public GameObject	m_Page1;
    public GameObject	m_Page2;
    public UILabel		m_Desc1;
    public UILabel		m_Desc2;
    public UILabel		m_AccountLabel;
    public UILabel		m_RandomCount;

    public UIInput		m_Input;

    public static LogOutDialog Create() {
		string	path	= "Prefabs/In_Asset/UI/Lobby/LogOutDialog";
		GameObject obj	= NGUIScene.AddChild(path, true);
		LogOutDialog dlg	= obj.GetComponent<LogOutDialog>();
		return dlg;
    }

    void Awake() {
        // Linked accounts also get a line naming their account type.
        if (UserAccount.accountTYPE == PLATFORM_ACCOUNT_TYPE.Guest.ToString())
        {
            m_Desc1.text = LocalizeManager.Translate("KEY_LogoutWarning1");
            m_Desc2.text = LocalizeManager.Translate("KEY_LogoutGuest");
        }
        else
        {
            m_Desc1.text = LocalizeManager.Translate("KEY_LogoutWarning2");
            m_Desc2.text = LocalizeManager.Translate("KEY_LogoutSNS");
            m_AccountLabel.text = LocalizeManager.Translate("KEY_ThisAccountLinking", UserAccount.accountTYPE);
        }
    }
    protected override void OnDestroy() {
        base.OnDestroy();
    }

    public void OnBtnAccountLink() {
        AccountLinkDialog.Create(this);
        OnClose();
    }

    public void OnBtnLogout1() {
        m_Page1.SetActive(false);
        m_Page2.SetActive(true);

        // Random.Range with ints excludes the upper bound, so the code always has five digits,
        // from 10000 to 99999.
        int number = UnityEngine.Random.Range(10000, 100000);
        m_RandomCount.text = number.ToString();
    }
    public void OnBtnLogout2() {
        // The typed value must equal the shown text exactly; on a mismatch an OK box appears and
        // the dialog stays open.
        if (m_Input.value == m_RandomCount.text) {
			PlayerHeros.Logout (true);
        } else {
            string msg = LocalizeManager.Translate("KEY_LogoutInputError");
            PopTitleMsgBox.Pop(string.Empty, msg, "MT_OK");
            return;
        }
    }

    public override void OnClosePopup() {
        OnBackKey();
    }

    void OnBackKey() {
        if (m_Page1.activeSelf) {
            OnClose();
        } else {
            m_Page1.SetActive(true);
            m_Page2.SetActive(false);
        }
    }

    public void OnClose() {
        // Listeners are told about the close before the object is destroyed.
        EventManager.dispatchEvent("LogOutDialog destroy", null);
        Destroy(this.gameObject);
    }
}
