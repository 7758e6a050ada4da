// Stand-in for the Unity engine: 2D colliders, axis-aligned boxes and circles in world space (rotation is ignored).
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>
        /// Unlike Unity, where a collider joins the physics world only while it is enabled in an
        /// active hierarchy, here every collider registers when it is constructed, and IsLive
        /// decides whether it counts.
        /// </summary>
        public Collider2D() { Physics2D.Register(this); }

        public Rigidbody2D attachedRigidbody { get { return m_GameObject == null ? null : m_GameObject.GetComponentInParent<Rigidbody2D>(); } }

        public Bounds bounds
        {
            get
            {
                Physics2D.Shape s = GetShape();
                return new Bounds(new Vector3(s.center.x, s.center.y, transform.position.z), new Vector3(s.half.x * 2f, s.half.y * 2f, 0f));
            }
        }

        public bool OverlapPoint(Vector2 point) { return IsLive && GetShape().Contains(point); }

        internal bool IsLive { get { return !m_Destroyed && m_GameObject != null && enabled && m_GameObject.activeInHierarchy; } }

        internal Vector2 WorldCenter() { return transform.TransformPoint(offset); }
        internal static float Abs(float f) { return Math.Abs(f); }

        internal virtual Physics2D.Shape GetShape() { return Physics2D.Shape.Box(WorldCenter(), Vector2.zero); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Physics2D.Shape GetShape()
        {
            Vector3 s = transform.lossyScale;
            return Physics2D.Shape.Box(WorldCenter(), new Vector2(Abs(size.x * s.x) * 0.5f, Abs(size.y * s.y) * 0.5f));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Physics2D.Shape GetShape()
        {
            Vector3 s = transform.lossyScale;
            return Physics2D.Shape.Circle(WorldCenter(), Abs(radius) * Math.Max(Abs(s.x), Abs(s.y)));
        }
    }
}
