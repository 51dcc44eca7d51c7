using UnityEngine;

// The wait indicator laid over the screen while a request is pending.
public class WaitPrgs : MonoBehaviour
{
	static WaitPrgs ms_Instance;

	void Awake()
	{
		ms_Instance = this;
	}

	void OnDestroy()
	{
		if (ReferenceEquals(ms_Instance, this))
		{
			ms_Instance = null;
		}
	}

	// Takes the indicator off the screen, if it is up.
	public static void hide()
	{
		if (ms_Instance != null)
		{
			Destroy(ms_Instance.gameObject);
		}
		ms_Instance = null;
	}
}
