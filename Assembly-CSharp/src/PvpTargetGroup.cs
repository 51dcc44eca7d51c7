/*
 * Runs the turn logic of a battle group whose members are treated as monsters. At turn start it
 * counts down each living member's active skills and passes the turn number to its BattleHP. After
 * all members have acted it refreshes the skill-turn counters shown on those bars, and when a
 * skill's hit animation ends it resets that skill's repeat count and updates its icon. Members are
 * marked ready as soon as they are added, Finish destroys every member's object, and
 * ConvertCellType maps a skill's target type to the team whose cells it affects.
 */
using UnityEngine;

using Dalsanex.Net.Constants;


public class PvpTargetGroup : BattleGroup
{
    public PvpTargetGroup() : base()
    {
        
    }
    
    #region Handlers

    public override void StartBattleTurn()
    {
        base.StartBattleTurn();

        // Every living member's actor is cast to CMonster, so each must be one; the cast throws
        // otherwise.
        foreach (BattleMember member in m_BattleMembers)
        {
            if(member != null && !member.IsDied)
            {
                CMonster monster = (CMonster)member.Actor;
                if (monster.Skill.ActiveSkills.Count > 0)
                {
                    foreach (CMonActiveSkill skill in monster.Skill.ActiveSkills.Values)
                    {
                        skill.DecTurnCount();
                    }
                }

                // The BattleHP is looked up with HasParent.Find and given the current turn number;
                // if the lookup misses, the miss is only logged.
                int turn = BattleManager.instance.TurnCount;
                BattleHP hp = HasParent<CActor, BattleHP>.Find(member.Actor);
                if (hp != null)
                {
                    hp.UpdateTurn(turn);
                }
                else
                {
                    TELSAVAN.LogError("없는 몬스터의 HP는 왜 찾아? - " + member.BattleObjectId);
                }
            }
        }
    }

    public override BattleMember AddMember(CActor actor, bool isPlayerMember = true)
    {
        BattleMember member = base.AddMember(actor, isPlayerMember);
        // Members added here are flagged BattleReady immediately rather than waiting for a
        // separate ready step.
        member.BattleReady = true;
        return member;
    }
    

    /// <summary>
    /// BattleMember의 턴 종료시 호출.
    /// </summary>
    /// <param name="actor"></param>
    public override void OnActorTurnComplete(CActor actor)
    {
        base.OnActorTurnComplete(actor);

        // Checked after the base call so the actor that just finished counts as done; EndAction
        // runs when the last member reports.
        if (IsAllMemberActionEnd(false))
        {
            Log_IsAllPlayerActionEnd();

            // 모두 턴 종료시
            this.EndAction();
        }

        //상대팀의 적이 액션을 종료시에 호출됨.(턴 종료 및 스킬에 쓰임)
        EventManager.dispatchEvent("SomeEnemyAttackEnd", null);
    }

    protected override void EndAction()
    {
        base.EndAction();

        BattleMember member = null;
        // Null members, actor-less members, dead members and those without a BattleHP are skipped.
        for (int i = 0; i < m_BattleMembers.Length; ++i)
        {
            member = m_BattleMembers[i];
            if(member == null || member.Actor == null)
            {
                continue;
            }

            if (member.IsDied)
            {
                continue;
            }
            
            BattleHP hp = null;
            hp = HasParent<CActor, BattleHP>.Find(member.Actor);
            
            if(hp == null)
            {
                continue;
            }

            CMonster enemy = (CMonster)member.Actor;
            int turnCount = BattleManager.instance.TurnCount;

            // For bosses, only skills at CurrentTurn 0 are reset here; the displayed counter is
            // left unchanged in this method.
            if (((CMonster)member.Actor).Type == MonsterTypes.Boss)
            {
                foreach (CSkill s in enemy.Skill.ActiveSkills.Values)
                {
                    CMonActiveSkill skill = s as CMonActiveSkill;
                    if (skill != null && skill.CurrentTurn == 0)
                    {
                        skill.ResetRepeatCount();
                    }
                }
            }
            else
            {
                bool isAciveSkillUse = enemy.Skill.ActiveSkills.Values.Count > 0;

                // 스킬의 남은 턴 수를 처리(남은 턴이 0이면 갱신시킨다.)
                if (isAciveSkillUse)
                {
                    foreach (CSkill s in enemy.Skill.ActiveSkills.Values)
                    {
                        CMonActiveSkill skill = s as CMonActiveSkill;
                        if (skill != null)
                        {
                            if (skill.CurrentTurn == 0)
                            {
                                skill.ResetRepeatCount();

                                if (hp is BattleHP_Boss)
                                {
                                    (hp as BattleHP_Boss).SetSkillTurnCount(skill.ID, skill.CurrentTurn);
                                }
                                else
                                {
                                    hp.SetSkillTurnCount(skill.CurrentTurn);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without active skills, the monster's frame skills come from its
                    // MonsterEnemyInfo; a missing entry skips this member.
                    MonsterEnemyInfo monInfo = MonsterEnemyData.GetData(enemy.Status.ID);
                    if (monInfo == null)
                    {
                        TELSAVAN.LogError("mInfo == null  " + enemy.Status.ID);
                        continue;
                    }
                    foreach (EnemyFrameSkillInfo frameSkill in monInfo.FrameSkills)
                    {
                        int turn = enemy.GetCurrentSkillTurn(frameSkill.SkillId, turnCount);
                        // A frame skill due now displays its count for the next turn plus one; for
                        // example, if turn count 5 gives 0 and turn count 6 gives 2, the bar shows
                        // 3.
                        if (turn == 0)
                        {
                            turn = enemy.GetCurrentSkillTurn(frameSkill.SkillId, turnCount + 1);

                            if (hp is BattleHP_Boss)
                            {
                                (hp as BattleHP_Boss).SetSkillTurnCount(frameSkill.SkillId, turn + 1);
                            }
                            else
                            {
                                hp.SetSkillTurnCount(turn + 1);                                
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 캐릭터에서 Hit 애니가 종료될때 호출됨.
    /// </summary>
    /// <param name="attacker"></param>
    public override void HitEnd(CActor attacker)
    {
        base.HitEnd(attacker);

        // Only Active-type skills update counters; any other skill gets just the base handling.
        if (attacker.m_CurrentAttack.SkillInfo.eType == SkillTypes.Active)
        {
            CMonster enemy = (CMonster)attacker;
            BattleHP hp = HasParent<CActor, BattleHP>.Find(attacker);
            int turnCount = BattleManager.instance.TurnCount;

            if (enemy.Type == MonsterTypes.Boss)
            {
                // The skill just used and any others at CurrentTurn 0 are reset, and then the bar
                // shows GetFastestSkillTurnCount for the current turn.
                CMonActiveSkill skill = (CMonActiveSkill)attacker.m_CurrentAttack;
                skill.ResetRepeatCount();

                foreach (CSkill s in enemy.Skill.ActiveSkills.Values)
                {
                    skill = s as CMonActiveSkill;
                    if (skill != null && skill.CurrentTurn == 0)
                    {
                        skill.ResetRepeatCount();
                    }
                }

                int fastSkillTurn = enemy.GetFastestSkillTurnCount(turnCount);
                hp.SetSkillTurnCount(fastSkillTurn);
            }
            else
            {
                string skillId = attacker.m_CurrentAttack.ID;
                // A non-boss attacker here must have a BattleHP_Boss bar, since it is cast
                // directly, and a MonsterEnemyInfo entry; which list holds the skill ID decides
                // the update.
                BattleHP_Boss bhBoss = (BattleHP_Boss)hp;
                MonsterEnemyInfo monInfo = MonsterEnemyData.GetData(attacker.Status.ID);
                if (monInfo.ActiveSkills.Find(skill => skill.SkillId == skillId) != null)
                {
                    CMonActiveSkill skill = (CMonActiveSkill)attacker.m_CurrentAttack;
                    skill.ResetRepeatCount();

                    // Active skill: reset it and show its new CurrentTurn under its ID.
                    bhBoss.SetSkillTurnCount(skillId, skill.CurrentTurn);
                }
                else if (monInfo.FrameSkills.Find(skill => skill.SkillId == skillId) != null)
                {
                    // Frame skill: show the next turn's count plus one, as EndAction does.
                    int currentTurn = enemy.GetCurrentSkillTurn(skillId, turnCount + 1);
                    bhBoss.SetSkillTurnCount(skillId, currentTurn + 1);
                }
                else if (monInfo.TermsSkills.Find(skill => skill.SkillId == skillId) != null)
                {
                    // Terms skill: its icon is removed once it has been used.
                    bhBoss.RemoveSkillIcon(skillId);
                }
            }
        }
    }

    public override void Finish()
    {
        // Each member actor's coroutines are stopped before its GameObject is destroyed, and only
        // after that does the base class finish.
        foreach (BattleMember member in m_BattleMembers)
        {
            CActor actor = member != null ? member.Actor : null;

            if (actor == null)
                continue;

            actor.StopAllCoroutines();
            GameObject.Destroy(actor.gameObject);
        }

        base.Finish();
    }
    #endregion

    #region Member

    #endregion
    
    public static BattleCell.TeamTypes ConvertCellType(SkillLevelEffect info)
    {
        return ConvertCellType(info.GetMainEffect().eTarget);
    }

    public static BattleCell.TeamTypes ConvertCellType(TargetTypes targetType)
    {
        // Only these two ally target types map to Ally; every other value maps to Enemy.
        if (targetType == TargetTypes.Single_Ally ||
            targetType == TargetTypes.SKill_All_Ally)
        {
            return BattleCell.TeamTypes.Ally;
        }
        return BattleCell.TeamTypes.Enemy;
    }
}
