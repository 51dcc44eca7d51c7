/*
 * Game data class for SkillEffectVisualInfo entries, adding nothing to GameData_EX.
 */
using UnityEngine;

public class SkillEffectVisualData : GameData_EX<SkillEffectVisualData, SkillEffectVisualInfo>
{
}
