// Stand-in for UnityEngine.Camera (Unity engine): world space is taken as screen space (one unit a
// pixel), so world<->screen mappings are the identity and viewport points are screen points divided
// by the camera's pixel size. Camera.main is the first enabled camera tagged MainCamera, else one
// named "Main Camera".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> enabledCameras = new List<Camera>();

        [SerializeField] Color m_BackGroundColor = new Color(0.192156866f, 0.3019608f, 0.4745098f, 0f);
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        [SerializeField] Rect m_NormalizedViewPortRect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                foreach (Camera camera in enabledCameras)
                    if (camera != null && camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                        return camera;
                // The fallback to an enabled camera named "Main Camera" belongs to this stub only;
                // Unity's Camera.main looks only for the first enabled camera tagged MainCamera
                // and gives null when there is none.
                foreach (Camera camera in enabledCameras)
                    if (camera != null && camera.isActiveAndEnabled && camera.name == "Main Camera")
                        return camera;
                return null;
            }
        }

        public Color backgroundColor
        {
            get { return m_BackGroundColor; }
            set { m_BackGroundColor = value; }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
            set { m_NearClipPlane = value; }
        }

        // The viewport rectangle on the screen, normalized (0..1).
        public Rect rect
        {
            get { return m_NormalizedViewPortRect; }
            set { m_NormalizedViewPortRect = value; }
        }

        public Rect pixelRect
        {
            get
            {
                Rect r = m_NormalizedViewPortRect;
                return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
            }
        }

        public int pixelHeight
        {
            get { return (int)pixelRect.height; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // The point comes back unchanged, unlike Unity, which projects it through the camera's
            // transform and projection and puts the distance from the camera in z;
            // ScreenToWorldPoint below is the same identity.
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return ScreenToViewportPoint(WorldToScreenPoint(position));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(ViewportToScreenPoint(position));
        }

        // From the point on the near plane along the camera's forward direction.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }

        void OnEnable()
        {
            if (!enabledCameras.Contains(this))
                enabledCameras.Add(this);
        }

        void OnDisable()
        {
            enabledCameras.Remove(this);
        }
    }
}
