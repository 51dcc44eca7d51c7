// Stand-in for UnityEngine.Debug: prints to standard output with the level, and hands each message to Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// A writable field, false unless set; Unity's isDebugBuild is a read-only property, true
		/// in the Editor.
		/// </summary>
		public static bool isDebugBuild = false;

		public static void Log(object message)
		{
			Console.WriteLine("Log: " + message);
			Application.CallLogCallbacks(Text(message), "", LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
			Application.CallLogCallbacks(Text(message), "", LogType.Warning);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
			Application.CallLogCallbacks(Text(message), "", LogType.Error);
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine("Exception: " + exception);
			Application.CallLogCallbacks(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
