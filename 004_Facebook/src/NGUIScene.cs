using UnityEngine;

/// <summary>
/// The NGUI root of the current scene, which every screen and popup is put under.
/// </summary>
public static class NGUIScene
{
	static GameObject ms_GuiRoot;

	public static GameObject guiRoot
	{
		get
		{
			if (ms_GuiRoot == null)
			{
				ms_GuiRoot = new GameObject("UI Root");
				ms_GuiRoot.AddComponent<UIRoot>();
				ms_GuiRoot.AddComponent<UIPanel>();
			}
			return ms_GuiRoot;
		}
	}

	/// <summary>
	/// A copy of the game asset at path under parent.
	/// </summary>
	public static GameObject AddChild(string path, Transform parent)
	{
		return NGUITools.AddChild(parent.gameObject, ResourceDB.GetResource(path));
	}

	/// <summary>
	/// A copy of the prefab at Resources path under the UI root, or null when there is none.
	/// </summary>
	public static GameObject AddChildFromRsc(string path)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		return prefab == null ? null : NGUITools.AddChild(guiRoot, prefab);
	}
}
