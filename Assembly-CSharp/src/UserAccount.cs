/*
 * Holds account and session values in static properties. LoadAccount and SaveAccount move
 * accountID, accountTYPE and USN through ExtendPlayerPrefs under fixed keys. ClearSavingAccount
 * deletes those keys along with two guest keys.
 */
using UnityEngine;

public static class UserAccount
{
	public static string Platform { get; set; }
	public static string USN { get; set; }

	public static string AuthToken { get; set; }
	public static string LobbyIP { get; set; }
	public static int LobbyPORT { get; set; }

    public static int Grade { get; set; }

	public static string accountID { get; set; }
	public static string accountTYPE { get; set; }
	public static bool IsFirstUser = false;

	public static void LoadAccount()
	{
		// Missing keys load as empty strings, so LoadAccount after ClearSavingAccount leaves all
		// three values empty.
		accountID		= ExtendPlayerPrefs.GetStringUTF8("accountID", string.Empty);
		accountTYPE		= ExtendPlayerPrefs.GetStringUTF8("accountTYPE", string.Empty);
		USN				= ExtendPlayerPrefs.GetStringUTF8("accountUSN", string.Empty);
	}

	public static void SaveAccount()
	{
		ExtendPlayerPrefs.SetStringUTF8("accountID", accountID);
		ExtendPlayerPrefs.SetStringUTF8("accountTYPE", accountTYPE);
		ExtendPlayerPrefs.SetStringUTF8("accountUSN", USN);
	}

	public static void ClearSavingAccount()
	{
		ExtendPlayerPrefs.DeleteKey("accountID");
		ExtendPlayerPrefs.DeleteKey("accountTYPE");
		ExtendPlayerPrefs.DeleteKey("accountUSN");

		// The guest keys are deleted through PlayerPrefs directly, unlike the account keys, which
		// go through ExtendPlayerPrefs.
		PlayerPrefs.DeleteKey("guest_code");
		PlayerPrefs.DeleteKey("guest_code_time");
	}
}
