// Stand-in for Unity's Camera (not Unity's code): an orthographic mapping from its transform (orthographicSize = half view height) onto Screen.width x Screen.height pixels; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float NearClip = 0.3f;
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

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // x, y in pixels from the bottom left; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = m_OrthographicSize, halfWidth = m_OrthographicSize * aspect;
            return new Vector3((v.x / halfWidth * 0.5f + 0.5f) * Screen.width, (v.y / halfHeight * 0.5f + 0.5f) * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, NearClip)), transform.forward);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = m_OrthographicSize, halfWidth = m_OrthographicSize * aspect;
            var local = new Vector3((position.x / Screen.width - 0.5f) * 2f * halfWidth, (position.y / Screen.height - 0.5f) * 2f * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
