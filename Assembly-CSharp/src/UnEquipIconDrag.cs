using UnityEngine;

/// <summary>
/// On a worn slot of the hero's equipment; enabled while the slot holds an item. Dragged onto the
/// bag list (EquipIconDrag) it takes the item off; a bag row dropped on it is put on.
/// </summary>
public class UnEquipIconDrag : MonoBehaviour
{
	public EquipInvenItem Item
	{
		get { return GetComponent<EquipIcon>().Item; }
	}

	// NGUI: sent to the object under the touch, with the dragged object, when a drag is released.
	void OnDrop(GameObject dragged)
	{
		EquipIconDrag row = dragged.GetComponent<EquipIconDrag>();
		if (row == null || row.IsDragging == false || PopMyDetailInfo.m_Instance == null)
			return;

		PopMyDetailInfo.m_Instance.m_EquipInfo.EquipItem(row.Item);
	}
}
