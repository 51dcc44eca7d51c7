/*
 * Shows the stored account type and ID read from ExtendPlayerPrefs, takes an ID and a platform
 * name, and after a confirmation box passes them to the On_Login callback given to Pop. Guest
 * login passes an empty ID with "gu" as the platform. Cancelling, or closing the popup, restores
 * UserAccount from the stored prefs, clears the social instance and brings back touch-to-start on
 * the LoginPanel.
 */
using UnityEngine;
using System;

public class PopIDAndPW : A2X_PopupBase 
{
    public UIInput inputID;
    public UIInput inputPlatform;
    public UILabel  m_CurrentIDLabel;    
    private Action<string, string> On_Login;

    public static void Pop(Action<string, string> action)
    {
        GameObject go = NGUIScene.AddChildFromRsc("Prefabs/UI_Rsc/Login/PopIDAndPW");
        // If the prefab fails to load, no popup appears and the action is never called.
        if (go == null)
        {
            return;
        }

        PopIDAndPW comp = go.GetComponent<PopIDAndPW>();
        comp.On_Login = action;
    }

    void Awake()
    {        
        string id       = ExtendPlayerPrefs.GetStringUTF8("accountID", string.Empty);
        string platform = ExtendPlayerPrefs.GetStringUTF8("accountTYPE", string.Empty);
        m_CurrentIDLabel.text = platform + " : " + id;

        // Only placeholder text is set here. OnBtnLogin reads the typed values.
        inputID.defaultText = id;
        inputPlatform.defaultText = "Email";        
    }

    public void OnBtnLogin()
    {
        // Only the ID is checked; the platform field may be left empty.
        if (CheckPWAndID())
        {
            string strShow = inputID.value + "\n";
            strShow += inputPlatform.value + "\n";
            strShow += "가 맞습니까?\n";
            strShow += "없는 계정이면 생성, 있는 계정이면 Login";

            var dialog = PopTitleMsgBox.Pop(string.Empty, strShow, PopTitleMsgBox.MT_OK_CANCEL, (obj) =>
            {
                if (On_Login != null)
                {
                    On_Login(inputID.value, inputPlatform.value);
                }

                Destroy(gameObject);
            });                       
        }
    }

    public override void OnClosePopup()
    {
        OnBtnCancel();
    }

    public void OnBtnCancel()
    {
        // Requires a LoginPanel somewhere under the UI root.
        LoginPanel panel = NGUIScene.GetUIRoot().GetComponentInChildren<LoginPanel>();
        panel.ShowTouch();

        UserAccount.accountID   = ExtendPlayerPrefs.GetStringUTF8("accountID", string.Empty);
        UserAccount.accountTYPE = ExtendPlayerPrefs.GetStringUTF8("accountTYPE", string.Empty);

        // If either stored value is empty, the type becomes NONE.
        if (string.IsNullOrEmpty(UserAccount.accountID) || string.IsNullOrEmpty(UserAccount.accountTYPE))
        {
            UserAccount.accountTYPE = PLATFORM_ACCOUNT_TYPE.NONE.ToString();
        }

        PlatformServiceInst.ClearSocialInstance();

        Destroy(gameObject);
    }

    bool CheckPWAndID()
    {
        string email = inputID.value;
        if (string.IsNullOrEmpty(email))
        {
            var dialog = PopTitleMsgBox.Pop(string.Empty, LocalizeManager.Translate("KEY_InputID"), "MT_OK");
            return false;
        }       
        
        return true;        
    }

    public void OnGuestLogin()
    {        
        string strShow = "Guest로 로그인 하시겠습니까?";

        var dialog = PopTitleMsgBox.Pop(string.Empty, strShow, PopTitleMsgBox.MT_OK_CANCEL, (obj) =>
        {
            if (On_Login != null)
            {
                On_Login(string.Empty, "gu");
            }

            Destroy(gameObject);
        });
    }
}
