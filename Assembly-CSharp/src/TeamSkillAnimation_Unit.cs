/*
 * Builds one unit portrait for a team skill animation. Create instantiates the prefab under a
 * parent, and SetActor adds a background chosen by the actor's attribute. SetActor then loads a
 * portrait prefab by name, parents it under m_TextureParent and tints it black. SetSelect later
 * fades that texture from black to white over 0.3 seconds.
 */
using UnityEngine;

public class TeamSkillAnimation_Unit : MonoBehaviour
{
    public GameObject m_BGParent;
    public GameObject m_TextureParent;

    UITexture m_Texture;

    public static TeamSkillAnimation_Unit Create(GameObject parent , CActor target)
    {
        string path = "Prefabs/Effect/TeamSkillAnimation_Unit";
        GameObject obj = NGUIScene.AddChild(path, parent.transform);

        TeamSkillAnimation_Unit item = obj.GetComponent<TeamSkillAnimation_Unit>();
        item.SetActor(target);
        return item;
    }

    public void SetActor(CActor target)
    {
        // The attribute picks the background prefab: "Prefabs/Effect/TeamSkillActive_" followed by
        // the actor's ATTR value.
        string path = "Prefabs/Effect/TeamSkillActive_" + target.Status.ATTR;
        NGUIScene.AddChild(path, m_BGParent.transform);

		// The portrait name is the job base name, plus the gender postfix for heroes only, plus
		// "_team".
		var l_Name = UI_Utill.GetJobBaseTxtrName(target);
		if (target is CHero)
			l_Name += target.GetGenderPostFix();

		l_Name += "_team";

		GameObject l_Prefab = ResourceDB.GetInstance(l_Name);
		// If no portrait prefab is found, m_Texture stays null, and SetSelect does nothing.
		if (l_Prefab == null)
			return;

        l_Prefab.transform.parent = m_TextureParent.transform;
        l_Prefab.transform.localPosition = Vector3.zero;
        l_Prefab.transform.localScale = Vector3.one;
        m_Texture = l_Prefab.GetComponentInChildren<UITexture>();
        // Starts black so that SetSelect's tween can fade it to full colour.
        m_Texture.color = Color.black;
    }

    public void SetSelect()
    {
        if (m_Texture == null)
            return;

        var l_Tween = m_Texture.gameObject.AddComponent<TweenColor>();
        l_Tween.from = Color.black;
        l_Tween.to = Color.white;
        l_Tween.duration = 0.3f;
        l_Tween.method = UITweener.Method.EaseOut;
        l_Tween.PlayForward(false);
    }
}
