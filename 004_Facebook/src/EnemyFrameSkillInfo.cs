/// <summary>
/// Enemy skill used on a turn schedule (MonsterEnemyInfo.FrameSkills), kept as raw master-data fields.
/// </summary>
public class EnemyFrameSkillInfo : EnemySkillInfo
{
}
