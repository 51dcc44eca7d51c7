/*
 * Fills one list entry for a free field from its server record: the title comes from static field
 * data, then up to five event icons, a no-event label, and a disabled overlay when the field is
 * closed. SetData must run before OnClickEnter, which reads the stored record and, for open fields
 * only, asks the PopOpenField popup to select that field.
 */
using UnityEngine;

public class FreeFieldEventSlot : MonoBehaviour
{
    public UILabel m_lblTitle;
    public UILabel m_lblNoEvent;
    public FreeFieldEventIcon[] m_sprEvent;
    public UISprite m_sprDisable;

    [HideInInspector]
    public RecvFreeFieldinfo m_recvInfo;

    void Start()
    {
    }

    void OnDestroy()
    {
    }

    public void SetData(RecvFreeFieldinfo info)
    {
        m_recvInfo = info;

        FreeFieldInfo fieldInfo = FreeFieldData.GetData(m_recvInfo.free_field_id);
        if (m_lblTitle != null) {
            m_lblTitle.text = fieldInfo.Name;
        }

        // Every icon is hidden first, so icons left over from an earlier record with more events
        // don't stay visible.
        for (int i = 0; i < m_sprEvent.Length; ++i) {
            m_sprEvent[i].gameObject.SetActive(false);
        }

        if (m_recvInfo.events.Count == 0) {
            m_lblNoEvent.gameObject.SetActive(true);
        } else {
            m_lblNoEvent.gameObject.SetActive(false);
            for (int i = 0; i < m_recvInfo.events.Count; ++i) {
                // Index 5 and above is logged and dropped, so at most five icons (indices 0 to 4)
                // are filled; seven events show only the first five.
                if (i > 4) {
                    A2X.LogError("m_recvInfo.events.Count " + i);
                    break;
                }

                m_sprEvent[i].gameObject.SetActive(true);
                m_sprEvent[i].SetData(m_recvInfo.events[i]);
            }
        }

        if (m_sprDisable != null) {
            if (m_recvInfo.is_open == false) {
                m_sprDisable.gameObject.SetActive(true);
            } else {
                m_sprDisable.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickEnter()
    {
        if (m_recvInfo.is_open == false)
            return;
        
        PopOpenField pop = UI_Utill.GetA2XComponent<PopOpenField>();
        pop.SelectField(m_recvInfo.free_field_id);
    }
}
