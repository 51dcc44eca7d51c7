using System;
using UnityEngine;

/// <summary>
/// Typed PlayerPrefs helpers.
/// </summary>
public static class ExtendPlayerPrefs
{
	/// <summary>
	/// The text is stored escaped, so any UTF-8 text survives the platform's prefs store.
	/// </summary>
	public static string GetStringUTF8(string key, string defaultValue = "")
	{
		if (!PlayerPrefs.HasKey(key))
			return defaultValue;
		return Uri.UnescapeDataString(PlayerPrefs.GetString(key));
	}

	public static void SetStringUTF8(string key, string value)
	{
		PlayerPrefs.SetString(key, Uri.EscapeDataString(value ?? string.Empty));
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
}
