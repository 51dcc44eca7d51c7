/*
 * Shows a team skill icon on top of the skill icon behaviour. SetID reads the team skill table
 * instead of the skill table. SetData always draws the scope pattern, then picks the attribute
 * sprite and frame from the skill's element.
 */
using UnityEngine;
using Dalsanex.Net.Constants;

public class Icon_TeamSkill : Icon_Skill
{
    public UISprite m_AttrSprite;

    /// <summary>
    /// This is a separate static cache from Icon_Skill's, so each class keeps its own prefab.
    /// </summary>
    static GameObject prefab;
    public static new GameObject GetPrefab()
    {
        if (prefab == null)
            prefab = (GameObject) Resources.Load(Path("Icon_TeamSkill"), typeof(GameObject));
        return prefab;
    }

    public override void SetID(string id, int level = 1)
    {
        ID = id;
        m_SkillInfo = GameData_EX<TeamSkillData, TeamSkillInfo>.GetData(id);
        m_SkillLevelEffect = m_SkillInfo.GetLevelEffect(level);
    }

    /// <summary>
    /// Unlike the base version, this draws no gauge cost and never hides the scope.
    /// </summary>
    public override void SetData(string id, int level)
    {
        SetID(id, level);

        m_Icon.spriteName = m_SkillLevelEffect.Icon;
        SetScopeIcon(m_SkillLevelEffect);

        SetAttrbuteIcon(m_SkillInfo.eElementId);
        SetAttrbuteCover(m_SkillInfo.eElementId);
    }

    public void SetAttrbuteIcon(ElementIds element)
    {
        string l_Icon = string.Empty;
        
        // Only FIRE, TREE and WATER map to a sprite; any other element leaves the name empty. For
        // example, WATER gives "attribute_icon_water".
        switch (element)
        {
            case ElementIds.FIRE:
                {
                    l_Icon = "attribute_icon_fire";
                }
                break;
            case ElementIds.TREE:
                {
                    l_Icon = "attribute_icon_tree";
                }
                break;
            case ElementIds.WATER:
                {
                    l_Icon = "attribute_icon_water";
                }
                break;
        }

        m_AttrSprite.spriteName = l_Icon;
    }

    public void SetAttrbuteCover(ElementIds element)
    {
        string l_Icon = string.Empty;
        
        // This follows the same element mapping as the attribute icon, so WATER gives
        // "frame_skill_water". Other elements again leave the name empty.
        switch (element)
        {
            case ElementIds.FIRE:
                {
                    l_Icon = "frame_skill_fire";
                }
                break;
            case ElementIds.TREE:
                {
                    l_Icon = "frame_skill_tree";
                }
                break;
            case ElementIds.WATER:
                {
                    l_Icon = "frame_skill_water";
                }
                break;
        }

        m_AttrCover.spriteName = l_Icon;
    }
}
