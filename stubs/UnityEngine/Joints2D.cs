// Stand-in for the Unity engine: 2D joints, plain (they keep their settings and do not constrain the bodies;
// two bodies joined with enableCollision off do not collide, as in Unity).
using System;

namespace UnityEngine
{
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public bool enableCollision;

        public Joint2D() { Physics2D.Register(this); }

        internal bool IsLive { get { return !m_Destroyed && m_GameObject != null && enabled && m_GameObject.activeInHierarchy; } }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public Vector2 connectedAnchor;
    }

    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useLimits;
        public JointAngleLimits2D limits;
        [NonSerialized] bool m_HasReference;
        [NonSerialized] float m_ReferenceAngle;

        public float referenceAngle { get { return m_ReferenceAngle; } }

        // The angle between the two bodies now, less the one they had when the joint started, in (-180, 180].
        public float jointAngle
        {
            get
            {
                float a = (RelativeAngle() - m_ReferenceAngle) % 360f;
                return a > 180f ? a - 360f : a <= -180f ? a + 360f : a;
            }
        }

        float RelativeAngle()
        {
            return transform.eulerAngles.z - (connectedBody != null ? connectedBody.transform.eulerAngles.z : 0f);
        }

        internal override void OnLiveChanged(bool live)
        {
            if (live && !m_HasReference) { m_HasReference = true; m_ReferenceAngle = RelativeAngle(); }
        }
    }
}
