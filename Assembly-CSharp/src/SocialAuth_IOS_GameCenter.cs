/*
 * Gives a GameCenter-named implementation of the social auth interface as a singleton that
 * survives scene loads. InitInstance builds it once and sets the static flag that isInitialized
 * returns. ExitGame and Logout report code 0 at once. GetLoginID returns the id field, which
 * starts as an empty string.
 */
using UnityEngine;

public class SocialAuth_IOS_GameCenter : MonoBehaviour, SocialAuthInterface
{
    static private SocialAuthInterface _instance = null;
    /// <summary>
    /// This flag is static, so it belongs to the class rather than to the component. It is set only
    /// inside the first InitInstance call.
    /// </summary>
    static private bool IsInitialized = false;

    static public SocialAuthInterface InitInstance()
    {
        if (_instance == null)
        {
            Debug.Log("SocialAuth_IOS_GameCenter Init");
            var go = new GameObject("SocialAuth_IOS_GameCenter");
            GameObject.DontDestroyOnLoad(go);
            _instance = go.AddComponent<SocialAuth_IOS_GameCenter>();
            IsInitialized = true;
        }
        return _instance;
    }

    public void Init(System.Action onInitComplete = null, System.Action onHideUnity = null)
    {
    }

    public void ShowFloatFrame()
    {
    }

    public bool isInitialized() { return IsInitialized; }

    UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform ios_platform = null;
    string id = string.Empty;

    public string GetLoginID()
    {
        return id;
    }

    public void ExitGame(System.Action<int, object> onResult)
    {
        if (onResult != null)
            onResult(0, null);
    }

    public void Logout(System.Action<int, object> onResult)
    {
        if (onResult != null)
            onResult(0, null);
    }

    System.Action<int, object> onLoginResultCallback = null;

    public void Login(System.Action<int, object> onResult)
    {
        // Before InitInstance has run, Login returns immediately.
        if (IsInitialized == false)
            return;
    }

    public void Release()
    {
        GameObject go = this.gameObject;
        GameObject.Destroy(go);
        _instance = null;
    }
}
