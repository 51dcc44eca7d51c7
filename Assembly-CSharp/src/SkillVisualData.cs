/*
 * Game data class for SkillVisualInfo entries, adding nothing to GameData_EX.
 */
using UnityEngine;

public class SkillVisualData : GameData_EX<SkillVisualData, SkillVisualInfo>
{
}
