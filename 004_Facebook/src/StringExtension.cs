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
	/// The enum value named str, ignoring case.
	/// </summary>
	public static T ParseEnum<T>(this string str)
	{
		return (T)System.Enum.Parse(typeof(T), str, true);
	}
}
