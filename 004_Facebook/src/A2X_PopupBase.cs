using UnityEngine;

/// <summary>
/// A popup over a dimmed background.
/// </summary>
public class A2X_PopupBase : A2X_UI_Base
{
	[SerializeField]
	protected GameObject m_goDimmed;

	/// <summary>
	/// Makes the popup from the prefab at Resources path under the UI root.
	/// </summary>
	public static T AddUIFromResource<T>(string path) where T : A2X_PopupBase
	{
		GameObject go = NGUITools.AddChild(NGUIScene.guiRoot, Resources.Load<GameObject>(path));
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
