using UnityEngine;

/// <summary>
/// A character's face icon ("icon_" and the base name of its art) in its grade's frame.
/// </summary>
public class CharIcon : BaseIcon
{
	public UISprite m_FrameSprite;
	public UILabel m_LevelLabel;

	// The ally character shown (AllyCharacterInfo.Id), empty for the hero or an empty slot.
	string m_AllyId = string.Empty;

	public void SetActor(CActor actor)
	{
		m_AllyId = actor is CHero ? string.Empty : actor.Status.ID;
		SetBaseSprite("icon_" + UI_Utill.GetJobBaseTxtrName(actor));
		m_FrameSprite.spriteName = GetFrameSpriteNameByGrade(actor.Status.GRADE);
	}

	public void SetAlly(AllyCharacterInfo info)
	{
		m_AllyId = info.Id;
		SetBaseSprite("icon_" + info.CharacterId);
		m_FrameSprite.spriteName = GetFrameSpriteNameByGrade(info.Grade);
	}

	public void SetAlly(string allyId)
	{
		SetAlly(AllyCharacterData.GetData(allyId));
	}

	// The player's own ally of the character shown, null when the player does not have it.
	public CAlly GetAllyInfo()
	{
		if (string.IsNullOrEmpty(m_AllyId))
		{
			return null;
		}
		return PlayerAllyCharacterList.AllyCharacterList.Find(ally => ally != null && ally.Status.ID == m_AllyId);
	}

	public override void SetEmpty()
	{
		base.SetEmpty();
		m_AllyId = string.Empty;
		m_FrameSprite.spriteName = GetFrameSpriteNameByGrade(0);
	}
}
