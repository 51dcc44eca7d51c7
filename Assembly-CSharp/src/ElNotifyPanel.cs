using UnityEngine;

/// <summary>
/// El's corner of the lobby HUD: a touch makes her say the line for the hour, and she tells the
/// player when a rune or rye bread was picked up. A line stays up a few seconds.
/// </summary>
public class ElNotifyPanel : MonoBehaviour
{
	static ElNotifyPanel ms_Instance = null;

	const float SHOW_TIME = 4f;

	public GameObject m_goBalloon;
	public UILabel m_lblMsg;

	public static ElNotifyPanel Create(GameObject parent)
	{
		GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/NGUI/Lobby/ElNotifyPanel", parent.transform);
		go.name = "ElNotifyPanel";
		ElNotifyPanel panel = go.GetComponent<ElNotifyPanel>();
		if (panel == null)
			panel = go.AddComponent<ElNotifyPanel>();
		return panel;
	}

	public static void ElNotifyRune()
	{
		if (ms_Instance != null)
			ms_Instance.Say(GetScript("Rune"));
	}

	public static void ElNotifyBread()
	{
		if (ms_Instance != null)
			ms_Instance.Say(GetScript("Bread"));
	}

	void Awake()
	{
		ms_Instance = this;
		m_goBalloon.SetActive(false);
	}

	void OnDestroy()
	{
		if (ms_Instance == this)
			ms_Instance = null;
	}

	public void onClickEl()
	{
		// El's lines are a data table; without it she has nothing to say.
		if (El_IntroData.InfoList != null)
			Say(El_IntroData.GetCurrentTimeScript());
	}

	static ELScript GetScript(string type)
	{
		return El_IntroData.InfoList == null ? null : El_IntroData.GetCustomScript(type);
	}

	void Say(ELScript script)
	{
		if (script == null)
			return;

		m_lblMsg.text = LM.Tr(script.Desc);
		m_goBalloon.SetActive(true);
		if (!string.IsNullOrEmpty(script.Voice))
			AudioLive.PlayClip(script.Voice);

		CancelInvoke("HideBalloon");
		Invoke("HideBalloon", SHOW_TIME);
	}

	void HideBalloon()
	{
		m_goBalloon.SetActive(false);
	}
}
