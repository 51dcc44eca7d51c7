/*
 * Drag-and-drop team slot that shows an ally's name and 3D model. When released outside the widget
 * that holds the slot grid, the slot asks PopMyInfoTeamSetting to empty it; when released inside,
 * the slot reports a move. Either call happens only when that instance exists.
 */
using UnityEngine;

// Drag & drop 객체
public class TeamSlot3D : UIDragDropItem
{
    public ModelFrame3D m_modelFrame;
    public UILabel m_NameLabel;
    
    private UIWidget m_gridWidget;

    [HideInInspector]
    public CAlly m_Actor;
    
    protected override void Awake()
    {
        base.Awake();
        
        var grid = UI_Utill.GetComponentToParent<UIGrid>(this.gameObject);
        if (grid != null) {
            // The grid's parent widget is the drop area; it stays null when no UIGrid ancestor is
            // found.
            m_gridWidget = grid.gameObject.transform.parent.GetComponent<UIWidget>();       
        }
    }
    
    public bool isLeader()
    {
        // The leader is the slot whose actor is a CHero; an empty slot returns false.
        return m_Actor is CHero;
    }
    
    public void SetActor(CAlly actor, int index = -1)
    {
        this.m_Actor = actor;
        
        // A null actor clears the slot through SetEmpty.
        if (m_Actor != null)
        {
            m_NameLabel.gameObject.SetActive(true);
            m_NameLabel.text = m_Actor.Status.NAME;
            m_modelFrame.setActor(m_Actor, false);
        }
        else {
            SetEmpty();
        }
    }
    
    public void SetEmpty()
    {
        this.m_Actor = null;
        
        m_NameLabel.gameObject.SetActive(false);
        m_modelFrame.setEmpty();
    }
    
    protected override void OnDragDropRelease(GameObject surface)
    {
        if (UI_Utill.IsHoverWidget(m_gridWidget) == false)
        {
            // An empty slot dropped outside the grid area triggers no call.
            if (m_Actor != null && PopMyInfoTeamSetting.m_Instance != null) {
                PopMyInfoTeamSetting.m_Instance.SetSlotEmpty(this);
            }
        }
        else
        {
            if (PopMyInfoTeamSetting.m_Instance != null) {
                PopMyInfoTeamSetting.m_Instance.SetSlotMoved(this);
            }
        }
        
        // The base release runs after the team screen has been notified.
        base.OnDragDropRelease(surface);
    }
}
