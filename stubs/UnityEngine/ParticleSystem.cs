// Stand-in for Unity's ParticleSystem (not Unity's code): keeps whether it plays; no particle is simulated or drawn; its
// main module reads Unity's default duration and lifetime.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public struct MinMaxCurve
        {
            public float constantMax;
        }

        public struct MainModule
        {
            public float duration;
            public MinMaxCurve startLifetime;
        }

        public MainModule main
        {
            get { return new MainModule { duration = 5f, startLifetime = new MinMaxCurve { constantMax = 5f } }; }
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

}
