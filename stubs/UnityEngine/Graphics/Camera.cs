// Stand-in for UnityEngine's Camera and Light (nothing is rendered or lit): their settings, Camera.main and a plain viewport projection.
namespace UnityEngine
{
    public enum LightType
    {
        Spot,
        Directional,
        Point,
        Area
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float intensity = 1f;
        public Color color = Color.white;
        public float range = 10f;
        public float spotAngle = 30f;
    }

    public class Camera : Behaviour
    {
        float m_aspect = -1f;

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Width over height; 16:9 unless set.
        public float aspect
        {
            get { return m_aspect > 0f ? m_aspect : 16f / 9f; }
            set { m_aspect = value; }
        }

        public void ResetAspect()
        {
            m_aspect = -1f;
        }

        float HalfHeight(float distance)
        {
            return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        // x, y in 0..1 across the view; z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float halfH = HalfHeight(position.z);
            float halfW = halfH * aspect;
            float x = (position.x * 2f - 1f) * halfW;
            float y = (position.y * 2f - 1f) * halfH;
            return t.position + t.right * x + t.up * y + t.forward * position.z;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float z = Vector3.Dot(d, t.forward);
            float halfH = HalfHeight(z);
            float halfW = halfH * aspect;
            if (halfH == 0f)
            {
                return new Vector3(0.5f, 0.5f, z);
            }
            return new Vector3(Vector3.Dot(d, t.right) / halfW * 0.5f + 0.5f, Vector3.Dot(d, t.up) / halfH * 0.5f + 0.5f, z);
        }
    }
}
