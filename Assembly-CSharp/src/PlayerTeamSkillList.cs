using System.Collections.Generic;

// The team skills the signed-in player owns.
public static class PlayerTeamSkillList
{
	static List<TeamSkill> ms_TeamSkillList = new List<TeamSkill>();

	public static void Add(TeamSkill skill)
	{
		ms_TeamSkillList.Add(skill);
	}

	public static void Clear()
	{
		ms_TeamSkillList.Clear();
	}

	// The team skill of that id, or null when the player doesn't own it.
	public static TeamSkill GetTeamSkill(string id)
	{
		return ms_TeamSkillList.Find(skill => skill.Id == id);
	}

	// The team skill of the party in use, or null when the player doesn't own it.
	public static TeamSkill GetCurrentTeamSkill()
	{
		string id = PlayerHeros.partyGroup.team_skill_id;
		return ms_TeamSkillList.Find(skill => skill.Id == id);
	}
}
