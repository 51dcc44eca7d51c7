/// <summary>
/// The signed-in player's account, as the server sends it at character login.
/// </summary>
public class AccountInfo
{
	public class Option
	{
		// Payment limit chosen in the age check: "1", "2" or "3", empty until chosen.
		public string payment = string.Empty;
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

	public string usn;
	public int level;
	public Option option = new Option();
	public MonthlyReset monthly_reset = new MonthlyReset();
	public InvenInfo inven_weapon = new InvenInfo();
	public InvenInfo inven_armor = new InvenInfo();
	public InvenInfo inven_material = new InvenInfo();
}
