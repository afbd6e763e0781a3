// Stand-in for the Unity engine: immediate-mode GUI, input with the device's location, and WWW loads.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class GUI
	{
		public static void Label(Rect position, string text) { Host.Labels.Add(text); }
		/// <summary>
		/// The rectangle is ignored, and nothing is drawn; a button counts as clicked only when
		/// Host.Press named its exact text.
		/// </summary>
		public static bool Button(Rect position, string text) { return GUILayout.Button(text); }
	}

	public static class GUILayout
	{
		public static void Label(string text) { Host.Labels.Add(text); }
		public static bool Button(string text)
		{
			if (Host.pressed == null || Host.pressed != text) return false;
			Host.pressed = null;
			return true;
		}
	}

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

	public struct LocationInfo
	{
		public float latitude, longitude, altitude;
	}

	public class LocationService
	{
		internal LocationInfo? fix;
		internal bool fails;
		public LocationServiceStatus status { get; private set; }
		public LocationInfo lastData { get { return fix ?? default(LocationInfo); } }
		public void Start()
		{
			status = fails ? LocationServiceStatus.Failed : fix.HasValue ? LocationServiceStatus.Running : LocationServiceStatus.Initializing;
		}
		public void Stop() { status = LocationServiceStatus.Stopped; }
	}

	public static class Input
	{
		public static LocationService location { get; internal set; } = new LocationService();
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> load;
		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			var uri = new Uri(url);
			string to;
			if (uri.Scheme == "file") load = Task.Run(() => File.ReadAllBytes(uri.LocalPath));
			else
			{
				string target = Host.Redirects.TryGetValue(uri.Host, out to) ? to.TrimEnd('/') + uri.PathAndQuery : url;
				load = client.GetByteArrayAsync(target);
			}
		}
		/// <summary>
		/// The version is ignored and nothing is cached, so each call starts a fresh load, unlike
		/// Unity, which keeps a versioned cache.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get { return load.IsCompleted; } }
		public string error
		{
			get
			{
				if (!load.IsCompleted || !load.IsFaulted) return null;
				Exception e = load.Exception.GetBaseException();
				return e.Message;
			}
		}
		public byte[] bytes { get { return load.IsCompleted && !load.IsFaulted ? load.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public void Dispose() { }
	}
}
