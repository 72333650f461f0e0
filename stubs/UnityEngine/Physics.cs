// Stand-in for UnityEngine.Physics and RaycastHit (Unity 4 API): ray and sphere tests against colliders; trigger/collision messages each fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Tests rays and spheres against the enabled colliders of live scene objects. Every collider
    /// that is not a sphere is treated as an axis-aligned world box, unlike Unity, which uses the
    /// real rotated box, capsule or mesh. Each fixed step, Simulate integrates rigid bodies and
    /// finds overlapping pairs that have a body on at least one side. It compares them with the
    /// previous step's pairs, kept in s_Contacts, to send Enter, Stay and Exit messages. Simulate
    /// itself pushes no overlapping pair apart, unlike Unity.
    /// </summary>
    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
        /// <summary>
        /// Read-only here, unlike Unity, where gravity can also be set; it stays at -9.81 on y.
        /// </summary>
        public static Vector3 gravity
        {
            get { return s_Gravity; }
        }

        static readonly HashSet<long> s_Ignored = new HashSet<long>();
        static Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();

        class Contact
        {
            public Collider A;
            public Collider B;
            public bool Trigger;
        }

        static long PairKey(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            if (x > y) { int t = x; x = y; y = t; }
            return ((long)x << 32) | (uint)y;
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null) return;
            long k = PairKey(collider1, collider2);
            if (ignore) s_Ignored.Add(k);
            else s_Ignored.Remove(k);
        }

        /// <summary>Enabled colliders of active scene objects.</summary>
        internal static List<Collider> LiveColliders()
        {
            List<Collider> res = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.m_Live) continue;
                foreach (Component c in go.m_Components)
                {
                    Collider col = c as Collider;
                    if (col != null && !col.m_Destroyed && col.m_Enabled) res.Add(col);
                }
            }
            return res;
        }

        static bool InMask(Collider c, int layerMask)
        {
            return (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        // ---- ray casts ----

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
        }

        /// <summary>Nearest collider hit by the ray within distance (layers in layerMask).</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
            if (hits.Length == 0) return false;
            hitInfo = hits[0];
            return true;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            List<RaycastHit> res = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f) return res.ToArray();
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                float t;
                if (!RayShape(c, origin, dir, out t) || t > distance) continue;
                RaycastHit h = new RaycastHit();
                h.m_Collider = c;
                h.distance = t;
                h.point = origin + dir * t;
                res.Add(h);
            }
            // Hits come sorted nearest first here, unlike Unity, whose RaycastAll returns them in
            // no set order.
            res.Sort((a, b) => a.distance.CompareTo(b.distance));
            return res.ToArray();
        }

        static bool RayShape(Collider c, Vector3 o, Vector3 d, out float t)
        {
            Vector3 sc;
            float sr;
            if (c.IsSphere(out sc, out sr))
            {
                Vector3 m = o - sc;
                float b = Vector3.Dot(m, d);
                float cc = Vector3.Dot(m, m) - sr * sr;
                t = 0f;
                // as in Unity, a ray that starts inside (or on) the shape does not hit it
                if (cc <= 0f) return false;
                if (b > 0f) return false;
                float disc = b * b - cc;
                if (disc < 0f) return false;
                t = Math.Max(0f, -b - (float)Math.Sqrt(disc));
                return true;
            }
            Vector3 center, ext;
            c.WorldBox(out center, out ext);
            return RayBox(o, d, center - ext, center + ext, out t);
        }

        static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tHit)
        {
            float tmin = 0f, tmax = float.PositiveInfinity;
            int axis = -1;
            tHit = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float inv = 1f / d[i];
                float t1 = (min[i] - o[i]) * inv, t2 = (max[i] - o[i]) * inv;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            // the origin lies inside (or on) the box: as in Unity, a ray does not hit a collider it starts in
            if (axis < 0) return false;
            tHit = tmin;
            return true;
        }

        /// <summary>Colliders touching the sphere (boxes by their world box).</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> res = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                if (SphereTouches(c, position, radius)) res.Add(c);
            }
            return res.ToArray();
        }

        static bool SphereTouches(Collider c, Vector3 p, float r)
        {
            Vector3 sc;
            float sr;
            if (c.IsSphere(out sc, out sr)) return (sc - p).sqrMagnitude <= (sr + r) * (sr + r);
            Vector3 center, ext;
            c.WorldBox(out center, out ext);
            Vector3 min = center - ext, max = center + ext;
            Vector3 q = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
            return (q - p).sqrMagnitude <= r * r;
        }

        /// <summary>Top of the highest solid collider under the box between the two heights (CharacterController.Move).</summary>
        internal static bool GroundBelow(Collider self, Vector3 center, Vector3 ext, float fromY, float toY, out float groundY)
        {
            groundY = float.NegativeInfinity;
            bool found = false;
            foreach (Collider c in LiveColliders())
            {
                if (ReferenceEquals(c, self) || c.isTrigger) continue;
                if (s_Ignored.Contains(PairKey(self, c))) continue;
                if (c.transform.IsChildOf(self.transform)) continue;
                Vector3 cc, ce;
                c.WorldBox(out cc, out ce);
                if (Math.Abs(cc.x - center.x) > ce.x + ext.x || Math.Abs(cc.z - center.z) > ce.z + ext.z) continue;
                float top = cc.y + ce.y;
                if (top <= fromY && top >= toY && top > groundY)
                {
                    groundY = top;
                    found = true;
                }
            }
            return found;
        }

        // ---- the fixed step ----

        /// <summary>Integrates rigid bodies, then sends OnTrigger*/OnCollision* for pairs that started, stay or ended touching.</summary>
        internal static void Simulate(float dt)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.m_Live) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null) rb.Integrate(dt);
            }

            List<Collider> cols = LiveColliders();
            int n = cols.Count;
            Shape[] shapes = new Shape[n];
            for (int i = 0; i < n; i++) shapes[i] = new Shape(cols[i]);
            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            for (int i = 0; i < n; i++)
            {
                Collider a = cols[i];
                Shape sa = shapes[i];
                for (int j = i + 1; j < n; j++)
                {
                    Collider b = cols[j];
                    Shape sb = shapes[j];
                    if (ReferenceEquals(a.m_GameObject, b.m_GameObject)) continue;
                    // Unity needs a rigid body (or character controller) on one side to report a contact
                    if (!sa.HasBody && !sb.HasBody) continue;
                    if (sa.Body != null && ReferenceEquals(sa.Body, sb.Body)) continue;
                    if (!Shape.Overlap(sa, sb)) continue;
                    long key = PairKey(a, b);
                    if (s_Ignored.Contains(key)) continue;
                    Contact ct = new Contact();
                    ct.A = a;
                    ct.B = b;
                    ct.Trigger = a.isTrigger || b.isTrigger;
                    now[key] = ct;
                }
            }

            List<KeyValuePair<Contact, string>> events = new List<KeyValuePair<Contact, string>>();
            foreach (KeyValuePair<long, Contact> kv in now)
            {
                bool stay = s_Contacts.ContainsKey(kv.Key);
                events.Add(new KeyValuePair<Contact, string>(kv.Value, stay ? "Stay" : "Enter"));
            }
            foreach (KeyValuePair<long, Contact> kv in s_Contacts)
            {
                if (now.ContainsKey(kv.Key)) continue;
                Contact ct = kv.Value;
                // as in Unity 4, no exit message when a side was destroyed or switched off
                if (!ct.A || !ct.B || !ct.A.m_Enabled || !ct.B.m_Enabled || !ct.A.gameObject.m_Live || !ct.B.gameObject.m_Live) continue;
                events.Add(new KeyValuePair<Contact, string>(ct, "Exit"));
            }
            s_Contacts = now;

            foreach (KeyValuePair<Contact, string> ev in events)
            {
                Contact ct = ev.Key;
                if (ct.Trigger)
                {
                    string m = "OnTrigger" + ev.Value;
                    Deliver(ct.A, m, ct.B);
                    Deliver(ct.B, m, ct.A);
                }
                else
                {
                    string m = "OnCollision" + ev.Value;
                    Deliver(ct.A, m, MakeCollision(ct.B, ct.A));
                    Deliver(ct.B, m, MakeCollision(ct.A, ct.B));
                }
            }
        }

        /// <summary>A collider's world shape, worked out once per step.</summary>
        struct Shape
        {
            public bool Sphere;
            public Vector3 Center;
            public Vector3 Extents;
            public float Radius;
            public Rigidbody Body;
            public bool HasBody;

            public Shape(Collider c)
            {
                Sphere = c.IsSphere(out Center, out Radius);
                c.WorldBox(out Center, out Extents);
                Body = c.attachedRigidbody;
                HasBody = Body != null || c is CharacterController;
            }

            public static bool Overlap(Shape a, Shape b)
            {
                if (Math.Abs(a.Center.x - b.Center.x) > a.Extents.x + b.Extents.x ||
                    Math.Abs(a.Center.y - b.Center.y) > a.Extents.y + b.Extents.y ||
                    Math.Abs(a.Center.z - b.Center.z) > a.Extents.z + b.Extents.z) return false;
                if (a.Sphere && b.Sphere) return (a.Center - b.Center).sqrMagnitude <= (a.Radius + b.Radius) * (a.Radius + b.Radius);
                if (a.Sphere) return BoxSphere(b, a);
                if (b.Sphere) return BoxSphere(a, b);
                return true;
            }

            static bool BoxSphere(Shape box, Shape sphere)
            {
                Vector3 min = box.Center - box.Extents, max = box.Center + box.Extents, p = sphere.Center;
                Vector3 q = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
                return (q - p).sqrMagnitude <= sphere.Radius * sphere.Radius;
            }
        }

        static Collision MakeCollision(Collider other, Collider self)
        {
            Collision c = new Collision();
            c.m_Other = other;
            return c;
        }

        /// <summary>The message goes to the collider's object and, if different, its rigid body's object (scripts disabled or not).</summary>
        static void Deliver(Collider self, string method, object arg)
        {
            if (!self) return;
            GameObject go = self.gameObject;
            Messages.Send(go, method, arg, true);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.gameObject, go)) Messages.Send(rb.gameObject, method, arg, true);
        }

        internal static void Reset()
        {
            s_Ignored.Clear();
            s_Contacts = new Dictionary<long, Contact>();
            s_Gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
