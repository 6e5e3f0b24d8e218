// Stand-in for Unity's Rigidbody (not Unity's code): forces change the kept velocity; the body is never moved.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        Vector3 m_Velocity;
        float m_Mass = 1f;

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        // A push away from the explosion (moved down by upwardsModifier), fading linearly to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            var pos = transform.position;
            float distance = Vector3.Distance(pos, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius)
                return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            var dir = (pos - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            var force = dir * (explosionForce * falloff);
            switch (mode)
            {
                case ForceMode.Force:
                    m_Velocity += force * (Time.deltaTime / m_Mass);
                    break;
                case ForceMode.Acceleration:
                    m_Velocity += force * Time.deltaTime;
                    break;
                case ForceMode.Impulse:
                    m_Velocity += force / m_Mass;
                    break;
                default:
                    m_Velocity += force;
                    break;
            }
        }
    }
}
