using UnityEngine;
using Dalsanex.Net.Constants;

/// <summary>
/// An equipment item of the bag: its icon in its grade's frame.
/// </summary>
public class EquipInvenIcon : BaseIcon
{
	const string RED_DOT_PATH = "Prefabs/In_Asset/NGUI/_BaseObj/RedDot";

	public UISprite m_FrameSprite;
	public UISprite m_sprGradeStar;
	public UISprite m_sprLock;
	public UISprite m_sprSelected;
	// The bulk sale's tick, and the mark of an item the shop won't take.
	public UISprite m_sprCheck;
	public UISprite m_sprCantSell;

	// On: a click shows what the item is; off, the host handles the click.
	public bool m_useDefaultClickHandler = false;

	// The bag's item shown; null for an item not owned.
	public EquipInvenItem Item { get; private set; }

	EquipItemBase m_info;

	public void SetData(EquipInvenItem item)
	{
		EquipItemBase info = item.GetStaticInfo();
		Item = item;
		m_info = info;
		SetBaseSprite(info.Icon);
		m_FrameSprite.spriteName = GetFrameSpriteNameByGrade(info.Grade);
	}

	// An item not owned (a drop, a reward), in the frame of the quality given.
	public void SetData(EquipItemBase info, string quality)
	{
		Item = null;
		m_info = info;
		SetBaseSprite(info.Icon);
		SetFrameSprite(quality);
	}

	// An empty quality (a drop that names none) gives the normal frame.
	public void SetFrameSprite(string quality)
	{
		if (string.IsNullOrEmpty(quality))
		{
			quality = ItemQualitys.Normal.ToString();
		}
		m_FrameSprite.spriteName = GetFrameSpriteNameByQuality(quality);
	}

	// Grade 3 shows "grade_star_3"; 0 hides the stars.
	public void SetGradeStar(int grade)
	{
		if (grade <= 0)
		{
			m_sprGradeStar.gameObject.SetActive(false);
			return;
		}
		m_sprGradeStar.gameObject.SetActive(true);
		m_sprGradeStar.spriteName = "grade_star_" + grade;
	}

	public void SetLock(bool isLock)
	{
		m_sprLock.gameObject.SetActive(isLock);
	}

	public void SetSelected(bool isSelected)
	{
		m_sprSelected.gameObject.SetActive(isSelected);
	}

	public void SetChecked(bool isChecked)
	{
		m_sprCheck.gameObject.SetActive(isChecked);
	}

	public bool isChecked()
	{
		return m_sprCheck.gameObject.activeSelf;
	}

	public void SetCantSell(bool isCantSell)
	{
		m_sprCantSell.gameObject.SetActive(isCantSell);
	}

	// The icon's red dot, a child named "RedDot"; its owner sets what it marks.
	public RedDot AddRedDot()
	{
		GameObject go = NGUITools.AddChild(gameObject, ResourceDB.GetResource(RED_DOT_PATH));
		go.name = "RedDot";
		return go.GetComponent<RedDot>();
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
