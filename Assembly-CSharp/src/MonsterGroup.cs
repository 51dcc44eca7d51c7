using UnityEngine;
using Dalsanex.Net.Constants;

// The monsters' side; it stands on the Enemy cells. The server plays their actions; the group
// counts their skills' turns down, shows them on the HP bars and ends the monsters' part of a turn.
public class MonsterGroup : BattleGroup
{
	// Each living monster's active skills come a turn closer; its bar shows the turn.
	public override void StartBattleTurn()
	{
		base.StartBattleTurn();

		foreach (BattleMember member in m_BattleMembers)
		{
			CMonster monster = member.Actor as CMonster;
			if (member.IsDied || monster == null)
			{
				continue;
			}

			foreach (CSkill skill in monster.Skill.ActiveSkills.Values)
			{
				CMonActiveSkill monSkill = skill as CMonActiveSkill;
				if (monSkill != null)
				{
					monSkill.DecTurnCount();
				}
			}

			BattleHP hp = HasParent<CActor, BattleHP>.Find(monster);
			if (hp != null)
			{
				hp.UpdateTurn(BattleManager.instance.TurnCount);
			}
		}
	}

	public override void OnActorTurnComplete(CActor actor)
	{
		base.OnActorTurnComplete(actor);

		if (IsAllMemberActionEnd(false))
		{
			Log_IsAllPlayerActionEnd();
			EndAction();
		}

		// An enemy's action is over (turn ends and skills listen for it).
		EventManager.dispatchEvent("SomeEnemyAttackEnd", null);
	}

	// Skills whose count has run out start again, and the bars show the turns to the soonest one.
	protected override void EndAction()
	{
		foreach (BattleMember member in m_BattleMembers)
		{
			CMonster monster = member.Actor as CMonster;
			if (member.IsDied || monster == null)
			{
				continue;
			}

			foreach (CSkill skill in monster.Skill.ActiveSkills.Values)
			{
				CMonActiveSkill monSkill = skill as CMonActiveSkill;
				if (monSkill != null && monSkill.CurrentTurn == 0)
				{
					monSkill.ResetRepeatCount();
				}
			}
			ShowSkillTurn(monster, BattleManager.instance.TurnCount + 1);
		}

		base.EndAction();
	}

	// A monster that used an active skill starts its count again.
	public override void HitEnd(CActor attacker)
	{
		base.HitEnd(attacker);

		CMonActiveSkill skill = attacker.m_CurrentAttack as CMonActiveSkill;
		if (skill != null && skill.SkillInfo.eType == SkillTypes.Active)
		{
			skill.ResetRepeatCount();
			ShowSkillTurn((CMonster)attacker, BattleManager.instance.TurnCount);
		}
	}

	static void ShowSkillTurn(CMonster monster, int turn)
	{
		BattleHP hp = HasParent<CActor, BattleHP>.Find(monster);
		if (hp == null)
		{
			return;
		}

		BattleHP_Boss bossHp = hp as BattleHP_Boss;
		if (bossHp == null)
		{
			hp.SetSkillTurnCount(monster.GetFastestSkillTurnCount(turn));
			return;
		}
		foreach (CSkill skill in monster.Skill.ActiveSkills.Values)
		{
			bossHp.SetSkillTurnCount(skill.ID, monster.GetCurrentSkillTurn(skill.ID, turn));
		}
	}

	// Monsters' skills aimed at their allies land on the Enemy cells, the others on the Ally cells.
	public static BattleCell.TeamTypes ConvertCellType(SkillLevelEffect info)
	{
		if (info.GetMainEffect().IsAllyTarget)
		{
			return BattleCell.TeamTypes.Enemy;
		}
		return BattleCell.TeamTypes.Ally;
	}
}
