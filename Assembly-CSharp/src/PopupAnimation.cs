using UnityEngine;

/// <summary>
/// Open and close of popups.
/// </summary>
public class PopupAnimation : MonoBehaviour
{
	public static void ClosePopup(GameObject popup)
	{
		Destroy(popup);
	}
}
