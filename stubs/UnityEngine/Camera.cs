// Stand-in for UnityEngine.Camera (the Unity engine is not available here).
namespace UnityEngine
{
    // Real projection with the camera transform: camera space has x right, y up, z forward;
    // viewport runs 0..1 from the bottom left; screen points are pixels of pixelRect; z is the
    // distance along the camera's forward.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, orthographicSize = 5;
        public bool orthographic;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
        public Rect rect = new Rect(0, 0, 1, 1);

        // The enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c && c.enabled && go.activeInHierarchy) return c;
                }
                return null;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        public float aspect { get { Rect r = pixelRect; return r.height > 0 ? r.width / r.height : 1; } }

        // Half extents of the view at distance 1 (perspective) or at any distance (orthographic).
        Vector2 HalfView()
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 h = HalfView();
            float d = orthographic ? 1 : p.z;
            return new Vector3(0.5f + 0.5f * p.x / (d * h.x), 0.5f + 0.5f * p.y / (d * h.y), p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 h = HalfView();
            float d = orthographic ? 1 : position.z;
            Vector3 p = new Vector3((position.x * 2 - 1) * d * h.x, (position.y * 2 - 1) * d * h.y, position.z);
            return transform.position + transform.rotation * p;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        // The ray starts on the near plane; a perspective ray leaves from the camera position.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }
    }
}
