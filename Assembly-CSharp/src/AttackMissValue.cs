// The word that pops up over an actor an attack did not hurt: "Avoid" or "Defence".
public class AttackMissValue : BattleValueParent
{
	public static AttackMissValue Value(CActor actor, string type)
	{
		return Create<AttackMissValue>("Prefabs/In_Asset/UI/Dungeon/AttackMissValue", actor, type);
	}
}
