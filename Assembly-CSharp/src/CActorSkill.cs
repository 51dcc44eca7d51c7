using System.Collections.Generic;

/// <summary>
/// An actor's skills: active and passive ones by slot (0..4), and its basic attack.
/// </summary>
public class CActorSkill
{
	public Dictionary<int, CSkill> ActiveSkills = new Dictionary<int, CSkill>();
	public Dictionary<int, CSkill> PassiveSkills = new Dictionary<int, CSkill>();
	public CSkill BaseAttack;

	/// <summary>
	/// The basic attack is skillId at level 1, shown with the visual ani of this actor.
	/// </summary>
	public void SetBaseAttack(string skillId, string ani)
	{
		BaseAttack = new CSkill(skillId, 1, ani);
	}

	/// <summary>
	/// The active skill with that id, or null when no slot holds it.
	/// </summary>
	public CSkill GetActiveSkill(string skillId)
	{
		foreach (KeyValuePair<int, CSkill> pair in ActiveSkills)
		{
			if (pair.Value.ID == skillId)
			{
				return pair.Value;
			}
		}

		return null;
	}
}
