/*
 * Builds a rope from this object's child transforms and draws it as a smooth line. Start gathers
 * the joints and sizes the LineRenderer. Unless lineType is fearTail, it also sets hinge spacing,
 * drag and optional angle limits, and slit ropes get spacing from their span plus higher drag.
 * Each frame DrawCurve samples quadratic Bézier segments between joint midpoints into the
 * LineRenderer and stores the last point in ropeEndPosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rope : MonoBehaviour
{
    public Transform thisTransform;

    public Transform[] ropeJoints;
    Rigidbody2D[] rigidBodys;

    LineRenderer lineRenderer;

    public bool configureRope;

    public float jointDistance;

    public float ropeWidth;

    public int curveSamplePoints;

    float linearDrag;

    int vertexCount;

    public Vector3 ropeEndPosition;

    public string ropeID;

    public float ropeLength;
    public bool searchGrandChildren;

    float[] angleLimits;

    public string lineType;

    public bool doNotUseLimits;

    public LetterBehaviour ropeLetter;
    void Start()
    {
        thisTransform = transform;

        ropeJoints = myClasses.ArrayManager.GetChildrenTransforms(thisTransform, true, searchGrandChildren);


        lineRenderer = GetComponent<LineRenderer>();

        // One segment per run of three joints, each with curveSamplePoints vertices; 8 joints and
        // 5 samples give 6 × 5 = 30. At least 3 joints are needed.
        vertexCount = curveSamplePoints * (ropeJoints.Length - 2);

        lineRenderer.SetVertexCount(vertexCount);

        lineRenderer.sortingLayerName = "Floor";

        configureRope = false;

        RopeWidth();
        if (lineType == "slit")
        {
            linearDrag = 2f;
            jointDistance = DistanceDivider();

        }
        else
        {
            linearDrag = 0.2f;
        }

        if (lineType != "fearTail")
        {
            ChangeJointsDistance();
            ChangeRopeRigidBodys();

            if (!doNotUseLimits)
            {
                DefineAngleLimits();
            }
        }
        ActivateJointSprites(false);

        ropeLength = ropeJoints[0].position.y - ropeJoints[ropeJoints.Length - 1].position.y;

        if (ropeJoints[ropeJoints.Length - 1].GetComponent<Rigidbody2D>())
        {
            ropeJoints[ropeJoints.Length - 1].GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-0.05f, 0.05f), 0f));
        }
    }



    void Update()
    {
        DrawCurve();
    }

    void ChangeRopeRigidBodys()
    {
        // Only the last joint's drag is compared; if it already equals linearDrag, no joint is
        // changed.
        if (ropeJoints[ropeJoints.Length - 1].GetComponent<Rigidbody2D>() && linearDrag != ropeJoints[ropeJoints.Length - 1].GetComponent<Rigidbody2D>().drag)
        {

            for (int i = 0; i < ropeJoints.Length; i++)
            {
                if (ropeJoints[i].GetComponent<Rigidbody2D>())
                {
                    ropeJoints[i].GetComponent<Rigidbody2D>().drag = linearDrag;

                }
            }
        }
    }

    public void SpikesDeath()
    {
        // Every direct child must have a Rigidbody2D; each becomes dynamic with mass 1 and gravity
        // scale 5.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            Rigidbody2D rigidBody = child.GetComponent<Rigidbody2D>();
            rigidBody.isKinematic = false;
            rigidBody.mass = 1f;
            rigidBody.gravityScale = 5f;
        }
    }

    public IEnumerator ShrinkRope()
    {
        // Colliders are disabled first; the width then falls from 0.1 by 0.002 per physics step,
        // about 50 steps.
        Collider2D[] ropeTriggers = GetComponentsInChildren<Collider2D>();
        foreach (Collider2D c in ropeTriggers)
        {
            c.enabled = false;
        }
        float width = 0.1f;
        while (width > 0)
        {
            SetRopeWidth(width);
            yield return new WaitForFixedUpdate();
            width -= 0.002f;

        }
    }

    public void SetRopeWidth(float width)
    {
        lineRenderer.SetWidth(width, width);
    }

    void RopeWidth()
    {
        lineRenderer.SetWidth(ropeWidth, ropeWidth);
    }

    void ChangeJointsDistance()
    {
        Vector2 jointDistanceVector2 = new Vector2(0f, jointDistance);

        // Anchors are rewritten only when the last joint's anchor y differs from jointDistance;
        // joints 0 and 1 are skipped, and a slit rope's last joint keeps its anchor.
        if (ropeJoints[ropeJoints.Length - 1].GetComponent<HingeJoint2D>())
        {
            if (jointDistance != ropeJoints[ropeJoints.Length - 1].GetComponent<HingeJoint2D>().anchor.y)
            {
                for (int i = 2; i < ropeJoints.Length; i++)
                {
                    if (!(lineType == "slit" && i == ropeJoints.Length - 1))
                    {
                        ropeJoints[i].GetComponent<HingeJoint2D>().anchor = jointDistanceVector2;
                    }
                }
            }
        }
    }

    void ConfigureRope()
    {

        if (configureRope)
        {
            RopeWidth();
            ChangeJointsDistance();
            ChangeRopeRigidBodys();
            ActivateJointSprites(true);
        }
        else
        {
            ActivateJointSprites(false);
        }
    }

    void ActivateJointSprites(bool condition)
    {
        // The first joint stands for all: if its sprite state already matches, or it has no
        // SpriteRenderer, nothing changes.
        if (ropeJoints[0].GetComponent<SpriteRenderer>() && ropeJoints[0].GetComponent<SpriteRenderer>().enabled != condition)
        {
            foreach (Transform joint in ropeJoints)
            {
                if (joint.GetComponent<SpriteRenderer>())
                {
                    joint.GetComponent<SpriteRenderer>().enabled = condition;
                }
            }
        }
    }

    void DefineAngleLimits()
    {
        angleLimits = new float[6];
        angleLimits[0] = 40f;
        angleLimits[1] = 15f;
        angleLimits[2] = 10f;
        angleLimits[3] = 5f;
        angleLimits[4] = 2f;
        angleLimits[5] = 0f;

        // Limits tighten along the rope, from ±40° at joint 1 to 0° at joint 6, so at least 7
        // joints are needed; joints without a HingeJoint2D are skipped.
        for (int i = 0; i < angleLimits.Length; i++)
        {
            HingeJoint2D hingeJoint = ropeJoints[i + 1].GetComponent<HingeJoint2D>();
            if (hingeJoint)
            {
                hingeJoint.useLimits = true;
                JointAngleLimits2D limits;
                limits = new JointAngleLimits2D();
                limits.max = angleLimits[i];
                limits.min = -angleLimits[i];
                hingeJoint.limits = limits;
            }
        }
    }

    void ConfigureRigidBodysSeparately()
    {
        rigidBodys = new Rigidbody2D[6];

        for (int i = 0; i < rigidBodys.Length; i++)
        {
            rigidBodys[i] = ropeJoints[i + 1].GetComponent<Rigidbody2D>();
            // Joints 1 to 6 get gravity scale i/20 (0 to 0.25), mass 0.1/(i+1) (0.1 to about
            // 0.017) and drag 10/(i+1) (10 to about 1.67).
            rigidBodys[i].gravityScale = ((i) / 20f);
            rigidBodys[i].mass = 0.1f / (i + 1);
            rigidBodys[i].drag = (5f / (i + 1)) * 2f;
        }
    }

    float DistanceDivider()
    {
        float distance = Vector3.Distance(ropeJoints[0].position, ropeJoints[ropeJoints.Length - 1].position);
        // Straight span split by joint count minus 2; a 6-unit span over 8 joints gives 1 unit.
        return distance / (ropeJoints.Length - 2);
    }

    void DrawCurve()
    {
        Vector3 p0 = Vector3.zero;
        Vector3 p1 = Vector3.zero;
        Vector3 p2 = Vector3.zero;

        for (int i = 0; i < ropeJoints.Length - 2; i++)
        {

            // A destroyed joint ends drawing for this frame, leaving later vertices unchanged.
            if (ropeJoints[i] == null || ropeJoints[i + 1] == null || ropeJoints[i + 2] == null)
            {
                return;
            }
            // A segment runs from the midpoint of joints i and i+1, bent toward joint i+1, to the
            // midpoint of i+1 and i+2; the last one ends on the final joint.
            p0 = 0.5f * (ropeJoints[i].position + ropeJoints[i + 1].position);
            p1 = ropeJoints[i + 1].position;
            p2 = 0.5f * (ropeJoints[i + 1].position + ropeJoints[i + 2].position);

            if (i == ropeJoints.Length - 3)
            {
                p2 = ropeJoints[i + 2].position;
            }

            Vector3 point;

            float t;

            // Ordinary segments step t by 1/(n+1), staying below 1 because the next segment starts
            // at the shared midpoint; the last steps by 1/(n−1) so it ends at t = 1. With n = 5: 0
            // to 4/6 versus 0 to 1.
            float division = 1f / (curveSamplePoints + 1);

            if (i == ropeJoints.Length - 3)
            {
                division = 1f / (curveSamplePoints - 1f);
            }

            for (int j = 0; j < curveSamplePoints; j++)
            {
                t = j * division;
                point = ((1f - t) * (1f - t)) * p0 + ((2f) * (1f - t) * t * p1) + t * t * p2;
                // Segment i fills vertices i·n to i·n+n−1, so only the final sample of the last
                // segment hits vertexCount−1.
                int index = j + (i * curveSamplePoints);
                lineRenderer.SetPosition(index, point);

                if (index == vertexCount - 1)
                {
                    ropeEndPosition = point;
                }
            }
        }
    }
}
