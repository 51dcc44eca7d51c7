/// <summary>
/// Random helpers.
/// </summary>
public static class Utils
{
	/// <summary>
	/// Both ends are included.
	/// </summary>
	public static int RandomRange(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}

	/// <summary>
	/// A random index below count.
	/// </summary>
	public static int RandomCount(int count)
	{
		return UnityEngine.Random.Range(0, count);
	}
}
