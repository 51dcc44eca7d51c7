/*
 * Serves as the shared base for icon widgets. It holds sprite and label references assigned on the
 * prefab and switches them on or off to show level, grade stars, selection, check marks and a
 * disabled cover. Select and Check keep no field of their own: each reads back the active flag of
 * its child object, so the value is whatever was last set. Subclasses fill the icon from an ID
 * through SetData.
 */
using UnityEngine;

public abstract class Icon_Base : MonoBehaviour 
{
    public string ID { get; set; }

    static public string Path(string type)
    {
        // Builds a Resources path, so Path("Icon_Skill") gives "Prefabs/UI/Icon/Icon_Skill".
        return "Prefabs/UI/Icon/" + type;
    }

    public UISprite m_Icon;
    public UISprite m_AttrCover;
    public UISprite m_Star;
    public UILabel m_Level;
    public UISprite m_Select;
    public UISprite m_Check;

    public UISprite m_Disable;

    void Start()
    {

    }

    public void SetLevel(int level)
    {
        if (m_Level == null)
            return;

        // A level of 0 hides the label, so 0 means "no level" rather than "Lv 0".
        if (level == 0)
        {
            m_Level.gameObject.SetActive(false);
        }
        else
        {
            m_Level.gameObject.SetActive(true);
            m_Level.text = "Lv " + level;
        }
    }

    public void SetGrade(int grade)
    {
        if (grade == 0)
        {
            m_Star.gameObject.SetActive(false);
        }
        else
        {
            m_Star.gameObject.SetActive(true);
            // The grade picks the sprite by number, so grade 3 shows "grade_star_3". Grade 0 hides
            // the star.
            m_Star.spriteName = "grade_star_" + grade;
        }
    }

    public bool Select
    {
        get
        {
            return m_Select.gameObject.activeSelf;
        }

        set
        {
            m_Select.gameObject.SetActive(value);
        }
    }

    public bool Check
    {
        get
        {
            return m_Check.gameObject.activeSelf;
        }

        set
        {
            m_Check.gameObject.SetActive(value);
        }
    }

    public void SetEnable(bool enable)
    {
        // Turning the icon on hides the disable cover, and turning it off shows it.
        m_Disable.gameObject.SetActive(!enable);
    }

    public void SetDepth(int depth)
    {
        UI_Utill.addWidgetDepth(gameObject, depth);
    }

    public abstract void SetData(string id);
}
