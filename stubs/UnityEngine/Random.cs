// Stand-in for UnityEngine.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random ms_Random = new System.Random();

		// Integer overload: max is exclusive, as in Unity.
		public static int Range(int min, int max)
		{
			return max <= min ? min : ms_Random.Next(min, max);
		}

		// Float overload: a value from min to max.
		public static float Range(float min, float max)
		{
			return min + (float)ms_Random.NextDouble() * (max - min);
		}

		// Unity's older names for Range, with the same ends.
		public static int RandomRange(int min, int max)
		{
			return Range(min, max);
		}

		public static float RandomRange(float min, float max)
		{
			return Range(min, max);
		}
	}
}
