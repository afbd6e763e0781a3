// Stand-in for the Google Play OBB downloader: expansion files are what is really in the folder; nothing can be downloaded.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static int fetchRequests;

	static GooglePlayDownloader() { Host.Resetting += () => fetchRequests = 0; }

	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath()
	{
		return Path.Combine(Application.persistentDataPath, "obb");
	}

	public static string GetMainOBBPath(string expansionFilePath) { return Find(expansionFilePath, "main.*.obb"); }
	public static string GetPatchOBBPath(string expansionFilePath) { return Find(expansionFilePath, "patch.*.obb"); }

	static string Find(string folder, string pattern)
	{
		if (folder == null || !Directory.Exists(folder)) return null;
		string[] files = Directory.GetFiles(folder, pattern);
		return files.Length > 0 ? files[0] : null;
	}

	public static void FetchOBB()
	{
		fetchRequests++;
		Debug.Log("GooglePlayDownloader: OBB download asked; no store to download from");
	}
}
