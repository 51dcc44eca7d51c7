/*
 * Thin static wrappers over Unity's PlayerPrefs that add default values, booleans kept as ints and
 * percent-escaped UTF-8 text, each call going straight to PlayerPrefs.
 */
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
		// Checked first so the default comes back untouched; passing it through UnescapeDataString
		// would change a default such as "a%20b" into "a b".
		if (!PlayerPrefs.HasKey(key))
			return defaultValue;
		return Uri.UnescapeDataString(PlayerPrefs.GetString(key));
	}

	public static void SetStringUTF8(string key, string value)
	{
		// Null is stored as empty text, and escaping keeps the stored value ASCII: "é" is stored
		// as "%C3%A9" and a space as "%20".
		PlayerPrefs.SetString(key, Uri.EscapeDataString(value ?? string.Empty));
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	/// <summary>
	/// Stored as 1 or 0.
	/// </summary>
	public static bool GetBool(string key, bool defaultValue = false)
	{
		// Any nonzero stored int reads as true, e.g. 5 written by SetInt; a missing key gives
		// defaultValue through its 1 or 0.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static float GetFloat(string key, float defaultValue = 0f)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
}
