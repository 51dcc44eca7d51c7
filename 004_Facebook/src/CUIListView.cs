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
	/// Re-binds the rows; with resetPosition the list also goes back to its first row.
	/// </summary>
	public void Refresh(bool resetPosition)
	{
		if (resetPosition)
			Reset();
		else
			Refresh();
	}
}
