// Stand-in for NGUI's UIDragDropItem: an object a touch picks up and drops. A drag that starts on it while it is
// enabled (NGUI's OnDragStart), or StartDragging, takes it up (under UIDragDropRoot.root when there is one); the
// touch's release (OnDragEnd) lets it go over the object under the touch (UICamera.hoveredObject), which
// OnDragDropRelease gets. With no drop container it goes back to where it was, as NGUI does.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	Transform m_Parent;
	Vector3 m_Position;
	bool m_Dragging;

	protected virtual void Awake()
	{
	}

	public virtual void StartDragging()
	{
		if (m_Dragging)
			return;
		m_Dragging = true;
		m_Parent = transform.parent;
		m_Position = transform.localPosition;
		if (UIDragDropRoot.root != null)
			transform.parent = UIDragDropRoot.root;
	}

	// NGUI: the touch on this object started to drag.
	void OnDragStart()
	{
		if (enabled)
			StartDragging();
	}

	// NGUI: the touch that dragged this object was released.
	void OnDragEnd()
	{
		if (!m_Dragging)
			return;
		m_Dragging = false;
		OnDragDropRelease(UICamera.hoveredObject);
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		transform.parent = m_Parent;
		transform.localPosition = m_Position;
	}
}
