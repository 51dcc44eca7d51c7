using UnityEngine;

/// <summary>
/// A character's face icon ("icon_" and the base name of its art) in its grade's frame.
/// </summary>
public class CharIcon : BaseIcon
{
	public UISprite m_FrameSprite;

	public void SetActor(CActor actor)
	{
		SetBaseSprite("icon_" + UI_Utill.GetJobBaseTxtrName(actor));
		m_FrameSprite.spriteName = GetFrameSpriteNameByGrade(actor.Status.GRADE);
	}
}
