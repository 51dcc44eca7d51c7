/*
 * Runs a loading screen that may first download a map asset bundle. It then runs each queued
 * LoadingInterface's Loading coroutine in turn, giving each an equal slice of the progress bar,
 * and finally fades out and activates the next scene and any additive scenes. Awake puts this
 * component first in the queue, so its own Loading starts the async load of ms_AdditiveLevelName
 * with activation held back. Callers set ms_AdditiveLevelName and ms_MapInfo and add queue items
 * and additive scene names through the static members before StartLoad. The static async operation
 * is shared by Loading, TotalLoad and On_SceneActivation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : Scene, LoadingInterface
{
	public static LoadingScene Instance;
    public static string outPostEffect;

    public static string ms_AdditiveLevelName;
    public static MapInfo ms_MapInfo;
    static List<LoadingInterface> ms_LoadingQueue = new List<LoadingInterface>();
    static List<string> ms_AdditiveScenes = new List<string>();
    static AsyncOperation async = null;
    float m_SceneLoadingRate = 0;

    LoadingTip m_LoadingUI;

    public static void StartLoadLevel()
    {
        // Finds the component through a GameObject named "LoadingScene" rather than the static
        // Instance.
        var ingamePlayScene = GameObject.Find("LoadingScene").GetComponent<LoadingScene>();
        ingamePlayScene.StartLoad();
    }

    Coroutine coLoad;
    public void StartLoad()
    {
        // Stops any earlier TotalLoad run so two passes never drive the bar at once; the
        // download-complete callback in TotalLoad also calls this.
        if (coLoad != null)
            StopCoroutine(coLoad);
        coLoad = StartCoroutine(TotalLoad());  
    }

    public static void AddLoadingInterface(LoadingInterface loadItem)
    {
        ms_LoadingQueue.Add(loadItem);

    }
    public static void AddAdditiveScene(string scenename)
    {
        ms_AdditiveScenes.Add(scenename);
    }

    void Awake ()
	{
		Instance = this;

        AutoResolution.ResolutionView();

        m_LoadingUI = LoadingTip.Pop();

        // Index 0 makes this component's scene load the first queued step, ahead of items added
        // through AddLoadingInterface.
        ms_LoadingQueue.Insert(0, this);

        var DbgBtn = DebugButton.Pop();
        A2X.Log("@@@@ Loading Start!!!!");
    }

	void Destroy ()
	{
		Instance = null;
	}
    public IEnumerator Loading()
    {
        UI_Utill.UnloadUnusedAssetsGC();
        yield return null;
        async = null;
        int nCount = 0;
        // Tries up to six times, 0.5 s apart; if the sixth attempt also returns null, an error box
        // offers only quitting the application.
        while (async == null)
        {
            nCount++;
            async = SceneManager.LoadSceneAsync(ms_AdditiveLevelName);
            if (async == null)
            {
                A2X.LogError("Loading error : " + ms_AdditiveLevelName + "  " +  nCount);
                if (nCount > 5)
                {
                    string msg = LocalizeManager.Translate("KEY_CannotConnect");
                    PopTitleMsgBox.Pop(string.Empty, msg,
                         PopTitleMsgBox.MT_OK, (obj) =>
                         {//Error
                             UI_Utill.ApplicationQuit(null);
                         }
                         , null, null).ShowCloseButn(false);
                    yield break;
                }

                yield return new WaitForSeconds(0.5f);
            }
        }

        // With activation held, Unity stops reported progress at 0.9 until On_SceneActivation
        // allows activation.
        async.allowSceneActivation = false;

        float t = Time.fixedTime;
        float diff = 0;
        // The rate follows the slower of real progress (progress / 0.9) and a 0.3 s timer. For
        // example, at progress 0.9 after 0.15 s the rate is min(1, 0.5) = 0.5, so the bar always
        // takes at least 0.3 s to fill.
        while (async.progress < 0.9f || diff < 0.3f)
        {
            float virtualProgress = diff / 0.3f;
            float realProgress = async.progress / 0.9f;
            m_SceneLoadingRate = Mathf.Min(realProgress, virtualProgress, 1);

            yield return null;
            diff = (Time.fixedTime - t);
        }
        m_SceneLoadingRate = 1;//perfect bar
    }

    public float GetRate()
    {
        return m_SceneLoadingRate;
    }

    private IEnumerator TotalLoad()
    {
        A2X.Log("Loading enum step : 1");
        var save = m_LoadingUI.m_lblLoadingMsg.text;
        // The download step runs only when the pending map names a non-empty asset bundle id.
        if (ms_MapInfo!=null && !ms_MapInfo.AssetBundleId.IsNullOrEmpty())
        {
            yield return null;
            A2X.Log("Check in asset : " + ms_MapInfo.AssetBundleId);
            if (!ResourceDB.isLoadedAssetBundle(ms_MapInfo.AssetBundleId, true))
            {
                A2X.Log("download asset : " + ms_MapInfo.AssetBundleId);
                // Waits for the download coroutine; its progress callback hides the tip sprite and
                // shows the download progress and message.
                yield return StartCoroutine(MonoSingleton<ResourceDB>.instance.DownLoadOneAssetBundle(ms_MapInfo.AssetBundleId
                    , (prgsValue) =>
                    {
                        m_LoadingUI.SetProgress(prgsValue);
                        m_LoadingUI.m_sprTip.gameObject.SetActive(false);
                        m_LoadingUI.m_lblLoadingMsg.text = "DownLoad....";
                    }
                      , () =>
                      {
                          StartLoad();
                      }));
                int nCount = 0;
                // Polls every 0.5 s; on the eleventh failed check it shows an error box, clears
                // the resource flag and quits.
                while (!ResourceDB.isLoadedAssetBundle(ms_MapInfo.AssetBundleId, false))
                {
                    nCount++;
                    A2X.Log("Wait for load complete!!");
                    if (nCount > 10)
                    {
                        PopTitleMsgBox.Pop(string.Empty, LM.Tr("KEY_CannotConnect"),
                             PopTitleMsgBox.MT_OK, (o) =>
                             {//Error
                                 ResourceDB.ClearFlag();
                                 UI_Utill.ApplicationQuit(null);
                             }
                             , null, null)
                                 .ShowCloseButn(false);
                        yield break;
                    }
                        
                    yield return new WaitForSeconds(0.5f);
                }
            }
            else
            {
                A2X.Log("already downloaded : " + ms_MapInfo.AssetBundleId);
            }

            yield return null;
            // Clearing the map means a restarted TotalLoad skips this download block.
            ms_MapInfo = null;
        }
        

        // Restores the message that the download callback replaced.
        m_LoadingUI.m_lblLoadingMsg.text = save;
        A2X.Log("Loading enum step : 2");
        int max = ms_LoadingQueue.Count;
        // Each queued item gets an equal share. With three items, item 1 at rate 0.5 shows 1/3 +
        // 0.5 × 1/3 = 0.5.
        float onceRate = 1.0f / max;
        float accumRate = 0;
        for (int i = 0; i < ms_LoadingQueue.Count; i++)
        {
            var load = ms_LoadingQueue[i];
            A2X.Log("Loading enum step : 2 -" + i);
            // The item's coroutine runs on this component, and the loop polls GetRate each frame
            // until it reports 1 or more.
            StartCoroutine(load.Loading());
           
            float rate = 0;
            do
            {
                rate = load.GetRate();
                float totalRate = accumRate + (rate * onceRate);
                m_LoadingUI.SetProgress(totalRate);

                yield return null;
            }
            while (rate < 1);

            yield return new WaitForSeconds(0.1f);
            A2X.Log("Loading enum step : 2 -" + i + " complete");

            accumRate += onceRate;

        }



        m_LoadingUI.SetProgress(1.0f);

        // Clears the queue so a later load holds only newly added items.
        ms_LoadingQueue.Clear();

        yield return new WaitForSeconds(0.3f);
        A2X.Log("ASYNCPROGRESS DONE!!! = " + async.progress);

        A2X.Log("Loading enum step : 3");

        if (async == null)
        {
            A2X.LogError("Loading enum step : async == null");
        }


        // Fades to black over 0.3 s and then runs On_SceneActivation; the post effect is passed
        // along and reset.
        AutoFade.StarDelayFade(0.0f, 0.3f, 0.3f, Color.black, On_SceneActivation , outPostEffect );
        outPostEffect = null;
    }
    static IEnumerator On_SceneActivation()
    {
         // This static coroutine reaches the loading UI through Instance.
         Destroy(Instance.m_LoadingUI.gameObject);

        yield return new WaitForSeconds(0.1f);

        A2X.Log("Change Next Scene - " + ms_AdditiveLevelName);
        // Releases the held main scene; the additive scenes are then loaded one at a time, in the
        // order they were added.
        async.allowSceneActivation = true;
        async = null;
        yield return null;
        for (int i = 0; i < ms_AdditiveScenes.Count; ++i)
        {
            A2X.Log(" Next Scene - " + ms_AdditiveScenes[i]);
            yield return SceneManager.LoadSceneAsync(ms_AdditiveScenes[i], LoadSceneMode.Additive);
        }

        A2X.Log(" Next Scene -  ms_AdditiveScenes.Clear");
        ms_AdditiveScenes.Clear();

        A2X.Log(" Next Scene -  On_SceneActivation");
        // Starts the first Scene component found after loading, and hands its OnOpen to the fade's
        // completion callback.
        var scene = FindObjectOfType<Scene>();

        A2X.Log(" Next Scene -  SceneStart");
        scene.SceneStart();
        AutoFade.instance.onComplete = scene.OnOpen;

        EventManager.dispatchEvent("LoadingScene end", null);
    }
}
