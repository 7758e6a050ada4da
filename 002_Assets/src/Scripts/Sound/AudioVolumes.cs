/*
 * Manages the AudioSources on one object, each paired by index with a clip, a target volume and
 * fade settings. DoSetup assigns the clips and starts the first volumeClipsCount sources looping.
 * Each frame, Update either ramps those sources down together or, if no ramp is active, fades each
 * source toward its target or toward zero according to fadeVolumeIn. With destroyOnCero set, the
 * object is destroyed once every source is silent.
 */
using UnityEngine;
using System.Collections;
using myClasses;

public class AudioVolumes : MonoBehaviour {

	public AudioClip[] audioClips;
	public float[] startAudioVolumes;
	public float[] audioVolumes;

	private AudioSource[] audioSources;

	public int   volumeClipsCount;

	public  bool  stopMusic;

	public  bool  musicVolumeDown;
	public float  musicVolumeDownSpeed;

	public  bool  volumesDown;
	private float volumesDownSpeed;
	private float volumeLerpIndex;

	public bool  selectiveFade;
	public bool[]  fadeVolumeIn;
	public float[] fadeInTimeInSeconds;
	public float[] fadeOutTimeInSeconds;

	public bool destroyOnCero;

	public AmbientAudioSetupIndustrial	ambientAudioSetup;

	private bool  fadeInAfterClipTime;
	private int	  firstClipIndex;
	private int   secondClipIndex;
	private float passedTimeToFadeIn;

	void Start (){
		// DoSetup is public, so a caller may already have run it before Start; this check skips a
		// second setup.
		if (audioSources == null) {
			DoSetup ();

		}
	}

	void Update () {
		if (volumesDown){
			VolumesDown();
		}
		else if (selectiveFade) {
			SelectiveVolumeFade();
		}
		if (destroyOnCero){
			if (AllVolumesOnCero()) {
				Destroy (this.gameObject);
			}
		}
		if (fadeInAfterClipTime) {
			FadeInAfterClipTime();
		}
	}

	public void DoSetup () {
		audioSources = GetComponents<AudioSource>();
		for (int i = 0; i < audioSources.Length; i++){
			// audioClips needs an entry for each source, and startAudioVolumes needs one for each
			// of the first volumeClipsCount sources.
			if (audioSources[i].clip != audioClips[i])
				audioSources[i].clip = audioClips[i];
			if (i < volumeClipsCount) {
				audioSources[i].loop = true;
				audioSources[i].volume = startAudioVolumes[i];
				audioSources[i].Play();
			}
		}
		if (stopMusic) {
			StartCoroutine(StopMusic ());
		}
		if (musicVolumeDown) {
			StartCoroutine(MusicVolumeDown ());
		}
		// Resets the group ramp to full volume at zero speed, so VolumesDown changes nothing until
		// StartVolumesDown supplies a speed.
		volumesDown = false;
		volumesDownSpeed = 0;
		volumeLerpIndex = 1;
	}

	public void ChangeVolume(int audioSourceIndex) {
		audioSources[audioSourceIndex].volume = audioVolumes[audioSourceIndex];
	}

	void VolumesDown () {
		if (volumeLerpIndex != 0) {
			// The factor falls by volumesDownSpeed per second and is clamped, so it lands exactly
			// on 0 and the outer check then stops; a speed of 0.5 takes two seconds to go from 1
			// to 0.
			volumeLerpIndex = Mathf.Clamp (volumeLerpIndex - Time.deltaTime * volumesDownSpeed, 0, 1);
			for (int i = 0; i < volumeClipsCount; i++){
				audioSources[i].volume = audioVolumes[i] * volumeLerpIndex;
			}
		}
	}

	/// <summary>
	/// Changes the volume by 1/fadeSpeed per second, clamped between 0 and audioVolumes[i]; a
	/// negative fadeSpeed fades down. Example: a target of 0.5 with fadeSpeed 2 rises from silence
	/// to 0.5 in one second.
	/// </summary>
	void FadeVolume ( int i, float fadeSpeed ) {
		audioSources[i].volume = Mathf.Clamp (audioSources[i].volume + (Time.deltaTime / fadeSpeed), 0, audioVolumes[i]);
	}

	void	SelectiveVolumeFade () {
		for(int i = 0; i < audioSources.Length; i++) {
			// The clamp in FadeVolume makes volumes reach the bounds exactly, which is what lets
			// these float comparisons end a fade.
			if (fadeVolumeIn[i] && audioSources[i].volume != audioVolumes[i]) {
				FadeVolume (i, fadeInTimeInSeconds[i]);
			}
			else if (!fadeVolumeIn[i] && audioSources[i].volume != 0) {
				FadeVolume (i, -fadeOutTimeInSeconds[i]);
			}
		}
	}

	bool	AllVolumesOnCero () {
		bool	volumeOnCero = true;
		for(int i = 0; i < audioSources.Length; i++) {
			if (audioSources[i].volume != 0) {
				volumeOnCero = false;
				break;
			}
		}
		return volumeOnCero;
	}

	public void		StopAudioClips (int indexCount) {
		for(int i = 0; i < audioSources.Length; i++) {
			audioSources[i].Stop ();
		}
	}

	IEnumerator MusicVolumeDown() {
		yield return new WaitForEndOfFrame();
		Menu.MusicVolumeUp(false, musicVolumeDownSpeed);
	}

	IEnumerator StopMusic() {
		yield return new WaitForEndOfFrame();
		Menu.StopMusic();
	}

	public void StartVolumesDown(float myVolumesDownSpeed, int audioSourceMaxIndex) {
		volumeClipsCount = audioSourceMaxIndex;
		volumesDown = true;
		volumesDownSpeed = myVolumesDownSpeed;
	}

	public void PlayAudioSource(int index) {
		Sound.PlayAudio(audioSources [index], audioVolumes[index]);
	}

	public void PlayAudioSourceDeaf(int index) {
		Sound.PlayAudio(audioSources [index], 0);
	}

	public void		PlayClips (int startIndex, int endIndex, string callingInstance) {
		for (int i = startIndex; i < endIndex + 1; i++) {
			if (!audioSources[i].isPlaying) {
				audioSources[i].Play ();
			}
		}
	}

	public void		StopClips (int startIndex, int endIndex) {
		for (int i = startIndex; i < endIndex + 1; i++) {
			if (audioSources[i].isPlaying) {
				audioSources[i].Stop ();
			}
		}
	}

	/// <summary>
	/// Only sets the fade direction; Update performs the fade, and only while selectiveFade is true
	/// and volumesDown is false.
	/// </summary>
	public void PlayClipsAndFade (bool fadeIn, int startIndex, int endIndex) {
		for (int i = startIndex; i < endIndex + 1; i++) {
			audioSources[i].Play ();
			fadeVolumeIn[i] = fadeIn;
		}
	}

	public void SetupFadeInAfterClipTime(int myFirstClipIndex, int mySecondClipIndex, float myPassedTimeToFadeIn) {
		fadeInAfterClipTime = true;
		firstClipIndex = myFirstClipIndex;
		secondClipIndex = mySecondClipIndex;
		passedTimeToFadeIn = myPassedTimeToFadeIn;
	}

	/// <summary>
	/// Runs once: when the first source's playback position passes passedTimeToFadeIn seconds, it
	/// starts the second source if needed, flags it to fade in, and stops checking.
	/// </summary>
	void FadeInAfterClipTime() {
		if (audioSources [firstClipIndex].time > passedTimeToFadeIn) {
			if (!audioSources [secondClipIndex].isPlaying) {
				audioSources [secondClipIndex].Play();
			}
			fadeVolumeIn [secondClipIndex] = true;
			fadeInAfterClipTime = false;
		}
	}

	public void FadeAllDown() {
		for (int i = 0; i < fadeVolumeIn.Length; i++) {
			fadeVolumeIn[i] = false;
		}
	}
}
