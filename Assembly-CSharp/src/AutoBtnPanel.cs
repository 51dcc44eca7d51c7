using UnityEngine;

/// <summary>
/// The field's auto-play button: turning the toggle on lets the quest manager play one action after
/// another; turning it off (the player's own move does so too) stops it.
/// </summary>
public class AutoBtnPanel : MonoBehaviour
{
	public static AutoBtnPanel instance = null;

	public UIToggle autoToggle;

	void Awake()
	{
		instance = this;
		EventDelegate.Add(autoToggle.onChange, OnChangeAuto);
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	// Turns auto play off (a panel over the battle stops it).
	public void OnBtnAutoClose()
	{
		autoToggle.value = false;
	}

	void OnChangeAuto()
	{
		if (autoToggle.value)
			QuestManager.instance.DoAutoQuestOne();
		// Off (as the toggle starts on a new map's HUD) leaves the debug overlay's auto quest on.
		else if (QuestManager.instance.isNowAuto() && !PopDebug.isAutoQuest)
			QuestManager.instance.StopAutoQuest();
	}
}
