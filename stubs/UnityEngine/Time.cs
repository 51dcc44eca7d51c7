// Stand-in for UnityEngine.Time: game time advances a fixed step per frame, so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30f;

		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; internal set; }
		// Unity's default physics step; physics doesn't run here, so it is only a value.
		public static float fixedDeltaTime = 0.02f;

		// The time the latest fixed step began: the last whole step of fixedDeltaTime at or before time.
		public static float fixedTime
		{
			get { return fixedDeltaTime > 0f ? Mathf.Floor(time / fixedDeltaTime) * fixedDeltaTime : time; }
		}
	}
}
