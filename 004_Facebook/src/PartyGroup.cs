/// <summary>
/// One of the player's party line-ups: the hero and allies by slot.
/// </summary>
public class PartyGroup
{
	const int MAX_MEMBER = 5;

	// Slot order; an empty slot is null.
	public CAlly[] Members = new CAlly[MAX_MEMBER];
}
