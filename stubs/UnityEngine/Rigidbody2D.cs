// Stand-in for the Unity engine: Rigidbody2D (its state; Physics2D.Simulate moves it at each fixed step).
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        [NonSerialized] Vector2 m_Velocity;
        [NonSerialized] float m_AngularVelocity;
        [NonSerialized] internal Vector2 m_Force;
        [NonSerialized] internal float m_Torque;
        [NonSerialized] internal bool m_Sleeping;
        [NonSerialized] internal Vector2? m_MoveTarget;
        float m_Mass = 1f;

        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool freezeRotation;

        public Rigidbody2D() { Physics2D.Register(this); }

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; m_Sleeping = false; } }
        public float angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; m_Sleeping = false; } }
        public float mass { get { return m_Mass; } set { m_Mass = Math.Max(value, 0.0001f); } }
        public bool fixedAngle { get { return freezeRotation; } set { freezeRotation = value; } }

        internal bool IsLive { get { return !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; } }
        internal bool IsDynamic { get { return !isKinematic; } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) m_Velocity += force / m_Mass; else m_Force += force;
            m_Sleeping = false;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            // An impulse torque is divided by mass here; Unity divides it by the body's rotational
            // inertia.
            if (mode == ForceMode2D.Impulse) m_AngularVelocity += torque / m_Mass * Mathf.Rad2Deg; else m_Torque += torque;
            m_Sleeping = false;
        }

        public void MovePosition(Vector2 position) { m_MoveTarget = position; m_Sleeping = false; }

        public bool IsSleeping() { return m_Sleeping; }
        public void Sleep() { m_Sleeping = true; m_Velocity = Vector2.zero; m_AngularVelocity = 0f; m_Force = Vector2.zero; m_Torque = 0f; }
        public void WakeUp() { m_Sleeping = false; }

        // Velocity changes made by the simulation itself do not wake the body.
        internal void SetVelocity(Vector2 v, float w) { m_Velocity = v; m_AngularVelocity = w; }
    }
}
