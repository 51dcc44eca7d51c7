/*
 * Wraps the Fabric Twitter kit behind the social auth interface as a singleton that survives scene
 * loads. Init starts Fabric once and marks that by creating a TwitterInit object, which
 * isInitialized later looks up in the scene. Login stores the caller's callback and either reuses
 * an existing session or starts the kit's login. Its success or failure handler reports back once
 * and then clears the callback. Release destroys the kit objects and the singleton.
 */
using UnityEngine;


using Fabric;
using Fabric.Internal;
using Fabric.Internal.Twitter;
using Fabric.Twitter;

public class SocialAuth_Twitter : MonoBehaviour, SocialAuthInterface
{
    static private SocialAuthInterface _instance = null;
    static public SocialAuthInterface InitInstance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("SocialAuth_Twitter");
            GameObject.DontDestroyOnLoad(go);
            _instance = go.AddComponent<SocialAuth_Twitter>();
        }
        return _instance;
    }
	
	public void Init( System.Action onInitComplete = null, System.Action onHideUnity = null ) {
        A2X.Log( "Twiiter initialized");

        // The TwitterInit object is the only marker of initialization, so repeated Init calls skip
        // Fabric.Initialize but still call onInitComplete synchronously.
        if( isInitialized() == false )
        {
            Fabric.Runtime.Fabric.Initialize();
            GameObject go = new GameObject("TwitterInit");
            TwitterInit comp = go.AddComponent<TwitterInit>();
            if (onInitComplete != null)
                onInitComplete();
        }
        else
        {
            if (onInitComplete != null)
                onInitComplete();
        }
	}
	
	public void ShowFloatFrame() {
	}

	public bool isInitialized() { return ( GameObject.FindObjectOfType<TwitterInit>() != null ); }

    string user_id;

    public string GetLoginID()
    {
        return user_id;
    }

    public void ExitGame(System.Action<int, object> onResult)
    {
        if (onResult != null)
            onResult(0, null);
    }

	public void Logout( System.Action<int, object> onResult ) {
        Twitter.LogOut();
        if (onResult != null)
            onResult(0, null);
	}

    System.Action<int, object> m_OnRecvLogin = null;

    public void Login( System.Action<int, object> onResult ) {
        // Held in a field because Twitter.LogIn reports through LoginComplete or LoginFailure
        // rather than returning a result.
        m_OnRecvLogin = onResult;
        var session = Twitter.Session;
        if (session == null)
        {
            Twitter.LogIn(LoginComplete, LoginFailure);
        }
        else
        {
            LoginComplete(session);
        }
	}

    public void LoginComplete(TwitterSession session)
    {
        // Code 0 with a message means success; clearing the callback afterwards makes a second
        // completion call nothing.
        user_id = session.id.ToString();
        if(m_OnRecvLogin != null) {
            m_OnRecvLogin(0, "Login was successful!");
            m_OnRecvLogin = null;
        }
    }

    public void LoginFailure(ApiError error)
    {
        A2X.LogWarning("code=" + error.code + " msg=" + error.message);
        if(m_OnRecvLogin != null) {
            // Failure uses code 1 and passes the API error message as the result object.
            m_OnRecvLogin(1, error.message);
            m_OnRecvLogin = null;
        }
    }

	public void Release() {
        TwitterInit WaterInitToDestory = GameObject.FindObjectOfType<TwitterInit>();
        GameObject.Destroy(WaterInitToDestory.gameObject);

        TwitterComponent TwitterComponentToDestory = GameObject.FindObjectOfType<TwitterComponent>();
        GameObject.Destroy(TwitterComponentToDestory.gameObject);

		GameObject go = this.gameObject;
		GameObject.Destroy(go);
		_instance = null;
	}
}
