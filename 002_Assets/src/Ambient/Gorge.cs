/*
 * Handles an activation by starting myClasses.Wait.CallMethod with activationWaitTime and the
 * method name PlayGorgeAnimation, which fires the main animator's "activate" trigger.
 */
using UnityEngine;

public class Gorge : MonoBehaviour {

	//set by GorgeConfiguration
	public float activationWaitTime;

	Animator animator;

	void Start() {
		myClasses.AnimationManager.GetMainAnimator(transform, ref animator);
	}

	//sent by ActivationTrigger
	void Activate() {
		StartCoroutine(myClasses.Wait.CallMethod(activationWaitTime, "PlayGorgeAnimation", gameObject));
	}

	void PlayGorgeAnimation() {
		animator.SetTrigger("activate");
	}
}
