/*
 * Drives the login screen: the version label, start or touch-to-start controls, loading progress
 * bars, and the menu, data-backup and cache-clear buttons. A touch on the screen either sets up
 * the platform social login for the stored account type and then logs in, or goes straight to the
 * On_Touch callback. LoadingPrgsInfo copies progress from ResourceDB, and the data bar is visible
 * only while its value is nonzero. Cache clearing needs two confirmations in a row before
 * ResourceDB.CacheClear runs.
 */
using UnityEngine;
using System;

public class LoginPanel : Panel 
{
    public GameObject m_StartButtons;
    public GameObject m_MenutButtons;
    public UILabel lbl_PrgsMsg;
    public UISlider prgs_LoadingPrgs;
    public UISlider prgs_DataPrgs;
    public GameObject m_TouchBg;
    public GameObject m_Progress;
    public UILabel lbl_Version;
    /// <summary>
    /// Set from outside this class. OnClick_TouchScreen checks it for null before calling it;
    /// Login's callback does not.
    /// </summary>
    public Action On_Touch = null;

    public GameObject m_DataRecoveryButton;
    public GameObject m_CacheClearButton;
    void Start()
    {
        prgs_LoadingPrgs.value = 0;
        prgs_DataPrgs.value = 0;

        lbl_Version.text = LocalizeManager.Translate("KEY_Version", GameSetting.jpnBundleVersion);

        // In log mode the build date is appended on its own line.
        if (A2X.isLog())
        {
            lbl_Version.text += "\nlocal_version : " + EditedBuildOption.ApkBuildDate.ToString();
        }
        
        // Any server other than Service_jp_live adds its enum name to the version text. It also
        // shows a notice with the "Service_jp_" prefix removed, so Service_jp_biz shows "biz".
        if (EditedBuildOption.ConnectServer != ServerConnect.Service_jp_live)
        {
            lbl_Version.text += "\n" + EditedBuildOption.ConnectServer.ToString();

            var strConnect = EditedBuildOption.ConnectServer.ToString();
            strConnect = strConnect.Replace("Service_jp_", string.Empty);
            popSmallNotice.Pop("Connecting srv : " + strConnect, 5);
        }
    }

    public void ShowMenuButton()
    {
        m_MenutButtons.SetActive(true);
    }

    public void ShowLogin(bool isFirstLogin)
    {
        // A returning player gets touch-to-start plus the recovery and cache-clear buttons. A
        // first-time player gets the start buttons.
        if (!isFirstLogin)
        {
            m_TouchBg.SetActive(true);
            m_DataRecoveryButton.SetActive(true);
            m_CacheClearButton.SetActive(true);
        }
        else
        {
            m_StartButtons.SetActive(true);
        }

        // Permissions are requested on every ShowLogin call, with no callback.
        NoodlePermissionGranter.GrantAll(null);
    }


    public void HideLogin()
    {
        m_TouchBg.SetActive(false);
        m_StartButtons.SetActive(false);        
        m_MenutButtons.SetActive(false);
    }

    public void OnBtnContinueGame()
    {
        ContinueLoginDialog.Create();
    }

    public void OnBtnFirstGame()
    {
        LoginTermsDialog.Create();
    }

    public void ShowTouch(bool bShow = true)
    {
        if (m_TouchBg != null)
        {
            m_TouchBg.SetActive(bShow);
        }            
    }

    public void ShowProgress(bool show)
    {
        m_Progress.SetActive(show);
    }

    public void LoadingPrgsInfo()
    {               
        lbl_PrgsMsg.text    = ResourceDB.LoadingMsg;
        prgs_LoadingPrgs.value = ResourceDB.LoadingPrgs;
        prgs_DataPrgs.value = ResourceDB.DataPrgs;

        // The data bar is hidden while its value is exactly 0 and shown once it is not. The
        // activeSelf checks skip SetActive when the state already matches.
        if (prgs_DataPrgs.value == 0)
        {
            if (prgs_DataPrgs.gameObject.activeSelf)
            {
                prgs_DataPrgs.gameObject.SetActive(false);                
            }
        }
        else
        {
            if (!prgs_DataPrgs.gameObject.activeSelf)
            {
                prgs_DataPrgs.gameObject.SetActive(true);                
            }
        }
    }

    public void OnClick_TouchScreen()
    {
        // An empty account type becomes NONE with an empty ID. That sends the touch to On_Touch,
        // unless a social instance already exists with no login ID.
        if (string.IsNullOrEmpty(UserAccount.accountTYPE))
        {
            UserAccount.accountTYPE = PLATFORM_ACCOUNT_TYPE.NONE.ToString();
            UserAccount.accountID   = string.Empty;
        }

        // Two cases reach InitSocialInstance with Login as its callback: a stored non-NONE type
        // with no social instance yet, or an instance that has no login ID. Both parse the stored
        // type name case-insensitively, and Enum.Parse throws if that name is not a
        // PLATFORM_ACCOUNT_TYPE member.
        if (UserAccount.accountTYPE != PLATFORM_ACCOUNT_TYPE.NONE.ToString() && 
            PlatformServiceInst.GetSocial() == null)
        {
            PLATFORM_ACCOUNT_TYPE accountType = (PLATFORM_ACCOUNT_TYPE)Enum.Parse(
                typeof(PLATFORM_ACCOUNT_TYPE), UserAccount.accountTYPE, true);

            PlatformServiceInst.InitSocialInstance(accountType, Login);
        }
        else if (PlatformServiceInst.GetSocial() != null &&
                 PlatformServiceInst.GetSocial().GetLoginID().IsNullOrEmpty())
        {
            PLATFORM_ACCOUNT_TYPE accountType = (PLATFORM_ACCOUNT_TYPE)Enum.Parse(
                typeof(PLATFORM_ACCOUNT_TYPE), UserAccount.accountTYPE, true);

            PlatformServiceInst.InitSocialInstance(accountType, Login);
        }
        else
        {
            if (On_Touch != null)
            {
                On_Touch();
            }
        }
    }

    public void Login()
    {
        // Email logins skip the wait indicator. The same check decides whether to hide it in the
        // callback, so show and hide stay paired while the social type is unchanged.
        if (PlatformServiceInst.GetSocialType() != PLATFORM_ACCOUNT_TYPE.Email)
        {
            WaitPrgs.show();
        }

        PlatformServiceInst.GetSocial().Login((rcode, data) => {
            if (PlatformServiceInst.GetSocialType() != PLATFORM_ACCOUNT_TYPE.Email)
            {
                WaitPrgs.hide();
            }
            // A nonzero result ends here with no message from this panel.
            if (rcode == 0)
            {
                On_Touch();
            }
        });
    }

    public void OnBtnMenu()
    {
        LoginMenuDialog.Create(LoginScene.Instance.IsFirstLogin);
    }

    public void OnBtnDownLoad()
    {
        AllAssetDownLoadDialog.Create();
    }

    public void OnBtnDataBackup()
    {                        
        AccountLinkDialog.Create(this);        
    }

    public void OnBtnCacheClear()
    {
        string title = LocalizeManager.Translate("KEY_CacheClear2");
        string msg1 = LocalizeManager.Translate("KEY_CacheClearDesc1");
        // OK on the first confirmation opens the second. Only OK on the second one clears the
        // cache.
        var dialog = PopTitleMsgBox.Pop(title, msg1, PopTitleMsgBox.MT_OK_CANCEL, OnCacheClearFunc1);
        dialog.SetOkButtonLabel(LocalizeManager.Translate("KEY_Clear"));
        dialog.SetCancelButtonLabel(LocalizeManager.Translate("KEY_Close"));
    }

    void OnCacheClearFunc1(object obj)
    {
        string title = LocalizeManager.Translate("KEY_CacheClear2");
        string msg2 = LocalizeManager.Translate("KEY_CacheClearDesc2");
        var dialog = PopTitleMsgBox.Pop(title, msg2, PopTitleMsgBox.MT_OK_CANCEL, OnCacheClearFunc2);
        dialog.SetOkButtonLabel(LocalizeManager.Translate("KEY_Clear"));
        dialog.SetCancelButtonLabel(LocalizeManager.Translate("KEY_Close"));
    }

    void OnCacheClearFunc2(object obj)
    {
        ResourceDB.CacheClear();
    }
}
