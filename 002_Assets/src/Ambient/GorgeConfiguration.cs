/*
 * Copies its inspector wait time onto a given Gorge's activationWaitTime.
 */
using UnityEngine;

public class GorgeConfiguration : MonoBehaviour {

	public float activationWaitTime;

	public void ConfigureGorge(Gorge gorgeScript) {
		gorgeScript.activationWaitTime = activationWaitTime;
	}
}
