/*
 * Starts the animators of several spawned assets on a staggered schedule as soon as this object
 * starts. Start forces multiple configuration and runs the base start without the asset-type step.
 * That step fetches objectsCount objects only when justConfiguration is set. Start then calls the
 * Activate override, which replaces the base "Activate" message with delayed "activate" animator
 * triggers.
 */
using UnityEngine;
using System.Collections;

public class ActivationTrigger_Multiple_Generic : ActivationTrigger {

	public float[] activationOffsets;
	public float[] animatorSpeeds;

	void Start() {
		multipleConfiguration = true;	
		ActivationTriggerStart(false);
		Activate();
	}

	IEnumerator ActivateAssetInSeconds(float seconds, Animator assetAnimator) {
		yield return new WaitForSeconds(seconds);
		assetAnimator.SetTrigger("activate");
	}

	public override void Activate() {
		tag = "Untagged";

		//multiple..
		for(int i = 0; i < objectsCount; i++) {
			Animator assetAnimator = activationObjects[i].GetComponentInChildren<Animator>();

			if (i < activationOffsets.Length) {
				// Clamping to the value itself only lifts negatives: -2 becomes 0, while 1.5 stays
				// 1.5.
				activationOffsets[i] = Mathf.Clamp(activationOffsets[i], 0f, activationOffsets[i]);
				StartCoroutine(ActivateAssetInSeconds(activationOffsets[i], assetAnimator));
			}
			// An object without a matching offset gets no trigger here, though its animator speed
			// may still be set.
			if (i < animatorSpeeds.Length) {
				assetAnimator.speed = animatorSpeeds[i];
			}
		}		

		if (replaceInactiveTrigger) { worldScript.spawnPrefabs[spawnArrayIndex] = avtiveActivationTrigger; }
		triggerActivated = true;
	}
}
