// The healed amount that pops up over an actor.
public class HealValue : BattleValueParent
{
	public static HealValue Heal(CActor actor, int heal)
	{
		return Create<HealValue>("Prefabs/In_Asset/UI/Dungeon/HealValue", actor, "+" + heal);
	}
}
