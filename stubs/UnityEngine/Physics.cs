// Stand-in for the Unity engine: colliders as axis-aligned boxes in world units, raycasts,
// overlap tests, trigger messages and Rigidbody velocity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool enabledFlag = true;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isTrigger;

        // The world-space box this collider covers.
        internal virtual void WorldBox(out Vector3 min, out Vector3 max) { min = max = transform.position; }

        internal bool Live { get { return enabledFlag && !destroyed && go.activeInHierarchy && !go.IsAsset; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!Live) return false;
            WorldBox(out Vector3 min, out Vector3 max);
            if (!Physics.RayBox(ray.origin, ray.direction, min, max, out float t) || t > maxDistance) return false;
            hitInfo = new RaycastHit(this, t);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(center);
            Vector3 s = t.lossyScale;
            Vector3 e = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            // Extents of the rotated box along the world axes.
            Quaternion q = t.rotation;
            // The rotated box is widened to the axis-aligned box that encloses it, so a rotated
            // BoxCollider covers more space here than in Unity, which tests the oriented box
            // itself.
            Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
            Vector3 w = new Vector3(
                Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
                Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
                Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
            min = c - w; max = c + w;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        Collider hitCollider;
        public float distance;
        internal RaycastHit(Collider c, float distance) { hitCollider = c; this.distance = distance; }
        public Collider collider { get { return hitCollider; } }
        public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
    }

    public static class Physics
    {
        const float Touch = 1e-4f;

        const int IgnoreRaycastLayer = 2;

        static IEnumerable<Collider> LiveColliders()
        {
            foreach (Collider c in Runtime.colliders.ToArray()) if (c.Live) yield return c;
        }

        // What queries see: all but the Ignore Raycast layer, triggers included.
        static IEnumerable<Collider> Queried()
        {
            foreach (Collider c in LiveColliders())
                if (c.go.layer != IgnoreRaycastLayer) yield return c;
        }

        // Entry distance of a ray into a box; a ray starting inside the box does not hit it.
        internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] <= min[i] + Touch || o[i] >= max[i] - Touch) return false;
                    continue;
                }
                double t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { double s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
            }
            if (tmax < tmin || tmin < 0) return false;
            t = (float)tmin;
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f) return false;
            bool any = false;
            foreach (Collider c in Queried())
            {
                c.WorldBox(out Vector3 min, out Vector3 max);
                if (RayBox(origin, dir, min, max, out float t) && t <= maxDistance && (!any || t < hitInfo.distance))
                {
                    hitInfo = new RaycastHit(c, t);
                    any = true;
                }
            }
            return any;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new List<Collider>();
            foreach (Collider c in Queried())
            {
                c.WorldBox(out Vector3 min, out Vector3 max);
                float d2 = 0f;
                for (int i = 0; i < 3; i++)
                {
                    float v = position[i] < min[i] ? min[i] - position[i] : position[i] > max[i] ? position[i] - max[i] : 0f;
                    d2 += v * v;
                }
                if (d2 <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            for (int i = 0; i < 3; i++)
                if (amin[i] >= bmax[i] - Touch || bmin[i] >= amax[i] - Touch) return false;
            return true;
        }

        // Pairs that overlapped at the last step, in the order they started.
        static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();

        internal static void Reset() { touching = new List<(Collider, Collider)>(); }

        // One physics step: rigidbodies move by their velocity, then trigger messages are sent.
        internal static void Step(float dt)
        {
            // Bodies move only by their velocity, with no gravity, drag or collision response,
            // unlike a non-kinematic Unity Rigidbody.
            foreach (Rigidbody rb in Runtime.rigidbodies.ToArray())
                if (!rb.destroyed && rb.gameObject.activeInHierarchy && !rb.gameObject.IsAsset)
                    rb.transform.position += rb.velocity * dt;

            var live = new List<Collider>(LiveColliders());
            var boxes = new (Vector3 min, Vector3 max)[live.Count];
            var bodies = new Rigidbody[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                live[i].WorldBox(out Vector3 mn, out Vector3 mx);
                boxes[i] = (mn, mx);
                bodies[i] = live[i].GetComponentInParent<Rigidbody>();
            }
            var now = new HashSet<(Collider, Collider)>();
            var before = new HashSet<(Collider, Collider)>(touching);
            var started = new List<(Collider, Collider)>();
            // Any two overlapping colliders with at least one trigger form a pair here, with no
            // Rigidbody needed, while Unity sends trigger messages only when at least one of the
            // two has a Rigidbody.
            for (int i = 0; i < live.Count; i++)
            {
                if (!live[i].isTrigger) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    // Colliders of one object, or of one Rigidbody, do not meet.
                    if (i == j || (live[j].isTrigger && j < i) || live[i].go == live[j].go) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (!Overlap(boxes[i].min, boxes[i].max, boxes[j].min, boxes[j].max)) continue;
                    var pair = Key(live[i], live[j]);
                    if (now.Add(pair) && !before.Contains(pair)) started.Add(pair);
                }
            }
            var previous = touching;
            touching = new List<(Collider, Collider)>();
            foreach (var pair in previous)
            {
                if (now.Contains(pair)) { touching.Add(pair); Send(pair, "OnTriggerStay"); }
                else Send(pair, "OnTriggerExit");
            }
            foreach (var pair in started) { touching.Add(pair); Send(pair, "OnTriggerEnter"); }
        }

        static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.GetInstanceID() <= b.GetInstanceID() ? (a, b) : (b, a);
        }

        static void Send((Collider a, Collider b) pair, string message)
        {
            SendTo(pair.a, pair.b, message);
            SendTo(pair.b, pair.a, message);
        }

        // Unity sends trigger messages to every script on the object, enabled or not.
        static void SendTo(Collider self, Collider other, string message)
        {
            if (self.destroyed || !self.go.activeInHierarchy) return;
            foreach (Component c in self.go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Runtime.Call(mb, message, other);
        }
    }
}
