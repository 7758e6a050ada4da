/*
 * Clears the bounce and bouncingInTheAir flags on the Lie component of its parent, found once in
 * Start.
 */
using UnityEngine;

public class LieAnimationEvents : MonoBehaviour
{
    private Lie lieScript;

    // Use this for initialization
    void Start()
    {
        lieScript = transform.parent.GetComponent<Lie>();
    }

    void BounceEnded()
    {
        lieScript.bounce = false;
    }

    void BouncingInTheAirEnded()
    {
        lieScript.bouncingInTheAir = false;
    }


}
