using System.Collections;
using UnityEngine;

public class Scene : MonoBehaviour
{
    //게임시작.
    public static bool IsLoadSceneDirect = true;

    /// <summary>
    /// Downloads assets and defers InitScene until they are loaded; if they are already loaded,
    /// InitScene runs straight away.
    /// </summary>
    public void Initialize()
    {
        InitData();
        ResourceDB.Download();
        if (!ResourceDB.IsLoadedAssets)
            StartCoroutine(WaitForAssetDownload());
        else
            InitScene();
    }

    public virtual void SceneStart()
    {
    }


    protected void InitData()
    {
        GameSetting.Init();
        AutoResolution.ResolutionView();
        NGUIScene.ResetNGUI();
        ClientNet.InitNet();
        WebSocket.ResetPacketWaiting();
    }

    /// <summary>
    /// Polls once per frame, so InitScene runs on the first frame the assets report as loaded.
    /// </summary>
    protected virtual IEnumerator WaitForAssetDownload()
    {
        while (true)
        {
            if (ResourceDB.IsLoadedAssets)
            {
                InitScene();
                break;
            }

            yield return null;
        }
    }

    protected virtual void InitScene()
    {
    }


    /// <summary>
    /// Going to the background saves any chat and schedules local pushes; coming back clears those
    /// pushes so they do not fire while playing, and brings the lobby up to date.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (ChatManager.ms_ChatDataList.Count > 0)
                ChatManager.SavedChattingMessage();
            LocalPush.SetPush();
        }
        else
        {
            LocalPush.ClearAllPush();
            // Back in the lobby after a while away: its channel's players are asked for again,
            // or the lobby entered again when the socket went away meanwhile.
            if (LobbyScene.Instance != null)
            {
                NetIdleProcess idle = ClientNet.instance.gameObject.AddComponent<NetIdleProcess>();
                if (ClientNet.isConnected)
                    idle.Recv_Awake();
                else
                    idle.Recv_Reconnect();
            }
        }
    }

    private void OnApplicationQuit()
    {
        if (ChatManager.ms_ChatDataList.Count > 0)
            ChatManager.SavedChattingMessage();
        LocalPush.SetPush();
    }

    public virtual void OnOpen()
    {
    }
}
