using System;
using System.Globalization;
using fastJSON;

/// <summary>
/// Reads of optional keys of a server reply.
/// </summary>
public static class JsonDataExtension
{
	/// <summary>
	/// The value at key as T, or defaultValue when json is null, the key is missing, or its value is null.
	/// </summary>
	public static T TryValue<T>(this JsonData json, string key, T defaultValue)
	{
		if (json == null || !json.ContainsKey(key))
			return defaultValue;

		// GetString gives the value in invariant text ("12", "True", "0.5"), empty for null.
		string text = json.GetString(key);
		if (typeof(T) == typeof(string))
			return (T)(object)text;
		if (text.Length == 0)
			return defaultValue;
		return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
	}
}
