// The damage number that pops up over an actor hit by a critical.
public class CriticalValue : BattleValueParent
{
	public static CriticalValue Damage(CActor actor, int damage)
	{
		return Create<CriticalValue>("Prefabs/In_Asset/UI/Dungeon/CriticalValue", actor, damage.ToString());
	}
}
