// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider, CharacterController, Rigidbody, Collision (Unity 4 API): plain world-space shapes.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger { get; set; }

        public PhysicMaterial material { get; set; }

        /// <summary>The Rigidbody this collider belongs to (on its object or a parent), as Unity.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>World centre and half extents (axis-aligned) of the shape.</summary>
        internal virtual void WorldBox(out Vector3 center, out Vector3 extents)
        {
            center = transform.position;
            extents = Vector3.zero;
        }

        /// <summary>Sphere shapes test exactly; the others as boxes.</summary>
        internal virtual bool IsSphere(out Vector3 center, out float radius)
        {
            center = Vector3.zero;
            radius = 0f;
            return false;
        }

        internal static void OrientedBox(Transform t, Vector3 localCenter, Vector3 localSize, out Vector3 center, out Vector3 extents)
        {
            center = t.TransformPoint(localCenter);
            Vector3 s = t.lossyScale;
            Vector3 h = new Vector3(Math.Abs(localSize.x * s.x), Math.Abs(localSize.y * s.y), Math.Abs(localSize.z * s.z)) * 0.5f;
            Quaternion q = t.rotation;
            Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
            extents = new Vector3(
                Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
                Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
                Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
        }

        internal static float MaxAbs(Vector3 v) { return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z))); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        Vector3 m_Size = Vector3.one;
        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override void WorldBox(out Vector3 c, out Vector3 e)
        {
            OrientedBox(transform, center, m_Size, out c, out e);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }

        float m_Radius = 0.5f;
        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override bool IsSphere(out Vector3 c, out float r)
        {
            c = transform.TransformPoint(center);
            r = m_Radius * MaxAbs(transform.lossyScale);
            return true;
        }

        internal override void WorldBox(out Vector3 c, out Vector3 e)
        {
            float r;
            IsSphere(out c, out r);
            e = new Vector3(r, r, r);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        float m_Radius = 0.5f;
        float m_Height = 2f;
        int m_Direction = 1;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        /// <summary>0 = X, 1 = Y, 2 = Z axis.</summary>
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        internal override void WorldBox(out Vector3 c, out Vector3 e)
        {
            float len = Math.Max(m_Height, m_Radius * 2f);
            Vector3 size = new Vector3(m_Radius * 2f, m_Radius * 2f, m_Radius * 2f);
            size[m_Direction < 0 || m_Direction > 2 ? 1 : m_Direction] = len;
            OrientedBox(transform, center, size, out c, out e);
        }
    }

    /// <summary>Meshes are not here: a mesh collider is a unit box (the mesh's bounds are unknown).</summary>
    public class MeshCollider : Collider
    {
        internal override void WorldBox(out Vector3 c, out Vector3 e)
        {
            OrientedBox(transform, Vector3.zero, Vector3.one, out c, out e);
        }
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    /// <summary>A capsule that moves by Move(); it stands on the top of solid colliders below it.</summary>
    public class CharacterController : Collider
    {
        float m_Radius = 0.5f;
        float m_Height = 2f;

        public Vector3 center { get; set; }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        public bool isGrounded { get; private set; }

        internal override void WorldBox(out Vector3 c, out Vector3 e)
        {
            Vector3 size = new Vector3(m_Radius * 2f, Math.Max(m_Height, m_Radius * 2f), m_Radius * 2f);
            OrientedBox(transform, center, size, out c, out e);
        }

        /// <summary>Moves the transform; falling stops on the top of a solid (non-trigger) collider under the capsule.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            CollisionFlags flags = CollisionFlags.None;
            if (!m_Enabled || m_GameObject == null)
            {
                return flags;
            }
            Transform t = transform;
            Vector3 start = t.position;
            Vector3 target = start + motion;
            // Only downward motion is checked, so sideways and upward moves pass through colliders
            // and Sides and Above are never returned; Unity's Move stops the capsule in every
            // direction and reports those flags.
            if (motion.y <= 0f)
            {
                Vector3 c, e;
                WorldBox(out c, out e);
                float bottomNow = c.y - e.y;
                float bottomAfter = bottomNow + motion.y;
                float ground;
                if (Physics.GroundBelow(this, new Vector3(c.x + motion.x, c.y, c.z + motion.z), e, bottomNow + 0.01f, bottomAfter - 0.01f, out ground))
                {
                    target.y = start.y + (ground - bottomNow);
                    flags |= CollisionFlags.Below;
                }
            }
            t.position = target;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            return flags;
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    /// <summary>Plain rigid body: gravity, forces and drag integrate its velocity at each fixed step (no collision response).</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; }
        public float drag { get; set; }
        public bool useGravity { get; set; }
        /// <summary>
        /// There is no setter and no initial value, so the body is never kinematic here and the
        /// early return in Integrate never runs; in Unity, isKinematic can be set.
        /// </summary>
        public bool isKinematic { get; }

        internal Vector3 m_Force;        // accumulated force for the next step
        internal Vector3 m_Acceleration; // accumulated acceleration for the next step

        public Rigidbody()
        {
            mass = 1f;
            useGravity = true;
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: m_Force += force; break;
                case ForceMode.Acceleration: m_Acceleration += force; break;
                case ForceMode.Impulse: velocity += force / Math.Max(mass, 1e-6f); break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
        public void AddRelativeForce(float x, float y, float z, ForceMode mode) { AddRelativeForce(new Vector3(x, y, z), mode); }

        internal void Integrate(float dt)
        {
            if (isKinematic) { m_Force = Vector3.zero; m_Acceleration = Vector3.zero; return; }
            Vector3 acc = m_Force / Math.Max(mass, 1e-6f) + m_Acceleration;
            if (useGravity) acc += Physics.gravity;
            Vector3 v = velocity + acc * dt;
            v *= Math.Max(0f, 1f - drag * dt);
            velocity = v;
            m_Force = Vector3.zero;
            m_Acceleration = Vector3.zero;
            transform.position += v * dt;
        }
    }

    /// <summary>What OnCollisionEnter/Stay/Exit receive: the other collider's object.</summary>
    public class Collision
    {
        internal Collider m_Other;

        /// <summary>
        /// Only the other object and its transform are given here; Unity's Collision also carries
        /// the collider, the rigidbody, the contacts and the relative velocity.
        /// </summary>
        public GameObject gameObject { get { return m_Other != null ? m_Other.gameObject : null; } }
        public Transform transform { get { return m_Other != null ? m_Other.transform : null; } }
    }
}
