// Stand-in for NGUI's UIScrollView: moves its panel (position and clip offset together) within the bounds of its widgets. No dragging.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	// The bar that shows and sets the horizontal scroll; NGUI keeps the two in step while dragging.
	public UIProgressBar horizontalScrollBar;
	// Called when a drag starts, when it is let go, and when the view comes to rest after one; nothing drags here, so they are held.
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onStoppedMoving;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	UIPanel m_Panel;
	Bounds m_Bounds;
	bool m_CalculatedBounds;

	// NGUI requires a panel beside a scroll view.
	public UIPanel panel
	{
		get
		{
			if (m_Panel == null)
			{
				m_Panel = GetComponent<UIPanel>();
				if (m_Panel == null)
					m_Panel = gameObject.AddComponent<UIPanel>();
			}
			return m_Panel;
		}
	}

	bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	void Awake()
	{
		if (panel.clipping == UIDrawCall.Clipping.None)
			panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
	}

	// The widgets' box in the panel's space, kept until InvalidateBounds or ResetPosition.
	public Bounds bounds
	{
		get
		{
			if (!m_CalculatedBounds)
			{
				m_CalculatedBounds = true;
				m_Bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, false);
			}
			return m_Bounds;
		}
	}

	bool m_DragStarted;

	// NGUI: the touch on one of its widgets went up; a drag in progress has finished.
	public void Press(bool pressed)
	{
		if (!pressed && m_DragStarted)
		{
			m_DragStarted = false;
			if (onDragFinished != null)
				onDragFinished();
		}
	}

	// NGUI: the touch on one of its widgets moved; the first move starts the drag. The view itself stays.
	public void Drag()
	{
		if (!m_DragStarted && enabled)
		{
			m_DragStarted = true;
			if (onDragStarted != null)
				onDragStarted();
		}
	}

	public void InvalidateBounds()
	{
		m_CalculatedBounds = false;
	}

	// Back to the content pivot's corner (top-left by default); does nothing while inactive or disabled.
	public void ResetPosition()
	{
		if (isActiveAndEnabled)
		{
			m_CalculatedBounds = false;
			Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
			SetDragAmount(pv.x, 1f - pv.y, false);
			SetDragAmount(pv.x, 1f - pv.y, true);
		}
	}

	// Scrolls to 0-1 amounts of the scrollable range: (0, 0) top-left, (1, 1) bottom-right. Without
	// updateScrollbars the panel's position moves as well as its clip offset; with it, only the clip offset.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		DisableSpring();

		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y)
			return;

		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;

		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x;
			right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y;
			top += panel.clipSoftness.y;
		}

		float ox = Mathf.Lerp(left, right, x);
		float oy = Mathf.Lerp(top, bottom, y);

		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (canMoveHorizontally)
				pos.x += clip.x - ox;
			if (canMoveVertically)
				pos.y += clip.y - oy;
			transform.localPosition = pos;
		}

		if (canMoveHorizontally)
			clip.x = ox;
		if (canMoveVertically)
			clip.y = oy;

		Vector4 cr = panel.baseClipRegion;
		panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);

		// NGUI then refreshes the scroll view's own scroll bars, which this stand-in does not have;
		// it also recalculates the bounds next time.
		if (updateScrollbars)
			m_CalculatedBounds = false;
	}

	// Stops a SpringPanel on this object; GetComponents so a placeholder gets none added.
	void DisableSpring()
	{
		foreach (SpringPanel sp in GetComponents<SpringPanel>())
			sp.enabled = false;
	}
}
