/*
 * Loads a clip into this object's AudioSource at Start. It plays that clip once, at the volume the
 * source had at Start, the first time a 2D trigger is entered, and ignores later entries.
 */
using UnityEngine;
using myClasses;

public class AudioTrigger : MonoBehaviour {

	private  bool triggerEntered;
	private  AudioSource aSource;

	public enum SelectAudioClip {
		roar
	}
	public  SelectAudioClip audioClipSelection;
	private float volume;

	// Use this for initialization
	void Start (){
		triggerEntered = false;
		aSource = GetComponent <AudioSource>();
		volume = aSource.volume;
		Sound.LoadAudioClip(aSource, SwitchAudioClip());
	}
	
	void OnTriggerEnter2D (){
		if (!triggerEntered) {
			triggerEntered = true;
			Sound.PlayAudio (aSource, volume, false);
		}
	}

	AudioClip SwitchAudioClip (){
		AudioClip clip = null;

		switch (audioClipSelection) {
		case SelectAudioClip.roar:break;
		}

		return clip;
	}

}
