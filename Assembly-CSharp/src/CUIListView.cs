using System;
using UnityEngine;

/// <summary>
/// The list view whose rows are given by delegates instead of overrides.
/// </summary>
public class CUIListView : CUIListViewMultiSizeMono
{
	public Func<int> OnGetItemCount;
	public Action<int, GameObject> OnUpdateItem;

	public override int GetItemCount()
	{
		return OnGetItemCount == null ? 0 : OnGetItemCount();
	}

	protected override void UpdateList(int idx, GameObject listObj)
	{
		if (OnUpdateItem != null)
			OnUpdateItem(idx, listObj);
	}

	/// <summary>
	/// Scrolls to the row at index; immediate puts it there at once instead of springing over.
	/// </summary>
	public void SetFocus(int index, bool immediate)
	{
		if (m_Panel == null || index >= GetItemCount())
			return;

		SetFocus(index);
		if (!immediate)
			return;

		// What the spring would reach: the panel at its target, the clip offset moved the other way.
		SpringPanel sp = m_Panel.GetComponent<SpringPanel>();
		Transform trans = m_Panel.cachedTransform;
		Vector3 offset = sp.target - trans.localPosition;
		trans.localPosition = sp.target;
		Vector2 cr = m_Panel.clipOffset;
		cr.x -= offset.x;
		cr.y -= offset.y;
		m_Panel.clipOffset = cr;
		sp.enabled = false;
	}
}
