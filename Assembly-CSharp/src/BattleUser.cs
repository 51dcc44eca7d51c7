using UnityEngine;

// A player taking part in the battle, keyed by the BattleObjectId of the user's hero.
public class BattleUser
{
	// The user has given every member its action for this turn.
	public bool IsAttackEnd = false;
}
