/*
 * Opens a quest script popup that shows the quest's OriginalName as its title and passes the
 * QuestInfo to the script list.
 */
using UnityEngine;
using fastJSON;

public class PopQuestScript : A2X_PopupBase
{
    public UILabel m_lblTitle;
    public QuestScriptList m_scrList;
    
    //팝업 불러오기
    public static PopQuestScript Pop(QuestInfo qInfo)
    {
        // Uses AddUI, not the full-screen popup loader, and fills the popup at once before
        // returning it.
        PopQuestScript pop = A2X_UI_Base.AddUI<PopQuestScript>("Prefabs/In_Asset/NGUI/Quest/PopQuestScript", true);
        
        pop.SetData(qInfo);
        return pop;
    }
    
    void Start()
    {
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    
    public void SetData(QuestInfo qInfo)
    {
        m_lblTitle.text = qInfo.OriginalName;
        
        m_scrList.SetData(qInfo);
    }
}
