/// <summary>
/// A TeamSkillData row: a skill the whole party casts together.
/// </summary>
public class TeamSkillInfo : BaseSkillInfo
{
}
