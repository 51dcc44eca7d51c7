using System;
using UnityEngine;

/// <summary>
/// One quest before it starts: its name, description and clears, and the start button. Filling it
/// dispatches "PopQuestDetail SetData".
/// </summary>
public class PopQuestDetail : A2X_PopupBase
{
	public UILabel m_lblTitle;
	public UILabel m_lblDesc;
	public UILabel m_lblClearCount;
	public UIButton m_btnStart;
	public UIButton m_btnClose;

	QuestInfo m_info;

	/// <summary>
	/// recvInfo is the player's record of the quest; null when it was never played.
	/// </summary>
	public static PopQuestDetail Pop(QuestInfo info, RecvQuestInfo recvInfo)
	{
		PopQuestDetail ui = AddUI<PopQuestDetail>("Prefabs/In_Asset/NGUI/Quest/PopQuestDetail", true);
		ui.SetData(info, recvInfo);
		return ui;
	}

	/// <summary>
	/// Starts the quest on the server, then runs onStart and goes to its map. A quest with no map is not started;
	/// that, or a start the server refuses, is told, and the detail's start works again.
	/// </summary>
	public static void StartQuest(QuestInfo info, Action onStart = null)
	{
		if (MapData.GetData(info.MapId) == null)
		{
			A2X.LogError("StartQuest : no map " + info.MapId);
			PopTitleMsgBox.Pop(string.Empty, LM.Tr("KEY_QuestNoMap"));
			StartFailed();
			return;
		}

		QuestManager.StartQuest(info, (rcode, data) =>
		{
			if (rcode != 0)
			{
				ClientNet.popErrorMsgBox(rcode);
				StartFailed();
				return;
			}
			if (onStart != null)
				onStart();
			LobbyScene.GoToDungeon(info.MapId);
		});
	}

	// The quest's dialogue, when it led here, closes; the detail can start again.
	static void StartFailed()
	{
		if (PopScenarioScript.instance != null)
			Destroy(PopScenarioScript.instance.gameObject);
		PopQuestDetail detail = UI_Utill.GetA2XComponent<PopQuestDetail>();
		if (detail != null)
			UI_Utill.ButtonEnable(detail.m_btnStart, true);
	}

	void Awake()
	{
		EventDelegate.Add(m_btnStart.onClick, OnClickStart);
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
	}

	void SetData(QuestInfo info, RecvQuestInfo recvInfo)
	{
		m_info = info;
		m_lblTitle.text = info.Name;
		m_lblDesc.text = info.Desc;
		m_lblClearCount.text = recvInfo != null ? recvInfo.success_count.ToString() : "0";
		UI_Utill.ButtonEnable(m_btnStart, true);

		EventManager.dispatchEvent("PopQuestDetail SetData");
	}

	/// <summary>
	/// A quest with a "List" dialogue shows it first, and its start button starts the quest.
	/// </summary>
	public void OnClickStart()
	{
		UI_Utill.ButtonEnable(m_btnStart, false);
		if (PopScenarioScript.Pop(m_info, "List") == null)
		{
			StartQuest(m_info, () =>
			{
				if (this != null)
					Destroy(gameObject);
			});
		}
	}
}
