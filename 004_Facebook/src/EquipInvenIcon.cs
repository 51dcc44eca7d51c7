using UnityEngine;

/// <summary>
/// An equipment item of the bag: its icon in its grade's frame.
/// </summary>
public class EquipInvenIcon : BaseIcon
{
	public UISprite m_FrameSprite;

	public void SetData(EquipInvenItem item)
	{
		EquipItemBase info = (EquipItemBase)item.GetStaticInfo();
		SetBaseSprite(info.Icon);
		m_FrameSprite.spriteName = GetFrameSpriteNameByGrade(info.Grade);
	}
}
