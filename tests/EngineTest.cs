using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, with its saved data and files in a folder of its own.
public abstract class EngineTest : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "themepark-tests", Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		Host.DataFolder = folder;
		Host.Reset();
	}

	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(folder)) Directory.Delete(folder, true);
	}

	protected static GameObject Make(string name, string tag = "Untagged", Transform parent = null)
	{
		var go = new GameObject(name) { tag = tag };
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	// The park's Sound object as the scene holds it: Sound_BG and Sound_Effect with their scripts and clips (BG0-7, FX0-7).
	protected static void Sound()
	{
		var sound = Make("Sound");
		var bg = Make("Sound_BG", "Sound_BG", sound.transform);
		bg.AddComponent<AudioSource>();
		bg.AddComponent<BGSound>().clip = Clips("BG");
		var fx = Make("Sound_Effect", "Sound_Effect", sound.transform);
		fx.AddComponent<AudioSource>();
		fx.AddComponent<EffectSound>().clip = Clips("FX");
	}

	static AudioClip[] Clips(string name) { return Enumerable.Range(0, 8).Select(i => AudioClip.Create(name + i, 200, 1, 100, false)).ToArray(); }

	protected static bool Logged(string text) { return Host.Log.Exists(l => l.Contains(text)); }

	// What the server carries from the owner's view to a copy's.
	protected static void Sync(Component from, Component to)
	{
		var s = new PhotonStream(true, null);
		PhotonNetwork.Host_Serialize(from.GetComponent<PhotonView>(), s);
		PhotonNetwork.Host_Serialize(to.GetComponent<PhotonView>(), new PhotonStream(false, s.ToArray()));
	}

	// The banner an Admob script shows, as the device's screen would tell.
	protected static BannerView Banner(Admob ad)
	{
		return (BannerView)typeof(Admob).GetField("bannerView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ad);
	}
}
