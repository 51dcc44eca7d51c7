using UnityEngine;

// The cut-in played when an actor casts a skill: its portrait on its attribute's background with the
// skill's name. It goes by itself after m_Duration of game time; the caster waits for that.
public class SkillActiveAnimation : MonoBehaviour
{
	public GameObject m_BGParent;
	public GameObject m_TextureParent;
	public UILabel m_SkillName;
	public float m_Duration = 1.5f;

	public static SkillActiveAnimation ActiveSkill(string skillName, string attr, CActor actor)
	{
		GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Dungeon/SkillActiveAnimation", NGUIScene.guiRoot.transform);
		SkillActiveAnimation ani = go.GetComponent<SkillActiveAnimation>();
		ani.Play(skillName, attr, actor);
		return ani;
	}

	void Play(string skillName, string attr, CActor actor)
	{
		m_SkillName.text = skillName;

		// The background prefab's name ends with the attribute, as the team skill's does.
		NGUIScene.AddChild("Prefabs/Effect/SkillActive_" + attr, m_BGParent.transform);

		// The portrait is the job's texture, with the gender postfix for heroes; an actor of no
		// known job has none.
		string portrait = UI_Utill.GetJobBaseTxtrName(actor);
		if (!string.IsNullOrEmpty(portrait))
		{
			if (actor is CHero)
			{
				portrait += actor.GetGenderPostFix();
			}
			NGUIScene.AddChild(portrait, m_TextureParent.transform);
		}

		Destroy(gameObject, m_Duration);
	}
}
