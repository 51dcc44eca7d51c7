using System.Collections;

public static class ListExtension
{
	/// <summary>
	/// An element picked at random, or null when the list is empty.
	/// </summary>
	public static object Random(this IList list)
	{
		if (list == null || list.Count == 0)
			return null;
		return list[Utils.RandomCount(list.Count)];
	}
}
