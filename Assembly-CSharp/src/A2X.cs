using UnityEngine;

/// <summary>
/// The game's logger. It prints through Debug only while logging is on.
/// </summary>
public static class A2X
{
	static bool ms_IsLog = false;

	public static void SetLog(bool isLog)
	{
		ms_IsLog = isLog;
	}

	public static bool isLog()
	{
		return ms_IsLog;
	}

	public static void Log(object message)
	{
		if (ms_IsLog)
			Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		if (ms_IsLog)
			Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		if (ms_IsLog)
			Debug.LogError(message);
	}
}
