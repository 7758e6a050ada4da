/*
 * Drives a repeating crush animation: after one frame and startActivationWaitTime it fires the
 * activate trigger, then alternates between two speed and wait settings, rescheduling itself each
 * time.
 */
using UnityEngine;
using System.Collections;

public class Crush : MonoBehaviour
{
    GameObject thisGameObject;
    Animator thisAnimator;

    public float startActivationWaitTime;
    public float[] waitTimes;
    public float[] animationSpeeds;
    public int animationIndex;

    void Start()
    {
        thisGameObject = gameObject;
        thisAnimator = GetComponent<Animator>();
        animationIndex = 0;
        StartCoroutine(FirstActivation());
    }

    void ActivateCrush()
    {
        thisAnimator.SetTrigger("activate");


        // Toggles between 0 and 1, so the first activation uses index 1 and the next uses 0; both
        // arrays need at least two entries.
        animationIndex = (animationIndex + 1) % 2;
        thisAnimator.speed = animationSpeeds[animationIndex];
        // The next delay is the chosen wait plus the length the Animator reports for its current
        // layer-0 state at this moment.
        StartCoroutine(myClasses.Wait.CallMethod(waitTimes[animationIndex]
                                                + thisAnimator.GetCurrentAnimatorStateInfo(0).length,
                                                "ActivateCrush",
                                                thisGameObject));
    }

    IEnumerator FirstActivation()
    {
        yield return new WaitForEndOfFrame();
        thisAnimator.speed = animationSpeeds[0];
        StartCoroutine(myClasses.Wait.CallMethod(startActivationWaitTime,
                                                "ActivateCrush",
                                                thisGameObject));

    }
}
