/*
 * Lists every material that gives growth experience, sorted from least to most, in a recycled list
 * view, and highlights the one held in the static m_selectedInfo. Awake clears the selection and
 * wires the view's count and row callbacks before Init. Initialize stores the actor, builds the
 * list on first use and resets the view.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetailInfo_GrowUp : MonoBehaviour
{
    /// <summary>
    /// Static, so one selection is shared by all instances; rows compare against it by reference.
    /// </summary>
    public static MaterialInfo m_selectedInfo;

    private List<MaterialInfo> m_List = new List<MaterialInfo>();
    public CUIListView m_ListView;
    [HideInInspector]
    public CActor m_Actor;

    private void Awake()
    {
        m_selectedInfo = null;
        m_ListView.OnGetItemCount += OnGetItemCount;
        m_ListView.OnUpdateItem += OnUpdateItem;
        m_ListView.Init();
    }

    void OnDestroy()
    {

    }

    public void OnUpdateItem(int index, GameObject go)
    {
        GrowUpSlot slot = UI_Utill.GetComponentRecursively<GrowUpSlot>(go);
        slot.SetData(m_List[index]);

        // Compared with the row's material, since the slot component is reused for other rows;
        // both branches set the state.
        if (m_selectedInfo == m_List[index])
        {
            slot.SetSelected(true);
        }
        else
        {   
            slot.SetSelected(false);
        }
    }

    public int OnGetItemCount()
    {
        if (m_List == null)
            return 0;

        return m_List.Count;
    }

    public void Initialize(CActor actor)
    {
        m_Actor = actor;

        // The list is built only once per instance; later calls reuse it and only reset the view.
        if (m_List.Count == 0)
        {
            for (int i = 0; i < GameData<MaterialData, MaterialInfo>.InfoList.Count; ++i)
            {
                if (GameData<MaterialData, MaterialInfo>.InfoList[i].GrowExp > 0)
                {
                    m_List.Add(GameData<MaterialData, MaterialInfo>.InfoList[i]);
                }
            }

            // Sorts ascending by GrowExp; for example, values 30, 10, 20 end up as 10, 20, 30.
            m_List.Sort((MaterialInfo c1, MaterialInfo c2) => 
            {
                return c1.GrowExp - c2.GrowExp;
            });
        }

        m_ListView.Reset();
        m_ListView.RefreshInitPanelPos();
    }
}
