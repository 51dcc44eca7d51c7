/// <summary>
/// The player's own character, the leader of the party.
/// </summary>
public class CHero : CAlly
{
}
