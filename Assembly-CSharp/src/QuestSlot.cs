/*
 * One quest row in the quest popup. setData combines the static QuestInfo with the server record
 * RecvQuestInfo to set dimming, the new mark, the title style, the clear rank and the script
 * button. Clicking opens a detail popup above PopQuest and, for a new quest, confirms it with the
 * server and clears the mark. The script button opens the quest's dialogue popup.
 */
using UnityEngine;
using fastJSON;
public class QuestSlot : MonoBehaviour
{
    public UILabel m_lblTitle;
    public UILabel m_lblTitle2;
    public UILabel m_lblEvent;

    public UISprite m_sprDifficulty;
    public UISprite m_sprClear;

    public UISprite m_sprSlotSelect;
    public UISprite m_sprDimmed;
    public UISprite m_sprNew;
    
    public UIButton m_btnScript;

    QuestInfo m_info;
    RecvQuestInfo m_recvInfo;

    public QuestSlot() {}

	void Start () {}
    void OnDestroy()
    {
    }

    public void setSelect(bool isSelect)
    {
        m_sprSlotSelect.gameObject.SetActive(isSelect);
    }

    public void setDimmed(bool isDimmed)
    {
        if (isDimmed)
        {
            // Dimming disables the UIButton on this object, so the row cannot be clicked, and
            // shows the dim sprite.
            GetComponent<UIButton>().enabled = false;
            m_sprDimmed.gameObject.SetActive(true);
        }
        else
        {
            GetComponent<UIButton>().enabled = true;
            m_sprDimmed.gameObject.SetActive(false);
        }
    }

    public void setData( QuestInfo info, RecvQuestInfo recvInfo, bool isEvent )
    {
        m_info = info;
        m_recvInfo = recvInfo;
        setSelect(false);
        // With no server record, the row is dimmed and shows no new mark and no usable script
        // button.
        if (m_recvInfo == null)
        {
            setDimmed(true);

            UI_Utill.ButtonEnable(m_btnScript, false);
            m_sprNew.gameObject.SetActive(false);
        }
        else
        {
            // A Deactive record dims the row. Otherwise the row stays clickable and shows the new
            // mark when is_new is set.
            if (recvInfo.status == "Deactive")
            {
                m_sprNew.gameObject.SetActive(false);
                setDimmed(true);
            }
            else
            {
                if (m_recvInfo.is_new)
                {
                    m_sprNew.gameObject.SetActive(true);
                    setDimmed(false);
                }
                else
                {
                    m_sprNew.gameObject.SetActive(false);
                    setDimmed(false);
                }
            }
            
            // This visibility is provisional: the completion check further down hides the button
            // again for quests that are not completed.
            if (QuestScriptList.GetSpeechList( info ).Count == 0)
            {
                m_btnScript.gameObject.SetActive(false);
            }
            else
            {
                m_btnScript.gameObject.SetActive(true);
                UI_Utill.ButtonEnable(m_btnScript, true);
            }
        }

        m_lblEvent.gameObject.SetActive(false);
        // Event quests use m_lblTitle with a difficulty sprite; other quests use m_lblTitle2 and
        // show no difficulty.
        if (isEvent)
        {
            m_lblTitle2.gameObject.SetActive(false);
            m_lblTitle.gameObject.SetActive(true);

            m_lblTitle.text = m_info.Name;

            m_sprDifficulty.gameObject.SetActive(true);
            m_sprDifficulty.spriteName = UI_Utill.GetQuestDifficultySprite(m_info);
        }
        else
        {
            m_lblTitle.gameObject.SetActive(false);
            m_lblTitle2.gameObject.SetActive(true);

            m_lblTitle2.text = m_info.Name;

            m_sprDifficulty.gameObject.SetActive(false);
        }

        if (m_recvInfo != null)
        {
            if (m_recvInfo.is_completed)
            {
                if (QuestScriptList.GetSpeechList(info).Count != 0)
                {
                    m_btnScript.gameObject.SetActive(true);
                }

                m_sprClear.gameObject.SetActive(true);
                // The clear rank comes from deaths: 0 gives S, 1 gives A, 2 or 3 give B, and 4 or
                // more give C. For example, dead_count 3 shows clear_rank_b.
                if (m_recvInfo.dead_count == 0)
                {
                    m_sprClear.spriteName = "clear_rank_s";
                }
                else if (m_recvInfo.dead_count <= 1)
                {
                    m_sprClear.spriteName = "clear_rank_a";
                }
                else if (m_recvInfo.dead_count <= 3)
                {
                    m_sprClear.spriteName = "clear_rank_b";
                }
                else
                {
                    m_sprClear.spriteName = "clear_rank_c";
                }
            }
            else
            {
                m_btnScript.gameObject.SetActive(false);
                m_sprClear.gameObject.SetActive(false);
            }
        }
        else
        {
            m_btnScript.gameObject.SetActive(false);
            m_sprClear.gameObject.SetActive(false);
        }
    }

    public void onClick()
    {
        A2X.Log("QuestSlot onClick");

        // A completed quest that cannot be repeated opens no detail popup.
        if (m_recvInfo.is_completed && m_info.IsRepeatable == false)
        {
            return;
        }

        PopQuestDetail pop = PopQuestDetail.Pop(m_info, m_recvInfo);
        PopQuest parent = UI_Utill.GetA2XComponent<PopQuest>();
        // The detail popup is raised one depth step above PopQuest only when that popup exists.
        if (parent != null)
            UI_Utill.SetPanelDepthUp(parent.gameObject, pop.gameObject, 1, true);

        if (m_recvInfo.is_new)
        {
            // The new mark and the local flag are cleared in the callback whatever rcode is
            // returned.
            ClientNet.webServer.REQ_QuestConfirm(m_info.Id, (rcode, data) =>
            {
                m_sprNew.gameObject.SetActive(false);
                m_recvInfo.is_new = false;
            });
        }
    }

    public void onClickSpeech()
    {
        A2X.Log("QuestSlot onClickSpeech");

        PopQuestScript pop = PopQuestScript.Pop(m_info);
        PopQuest parent = UI_Utill.GetComponentToParent<PopQuest>(gameObject);
        // The script popup is placed one depth step above the PopQuest that contains this slot.
        UI_Utill.SetPanelDepthUp(parent.gameObject, pop.gameObject, 1, true);
    }
}
