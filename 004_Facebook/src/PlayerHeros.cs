using UnityEngine;

/// <summary>
/// The signed-in player: the hero and the party in use.
/// </summary>
public static class PlayerHeros
{
	public static AccountInfo Account;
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
