// Stand-in for the Unity engine: Physics2D (the fixed-step simulation of bodies against box and circle colliders,
// trigger and collision messages, ray and overlap queries), RaycastHit2D, Collision2D and ContactPoint2D.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>
    /// Simulate steps each live body once, parents first, and then compares the pairs touching now
    /// with those of the previous step to send Enter, Stay and Exit messages. Unlike Unity's
    /// solver, there is no bounce, friction, momentum passed between bodies or joint constraint. A
    /// dynamic body is only pushed out of the solid colliders it overlaps, and it loses the part of
    /// its velocity that points into them. Shapes carry no rotation, so boxes stay axis-aligned for
    /// contacts and queries, whatever the collider's rotation.
    /// </summary>
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        const float Skin = 0.005f;   // a gap this small still counts as touching

        static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
        static readonly List<Joint2D> s_Joints = new List<Joint2D>();
        static readonly int[] s_IgnoredLayers = new int[32];
        static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();
        static Dictionary<(int, int, bool), Pair> s_Contacts = new Dictionary<(int, int, bool), Pair>();
        static HashSet<long> s_JointPairs = new HashSet<long>();

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;

        internal static void ResetState()
        {
            s_Colliders.Clear(); s_Bodies.Clear(); s_Joints.Clear();
            Array.Clear(s_IgnoredLayers, 0, 32);
            s_IgnoredPairs.Clear(); s_Contacts.Clear(); s_JointPairs.Clear();
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = true;
            queriesStartInColliders = true;
        }

        internal static void Register(Collider2D c) { s_Colliders.Add(c); }
        internal static void Register(Rigidbody2D b) { s_Bodies.Add(b); }
        internal static void Register(Joint2D j) { s_Joints.Add(j); }

        // ---- ignore rules

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { s_IgnoredLayers[layer1] |= 1 << layer2; s_IgnoredLayers[layer2] |= 1 << layer1; }
            else { s_IgnoredLayers[layer1] &= ~(1 << layer2); s_IgnoredLayers[layer2] &= ~(1 << layer1); }
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (s_IgnoredLayers[layer1] & (1 << layer2)) != 0; }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) s_IgnoredPairs.Add(Key(collider1, collider2)); else s_IgnoredPairs.Remove(Key(collider1, collider2));
        }
        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) { return s_IgnoredPairs.Contains(Key(collider1, collider2)); }

        static long Key(Object a, Object b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        static bool Ignored(Entry a, Entry b, bool trigger)
        {
            if (GetIgnoreLayerCollision(a.collider.gameObject.layer, b.collider.gameObject.layer)) return true;
            if (s_IgnoredPairs.Count > 0 && s_IgnoredPairs.Contains(Key(a.collider, b.collider))) return true;
            return !trigger && a.body != null && b.body != null && s_JointPairs.Contains(Key(a.body, b.body));
        }

        // ---- the simulation

        class Entry { public Collider2D collider; public Rigidbody2D body; public Shape shape; public bool solid; }
        class Pair { public Entry a, b; public bool trigger; public Vector2 normal, point; }

        internal static void Simulate(float dt)
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed || (c.m_GameObject != null && c.m_GameObject.m_Destroyed));
            s_Bodies.RemoveAll(b => b.m_Destroyed || (b.m_GameObject != null && b.m_GameObject.m_Destroyed));
            s_Joints.RemoveAll(j => j.m_Destroyed || (j.m_GameObject != null && j.m_GameObject.m_Destroyed));

            s_JointPairs = new HashSet<long>();
            foreach (Joint2D j in s_Joints)
            {
                if (!j.IsLive || j.enableCollision || j.connectedBody == null) continue;
                Rigidbody2D body = j.GetComponent<Rigidbody2D>();
                if (body != null) s_JointPairs.Add(Key(body, j.connectedBody));
            }

            List<Entry> entries = LiveEntries();
            var own = new Dictionary<Rigidbody2D, List<Entry>>();
            foreach (Entry e in entries)
                if (e.body != null)
                {
                    List<Entry> list;
                    if (!own.TryGetValue(e.body, out list)) own[e.body] = list = new List<Entry>();
                    list.Add(e);
                }

            // Parents first; each body moves from where it was at the step's start, so it does not inherit its parent's move.
            var bodies = s_Bodies.Where(b => b.IsLive).OrderBy(b => Depth(b.transform)).ToList();
            var starts = bodies.Select(b => b.transform.position).ToList();
            for (int i = 0; i < bodies.Count; i++)
            {
                List<Entry> mine;
                own.TryGetValue(bodies[i], out mine);
                Step(bodies[i], starts[i], mine ?? new List<Entry>(), entries, dt);
            }

            foreach (Entry e in entries) e.shape = e.collider.GetShape();
            UpdateContacts(entries);
        }

        static List<Entry> LiveEntries()
        {
            var entries = new List<Entry>();
            foreach (Collider2D c in s_Colliders)
                if (c.IsLive) entries.Add(new Entry { collider = c, body = c.attachedRigidbody, shape = c.GetShape(), solid = !c.isTrigger });
            return entries;
        }

        static int Depth(Transform t) { int d = 0; for (; t.parent != null; t = t.parent) d++; return d; }

        static void Step(Rigidbody2D body, Vector3 start, List<Entry> mine, List<Entry> all, float dt)
        {
            Transform t = body.transform;
            Vector2 force = body.m_Force; float torque = body.m_Torque;
            body.m_Force = Vector2.zero; body.m_Torque = 0f;
            if (body.m_Sleeping) return;

            Vector2 v = body.velocity; float w = body.angularVelocity;
            Vector2 moved;
            if (body.m_MoveTarget.HasValue)
            {
                moved = body.m_MoveTarget.Value - (Vector2)start;
                body.m_MoveTarget = null;
            }
            else
            {
                if (body.IsDynamic)
                {
                    v += gravity * body.gravityScale * dt + force / body.mass * dt;
                    // Torque is divided by mass, where Unity divides it by the body's rotational
                    // inertia. The result is turned into degrees per second, so a torque of 1 on a
                    // body of mass 2 over a 0.02 s step adds about 0.57 degrees per second.
                    w += torque / body.mass * Mathf.Rad2Deg * dt;
                    v *= 1f / (1f + body.drag * dt);
                    w *= 1f / (1f + body.angularDrag * dt);
                }
                moved = v * dt;
            }
            t.position = new Vector3(start.x + moved.x, start.y + moved.y, start.z);
            if (!body.freezeRotation && w * dt != 0f) t.rotation = Quaternion.Euler(0f, 0f, w * dt) * t.rotation;
            else if (body.freezeRotation) w = 0f;

            if (body.IsDynamic)
            {
                foreach (Entry e in mine) e.shape = e.collider.GetShape();
                foreach (Entry e in mine)
                {
                    if (!e.solid) continue;
                    foreach (Entry o in all)
                    {
                        if (!o.solid || ReferenceEquals(o.body, body) || Ignored(e, o, false)) continue;
                        Vector2 n, point; float depth;
                        if (!Contact(e.shape, o.shape, moved, out n, out depth, out point) || depth <= 0f) continue;
                        Vector2 push = n * depth;
                        t.position += (Vector3)push;
                        foreach (Entry m in mine) m.shape.center += push;
                        float vn = Vector2.Dot(v, n);
                        // Only the velocity into the surface is removed: a body moving at (3, -4)
                        // onto a floor with normal (0, 1) keeps (3, 0). Unity would also apply the
                        // material's bounciness and friction.
                        if (vn < 0f) v -= n * vn;
                    }
                }
            }
            body.SetVelocity(v, w);
        }

        static void UpdateContacts(List<Entry> entries)
        {
            var current = new Dictionary<(int, int, bool), Pair>();
            for (int i = 0; i < entries.Count; i++)
                for (int j = i + 1; j < entries.Count; j++)
                {
                    Entry a = entries[i], b = entries[j];
                    if (a.body == null && b.body == null || ReferenceEquals(a.body, b.body)) continue;
                    bool trigger = !a.solid || !b.solid;
                    if (!trigger && !(a.body != null && a.body.IsDynamic) && !(b.body != null && b.body.IsDynamic)) continue;
                    if (Ignored(a, b, trigger)) continue;
                    Vector2 n, point; float depth;
                    if (!Contact(a.shape, b.shape, Vector2.zero, out n, out depth, out point)) continue;
                    if (trigger ? depth <= 0f : depth < -Skin) continue;
                    if (a.collider.GetInstanceID() > b.collider.GetInstanceID()) { Entry s = a; a = b; b = s; n = -n; }
                    // Each pair reports a single contact point at the middle of the overlap. Unity
                    // can report two points for box edges.
                    current[(a.collider.GetInstanceID(), b.collider.GetInstanceID(), trigger)] = new Pair { a = a, b = b, trigger = trigger, normal = n, point = point };
                }

            Dictionary<(int, int, bool), Pair> previous = s_Contacts;
            s_Contacts = current;
            foreach (var kv in current) Send(kv.Value, previous.ContainsKey(kv.Key) ? "Stay" : "Enter");
            foreach (var kv in previous) if (!current.ContainsKey(kv.Key)) Send(kv.Value, "Exit");
        }

        static void Send(Pair p, string phase)
        {
            string message = (p.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            SendSide(p.a, p.b, message, p.trigger, p.point, p.normal);
            SendSide(p.b, p.a, message, p.trigger, p.point, -p.normal);
        }

        // Tells one side's GameObject (and its body's GameObject, if another) about the other collider.
        static void SendSide(Entry self, Entry other, string message, bool trigger, Vector2 point, Vector2 normal)
        {
            object arg = other.collider;
            if (!trigger)
            {
                Vector2 vSelf = self.body != null ? self.body.velocity : Vector2.zero, vOther = other.body != null ? other.body.velocity : Vector2.zero;
                var contact = new ContactPoint2D { point = point, normal = normal, collider = other.collider, otherCollider = self.collider };
                arg = new Collision2D { collider = other.collider, otherCollider = self.collider, rigidbody = other.body, contacts = new[] { contact }, relativeVelocity = vOther - vSelf };
            }
            Deliver(self.collider.gameObject, message, arg);
            if (self.body != null && !ReferenceEquals(self.body.gameObject, self.collider.gameObject)) Deliver(self.body.gameObject, message, arg);
        }

        static void Deliver(GameObject go, string message, object arg)
        {
            if (go != null && go.activeInHierarchy) Engine.SendEngineMessage(go, message, arg);
        }

        // ---- shapes

        internal struct Shape
        {
            public bool circle;
            public Vector2 center, half;
            public float radius;

            public static Shape Box(Vector2 center, Vector2 half) { return new Shape { center = center, half = half }; }
            public static Shape Circle(Vector2 center, float radius) { return new Shape { circle = true, center = center, radius = radius, half = new Vector2(radius, radius) }; }

            public bool Contains(Vector2 p)
            {
                Vector2 d = p - center;
                return circle ? d.sqrMagnitude <= radius * radius : Math.Abs(d.x) <= half.x && Math.Abs(d.y) <= half.y;
            }
        }

        // Whether a and b overlap or touch (within Skin); normal points from b towards a, depth is the overlap along
        // it (negative for a gap), point lies on the contact. For two boxes, 'moved' (a's move this step) picks the
        // axis that a came in by, so a box sliding over a seam between two boxes is not stopped by it.
        static bool Contact(Shape a, Shape b, Vector2 moved, out Vector2 normal, out float depth, out Vector2 point)
        {
            if (a.circle && b.circle)
            {
                Vector2 d = a.center - b.center;
                float dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                depth = a.radius + b.radius - dist;
                point = b.center + normal * b.radius;
                return depth >= -Skin;
            }
            if (a.circle) return CircleBox(a, b, out normal, out depth, out point);
            if (b.circle)
            {
                bool touching = CircleBox(b, a, out normal, out depth, out point);
                normal = -normal;
                return touching;
            }
            Vector2 delta = a.center - b.center, prev = delta - moved;
            float px = a.half.x + b.half.x - Math.Abs(delta.x), py = a.half.y + b.half.y - Math.Abs(delta.y);
            bool wasX = a.half.x + b.half.x - Math.Abs(prev.x) > Skin, wasY = a.half.y + b.half.y - Math.Abs(prev.y) > Skin;
            bool useX = px < 0f || py < 0f || wasX == wasY ? px < py : wasY;
            normal = useX ? new Vector2(Side(delta.x, moved.x), 0f) : new Vector2(0f, Side(delta.y, moved.y));
            depth = useX ? px : py;
            point = (Vector2.Max(a.center - a.half, b.center - b.half) + Vector2.Min(a.center + a.half, b.center + b.half)) * 0.5f;
            return px >= -Skin && py >= -Skin;
        }

        static float Side(float delta, float moved) { return delta > 0f || (delta == 0f && moved <= 0f) ? 1f : -1f; }

        static bool CircleBox(Shape c, Shape box, out Vector2 normal, out float depth, out Vector2 point)
        {
            Vector2 min = box.center - box.half, max = box.center + box.half;
            point = Vector2.Min(Vector2.Max(c.center, min), max);
            Vector2 d = c.center - point;
            float dist = d.magnitude;
            if (dist > 1e-6f)
            {
                normal = d / dist;
                depth = c.radius - dist;
                return depth >= -Skin;
            }
            Vector2 rel = c.center - box.center;
            float px = box.half.x - Math.Abs(rel.x), py = box.half.y - Math.Abs(rel.y);
            normal = px < py ? new Vector2(Side(rel.x, 0f), 0f) : new Vector2(0f, Side(rel.y, 0f));
            depth = (px < py ? px : py) + c.radius;
            point = px < py ? new Vector2(box.center.x + normal.x * box.half.x, c.center.y) : new Vector2(c.center.x, box.center.y + normal.y * box.half.y);
            return true;
        }

        // Distance along the unit direction d at which the ray enters the shape (0 when it starts inside).
        static bool RayShape(Shape s, Vector2 o, Vector2 d, out float t, out Vector2 normal, out bool inside)
        {
            t = 0f; normal = Vector2.zero; inside = false;
            if (s.circle)
            {
                Vector2 m = o - s.center;
                float b = Vector2.Dot(m, d), c = m.sqrMagnitude - s.radius * s.radius;
                if (c <= 0f) { inside = true; normal = -d; return true; }
                float disc = b * b - c;
                if (b > 0f || disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                normal = (o + d * t - s.center).normalized;
                return true;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float lo = s.center[axis] - s.half[axis], hi = s.center[axis] + s.half[axis];
                if (Math.Abs(d[axis]) < 1e-9f)
                {
                    if (o[axis] < lo || o[axis] > hi) return false;
                    continue;
                }
                float t1 = (lo - o[axis]) / d[axis], t2 = (hi - o[axis]) / d[axis], sign = -1f;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; sign = 1f; }
                if (t1 > tMin) { tMin = t1; normal = axis == 0 ? new Vector2(sign, 0f) : new Vector2(0f, sign); }
                tMax = Math.Min(tMax, t2);
            }
            if (tMin > tMax || tMax < 0f) return false;
            if (tMin <= 0f) { inside = true; normal = -d; return true; }
            t = tMin;
            return true;
        }

        // ---- queries

        static bool Passes(Collider2D c, int layerMask, float minDepth, float maxDepth)
        {
            if (!c.IsLive || (layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !queriesHitTriggers)) return false;
            float z = c.transform.position.z;
            return z >= minDepth && z <= maxDepth;
        }

        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 d = direction.sqrMagnitude > 1e-12f ? direction.normalized : Vector2.zero;
            foreach (Collider2D c in s_Colliders)
            {
                if (!Passes(c, layerMask, minDepth, maxDepth)) continue;
                Shape s = c.GetShape();
                float t; Vector2 normal; bool inside;
                if (d == Vector2.zero) { if (!s.Contains(origin)) continue; t = 0f; normal = Vector2.zero; inside = true; }
                else if (!RayShape(s, origin, d, out t, out normal, out inside) || t > distance) continue;
                if (inside && !queriesStartInColliders) continue;
                float fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : t / distance;
                hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, normal = normal, distance = t, fraction = fraction, centroid = origin + d * t });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask, minDepth, maxDepth);
            return hits.Count > 0 ? hits[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Cast(origin, direction, distance, layerMask, minDepth, maxDepth).ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Raycast(start, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth);
        }

        static Collider2D[] Overlap(Shape area, int layerMask, float minDepth, float maxDepth)
        {
            var found = new List<Collider2D>();
            foreach (Collider2D c in s_Colliders)
            {
                Vector2 n, p; float depth;
                if (Passes(c, layerMask, minDepth, maxDepth) && Contact(c.GetShape(), area, Vector2.zero, out n, out depth, out p) && depth >= 0f) found.Add(c);
            }
            return found.ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Overlap(Shape.Circle(point, radius), layerMask, minDepth, maxDepth);
        }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return OverlapCircleAll(point, radius, layerMask, minDepth, maxDepth).FirstOrDefault();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return s_Colliders.Where(c => Passes(c, layerMask, minDepth, maxDepth) && c.GetShape().Contains(point)).ToArray();
        }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return OverlapPointAll(point, layerMask, minDepth, maxDepth).FirstOrDefault();
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Vector2 min = Vector2.Min(pointA, pointB), max = Vector2.Max(pointA, pointB);
            return Overlap(Shape.Box((min + max) * 0.5f, (max - min) * 0.5f), layerMask, minDepth, maxDepth);
        }
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers,
            float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return OverlapAreaAll(pointA, pointB, layerMask, minDepth, maxDepth).FirstOrDefault();
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Vector2 centroid { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform
        {
            get
            {
                Rigidbody2D body = rigidbody;
                return body != null ? body.transform : collider != null ? collider.transform : null;
            }
        }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null; } }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null; } }
    }
}
