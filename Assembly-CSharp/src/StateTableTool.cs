/*
 * Draws an IMGUI table for values of type T, where each registered column has a title, a width in
 * pixels and a function that pulls the cell value out of a T. Callers register columns with
 * AddData, draw the header row with DrawTitle, then call DrawValue once per row inside OnGUI. Both
 * draw methods walk the same dictionary, so headers line up with cells as long as the columns
 * don't change between calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StateTableTool<T>
{
	public class TableData
	{
		public string m_Title;
		public int m_Width;
		public Func<T, object> DrawFunc;
		public TableData(string title, int width, Func<T, object> func)
		{
			m_Title = title;
			m_Width = width;
			DrawFunc = func;
		}
	}

	//보여지는이름, 길이
	public Dictionary<string, TableData> m_TableDatas = new Dictionary<string, TableData>();

	//데이타가 준비되었는지
	public bool IsInitialized
	{
		get { return m_TableDatas.Count != 0; }
	}

	public void DrawGroupTitle(string name, Color clr)
	{
		GUI.contentColor = clr;
		GUILayout.Label(name);
		GUI.contentColor = Color.white;
	}

	public void AddData(string title, int width, Func<T, object> func)
	{
		// Dictionary.Add throws on a duplicate title, so each column title can be registered only
		// once until Clear.
		m_TableDatas.Add(title, new TableData(title, width, func));
	}

	public void DrawTitle()
	{
		GUILayout.BeginHorizontal();
		foreach (var datum in m_TableDatas.Values)
		{
			GUILayout.Label(datum.m_Title, GUILayout.Width(datum.m_Width));
		}
		GUILayout.EndHorizontal();
	}

	public void DrawValue(T value)
	{
		GUILayout.BeginHorizontal();
		foreach (var datum in m_TableDatas.Values)
		{
			var v = datum.DrawFunc(value);
			// Booleans show as "O" for true and "X" for false; any other value uses its ToString.
			if (v is bool)
			{
				GUILayout.TextField((bool)v ? "O" : "X", GUILayout.Width(datum.m_Width));
			}
			else
			{
				GUILayout.TextField(v.ToString(), GUILayout.Width(datum.m_Width));
			}
		}
		GUILayout.EndHorizontal();
	}

	public TableData GetData(string title)
	{
		if (m_TableDatas.ContainsKey(title) == false)
			return null;
		return m_TableDatas[title];
	}

	public int GetWidth(string title)
	{
		// For a title that was never added, GetData returns null and this member access throws.
		return GetData(title).m_Width;
	}

	public void Clear()
	{
		m_TableDatas.Clear();
	}

}
