// Stand-in for the EncryptedPlayerPrefs community script: an int saved with a checksum made with the keys; a wrong checksum reads as the default.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys = new string[11];

	static EncryptedPlayerPrefs() { Host.Resetting += () => keys = new string[11]; }

	static string Checksum(string key, int value)
	{
		string data = key + "|" + value + "|" + string.Join("|", keys);
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(data)));
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetString(key + "_checksum", Checksum(key, value));
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		int value = PlayerPrefs.GetInt(key, defaultValue);
		return PlayerPrefs.GetString(key + "_checksum") == Checksum(key, value) ? value : defaultValue;
	}
}
