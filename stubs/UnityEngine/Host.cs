// Stand-in for the Unity engine: the host's part, which the example and the tests call in place of the
// engine's player loop and device (frames, GUI passes, prefabs, scenes, pause, quit, platform, screen, location).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Action> nextFrame = new List<Action>();
		internal static readonly Stopwatch clock = Stopwatch.StartNew();
		internal static bool makingAsset;
		internal static string pendingLevel;
		internal static int screenWidth = 1280, screenHeight = 720;

		/// <summary>Every line the game logged, as a player log holds them.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>The names of the clips the speakers played.</summary>
		public static readonly List<string> Played = new List<string>();
		/// <summary>The labels drawn by the last GUI pass.</summary>
		public static readonly List<string> Labels = new List<string>();
		/// <summary>Builds the scene that Application.LoadLevel asks for.</summary>
		public static Action<string> BuildScene;
		/// <summary>Other stand-ins clear their own state on a reset.</summary>
		public static event Action Resetting;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static SystemLanguage Language = LanguageOf(CultureInfo.CurrentCulture);
		public static string DataFolder = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		/// <summary>A URL whose host is a key here is loaded from the value's address instead (e.g. "http://127.0.0.1:8080").</summary>
		public static readonly Dictionary<string, string> Redirects = new Dictionary<string, string>();
		internal static string pressed;

		static SystemLanguage LanguageOf(CultureInfo c)
		{
			foreach (SystemLanguage l in Enum.GetValues(typeof(SystemLanguage)))
				if (c.EnglishName.StartsWith(l.ToString())) return l;
			return SystemLanguage.English;
		}

		public static void Reset()
		{
			Resetting?.Invoke();
			foreach (GameObject go in all.ToList()) go.destroyed = true;
			all.Clear(); destroyQueue.Clear(); routines.Clear(); prefabs.Clear(); nextFrame.Clear();
			Log.Clear(); Played.Clear(); Labels.Clear(); Redirects.Clear(); Physics.ignored.Clear();
			BuildScene = null; pendingLevel = null; pressed = null;
			Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
			Application.loadedLevelName = "";
			Platform = RuntimePlatform.Android;
			Language = SystemLanguage.English;
			screenWidth = 1280; screenHeight = 720;
			Input.location = new LocationService();
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Forget();
		}

		internal static IEnumerable<GameObject> SceneObjects() { return all.Where(go => go.InScene).ToList(); }

		/// <summary>Makes and registers a prefab: an asset outside the scene that Resources.Load(name) returns.
		/// Parent its children to it before adding their components, so nothing in it wakes.</summary>
		public static GameObject Prefab(string name)
		{
			makingAsset = true;
			try { return prefabs[name] = new GameObject(name); }
			finally { makingAsset = false; }
		}

		public static void NextFrame(Action action) { nextFrame.Add(action); }
		public static void SetScreen(int width, int height) { screenWidth = width; screenHeight = height; }
		public static void SetLocation(float latitude, float longitude) { Input.location.fix = new LocationInfo { latitude = latitude, longitude = longitude }; }
		public static void FailLocation() { Input.location.fails = true; }

		public static void Steps(int frames, float deltaTime = 0.02f) { for (int i = 0; i < frames; i++) Step(deltaTime); }

		/// <summary>Runs one frame as Unity's player loop does.</summary>
		public static void Step(float deltaTime = 0.02f)
		{
			LoadPendingLevel();
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			List<Action> actions = nextFrame.ToList();
			nextFrame.Clear();
			foreach (Action a in actions) a();
			foreach (MonoBehaviour b in Live())
				if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; b.Call("Start"); }
			foreach (MonoBehaviour b in Live()) if (b.started && b.isActiveAndEnabled && !b.destroyed) b.Call("Update");
			foreach (Animation a in all.Where(g => g.InScene).SelectMany(g => g.GetComponents<Animation>()).ToList()) a.Advance(deltaTime);
			foreach (AudioSource a in all.Where(g => g.InScene).SelectMany(g => g.GetComponents<AudioSource>()).ToList()) a.Advance(deltaTime);
			foreach (Rigidbody r in all.Where(g => g.InScene).SelectMany(g => g.GetComponents<Rigidbody>()).ToList()) r.transform.position += r.velocity * deltaTime;
			ResumeRoutines(false);
			foreach (MonoBehaviour b in Live()) if (b.started && b.isActiveAndEnabled && !b.destroyed) b.Call("LateUpdate");
			ResumeRoutines(true);
			foreach (var d in destroyQueue.ToList())
				if (d.Value <= Time.time)
				{
					destroyQueue.Remove(d);
					d.Key.DestroyNow();
				}
			LoadPendingLevel();
		}

		static List<MonoBehaviour> Live()
		{
			return all.Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static void ResumeRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToList())
			{
				if (c.done || c.owner.destroyed || !c.owner.gameObject.InScene) { routines.Remove(c); continue; }
				if (!c.owner.gameObject.activeInHierarchy) { c.Stop(); routines.Remove(c); continue; }
				if (c.Ready(endOfFrame)) c.MoveNext();
				if (c.done) routines.Remove(c);
			}
		}

		static void LoadPendingLevel()
		{
			string level = pendingLevel;
			if (level == null) return;
			pendingLevel = null;
			foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) go.DestroyNow();
			Application.loadedLevelName = level;
			Debug.Log("Loading level " + level);
			BuildScene?.Invoke(level);
		}

		/// <summary>One GUI pass: every active script's OnGUI runs and draws its labels and buttons.</summary>
		public static void GuiPass()
		{
			Labels.Clear();
			foreach (MonoBehaviour b in Live()) if (b.isActiveAndEnabled && !b.destroyed) b.Call("OnGUI");
		}

		/// <summary>Presses the GUI button with this text in a GUI pass; false when no script drew it.</summary>
		public static bool Press(string buttonText)
		{
			pressed = buttonText;
			GuiPass();
			bool hit = pressed == null;
			pressed = null;
			return hit;
		}

		public static void Pause(bool paused) { Send("OnApplicationPause", paused); }
		public static void Quit() { Send("OnApplicationQuit", null); }
		static void Send(string message, object value)
		{
			foreach (MonoBehaviour b in Live()) if (!b.destroyed) b.Call(message, value);
		}
	}
}
