// Stand-in for NGUI's UIGrid: Reposition lays the active children out in order, in cells of a fixed size.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	// The layout the missing prefab would set; these are NGUI's defaults.
	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// The children in order, inactive ones too (NGUI's hideInactive is off by default).
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
			list.Add(t.GetChild(i));
		return list;
	}

	// The child at index in that list, or null past its end.
	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	// Each child, in order, goes to the next cell: along x (Horizontal) or down y (Vertical), starting a
	// new line after maxPerLine cells when that is set. Inactive children keep their cell, as by NGUI's default.
	public void Reposition()
	{
		int x = 0, y = 0;
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			float depth = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
