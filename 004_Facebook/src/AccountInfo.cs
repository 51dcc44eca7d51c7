using System.Collections.Generic;
using fastJSON;

/// <summary>
/// A player's account, as the server sends it: the signed-in player's at character login, or
/// another player's in friend and lobby replies. Field names are the JSON keys.
/// </summary>
public class AccountInfo
{
	public class Option
	{
		// Payment limit chosen in the age check: "1", "2" or "3", empty until chosen.
		public string payment = string.Empty;
		// Greeting shown on the account card.
		public string hello = string.Empty;
		public bool is_helmet;
	}

	public class MonthlyReset
	{
		// What was paid this month.
		public int accrue_cash;
	}

	public class InvenInfo
	{
		public int expand_step;
	}

	// One NPC production: last_at is when it was last collected, as a date string.
	public class ItemProduce
	{
		public string produce_id;
		public string last_at;
	}

	public class MonthCard
	{
		// Daily rewards still to be collected.
		public int daily_count;
	}

	// gacha_type is "Ally", "Weapon" or "Armor"; 0 seconds means the free draw is ready.
	public class FreeGacha
	{
		public string gacha_type;
		public int next_free_sec;
	}

	public string usn;
	public string nick_name;
	public int level;
	public int exp;
	// CHARID of the character the player shows: the hero or one of the allies.
	public string leader;
	public Option option = new Option();
	public MonthlyReset monthly_reset = new MonthlyReset();
	public InvenInfo inven_weapon = new InvenInfo();
	public InvenInfo inven_armor = new InvenInfo();
	public InvenInfo inven_material = new InvenInfo();
	public List<ItemProduce> item_produces = new List<ItemProduce>();
	// Null without a monthly card.
	public MonthCard month_card;
	public List<FreeGacha> free_gachas = new List<FreeGacha>();

	/// <summary>
	/// Takes the keys data holds; the others keep their values. isMine marks the signed-in
	/// player's own account, whose change is passed on to PlayerHeros' listeners.
	/// </summary>
	public void SetData(JsonData data, bool isMine)
	{
		data.FillObject(this);

		if (isMine)
		{
			PlayerHeros.OnAccountModified();
		}
	}

	/// <summary>
	/// The free draw of that gacha, or null when the account has none.
	/// </summary>
	public FreeGacha GetFreeGachaInfo(string gachaType)
	{
		return free_gachas.Find(free => free.gacha_type == gachaType);
	}
}
