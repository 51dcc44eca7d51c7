using UnityEngine;

/// <summary>
/// A popup over a dimmed background.
/// </summary>
public class A2X_PopupBase : A2X_UI_Base
{
	[SerializeField]
	protected GameObject m_goDimmed;

	/// <summary>
	/// Makes the popup from the prefab at Resources path under the UI root, named after the prefab.
	/// </summary>
	public static T AddUIFromResource<T>(string path) where T : A2X_PopupBase
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		GameObject go = NGUITools.AddChild(NGUIScene.guiRoot, prefab);
		go.name = prefab.name;
		T ui = go.GetComponent<T>();
		if (ui == null)
			ui = go.AddComponent<T>();
		return ui;
	}

	public virtual void OnClickDimmed(GameObject go)
	{
		OnClosePopup();
	}
}
