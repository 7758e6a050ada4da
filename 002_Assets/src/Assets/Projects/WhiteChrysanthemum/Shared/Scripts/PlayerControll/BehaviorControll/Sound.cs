using UnityEngine;
using System.Linq;

namespace myClasses
{
	public class Sound : MonoBehaviour
	{
        /// <summary>
        /// Configures a list of new audiosources for a giving object.
        /// The script 'Audio' is used to load audioClips, control pitch and want ever is needed.
        /// With this script, requesting the component 'audio' is no longer needed.
        /// It allows control and usage over multiple sources, with an edible index every 'getter' will loop through the sources.
        /// With the obove changes 'sounds' should be no problem anymore
        /// The arguments are used as follows AudioSource.variables
        /// </summary>
        public static void ConfigureAudioSources(GameObject myGameObject, ref AudioSource[] myAudiosources, int sourcesCount, int spatialBlend, int spread, float minDistance, float maxDistance)
        {
            //Which object the audiosources should be added
            myAudiosources = new AudioSource[sourcesCount];

            // Replaces the caller's array, but sources already on the object stay, so each call
            // adds sourcesCount more.
            for(int i = 0; i < myAudiosources.Length; i++)
            {
                myAudiosources[i] = myGameObject.AddComponent<AudioSource>();
                // spatialBlend arrives as an int, so only fully 2D (0) or fully 3D (1) can be
                // chosen.
                myAudiosources[i].spatialBlend = spatialBlend;
                myAudiosources[i].spread = spread;
                myAudiosources[i].minDistance = minDistance;
                myAudiosources[i].maxDistance = maxDistance;
                // Sources stay silent until played explicitly.
                myAudiosources[i].playOnAwake = false;
            }
        }

        /// <summary>
        /// Copies all audiosources that are added to the object into 'audiosources' of the giving script.
        /// each audiosource is added in row order (first added will be index 0)
        /// The second (also new) audiosource will be index 1 and so on.
        /// This allows controll from the 'Audio' script over multiple sources.
        /// Needed for easy multi sound management (f.e. Sounds will no longer be invalidated when one new sound starts)
        /// </summary>
        public static void GetSudioSorcesToAudioScript(AudioSource[] myAudioSources, Audio myAudioScript)
        {
            // Copies references only; both arrays point at the same AudioSource components.
            myAudioScript.audioSources = new AudioSource[myAudioSources.Length];

            for(int i = 0; i < myAudioSources.Length; i++)
            {
                myAudioScript.audioSources[i] = myAudioSources[i];
            }
        }
        public static void LoadAudioClip(AudioSource audioSource, AudioClip audioClip)
        {
            if(audioSource.clip != audioClip)
            {
                audioSource.clip = audioClip;
            }
        }
        public static void PlayAudio(AudioSource audioSource, float volume, bool loop)
        {
            ChangeVolumeAndLoop(audioSource, volume, loop);
            audioSource.Play();
        }
        public static void PlayAudio(AudioSource audioSource, float volume)
        {
            // Master volume scales only when an AudioMixer is counted; for example, 0.8 with
            // master 0.5 gives 0.4. This overload alone skips playing on a disabled source.
            audioSource.volume = volume * (AudioMixer.AudioMixerCount == 0 ? 1 : AudioMixer.staticMasterVolume);
            if(audioSource.enabled)
            {
                audioSource.Play();
            }
        }

        static void CheckDelayAndPlay(float delay, AudioSource audioSource)
        {
            // Only an exact 0 plays at once; any other value goes through PlayDelayed.
            if(delay == 0)
            {
                audioSource.Play();
            }
            else
            {
                audioSource.PlayDelayed(delay);
            }
        }

        public static void PlayAudio(AudioSource audioSource, float volume, bool loop, float delay, bool cancelAndPlayNew)
        {
            ChangeVolumeAndLoop(audioSource, volume, loop);
            // True restarts even a playing source. False leaves a playing source alone, though
            // volume and loop were already updated.
            if(cancelAndPlayNew)
            {
                CheckDelayAndPlay(delay, audioSource);
            }
            else
            {
                if(!audioSource.isPlaying)
                {
                    CheckDelayAndPlay(delay, audioSource);
                }
            }
        }
        public static void ReplaceClipAndPlayAudio(AudioSource audioSource, AudioClip audioClip, float volume, bool loop, float delay, bool cancelAndPlayNew)
        {
            LoadAudioClip(audioSource, audioClip);
            PlayAudio(audioSource, volume, loop, delay, cancelAndPlayNew);
        }
        public static void ReplaceClipAndPlayAudio(AudioSource audioSource, AudioClip audioClip, float volume)
        {
            LoadAudioClip(audioSource, audioClip);
            PlayAudio(audioSource, volume);
        }

        static void ChangeVolumeAndLoop(AudioSource audioSource, float volume, bool loop)
        {
            //Add static volume control 
            audioSource.volume = volume * AudioMixer.staticMasterVolume;
            audioSource.loop = loop;
        }
        //Will return the one and only ambient-Audio (should not be more than one)
        public static AudioVolumes GetAmbientAudio()
        {
            // Throws when no object carries the tag; with several, which one comes back is not
            // defined.
            return GameObject.FindGameObjectWithTag("ambient_audio").GetComponent<AudioVolumes>();
        }
	}
}
