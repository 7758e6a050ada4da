/*
 * Destroys this ambient audio object in Awake once Menu.segmentNumber is past destroyAfterSegment;
 * for example, segment 3 with a limit of 2 removes it.
 */
using UnityEngine;

public class AmbientAudioSetup : MonoBehaviour {

	private AudioVolumes myAudioVolumes;
	public int destroyAfterSegment;

	void Awake() {
		myAudioVolumes = GetComponent<AudioVolumes>();

		if (Menu.segmentNumber > destroyAfterSegment) { Destroy(gameObject); }
	}

}
