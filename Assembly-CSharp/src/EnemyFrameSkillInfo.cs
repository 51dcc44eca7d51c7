/// <summary>
/// Enemy skill used on a turn schedule (MonsterEnemyInfo.FrameSkills): on every battle turn that is
/// a multiple of Frame.
/// </summary>
public class EnemyFrameSkillInfo : EnemySkillInfo
{
    public int Frame;
}
