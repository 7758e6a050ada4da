/*
 * Plays the activate trigger on the child Animator found in Start when ActivateTimer is called.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour 
{
	private Animator myAnimator;

    void Start()
    {
        myAnimator = GetComponentInChildren<Animator>();
    }

    public void ActivateTimer()
    {
        myAnimator.SetTrigger("activate");
    }
}
