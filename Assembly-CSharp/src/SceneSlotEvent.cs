/*
 * Event-chapter scene row. After the base setData handles dimming and completion, it picks an icon
 * and background sprite by scene id and shows a label listing the weekdays the scene is open.
 * GetWeekString builds that label from day numbers through LM.Tr lookups.
 */
using System.Collections.Generic;
using UnityEngine;



public class SceneSlotEvent : SceneSlot
{
    public UISprite m_sprIcon;
    public UISprite m_sprDecoBG;
    public UILabel m_lblWeekDay;

    public SceneSlotEvent() { }

    public override void setData(QuestChapterInfo cInfo, SceneInfo sInfo)
    {
        base.setData(cInfo, sInfo);

        // Fixed scene ids map to icon and background sprite pairs; S_501 shares its background
        // with S_904.
        if (sInfo.Id == "S_901")
        {
            m_sprIcon.spriteName = "daily_stone";
            m_sprDecoBG.spriteName = "bg_dailyD_01";
        }
        else if (sInfo.Id == "S_903")
        {
            m_sprIcon.spriteName = "daily_rune";
            m_sprDecoBG.spriteName = "bg_dailyD_03";
        }
        else if (sInfo.Id == "S_902")
        {
            m_sprIcon.spriteName = "daily_potion";
            m_sprDecoBG.spriteName = "bg_dailyD_02";
        }
        else if (sInfo.Id == "S_906")
        {
            m_sprIcon.spriteName = "daily_fire";
            m_sprDecoBG.spriteName = "bg_dailyD_06";
        }
        else if (sInfo.Id == "S_905")
        {
            m_sprIcon.spriteName = "daily_water";
            m_sprDecoBG.spriteName = "bg_dailyD_05";
        }
        else if (sInfo.Id == "S_904")
        {
            m_sprIcon.spriteName = "daily_tree";
            m_sprDecoBG.spriteName = "bg_dailyD_04";
        }
        else if (sInfo.Id == "S_501")
        {
            m_sprIcon.spriteName = "icon_evolution";
            m_sprDecoBG.spriteName = "bg_dailyD_04";
        }
        else 
        {
            // Any other id falls back to this pair.
            m_sprIcon.spriteName = "daily_tree";
            m_sprDecoBG.spriteName = "icon_feather";
        }

        string weekString = GetWeekString(sInfo.Weekly);
        m_lblWeekDay.text = weekString;
        // An empty week list gives an empty string, which hides the label.
        if (weekString.IsNullOrEmpty())
        {
            m_lblWeekDay.gameObject.SetActive(false);
        }
        else
        {
            m_lblWeekDay.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Joins translated day names with ・ and appends the translated KEY_Open text. Days run from 0
    /// = Sunday to 6 = Saturday, so [1, 3] gives Monday・Wednesday followed by the open text.
    /// </summary>
    string GetWeekString(List<int> weeks)
    {
        if (weeks.Count == 0)
        {
            return string.Empty;
        }

        string _str = string.Empty;
        for (int i = 0; i < weeks.Count; i++)
        {
            // The separator goes before every day after the first, so a number outside 0 to 6
            // still adds a separator but no name.
            if (i > 0)
            {
                _str += "・";
            }
            int day = weeks[i];
            switch (day)
            {
                case 0:
                    _str += LM.Tr("KEY_Sunday");
                    break;
                case 1:
                    _str += LM.Tr("KEY_Monday");
                    break;
                case 2:
                    _str += LM.Tr("KEY_Tuesday");
                    break;
                case 3:
                    _str += LM.Tr("KEY_Wednesday");
                    break;
                case 4:
                    _str += LM.Tr("KEY_Thursday");
                    break;
                case 5:
                    _str += LM.Tr("KEY_Friday");
                    break;
                case 6:
                    _str += LM.Tr("KEY_Saturday");
                    break;
            }
        }
        _str += LM.Tr("KEY_Open");

        return _str;
    }
}
