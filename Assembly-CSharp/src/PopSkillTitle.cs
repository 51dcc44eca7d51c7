using UnityEngine;

// The skill's name shown at the top of the screen while its skill scene plays; one at a time.
public class PopSkillTitle : MonoBehaviour
{
	static PopSkillTitle ms_Instance;

	public UILabel m_Title;

	// A null parent puts it under the UI root.
	public static void Pop(string title, GameObject parent)
	{
		Close();

		if (parent == null)
		{
			parent = NGUIScene.guiRoot;
		}

		GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Dungeon/PopSkillTitle", parent.transform);
		ms_Instance = go.GetComponent<PopSkillTitle>();
		ms_Instance.m_Title.text = title;
	}

	public static void Close()
	{
		if (ms_Instance != null)
		{
			Destroy(ms_Instance.gameObject);
		}
		ms_Instance = null;
	}
}
