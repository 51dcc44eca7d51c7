/*
 * Runs the startup sequence as a coroutine. It initializes settings, networking, resolution and
 * the platform service, and turns on logging and grade 3 in debug builds. It then resets NGUI,
 * waits frame by frame until the UI camera is enabled, and only then fades to the Login scene.
 */
using UnityEngine;
using System.Collections;

public class ardenScene : Scene
{
    IEnumerator Start()
    {
        ///스코프 패턴 데이터 가져옴
        GameSetting.Init();
        
        // 네트워크 체크.
        ClientNet.InitNet();

        // 해상도 조정.
        AutoResolution.ResolutionView();
        Application.targetFrameRate = 60;
        Application.runInBackground = true;
        // Keeps the screen from dimming or sleeping while the game runs.
        Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;

        PlatformService.Instance.Init();

        // debugbuild  
        if (Debug.isDebugBuild)
        {
            A2X.SetLog(true);
            UserAccount.Grade = 3;
        }

        // NGUI Scene Setting
        NGUIScene.ResetNGUI();
        // Checks once per frame; the Login load waits until the UI camera reports enabled.
        while (true)
        {
            if (NGUIScene.IsUICameraEnabled)
                break;
            yield return null;
        }

        AutoFade.LoadLevel("Login", 1, 1, 1, Color.white);
        yield break;
    }
}
