/*
 * Implements the social auth interface for guest play with no external service: Init and Logout
 * call back at once, and Login copies UserAccount.accountID into the field that GetLoginID
 * returns.
 */
using UnityEngine;

public class SocialAuth_Guest : MonoBehaviour, SocialAuthInterface
{
	static private SocialAuthInterface _instance = null;
	static public SocialAuthInterface InitInstance() {
		if (_instance == null) {
			Debug.Log("SocialAuth_Guest Init");
			var go = new GameObject( "SocialAuth_Guest" );
			GameObject.DontDestroyOnLoad(go);
			_instance = go.AddComponent<SocialAuth_Guest>();
		}
		return _instance;
	}

	public void Init( System.Action onInitComplete = null, System.Action onHideUnity = null ) {
		if( onInitComplete != null )
			onInitComplete();
	}

	public void ShowFloatFrame() {
	}

	public bool isInitialized() { return (true); }

    string user_id;

    public string GetLoginID()
    {
        return user_id;
    }

	public void ExitGame( System.Action<int, object> onResult ) {
	}

	public void Logout( System.Action<int, object> onResult ) {
        if (onResult != null)
            onResult(0, null);
	}

	public void Login( System.Action<int, object> onResult ) {
        // Code 0 reports success; user_id stays null until the first Login.
        user_id = UserAccount.accountID;
        if (onResult != null)
            onResult(0, null);
	}

	public void Release() {
		GameObject go = this.gameObject;
		GameObject.Destroy(go);
		// Clearing the static reference lets the next InitInstance build a fresh object.
		_instance = null;
	}	
}
