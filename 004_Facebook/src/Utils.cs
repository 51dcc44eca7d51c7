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

	public static float RandomRange(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// A random index below count.
	/// </summary>
	public static int RandomCount(int count)
	{
		return UnityEngine.Random.Range(0, count);
	}

	/// <summary>
	/// An opaque colour from 0-255 channels, e.g. (250, 250, 250) is near white.
	/// </summary>
	public static UnityEngine.Color ColorInt(float r, float g, float b)
	{
		return new UnityEngine.Color(r / 255f, g / 255f, b / 255f, 1f);
	}
}
