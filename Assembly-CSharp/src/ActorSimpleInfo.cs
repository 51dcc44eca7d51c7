using UnityEngine;

/// <summary>
/// A character's name plate: name, grade stars, job and element.
/// </summary>
public class ActorSimpleInfo : MonoBehaviour
{
	public UILabel m_lblName;
	public UISprite m_sprGrade;
	public UILabel m_lblJob;
	public UISprite m_sprElement;

	public void SetActorInfo(AllyCharacterInfo info)
	{
		m_lblName.text = info.Name;
		m_sprGrade.spriteName = "grade_star_" + info.Grade;
		m_lblJob.text = UI_Utill.translateJob(info.JobId);
		m_sprElement.spriteName = "attribute_icon_" + info.ElementId.ToLower();
	}
}
