// Stand-in for the Unity engine (not Unity): Camera projection, rays, colliders and Physics.Raycast.
using System;

namespace UnityEngine
{
    // Pinhole camera looking along its forward, projecting into its pixel rect of the screen.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public int cullingMask = -1;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects(false))
                {
                    if (go.tag != "MainCamera") continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        float Focal() { return pixelRect.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); }

        // z of the result is the distance along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 c = pixelRect.center;
            float f = Focal();
            if (Math.Abs(l.z) < 1e-6f) return new Vector3(c.x, c.y, l.z);
            return new Vector3(c.x + l.x / l.z * f, c.y + l.y / l.z * f, l.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector2 c = pixelRect.center;
            float f = Focal();
            Vector3 d = transform.rotation * new Vector3((pos.x - c.x) / f, (pos.y - c.y) / f, 1f);
            return new Ray(transform.position + d * nearClipPlane, d);
        }
    }

    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get { return o; } set { o = value; } }
        public Vector3 direction { get { return d; } set { d = value.normalized; } }
        public Vector3 GetPoint(float distance) { return o + d * distance; }
        public override string ToString() { return "Origin: " + o + ", Dir: " + d; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        // Distance along the ray to the shape, or false when the ray misses it.
        internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
    }

    // Axis-aligned box in world space at transform.position + center, sized by size times the lossy scale.
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Intersect(Ray ray, out float distance)
        {
            // Rotation is not applied to the box in this stub, unlike Unity's BoxCollider, which
            // turns with its transform.
            Vector3 c = transform.position + center, s = Vector3.Scale(size, transform.lossyScale);
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - Math.Abs(s.x) / 2, c.y - Math.Abs(s.y) / 2, c.z - Math.Abs(s.z) / 2 };
            float[] hi = { c.x + Math.Abs(s.x) / 2, c.y + Math.Abs(s.y) / 2, c.z + Math.Abs(s.z) / 2 };
            // tmin starts at 0, so a ray whose origin lies inside the box hits it at distance 0.
            // Unity's Physics.Raycast does not report colliders that contain the ray's origin.
            float tmin = 0, tmax = float.PositiveInfinity;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }

    public static class Physics
    {
        // The nearest enabled collider on an active scene object whose layer is in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            float best = maxDistance;
            foreach (GameObject go in Engine.SceneObjects(false))
            {
                if ((layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    float t;
                    if (col == null || col.destroyed || !col.enabled || !col.Intersect(ray, out t) || t > best) continue;
                    if (found && t == best) continue;
                    best = t;
                    found = true;
                    hitInfo = new RaycastHit { collider = col, point = ray.GetPoint(t), distance = t };
                }
            }
            return found;
        }
    }
}
