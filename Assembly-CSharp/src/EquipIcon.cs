using UnityEngine;
using Dalsanex.Net.Constants;

// A weapon, armour or accessory: its icon in a frame (by quality for a reward, by grade for an
// owned item). With m_useDefaultClickHandler on, a click shows what it is; off, the host handles it.
public class EquipIcon : BaseIcon
{
	const string PREFAB_PATH = "Prefabs/In_Asset/NGUI/_BaseObj/EquipIcon";

	public UISprite m_FrameSprite;

	public bool m_useDefaultClickHandler = false;

	// The owned item shown; null for a reward or an empty slot.
	public EquipInvenItem Item { get; private set; }

	protected EquipItemBase m_info;

	public static EquipIcon Create(Transform parent)
	{
		GameObject go = NGUITools.AddChild(parent.gameObject, ResourceDB.GetResource(PREFAB_PATH));
		return go.GetComponent<EquipIcon>();
	}

	public void SetData(EquipItemBase info, string quality)
	{
		Item = null;
		m_info = info;
		SetBaseSprite(info.Icon);
		if (string.IsNullOrEmpty(quality))
		{
			quality = ItemQualitys.Normal.ToString();
		}
		m_FrameSprite.spriteName = GetFrameSpriteNameByQuality(quality);
	}

	// subType is "Weapon", "Armor" or "Accessory".
	public void SetData(string id, string subType, string quality)
	{
		EquipItemBase info = null;
		switch (subType)
		{
			case "Weapon":
				info = WeaponData.GetData(id);
				break;
			case "Armor":
				info = ArmorData.GetData(id);
				break;
			case "Accessory":
				info = AccessoryData.GetData(id);
				break;
		}

		if (info == null)
		{
			A2X.LogError("EquipIcon : unknown " + subType + " " + id);
			Item = null;
			SetEmpty();
			return;
		}
		SetData(info, quality);
	}

	// The frame of a reward at that quality.
	public void SetFrameSprite(ItemQualitys quality)
	{
		m_FrameSprite.spriteName = GetFrameSpriteNameByQuality(quality);
	}

	public void SetData(EquipInvenItem item)
	{
		Item = item;
		m_info = item.GetStaticInfo();
		SetBaseSprite(m_info.Icon);
		m_FrameSprite.spriteName = GetFrameSpriteNameByGrade(m_info.Grade);
	}

	// Shows or hides the item's icon; hidden, the slot holds no item.
	public void ActiveEquipBase(bool isActive)
	{
		m_BaseSprite.gameObject.SetActive(isActive);
		if (isActive == false)
		{
			Item = null;
			m_info = null;
		}
	}

	// NGUI's click on the icon.
	void OnClick()
	{
		if (m_useDefaultClickHandler == false || m_info == null)
		{
			return;
		}
		PopTitleMsgBox.Pop(this, m_info.Name, string.Empty);
	}
}
