// Stand-in for the Unity engine's physics: sphere, box and capsule colliders tested for overlap
// once per fixed step (trigger and collision messages to both sides when one has a Rigidbody),
// a layer collision matrix, ray casts against the colliders, and Rigidbody velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;
        public Vector3 origin;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 direction { get { return dir; } set { dir = value.normalized; } }

        public Vector3 GetPoint(float distance) { return origin + dir * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct LayerMask
    {
        public int value;

        public static int NameToLayer(string layerName) { return Array.IndexOf(EngineHost.LayerNames, layerName); }

    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        internal bool Active { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        internal float Scale
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        /// <summary>The point of this collider nearest to p (p itself when inside).</summary>
        internal abstract Vector3 Closest(Vector3 p);

        /// <summary>The distance along the ray to this collider, or a negative number.</summary>
        internal abstract float Cast(Ray ray);

        internal abstract Vector3 Center { get; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }

        internal float WorldRadius { get { return radius * Scale; } }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - Center;
            return d.magnitude <= WorldRadius ? p : Center + d.normalized * WorldRadius;
        }

        internal override float Cast(Ray ray) { return Physics.CastSphere(ray, Center, WorldRadius); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }

        Vector3 Axis
        {
            get
            {
                Vector3 local = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
                return transform.TransformDirection(local) * Mathf.Max(0f, height / 2f - radius) * Scale;
            }
        }

        Vector3 NearestOnAxis(Vector3 p)
        {
            Vector3 a = Center - Axis, b = Center + Axis, ab = b - a;
            float t = ab.sqrMagnitude < 1e-8f ? 0f : Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude);
            return a + ab * t;
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = NearestOnAxis(p), d = p - c;
            float r = radius * Scale;
            return d.magnitude <= r ? p : c + d.normalized * r;
        }

        internal override float Cast(Ray ray)
        {
            // Marches the ray by the distance to the capsule surface.
            float t = 0f;
            for (int i = 0; i < 64 && t < 1e5f; i++)
            {
                Vector3 p = ray.GetPoint(t);
                float d = Vector3.Distance(p, NearestOnAxis(p)) - radius * Scale;
                if (d < 1e-3f) return t;
                t += d;
            }
            return -1f;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center { get { return transform.TransformPoint(center); } }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p) - center, h = size / 2f;
            Vector3 c = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return transform.TransformPoint(c + center);
        }

        internal override float Cast(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float h = size[i] / 2f;
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < -h || o[i] > h) return -1f;
                    continue;
                }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
            }
            if (tMax < Mathf.Max(tMin, 0f)) return -1f;
            float local = Mathf.Max(tMin, 0f);
            // local is in units of d; d has the world length 1.
            return local;
        }
    }

    public static class Physics
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (layer1 < 0 || layer2 < 0) return;
            ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
        }

        internal static float CastSphere(Ray ray, Vector3 c, float r)
        {
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
            if (q > 0f && b > 0f) return -1f;
            float disc = b * b - q;
            if (disc < 0f) return -1f;
            return Mathf.Max(0f, -b - (float)Math.Sqrt(disc));
        }

        static IEnumerable<Collider> Colliders()
        {
            return EngineHost.ActiveComponents<Collider>().Where(c => c.Active).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                float t = c.Cast(ray);
                // A collider that already holds the ray origin is reported here at distance 0,
                // unlike Unity, whose ray casts do not detect colliders they start inside; and
                // every layer is tested, where Unity's RaycastAll without a mask skips the Ignore
                // Raycast layer.
                if (t >= 0f && t <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) });
            }
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 pa = a.Closest(b.Center);
            Vector3 pb = b.Closest(pa);
            return Vector3.Distance(pa, pb) < 1e-3f || Vector3.Distance(a.Closest(pb), pb) < 1e-3f;
        }

        /// <summary>One fixed step: moves bodies by their velocity, then sends the contact messages.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in EngineHost.ActiveComponents<Rigidbody>().ToArray())
            {
                // Bodies move only by their velocity: useGravity is never read, unlike Unity,
                // which accelerates non-kinematic bodies by Physics.gravity, and nothing pushes
                // overlapping solid colliders apart as Unity's solver does.
                if (!body.isKinematic && body.velocity != Vector3.zero) body.transform.position += body.velocity * Time.fixedDeltaTime;
            }
            Collider[] all = Colliders().ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Any pair with at least one Rigidbody counts, kinematic or not, so two
                    // kinematic bodies get OnCollision messages here, which Unity does not send
                    // for that pair (it sends only trigger messages there).
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (Overlap(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            }
            foreach ((Collider, Collider) pair in now) Send(pair, touching.Contains(pair) ? "Stay" : "Enter");
            foreach ((Collider, Collider) pair in touching.ToArray())
            {
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed) Send(pair, "Exit");
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Tell(pair.a, pair.b, trigger, phase);
            Tell(pair.b, pair.a, trigger, phase);
        }

        static void Tell(Collider self, Collider other, bool trigger, string phase)
        {
            if (self.destroyed || other.destroyed) return;
            object arg = trigger ? (object)other : new Collision { collider = other };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject && !body.destroyed)
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
