// The kind of battle BattleManager.PrepareBattle sets up.
public enum BattleType
{
	Helper,
	Pvp,
	Dungeon,
}
