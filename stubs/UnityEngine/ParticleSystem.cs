// Stand-in for Unity's ParticleSystem and ParticleSystemRenderer (not Unity's code): keep playing, duration and start
// lifetime; no particle is simulated or drawn.
namespace UnityEngine
{
    /// <summary>
    /// Play and Stop toggle one flag on this system and, with children, on every child system,
    /// inactive ones included.
    /// </summary>
    public class ParticleSystem : Component
    {
        bool m_Playing;
        float m_Duration = 5f;
        MinMaxCurve m_StartLifetime = new MinMaxCurve { constantMax = 5f };

        public struct MinMaxCurve
        {
            public float constantMax { get; set; }
        }

        // A view of the system's settings, as Unity's modules are.
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.m_Duration; }
            }

            public MinMaxCurve startLifetime
            {
                get { return system.m_StartLifetime; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public float emissionRate { get; set; }

        /// <summary>
        /// Stays true until Stop here; in Unity a non-looping system stops playing by itself once
        /// it is done.
        /// </summary>
        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren))
                ps.m_Playing = true;
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren))
                ps.m_Playing = false;
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
