/*
 * Pulls a hero that touches this trigger onto the object's position and then removes the object.
 * OnTriggerEnter2D freezes the hero's rigidbody and records its start and target positions. Update
 * then moves the hero each frame along the line between them, using the HeroEvents
 * heightAdjustmentIndex as the blend. Once that index equals 1, the rigidbody is made dynamic
 * again and a delayed SendMessage calls DestroyoutSideFeet, which hides the sprites and destroys
 * this object.
 */
using UnityEngine;

public class oehFusion : MonoBehaviour
{
    private Transform thisTransform;
    private bool triggerActive;
    private bool lerpToFeet;
    private float lerpToFeetIndex;
    private HeroController heroController;
    public SpriteRenderer[] feetSprites;
    private HeroEvents heroEvents;
    private Transform heroTransform;
    private Vector3 heroStartPosition;
    private Vector3 newHeroPosition;
    private bool lerpHero;

    private void Start()
    {
        thisTransform = transform;
        triggerActive = false;
        lerpToFeet = false;
        heroController = null;
        lerpToFeetIndex = 0;
        heroTransform = null;
        heroStartPosition = Vector3.zero;
        newHeroPosition = Vector3.zero;
        lerpHero = false;
        // Replaces whatever was assigned in the Inspector with the SpriteRenderers on this object
        // and its active children, which are the ones DestroyoutSideFeet later hides.
        feetSprites = GetComponentsInChildren<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        triggerActive = false;
        heroController = collider.GetComponent<HeroController>();
        heroEvents = collider.GetComponentInChildren<HeroEvents>();
        heroController.GetFeet();
        // The body is made kinematic with its velocity cleared, so physics doesn't fight the
        // position writes in Update until the blend reaches 1.
        heroController.thisRigidBody.isKinematic = true;
        heroController.thisRigidBody.velocity = Vector3.zero;
        heroController.thisRigidBody.angularVelocity = 0;
        heroTransform = collider.transform;
        newHeroPosition = thisTransform.position;
        heroStartPosition = heroTransform.position;
        lerpHero = true;
    }
    private void Update()
    {
        if (lerpToFeet)
        {
            LerpToFeet();
        }
        if (lerpHero)
        {
            heroTransform.position = Vector3.Lerp(heroStartPosition, newHeroPosition, heroEvents.heightAdjustmentIndex);
            if(heroEvents.heightAdjustmentIndex == 1)
            {
                heroController.thisRigidBody.isKinematic = false;
                StartCoroutine(myClasses.Wait.CallMethod(0.04f, "DestroyoutSideFeet", gameObject));
            }
        }
    }
    private void LerpToFeet()
    {
        lerpToFeetIndex = Mathf.Clamp(lerpToFeetIndex += Time.deltaTime * 10, 0, 1);
    }
    void SpriteRenderVisible(bool condition)
    {
        foreach (SpriteRenderer renderer in feetSprites)
        {
            renderer.enabled = condition;
        }
    }
    void DestroyoutSideFeet()
    {
        SpriteRenderVisible(false);
        Destroy(gameObject);
    }
}
