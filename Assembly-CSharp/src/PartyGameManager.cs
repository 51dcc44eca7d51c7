using System.Collections.Generic;

/// <summary>
/// The party game being played: its room and players. Outside one the room is null.
/// </summary>
public class PartyGameManager
{
	/// <summary>
	/// A party room and the players in it.
	/// </summary>
	public class PartyRoom
	{
		public List<PartyGamePlayer> Players = new List<PartyGamePlayer>();

		public PartyGamePlayer GetPlayer(string usn)
		{
			return Players.Find(p => p.usn == usn);
		}
	}

	public static PartyRoom PartyRoomData = null;

	/// <summary>
	/// The local user in the party room; null outside one.
	/// </summary>
	public static PartyGamePlayer MyPartyRoomPlayer
	{
		get { return PartyRoomData != null ? PartyRoomData.GetPlayer(UserAccount.USN) : null; }
	}

	public static bool IsPartyGame
	{
		get { return PartyRoomData != null; }
	}
}
