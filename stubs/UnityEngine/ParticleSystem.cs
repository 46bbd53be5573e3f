// Stand-in for the Unity engine's ParticleSystem: keeps its settings, play state over game time and the particles the code hands it; nothing is emitted or drawn; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A placeholder system lasts 0 s and does not loop: it stops playing by itself right after Play.
    // The host may give it a duration. A looping system plays until Stop.
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Color32 color { get; set; }
        }

        private enum PlayState
        {
            Stopped,
            Playing,
            Paused
        }

        private PlayState state = PlayState.Stopped;
        private float elapsedAtStamp;
        private float stamp;
        private readonly List<Particle> particles = new List<Particle>();

        public float duration { get; set; }
        public bool loop { get; set; }
        public bool enableEmission { get; set; } = true;
        public float emissionRate { get; set; } = 10f;
        public float startLifetime { get; set; }
        public int maxParticles { get; set; } = 1000;

        private float Elapsed
        {
            get { return state == PlayState.Playing ? elapsedAtStamp + (Time.time - stamp) : elapsedAtStamp; }
        }

        public bool isPlaying
        {
            get { return state == PlayState.Playing && (loop || Elapsed < duration); }
        }

        public bool isPaused
        {
            get { return state == PlayState.Paused; }
        }

        public int particleCount
        {
            get { return particles.Count; }
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren)
            {
                return new ParticleSystem[] { this };
            }
            List<ParticleSystem> all = new List<ParticleSystem> { this };
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (!all.Contains(child))
                {
                    all.Add(child);
                }
            }
            return all;
        }

        public void Play()
        {
            Play(true);
        }

        // Resumes a paused system; otherwise starts it from the beginning unless it is playing.
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.PlayOne();
            }
        }

        private void PlayOne()
        {
            if (state == PlayState.Paused)
            {
                stamp = Time.time;
                state = PlayState.Playing;
                return;
            }
            if (!isPlaying)
            {
                elapsedAtStamp = 0f;
            }
            else
            {
                elapsedAtStamp = Elapsed;
            }
            stamp = Time.time;
            state = PlayState.Playing;
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.state = PlayState.Stopped;
                system.elapsedAtStamp = 0f;
                system.stamp = Time.time;
            }
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (system.state == PlayState.Playing)
                {
                    system.elapsedAtStamp = system.Elapsed;
                    system.state = PlayState.Paused;
                }
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.particles.Clear();
            }
        }

        // Alive while it plays or is paused, or still holds particles.
        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (system.isPlaying || system.isPaused || system.particles.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// In this stub a null array gives 0, unlike Unity, which throws ArgumentNullException.
        /// </summary>
        public int GetParticles(Particle[] particles)
        {
            if (particles == null)
            {
                return 0;
            }
            int count = Math.Min(particles.Length, this.particles.Count);
            for (int i = 0; i < count; i++)
            {
                particles[i] = this.particles[i];
            }
            return count;
        }

        /// <summary>
        /// In this stub a null array empties the system without error, unlike Unity, which throws
        /// ArgumentNullException.
        /// </summary>
        public void SetParticles(Particle[] particles, int size)
        {
            this.particles.Clear();
            if (particles == null)
            {
                return;
            }
            int count = Math.Min(Math.Min(size, particles.Length), Math.Max(0, maxParticles));
            for (int i = 0; i < count; i++)
            {
                this.particles.Add(particles[i]);
            }
        }
    }
}
