/// <summary>
/// A player in a party room, with the hero that stands for them.
/// </summary>
public class PartyGamePlayer
{
	public string usn;
	public CHero PlayerActor;
	public PartyBattleMeta battle_meta = new PartyBattleMeta();
}
