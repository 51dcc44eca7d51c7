using UnityEngine;

/// <summary>
/// Base of the game's screens and popups.
/// </summary>
public class A2X_UI_Base : MonoBehaviour
{
	/// <summary>
	/// Makes the UI from the prefab at path under the UI root.
	/// </summary>
	public static T AddUI<T>(string path) where T : A2X_UI_Base
	{
		GameObject go = NGUITools.AddChild(NGUIScene.guiRoot, ResourceDB.GetResource(path));
		T ui = go.GetComponent<T>();
		if (ui == null)
			ui = go.AddComponent<T>();
		return ui;
	}

	/// <summary>
	/// What the back key and the close button do: close this UI.
	/// </summary>
	public virtual void OnClosePopup()
	{
		PopupAnimation.ClosePopup(gameObject);
	}

	protected virtual void OnDestroy()
	{
	}
}
