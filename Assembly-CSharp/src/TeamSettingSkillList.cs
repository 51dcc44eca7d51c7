/*
 * Scrolling list of team skill cards built from every TeamSkillInfo entry in the game data, sorted
 * by Id. Each row is filled by UpdateList: it uses the player's owned team skill when one exists
 * and the bare info at level 1 otherwise. The list also hands a drag over from the scroll view to
 * a card. The drag start position is recorded, and OnScrollChange takes over once the pointer
 * moves more than 60 units, either mostly vertically or outside m_scrollArea. At that point it
 * enables the card's TeamSkillCardDrag and starts a card drag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TeamSettingSkillList : CUIListViewMultiSizeMono
{
    private List<TeamSkillInfo> m_List = new List<TeamSkillInfo>();
    public UIWidget m_scrollArea;
    
    private int m_nFilterIndex;
    private Vector3 m_scrollStartPos;
    
    private void Awake()
    {
        this.Init();
        // These handlers set and clear m_scrollStartPos, which OnScrollChange reads.
        m_ScrollView.onDragStarted += OnScrollDragStarted;
        m_ScrollView.onDragFinished += OnScrollDragFinished;
    }
    
    private void Start()
    {
        UI_Utill.SetDragRoot(this.gameObject);
    }
    
    protected override void UpdateList(int idx, GameObject listObj)
    {
        var tsInfo = m_List[idx];
        var skillInfo = PlayerTeamSkillList.GetTeamSkill(tsInfo.Id);
        var item = listObj.GetComponent<TeamSkillCard>();
        
        if (item == null) {
            return;
        }
        
        if (skillInfo != null) {
            item.SetData(skillInfo);
        }
        else {
            // An unowned skill is shown at level 1, and m_teamSkill is nulled so the card holds no
            // owned skill for this row.
            item.SetData(tsInfo, 1);
            item.m_teamSkill = null;
        }
        
        // Red dot 갱신
        var redDot = item.transform.Find("RedDotOpen").GetComponent<RedDot>();
        redDot.UpdateData();
        
        redDot = item.transform.Find ("RedDotUpgrade").GetComponent<RedDot>();
        redDot.UpdateData();
    }
    
    public override int GetItemCount()
    {
        return m_List.Count;
    }
    
    public void SetData()
    {
        m_List.Clear();
        
        for (int i = 0; i < GameData<TeamSkillData, TeamSkillInfo>.InfoList.Count; ++i) {
            var info = GameData<TeamSkillData, TeamSkillInfo>.InfoList[i];
            m_List.Add(info);
        }
        
        // Sorting ascending by Id fixes the row order, independent of the data order.
        m_List = m_List.OrderBy(a =>  a.Id ).ToList();
        
        // The view is rebuilt from the new list, then the panel position is refreshed.
        this.Reset();
        
        RefreshInitPanelPos();
        
        // 드래그중에 스크롤되는거 방지
        for (int i = 0; i < m_ScrollView.transform.childCount; ++i)
        {
            var dragScrollView = m_ScrollView.transform.GetChild(i).GetComponent<TeamSkillCardDrag>();
            dragScrollView.enabled = !m_ScrollView.enabled;
        }
    }
    
    public void ClearList()
    {
        m_List.Clear();
        this.Reset();
    }
    
    public void OnScrollChange()
    {
        // A zero position means no scroll drag is in progress, or that it has already been handed
        // to a card.
        if (m_scrollStartPos == Vector3.zero) {
            return;
        }
        
        Vector3 delta = m_scrollStartPos - UI_Utill.GetMouseScreenPos();
        // For example, a delta of (10, 70) has a magnitude of about 70.7, above 60, and |y| is
        // greater than |x|, so the drag passes to the card.
        if (delta.magnitude > 60)
        {
            if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x) // 세로 방향일때
                || !UI_Utill.IsHoverWidget(m_scrollArea) // 밖으로 나갔을때
            )
            {
                // Clearing the start position makes the handoff happen at most once per scroll
                // drag.
                m_scrollStartPos = Vector3.zero;
                
                var drag = UIDragScrollView._current.gameObject.GetComponent<TeamSkillCardDrag>();
                if (drag != null) {
                    drag.enabled = true;
                    // When the card drag ends, the card's drag is switched off again if the scroll
                    // view is enabled.
                    drag.StartDragging(() => {
                        if (m_ScrollView.enabled) {
                            drag.enabled = false;
                        }
                    });
                }
                else
                {
                    TELSAVAN.LogError("drag==null");
                }
            }
        }
    }
    
    private void OnScrollDragStarted()
    {
        m_scrollStartPos = UI_Utill.GetMouseScreenPos();
    }
    
    private void OnScrollDragFinished()
    {
        m_scrollStartPos = Vector3.zero;
    }
}
