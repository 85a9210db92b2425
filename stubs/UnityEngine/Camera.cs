// Stand-in for the engine's camera projection and screen (no rendering); not the engine itself.
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        internal static int s_Width = 1280;
        internal static int s_Height = 720;

        static Screen()
        {
            Engine.ResetHooks += () =>
            {
                s_Width = 1280;
                s_Height = 720;
            };
        }

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        public static float dpi
        {
            // Fixed at 320; the engine reports the device's screen density, or 0 when it is not
            // known.
            get { return 320f; }
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public int cullingMask { get; set; } = -1;

        public float depth { get; set; }

        /// <summary>
        /// Always the screen's ratio and read-only; in the engine aspect can be set.
        /// </summary>
        public float aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }

        /// <summary>
        /// The whole screen: the camera's viewport rect is not applied, unlike the engine.
        /// </summary>
        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        // The enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get { return Engine.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        // A point on the screen as a direction in the camera's space, scaled to depth 1 (perspective).
        Vector3 LocalAt(float viewportX, float viewportY, float depth)
        {
            float nx = viewportX * 2f - 1f, ny = viewportY * 2f - 1f;
            if (orthographic)
            {
                return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, depth);
            }
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(nx * tan * aspect * depth, ny * tan * depth, depth);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Quaternion r = transform.rotation;
            Vector3 near = transform.position + r * LocalAt(position.x, position.y, nearClipPlane);
            Vector3 direction = orthographic ? r * Vector3.forward : r * LocalAt(position.x, position.y, 1f);
            return new Ray(near, direction);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        // z is the depth from the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            return transform.position + transform.rotation * LocalAt(v.x, v.y, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float nx, ny;
            if (orthographic)
            {
                nx = local.x / (orthographicSize * aspect);
                ny = local.y / orthographicSize;
            }
            else
            {
                float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                nx = local.x / (local.z * tan * aspect);
                ny = local.y / (local.z * tan);
            }
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
        }
    }
}
