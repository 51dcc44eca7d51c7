using UnityEngine;

/// <summary>
/// A character in a list of characters: its icon and level, and the actor it stands for.
/// </summary>
public class CharInvenIcon : MonoBehaviour
{
	public CharIcon m_charIcon;

	CActor m_Actor;

	public void SetActor(CActor actor)
	{
		m_Actor = actor;
		m_charIcon.SetActor(actor);
		m_charIcon.m_LevelLabel.text = actor.Status.LV.ToString();
	}

	public CActor GetActor()
	{
		return m_Actor;
	}
}
