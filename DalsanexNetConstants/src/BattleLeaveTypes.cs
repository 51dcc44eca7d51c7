namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Why a player leaves a battle.
    /// </summary>
    public enum BattleLeaveTypes {
        Leave,
        DungeonExit,
        Die
    }
}
