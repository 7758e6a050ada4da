/*
 * Holds the game's sound clips and a volume for each clip as inspector fields. On Awake it
 * publishes them through static fields, so other scripts can read them without a reference to this
 * component. AudioVolume runs first: it stores the master volume and builds each static volume
 * array as the inspector array scaled by that master. GetStaticAudioClips then points each static
 * clip field at the matching inspector array. Clip and volume arrays pair by index, and because
 * the statics are shared, the most recently awakened instance decides what every reader sees.
 */
using UnityEngine;

public class AudioMixer : MonoBehaviour {

	/// <summary>
	/// Scales the published volumes except the intro-falling-letters one; for example 0.8 with a
	/// footstep volume of 0.5 publishes 0.4.
	/// </summary>
	public  float 			masterVolume;
	/// <summary>
	/// Set from masterVolume in AudioVolume before any scaling, because GetStaticVolumes multiplies
	/// by this static and not by the instance field.
	/// </summary>
	public static float 	staticMasterVolume;

	[Header("World Audio")]

	public AudioClip[] 	gameMusic;
	public static AudioClip[]	staticGameMusic;
	public float[] 		musicVolume;
	public static float[]	staticMusicVolume;

	public AudioClip[] 	deathChords;
	public static AudioClip[] 	staticDeathChords;
	public float[] 		deathChordsVolume;
	public static float[]		staticDeathChordsVolume;

	public AudioClip[] 	wordCraftSound;
	public static AudioClip[] 	staticWordCraftSound;
	public float[] 		wordcraftVolume;
	public static float[] 		staticWordcraftVolume;

	public AudioClip[]	environmentAudio;
	public static AudioClip[]	staticEnvironmentAudio;
	public float[] 		environmentVolume;
	public static float[]		staticEnvironmentVolume;

	public AudioClip[] 	menuAudio;
	public static AudioClip[] 	staticMenuAudio;
	public float[] 		menuVolume;
	public static float[] 		staticMenuVolume;
	[Header("Hero Audio")]
	public AudioClip[] 	headCollisionsAudio;
	public static AudioClip[] 	staticHeadCollisionAudio;
	public float[] 		headCollisionVolume;
	public static float[] 		staticHeadCollisionVolume;

	public AudioClip[] 	introBodyFindsAudio;
	public static AudioClip[] 	staticIntroBodyFindsAudio;
	public float[] 		introBodyFindsVolume;
	public static float[] 		staticIntroBodyFindsVolume;

	public AudioClip[] 	footStepsAudio;
	public static AudioClip[] 	staticFootStepsAudio;
	public float[] 		footstepsVolume;
	public static float[] 		staticFootstepsVolume;

	public AudioClip[] 	grabLetterAudio;
	public static AudioClip[] 	staticGrabLetterAudio;
	public float[] 		grabLetterVolume;
	public static float[] staticGrabLetterVolume;

	public AudioClip[] 	letterCollisionAudio;
	public static AudioClip[] 	staticLetterCollisionAudio;
	public float[] 		letterCollisionVolume;
	public static float[] staticLetterCollisionVolume;

	public AudioClip[] 	heroDeathAudio;
	public static AudioClip[] 	staticHeroDeathAudio;
	public float[] 		herodeathVolume;
	public static float[] 		staticHerodeathVolume;

	public AudioClip[] 	heroJumpAudio;
	public static AudioClip[] 	staticHeroJumpAudio;
	public float[] 		heroJumpVolume;
	public static float[] 		staticHeroJumpVolume;

	public AudioClip[] 	heroGrabCliffAudio;
	public static AudioClip[] 	staticHeroGrabCliffAudio;
	public float[] 		heroGrabCliffVolume;
	public static float[] 		staticHeroGrabCliffVolume;

	public AudioClip[] 	heroLandAudio;
	public static AudioClip[] 	staticHeroLandAudio;
	public float[] 		heroLandVolume;
	public static float[] 		staticHeroLandVolume;

	public AudioClip[] 	climbingLadderAudio;
	public static AudioClip[] 	staticClimbingLadderAudio;
	public float[] 		climbingLadderVolume;
	public static float[] staticClimbingLadderVolume;

	/// <summary>
	/// The roll sound is a single clip and volume rather than an array, so AudioVolume scales it
	/// directly instead of through GetStaticVolumes.
	/// </summary>
	public AudioClip 	heroRollAudio;
	public static AudioClip		staticHeroRollAudio;
	public float 		heroRollVolume;
	public static float 		staticHeroRollVolume;

	public AudioClip[] 	heroThrowAudio;
	public static AudioClip[] 	staticHeroThrowAudio;
	public float[] 		heroThrowVolume;
	public static float[] 		staticHeroThrowVolume;

	public AudioClip[] 	ropeAudio;
	public static AudioClip[] 	staticRopeAudio;
	public float[] 		ropeVolumes;
	public static float[]		staticRopeVolumes;

	[Header("Assets Audio")]
	public AudioClip  	introFallingLettersAudio;
	public static AudioClip  	staticIntroFallingLettersAudio;
	public float  		introFallingLettersVolume;
	public static float  		staticIntroFallingLettersVolume;

	public AudioClip[] 	letterLandAudio;
	public static AudioClip[] 	staticLetterLandAudio;
	public float[] 		letterLandVolume;
	public static float[] 		staticLetterLandVolume;

	public AudioClip[] 	letterAudio;
	public static AudioClip[] 	staticLetterAudio;
	public float[] 		letterVolume;
	public static float[] 		staticLetterVolume;

	public AudioClip[] 	leverAudio;
	public static AudioClip[] 	staticLeverAudio;
	public float[] 		leverVolume;
	public static float[] 		staticLeverVolume;

	public AudioClip[] 	rainAudio;
	public static AudioClip[] 	staticRainAudio;
	public float[] 		rainVolume;
	public static float[] 		staticRainVolume;

	/// <summary>
	/// Counts instances that have awakened and not yet been destroyed: Awake adds one and OnDestroy
	/// removes one.
	/// </summary>
	public static int AudioMixerCount = 0;

	/// <summary>
	/// Volumes are published before clips, and both steps overwrite the statics left by any earlier
	/// instance, even one that is still alive.
	/// </summary>
	void  Awake (){
		AudioMixerCount++;
		AudioVolume();
		GetStaticAudioClips();
	}

	void  Update (){
		
	}

	void OnDestroy (){
		AudioMixerCount--;
		// Keeps the shared counter from going negative if more destroys than Awakes are recorded.
		if (AudioMixerCount < 0)
			AudioMixerCount = 0;
	}

	/// <summary>
	/// Writes volumes[i] * staticMasterVolume into staticVolumes[i] for each index of volumes, so
	/// staticVolumes must be at least as long. AudioVolume ensures this by allocating it with the
	/// same length just before each call. An empty source array writes nothing.
	/// </summary>
	void  GetStaticVolumes ( float[] staticVolumes,   float[] volumes  ){
		for (  int i = 0;  i < volumes.Length;  i++  ) {
			staticVolumes[i] = volumes[i] * staticMasterVolume;
		}
	}

	/// <summary>
	/// Assigns the inspector arrays by reference, so each static shares storage with this
	/// component's field rather than holding a copy.
	/// </summary>
	void  GetStaticAudioClips (){

		//World Audio
		staticGameMusic 			= gameMusic;
		staticDeathChords 			= deathChords;
		staticWordCraftSound 		= wordCraftSound;
		staticEnvironmentAudio 		= environmentAudio;
		staticMenuAudio 			= menuAudio;

		//Hero Audio
		staticHeadCollisionAudio 	= headCollisionsAudio;
		staticIntroBodyFindsAudio 	= introBodyFindsAudio;
		staticFootStepsAudio 		= footStepsAudio;
		staticGrabLetterAudio 		= grabLetterAudio;
		staticLetterCollisionAudio 	= letterCollisionAudio;
		staticHeroDeathAudio 		= heroDeathAudio;
		staticHeroJumpAudio 		= heroJumpAudio;
		staticHeroGrabCliffAudio 	= heroGrabCliffAudio;
		staticHeroLandAudio 		= heroLandAudio;
		staticClimbingLadderAudio 	= climbingLadderAudio;
		staticHeroRollAudio 		= heroRollAudio;
		staticHeroThrowAudio 		= heroThrowAudio;
		staticRopeAudio 			= ropeAudio;

		//Assets Audio
		staticIntroFallingLettersAudio = introFallingLettersAudio;
		staticLetterLandAudio 	= letterLandAudio;
		staticLetterAudio 		= letterAudio;
		staticLeverAudio 		= leverAudio;
		staticRainAudio 		= rainAudio;
	}

	/// <summary>
	/// Each static volume array is newly allocated here. An array a reader took earlier keeps its
	/// old values, while the static field moves to the new array.
	/// </summary>
	void AudioVolume (){
		//World Audio
		staticMasterVolume 		= masterVolume;

		staticMusicVolume= new float[musicVolume.Length];
		GetStaticVolumes (staticMusicVolume, musicVolume);
		
		staticDeathChordsVolume= new float[deathChordsVolume.Length];
		GetStaticVolumes (staticDeathChordsVolume, deathChordsVolume);
		
		staticWordcraftVolume= new float[wordcraftVolume.Length];
		GetStaticVolumes (staticWordcraftVolume, wordcraftVolume);

		staticEnvironmentVolume= new float[environmentVolume.Length];
		GetStaticVolumes (staticEnvironmentVolume, environmentVolume);

		staticMenuVolume= new float[menuVolume.Length];
		GetStaticVolumes (staticMenuVolume, menuVolume);
		
		//Hero Audio
		staticHeadCollisionVolume= new float[headCollisionVolume.Length];
		GetStaticVolumes (staticHeadCollisionVolume, headCollisionVolume);
		
		staticIntroBodyFindsVolume= new float[introBodyFindsVolume.Length];
		GetStaticVolumes (staticIntroBodyFindsVolume, introBodyFindsVolume);

		staticFootstepsVolume= new float[footstepsVolume.Length];
		GetStaticVolumes (staticFootstepsVolume, footstepsVolume);

		staticGrabLetterVolume= new float[grabLetterVolume.Length];
		GetStaticVolumes (staticGrabLetterVolume, grabLetterVolume);

		staticLetterCollisionVolume= new float[letterCollisionVolume.Length];
		GetStaticVolumes (staticLetterCollisionVolume, letterCollisionVolume);
		
		staticHerodeathVolume= new float[herodeathVolume.Length];
		GetStaticVolumes (staticHerodeathVolume, herodeathVolume);

		staticHeroJumpVolume= new float[heroJumpVolume.Length];
		GetStaticVolumes (staticHeroJumpVolume, heroJumpVolume);

		staticHeroGrabCliffVolume= new float[heroGrabCliffVolume.Length];
		GetStaticVolumes (staticHeroGrabCliffVolume, heroGrabCliffVolume);

		staticHeroLandVolume= new float[heroLandVolume.Length];
		GetStaticVolumes (staticHeroLandVolume, heroLandVolume);

		staticClimbingLadderVolume= new float[climbingLadderVolume.Length];
		GetStaticVolumes (staticClimbingLadderVolume, climbingLadderVolume);

		// Example: heroRollVolume 0.6 with masterVolume 0.5 gives 0.3.
		staticHeroRollVolume = heroRollVolume * staticMasterVolume;

		staticHeroThrowVolume= new float[heroThrowVolume.Length];
		GetStaticVolumes (staticHeroThrowVolume, heroThrowVolume);
		
		staticRopeVolumes= new float[ropeVolumes.Length];
		GetStaticVolumes (staticRopeVolumes, ropeVolumes);
		
		//Asset Audio
		staticIntroFallingLettersVolume = introFallingLettersVolume;

		staticLetterLandVolume = new float[letterLandVolume.Length];
		GetStaticVolumes (staticLetterLandVolume, letterLandVolume);

		staticLetterVolume= new float[letterVolume.Length];
		GetStaticVolumes (staticLetterVolume, letterVolume);
		
		staticLeverVolume= new float[leverVolume.Length];
		GetStaticVolumes (staticLeverVolume, leverVolume);

		staticRainVolume = new float[rainVolume.Length];
		GetStaticVolumes (staticRainVolume, rainVolume);
	}

}
