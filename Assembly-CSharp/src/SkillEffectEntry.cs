using Dalsanex.Net.Constants;

// One effect of a skill level: which SkillEffectInfo it applies and to whom.
public class SkillEffectEntry
{
    public string EffectId;
    public string Target;       // e.g. "Single_Enemy", "Single_Ally", "SKill_All_Ally"

    // Position in SkillLevelEffect.Effects, the EffectIndex of the server's target results.
    public int Index;

    public bool IsMain { get { return Index == 0; } }

    public bool IsAllyTarget { get { return Target == "Single_Ally" || Target == "SKill_All_Ally"; } }

    public TargetTypes eTarget { get { return Target.ParseEnum<TargetTypes>(); } }
}
