using UnityEngine;

/// <summary>
/// Base of the game's screens and popups.
/// </summary>
public class A2X_UI_Base : MonoBehaviour
{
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
