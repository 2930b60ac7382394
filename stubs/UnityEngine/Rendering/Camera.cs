// Stand-in for UnityEngine.Camera: an orthographic camera converting between world, viewport and screen points.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static Camera s_Main;

        private float m_OrthographicSize = 5f;

        public static Camera main
        {
            get
            {
                if (IsMain(s_Main))
                    return s_Main;
                s_Main = null;
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (IsMain(camera))
                    {
                        s_Main = camera;
                        break;
                    }
                }
                return s_Main;
            }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        /// <summary>
        /// Aspect is read-only and follows the whole screen. Unity's Camera.aspect can be set and
        /// by default follows the camera's pixel rect.
        /// </summary>
        public float aspect
        {
            get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        /// <summary>
        /// Every conversion in this stub is orthographic, with no perspective mode. Unity's Camera
        /// projects with perspective when its orthographic flag is off.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float height = m_OrthographicSize * 2f;
            float width = height * aspect;
            return new Vector3(local.x / width + 0.5f, local.y / height + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float height = m_OrthographicSize * 2f;
            float width = height * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * width, (position.y - 0.5f) * height, position.z);
            return t.position + t.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        private Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        private static bool IsMain(Camera camera)
        {
            return camera != null && camera.enabled && camera.gameObject.activeInHierarchy && camera.gameObject.tag == "MainCamera";
        }
    }
}
