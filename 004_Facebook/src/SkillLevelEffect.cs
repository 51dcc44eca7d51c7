/// <summary>
/// One level of a skill, an entry of BaseSkillInfo.LevelEffects.
/// </summary>
public class SkillLevelEffect
{
    public int Level;

    // Run by BaseSkillInfo.PrepareData; nothing to derive yet.
    public void PrepareData()
    {
    }
}
