// Stand-in for Unity's Camera (not Unity's code): an orthographic mapping from its transform (half view height 5 units) onto Screen.width x Screen.height pixels; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        bool m_Orthographic = true;
        float m_OrthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                    if (c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = m_OrthographicSize, halfWidth = m_OrthographicSize * aspect;
            var local = new Vector3((position.x / Screen.width - 0.5f) * 2f * halfWidth, (position.y / Screen.height - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
