/*
 * Shows the player's account ID and the issued guest code with a date label, lets the player copy
 * either one to the clipboard, and can request a new code from the web server. The last code and
 * its time are cached in PlayerPrefs under "guest_code" and "guest_code_time". Init reads these
 * when the dialog wakes, and OnRecvGuestCode writes them after a successful request. The stored
 * time also drives the one-hour gap between requests that OnBtnGetGusetCode enforces.
 */
using UnityEngine;
using System;
using fastJSON;

public class GuestCodeIssuedDialog : MonoBehaviour 
{
    public static GuestCodeIssuedDialog Create()
    {
        string prefab = "Prefabs/UI_Rsc/Login/GuestCodeIssuedDialog";
        GameObject go = NGUIScene.AddChildFromRsc(prefab);
        return go.GetComponent<GuestCodeIssuedDialog>();
    }

    // Use this for initialization
    void Awake()
    {
        Init();
    }

	void OnDestroy ()
    {
        
	}

    public UILabel m_UserIDLabel;
    public UILabel m_GuestCodeLabel;
    public UILabel m_ValidDateLabel;
    public UIButton m_Button;
    void Init()
    {
        m_UserIDLabel.text = UserAccount.accountID;
        m_GuestCodeLabel.text = PlayerPrefs.GetString("guest_code", string.Empty);
        string dateTime = PlayerPrefs.GetString("guest_code_time", string.Empty);

        // With no cached time, m_GuestCodeTime stays at default(DateTime), so the one-hour check
        // passes on the first request.
        if (!dateTime.IsNullOrEmpty())
        {            
            m_GuestCodeTime = DateTime.Parse(dateTime);        
            m_ValidDateLabel.text = SetValidDate(dateTime);
        }
    }

    public void OnBtnGetGusetCode()
    {
        // Only Guest accounts may request a code. The refusal message includes the current account
        // type.
        if (UserAccount.accountTYPE != PLATFORM_ACCOUNT_TYPE.Guest.ToString())
        {
            PopTitleMsgBox.Pop(string.Empty,
                LocalizeManager.Translate("KEY_YouAreNotGuestUser", UserAccount.accountTYPE), "MT_OK");
            return;
        }

        // Example: with a code time of 10:00, a press at 10:45 gives 45 minutes and is refused,
        // while a press at 11:00 gives 60 and goes through.
        if ((DateTime.Now - m_GuestCodeTime).TotalMinutes < 60)
        {
            //60분 이내 요청 불가
            PopTitleMsgBox.Pop(string.Empty,
                           LocalizeManager.Translate("KEY_GuestCodeTimeError"), "MT_OK");
            return;
        }
        
        WaitPrgs.show();
        ClientNet.webServer.REQ_GuestCode(OnRecvGuestCode);                
    }

    DateTime m_GuestCodeTime;
    bool m_IsRecvGuestCode = false;
    void OnRecvGuestCode(int rcode, JsonData data)
    {
        // The wait indicator is hidden for every result code, success or failure.
        WaitPrgs.hide();        

        // On a nonzero code nothing is shown to the user, and the labels and cache keep the
        // previous code.
        if (rcode == 0)
        {
            var guest_code = data.GetString("guest_code");
            var guest_code_time = data.GetString("guest_code_time");

            m_GuestCodeLabel.text = guest_code;
            // The server's time string is parsed here and again in SetValidDate, both times with
            // DateTime.Parse under the current culture.
            m_GuestCodeTime = DateTime.Parse(guest_code_time);            
            m_ValidDateLabel.text = SetValidDate(guest_code_time);

            A2X.Log(guest_code + " : " + guest_code_time);

            // Caching the code lets the next Init show it and keeps the hour limit in force after
            // the dialog is reopened.
            PlayerPrefs.SetString("guest_code", guest_code);
            PlayerPrefs.SetString("guest_code_time", guest_code_time);            
        }        
    }

    string SetValidDate(string date)
    {
        DateTime dateTime = DateTime.Parse(date);
        // Minute is passed as a two-digit string (5 becomes "05"). Year, month, day and hour are
        // passed as plain integers for the format string to place.
        return LocalizeManager.Translate("KEY_GuestCodeVaildDateFormat", 
            dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute.ToString("0#"));
    }


    public void OnClose()
    {
        Destroy(gameObject);                      
    }

    public void OnBtnCopyId()
    {
        UniClipboard.SetText(m_UserIDLabel.text);
        string msg = LocalizeManager.Translate("KEY_CopyComplete");
        popSmallNotice.Pop(msg);
    }

    public void OnBtnCopyGuestCode()
    {
        UniClipboard.SetText(m_GuestCodeLabel.text);        
        string msg = LocalizeManager.Translate("KEY_CopyComplete");
        popSmallNotice.Pop(msg);
    }    
}
