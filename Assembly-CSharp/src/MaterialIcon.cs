using UnityEngine;
using Dalsanex.Net.Constants;

// A material (or a currency) in its quality's frame, with the count beside it and a lock mark.
// With m_useDefaultClickHandler on, a click shows what the material is; off, the host handles it.
public class MaterialIcon : BaseIcon
{
	const string PREFAB_PATH = "Prefabs/In_Asset/NGUI/_BaseObj/MaterialIcon";
	const string PIECE_PREFAB_PATH = "Prefabs/In_Asset/NGUI/_BaseObj/MaterialIconPiece";

	public UISprite m_FrameSprite;
	public UILabel m_lblCount;
	public UISprite m_sprLock;
	public UISprite m_sprSelected;
	// The bulk sale's tick, and the mark of an item the shop won't take.
	public UISprite m_sprCheck;
	public UISprite m_sprCantSell;

	public bool m_useDefaultClickHandler = false;

	// The material shown; null for a currency.
	public MaterialInfo m_info;
	// The bag's stack shown; null for a material not from the bag.
	public MaterialItem m_item;

	// Soul stones have the piece look; anything else, a currency (null) too, the plain one.
	public static GameObject CreatePrefab(MaterialInfo info)
	{
		if (info != null && (info.SubType == "LeaderSoulstone" || info.SubType == "AllySoulstone"))
		{
			return ResourceDB.GetResource(PIECE_PREFAB_PATH);
		}
		return ResourceDB.GetResource(PREFAB_PATH);
	}

	// info picks the prefab only; SetData fills the icon.
	public static MaterialIcon Create(MaterialInfo info, Transform parent)
	{
		GameObject go = NGUITools.AddChild(parent.gameObject, CreatePrefab(info));
		return go.GetComponent<MaterialIcon>();
	}

	public static MaterialIcon CreateById(string id, Transform parent)
	{
		return Create(MaterialData.GetData(id), parent);
	}

	// A count of 0 leaves the count label blank.
	public void SetData(MaterialInfo info, int count = 0)
	{
		m_item = null;
		m_info = info;
		SetBaseSprite(info.Icon);
		SetFrameSprite(info.Quality);
		SetCount(count);
	}

	public void SetData(MaterialItem item)
	{
		SetData(MaterialData.GetData(item.Id), item.Count);
		m_item = item;
	}

	// type is a currency ("Gold", "Crystal", "friend_point", "elite_point", "AccountExp", any case)
	// or else a material id.
	public void SetData(string type, int count)
	{
		string goodsSprite = GetGoodsSpriteName(type);
		if (goodsSprite == null)
		{
			MaterialInfo info = MaterialData.GetData(type);
			if (info == null)
			{
				A2X.LogError("MaterialIcon : unknown material " + type);
				SetEmpty();
				return;
			}
			SetData(info, count);
			return;
		}

		m_item = null;
		m_info = null;
		SetBaseSprite(goodsSprite);
		SetFrameSprite(ItemQualitys.Normal.ToString());
		SetCount(count);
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

	void SetCount(int count)
	{
		m_lblCount.gameObject.SetActive(true);
		m_lblCount.text = count > 0 ? count.ToString() : string.Empty;
	}

	static string GetGoodsSpriteName(string type)
	{
		switch (type.ToLower())
		{
			case "gold":
				return "icon_gold";
			case "crystal":
				return "icon_crystal";
			case "friendpoint":
			case "friend_point":
				return "icon_friendpoint";
			case "elitepoint":
			case "elite_point":
				return "icon_elitepoint";
			case "accountexp":
				return "icon_exp";
		}
		return null;
	}

	// NGUI's click on the icon.
	void OnClick()
	{
		if (m_useDefaultClickHandler == false || m_info == null)
		{
			return;
		}
		PopTitleMsgBox.Pop(this, m_info.Name, m_info.GetDesc);
	}
}
