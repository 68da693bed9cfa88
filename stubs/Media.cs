// Stand-in for the Unity engine's audio, particles, animation and rendering: they hold their state; no device plays or draws.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public AudioClip lastOneShot;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		IEnumerable<ParticleSystem> With(bool withChildren)
		{
			return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}
		public void Play(bool withChildren = true) { foreach (var p in With(withChildren)) p.isPlaying = true; }
		public void Stop(bool withChildren = true) { foreach (var p in With(withChildren)) p.isPlaying = false; }
	}

	public enum WrapMode { Default = 0, Once = 1 }

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	/// <summary>Legacy animation: the clip named last plays; a clip played with wrap mode Once ends after its length.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		public List<AnimationClip> clips = new List<AnimationClip>();
		public string playing;
		public float playTime;
		public bool once;

		public void AddClip(AnimationClip clip, string newName) { clip.name = newName; clips.Add(clip); }
		public AnimationClip GetClip(string name) { return clips.FirstOrDefault(c => c.name == name); }
		public bool IsPlaying(string name) { return playing != null && playing == name; }
		/// <summary>
		/// fadeLength is ignored and the named clip takes over at once, where Unity blends the
		/// clips over that time.
		/// </summary>
		public void CrossFade(string name, float fadeLength = 0.3f)
		{
			if (GetClip(name) == null) return;
			playing = name;
			playTime = 0;
			once = wrapMode == WrapMode.Once;
		}
		internal override void Tick()
		{
			if (playing == null || !enabled) return;
			playTime += Time.deltaTime;
			if (once && playTime >= GetClip(playing).length) playing = null;
		}
	}

	public class Animator : Behaviour
	{
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public enum TextAnchor { LowerCenter }

	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float energy;
	}

	/// <summary>
	/// Legacy emitter: emits at its transform, particles fall and lose energy with time; one that reaches the ground
	/// (y 0) gains energy past maxEnergy, as a world particle collider with a negative energy loss makes it do.
	/// </summary>
	public class ParticleEmitter : Component
	{
		public float maxEnergy = 2f;
		public float emissionRate = 10f;
		[NonSerialized] List<Particle> live = new List<Particle>();
		[NonSerialized] float owed;

		public int particleCount { get { return live.Count; } }
		public Particle[] particles
		{
			get { return live.ToArray(); }
			set { live = value.ToList(); }
		}

		internal override void Tick()
		{
			float dt = Time.deltaTime;
			live.RemoveAll(p => p.energy <= 0);
			for (int i = 0; i < live.Count; i++)
			{
				Particle p = live[i];
				p.velocity = p.velocity + Vector3.up * (-9.81f * dt);
				p.position = p.position + p.velocity * dt;
				p.energy -= dt;
				if (p.position.y <= 0 && p.velocity.y < 0)
				{
					p.position.y = 0;
					p.velocity = Vector3.zero;
					p.energy = maxEnergy + 1f;
				}
				live[i] = p;
			}
			for (owed += emissionRate * dt; owed >= 1; owed--)
				live.Add(new Particle { position = transform.position, energy = maxEnergy });
		}
	}
}
