using System.Collections.Generic;

/// <summary>
/// How an ally or hero looks. An item id is empty when nothing is worn there.
/// </summary>
public class CFeature
{
	// "Man" or "Woman"; allies have none.
	public string Gender;
	public string FaceType;
	public string HairStyle;
	// Material ids of the hero's skin and hair ("body_01", "hair_red").
	public string BodyColorId;
	public string HairColorId;
	// An ally's colours, from its table row.
	public string HairColor;
	public string BodyColor;
	public string WeaponId;
	public string CostumeID;
	// The inventory UID of the costume worn; empty when none is.
	public string CostumeUID;
	public Dictionary<EquipSlot, string> ArmorIds = new Dictionary<EquipSlot, string>();
	// Whether the player shows the helmet.
	public bool IsHelmet = true;

	/// <summary>
	/// Takes the look of the server's character.
	/// </summary>
	public void SetData(CharDefault cdf)
	{
		Gender = cdf.Gender;
		FaceType = cdf.FaceType;
		HairStyle = cdf.HairStyle;
		BodyColorId = cdf.BodyColorId;
		HairColorId = cdf.HairColorId;
		WeaponId = cdf.WeaponId;
		CostumeID = cdf.CostumeID;
		CostumeUID = cdf.CostumeUID;
		ArmorIds = new Dictionary<EquipSlot, string>(cdf.ArmorIds);
	}
}
