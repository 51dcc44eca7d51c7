using System;
using UnityEngine;

/// <summary>
/// On a bag row of the hero's equipment list. The list starts the drag (StartDragging) once a
/// scroll turns sideways, or the row drags itself where the list does not scroll; NGUI's OnDragEnd
/// on release ends it and runs the callback. A worn slot (UnEquipIconDrag) dropped on this row
/// takes that item off.
/// </summary>
public class EquipIconDrag : MonoBehaviour
{
	Action m_onEnd;

	public bool IsDragging { get; private set; }

	public EquipInvenItem Item
	{
		get { return GetComponent<EquipInvenIcon>().Item; }
	}

	public void StartDragging(Action onEnd)
	{
		m_onEnd = onEnd;
		IsDragging = true;
	}

	// NGUI: a drag that starts on this row while it is on (the list too short to scroll) drags it.
	void OnDragStart()
	{
		if (enabled)
			StartDragging(null);
	}

	// NGUI: sent to the dragged object when the touch is released.
	void OnDragEnd()
	{
		if (IsDragging == false)
			return;

		IsDragging = false;
		Action onEnd = m_onEnd;
		m_onEnd = null;
		if (onEnd != null)
			onEnd();
	}

	// NGUI: sent to the object under the touch, with the dragged object, when a drag is released.
	void OnDrop(GameObject dragged)
	{
		UnEquipIconDrag worn = dragged.GetComponent<UnEquipIconDrag>();
		if (worn == null || worn.enabled == false || worn.Item == null || PopMyDetailInfo.m_Instance == null)
			return;

		PopMyDetailInfo.m_Instance.m_EquipInfo.UnEquipItem(worn.Item);
	}
}
