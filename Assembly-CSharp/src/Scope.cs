/*
 * Skill target areas on the battle grid. A scope pattern is a list of AXIS2 offsets.
 * GetTargetRange places them around a target cell and keeps the cells that fit on the BattleCell
 * grid. The icon helpers pick a scope icon and flip based on whether the main effect targets
 * allies.
 */
using UnityEngine;
using System.Collections.Generic;

public class AXIS2
{
	// - 가로  + (오른쪽) / - (왼쪽)
	public int X;
	//- 세로  + (아래)   / - (위)
	public int Y;

	public AXIS2()
	{
		this.X = 0;
		this.Y = 0;
	}

	public AXIS2(int x, int y)
	{
		this.X = x;
		this.Y = y;
	}

	public override string ToString()
	{
		return string.Format("X : {0} , Y : {1}", X, Y);
	}

	/// <summary>
	/// Both operators return a new AXIS2 and leave their operands unchanged.
	/// </summary>
	public static AXIS2 operator + (AXIS2 a, AXIS2 b)
	{
		return new AXIS2(a.X + b.X, a.Y + b.Y);
	}

	public static AXIS2 operator - (AXIS2 a, AXIS2 b)
	{
		return new AXIS2(a.X - b.X, a.Y - b.Y);
	}
}

public class ScopePatternInfo : GameInfo
{
    public string Icon; // 기본 아이콘
    public List<AXIS2> Scopes = new List<AXIS2>();

    public bool IsSingleTarget { get { return this.Scopes.Count == 1; } }
}

public class ScopePatternData : GameData_EX<ScopePatternData, ScopePatternInfo>
{
    public static List<int> GetTargetRange(int targetIndex, string scopeId)
    {
        ScopePatternInfo spInfo = ScopePatternData.GetData(scopeId);

        List<int> result = new List<int>();

        AXIS2 targetCoord = BattleCell.Calc2DCoordinate(targetIndex);

        foreach (AXIS2 scope in spInfo.Scopes)
        {
            AXIS2 scopeCoord = targetCoord + scope;

            // Offsets that land outside 0..X-1 or 0..Y-1 are dropped; for example, a target at X 0
            // with offset X -1 gives X -1 and is skipped. The kept indices follow the order of
            // Scopes.
            if (scopeCoord.X < 0 || BattleCell.X <= scopeCoord.X || scopeCoord.Y < 0 || BattleCell.Y <= scopeCoord.Y)
                continue;

            int scopeIndex = BattleCell.Convert2DCoordToIndex(scopeCoord);

            result.Add(scopeIndex);
        }

        return result;
    }

    // - icon name
    public static string GetScopeIcon(SkillLevelEffect skillInfo)
    {
        ScopePatternInfo spInfo = ScopePatternData.GetData(skillInfo.MainScope);
        // The base icon gets a suffix by target side; for example, base "A" becomes "A_ally" or
        // "A_enemy".
        string icon = spInfo.Icon;

        // - 아군 스킬여부에 따라
        if(skillInfo.GetMainEffect().IsAllyTarget)
        {
            icon += "_ally";
        }
        else
        {
            icon += "_enemy";
        }

        return icon;
    }

    // - icon filip state
    public static UIBasicSprite.Flip GetScopIconFilpState(SkillLevelEffect skillInfo)
    {
        // - 아군 스킬여부에 따라
        if (skillInfo.GetMainEffect().IsAllyTarget)
        {
            // Ally-target scopes are drawn flipped both ways; all others are unflipped.
            return UIBasicSprite.Flip.Both;
        }

        return UIBasicSprite.Flip.Nothing;
    }
}
