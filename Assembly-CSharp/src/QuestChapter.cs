/*
 * Scene entries belong to quest chapters. QuestChapterData prepares each chapter after loading and
 * maps a scene Id back to its chapter by scanning every chapter's Scene list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneInfo
{
    public string Id;
    public string Name;
    public string Desc;
    public string SnImage;
    public string PRTime;
    public string StartTime;
    public string EndTime;
    public bool isActive;
    public List<int> Weekly = new List<int>();
    public QuestChapterInfo ParentInfo;

    public void PrepareData()
    {
        // Turns backslash-n pairs in the name into real line breaks.
        this.Name = this.Name.Replace("\\n", "\n");
    }
}

public class QuestChapterData : GameData_EX<QuestChapterData, QuestChapterInfo>
{
    protected override void PrepareData()
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
            InfoList[i].PrepareData();
        }
    }

    public static string GetChapterID(string sceneID)
    {
        for (int i = 0; i < InfoList.Count; ++i)
        {
            for (int j = 0; j < InfoList[i].Scene.Count; ++j)
            {
                // Returns the first chapter that lists the scene; no match logs an error and gives
                // an empty string, not null.
                if (InfoList[i].Scene[j].Id == sceneID)
                {
                    return InfoList[i].Id;
                }
            }
        }

        A2X.LogError("GetChapterID " + sceneID);
        return string.Empty;
    }
}
