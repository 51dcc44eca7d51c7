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
	/// A position sent by the server, as an array [x, y, z] or an object {x, y, z}.
	/// </summary>
	public static UnityEngine.Vector3 JsonToVector3(fastJSON.JsonData json)
	{
		if (json.ListData != null)
			return new UnityEngine.Vector3(System.Convert.ToSingle(json[0]), System.Convert.ToSingle(json[1]), System.Convert.ToSingle(json[2]));
		return new UnityEngine.Vector3(json.GetFloat("x"), json.GetFloat("y"), json.GetFloat("z"));
	}

	/// <summary>
	/// An opaque colour from 0-255 channels, e.g. (250, 250, 250) is near white.
	/// </summary>
	public static UnityEngine.Color ColorInt(float r, float g, float b)
	{
		return new UnityEngine.Color(r / 255f, g / 255f, b / 255f, 1f);
	}
}
