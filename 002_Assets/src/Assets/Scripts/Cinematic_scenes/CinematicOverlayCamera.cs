/*
 * Gives access to the last overlay camera that woke, and turns the overlay on after a delay or at
 * once, or turns it off. Immediate enabling and disabling both cancel a pending delayed enable.
 * Disabling clears the animator's "active" bool but leaves the camera component enabled.
 */
using UnityEngine;
using System.Collections;

// Camera showing the black cinematic overlay, faded in and out by its animator
public class CinematicOverlayCamera : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; null until an overlay camera has woken.
    /// </summary>
    private static CinematicOverlayCamera mInstance = null;

    private Camera mCamera;
    private Animator mAnimator;

    void Awake()
    {
        mInstance = this;
        mCamera = GetComponent<Camera>();
        mAnimator = GetComponent<Animator>();
    }

    public static CinematicOverlayCamera GetInstance()
    {
        return mInstance;
    }

    public void EnableCamera(float waitTime)
    {
        StartCoroutine(EnableCameraInSeconds(waitTime));
    }

    IEnumerator EnableCameraInSeconds(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        mCamera.enabled = true;
        mAnimator.SetBool("active", true);
    }

    public void EnableCameraAtOnce()
    {
        // Cancels a pending delayed enable so it does not fire again later.
        StopAllCoroutines();
        mCamera.enabled = true;
        mAnimator.SetBool("active", true);
        mAnimator.SetTrigger("at_once");
    }

    public void DisableCamera()
    {
        // Stopping coroutines keeps a pending delayed enable from switching the overlay back on.
        StopAllCoroutines();
        mAnimator.SetBool("active", false);
    }

    // lets the overlay animate while the game is paused
    public void UpdateAnimator(float deltaTime)
    {
        // Advances the animator by the given delta through a manual Animator.Update call.
        mAnimator.Update(deltaTime);
    }
}
