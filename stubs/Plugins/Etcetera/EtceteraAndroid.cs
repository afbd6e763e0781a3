// Stand-in for Prime31 Etcetera (Android): the device's email composer, notifications and gallery.
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Debug.Log("Email composer: to '" + toAddress + "', subject '" + subject + "', text '" + text + "'" + (isHTML ? " (HTML)" : ""));
	}

	public static void scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		Debug.Log("Notification in " + secondsFromNow + " s: " + title + " / " + subtitle + " / " + tickerText + " [" + extraData + "]");
	}

	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		try
		{
			string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
			Directory.CreateDirectory(gallery);
			File.Copy(pathToPhoto, Path.Combine(gallery, title + Path.GetExtension(pathToPhoto)), true);
			return true;
		}
		catch (System.Exception)
		{
			return false;
		}
	}
}
