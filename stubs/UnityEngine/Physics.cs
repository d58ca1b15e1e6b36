// Stand-in for Unity's physics, plain: sphere colliders only, raycasts against them and trigger contacts after each
// fixed step. No rigid-body dynamics (the game moves its balls itself).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.gameObject.components.Find(c => c is Rigidbody) as Rigidbody;
                    if (r != null) return r;
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center = Vector3.zero;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody r = collider.attachedRigidbody;
                return r != null ? r.transform : collider.transform;
            }
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        // The project's layer names (project settings); set by the start.
        public static void SetLayerName(int layer, string name) { layers[name] = layer; }

        public static int NameToLayer(string layerName)
        {
            int l;
            if (layers.TryGetValue(layerName, out l)) return l;
            int i = Array.IndexOf(builtin, layerName);
            return i;
        }

        internal static void Reset() { layers.Clear(); }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<long> ignored = new HashSet<long>();
        static readonly Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>();

        struct Pair : IEquatable<Pair>
        {
            public SphereCollider a, b;
            public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
            public override int GetHashCode() { return a.GetHashCode() * 31 + b.GetHashCode(); }
        }

        internal static void Reset()
        {
            ignored.Clear();
            contacts.Clear();
            LayerMask.Reset();
        }

        // The project's layer collision matrix.
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add(Key(layer1, layer2));
        }

        static long Key(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }

        static List<SphereCollider> Colliders()
        {
            List<SphereCollider> list = new List<SphereCollider>();
            foreach (GameObject go in Player.AllLive())
                foreach (Component c in go.components)
                    if (c is SphereCollider && ((Collider)c).enabled && !c.destroyed) list.Add((SphereCollider)c);
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return RaycastAll(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            if (d.sqrMagnitude == 0) return hits.ToArray();
            foreach (SphereCollider s in Colliders())
            {
                if ((layerMask & (1 << s.gameObject.layer)) == 0) continue;
                Vector3 oc = origin - s.WorldCenter;
                float r = s.WorldRadius;
                float b = Vector3.Dot(oc, d);
                float c = oc.sqrMagnitude - r * r;
                if (c <= 0) continue; // a ray that starts inside a collider does not hit it
                float disc = b * b - c;
                if (disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0 || t > maxDistance) continue;
                Vector3 p = origin + d * t;
                hits.Add(new RaycastHit { collider = s, point = p, normal = (p - s.WorldCenter).normalized, distance = t });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        // After each fixed step: OnTriggerEnter/Stay/Exit between overlapping spheres when either is a trigger.
        internal static void Step()
        {
            List<SphereCollider> all = Colliders();
            HashSet<Pair> now = new HashSet<Pair>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    SphereCollider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ignored.Contains(Key(a.gameObject.layer, b.gameObject.layer))) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    float r = a.WorldRadius + b.WorldRadius;
                    if ((a.WorldCenter - b.WorldCenter).sqrMagnitude < r * r)
                        now.Add(new Pair { a = a, b = b }); // scene order, so that a run repeats exactly
                }
            List<Pair> gone = new List<Pair>();
            foreach (Pair p in contacts.Keys)
                if (!now.Contains(p)) gone.Add(p);
            foreach (Pair p in gone)
            {
                contacts.Remove(p);
                Send(p, "OnTriggerExit");
            }
            // as Unity: the enter and exit events of the step first, then the stays
            List<Pair> stay = new List<Pair>();
            foreach (Pair p in now)
            {
                if (contacts.ContainsKey(p)) stay.Add(p);
                else { contacts[p] = true; Send(p, "OnTriggerEnter"); }
            }
            foreach (Pair p in stay) Send(p, "OnTriggerStay");
        }

        static void Send(Pair p, string message)
        {
            Deliver(p.a, p.b, message);
            Deliver(p.b, p.a, message);
        }

        static void Deliver(Collider self, Collider other, string message)
        {
            if (self.destroyed || other.destroyed) return;
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody r = self.attachedRigidbody;
            if (r != null && r.gameObject != self.gameObject) targets.Add(r.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled)
                        Player.Invoke((MonoBehaviour)c, message, other);
        }
    }
}
