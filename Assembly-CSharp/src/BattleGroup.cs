using UnityEngine;

// One side of the battle: its members and how their turn goes.
public class BattleGroup
{
	public BattleMember[] m_BattleMembers = new BattleMember[0];

	// Null when no member of this group has that BattleObjectId.
	public BattleMember GetMember(int battleObjectId)
	{
		for (int i = 0; i < m_BattleMembers.Length; ++i)
		{
			BattleMember member = m_BattleMembers[i];
			if (member != null && member.Actor != null && member.Actor.BattleObjectId == battleObjectId)
			{
				return member;
			}
		}

		return null;
	}

	// The actor joins the group; isPlayerMember is whether it is on a player's side.
	public virtual BattleMember AddMember(CActor actor, bool isPlayerMember = true)
	{
		BattleMember member = new BattleMember();
		member.Actor = actor;
		member.IsPlayerMember = isPlayerMember;
		actor.m_MyGroup = this;

		System.Array.Resize(ref m_BattleMembers, m_BattleMembers.Length + 1);
		m_BattleMembers[m_BattleMembers.Length - 1] = member;
		return member;
	}

	// A new turn: every member that stands ready and alive is to act again.
	public virtual void StartBattleTurn()
	{
		for (int i = 0; i < m_BattleMembers.Length; ++i)
		{
			BattleMember member = m_BattleMembers[i];
			if (member != null && member.Actor != null)
			{
				member.InitStatus(member.IsDied || member.BattleReady == false);
			}
		}
	}

	// Called by the actor when its action of this turn is over; the battle may be over with it.
	public virtual void OnActorTurnComplete(CActor actor)
	{
		BattleMember member = GetMember(actor.BattleObjectId);
		if (member == null)
		{
			A2X.LogError("OnActorTurnComplete : not a member " + actor.BattleObjectId);
			return;
		}

		member.IsActionEnd = true;
		BattleManager.instance.CheckBattleEnd();
	}

	// Called when the attacker's hits are over (its On_HitEnd).
	public virtual void HitEnd(CActor attacker)
	{
	}

	// Every member has acted: the group's part of the turn is over.
	protected virtual void EndAction()
	{
		BattleManager.instance.OnGroupActionEnd(this);
	}

	// The battle is over for the group: it has no members left.
	public virtual void Finish()
	{
		m_BattleMembers = new BattleMember[0];
	}

	// Whether every member (of the local user's only, with isMyMemberOnly) is done for this turn.
	protected bool IsAllMemberActionEnd(bool isMyMemberOnly)
	{
		for (int i = 0; i < m_BattleMembers.Length; ++i)
		{
			BattleMember member = m_BattleMembers[i];
			if (member == null || member.Actor == null || (isMyMemberOnly && PlayerHeros.IsMyMember(member.Actor) == false))
			{
				continue;
			}
			if (member.IsActionEnd == false)
			{
				return false;
			}
		}
		return true;
	}

	public void Log_IsAllPlayerActionEnd()
	{
		LogTool<BattleStateTool>.Log("[{0}] all members' actions are over - turn {1}", GetType().Name, BattleManager.instance.TurnCount);
	}
}
