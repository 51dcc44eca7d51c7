// Stand-in for NGUI's UIDragScrollView (this game's version): passes drags on its object to the scroll view and keeps the one last pressed in _current; nothing drags here, so it only holds that and whether it is enabled.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	// The one the current touch went down on (not in stock NGUI).
	public static UIDragScrollView _current;

	// NGUI's press message.
	void OnPress(bool pressed)
	{
		if (pressed && enabled)
			_current = this;
	}
}
