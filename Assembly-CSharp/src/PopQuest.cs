using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quest chapters: the chapter and how many of its scenes the server has opened, the chapter's
/// scenes (SceneList) and the quests of the scene picked (QuestSlot rows).
/// </summary>
public class PopQuest : A2X_PopupBase
{
	public UILabel m_lblChapter;
	public UILabel m_lblOpenScene;
	public UIButton m_btnClose;
	public SceneList m_sceneList;
	public CUIListView m_questList;

	QuestChapterInfo m_chapter;
	SceneInfo m_scene;
	List<QuestInfo> m_quests = new List<QuestInfo>();

	public static PopQuest Pop()
	{
		PopQuest ui = AddUI<PopQuest>("Prefabs/In_Asset/NGUI/Quest/PopQuest", true);
		ui.SetData();
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
		m_questList.OnGetItemCount = () => m_quests.Count;
		m_questList.OnUpdateItem = OnUpdateQuest;
		m_questList.Init(-1);
	}

	/// <summary>
	/// Shows the chapter again from the server's open info (after a quest result, for one).
	/// </summary>
	public void SetData()
	{
		List<QuestChapterInfo> chapters = GameData_EX<QuestChapterData, QuestChapterInfo>.InfoList;
		if (chapters == null || chapters.Count == 0)
		{
			A2X.LogError("PopQuest no chapter");
			return;
		}

		QuestChapterInfo chapter = chapters[0];
		QuestManager.GetSceneOpenInfoList(chapter.Id, () =>
		{
			if (this == null)
				return;
			int open = 0;
			for (int i = 0; i < chapter.Scene.Count; ++i)
			{
				if (QuestManager.GetSceneOpenInfo(chapter.Id, chapter.Scene[i].Id) != null)
					++open;
			}
			m_lblChapter.text = chapter.Name;
			m_lblOpenScene.text = open + "/" + chapter.Scene.Count;

			// The scene to go on with: the first not completed, else the first.
			m_sceneList.setData(chapter);
			SceneInfo scene = m_sceneList.GetCurrent();
			SetQuestList(chapter, scene != null ? scene : chapter.Scene[0]);
		});
	}

	/// <summary>
	/// Lists the scene's quests with the server's record of each (SceneSlot's click).
	/// </summary>
	public void SetQuestList(QuestChapterInfo cInfo, SceneInfo sInfo)
	{
		QuestManager.GetQuestList(sInfo.Id, () =>
		{
			if (this == null)
				return;
			m_chapter = cInfo;
			m_scene = sInfo;
			m_quests = QuestData.GetSceneQuest(sInfo.Id);
			m_questList.Reset();
		});
	}

	void OnUpdateQuest(int index, GameObject go)
	{
		QuestInfo info = m_quests[index];
		go.GetComponent<QuestSlot>().setData(info, QuestManager.GetQuestInfo(m_scene.Id, info.Id), m_chapter.Id == "Event");
	}
}
