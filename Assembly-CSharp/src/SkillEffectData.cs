/*
 * Game data class for SkillEffectInfo entries, adding nothing to GameData_EX.
 */
using UnityEngine;

public class SkillEffectData : GameData_EX<SkillEffectData, SkillEffectInfo>
{
}
