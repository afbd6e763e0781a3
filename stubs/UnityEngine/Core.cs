// Stand-in for the Unity engine: time, randomness, the log, the screen, preferences, the application and resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)Host.clock.Elapsed.TotalSeconds; } }
		public static int frameCount { get; internal set; }
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + rng.Next(0, 1 << 24) / (float)((1 << 24) - 1) * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
	}

	public static class Debug
	{
		static void Write(string line) { Host.Log.Add(line); Console.WriteLine(line); }
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write("Exception: " + e); }
	}

	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) prefs[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return prefs;
			}
		}
		internal static void Forget() { prefs = null; }
		/// <summary>
		/// Every set writes the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save or quit.
		/// </summary>
		static void Set(string key, string value) { Prefs[key] = value; Save(); }
		static string Get(string key) { string v; return Prefs.TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		/// <summary>
		/// The value is parsed from the stored text, so a key saved with SetString whose text reads
		/// as a number comes back from GetInt, where Unity gives the default for a key of another
		/// type.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void Save()
		{
			if (prefs == null) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, prefs.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		public static string persistentDataPath { get { return Host.DataFolder; } }
		/// <summary>
		/// dataPath here is a Data folder under persistentDataPath, created on each read, unlike
		/// Unity, where it is the game's own data folder apart from persistent data.
		/// </summary>
		public static string dataPath { get { return Directory.CreateDirectory(Path.Combine(Host.DataFolder, "Data")).FullName; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		/// <summary>
		/// Only logs the address, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Host.Quit(); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	public static class Resources
	{
		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object found = null;
			GameObject prefab;
			if (Host.prefabs.TryGetValue(path, out prefab) && prefab) found = prefab;
			else if (Directory.Exists(Folder))
			{
				string file = Directory.GetFiles(Folder, "*", SearchOption.AllDirectories).FirstOrDefault(f =>
				{
					string rel = Path.GetRelativePath(Folder, f).Replace('\\', '/');
					return rel == path || Path.ChangeExtension(rel, null) == path;
				});
				if (file != null) found = new TextAsset { name = path, text = File.ReadAllText(file), bytes = File.ReadAllBytes(file) };
			}
			return found != null && type.IsInstanceOfType(found) ? found : null;
		}
	}

	public static class LayerMask
	{
		public static int NameToLayer(string name)
		{
			string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };
			int i = Array.IndexOf(builtin, name);
			if (i >= 0) return i;
			string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.txt");
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					string[] parts = line.Trim().Split(new[] { ' ' }, 2);
					if (parts.Length == 2 && parts[1] == name) return int.Parse(parts[0]);
				}
			return -1;
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Ignored pairs are only recorded for GetIgnoreLayerCollision to read; unlike Unity, this
		/// stub runs no collision checks for them to affect.
		/// </summary>
		internal static readonly HashSet<(object, object)> ignored = new HashSet<(object, object)>();
		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { Set((a, b), ignore); Set((b, a), ignore); }
		public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
		public static void IgnoreLayerCollision(int a, int b, bool ignore) { Set((a, b), ignore); Set((b, a), ignore); }
		public static bool GetIgnoreLayerCollision(int a, int b) { return ignored.Contains((a, b)); }
		static void Set((object, object) pair, bool ignore) { if (ignore) ignored.Add(pair); else ignored.Remove(pair); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	[AttributeUsage(AttributeTargets.Method)] public sealed class RPC : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
