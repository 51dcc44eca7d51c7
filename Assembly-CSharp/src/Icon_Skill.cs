/*
 * Shows one skill as a clickable icon. SetData first calls the virtual SetID, which looks up the
 * skill's data and its level effect. It then draws the icon sprite and, for non-passive skills,
 * the gauge cost and the scope pattern. A subclass can swap the data table by overriding SetID,
 * and the display code stays the same.
 */
using UnityEngine;
using System;
using Dalsanex.Net.Constants;

public class Icon_Skill : Icon_Base
{
    public UILabel m_ManaValue;
    public UISprite m_Scope;

    /// <summary>
    /// This object's active flag holds the selection state that IsSelected reports.
    /// </summary>
    public GameObject m_ActiveEffect;

    public Action<Icon_Skill> On_Click;

    /// <summary>
    /// This cache is static, so every Icon_Skill shares one prefab that is loaded from Resources on
    /// the first call and reused afterwards.
    /// </summary>
    static GameObject prefab;
    public static GameObject GetPrefab()
    {
        if (prefab == null)
            prefab = (GameObject) Resources.Load(Path("Icon_Skill"), typeof(GameObject));
        return prefab;
    }

    public bool IsSelected
    {
        get
        {
            return m_ActiveEffect.activeSelf;
        }
    }

    protected BaseSkillInfo m_SkillInfo;
    public BaseSkillInfo SkillInfo { get { return m_SkillInfo; } }

    protected SkillLevelEffect m_SkillLevelEffect;
    public SkillLevelEffect SkillLevelEffect { get { return m_SkillLevelEffect; } }

    void Start()
    {

    }

    public void OnClickIcon()
    {
        if (On_Click != null)
        {
            On_Click(this);
        }
    }
            

    /// <summary>
    /// Must run before the icon reads m_SkillLevelEffect. Level defaults to 1.
    /// </summary>
    public virtual void SetID(string id , int level = 1)
    {
        ID = id;
        m_SkillInfo = GameData_EX<SkillData, SkillInfo>.GetData(id);
        m_SkillLevelEffect = m_SkillInfo.GetLevelEffect(level);
    }

    /// <summary>
    /// Forwards with level 1. The call is virtual, so on a subclass it reaches that subclass's
    /// two-argument override.
    /// </summary>
    public override void SetData(string id)
    {
        SetData(id, 1);
    }

    public virtual void SetData(string id,int level)
    {
        SetID(id , level);
        
        m_Icon.spriteName = m_SkillLevelEffect.Icon;
        // Passive skills have no gauge cost or scope pattern, so both widgets are hidden. Here
        // they are null-checked because a prefab may leave them unassigned.
        if (m_SkillInfo.eType == SkillTypes.PASSIVE)
        {
            if (m_ManaValue)
                m_ManaValue.gameObject.SetActive(false);

            if (m_Scope)
                m_Scope.gameObject.SetActive(false);
        }
        else
        {
            m_Scope.gameObject.SetActive(true);
            m_ManaValue.gameObject.SetActive(true);
            
            // Only the SkillInfo type exposes NeedGauge, so the base info is cast to reach the
            // cost.
            m_ManaValue.text = (m_SkillInfo as SkillInfo).NeedGauge.ToString();
            SetScopeIcon(m_SkillLevelEffect);
        }
    }

    public void ShowActiveEffect(bool isShow)
    {
        m_ActiveEffect.SetActive(isShow);
    }

    /// <summary>
    /// 스킬에 있는 스코프 패턴화면 재생 표기 함수
    /// </summary>
    public void SetScopeIcon(SkillLevelEffect info)
    {
        // Both the scope sprite name and its flip state come from the level effect.
        m_Scope.spriteName = ScopePatternData.GetScopeIcon(info);
        m_Scope.flip = ScopePatternData.GetScopIconFilpState(info);
    }
}
