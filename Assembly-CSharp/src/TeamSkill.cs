// A team skill the player owns, at its level.
public class TeamSkill
{
	public string Id;
	public int Level;
	public int Mastery;

	public TeamSkillInfo GetData()
	{
		return TeamSkillData.GetData(Id);
	}

	public SkillLevelEffect GetLvInfo()
	{
		return GetData().GetLevelEffect(Level);
	}
}
