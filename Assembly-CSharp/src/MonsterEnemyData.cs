/*
 * Describes one enemy monster type as loaded game data: display and asset fields, element and
 * basic skill ids, and four skill lists. MonsterEnemyData is the typed table over these entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalsanex.Net.Constants;
using System;

public class MonsterEnemyInfo : GameInfo
{
	public string		Name		;
    public string		Type		;
    public string     	Desc		;
    public string		Model		;
    public float		Scale		;
    public string		Icon		;
    public string		ElementId;
    public string		BasicSkillAni;
    public string		BasicSkillId	;
    public string		ScopeId			;
    public string		DmgSound		;
    public string		DeadSound		;

    /// <summary>
    /// Parses the stored Type string on every read, so a change to Type shows at once; unknown text
    /// is handled however ParseEnum handles it.
    /// </summary>
    public MonsterTypes eType
    {
        get
        {
            return Type.ParseEnum<MonsterTypes>();
        }
    }

    /// <summary>
    /// Same per-read parsing as eType, applied to ElementId.
    /// </summary>
    public ElementIds eElementId
    {
        get
        {
            return ElementId.ParseEnum<ElementIds>();
        }
    }


    /// <summary>
    /// The skill lists start empty, so reading them before any load yields empty lists instead of
    /// null.
    /// </summary>
    public List<EnemyActiveSkillInfo> ActiveSkills = new List<EnemyActiveSkillInfo>() ;
    public List<EnemyPassiveSkillInfo> PassiveSkills = new List<EnemyPassiveSkillInfo>() ;
    public List<EnemyFrameSkillInfo> FrameSkills = new List<EnemyFrameSkillInfo>() ;
    public List<EnemyTermSkillInfo> TermsSkills = new List<EnemyTermSkillInfo>() ;

    public override string ToString()
    {
        return string.Format("MonsterEnemy: {0} {1} {2}  {3} {4} {5}", this.Id, Name, ElementId, BasicSkillId,  BasicSkillId, Icon);
    }
}
public class MonsterEnemyData : GameData_EX<MonsterEnemyData, MonsterEnemyInfo>
{
}
