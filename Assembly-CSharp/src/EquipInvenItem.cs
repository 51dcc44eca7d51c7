using Dalsanex.Net.Constants;

/// <summary>
/// A weapon, armour or accessory in the player's bag.
/// </summary>
public abstract class EquipInvenItem : InvenItem
{
	// Worn by the hero or an ally.
	public bool is_equip;
	// CHARID of who wears it; empty when nobody does.
	public string equip_char;
	public ItemQualitys Quality;
	// Reinforce level, "+3".
	public int ItemLv;

	// Its kind as the server names it: "Weapon", "Armor" or "Accessory".
	public string Type
	{
		get { return InvenItem.GetType(this); }
	}

	public ItemCategory Category
	{
		get
		{
			if (this is WeaponItem)
				return ItemCategory.Weapon;
			if (this is AccessoryItem)
				return ItemCategory.Accessory;
			return ItemCategory.Armor;
		}
	}

	/// <summary>
	/// The item's row in its table, or null when Id is not in it.
	/// </summary>
	public abstract override EquipItemBase GetStaticInfo();

	/// <summary>
	/// The hero or ally that wears this item, or null when nobody does.
	/// </summary>
	public CAlly GetEquipedActor()
	{
		if (string.IsNullOrEmpty(equip_char))
			return null;

		CAlly hero = PlayerHeros.Player;
		if (hero != null && hero.Status.CHARID == equip_char)
			return hero;

		return PlayerAllyCharacterList.Find(equip_char);
	}
}
