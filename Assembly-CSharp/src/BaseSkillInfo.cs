/*
 * Holds one skill's table row: the type, activation, attack and element strings are parsed into
 * enums on every read of the e-prefixed properties, and LevelEffects keeps one entry per level.
 * PrepareData passes on to each level entry, and GetLevelEffect picks one entry by level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalsanex.Net.Constants;

public class BaseSkillInfo : GameInfo
{
    public SkillTypes eType { get { return Type.ParseEnum< SkillTypes >(); } }
    public ActivationTypes eActivationType { get { return ActivationType.ParseEnum<ActivationTypes>(); } }
    public AttackTypes eAttackType { get { return AttackType.ParseEnum<AttackTypes>(); } }

    [System.ObsoleteAttribute("use SkillLevelEffect.Name instead.")]
    public string Name;

    [System.ObsoleteAttribute("use SkillLevelEffect.Desc instead.")]
    public string Desc;

    public string Type;
    public string ActivationType;
    public bool IsElementInherit;
    public string AttackType;

    public List<SkillLevelEffect> LevelEffects = new List<SkillLevelEffect>();

    public ElementIds eElementId { get { return ElementId.ParseEnum<ElementIds>(); } }
    public string ElementId;

    
    public BaseSkillInfo()
    {
    }

    public SkillLevelEffect GetLevelEffect(int level)
    {
        // Levels of zero or below are read as level 1.
        if (level <= 0)
            level = 1;

        // With no match, the miss is logged with the skill Id and null is returned.
        var data = LevelEffects.Find(t => t.Level == level);

        if (data == null)
            A2X.LogError("GetLevelEffect : " + Id + " lv:" + level);

        return data;
    }

    public void PrepareData()
    {
        for (int i = 0; i < LevelEffects.Count; ++i){
            LevelEffects[i].PrepareData();
        }
    }

    public bool isMaxLv(int Level)
    {
        // With 5 entries, level 5 or above counts as max, which assumes levels run from 1 without
        // gaps.
        if (Level >= LevelEffects.Count) return true;
        return false;
    }

    public bool IsBasicAttack
    {
        get { return eType == SkillTypes.BasicAttack; }
    }
};
