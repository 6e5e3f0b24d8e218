// Stand-in for Unity's Ray (not Unity's code): an origin and a unit direction.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 from;
        Vector3 dir;

        public Ray(Vector3 origin, Vector3 direction)
        {
            from = origin;
            dir = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return from + dir * distance;
        }
    }
}
