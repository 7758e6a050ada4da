/*
 * Each physics step checks for ground and for a wall in the input direction, then rolls the head
 * unless the intro is playing, movement is blocked or it is falling. While resetRotation is set,
 * Update brings the z angle from startRotation back upright over several frames and clears the
 * flag when done. The intro flag starts set and is cleared only through PlayingIntro(false).
 * PushOut is called from outside to set the sideways speed.
 */
using UnityEngine;
using myClasses;

// The hero as a head only (intro): rolls on input, rights itself and is pushed out of what lands on it
public class JustHead : MonoBehaviour
{
    public float rollTorque;
    public float maxRollSpeed;
    public float pushOutForce;
    public float resetRotationSpeed;

    public Transform thisTransform;
    public Rigidbody2D thisRigidBody;

    public bool blockMovement;
    public bool fallingOfDump;
    public bool headIsGrounded;
    public bool wallCollision;
    public bool resetRotation;
    /// <summary>
    /// Angle in degrees that ResetRotation starts from; it has to be set before resetRotation is.
    /// </summary>
    public float startRotation;

    bool mPlayingIntro;
    float mResetRotationIndex;

    void Awake()
    {
        thisTransform = transform;
        thisRigidBody = GetComponent<Rigidbody2D>();
        mPlayingIntro = true;
        mResetRotationIndex = 0f;
    }

    void FixedUpdate()
    {
        Vector3 bottomPosition = thisTransform.position;
        // Checks from 0.1 above the head's position against the static ground layer.
        headIsGrounded = Rays.GroundCheck(new Vector3(bottomPosition.x, bottomPosition.y + 0.1f, 0f), 0f, 0.4f, World.staticGroundLayer);

        float input = MyInput.GetHorizontalAxisValue();
        // Only checks with input held: passes a start half a unit above the head and an end input
        // units to its side, with 0.6 as the distance.
        wallCollision = input != 0f && Rays.CastRay(new Vector2(bottomPosition.x, bottomPosition.y + 0.5f), new Vector2(bottomPosition.x + input, bottomPosition.y + 0.5f), 0.6f, World.staticJustGround, false);

        if (!mPlayingIntro && !blockMovement && !fallingOfDump)
        {
            Roll(input);
        }
    }

    void Update()
    {
        if (resetRotation)
        {
            ResetRotation();
        }
    }

    void Roll(float input)
    {
        // Torque is added only below the horizontal speed cap. Positive input gives negative
        // torque, which is clockwise in Unity 2D.
        if (input != 0f && !wallCollision && Mathf.Abs(thisRigidBody.velocity.x) < maxRollSpeed)
        {
            thisRigidBody.AddTorque(-input * rollTorque);
        }
    }

    void ResetRotation()
    {
        mResetRotationIndex = Mathf.Clamp(mResetRotationIndex + resetRotationSpeed * Time.deltaTime, 0f, 1f);
        // Angles above 180 head for 360 so the turn takes the short way: 300 goes 60 degrees up to
        // 360, and 90 goes down to 0. With a speed of 2 the reset takes 0.5 s.
        float toRotation = startRotation > 180f ? 360f : 0f;
        thisTransform.eulerAngles = new Vector3(0f, 0f, Mathf.Lerp(startRotation, toRotation, mResetRotationIndex));

        // The index is cleared at the end so the next reset starts from startRotation again.
        if (mResetRotationIndex == 1f)
        {
            resetRotation = false;
            mResetRotationIndex = 0f;
        }
    }

    public void PlayingIntro(bool condition)
    {
        mPlayingIntro = condition;
    }

    // pushes the head sideways away from what fell on it
    public void PushOut(Transform other)
    {
        // Pushes away from the other transform; at equal x it pushes right. Vertical speed is
        // kept.
        float direction = thisTransform.position.x < other.position.x ? -1f : 1f;
        thisRigidBody.velocity = new Vector2(direction * pushOutForce, thisRigidBody.velocity.y);
    }
}
