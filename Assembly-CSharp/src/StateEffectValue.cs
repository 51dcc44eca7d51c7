using Dalsanex.Net.Constants;
using UnityEngine;

// The name of a state effect that pops up over the actor it was cast on, with the immunity mark
// when the actor resisted it.
public class StateEffectValue : BattleValueParent
{
	public GameObject m_Immune;

	// isPostCleanEffect: the server reported that nobody resisted. postFlags: how the actor resisted.
	// An effect without a view name shows nothing unless it was resisted.
	public static StateEffectValue Value(CActor actor, string effectId, bool isPostCleanEffect, EffectPostFlags postFlags)
	{
		bool isImmune = !isPostCleanEffect && postFlags != EffectPostFlags.NONE;
		SkillEffectInfo info = GameData_EX<SkillEffectData, SkillEffectInfo>.GetData(effectId);
		string name = info != null ? info.ViewName : null;
		if (string.IsNullOrEmpty(name) && !isImmune)
		{
			return null;
		}

		StateEffectValue value = Create<StateEffectValue>("Prefabs/In_Asset/UI/Dungeon/StateEffectValue", actor, name ?? string.Empty);
		value.m_Immune.SetActive(isImmune);
		return value;
	}
}
