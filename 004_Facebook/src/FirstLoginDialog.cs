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
	/// The login screen's touch handler (under the UI root) starts the login with that account.
	/// </summary>
	public static void GuestLogin()
	{
		UserAccount.accountTYPE = "Guest";
		UserAccount.accountID = string.Empty;
		foreach (Transform t in NGUIScene.guiRoot.GetComponentsInChildren<Transform>())
			t.SendMessage("OnClick_TouchScreen", null, SendMessageOptions.DontRequireReceiver);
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
