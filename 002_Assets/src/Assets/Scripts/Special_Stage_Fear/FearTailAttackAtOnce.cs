/*
 * Lets the player cut a ceiling tail's idle wait short on entering this trigger, then hold it off
 * while they remain around it.
 */
using UnityEngine;
using myClasses;

public class FearTailAttackAtOnce : MonoBehaviour {

	public FearTail myFearTail;
	
    private bool triggerActivation;
    private void start() {
        triggerActivation = false;
    }

    private void OnTriggerEnter2D(Collider2D otherCollider) {
        if (otherCollider.tag == "Player") {
            if (!triggerActivation) {
                // A value of -1 ends RETURN_TO_IDLE or the expelled wait on the tail's next fixed
                // step.
                myFearTail.tailFromCeilingTimeoutCounter = -1;
                triggerActivation = true;
                StartCoroutine(Wait.CallMethod(7f, "ResetTriggerActivation", gameObject));
            }
            else {
                // Re-entering within 7 s restores the full after-attack timeout 0.5 s later.
                StartCoroutine(Wait.CallMethod(0.5f, "ResetTimeOut", gameObject));
            }
        }
    }

    private void ResetTriggerActivation() {
        triggerActivation = false;
    }

    private void ResetTimeOut() {
        myFearTail.tailFromCeilingTimeoutCounter = myFearTail.afterAttackTimeout;
    }
	
}
