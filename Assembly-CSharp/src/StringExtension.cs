/// <summary>
/// String helpers, called as extensions.
/// </summary>
public static class StringExtension
{
	public static bool IsNullOrEmpty(this string str)
	{
		return string.IsNullOrEmpty(str);
	}

	/// <summary>
	/// The enum value named str, ignoring case unless told not to.
	/// </summary>
	public static T ParseEnum<T>(this string str, bool ignoreCase = true)
	{
		return (T)System.Enum.Parse(typeof(T), str, ignoreCase);
	}

	/// <summary>
	/// The JSON text as a JsonData.
	/// </summary>
	public static fastJSON.JsonData ParseJson(this string str)
	{
		return fastJSON.JSON.Parse(str);
	}
}
