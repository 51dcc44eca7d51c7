/*
 * Keeps an in-memory, capped list of timestamped log lines in static fields, so each closed type
 * LogTool<T> has its own list, counter and scroll position. Every entry point returns null without
 * recording anything when A2X.isLog() is false. The formatting overloads all funnel into
 * Log(string), which numbers, stamps, appends and trims. That call also pins the scroll to the
 * bottom and raises IsDrawLogData for whatever draws the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class LogTool<T>
{
	public class LogData
	{
		public int m_Index = 0;
		public Color m_Color = Color.black;
		public string m_Log = null;
		public string m_Time = null;
	}

	public const int LogCount = 1000;

	/// <summary>
	/// Keeps increasing after old entries are trimmed, so m_Index is a running serial number and
	/// not a position in ms_Logs.
	/// </summary>
	static int count = 0;

	public static List<LogData> ms_Logs = new List<LogData>();
	private static Vector2 ms_Scroll;
	public static bool IsDrawLogData = false;

	public static LogData Log(string log, params object[] args)
	{
		if (!A2X.isLog())
			return null;
		return Log(String.Format(log, args));
	}

	public static LogData Log(string log)
	{			
		if (!A2X.isLog())
			return null;
		++count;
		var data = new LogData();
		data.m_Index = count;
	    data.m_Log = log;
		data.m_Time = System.DateTime.Now.ToString("[HH:mm:ss] ");
		ms_Logs.Add(data);
		// Drops the oldest entry so at most 1000 remain; for example, the 1001st add removes the
		// entry at index 0.
		if (ms_Logs.Count > LogCount)
			ms_Logs.RemoveAt(0);

		ms_Scroll.y = float.MaxValue;
        IsDrawLogData = true;
		return data;

	}
	public static LogData Log(Color clr, string log, params object[] args)
	{
		if (!A2X.isLog())
			return null;
		var data = Log(String.Format(log, args));
		data.m_Color = clr;
		return data;
	}

	public static LogData DrawSeprate(Color clr, string title = "")
	{	
		if (!A2X.isLog())
			return null;		
		return Log("------------------------------{0}------------------------------", title);
	}

	public void Clear()
	{
		ms_Logs.Clear();
	}
}
