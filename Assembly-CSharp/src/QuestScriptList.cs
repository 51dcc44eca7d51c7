/*
 * List view of the dialogue lines a player sees for a quest. GetSpeechList flattens the quest's
 * dialogue groups into one SpeechInfo list, filtered by the player's gender and hero job, and each
 * visible row binds one entry by index. QuestSlot also calls GetSpeechList to decide whether to
 * show its script button.
 */
using System.Collections.Generic;
using UnityEngine;
using static PlayerHeros;

public class QuestScriptList : CUIListViewMultiSizeMono
{
    QuestInfo m_qInfo;
    private List<SpeechInfo> m_list;

    public QuestScriptList()
    {
    }

    private void Awake()
    {
        Init(-1);
    }

    protected override void UpdateList(int idx, GameObject listObj)
    {
        QuestScripSlot slot = listObj.GetComponent<QuestScripSlot>();
        SpeechInfo info = m_list[idx];
        slot.SetData(info);
    }

    public override int GetItemCount()
    {
        if (m_list == null)
        {
            // The list has zero rows until SetData has built it.
            return 0;
        }
        return m_list.Count;
    }

    public void SetData(QuestInfo qInfo)
    {
        m_qInfo = qInfo;
        string job = UI_Utill.GetHeroJobBaseTxtrName(Player.Status.JOB);

        m_list = GetSpeechList(qInfo);

        Reset();
        RefreshInitPanelPos();
    }
    public static List<SpeechInfo> GetSpeechList(QuestInfo qInfo)
    {
        string job = UI_Utill.GetHeroJobBaseTxtrName(Player.Status.JOB);
        List<SpeechInfo> list = new List<SpeechInfo>();
        for (int i = 0; i < qInfo.Dialogue.Count; i++)
        {
            for (int j = 0; j < qInfo.Dialogue[i].Dialogue.Count; j++)
            {
                // Entries for hero "All" are always kept. Other entries need both the player's
                // gender and the job texture name to match, so a matching job with the other
                // gender is skipped.
                if (qInfo.Dialogue[i].Dialogue[j].Hero != "All")
                {
                    if (qInfo.Dialogue[i].Dialogue[j].Gender != Player.Feature.Gender)
                    {
                        continue;
                    }
                    if (qInfo.Dialogue[i].Dialogue[j].Hero != job)
                    {
                        continue;
                    }
                }
                for (int k = 0; k < qInfo.Dialogue[i].Dialogue[j].Speech.Count; k++)
                {
                    SpeechInfo info = qInfo.Dialogue[i].Dialogue[j].Speech[k];
                    list.Add(info);
                }
            }
        }
        return list;
    }

}
