// Stand-in for Unity's ParticleSystem and ParticleSystemRenderer (not Unity's code): keep playing, duration, start lifetime and emission rate; no particle is simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing;
        float m_Duration = 5f;
        MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        float m_EmissionRate = 10f;

        public struct MinMaxCurve
        {
            float min;
            float max;

            public MinMaxCurve(float constant)
            {
                min = constant;
                max = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                this.min = min;
                this.max = max;
            }

            public float constant
            {
                get { return max; }
                set { min = max = value; }
            }

            public float constantMin
            {
                get { return min; }
                set { min = value; }
            }

            public float constantMax
            {
                get { return max; }
                set { max = value; }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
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
                set { system.m_Duration = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return system.m_StartLifetime; }
                set { system.m_StartLifetime = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public float emissionRate
        {
            get { return m_EmissionRate; }
            set { m_EmissionRate = value; }
        }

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
