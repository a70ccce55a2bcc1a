// Stands in for UnityEngine.ParticleSystem: play state, main-module settings and the particles the scripts set (it emits none itself).
using System;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local, World, Custom }

	public class ParticleSystem : Component
	{
		Particle[] particles = new Particle[0];
		int maxParticles = 1000;
		ParticleSystemSimulationSpace simulationSpace;
		Transform customSimulationSpace;

		public bool isPlaying { get; private set; }
		public MainModule main { get { return new MainModule(this); } }

		/// <summary>
		/// Play and Stop only flip isPlaying here, while Unity's also start or end emission;
		/// nothing here emits or ages particles, so remainingLifetime stays as SetParticles left
		/// it.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public int GetParticles(Particle[] into)
		{
			int n = Math.Min(into.Length, particles.Length);
			Array.Copy(particles, into, n);
			return n;
		}

		public void SetParticles(Particle[] from, int size)
		{
			particles = new Particle[Math.Min(size, maxParticles)];
			Array.Copy(from, particles, particles.Length);
		}

		public struct Particle
		{
			public Vector3 position;
			public float remainingLifetime;
			public float startLifetime;
		}

		// A view onto the system's settings: writes go to the system.
		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }

			public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return system.simulationSpace; } set { system.simulationSpace = value; } }
			public Transform customSimulationSpace { get { return system.customSimulationSpace; } set { system.customSimulationSpace = value; } }
		}
	}
}
