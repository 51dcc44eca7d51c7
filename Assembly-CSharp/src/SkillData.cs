/// <summary>
/// Skill table that runs each SkillInfo row's own PrepareData, in list order.
/// </summary>
public class SkillData : GameData_EX<SkillData, SkillInfo>
{
	protected override void PrepareData()
	{
		for (int i = 0; i < m_InfoList.Count; ++i)
		{
			m_InfoList[i].PrepareData();
		}
	}
}
