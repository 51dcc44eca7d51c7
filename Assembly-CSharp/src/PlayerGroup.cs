using UnityEngine;

// The players' side. The local user gives each of its members an action by its cell.
public class PlayerGroup : BattleGroup
{
	// Opens input again: each of the local user's members still to act shows its cell for selection.
	public void AttackReady()
	{
		for (int i = 0; i < m_BattleMembers.Length; ++i)
		{
			BattleMember member = m_BattleMembers[i];
			if (IsWaitingMember(member) == false)
				continue;

			BattleCell cell = member.GetBattleCell();
			if (cell != null && cell.IsShow == false)
			{
				cell.Show(BattleCell.ShowTypes.Select);
			}
		}
	}

	// After one of the local user's skills: on to the next member still to act, or the user's
	// input for this turn is over and it waits for the other players.
	public void NextMemberProcess()
	{
		for (int i = 0; i < m_BattleMembers.Length; ++i)
		{
			if (IsWaitingMember(m_BattleMembers[i]))
			{
				AttackReady();
				return;
			}
		}

		BattleUser localUser = BattleManager.instance.GetBattleUser(PlayerHeros.Player.BattleObjectId);
		if (localUser != null)
		{
			localUser.IsAttackEnd = true;
		}
		BattleManager.instance.SetWaitOtherPlayerAttack(BattleManager.instance.IsSoloBattle == false);
	}

	// When every member of the players (the other users' too) has acted, their part of the turn ends.
	public override void OnActorTurnComplete(CActor actor)
	{
		base.OnActorTurnComplete(actor);

		if (IsAllMemberActionEnd(false))
		{
			Log_IsAllPlayerActionEnd();
			EndAction();
		}
	}

	public bool IsWaitingMember(BattleMember member)
	{
		return member != null && member.Actor != null && PlayerHeros.IsMyMember(member.Actor)
			&& member.IsDied == false && member.StartTurn == false && member.IsActionEnd == false;
	}

	// Players' skills aimed at allies land on the Ally cells, the others on the Enemy cells.
	public static BattleCell.TeamTypes ConvertCellType(SkillLevelEffect info)
	{
		if (info.GetMainEffect().IsAllyTarget)
		{
			return BattleCell.TeamTypes.Ally;
		}
		return BattleCell.TeamTypes.Enemy;
	}
}
