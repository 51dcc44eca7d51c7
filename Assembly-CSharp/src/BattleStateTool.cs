using UnityEngine;

/// <summary>
/// Gives battle state logging its own static log list by closing LogTool over this type.
/// </summary>
public class BattleStateTool : LogTool<BattleStateTool>
{
}
