using System;
using System.Collections;
using UnityEngine;
using fastJSON;
using System.Collections.Generic;
using Dalsanex.Net;
using Dalsanex.Net.Constants;
public class LoginScene : Scene
{
    static public LoginScene Instance = null;
    public GameObject m_WaitProg;
    public LoginPanel m_LoginPanel;
    public float m_TouchShowTime = 0.1f;
    public bool m_IsShowFPS = true;
    public bool IsFirstLogin { get; set; }

    private void Awake()
    {
        Instance = this;

        PopDebug.SetWebReportLogger();
        A2X_NGUI_Utill.GetTextureData = ResourceDB.GetTextureData;
        A2X_NGUI_Utill.UnloadAsset = Resources.UnloadAsset;

        if (EditedBuildOption.ConnectServer == ServerConnect.Service_jp_biz)
        {
            LocalizeManager.CurrentLanguage = "kor";
        }

        DelayedCall.delayCall(0.0f, () =>
        {
            AudioLive.PlayBgMusic("bgm_Login", 0f, 1.2f);
        });

        DelayedCall.delayCall(4.5f, () =>
        {
            AudioLive.PlayFxMusic(Resources.Load<AudioClip>("Sounds/U_Logo"));
        });
        PopGameOptionLobby.LoadGameOption();

        BackKeyManager.Initialize();
        MonoSingleton<GameSecTimer>.instance.startSecTimer();
        MonoSingleton<TutorialManager>.instance.init();

        UI_Utill.Get();

        Scene.IsLoadSceneDirect = false;

        InitData();

        if (GameSetting.IsSeverSelect)
        {
            A2X.SetLog(true);
            PopDebug.SetLogger();
            DebugButton.Pop();
        }
        else
        {
            if (A2X.isLog() == false)
            {
                UI_Utill.Get().GetIP((ip) =>
                {
                    if (ip == "203.0.113.10" || ip == "203.0.113.11")
                    {
                        A2X.SetLog(true);
                        PopDebug.SetLogger();
                        DebugButton.Pop();
                    }
                });
            }
            else
            {
                PopDebug.SetLogger();
                DebugButton.Pop();
            }
        }

        if (GameSetting.IsFPS && m_IsShowFPS)
        {
            new GameObject("FPS_COUNT", typeof(FPSCounter));
        }

        AutoResolution.ResolutionView();

        InitScene();
    }

    private void Start()
    {
        for (int i = 0; i < CActor.AllActorList.Count; i++)
            {
                try
                {
                    Destroy(CActor.AllActorList[i].gameObject);
                }
                catch
                {
                }
            }
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    protected override IEnumerator WaitForAssetDownload()
    {
        while (true)
        {
            m_LoginPanel.LoadingPrgsInfo();
            PopTutorialStory.LoadingPrgsInfo();

            if (ResourceDB.IsLoadedFinish)
            {
                A2X.Log("Assets Complete.. to Start!");
                m_LoginPanel.LoadingPrgsInfo();
                PopTutorialStory.LoadingPrgsInfo();
                yield return null;
                CharacterLogin();
                break;
            }

            yield return null;
        }
    }

    static public int CharacterLoginRcode;
    static public bool IsThisNewAccount;
    void CharacterLogin()
    {
        m_LoginPanel.ShowProgress(false);

        ClientNet.webServer.REQ_CharacterLogin((rcode1, data1) =>
        {
            CharacterLoginRcode = rcode1;
            switch (rcode1)
            {
                case 1100:
                case 1200:
                    AudioLive.PlayClip("UI_Intro", true);
                    Action<object> on_YES = (obj) =>
                    {
                        AudioLive.PlayBgMusic("bgm_Deadmine", 1);
                        TutorialManager.TutorialStart("charCreate", true);
                        AnalyticsTJ.TrackEvent("FirstUser", "Tutorial", "Start");
                        TutorialManager.IsTutorialSkip = false;
                    };

                    Action<object> on_NO = (obj) =>
                    {
                        AutoFade.LoadLevelWithLoadingScene(PLAYER_SCENE.Create.ToString(), 0, 1, 0, Color.black);
                        LoadingScene.AddLoadingInterface(CreatePreLoading.Create());
                        TutorialManager.IsTutorialSkip = true;
                    };

                    Action goCreateChar = () =>
                    {
                        if (DebugButton.instance != null)
                        {
                            PopTitleMsgBox box = PopTitleMsgBox.Pop("Tutorial", "Tutorial을 진행하시겠습니까?\n[개발버전]",
                                PopTitleMsgBox.MT_OK_CANCEL, on_YES, on_NO);
                            box.SetOkButtonLabel("진행");
                            box.SetCancelButtonLabel("스킵");
                        }
                        else
                            on_YES(null);
                    };
                    if (PopTutorialStory.inst == null)
                    {
                        goCreateChar();
                    }
                    else
                    {
                        EventManager.addEventListener("PopTutorialStory OnDestroy", (e) =>
                        {
                            EventManager.removeEventListener(e);
                            goCreateChar();
                        });
                        
                    }
                    break;

                case 0:
                    AudioLive.PlayClip("UI_Intro", true);
                    PlayerHeros.InitializePlayer(data1, () =>
                    {

                        AnalyticsTJ.Init();
                        if (PlayerHeros.Account.tutorialOption.currMainTutorial < 300)
                        {
                            PlayerHeros.Player.Status.NAME = "???";
                        }

                        if (PlayerHeros.Account.tutorialOption.currMainTutorial == 10000000)
                        {
                            GoToLobbyScene();
                        }
                        else if (PlayerHeros.Account.tutorialOption.currMainTutorial == 0)
                        {
                            TutorialManager.TutorialStart(200, true);
                        }
                        else
                        {
                            if (TutorialManager.NextTutorialStart(PlayerHeros.Account.tutorialOption.currMainTutorial) == false)
                                GoToLobbyScene();
                        }
                    });
                    break;

                default:
                    ClientNet.popErrorMsgBox(rcode1, string.Empty);
                    m_LoginPanel.HideLogin();
                    m_LoginPanel.ShowLogin(string.IsNullOrEmpty(UserAccount.accountID));
                    break;
            }
        });
    }

    protected override void InitScene()
    {
        m_LoginPanel.On_Touch = OnTouch;

        UserAccount.LoadAccount();
        StartCoroutine(ShowTouchUI());

        Action <string> onError = null;

        onError = (err) =>
        {
            if (err == "update")
            {
                // 업데이트, 아무것도 안 한다~
            }
            else
            {
                MonoSingleton<ResourceDB>.instance.GetBaseWebUrl(null, onError);
            }
        };

        if (!A2X.isLog())
        {
            MonoSingleton<ResourceDB>.instance.GetBaseWebUrl(null, onError);
        }
        else
        {
            MonoSingleton<ResourceDB>.instance.GetBaseWebUrl(null, null);
        }
    }

    IEnumerator ShowTouchUI()
    {
        bool isFirst = true;
        yield return new WaitForSeconds(m_TouchShowTime);

        m_LoginPanel.ShowMenuButton();

        while (string.IsNullOrEmpty(ClientNet.webServer.BaseURL))
        {
            yield return new WaitForSeconds(0.1f);
        }

        IsFirstLogin = string.IsNullOrEmpty(UserAccount.accountID) == isFirst;
        m_LoginPanel.ShowLogin(IsFirstLogin);
    }

    //로그인.
    public void OnTouch()
    {
        REQ_Auth(On_Auth);
    }

    public static void SetAccountInfo(string id, string accountType)
    {
        UserAccount.accountID = id;
        UserAccount.accountTYPE = accountType;
    }

    public static void REQ_Auth(Action<int, JsonData> On_Auth)
    {
        SetAccountInfo(
            PlatformServiceInst.GetSocial().GetLoginID(),
            PlatformServiceInst.GetSocialType().ToString()
        );
        
        ClientNet.webServer.REQ_Auth(On_Auth);
    }
    

    public void On_DeviceCreate(int rcode, JsonData data)
    {
        switch (rcode)
        {
            case ReturnErrorCode.EQT_OK:
                
                AnalyticsTJ.TrackEvent("FirstUser", "Login", "Register");
                if (UserAccount.accountTYPE == PLATFORM_ACCOUNT_TYPE.Guest.ToString())
                {
                    UserAccount.accountID = data.GetString("platform_id");
                }
                IsThisNewAccount = true;
                ClientNet.webServer.REQ_Auth(On_Auth);
                break;
        }
    }

    public void On_Auth(int rcode, JsonData data)
    {
        switch (rcode)
        {
            case ReturnErrorCode.EQT_OK:
                A2X.Log("On_Auth OK!!!");
                UserAccount.USN = data.GetString("usn");
                UserAccount.AuthToken = data.GetString("auth_token");

                UserAccount.LobbyIP = data.GetString("lobby_host");
                UserAccount.LobbyPORT = data.GetInt("lobby_port");
                UserAccount.Grade = data.GetInt("grade"); 
                UserAccount.IsFirstUser = data.GetBool("is_first_user");
                A2X.LogWarning("[RES]_Auth " + UserAccount.LobbyIP + ":" + UserAccount.LobbyPORT);

                UserAccount.SaveAccount();
                
                if (PlatformServiceInst.GetSocialType() == PLATFORM_ACCOUNT_TYPE.Guest)
                {
                    // 기기변경을 위해 자동 소셜허브 로그인 수행
                    PlatformServiceInst.GetSocial().Login();
                }
                m_LoginPanel.HideLogin();
                
                if( UserAccount.Grade > 0)
                {
                    A2X.SetLog(true);
                    PopDebug.SetLogger();
                }

                if (ResourceDB.IsLoadedFinish)
                {
                    CharacterLogin();
                }
                else
                {
                    Download_AssetBundle();
                }
                break;
            case 200:
                break;
            case 1000:
                ClientNet.webServer.REQ_DeviceCreate(UserAccount.accountID, UserAccount.accountTYPE, false, On_DeviceCreate);
                break;
            
            default:
                ClientNet.popErrorMsgBox(rcode, string.Empty);
                m_LoginPanel.HideLogin();
                if (string.IsNullOrEmpty(UserAccount.accountID) == false)
                {
                    m_LoginPanel.ShowLogin(false);
                }
                else
                {
                    m_LoginPanel.ShowLogin(true);
                }
                break;
        }
    }

    void Download_AssetBundle()
    {
        ResourceDB.Download();
        m_LoginPanel.ShowProgress(true);
        StartCoroutine(WaitForAssetDownload());

    }

    public void OnBtnLanguageSelect()
    {
        LanguageSelectDialog.Create();
    }

    private void Quit(object data)
    {
        Application.Quit();
    }

    private void OnGoMarket(object obj)
    {
    }

    void GoToLobbyScene()
    {
        AutoFade.LoadLevelWithLoadingScene("Lobby", 0, 1, 0, Color.black);
    }

    public static IEnumerator Relogin(Action reLogin)
    {
        if (LobbyScene.Instance != null)
        {
            for (int i = 0; i < NGUIScene.guiRoot.transform.childCount; i++)
            {
                Transform tr = NGUIScene.guiRoot.transform.GetChild(i);
                if (tr.gameObject.name == "Camera" ||
                    tr.gameObject.name == "NameLabels" ||
                    tr.gameObject.name == "DebugButton" ||
                    tr.gameObject.name == "LobbyUIPanel" ||
                    tr.gameObject.name == "PopNickNameInput")
                    continue;
                Destroy(tr.gameObject);
            }
        }

        WaitPrgs.show(false, false);
        yield return new WaitForSeconds(0.1f);
        WaitPrgs.hide();

        var savePos = Vector3.zero;
        var saveRot = Quaternion.identity;
        if (PlayerHeros.Player != null)
        {
            savePos = PlayerHeros.Player.transform.localPosition;
            saveRot = PlayerHeros.Player.transform.localRotation;
        }

        MonoSingleton<OtherPlayerManager>.instance.ClearOtherUsers();
        PlayerInventory.Clear();
        PlayerAllyCharacterList.Clear();
        PlayerPartyManager.Clear();
        PlayerHeros.ClearHero();

        ClientNet.webSocket.Disconnect();

        int recv = -1;
        ClientNet.webServer.REQ_Auth((rcode, data) =>
        {
            if (rcode != ReturnErrorCode.EQT_OK)
            {
                recv = 1;
                return;
            }

            recv = 0;

            A2X.Log("On_Auth OK!!!");
            UserAccount.USN = data.GetString("usn");
            UserAccount.AuthToken = data.GetString("auth_token");
            UserAccount.LobbyIP = data.GetString("lobby_host");
            UserAccount.LobbyPORT = data.GetInt("lobby_port");
            UserAccount.Grade = data.GetInt("grade");
            A2X.LogWarning("[RES]_Auth " + UserAccount.LobbyIP + ":" + UserAccount.LobbyPORT);
            UserAccount.SaveAccount();
        });

        while (recv == -1)
            yield return null;

        if (recv == 1)
        {
#if UNITY_IOS
            Handheld.Vibrate();
#endif
            PopTitleMsgBox.Pop(string.Empty, LM.Tr("KEY_ReloginFail"),
                PopTitleMsgBox.MT_OK, (o) =>
                {
                    PlayerHeros.Logout(false);
                });

            yield break;
        }

        recv = -1;
        ClientNet.webServer.REQ_CharacterLogin((rcode1, data1) =>
        {
            if (rcode1 != ReturnErrorCode.EQT_OK)
            {
                recv = 1;
                return;
            }

            AudioLive.PlayClip("UI_Intro", true);
            PlayerHeros.InitializePlayer(data1, () =>
            {
                if (PlayerHeros.Account.tutorialOption.currMainTutorial < 300)
                {
                    PlayerHeros.Player.Status.NAME = "???";
                }

                if (PlayerHeros.Account.tutorialOption.currMainTutorial == 10000000)
                {
                    if (LobbyScene.Instance)
                    {
                        if (savePos != Vector3.zero)
                        {
                            PlayerHeros.Player.transform.localPosition = savePos;
                            PlayerHeros.Player.transform.localRotation = saveRot;
                            UI_Utill.SaveLobbyPlayerPlace(false);
                        }

                        LobbyScene.Instance.Relogin();
                    }
                    else
                    {
                        AutoFade.LoadLevelWithLoadingScene("Lobby", 0, 1, 0, Color.black);
                    }

                    if (reLogin != null)
                        reLogin();

                }

                recv = 0;
            });
        });

        while (recv == -1)
            yield return null;
        if (recv == 1)
        {
#if UNITY_IOS
            Handheld.Vibrate();
#endif
            PopTitleMsgBox.Pop(string.Empty, LM.Tr("KEY_ReloginFail"),
                PopTitleMsgBox.MT_OK, (o) =>
                {
                    PlayerHeros.Logout(false);
                });

            yield break;
        }

        yield return null;
    }
}
