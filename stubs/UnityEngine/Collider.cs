// Stand-in for Unity's Collider and BoxCollider (not Unity's code): keep enabled, trigger, center and size; world bounds computed from the transform; no collision.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;
        bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_Center;
        Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        // The world-space box around the eight corners of the local box.
        public override Bounds bounds
        {
            // This box is computed even when the collider is disabled or its object is inactive,
            // while Unity returns an empty bounding box in those cases.
            get
            {
                var half = m_Size * 0.5f;
                Vector3 lo = Vector3.zero, hi = Vector3.zero;
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                    var p = transform.TransformPoint(m_Center + corner);
                    lo = i == 0 ? p : new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
                    hi = i == 0 ? p : new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }
}
