using UnityEngine;

// The monsters' side; it stands on the Enemy cells.
public class MonsterGroup : BattleGroup
{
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
