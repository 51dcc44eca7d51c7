using System.Collections.Generic;
using Dalsanex.Net.Protobuf;

/// <summary>
/// A skill as an actor uses it: its table row at one level, its visual, and the server's target
/// results of the cast in progress.
/// </summary>
public class CSkill
{
	// The pseudo-skill of a cell move, which has no table row.
	private const string MOVE_ID = "Move";

	public string ID;
	// The slot the skill sits in; -1 when it sits in none.
	public int Index = -1;
	public int Level;
	// Practice toward the next level; the next level's TargetMastery unlocks its reinforce.
	public int Mastery;
	public CActor Owner;

	public BaseSkillInfo SkillInfo;
	public SkillLevelEffect LevelEffect;
	public SkillVisualInfo VisualInfo;

	// Set for each cast from the server's packet and cleared at HitEnd.
	public List<PB_TARGET_RESULT> Targets;

	/// <summary>
	/// ani names the visual of a basic attack, which differs per actor; other skills pass an empty
	/// one and use the visual with the skill's own id.
	/// </summary>
	public CSkill(string id, int level, string ani)
	{
		ID = id;
		Level = level;
		if (id == MOVE_ID)
		{
			return;
		}

		// A team skill (the party casts it through one member) has its row in TeamSkillData.
		bool isTeamSkill = TeamSkillData.InfoList != null && TeamSkillData.InfoContents.ContainsKey(id);
		SkillInfo = isTeamSkill ? (BaseSkillInfo)TeamSkillData.GetData(id) : GameData_EX<SkillData, SkillInfo>.GetData(id);
		if (SkillInfo != null)
		{
			LevelEffect = SkillInfo.GetLevelEffect(level);
		}

		VisualInfo = SkillVisualData.GetData(string.IsNullOrEmpty(ani) ? id : ani);
	}

	public string MainScope
	{
		get { return LevelEffect != null ? LevelEffect.MainScope : string.Empty; }
	}

	public bool IsBasicAttack()
	{
		return SkillInfo != null && SkillInfo.IsBasicAttack;
	}

	public bool IsAllyTarget()
	{
		return LevelEffect != null && LevelEffect.GetMainEffect().IsAllyTarget;
	}

	/// <summary>
	/// True when the cast's main effect lands on its owner alone.
	/// </summary>
	public bool IsSelfSkill()
	{
		if (Owner == null || Targets == null || LevelEffect == null)
		{
			return false;
		}

		int mainIndex = LevelEffect.GetMainEffect().Index;
		bool hasMainTarget = false;
		for (int i = 0; i < Targets.Count; ++i)
		{
			if (Targets[i].EffectIndex != mainIndex)
			{
				continue;
			}

			if (Targets[i].ObjectId != Owner.BattleObjectId)
			{
				return false;
			}

			hasMainTarget = true;
		}

		return hasMainTarget;
	}
}
