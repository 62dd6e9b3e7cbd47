// Stand-in for Unity's audio (AudioClip, AudioSource) and particle components: state only, nothing heard or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }
		public float length { get; set; }
		public int frequency { get; set; } = 44100;
		public int channels { get; set; } = 2;
		public int samples => (int)(length * frequency);
	}

	/// <summary>Plays nothing; isPlaying is true from Play until Stop, or until a non-looping clip's length has passed.</summary>
	public class AudioSource : Behaviour
	{
		bool m_Playing, m_Paused;
		float m_StartedAt, m_PausedAt;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		/// <summary>
		/// Stored only: nothing here plays the clip on awake, whereas Unity starts playback
		/// automatically when this is true.
		/// </summary>
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;

		float Elapsed => (m_Paused ? m_PausedAt : Time.time) - m_StartedAt;
		public bool isPlaying => m_Playing && !m_Paused && clip != null && (loop || Elapsed < clip.length);
		public float time
		{
			get { return !m_Playing || clip == null ? 0f : loop && clip.length > 0f ? Elapsed % clip.length : Math.Min(Elapsed, clip.length); }
			set { m_StartedAt = (m_Paused ? m_PausedAt : Time.time) - value; }
		}
		public void Play() { m_Playing = true; m_Paused = false; m_StartedAt = Time.time; }
		/// <summary>
		/// The delay is ignored and playback starts at once; in Unity the argument delays the start
		/// by that many samples at 44100 Hz.
		/// </summary>
		public void Play(ulong delay) => Play();
		public void Stop() { m_Playing = false; m_Paused = false; }
		public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Time.time; } }
		public void UnPause() { if (m_Paused) { m_Paused = false; m_StartedAt += Time.time - m_PausedAt; } }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	/// <summary>Plain particle-system state: play/stop flags, start values and a list of particles that only Emit and SetParticles fill.</summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public float size { get; set; }
			public float startSize { get { return size; } set { size = value; } }
			public float rotation { get; set; }
			public Color32 color { get; set; }
			public uint randomSeed { get; set; }
		}

		/// <summary>
		/// Particles here never age or expire, and the list empties only through Clear or
		/// SetParticles; in Unity, particles die after their lifetime.
		/// </summary>
		readonly List<Particle> m_Particles = new List<Particle>();
		bool m_Playing, m_Paused;
		float m_StartedAt, m_PausedAt;

		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startRotation { get; set; }
		public float startDelay { get; set; }
		public float duration { get; set; } = 5f;
		public float playbackSpeed { get; set; } = 1f;
		public float gravityModifier { get; set; }
		/// <summary>
		/// Stored only: nothing here emits particles over time; Unity emits this many per second
		/// while playing.
		/// </summary>
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public int maxParticles { get; set; } = 1000;
		public int particleCount => m_Particles.Count;

		void Awake() { if (playOnAwake) Play(false); }

		float Elapsed => (m_Paused ? m_PausedAt : Time.time) - m_StartedAt;
		public bool isPlaying => m_Playing && !m_Paused && (loop || Elapsed < duration);
		public bool isPaused => m_Paused;
		public bool isStopped => !isPlaying && !m_Paused;
		public float time
		{
			get { return !m_Playing ? 0f : loop && duration > 0f ? Elapsed % duration : Math.Min(Elapsed, duration); }
			set { m_StartedAt = (m_Paused ? m_PausedAt : Time.time) - value; }
		}

		List<ParticleSystem> Systems(bool withChildren)
		{
			var list = new List<ParticleSystem> { this };
			if (withChildren) foreach (var p in gameObject.GetComponentsInChildren<ParticleSystem>()) if (p != this) list.Add(p);
			return list;
		}

		public void Play() => Play(true);
		public void Play(bool withChildren)
		{
			foreach (var p in Systems(withChildren))
			{
				if (!p.m_Playing) p.m_StartedAt = Time.time;
				else if (p.m_Paused) p.m_StartedAt += Time.time - p.m_PausedAt;
				p.m_Playing = true; p.m_Paused = false;
			}
		}
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
		public void Pause() => Pause(true);
		public void Pause(bool withChildren) { foreach (var p in Systems(withChildren)) if (p.m_Playing && !p.m_Paused) { p.m_Paused = true; p.m_PausedAt = Time.time; } }
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) { foreach (var p in Systems(withChildren)) p.m_Particles.Clear(); }
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren)
		{
			foreach (var p in Systems(withChildren)) if (p.isPlaying || p.m_Particles.Count > 0) return true;
			return false;
		}
		/// <summary>
		/// Does nothing, unlike Unity, which fast-forwards the system by t seconds.
		/// </summary>
		public void Simulate(float t) { }

		public void Emit(int count)
		{
			for (int i = 0; i < count && m_Particles.Count < maxParticles; i++)
				m_Particles.Add(new Particle { position = transform.position, size = startSize, color = startColor, lifetime = startLifetime, startLifetime = startLifetime });
		}
		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, m_Particles.Count);
			m_Particles.CopyTo(0, particles, 0, n);
			return n;
		}
		public void SetParticles(Particle[] particles, int size)
		{
			m_Particles.Clear();
			for (int i = 0; i < Math.Min(size, particles.Length); i++) m_Particles.Add(particles[i]);
		}
	}

	public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh }

	public class ParticleSystemRenderer : Renderer
	{
		public ParticleSystemRenderMode renderMode { get; set; }
		public float lengthScale { get; set; } = 2f;
		public float velocityScale { get; set; }
		public float cameraVelocityScale { get; set; }
		public float maxParticleSize { get; set; } = 0.5f;
		public Mesh mesh { get; set; }
	}
}
