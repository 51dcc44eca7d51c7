using UnityEngine;

/// <summary>
/// Closes LogTool over BattleStateTool, so it reads and writes the same static log list as
/// BattleStateTool.
/// </summary>
public class FieldStateTool : LogTool<BattleStateTool>
{
}
