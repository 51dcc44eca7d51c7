using UnityEngine;
using Dalsanex.Net.Constants;

/// <summary>
/// The string fields hold raw table values. Each e-prefixed property parses its string again on
/// every read, so a value outside its enum shows up only when read.
/// </summary>
public class SkillEffectInfo : GameInfo
{
    public string Name;
    public string Desc;
    public string EffectType;
    public string EffectSubType;

    public string AttackAttr;
    public string AttackElement;
    public string RefStat;
    public int DurationTurn;

    public int IntValue1;
    public string StringValue1;
    public int IntValue2;
    
    public string EndCondition;
    public string SubType;

    public string InvokeCondition;
    public int InvokeValue;
    public string IconId;

    public string AniId;

    public string ViewName;

    // 스킬 효과 종류 CommonFunctions.cs 참조
    public SkillEffectTypes eEffectType { get { return EffectType.ParseEnum<SkillEffectTypes>(); } }
    // 스킬 이펙트 서브 종류 CommonFunctions.cs 참조
    public SkillEffectSubTypes eEffectSubType { get { return EffectSubType.ParseEnum<SkillEffectSubTypes>(); } }
    //속성 타입 CommonEnums. 무효 선택용으로 사용됨 현재
    public ElementIds eAttackElement { get { return  AttackElement.ParseEnum<ElementIds>(); } }
    // 능력치 종류 CommonFunctions.cs 참조
    public RefStats eRefStat { get { return RefStat.ParseEnum<RefStats>(); } }
    // 종료조건
    public  EndConditions eEndCondition { get { return EndCondition.ParseEnum<EndConditions>(); } }
    // 추가 타입
    // 버프효과 종류 CommonFunctions.cs 참조
    public SkillEffectBuffTypes eSubType { get { return SubType.ParseEnum<SkillEffectBuffTypes>(); } }
    // 조건
	public InvokeConditions eInvokeCondition { get { return InvokeCondition.ParseEnum<InvokeConditions>(); } }
	
    /// <summary>
    /// Only DirectDamage counts here. Other damage-like effect types return false.
    /// </summary>
    public bool IsDamageSkill { get { return eEffectType == SkillEffectTypes.DirectDamage; } }
};
