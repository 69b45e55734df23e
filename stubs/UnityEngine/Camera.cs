// Stand-in for UnityEngine's Camera: projection settings and a simple screen/world mapping (orthographic, ignoring perspective).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] bool mOrthographic;
        [SerializeField] float mOrthographicSize = 5f;
        [SerializeField] float mFieldOfView = 60f;
        [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public bool orthographic { get { return mOrthographic; } set { mOrthographic = value; } }
        public float orthographicSize { get { return mOrthographicSize; } set { mOrthographicSize = value; } }
        public float fieldOfView { get { return mFieldOfView; } set { mFieldOfView = value; } }
        public Rect rect { get { return mRect; } set { mRect = value; } }

        public Rect pixelRect
        {
            get { return new Rect(mRect.x * Screen.width, mRect.y * Screen.height, mRect.width * Screen.width, mRect.height * Screen.height); }
            set { mRect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

        /// <summary>The enabled, active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Scene.ActiveComponents())
                    if (c is Camera cam && cam.enabled && cam.gameObject.tag == "MainCamera") return cam;
                return null;
            }
        }

        /// <summary>
        /// current always gives main here, while Unity gives the camera that is rendering at that
        /// moment and null outside rendering.
        /// </summary>
        public static Camera current { get { return main; } }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Component c in Scene.ActiveComponents())
                    if (c is Camera cam && cam.enabled) list.Add(cam);
                return list.ToArray();
            }
        }

        /// <summary>
        /// Perspective cameras also map through orthographicSize, so fieldOfView never affects any
        /// conversion, while Unity uses the frustum at the point's depth.
        /// </summary>
        float HalfHeight { get { return mOrthographicSize; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float hh = HalfHeight, hw = hh * aspect;
            return new Vector3((local.x / hw + 1f) * 0.5f, (local.y / hh + 1f) * 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeight, hw = hh * aspect;
            return transform.TransformPoint(new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(position.x * r.width + r.x, position.y * r.height + r.y, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
        }

        /// <summary>
        /// Render does nothing here, while Unity renders the camera at once.
        /// </summary>
        public void Render() { }
    }
}
