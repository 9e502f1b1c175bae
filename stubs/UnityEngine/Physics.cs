// Stand-in for Unity's cameras and physics: Camera (screen/world mapping of an orthographic camera), Ray, RaycastHit, Physics (nothing is hit), Collider, BoxCollider.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // With no active camera tagged MainCamera, this stub makes a new "Main Camera"
                // object and returns its camera, where Unity returns null.
                var g = Internal.Player.SceneObjects().FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponents<Camera>().Length > 0);
                return g != null ? g.GetComponent<Camera>() : new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            }
        }
        /// <summary>
        /// This is always the main camera here, while Unity gives the camera now rendering and null
        /// outside rendering.
        /// </summary>
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 1f;
        public float nearClipPlane { get; set; } = -10f;
        public float farClipPlane { get; set; } = 10f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var r = pixelRect;
            var local = new Vector3(((p.x - r.x) / r.width * 2f - 1f) * orthographicSize * aspect, ((p.y - r.y) / r.height * 2f - 1f) * orthographicSize, p.z);
            return transform.TransformPoint(local);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var r = pixelRect;
            var l = transform.InverseTransformPoint(w);
            return new Vector3(r.x + (l.x / (orthographicSize * aspect) + 1f) / 2f * r.width, r.y + (l.y / orthographicSize + 1f) / 2f * r.height, l.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) { var r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        /// <summary>
        /// Raycast and RaycastAll never hit anything in this stub, unlike Unity's, which test the
        /// scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask = -1) { hitInfo = default(RaycastHit); return false; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = -1) { return new RaycastHit[0]; }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
}
