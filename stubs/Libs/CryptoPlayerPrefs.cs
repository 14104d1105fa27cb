// Stand-in for CryptoPlayerPrefs (encrypted PlayerPrefs wrapper): plain PlayerPrefs, no encryption. Not the real library.
using UnityEngine;

public static class CryptoPlayerPrefs {
	public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }

	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

	public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }

	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
}
