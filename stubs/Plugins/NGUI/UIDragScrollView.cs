// Stand-in for NGUI's UIDragScrollView (this game's version): passes the touch on its object to the scroll view above
// it (the press, the drag's start, and each drag's delta, which moves it) and keeps the one last pressed in _current.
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
		UIScrollView scrollView = GetComponentInParent<UIScrollView>();
		if (scrollView != null)
			scrollView.Press(pressed);
	}

	// NGUI's drag start: the touch has just left where it went down; the scroll view's drag starts there.
	void OnDragStart()
	{
		OnDrag(Vector2.zero);
	}

	// NGUI's drag message.
	void OnDrag(Vector2 delta)
	{
		UIScrollView scrollView = GetComponentInParent<UIScrollView>();
		if (enabled && scrollView != null)
			scrollView.Drag(delta);
	}
}
