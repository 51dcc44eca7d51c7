using Dalsanex.Net.Constants;

/// <summary>
/// An enemy monster in battle.
/// </summary>
public class CMonster : CActor
{
	public MonsterTypes Type;

	/// <summary>
	/// The turns left, on battle turn turn, until the skill is used: an active skill's count, or
	/// for a frame skill the turns to the next multiple of its Frame (0 on the turn it is used).
	/// -1 for a skill the monster does not have.
	/// </summary>
	public int GetCurrentSkillTurn(string skillId, int turn)
	{
		CMonActiveSkill active = Skill.GetActiveSkill(skillId) as CMonActiveSkill;
		if (active != null)
		{
			return active.CurrentTurn;
		}

		MonsterEnemyInfo info = MonsterEnemyData.GetData(Status.ID);
		EnemyFrameSkillInfo frame = info != null ? info.FrameSkills.Find(s => s.SkillId == skillId) : null;
		if (frame == null || frame.Frame <= 0)
		{
			return -1;
		}
		return (frame.Frame - turn % frame.Frame) % frame.Frame;
	}

	/// <summary>
	/// The fewest turns left until any of its active or frame skills is used; 0 with none.
	/// </summary>
	public int GetFastestSkillTurnCount(int turn)
	{
		int fastest = -1;
		foreach (CSkill skill in Skill.ActiveSkills.Values)
		{
			fastest = Fastest(fastest, GetCurrentSkillTurn(skill.ID, turn));
		}

		MonsterEnemyInfo info = MonsterEnemyData.GetData(Status.ID);
		if (info != null)
		{
			foreach (EnemyFrameSkillInfo frame in info.FrameSkills)
			{
				fastest = Fastest(fastest, GetCurrentSkillTurn(frame.SkillId, turn));
			}
		}
		return fastest < 0 ? 0 : fastest;
	}

	static int Fastest(int fastest, int turn)
	{
		if (turn < 0)
		{
			return fastest;
		}
		return fastest < 0 || turn < fastest ? turn : fastest;
	}
}
