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

	// A bag: how many items it holds at most, and how many times it was enlarged.
	public class InvenInfo
	{
		public int MaxSize;
		public int expand_step;
	}

	// The open field's bag: is_status is true while it holds what the field gave, not yet collected.
	public class InvenBag
	{
		public bool is_status;
	}

	// One NPC production: last_at is when it was last collected, as a date string.
	public class ItemProduce
	{
		public string produce_id;
		public string last_at;
	}

	public class MonthCard
	{
		// The player holds a monthly card.
		public bool is_apply;
		// Daily rewards still to be collected.
		public int daily_count;
	}

	// gacha_type is "Ally", "Weapon" or "Armor"; 0 seconds means the free draw is ready.
	public class FreeGacha
	{
		public string gacha_type;
		public int next_free_sec;
	}

	// Gacha tickets held: gacha_type names the ticket, e.g. "FreeTicketAlly", "FreeRareTicketWeapon",
	// "ThreeGradeTicketArmor".
	public class TicketGacha
	{
		public string gacha_type;
		public int count;
	}

	// The tutorials done: the last main tutorial step saved (MAIN_TUTORIAL_COMPLETE once all are
	// done) and the names of the event tutorials done.
	public class TutorialOption
	{
		public int currMainTutorial;
		public List<string> eventTutorials = new List<string>();
	}

	public const int MAIN_TUTORIAL_COMPLETE = 10000000;

	public string usn;
	public string nick_name;
	public int level;
	public int exp;
	// Another player is signed in now (friend replies).
	public bool is_online;
	public int gold;
	public int free_crystal;
	// Crystals paid for.
	public int cash_crystal;
	public int friend_point;
	public int elite_point;
	// The party group in use, as last saved on the server.
	public int group_num;
	// The player has reviewed the game in the store.
	public bool is_review;
	public TutorialOption tutorialOption = new TutorialOption();
	// CHARID of the character the player shows: the hero or one of the allies.
	public string leader;
	public Option option = new Option();
	public MonthlyReset monthly_reset = new MonthlyReset();
	public InvenInfo inven_weapon = new InvenInfo();
	public InvenInfo inven_armor = new InvenInfo();
	public InvenInfo inven_material = new InvenInfo();
	public InvenBag inven_bag = new InvenBag();
	public List<ItemProduce> item_produces = new List<ItemProduce>();
	public MonthCard month_card = new MonthCard();
	public List<FreeGacha> free_gachas = new List<FreeGacha>();
	public List<TicketGacha> gachas = new List<TicketGacha>();

	/// <summary>
	/// Takes the keys data holds; the others keep their values. isMine marks the signed-in
	/// player's own account, whose change is passed on to PlayerHeros' listeners. A change of the
	/// player's crystals is told to PlayerHeros.CrystalModifier.
	/// </summary>
	public void SetData(JsonData data, bool isMine = false)
	{
		int crystal = free_crystal + cash_crystal;
		data.FillObject(this);
		if (this == PlayerHeros.Account && crystal != free_crystal + cash_crystal)
		{
			PlayerHeros.OnCrystalModified();
		}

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

	/// <summary>
	/// The tickets of a gacha's product ("Free", "Rare", "ThreeGrade", "FourGrade"), or null when
	/// the account holds none; the rare ticket is the free rare one.
	/// </summary>
	public TicketGacha GetTicketGachaInfo(string gachaId, string productId)
	{
		string ticket = productId + "Ticket" + gachaId;
		return gachas.Find(gacha => gacha.gacha_type == ticket || gacha.gacha_type == "Free" + ticket);
	}

	/// <summary>
	/// Forgets the tutorials done (a debug run of the tutorials); the server keeps its record.
	/// </summary>
	public void tutorialOptionTestClear()
	{
		tutorialOption.currMainTutorial = 0;
		tutorialOption.eventTutorials.Clear();
	}
}
