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
