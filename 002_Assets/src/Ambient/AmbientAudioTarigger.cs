/*
 * Applies a configurable set of audio changes when any collider enters. Changes can target an
 * AudioVolumes found by tag, the global Menu music, the "base_music" Audio and this object's own
 * Audio. DoSetup is the single entry point and runs the enabled steps in a fixed order. A positive
 * waitSeconds defers the steps once through a coroutine. triggerActive limits setup to one run,
 * unless reactivateOnDeath rearms it after the hero dies.
 */
using UnityEngine;

public class AmbientAudioTrigger : MonoBehaviour {

	private	AudioVolumes audioVolumesScript;

	private bool triggerActive;

	public string ambientAudioTag;
	//define a new set up 
	public bool changeVolumeFades;
	public bool[] volumeFades;

	//fadeIn or OUT ambiendMusic (ores base_music)
	public bool fadeMusicIn;
	public bool fadeMusicOut;
	public float musicFadeSpeed;

	//Music behevior
	public bool playMusic;
	public bool playMusicDeaf;
	public bool stopMusic;
	public float musicDelay;

	//crossfade
	public bool passNewMusicClipToMenu;
	public bool crossFadeMainAudio;
	public int newMusicIndex;
	public float crossFadeTimeInSeconds;


	//OLD SEGMENT MUSIC I FDESTROYED THE AMBIENT AUDOI
	public bool destroyOnCero;

	//for spawner
	public bool spawnNewAmbientAudio;

	//reactivate when Hero is died. Set to reactivate in scene_segment_01
	public bool reactivateOnDeath;

	//allow a selective fade during the game (e.g. industrial segment - summoning)
	public bool changeSelectedFadeIns;
	public bool setAmbientToSelective;
	public float waitSeconds;
	public bool[] fadeIns;


	public bool startPlayWithRange;
	public bool stopPlayWithRange;
	public int playMinIndex;
	public int playMaxIndex;


	public bool fadeInAfterClip;
	public int firstClipIndex;       
	public int secondClipIndex;      
	public float passedTimeToFadeIn;


	//Special Music //! works currently only for hate.. :)
	[Header("SPECIAL MUSIC EX: HATE MUSIC")]
	public bool fadeSpecialMusicUp;
	public bool fadeSpecialMusicDown;
	public float specialMusicFadeSpeed;
	public int specialMusicVolumeIndex;

	//self audio
	[Header("SELF AUDIO")]
	public bool playSelfAudio;
	public int audioSource;
	public int audioClip;
	public bool loop;
	public float delay;

	private bool cancelAndPlayNew;


	/////////////////////////////////////

	void Start() {
		// The AudioVolumes lookup waits until the end of the frame; DoSetup repeats it if the
		// reference is still missing.
		StartCoroutine(myClasses.Wait.CallMethodAtEndFrame("GetAmbientAudio", gameObject));

		triggerActive = true;
		// A zero fade speed counts as unset and becomes 0.15.
		if (musicFadeSpeed == 0) { musicFadeSpeed = .15f; }
	}

	void Update() {
		// The trigger is rearmed in any frame where the hero exists and heroDied is true, so the
		// next entry runs setup again.
		if (reactivateOnDeath && World.hero && HeroController.heroDied && !triggerActive) {
			triggerActive = true;
		}
	}

	void OnTriggerEnter2D(Collider2D otherCollider) {
		DoSetup();
	}

	void DoSetupAfterWait() {
		triggerActive = true;
		waitSeconds = 0;
		DoSetup();
	}

	public void DoSetup() {
		// With waitSeconds above 0, the first call disarms the trigger and schedules
		// DoSetupAfterWait. That method rearms the trigger and zeroes waitSeconds, so the second
		// pass lands here. Any later rearm also runs without delay.
		if (waitSeconds == 0 && triggerActive) {
			if (audioVolumesScript == null) { GetAmbientAudio(); }

			// Disarming before the steps makes a nested DoSetup do nothing, such as one reached
			// back through AmbientAudioSpawn.
			triggerActive = false;

			if (changeVolumeFades) { PassVolumeFades(); }

			if (playMusic) { PlayMusic(); }
			if (playMusicDeaf) { PlayMusicDeaf(); }

			if (stopMusic) { StopMusic(); }

			if (fadeMusicIn) { FadeMusicIn(); }
			if (fadeMusicOut) { FadeMusicOut(); }


			if (passNewMusicClipToMenu) { PassNewMusicClipToMenu(); }
			if (crossFadeMainAudio) { CrossFadeMainAudio(); }

			if (destroyOnCero) { DestroyOnCero(); }

			if (changeSelectedFadeIns) { ChangeSelectiveFadeIns(); }

			// Start and stop are exclusive; when both flags are set, only the start runs.
			if (startPlayWithRange) { StartPlayWithRange(); }
			else if(stopPlayWithRange) { StopPlayWithRange(); }

			//newly used to spawn new ambient audio with spawnFunction implemented
			if (spawnNewAmbientAudio) { SpawnNewAmbientAudio(); }

			if (fadeInAfterClip) { audioVolumesScript.SetupFadeInAfterClipTime(firstClipIndex, secondClipIndex, passedTimeToFadeIn); }

			if (playSelfAudio) { PlaySegmentMusic(audioSource, audioClip, loop, delay, cancelAndPlayNew); }
	

			// As with the range flags, fading up wins over fading down when both are set.
			if (fadeSpecialMusicUp) { FadeSpecialMusicUp(); }
			else if (fadeSpecialMusicDown) { FadeSpecialMusicDown(); }

		}
		else if(triggerActive) {
			triggerActive = false;
			//wait and setup
			StartCoroutine(myClasses.Wait.CallMethod(waitSeconds, "DoSetupAfterWait", gameObject));
		}
	}

	public void GetAmbientAudio() {
		// An empty tag falls back to "ambient_audio". If no object has the tag, audioVolumesScript
		// stays null.
		if(ambientAudioTag == string.Empty) {
			ambientAudioTag = "ambient_audio"; 
		}
		GameObject ambientAudio = GameObject.FindGameObjectWithTag(ambientAudioTag);
		if (ambientAudio) { audioVolumesScript = ambientAudio.GetComponent<AudioVolumes>(); }
	}

	void FadeVolumeOut_VolumeIndex(int vulumeIndex) {
		audioVolumesScript.fadeVolumeIn[vulumeIndex] = false;
	}


	/// <summary>
	/// Entry i of volumeFades overwrites fadeVolumeIn[i], so fadeVolumeIn must be at least as long.
	/// Nothing happens without an AudioVolumes.
	/// </summary>
	void PassVolumeFades() {
		if (audioVolumesScript) {
			for (int i = 0; i < volumeFades.Length; i++) {
				audioVolumesScript.fadeVolumeIn[i] = volumeFades[i];
			}
		}
	}

	void PlayMusic() {
		Menu.PlayMusic(false);
	}

	void PlayMusicDeaf() {
		Menu.PlayMusicDeaf();
		FadeMusicIn();
	}

	void StopMusic() {
		Menu.StopMusic();
	}


	//fading
	void FadeMusicIn() {
		Menu.MusicVolumeUp(true, musicFadeSpeed);
	}

	void FadeMusicOut() {
		Menu.MusicVolumeUp(false, musicFadeSpeed);
	}

	//Speical Music
	void FadeSpecialMusicDown() {
		Menu.SpecialMusicVolumeUp(false, specialMusicVolumeIndex, specialMusicFadeSpeed);
	}
	void FadeSpecialMusicUp() {
		Menu.SpecialMusicVolumeUp(true, specialMusicVolumeIndex, specialMusicFadeSpeed);
	}

	//crossFade
	Audio GetMainAudio() {
		return GameObject.FindWithTag("base_music").GetComponent<Audio>();
	}

	public void CrossFadeMainAudio() {
		Audio mainAudio = GetMainAudio();
		// The crossfade runs only when Menu's current clip differs from the target, so re-entering
		// does not restart the same music.
		if (Menu.MusicAudioClip() != mainAudio.audioClips[newMusicIndex]) { 
			mainAudio.CrossFadeMusicClips(newMusicIndex, crossFadeTimeInSeconds);
		}
	}

	void DestroyOnCero() {
		audioVolumesScript.destroyOnCero = true;
	}
		
	//load music when clip is needed. E.g. Hate fields or simiar
	public void PassNewMusicClipToMenu() {
		Audio mainAudio = GetMainAudio();
		// The same check applies here. A differing clip is handed to Menu and started through
		// PlayMusicDeaf.
		if (Menu.MusicAudioClip() != mainAudio.audioClips[newMusicIndex]) { 
			mainAudio.PassNewMusicClipToMenu(newMusicIndex);
			Menu.PlayMusicDeaf();
		}
	}
		
	//selective fading
	void SetAmbientToSelective() {
		audioVolumesScript.selectiveFade = true;
		audioVolumesScript.volumesDown = false;
	}

	/// <summary>
	/// Only differing entries are written, and slots beyond fadeIns' length are left unchanged.
	/// </summary>
	void ChangeSelectiveFadeIns() {
		if (setAmbientToSelective) { SetAmbientToSelective(); }
		for (int i = 0; i < fadeIns.Length; i++) {
			if (audioVolumesScript.fadeVolumeIn[i] != fadeIns[i]) {
				audioVolumesScript.fadeVolumeIn[i] = fadeIns[i];
			}
		}
	}

	/// <summary>
	/// fadeIns becomes nine entries with only 6, 7 and 8 true. Applying them sets fadeVolumeIn 0–5
	/// to false and 6–8 to true.
	/// </summary>
	public void SelectiveFadeIn_Hate_Chapter2() {

		//! hardcoded
		fadeIns = new bool[9];
		FadeWithRange(6, 8, true);
	
		ChangeSelectiveFadeIns();
	}


	////// audios..
	void FadeWithRange(int minIndex, int maxIndex, bool fadeIn) {
		// Both ends are inclusive: (6, 8) sets 6, 7 and 8.
		for (int i = minIndex; i < maxIndex + 1; i++) { fadeIns[i] = fadeIn; }
	}

	void StartPlayWithRange() {
		audioVolumesScript.PlayClips(playMinIndex, playMaxIndex, "Ambient Audio Trigger");
	}

	void StopPlayWithRange() {
		audioVolumesScript.StopClips(playMinIndex, playMaxIndex);
	}

	//Spawn
	void SpawnNewAmbientAudio() {
		GetComponent<AmbientAudioSpawn>().SpawnNewAmbientMusicPrefab();
	}

	public void PlaySegmentMusic(int audioSource, int audioClip, bool loop, float delay, bool cancelAndPlay) {
		// audioClip selects both the clip and its volume from this object's Audio, and audioSource
		// selects the source.
		Audio myAudio = GetComponent<Audio>();
		myClasses.Sound.ReplaceClipAndPlayAudio(myAudio.audioSources[audioSource], myAudio.audioClips[audioClip], myAudio.volumes[audioClip], loop, delay, cancelAndPlay);
	}

}
