using System.Collections.Generic;

// The signed-in player's party groups, numbered from 1; PlayerHeros.partyGroup is the one in use.
public static class PlayerPartyManager
{
	static List<PartyGroup> ms_GroupList = new List<PartyGroup>();

	public static int CurParty
	{
		get { return PlayerHeros.partyGroup.Index; }
	}

	public static int MaxPartyGroup
	{
		get { return ms_GroupList.Count; }
	}

	public static void Add(PartyGroup group)
	{
		ms_GroupList.Add(group);
	}

	// The group with that number, or null.
	public static PartyGroup GetGroup(int index)
	{
		return ms_GroupList.Find(group => group.Index == index);
	}

	public static void Clear()
	{
		ms_GroupList.Clear();
	}
}
