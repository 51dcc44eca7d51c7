/*
 * Holds process-wide static settings: server URLs, build flags, battle options and a check of the
 * player's external IP. Init runs once: it resolves the server from saved PlayerPrefs or the build
 * default, restores the language and battle preferences, then loads that server's URLs from the
 * ConnectURL resource and applies the frame-rate cap. SaveServerURL stores a new server and
 * reloads its URLs at once, and that saved choice is what the next Init reads.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AdvancedFPSCounter;
using fastJSON;

public class GameSetting
{
    #region Property
    //접속 서버 정보
    public static string ConnectPatchURL = string.Empty;
    public static string ConnectUploadURL = string.Empty;
    public static string ConnectInitURL = string.Empty;
    public static string ConnectWebURL = string.Empty;
    /// <summary>
    /// Default that is kept until LoadConnectURL finds a "web_link" for the chosen server.
    /// </summary>
    public static string ConnectWebLinkURL = "http://webview.example/";
    public static string MyExternalIP = string.Empty;
    public static int ApkBuildNumber = 0;   //A2XEditor에서 자동 계산됨

    public static string ServiceType = string.Empty; //이걸로 IOS인지 안드로이드인지 정보를 제어해줌

    /// <summary>
    /// Joins the build date and the build number with no separator, e.g. date "D" and number 7 give
    /// "D7".
    /// </summary>
    public static string BuildVersion
    {
        get { return string.Format("{0}{1}", EditedBuildOption.ApkBuildDate, ApkBuildNumber); }
    }

    //실 서버의 대확 버전, 코드
    public static string jpnBundleVersion = "1.1.3"; //"" value == mobile_version
    public static int jpnBundleVersionCode = 23; //value == mobile_version_code

    

    public static bool IsFPS = false;
    public static bool IsTEST = false;      //Apk 빌드 시점에서 컨트롤
    public static bool IsForceFrameRate = true;      //Apk 빌드 시점에서 컨트롤
    public static bool IsEffectToolScene = false;      //Apk 빌드 시점에서 컨트롤
    public static bool IsSeverSelect = false; //Apk 빌드 시점에서 컨트롤
    public static List<string> cytatecIPs = new List<string>();
    #endregion



    #region 전투 게임 세팅
    public static string BattleCameraType = "T1";
    public static bool IsPlaySkillCut = true;

    private static bool ms_isBattleAuto = false;
    /// <summary>
    /// The setter saves the value under "Battle_Auto" and then calls ms_BattleAutoModifier, so
    /// listeners see the value that was stored.
    /// </summary>
    public static bool Battle_Auto
    {
        get
        {
            return ms_isBattleAuto;
        }
        set
        {
            ms_isBattleAuto = value;
            ExtendPlayerPrefs.SetBool("Battle_Auto", ms_isBattleAuto);
            if (ms_BattleAutoModifier != null)
                ms_BattleAutoModifier(ms_isBattleAuto);
        }
    }

    public static System.Action<bool> ms_BattleAutoModifier = null;
    #endregion

    #region Setting
    private static bool isInit = false;
    //GameLoading Scene 에서 최초 호출로 모든 세팅을 정상적으로 적용한다.
    public static void Init()
    {
        // Later calls return at once, so values already changed at runtime are not reloaded.
        if (isInit)
            return;
        isInit = true;
        // The FPS display is on when logging is enabled or in any debug build.
        IsFPS = A2X.isLog();
        if (Debug.isDebugBuild)
            IsFPS = true;
        IsTEST = false;     //Apk 빌드 시점에서 컨트롤
        IsForceFrameRate = true;
        IsEffectToolScene = false;

        #region 전투 셋팅
        // Writes the backing field directly, so loading neither saves the value nor notifies
        // listeners.
        ms_isBattleAuto = ExtendPlayerPrefs.GetBool("Battle_Auto", false);
        #endregion

        if (IsSeverSelect)
        {
            //로드 시점에서 지정
            string select = PlayerPrefs.GetString("ConnectServer", EditedBuildOption.ConnectServer.ToString());
            // With server selection enabled, the saved choice wins and falls back to the build's
            // own server.
            EditedBuildOption.ConnectServer  = select.ParseEnum<ServerConnect>();
        }
        else
        {
            //서버 접속 URL을 강제로 지정
            if (EditedBuildOption.ConnectServer == ServerConnect.Service_jp_biz)
            {
                // A saved language, read below, overrides this one.
                LocalizeManager.CurrentLanguage = "kor";
            }

            string select = PlayerPrefs.GetString("ConnectServer", EditedBuildOption.ConnectServer.ToString());
            // A saved empty string falls back to Service_jp_live, while a missing key yields the
            // build default instead.
            if (string.IsNullOrEmpty(select))
            {
                EditedBuildOption.ConnectServer = ServerConnect.Service_jp_live;
            }
            else
            {
                EditedBuildOption.ConnectServer = select.ParseEnum<ServerConnect>();
            }
        }

        string lang = ExtendPlayerPrefs.GetString("language",string.Empty);
        if (!lang.IsNullOrEmpty())
        {
            LocalizeManager.CurrentLanguage = lang;
        }

        BattleCameraType = PlayerPrefs.GetString("BattleCameraType", "T1");
        IsPlaySkillCut = ExtendPlayerPrefs.GetBool("IsPlaySkillCut",true);

        // Runs after ConnectServer is final, so the loaded URLs belong to the chosen server.
        LoadConnectURL(EditedBuildOption.ConnectServer);
        ForceFrameRate();

    }

    /// <summary>
    /// Finds the entry in the ConnectURL JSON array whose "service" equals the enum name ignoring
    /// case (e.g. Service_jp_live matches "service_jp_live") and copies its four URLs. Returns
    /// false and keeps the previous URLs if the resource or the entry is missing.
    /// </summary>
    public static bool LoadConnectURL(ServerConnect server)
    {
        var conResource = Resources.Load("ConnectURL") as TextAsset;
        if (conResource == null)
        {
            A2X.LogError("Load Failed!!! = not found ConnectURL");
            return false;
        }
        bool isSuccess = false;
        string resource_service = string.Empty;
        string service = server.ToString();
        service = service.ToLower();

        //변경해준 서버 정보로 대체함
        var nodes = JSON.Parse(conResource.text) as JsonData;
        for (int i = 0; i < nodes.Count; ++i)
        {
            var cur = nodes[i] as JsonData;
            // Entries that are not objects, or have no "service" key, are skipped; only the first
            // matching entry is used.
            if (cur == null)
                continue;
            if (cur.ContainsKey("service"))
            {
                resource_service = cur.GetString("service");
                resource_service = resource_service.ToLower();

                if (service == resource_service)
                {
                    ConnectPatchURL = cur.GetString("editor_asset_bundle_cdn");
                    ConnectUploadURL = cur.GetString("editor_asset_bundle_upload_url");
                    ConnectInitURL = cur.GetString("web_url");
                    ConnectWebLinkURL = cur.GetString("web_link");
                    isSuccess = true;
                    break;
                }
            }
        }
        if (!isSuccess)
        {
            A2X.LogError("not found Connect URL ");
        }

        return isSuccess;
    }

    private static void ForceFrameRate()
    {
        // Does nothing without an AFPSCounter instance; otherwise it caps the rate at 45, or
        // clears the cap with -1.
        if (AFPSCounter.Instance == null)
            return;
        if (IsForceFrameRate)
        {
            AFPSCounter.Instance.ForceFrameRate = true;
            AFPSCounter.Instance.ForcedFrameRate = 45; // outGame에서 33으로 고정하고 들어왔다가 나가면 계속 33상태로
        }
        else 
        {
            AFPSCounter.Instance.ForceFrameRate = false;
            AFPSCounter.Instance.ForcedFrameRate = -1;
        }
    }

    //바꾸려는 서버상태로 설정해주고 URL을 렀모해준다.
    public static void SaveServerURL(ServerConnect service)
    {
        // Saved first, so the next Init picks the same server.
        PlayerPrefs.SetString("ConnectServer", service.ToString());
        EditedBuildOption.ConnectServer = service;
        LoadConnectURL(service);
    }
    #endregion

    /// <summary>
    /// Fills the list on the first call only, then makes an exact, case-sensitive match of
    /// MyExternalIP against it; an empty MyExternalIP never matches.
    /// </summary>
    public static bool isCytatecIP()
    {
        if (cytatecIPs.Count == 0)
        {
            cytatecIPs.Add("203.0.113.1");
            cytatecIPs.Add("203.0.113.2");
            cytatecIPs.Add("203.0.113.3");
            cytatecIPs.Add("203.0.113.4");
            cytatecIPs.Add("203.0.113.5");
            cytatecIPs.Add("203.0.113.6");
            cytatecIPs.Add("203.0.113.7");
            cytatecIPs.Add("203.0.113.8");
            cytatecIPs.Add("203.0.113.9");
            cytatecIPs.Add("203.0.113.10");
            cytatecIPs.Add("203.0.113.11");
            cytatecIPs.Add("203.0.113.12");
            cytatecIPs.Add("203.0.113.13");
            cytatecIPs.Add("203.0.113.14");
            cytatecIPs.Add("Cytatec");
        }
        
        if (cytatecIPs.Contains(MyExternalIP))
            return true;

        return false;
    }

    // The same check as isCytatecIP, under the name other scripts use.
    public static bool isGesiIP()
    {
        return isCytatecIP();
    }
}
