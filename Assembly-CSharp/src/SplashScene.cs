/*
 * Boot scene. Start applies global app settings and starts the platform, push and Branch deep-link
 * services. It then waits frame by frame until the NGUI camera is enabled. After that it fits the
 * resolution, clears the resource flags and fades to the Login scene. CBBranchInit is the session
 * callback: it marks init as done, logs any error, and fetches the first referring object and link
 * properties.
 */
using System.Collections;
using UnityEngine;


public class SplashScene : Scene
{
    public GameObject BranchGo;
    private bool brunchInit;

    IEnumerator Start()
    {
        GameSetting.Init();
        ClientNet.InitNet();
        
        TouchScreenKeyboard.hideInput = true;
        QualitySettings.vSyncCount = 0;
        // With vSyncCount at 0, targetFrameRate takes effect, which caps the game at 45 frames per
        // second.
        Application.targetFrameRate = 45;
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PlatformService.Instance.Init();
        if (Debug.isDebugBuild)
            TapjoyUnity.Tapjoy.SetDebugEnabled(true);
        else
            TapjoyUnity.Tapjoy.SetDebugEnabled(false);
        LocalPush.ClearAllPush();


        Branch.initSession(CBBranchInit);

        NGUIScene.ResetNGUI();

        while (true)
        {
            if (NGUIScene.IsUICameraEnabled)
                break;

            yield return null;
        }

        AutoResolution.ResolutionView();
        ResourceDB.ClearFlag();
        AutoFade.LoadLevel(PLAYER_SCENE.Login.ToString(), 1f, 1f);
    }

    void CBBranchInit(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error)
    {
        brunchInit = true;
        if (error != null)
        {
            A2X.Log("Brunch Init Error : " + error);
            return;
        }

        // 1. univerbalObject 오브젝트 가져오기
        universalObject = Branch.getFirstReferringBranchUniversalObject();

        // 2. LinkProperties 오브젝트 가져오기
        linkProperties = Branch.getFirstReferringBranchLinkProperties();

        // The callback's own arguments have been replaced by these getters' results before this
        // check runs.
        if (universalObject != null)
        {
            if (universalObject.metadata.ContainsKey("+is_first_session") &&
                universalObject.metadata.ContainsKey("usn"))
            {
            }
        }
    }
}
