/*
 * Creates a name tag for one free field from a prefab and fills it from the server record and the
 * field's static data. The tag shows an event marker, the name and the recommended level range.
 * For closed fields it also shows a lock icon and the unlock requirement text, and dims the
 * colours.
 */
using UnityEngine;

public class OpneFieldTag : MonoBehaviour
{
    public UISprite m_LockIcon;
    public UISprite m_EventIcon;
    public UILabel m_FieldName;
    public UILabel m_Level;

    public UILabel m_Warning;

    RecvFreeFieldinfo m_recvInfo;
    FreeFieldInfo m_info;

    /// <summary>
    /// Instantiates the tag prefab under parent, fills it at once and returns the component.
    /// </summary>
    public static OpneFieldTag Create(RecvFreeFieldinfo info, Transform parent)
    {
        var go = NGUIScene.AddChild("Prefabs/In_Asset/NGUI/OpenField/OpenFieldTag", parent);
        OpneFieldTag pop = go.GetComponent<OpneFieldTag>();
        pop.SetData(info);
        return pop;
    }

    public void SetData(RecvFreeFieldinfo info)
    {
        m_recvInfo = info;
        m_info = FreeFieldData.GetData(m_recvInfo.free_field_id);

        if (m_recvInfo.events.Count > 0) {
            m_EventIcon.gameObject.SetActive(true);
        } else {
            m_EventIcon.gameObject.SetActive(false);
        }

        m_FieldName.text = m_info.Name;
        m_Level.text = LM.Tr("KEY_RecommendLevel", m_info.RecommendLevelMin, m_info.RecommendLevelMax);

        if (m_recvInfo.is_open == false) {
            m_LockIcon.gameObject.SetActive(true);
            m_Warning.gameObject.SetActive(true);

            if (m_info.OpenChapterId.IsNullOrEmpty()) {
                m_Warning.text = string.Empty;
            } else {
                m_Warning.text = LM.Tr("KEY_FreeFieldDesc1", m_info.OpenChapterId);
            }

            // The two requirement lines are joined with a newline only when the chapter line is
            // not empty; with no chapter and rank 0 the warning stays blank.
            if (m_info.OpenRankLevel > 0) {
                if (m_Warning.text.Length > 0)
                    m_Warning.text += "\n";
                m_Warning.text += LM.Tr("KEY_FreeFieldDesc2", m_info.OpenRankLevel);
            }

            m_EventIcon.color = new Color(0.4f, 0.4f, 0.4f);

            // Name and level colours are scaled to 50 and 70 percent, with alpha set back to 1 so
            // the text dims without turning transparent. Calling SetData again on a closed field
            // dims them again.
            Color col = m_FieldName.color * 0.5f;
            col.a = 1.0f;
            m_FieldName.color = col;

            col = m_Level.color * 0.7f;
            col.a = 1.0f;
            m_Level.color = col;
        } else {
            m_LockIcon.gameObject.SetActive(false);
            m_Warning.gameObject.SetActive(false);
        }
    }
}
