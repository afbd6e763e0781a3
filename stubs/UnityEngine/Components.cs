// Stand-in for the Unity engine: cameras, colliders, bodies, sound, animation, lights, renderers and materials.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
		public static Camera main
		{
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}
		public static Camera mainCamera { get { return main; } }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
	public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f, height = 2f; }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		// A force of one frame on a body of unit mass.
		public void AddForce(Vector3 force) { velocity += force * (Time.deltaTime > 0 ? Time.deltaTime : 0.02f); }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
						float playing;
		public bool isPlaying { get { return playing > 0; } }
		public void Play()
		{
			if (clip == null) return;
			playing = clip.length;
			Host.Played.Add(clip.name);
		}
		public void Stop() { playing = 0; }
		/// <summary>
		/// Pause clears the remaining time just as Stop does, and this stub has no UnPause, unlike
		/// Unity, which keeps the playback position so the clip can resume.
		/// </summary>
		public void Pause() { playing = 0; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			if (c == null) return;
			playing = Mathf.Max(playing, c.length);
			Host.Played.Add(c.name);
		}
		internal void Advance(float dt) { playing = Mathf.Max(0, playing - dt); }
	}


	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class AnimationState
	{
		public string name;
		public float time, length;
		public bool enabled;
		public AnimationClip clip;
		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour
	{
		internal readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;

		public void AddClip(AnimationClip c, string name)
		{
			states.RemoveAll(s => s.name == name);
			states.Add(new AnimationState { name = name, clip = c, length = c.length });
			if (clip == null) clip = c;
		}
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(states.First(s => s.clip == clip).name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState o in states) if (o != s) o.enabled = false;
			s.enabled = true;
			return true;
		}
		/// <summary>
		/// Both CrossFade forms switch at once through Play and ignore any fade length, where Unity
		/// blends the clips over the fade.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }

		// A playing clip's time runs with game time, and it stops at its length.
		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Where(s => s.enabled))
			{
				s.time += dt;
				if (s.time >= s.length) { s.enabled = false; s.time = 0; }
			}
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class Mesh : Object { }
}
