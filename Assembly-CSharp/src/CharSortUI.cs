using System;
using UnityEngine;

/// <summary>
/// The sort picker over a character list: its button steps to the next way of sorting and tells
/// the list.
/// </summary>
public class CharSortUI : MonoBehaviour
{
	public enum SortTypes
	{
		Grade,
		Level,
		Attack,
		HP,
		Defence,
		Attribute,
	}

	public UILabel m_lblSort;

	public SortTypes SortType = SortTypes.Grade;
	public Action<SortTypes> On_ChangeSort;

	// The sort button: the next type after the last goes back to the first.
	public void OnClickSort()
	{
		SortType = (SortTypes)(((int)SortType + 1) % Enum.GetValues(typeof(SortTypes)).Length);
		m_lblSort.text = SortType.ToString();
		if (On_ChangeSort != null)
			On_ChangeSort(SortType);
	}
}
