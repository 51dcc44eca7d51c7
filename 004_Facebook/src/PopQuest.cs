using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quest chapters. Its scene and quest lists are the quest list scripts; this frame shows the
/// chapter and how many of its scenes the server has opened.
/// </summary>
public class PopQuest : A2X_PopupBase
{
	public UILabel m_lblChapter;
	public UILabel m_lblOpenScene;
	public UIButton m_btnClose;

	public static PopQuest Pop()
	{
		PopQuest ui = AddUI<PopQuest>("Prefabs/In_Asset/NGUI/Quest/PopQuest", true);
		ui.SetData();
		return ui;
	}

	void Awake()
	{
		EventDelegate.Add(m_btnClose.onClick, OnClosePopup);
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
		});
	}
}
