using UnityEngine;

/// <summary>
/// One row of a list view: the data index it shows and its object.
/// </summary>
public class CListViewItem
{
	public int m_Index;
	public GameObject m_GameObject;
}
