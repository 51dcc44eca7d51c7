/// <summary>
/// Game data class for TeamSkillInfo entries whose PrepareData override calls PrepareData on each
/// entry of m_InfoList in order.
/// </summary>
public class TeamSkillData : GameData_EX<TeamSkillData, TeamSkillInfo>
{
	protected override void PrepareData()
	{
		for (int i = 0; i < m_InfoList.Count; ++i)
		{
			m_InfoList[i].PrepareData();
		}
	}
}
