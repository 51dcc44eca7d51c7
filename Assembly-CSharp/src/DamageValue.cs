// The damage number that pops up over an actor.
public class DamageValue : BattleValueParent
{
	public static DamageValue Damage(CActor actor, int damage)
	{
		return Create<DamageValue>("Prefabs/In_Asset/UI/Dungeon/DamageValue", actor, damage.ToString());
	}
}
