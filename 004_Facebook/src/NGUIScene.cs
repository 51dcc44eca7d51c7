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
}
