/*
 * Chooses which industrial ambient clips ambientAudio plays, based on Menu.segmentNumber. Start
 * defers that choice to the end of the frame through a call by method name. Segments 7–9, 10–12
 * and 13–14 start clip ranges 0–3, 4–5 and 6–8. Segment 6 only changes fades, and only if
 * SplitWordCrafted set gameState before that deferred call. Other segments change nothing.
 */
using UnityEngine;
using myClasses;

public class AmbientAudioSetupIndustrial : MonoBehaviour {

	public enum GameState {
		start,
		splitWordCrafted
	}
public GameState gameState;
	public AudioVolumes ambientAudio;

	void Start() {
		StartCoroutine(Wait.CallMethodAtEndFrame("SetupIndustrialMusic", gameObject));
	}

	//SEGMENT 6
	void SetupSegment6Split() {

		// This turns off the music-down flag and stops fading in volume slots 1 and 2.
		ambientAudio.musicVolumeDown = false;

		//biometric sound
		ambientAudio.fadeVolumeIn[1] = false;
		//Sine Bass
		ambientAudio.fadeVolumeIn[2] = false;
	}

	/////////////////////

	void StartPlayIndustrial_1() {
		//7, 8, 9
		ambientAudio.PlayClips(0, 3, "AmbientAudioSetupIndustrial");
	}

	void StartPlayIndustrial_2() {
		//10, 11, 12a
		ambientAudio.PlayClips(4, 5, "AmbientAudioSetupIndustrial");
	}

	void StartPlayIndustrial_3() {
		//13, 14
		ambientAudio.PlayClips(6, 8, "AmbientAudioSetupIndustrial");
	}

	/////////////////////

	public void SetupIndustrialMusic() {

		switch (	Menu.segmentNumber) {
			case 6:
				if (gameState == GameState.splitWordCrafted){
					SetupSegment6Split();
				}

				break;	
			case 7:
			case 8:
			case 9:
				StartPlayIndustrial_1();
				break;				
			case 10:
			case 11:
			case 12:
				StartPlayIndustrial_2();
				break;	
			case 13:
			case 14:
				StartPlayIndustrial_3();
				break;	

			default:
				break;
		}



	}

	/////////////////////

	public void SplitWordCrafted() {
		gameState = GameState.splitWordCrafted;
	}
}
