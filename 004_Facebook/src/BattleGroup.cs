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

	// Called by the actor when its action of this turn is over.
	public virtual void OnActorTurnComplete(CActor actor)
	{
		BattleMember member = GetMember(actor.BattleObjectId);
		if (member == null)
		{
			A2X.LogError("OnActorTurnComplete : not a member " + actor.BattleObjectId);
			return;
		}

		member.IsActionEnd = true;
	}
}
