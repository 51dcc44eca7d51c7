// Stand-in for the OpenIAB SDK's Options, SearchStrategy and OptionsVerifyMode: the settings init takes.
namespace OnePF
{
	public enum SearchStrategy
	{
		INSTALLER,
		BEST_FIT,
		INSTALLER_THEN_BEST_FIT,
	}

	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING,
		VERIFY_SKIP,
		VERIFY_ONLY_KNOWN,
	}

	public class Options
	{
		public string[] availableStoreNames;
		public SearchStrategy storeSearchStrategy;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
	}
}
