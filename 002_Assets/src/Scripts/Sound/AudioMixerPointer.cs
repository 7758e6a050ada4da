/*
 * Plays a random letter-collision clip, with its matching AudioMixer volume, on this object's
 * second AudioSource.
 */
using UnityEngine;
using myClasses;

public class AudioMixerPointer : MonoBehaviour {

	
	private AudioSource[]	myAudioSources;

	void Start (){
		myAudioSources = GetComponents<AudioSource>();
	}

	private void PlayLetterHitAudio() {
		// Integer Random.Range excludes 5 and returns 0 to 4, so both static arrays need at least
		// five entries.
		int i = Random.Range (0, 5);
		Sound.ReplaceClipAndPlayAudio(myAudioSources[1], AudioMixer.staticLetterCollisionAudio[i], AudioMixer.staticLetterCollisionVolume[i], false, 0, true);
	}

}
