using UnityEngine;

/// <summary>
/// How a first game logs in, after the terms are accepted. Only guest login is offered here.
/// </summary>
public class FirstLoginDialog : MonoBehaviour
{
	public static void Create()
	{
		string prefab = "Prefabs/UI_Rsc/Login/FirstLoginDialog";
		NGUIScene.AddChildFromRsc(prefab);
	}

	/// <summary>
	/// Logs in as a new guest: the account has no id until the server makes one for this device.
	/// The login screen's touch starts the login with that account.
	/// </summary>
	public static void GuestLogin()
	{
		UserAccount.accountTYPE = PLATFORM_ACCOUNT_TYPE.Guest.ToString();
		UserAccount.accountID = string.Empty;
		FindObjectOfType<LoginPanel>().OnClick_TouchScreen();
	}

	public void OnBtnGuest()
	{
		GuestLogin();
		Destroy(gameObject);
	}

	public void OnBtnCancel()
	{
		Destroy(gameObject);
	}
}
