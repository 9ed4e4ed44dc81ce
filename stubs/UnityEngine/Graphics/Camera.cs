// Stand-in for UnityEngine's Camera and Light (nothing is rendered or lit): their settings and a plain viewport projection.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;

        // Width over height: 16:9.
        public float aspect
        {
            get { return 16f / 9f; }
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
    }
}
