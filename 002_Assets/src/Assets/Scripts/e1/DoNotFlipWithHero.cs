/*
 * Each frame while active, sets this object's local scale to normal or mirrored on x to match the
 * hero's facing direction.
 */
using UnityEngine;

public class DoNotFlipWithHero : MonoBehaviour
{
    GameObject thisGameObject;
    Transform thisTransform;
    Vector3 flippedScale;

    void Start()
    {
        thisGameObject = gameObject;
        thisTransform = transform;
        flippedScale = new Vector3(-1f, 1f, 1f);
    }

    void Update()
    {
        if (thisGameObject.activeSelf) {
            // Scale is written only when it differs from the target, so a scale set elsewhere is
            // replaced on the next frame.
            if (World.myHeroController.facingRight && thisTransform.localScale != Vector3.one) {
                thisTransform.localScale = Vector3.one;
            }
            else if (!World.myHeroController.facingRight && thisTransform.localScale != flippedScale) {
                thisTransform.localScale = flippedScale;
            }
        }
    }
}
