using fastJSON;
using UnityEngine;

/// <summary>
/// The signed-in player: the hero and the party in use.
/// </summary>
public static class PlayerHeros
{
	public static AccountInfo Account;

	/// <summary>
	/// Told the account's exp whenever the account changes.
	/// </summary>
	public static event System.Action<int> ExpModifier;

	public static int Level
	{
		get { return Account.level; }
	}

	public static int EXP
	{
		get { return Account.exp; }
	}

	public static void OnAccountModified()
	{
		if (ExpModifier != null)
			ExpModifier(EXP);
	}
	public static CHero Player;
	public static PartyGroup partyGroup;

	/// <summary>
	/// True for the player's hero and the members of the party in use.
	/// </summary>
	public static bool IsMyMember(CActor actor)
	{
		if (actor == null)
			return false;
		if (actor == Player)
			return true;
		if (partyGroup == null)
			return false;
		foreach (CAlly member in partyGroup.Members)
		{
			if (member != null && member == actor)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Dresses other in the appearance the field server sends, where each item is given by its
	/// table PK: the weapon, the costume, and each armour slot (an empty slot shows the base body).
	/// </summary>
	public static void JsonToOtherAppearance(COtherHero other, JsonData appearance)
	{
		WeaponInfo weapon = WeaponData.GetData(appearance.GetObject("weapon").GetInt("pk"));
		other.ChangeWeapon(weapon == null ? string.Empty : weapon.Id);

		foreach (EquipSlot slot in new[] { EquipSlot.Armor_Helmet, EquipSlot.Armor_Body, EquipSlot.Armor_Pants, EquipSlot.Armor_Hand, EquipSlot.Armor_Foot })
		{
			ArmorInfo armor = ArmorData.GetData(appearance.GetObject(slot.ToString().ToLower()).GetInt("pk"));
			if (armor == null)
				other.EquipBaseModel(slot);
			else
				other.ChangeArmor(armor.Id);
		}

		CostumeInfo costume = CostumeData.GetData(appearance.GetObject("costume").GetInt("pk"));
		if (costume != null)
			other.SetCostume(costume.Id);
	}

	/// <summary>
	/// Drops the player and goes back to the login screen. isClearAccount also forgets the saved
	/// account, so the next start signs in anew.
	/// </summary>
	public static void Logout(bool isClearAccount)
	{
		if (isClearAccount)
			UserAccount.ClearSavingAccount();

		if (ClientNet.webSocket != null)
			ClientNet.webSocket.Disconnect();

		if (Player != null)
			UnityEngine.Object.Destroy(Player.gameObject);
		Player = null;
		partyGroup = null;
		Account = null;
		PlayerInventory.Clear();

		AutoFade.LoadLevel("Login", 0, 0.5f, 0.5f, Color.black);
	}
}
