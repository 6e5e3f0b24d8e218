// Stand-in for Unity's Bounds (not Unity's code): real math, only the members the game calls.
namespace UnityEngine
{
    public struct Bounds
    {
        private Vector3 centerValue;
        private Vector3 extentsValue;

        public Bounds(Vector3 center, Vector3 size)
        {
            centerValue = center;
            extentsValue = size * 0.5f;
        }

        /// <summary>
        /// These properties are read-only here; in Unity, center, extents, size, min and max can
        /// also be set.
        /// </summary>
        public Vector3 center
        {
            get { return centerValue; }
        }

        public Vector3 extents
        {
            get { return extentsValue; }
        }

        public Vector3 size
        {
            get { return extentsValue * 2f; }
        }

        public Vector3 min
        {
            get { return centerValue - extentsValue; }
        }

        public Vector3 max
        {
            get { return centerValue + extentsValue; }
        }

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x
                && point.y >= lo.y && point.y <= hi.y
                && point.z >= lo.z && point.z <= hi.z;
        }

        public override bool Equals(object other)
        {
            return other is Bounds o && centerValue.Equals(o.centerValue) && extentsValue.Equals(o.extentsValue);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(centerValue, extentsValue);
        }

        public override string ToString()
        {
            return "Center: " + centerValue + ", Extents: " + extentsValue;
        }
    }
}
