// Stand-in for SecurePlayerPrefs: integers kept in PlayerPrefs beside a check value, so hand-edited values read as absent.
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SecurePlayerPrefs
{
	const string Prefix = "secure-";
	const string CheckSuffix = "-check";

	public static int GetInt(string key, int defaultValue)
	{
		string k = Prefix + key;
		if (!PlayerPrefs.HasKey(k) || !PlayerPrefs.HasKey(k + CheckSuffix)) return defaultValue;
		int value = PlayerPrefs.GetInt(k, defaultValue);
		return PlayerPrefs.GetString(k + CheckSuffix, "") == Check(key, value) ? value : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(Prefix + key, value);
		PlayerPrefs.SetString(Prefix + key + CheckSuffix, Check(key, value));
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(Prefix + key);
		PlayerPrefs.DeleteKey(Prefix + key + CheckSuffix);
	}

	static string Check(string key, int value)
	{
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(key + "=" + value));
		return System.Convert.ToHexString(hash).ToLowerInvariant();
	}
}
