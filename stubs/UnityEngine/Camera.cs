// Stand-in for UnityEngine.Camera, Collider and Physics: projection maths for a camera that
// draws nothing, and Physics.Raycast against the colliders' bounds.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        float aspect { get { return (float)Screen.width / Screen.height; } }
        float tanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// <summary>The point in the camera's own space that a viewport point at depth z shows.</summary>
        Vector3 ViewportToLocal(Vector3 v)
        {
            float nx = v.x * 2f - 1f, ny = v.y * 2f - 1f;
            if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, v.z);
            return new Vector3(nx * v.z * tanHalf * aspect, ny * v.z * tanHalf, v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float nx, ny;
            if (orthographic) { nx = v.x / (orthographicSize * aspect); ny = v.y / orthographicSize; }
            else
            {
                float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
                nx = v.x / (z * tanHalf * aspect); ny = v.y / (z * tanHalf);
            }
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, v.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
        public Vector3 ViewportToWorldPoint(Vector3 position) { return transform.position + transform.rotation * ViewportToLocal(position); }
        /// <summary>
        /// The ray starts at the camera's position, or on its own plane when orthographic; Unity's
        /// rays start on the near clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 vp = ScreenToViewportPoint(position);
            if (orthographic)
            {
                Vector3 local = ViewportToLocal(new Vector3(vp.x, vp.y, 0f));
                return new Ray(transform.position + transform.rotation * local, transform.forward);
            }
            return new Ray(transform.position, transform.rotation * ViewportToLocal(new Vector3(vp.x, vp.y, 1f)));
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>The box the collider covers in its own space.</summary>
        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Vector3 c = local.center, e = local.extents;
                Bounds world = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    world.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return world;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
    }

    public static class Physics
    {
        /// <summary>
        /// Each enabled collider is tested by its world bounding box, so a sphere or a rotated box
        /// is hit anywhere in that box, and triggers are skipped. Unity tests the real shapes, hits
        /// triggers under its default settings and leaves out the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            foreach (Object o in Engine.FindObjects(typeof(Collider)))
            {
                Collider c = (Collider)o;
                float d;
                if (!c.enabled || c.isTrigger || !c.bounds.IntersectRay(ray, out d) || d > best) continue;
                best = d; found = true;
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return found;
        }
    }
}
