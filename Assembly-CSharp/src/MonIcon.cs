using UnityEngine;

// A monster of a field: its icon, its grade's stars and frame, and its level.
public class MonIcon : BaseIcon
{
	public UISprite m_FrameSprite;
	public UISprite m_sprGradeStar;
	public UILabel m_lblLevel;

	public void SetMonster(string monsterId)
	{
		MonsterEnemyInfo info = MonsterEnemyData.GetData(monsterId);
		if (info == null)
		{
			SetEmpty();
			return;
		}
		SetBaseSprite(info.Icon);
	}

	// Grade 3 shows "grade_star_3" in the grade-3 frame; 0 hides the stars.
	public void SetGradeStar(int grade)
	{
		m_FrameSprite.spriteName = GetFrameSpriteNameByGrade(grade);
		if (grade <= 0)
		{
			m_sprGradeStar.gameObject.SetActive(false);
			return;
		}
		m_sprGradeStar.gameObject.SetActive(true);
		m_sprGradeStar.spriteName = "grade_star_" + grade;
	}

	// 0 hides the label.
	public void SetLevel(int level)
	{
		if (level <= 0)
		{
			m_lblLevel.gameObject.SetActive(false);
			return;
		}
		m_lblLevel.gameObject.SetActive(true);
		m_lblLevel.text = "Lv " + level;
	}
}
