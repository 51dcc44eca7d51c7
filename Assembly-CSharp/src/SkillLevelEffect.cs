using System.Collections.Generic;

/// <summary>
/// One level of a skill, an entry of BaseSkillInfo.LevelEffects.
/// </summary>
public class SkillLevelEffect
{
    public int Level;
    public string Name;
    public string Desc;
    public string Icon;
    public string MainScope;    // ScopePatternInfo id of the main effect's range

    // The effects the skill applies at this level; the first one is the main effect.
    public List<SkillEffectEntry> Effects = new List<SkillEffectEntry>();

    // Run by BaseSkillInfo.PrepareData: numbers the effects as the server's EffectIndex does.
    public void PrepareData()
    {
        for (int i = 0; i < Effects.Count; ++i)
        {
            Effects[i].Index = i;
        }
    }

    public SkillEffectEntry GetMainEffect()
    {
        return GetEffect(0);
    }

    public SkillEffectEntry GetEffect(int index)
    {
        return Effects[index];
    }
}
