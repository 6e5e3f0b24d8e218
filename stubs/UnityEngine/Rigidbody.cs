// Stand-in for Unity's Rigidbody, Joint and ForceMode (not Unity's code): a body keeps its mass and the velocity that the
// forces put on it give it; nothing is simulated.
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
        public float mass = 1f;
        public Vector3 velocity;

        // An impulse away from the explosion point (moved down by the upwards modifier), falling off to nothing at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            var away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float falloff = explosionRadius > 0f ? Mathf.Clamp01(1f - away.magnitude / explosionRadius) : 1f;
            velocity += away.normalized * (explosionForce * falloff / (mode == ForceMode.Impulse ? mass : 1f));
        }
    }

    public class Joint : Component
    {
    }
}
