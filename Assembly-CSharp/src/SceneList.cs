/*
 * Scrolling list of a chapter's scenes. setData picks the slot template, filters and orders the
 * scenes, and resets the view. The view then calls OnGetItemCount for the row count and
 * OnUpdateItem to fill each row through SceneSlot.setData. GetCurrent and GetCurrentIndex find the
 * first scene not yet completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using fastJSON;

public class SceneList : MonoBehaviour
{
    public SceneSlot m_slot;
    public SceneSlotEvent m_slotEvent;
    public CUIListView m_ListView;

    [HideInInspector]
    public QuestChapterInfo m_info;
    List<SceneInfo> m_List = new List<SceneInfo>();

    public SceneList() {}
    void Awake()
    {
        m_ListView.OnGetItemCount += OnGetItemCount;
        m_ListView.OnUpdateItem += OnUpdateItem;
        m_ListView.Init(-1);
    }
    void OnDestroy()
    {
    }

    public void OnUpdateItem(int index, GameObject go)
    {
        if (m_List.Count == 0)
        {
            return;
        }
        SceneInfo info = m_List[index];

        SceneSlot slot = go.GetComponent<SceneSlot>();

        slot.setData(m_info, info);
    }

    public int OnGetItemCount()
    {
        if (m_info == null)
        {
            return 0;
        }
        return m_List.Count;
    }

    public void setData( QuestChapterInfo info )
    {
        if (info == null)
        {
            return;
        }
        m_info = info;

        // The Event chapter uses the SceneSlotEvent template, and Init runs again so that the view
        // picks up the swapped template.
        if (m_info.Id == "Event")
        {
            m_ListView.m_Item = m_slotEvent.gameObject;
        }
        else
        {
            m_ListView.m_Item = m_slot.gameObject;
        }
        m_ListView.Init(-1);

        m_List.Clear();
        for (int i = 0; i < m_info.Scene.Count; i++)
        {
            // In the Event chapter, only scenes with open info are listed, and their isActive is
            // copied from that info. Other chapters list every scene.
            if (m_info.Id == "Event")
            {
                RecvSceneOpenInfo sceneOpenInfo = QuestManager.GetSceneOpenInfo( m_info.Id, m_info.Scene[i].Id );
                if (sceneOpenInfo != null)
                {
                    m_info.Scene[i].isActive = sceneOpenInfo.is_active;
                    m_List.Add(m_info.Scene[i]);
                }
            }
            else
            {
                m_List.Add(m_info.Scene[i]);
            }
        }

        // OrderByDescending is stable, so active scenes move to the front while keeping their
        // relative order. For example, B (inactive), A, C (active) becomes A, C, B.
        m_List = m_List.OrderByDescending(a => a.isActive).ToList();
        m_ListView.Reset();
    }

    public void onClick()
    {
    }

    public SceneInfo GetCurrent()
    {
        int nIndex = GetCurrentIndex();
        // -1 means every scene is completed or the list is empty, so there is no current scene.
        if (nIndex == -1)
        {
            return null;
        }
        SceneInfo info = m_List[nIndex];

        return info;
    }

    /// <summary>
    /// Returns the first scene that is not completed, or -1 when all are completed or the list is
    /// empty. A scene without open info counts as not completed.
    /// </summary>
    public int GetCurrentIndex()
    {
        int i = 0;
        for (i = 0; i < m_List.Count; i++)
        {
            SceneInfo sInfo = m_List[i];
            RecvSceneOpenInfo info = QuestManager.GetSceneOpenInfo( m_info.Id, sInfo.Id );
            if (info == null || !info.is_completed)
            {
                break;
            }
        }
        if (i == m_List.Count)
        {
            return -1;
        }
        return i;
    }
}
