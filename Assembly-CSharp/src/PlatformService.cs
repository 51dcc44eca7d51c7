using UnityEngine;

/// <summary>
/// The device platform's services, started once at boot and kept across scenes.
/// </summary>
public class PlatformService : MonoBehaviour
{
	static PlatformService ms_Instance;

	bool m_IsInit;

	public static PlatformService Instance
	{
		get
		{
			if (ms_Instance == null)
			{
				GameObject go = new GameObject("PlatformService");
				DontDestroyOnLoad(go);
				ms_Instance = go.AddComponent<PlatformService>();
			}
			return ms_Instance;
		}
	}

	/// <summary>
	/// Runs once; later calls do nothing. It starts the platform's billing back end.
	/// </summary>
	public void Init()
	{
		if (m_IsInit)
			return;
		m_IsInit = true;
		A2X.Log("PlatformService Init : " + Application.platform);
		PlatformServiceInst.InitIAPInstance();
	}
}
