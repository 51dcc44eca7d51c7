/// <summary>
/// One of the player's party line-ups: the hero and allies by slot.
/// </summary>
public class PartyGroup
{
	const int MAX_MEMBER = 5;

	// The group's number, from 1.
	public int Index;
	public string team_skill_id;
	// Slot order; an empty slot is null.
	public CAlly[] Members = new CAlly[MAX_MEMBER];
	// The name shown for another player's party.
	public string Name;

	public PartyGroup()
	{
	}

	public PartyGroup(int index, string name)
	{
		Index = index;
		Name = name;
	}
}
