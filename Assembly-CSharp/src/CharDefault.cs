using System;
using System.Collections.Generic;
using fastJSON;

/// <summary>
/// A hero as the server's "character" describes it (id, job_id, element_id, appearance),
/// under the names of the CStatus and CFeature fields it sets.
/// </summary>
public class CharDefault
{
	static readonly EquipSlot[] ms_ArmorSlots =
	{
		EquipSlot.Armor_Helmet, EquipSlot.Armor_Body, EquipSlot.Armor_Pants, EquipSlot.Armor_Hand, EquipSlot.Armor_Foot,
	};

	// Status
	public string CHARID;
	public string JOB;
	public string ATTR;

	// Feature; an item id is empty when nothing is worn.
	public string Gender;
	public string FaceType;
	public string BodyColorId;
	public string HairStyle;
	public string HairColorId;
	public string WeaponId;
	public string CostumeID;
	public string CostumeUID;
	public Dictionary<EquipSlot, string> ArmorIds = new Dictionary<EquipSlot, string>();

	/// <summary>
	/// byPk: the appearance names its items by table PK ({"pk": 3}) instead of by id ({"id": "..."}).
	/// Every armour slot gets an entry, keyed "armor_helmet", "armor_body", ... in the appearance.
	/// </summary>
	public static CharDefault Create(JsonData character, bool byPk)
	{
		CharDefault cdf = new CharDefault();
		cdf.CHARID = character.GetString("id");
		cdf.JOB = character.GetString("job_id");
		cdf.ATTR = character.GetString("element_id");

		JsonData appearance = character.GetObject("appearance");
		cdf.Gender = appearance.GetString("gender");
		cdf.FaceType = appearance.GetString("face_type");
		cdf.BodyColorId = appearance.GetString("body_color");
		cdf.HairStyle = appearance.GetString("hair_style");
		cdf.HairColorId = appearance.GetString("hair_color");
		cdf.WeaponId = ItemId(appearance.GetObject("weapon"), byPk, pk => WeaponData.GetData(pk));
		cdf.CostumeID = ItemId(appearance.GetObject("costume"), byPk, pk => CostumeData.GetData(pk));
		cdf.CostumeUID = appearance.GetObject("costume").GetString("item_id");
		foreach (EquipSlot slot in ms_ArmorSlots)
		{
			cdf.ArmorIds[slot] = ItemId(appearance.GetObject(slot.ToString().ToLower()), byPk, pk => ArmorData.GetData(pk));
		}
		return cdf;
	}

	// The entry's "id", or with byPk the id of the row its "pk" names (empty for none).
	static string ItemId(JsonData item, bool byPk, Func<int, GameInfo> findByPk)
	{
		if (!byPk)
			return item.GetString("id");

		GameInfo info = findByPk(item.GetInt("pk"));
		return info != null ? info.Id : string.Empty;
	}
}
