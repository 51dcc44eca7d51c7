using UnityEngine;

// The wait indicator laid over the screen while a request is pending: a backdrop that takes the
// touches, dimmed when opaque, and a spinning icon.
public class WaitPrgs : MonoBehaviour
{
	static WaitPrgs ms_Instance;

	public UIWidget m_Back;
	public GameObject m_Icon;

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

	// Puts the indicator up, or changes the one that is up.
	public static void show(bool isOpaque = false, bool isShowIcon = true)
	{
		if (ms_Instance == null)
		{
			ms_Instance = NGUIScene.AddChild("Prefabs/UI_Rsc/WaitPrgs", NGUIScene.guiRoot.transform).GetComponent<WaitPrgs>();
		}
		ms_Instance.m_Back.alpha = isOpaque ? 1f : 0f;
		ms_Instance.m_Icon.SetActive(isShowIcon);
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
