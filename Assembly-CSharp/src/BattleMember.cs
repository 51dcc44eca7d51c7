using UnityEngine;

// An actor taking part in the battle, with its state for the current turn.
public class BattleMember
{
	public CActor	Actor;
	public bool		IsPlayerMember;		// on a player's side (not a monster)

	public bool		BattleReady = false;	// standing on its cell, ready to fight
	public bool		IsDied = false;
	public bool		StartTurn = false;	// its action of this turn has started
	public bool		IsActionEnd = false;	// done for this turn: acted, or cannot act

	public int BattleObjectId
	{
		get { return Actor.BattleObjectId; }
	}

	public BattleCell GetBattleCell()
	{
		return BattleManager.instance.FindCell(this);
	}

	// Readies the member for a new action; isActionEnd keeps it out of this turn.
	public void InitStatus(bool isActionEnd)
	{
		StartTurn = false;
		IsActionEnd = isActionEnd;
	}

	// Brought back to life with hp; it acts again from the next turn.
	public void RetryBattle(int hp)
	{
		IsDied = false;
		InitStatus(true);
		Actor.RetryBattle(hp);
	}
}
