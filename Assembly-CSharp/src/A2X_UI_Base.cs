using UnityEngine;

/// <summary>
/// Base of the game's screens and popups. While enabled, the back key closes it.
/// </summary>
public class A2X_UI_Base : MonoBehaviour
{
	// Screens that stay up for a whole scene (the lobby HUD) turn this off in Awake.
	protected bool UseBackKey = true;

	bool m_isBackKeySubscribed = false;

	/// <summary>
	/// Makes the UI from the prefab at path under the UI root, named after the prefab. With isSingle
	/// an open UI of that type is returned instead of a second one.
	/// </summary>
	public static T AddUI<T>(string path, bool isSingle = false) where T : A2X_UI_Base
	{
		if (isSingle)
		{
			T opened = FindObjectOfType<T>();
			if (opened != null)
				return opened;
		}

		GameObject prefab = ResourceDB.GetResource(path);
		GameObject go = NGUITools.AddChild(NGUIScene.guiRoot, prefab);
		go.name = prefab.name;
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

	protected virtual void OnEnable()
	{
		if (UseBackKey)
		{
			BackKeyManager.Subscribe(BackKeyManager.BackKeyAction.ClosePopup, OnClosePopup);
			m_isBackKeySubscribed = true;
		}
	}

	protected virtual void OnDisable()
	{
		if (m_isBackKeySubscribed)
		{
			BackKeyManager.Unsubscribe(BackKeyManager.BackKeyAction.ClosePopup, OnClosePopup);
			m_isBackKeySubscribed = false;
		}
	}

	protected virtual void OnDestroy()
	{
	}
}
