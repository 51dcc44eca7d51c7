using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Debug overlay of the build and session: version, server, account, scene and game speed. Toggle
/// opens or closes it.
/// </summary>
public class GameInfoPanel : MonoBehaviour
{
	static GameInfoPanel ms_Instance = null;

	public UILabel m_lblInfo;

	public static void Toggle()
	{
		if (ms_Instance != null)
		{
			Destroy(ms_Instance.gameObject);
			ms_Instance = null;
			return;
		}

		GameObject go = NGUITools.AddChild(NGUIScene.guiRoot, Resources.Load<GameObject>("Prefabs/UI_Rsc/GameInfoPanel"));
		go.name = "GameInfoPanel";
		ms_Instance = go.GetComponent<GameInfoPanel>();
		if (ms_Instance == null)
			ms_Instance = go.AddComponent<GameInfoPanel>();
	}

	void OnDestroy()
	{
		if (ms_Instance == this)
			ms_Instance = null;
	}

	void Update()
	{
		m_lblInfo.text = "version : " + GameSetting.jpnBundleVersion
			+ "\nserver : " + EditedBuildOption.ConnectServer
			+ "\nusn : " + UserAccount.USN
			+ "\nscene : " + SceneManager.GetActiveScene().name
			+ "\ntime scale : " + Time.timeScale;
	}
}
