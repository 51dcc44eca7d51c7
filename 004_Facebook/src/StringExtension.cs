/// <summary>
/// String helpers, called as extensions.
/// </summary>
public static class StringExtension
{
	public static bool IsNullOrEmpty(this string str)
	{
		return string.IsNullOrEmpty(str);
	}
}
