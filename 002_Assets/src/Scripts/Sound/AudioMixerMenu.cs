/*
 * Publishes the menu clips and their volumes through statics that are separate from AudioMixer's,
 * scaling the volumes by this component's own master volume. The master is stored before
 * GetStaticVolumes runs, because the scaling reads the static copy.
 */
using UnityEngine;

public class AudioMixerMenu : MonoBehaviour {

	public  float 			masterVolume;
	public static float 	staticMasterVolume;
	public AudioClip[] 	menuAudio;
	public static AudioClip[] 	staticMenuAudio;
	public float[] 		menuVolumes;
	public static float[] 		staticMenuVolume;

	void Awake (){
		staticMenuAudio = menuAudio;

		staticMasterVolume = masterVolume;
		staticMenuVolume = new float[menuVolumes.Length];
		GetStaticVolumes (staticMenuVolume, menuVolumes);
	}

	void  GetStaticVolumes ( float[] staticVolumes,   float[] volumes  ){
		for (  int i = 0;  i < volumes.Length;  i++  ) {
			staticVolumes[i] = volumes[i] * staticMasterVolume;
		}
	}

}
