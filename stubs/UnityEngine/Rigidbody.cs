// Stand-in for Unity's Rigidbody, Joint and ForceMode (not Unity's code): a body takes the forces put on it; nothing is
// simulated.
namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
        }
    }

    public class Joint : Component
    {
    }
}
