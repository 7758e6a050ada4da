// Stand-in for the Unity engine: Camera (main, viewport rect, orthographic size, depth, and the conversions between
// world, viewport and screen points; screen size from Screen). Nothing is rendered.
using System;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// A new camera here starts orthographic with size 5, unlike a Camera component added in
        /// Unity, which starts with a perspective projection.
        /// </summary>
        bool m_Orthographic = true;
        float m_OrthographicSize = 5f, m_FieldOfView = 60f, m_Near = 0.3f, m_Far = 1000f, m_Depth, m_Aspect = -1f;
        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        Color m_BackgroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 0f);
        int m_CullingMask = -1;
        CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;

        // The first enabled camera of an active GameObject tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    foreach (Component c in go.m_Components)
                        if (c is Camera && !c.m_Destroyed && ((Camera)c).enabled) return (Camera)c;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                return Engine.SceneObjects().Where(g => g.activeInHierarchy)
                    .SelectMany(g => g.m_Components.OfType<Camera>().Where(c => !c.m_Destroyed && c.enabled))
                    .OrderBy(c => c.depth).ToArray();
            }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }

        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
        public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }

        // Normalised viewport rect on the screen, clamped to [0,1] as Unity does.
        public Rect rect
        {
            get { return m_Rect; }
            set { m_Rect = Rect.MinMaxRect(Mathf.Clamp01(value.xMin), Mathf.Clamp01(value.yMin), Mathf.Clamp01(value.xMax), Mathf.Clamp01(value.yMax)); }
        }
        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f) return m_Aspect;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { m_Aspect = value; }
        }
        public void ResetAspect() { m_Aspect = -1f; }

        // Half the height of the view at distance z in front of the camera.
        float HalfHeight(float z) { return m_Orthographic ? m_OrthographicSize : Mathf.Abs(z) * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float h = HalfHeight(position.z), w = h * aspect;
            return t.position + t.right * ((position.x - 0.5f) * 2f * w) + t.up * ((position.y - 0.5f) * 2f * h) + t.forward * position.z;
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float z = Vector3.Dot(d, t.forward);
            float h = HalfHeight(z), w = h * aspect;
            if (h == 0f || w == 0f) return new Vector3(0.5f, 0.5f, z);
            return new Vector3(Vector3.Dot(d, t.right) / (2f * w) + 0.5f, Vector3.Dot(d, t.up) / (2f * h) + 0.5f, z);
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width == 0f ? 0f : (position.x - p.x) / p.width, p.height == 0f ? 0f : (position.y - p.y) / p.height, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, m_Near));
            Vector3 direction = m_Orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }
        public Ray ViewportPointToRay(Vector3 position) { return ScreenPointToRay(ViewportToScreenPoint(position)); }
    }
}
