using UnityEngine;

/// <summary>
/// The opening story, shown while the assets download; it shows their progress. inst is the open
/// one, and its close dispatches "PopTutorialStory OnDestroy".
/// </summary>
public class PopTutorialStory : A2X_PopupBase
{
	public static PopTutorialStory inst = null;

	public UILabel m_lblPrgsMsg;
	public UISlider m_prgsLoading;
	public UIButton m_btnClose;

	/// <summary>
	/// Shows the download's message and progress on the open story, if one is open.
	/// </summary>
	public static void LoadingPrgsInfo()
	{
		if (inst == null)
			return;
		inst.m_lblPrgsMsg.text = ResourceDB.LoadingMsg;
		inst.m_prgsLoading.value = ResourceDB.LoadingPrgs;
	}

	void Awake()
	{
		inst = this;
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (inst == this)
			inst = null;
		EventManager.dispatchEvent("PopTutorialStory OnDestroy");
	}
}
