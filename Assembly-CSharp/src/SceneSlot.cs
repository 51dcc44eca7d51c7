/*
 * One scene row. setData looks up the scene's open info and sets the completion mark and dimming.
 * A click asks the open PopQuest to list the quests of this chapter and scene. SceneSlotEvent
 * extends setData for the Event chapter.
 */
using UnityEngine;
using fastJSON;
public class SceneSlot : MonoBehaviour
{

    public UIButton m_btnThis;
    public UILabel m_labelTitle;

    public UISprite m_sprComplete;
    public UISprite m_sprDimmed;

    protected QuestChapterInfo m_cInfo;
    protected SceneInfo m_sInfo;

    public SceneSlot(){}

	void Awake () {	}
    void OnDestroy(){}

    public void setDimmed(bool isDimmed)
    {
        if (isDimmed)
        {
            // Disabling m_btnThis makes a dimmed row unclickable.
            m_btnThis.enabled = false;
            m_sprDimmed.gameObject.SetActive(true);
        }
        else
        {
            m_btnThis.enabled = true;
            m_sprDimmed.gameObject.SetActive(false);
        }
    }
    public virtual void setData(QuestChapterInfo cInfo, SceneInfo sInfo)
    {
        gameObject.SetActive(true);
        m_cInfo = cInfo;
        m_sInfo = sInfo;

        // The title label is optional, and rows without one skip it.
        if (m_labelTitle != null)
        {
            m_labelTitle.text = sInfo.Name;
        }
        RecvSceneOpenInfo info = QuestManager.GetSceneOpenInfo(cInfo.Id, sInfo.Id);

        // A scene with no open info is dimmed. In the Event chapter an inactive scene is also
        // dimmed, with no mark. Otherwise the row is clickable and marked complete when
        // is_completed is set.
        if (info != null)
        {
            if (cInfo.Id == "Event")
            {
                if (info.is_active)
                {
                    if (info.is_completed)
                    {
                        m_sprComplete.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_sprComplete.gameObject.SetActive(false);
                    }
                    setDimmed(false);
                }
                else
                {
                    m_sprComplete.gameObject.SetActive(false);
                    setDimmed(true);
                }
            }
            else
            {
                if (info.is_completed)
                {
                    m_sprComplete.gameObject.SetActive(true);
                }
                else
                {
                    m_sprComplete.gameObject.SetActive(false);
                }
                setDimmed(false);
            }
        }
        else
        {
            m_sprComplete.gameObject.SetActive(false);
            setDimmed(true);
        }
    }

    public void onClick()
    {
        A2X_UI_Base popScene = UI_Utill.GetA2XComponent<PopQuest>();
        // Nothing happens when no PopQuest is open.
        if (popScene != null)
        {
            (popScene as PopQuest).SetQuestList(m_cInfo, m_sInfo);
        }
    }
}
