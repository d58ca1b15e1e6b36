// Stand-in for Unity's physics, plain: sphere and box colliders, raycasts against them and trigger contacts between a
// sphere and another collider after each fixed step. No rigid-body dynamics (the game moves its balls itself), only
// gravity on a body the game lets go (not kinematic), which rests on a solid (not trigger) box below it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger; // serialized, as isKinematic: a prefab's copy keeps them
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

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // the point of the box nearest to p (p itself when inside)
        internal Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p) - center, h = size / 2;
            return transform.TransformPoint(center + new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)));
        }

        // where a ray from outside the box enters it: the slabs of the box's own axes
        internal bool Cast(Vector3 origin, Vector3 direction, out float enter)
        {
            Vector3 o = transform.InverseTransformPoint(origin) - center;
            Vector3 v = transform.InverseTransformPoint(origin + direction) - center - o;
            float[] os = { o.x, o.y, o.z }, vs = { v.x, v.y, v.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
            float exit = float.PositiveInfinity;
            enter = float.NegativeInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (vs[i] == 0)
                {
                    if (Math.Abs(os[i]) > hs[i]) return false;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / vs[i], t2 = (hs[i] - os[i]) / vs[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter >= 0 && enter <= exit;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        /// <summary>
        /// Velocity is internal here, so game code cannot read or set it, while Unity's
        /// Rigidbody.velocity is public.
        /// </summary>
        internal Vector3 velocity;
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
            return Array.IndexOf(builtin, layerName);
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
            public Collider a, b;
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
            // Only the two-layer form exists here, and it always ignores the pair; Unity's
            // overload with a bool can also turn it back on. Here it filters only trigger
            // contacts.
            ignored.Add(Key(layer1, layer2));
        }

        static long Key(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Player.AllLive())
                foreach (Component c in go.components)
                    if (c is Collider && ((Collider)c).enabled && !c.destroyed) list.Add((Collider)c);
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
            foreach (Collider collider in Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                float enter;
                BoxCollider box = collider as BoxCollider;
                if (box != null)
                {
                    // Box hits get no normal here (it stays zero); Unity gives the normal of the
                    // face that was hit.
                    if (box.Cast(origin, d, out enter) && enter <= maxDistance)
                        hits.Add(new RaycastHit { collider = box, point = origin + d * enter, distance = enter });
                    continue;
                }
                SphereCollider s = (SphereCollider)collider;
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
            // Hits are sorted nearest first here, and the single Raycast relies on that; Unity's
            // RaycastAll returns its hits in no set order.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        static bool Touch(SphereCollider a, BoxCollider b)
        {
            return (a.WorldCenter - b.ClosestPoint(a.WorldCenter)).sqrMagnitude < a.WorldRadius * a.WorldRadius;
        }

        // a sphere's centre and radius; a box's centre and half diagonal
        static Vector3 Centre(Collider c)
        {
            SphereCollider s = c as SphereCollider;
            return s != null ? s.WorldCenter : c.transform.TransformPoint(((BoxCollider)c).center);
        }

        static float Reach(Collider c)
        {
            SphereCollider s = c as SphereCollider;
            return s != null ? s.WorldRadius : Vector3.Scale(((BoxCollider)c).size, c.transform.lossyScale).magnitude / 2;
        }

        // A body let go falls for the step; on a solid box it comes to rest.
        static void Fall(List<Collider> all, Rigidbody[] bodies)
        {
            for (int i = 0; i < all.Count; i++)
            {
                SphereCollider s = all[i] as SphereCollider;
                Rigidbody body = bodies[i];
                if (s == null || s.isTrigger || body == null) continue;
                if (body.isKinematic)
                {
                    body.velocity = Vector3.zero;
                    continue;
                }
                // Gravity is fixed at 9.81 downward, and only a solid box under the sphere stops
                // it. Other colliders do not block it, unlike Unity's solver.
                body.velocity += new Vector3(0, -9.81f, 0) * Time.fixedDeltaTime;
                body.transform.position += body.velocity * Time.fixedDeltaTime;
                Vector3 c = s.WorldCenter;
                float r = s.WorldRadius;
                for (int j = 0; j < all.Count; j++)
                {
                    BoxCollider box = all[j] as BoxCollider;
                    if (box == null || box.isTrigger || bodies[j] != null) continue;
                    Vector3 p = box.ClosestPoint(c);
                    if (p.y >= c.y || (c - p).sqrMagnitude >= r * r) continue;
                    Vector3 lift = new Vector3(0, r - (c.y - p.y), 0);
                    body.transform.position += lift;
                    c += lift;
                    body.velocity = Vector3.zero;
                }
            }
        }

        // After each fixed step: OnTriggerEnter/Stay/Exit between a sphere and an overlapping collider when either is a
        // trigger.
        internal static void Step()
        {
            List<Collider> all = Colliders();
            Rigidbody[] bodies = all.ConvertAll(c => c.attachedRigidbody).ToArray();
            Fall(all, bodies);
            Vector3[] centres = all.ConvertAll(Centre).ToArray();
            float[] reach = all.ConvertAll(Reach).ToArray();
            HashSet<Pair> now = new HashSet<Pair>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Only pairs with a trigger are checked, so solid pairs raise no
                    // OnCollisionEnter, Stay or Exit here, unlike Unity.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    float r = reach[i] + reach[j];
                    if ((centres[i] - centres[j]).sqrMagnitude >= r * r) continue;
                    if (ignored.Contains(Key(a.gameObject.layer, b.gameObject.layer))) continue;
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null) continue;
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    // Two boxes never raise trigger events here, unlike Unity, where a box trigger
                    // overlapping another box collider does.
                    if (a is BoxCollider && (b is BoxCollider || !Touch((SphereCollider)b, (BoxCollider)a))) continue;
                    if (b is BoxCollider && !Touch((SphereCollider)a, (BoxCollider)b)) continue;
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
            // Only active and enabled scripts get the message here; Unity also sends trigger
            // messages to disabled MonoBehaviours.
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled)
                        Player.Invoke((MonoBehaviour)c, message, other);
        }
    }
}
