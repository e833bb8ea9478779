// Stand-in for UnityEngine's 3D and 2D physics (colliders, Physics, Physics2D, trigger messages), from collider bounds (Unity is not on these machines).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colliders are reduced to world axis-aligned boxes built from the transform. Physics and
    /// Physics2D queries scan World's eligible colliders for these boxes. StepTriggers compares
    /// each step's overlapping pairs with the previous step's set in overlaps to send Enter, Stay
    /// and Exit messages.
    /// </summary>
    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        // The world axis-aligned box around the 8 transformed corners (scale and rotation of the hierarchy included).
        public override Bounds bounds
        {
            get
            {
                Vector3 h = m_Size * 0.5f;
                var b = new Bounds(transform.TransformPoint(m_Center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(m_Center + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
                return b;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        Vector2 m_Offset = Vector2.zero;

        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(m_Offset), Vector3.zero); } }

        // x and y only, as Unity's 2D physics.
        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        // The box around the 4 transformed corners, on the plane z = transform.position.z (size z = 0).
        public override Bounds bounds
        {
            get
            {
                Vector2 h = m_Size * 0.5f, o = offset;
                Vector3 c = transform.TransformPoint(o);
                var b = new Bounds(new Vector3(c.x, c.y, 0f), Vector3.zero);
                for (int i = 0; i < 4; i++)
                {
                    Vector3 p = transform.TransformPoint(new Vector3(o.x + ((i & 1) != 0 ? h.x : -h.x), o.y + ((i & 2) != 0 ? h.y : -h.y), 0f));
                    b.Encapsulate(new Vector3(p.x, p.y, 0f));
                }
                b.center = new Vector3(b.center.x, b.center.y, transform.position.z);
                return b;
            }
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point, m_Normal;
        internal float m_Distance;

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Cast(ray, 0f, out hitInfo, Mathf.Infinity); }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo) { return Cast(ray, radius, out hitInfo, Mathf.Infinity); }

        // Nearest enabled collider on an active object whose box (grown by the radius) the ray meets.
        // As in Unity, a collider that already contains the ray's start is not reported.
        static bool Cast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (var c in World.Colliders3D())
            {
                // The ray is tested against the world axis-aligned bounds, grown by the radius for
                // SphereCast, so a rotated box or a sweep past a corner can report a hit that
                // Unity, which tests the collider's real shape, would not.
                Bounds b = c.bounds;
                if (radius > 0f) b.Expand(radius * 2f);
                if (b.Contains(ray.origin)) continue;
                float d;
                if (!b.IntersectRay(ray, out d) || d > maxDistance || d >= best) continue;
                best = d;
                hitInfo.m_Collider = c;
                hitInfo.m_Distance = d;
                hitInfo.m_Point = ray.GetPoint(d);
                // The normal is the reversed ray direction, not the normal of the face that was
                // hit as Unity reports it.
                hitInfo.m_Normal = -ray.direction;
            }
            return hitInfo.m_Collider != null;
        }
    }

    public static class Physics2D
    {
        // An enabled 2D collider on an active object containing the point (x, y). When several contain it, the one
        // with the lowest transform z wins (what Unity's documentation says of OverlapPoint); on equal z, the one
        // created first.
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D best = null;
            float bestZ = float.PositiveInfinity;
            foreach (var c in World.Colliders2D())
            {
                if (!c.OverlapPoint(point)) continue;
                float z = c.transform.position.z;
                if (best == null || z < bestZ) { best = c; bestZ = z; }
            }
            return best;
        }
    }

    internal static partial class World
    {
        struct Pair : IEquatable<Pair>
        {
            public readonly Component A, B;
            public Pair(Component a, Component b) { A = a; B = b; }
            public bool Equals(Pair o) { return ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B); }
            public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
            public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(A) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(B); }
        }

        static HashSet<Pair> overlaps = new HashSet<Pair>();

        static bool Eligible(Component c)
        {
            if (c.m_Destroyed || c.m_GameObject == null || !c.m_GameObject.IsLive || !c.m_GameObject.activeInHierarchy) return false;
            var c3 = c as Collider;
            if (c3 != null) return c3.enabled;
            var c2 = c as Collider2D;
            return c2 != null && c2.enabled;
        }

        internal static List<Collider> Colliders3D()
        {
            var list = new List<Collider>();
            foreach (var c in components) if (c is Collider && Eligible(c)) list.Add((Collider)c);
            return list;
        }

        internal static List<Collider2D> Colliders2D()
        {
            var list = new List<Collider2D>();
            foreach (var c in components) if (c is Collider2D && Eligible(c)) list.Add((Collider2D)c);
            return list;
        }

        // Any overlap of two enabled colliders (3D with 3D, 2D with 2D) on different objects counts, trigger or not.
        internal static void StepTriggers()
        {
            var current = new List<Pair>();
            var c3 = Colliders3D();
            for (int i = 0; i < c3.Count; i++)
                for (int j = i + 1; j < c3.Count; j++)
                    if (!ReferenceEquals(c3[i].m_GameObject, c3[j].m_GameObject) && c3[i].bounds.Intersects(c3[j].bounds))
                        current.Add(new Pair(c3[i], c3[j]));
            var c2 = Colliders2D();
            for (int i = 0; i < c2.Count; i++)
                for (int j = i + 1; j < c2.Count; j++)
                    if (!ReferenceEquals(c2[i].m_GameObject, c2[j].m_GameObject) && Overlap2D(c2[i].bounds, c2[j].bounds))
                        current.Add(new Pair(c2[i], c2[j]));

            var previous = overlaps;
            overlaps = new HashSet<Pair>(current);
            foreach (var p in current)
                SendTrigger(p, previous.Contains(p) ? "Stay" : "Enter");
            foreach (var p in previous)
                if (!overlaps.Contains(p) && Eligible(p.A) && Eligible(p.B)) SendTrigger(p, "Exit");
        }

        static bool Overlap2D(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }

        static void SendTrigger(Pair p, string kind)
        {
            bool is2D = p.A is Collider2D;
            string message = "OnTrigger" + kind + (is2D ? "2D" : "");
            SendTriggerTo(p.A, p.B, message);
            SendTriggerTo(p.B, p.A, message);
        }

        // As in Unity, trigger messages reach disabled behaviours too (of an active object).
        static void SendTriggerTo(Component self, Component other, string message)
        {
            if (self.m_Destroyed || other.m_Destroyed || !self.m_GameObject.activeInHierarchy) return;
            foreach (var c in self.m_GameObject.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed || !mb.m_Awoken) continue;
                Call(mb, message, other, true);
            }
        }

        internal static void ClearOverlaps() { overlaps.Clear(); }
    }
}
