// Stand-in for NGUI's UIScrollView: moves its panel (position and clip offset together) within the bounds of its widgets, as a drag or SetDragAmount moves it.
using System.Linq;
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
	// The bar that shows the horizontal scroll: 0 with the view at its content's left, 1 at its right.
	public UIProgressBar horizontalScrollBar;
	// Called when a drag starts, when it is let go, and when the view comes to rest after one.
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

	// NGUI sets the view where its bar's saved value puts it; here the bar starts where the view is (the bounds are
	// measured afresh when next used, the content being built later).
	void Start()
	{
		UpdateScrollbars();
		m_CalculatedBounds = false;
	}

	// The widgets' box in the panel's space, kept until InvalidateBounds, ResetPosition or a press.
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
	bool m_Stopping;

	// NGUI: the touch on one of its widgets went down or up; letting go finishes a drag in progress, and once the
	// view rests (no SpringPanel moving it) it has stopped moving.
	public void Press(bool pressed)
	{
		m_CalculatedBounds = false;
		if (!pressed && m_DragStarted)
		{
			m_DragStarted = false;
			m_Stopping = true;
			if (onDragFinished != null)
				onDragFinished();
		}
	}

	void LateUpdate()
	{
		if (m_Stopping && !GetComponents<SpringPanel>().Any(sp => sp.enabled))
		{
			m_Stopping = false;
			if (onStoppedMoving != null)
				onStoppedMoving();
		}
	}

	// NGUI: the touch on one of its widgets moved by delta; the first move starts the drag. The content follows the
	// touch along the view's movement, as far as its widgets' bounds go (as SetDragAmount bounds the view).
	public void Drag(Vector2 delta)
	{
		if (!enabled)
			return;
		if (!m_DragStarted)
		{
			m_DragStarted = true;
			if (onDragStarted != null)
				onDragStarted();
		}
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		Vector3 move = Vector3.zero;
		if (canMoveHorizontally && b.size.x > clip.z)
			move.x = clip.x - Mathf.Clamp(clip.x - delta.x, b.min.x + clip.z * 0.5f, b.max.x - clip.z * 0.5f);
		if (canMoveVertically && b.size.y > clip.w)
			move.y = clip.y - Mathf.Clamp(clip.y - delta.y, b.min.y + clip.w * 0.5f, b.max.y - clip.w * 0.5f);
		transform.localPosition += move;
		Vector2 co = panel.clipOffset;
		panel.clipOffset = new Vector2(co.x - move.x, co.y - move.y);
		UpdateScrollbars();
	}

	// NGUI: the horizontal bar shows where the view is along its content.
	void UpdateScrollbars()
	{
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		if (horizontalScrollBar != null && b.size.x > clip.z)
			horizontalScrollBar.value = (clip.x - clip.z * 0.5f - b.min.x) / (b.size.x - clip.z);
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

		// NGUI then refreshes its scroll bars from the bounds recalculated.
		if (updateScrollbars)
		{
			m_CalculatedBounds = false;
			UpdateScrollbars();
		}
	}

	// Stops a SpringPanel on this object; GetComponents so a placeholder gets none added.
	void DisableSpring()
	{
		foreach (SpringPanel sp in GetComponents<SpringPanel>())
			sp.enabled = false;
	}
}
