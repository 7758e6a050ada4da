/*
 * When the player enters this trigger, it takes over the hero's JustHead and slides it from its
 * current position to the first child's position, then hands control back. While sliding, the
 * rigidbody is kinematic with zeroed velocity and blockMovement is set.
 */
using UnityEngine;

public class RepositioningTrigger : MonoBehaviour
{

    Vector3 lerpPosition;

    Vector3 startPosition;

    float lerpIndex;

    public float lerpSpeed;

    bool lerphero;

    JustHead justHead;

    void Start()
    {

        lerpPosition = transform.GetChild(0).position;
        startPosition = Vector3.zero;

        lerpIndex = 0;

        lerphero = false;

        // Start overwrites any Inspector value with 16, so a slide lasts 1/16 s, about 0.06 s.
        lerpSpeed = 16f;
    }

    void OnTriggerEnter2D(Collider2D myCollider)
    {
        // The lerphero check ignores new entries while a slide is still running.
        if (myCollider.CompareTag("Player") && !lerphero)
        {
            justHead = myCollider.GetComponent<JustHead>();
            startPosition = justHead.thisTransform.position;
            EnableLerpHero(true);
        }
    }


    void Update()
    {
        if (lerphero)
        {
            LerpHero();
        }
    }

    void LerpHero()
    {
        lerpIndex = Mathf.Clamp(lerpIndex += (Time.deltaTime * lerpSpeed), 0f, 1f);

        justHead.thisTransform.position = Vector3.Lerp(startPosition, lerpPosition, lerpIndex);

        if (lerpIndex == 1)
        {
            EnableLerpHero(false);
            lerpIndex = 0;
        }
    }

    void EnableLerpHero(bool condition)
    {
        lerphero = condition;
        justHead.thisRigidBody.isKinematic = condition;
        if (condition)
        {
            justHead.thisRigidBody.velocity = (Vector2)Vector3.zero;
            justHead.thisRigidBody.angularVelocity = 0f;
        }
        justHead.blockMovement = condition;
    }

}
