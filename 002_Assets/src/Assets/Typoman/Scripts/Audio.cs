/*
 * Plays clips from audioClips on audioSources, using the volume at the same index, and links this
 * object to the static Menu music player. Many methods take packed strings such as "1-2", which
 * GetIndex splits into integer indexes. Update runs two fades: one lowers a chosen source at 2 per
 * second, the other lowers source 0 during a music crossfade. A crossfade copies the current
 * music's clip, time and volume onto source 0 so it keeps playing, then swaps Menu's clip at the
 * end of frame and fades the new one in while source 0 fades out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Audio : MonoBehaviour 
{
    public AudioClip[] audioClips;
    public float[] volumes;
    public AudioSource[] audioSources;
    World world;

    bool thisMusicVolumeDown;
    float thisMusicDownSpeed;

    bool fadeAudioDown;
    int audioSourceIndex;
    public bool gamePadOutput;

    void Start () 
	{
        fadeAudioDown = false;
        audioSourceIndex = 0;
}

    void Update()
    {
        if (thisMusicVolumeDown)
        {
            ThisMusicVolumeDown();
        }
        if (fadeAudioDown)
        {
            // Fades at 2 per second, so full volume reaches 0 in half a second; the flag then
            // clears.
            audioSources[audioSourceIndex].volume = Mathf.Clamp(audioSources[audioSourceIndex].volume -= Time.deltaTime * 2, 0, 1);
            if (audioSources[audioSourceIndex].volume==0)
            {
                fadeAudioDown = false;
            }
        }
    }

    int[] GetIndex(string myString)
    {
        // "1-4" gives [1, 4]. A part that does not parse becomes 0, because TryParse writes 0 on
        // failure.
        string[] subString = myString.Split(new char[] { '-' });
        int[] index = new int[subString.Length];
        for (int i = 0; i < index.Length; i++)
        {
            int addInt = 0;
            Int32.TryParse(subString[i], out addInt);
            index[i] = addInt;
        }
        return index;
    }

    public void PlayAudio_Source_Audio(string source_audio)
    {
        int[] myIndex = GetIndex(source_audio);
        
        // Needs at least two parts. Only upper bounds are checked, and any extra parts are
        // ignored.
        if (myIndex.Length >=2)
        {
            int audioSource_index = myIndex[0];
            int audioClip_index = myIndex[1];
            if (audioSource_index < audioSources.Length && audioClip_index < audioClips.Length && audioClip_index < volumes.Length)
            {
                myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[audioSource_index], audioClips[audioClip_index], volumes[audioClip_index]);
            }
        }
    }

    public void PlayWithNoInterruption(int audioSource, int audioClip)
    {
        myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[audioSource], audioClips[audioClip], volumes[audioClip],false,0,false);
    }

    public void DoNotLoopAudio(int audioSourceIndex)
    {
        audioSources[audioSourceIndex].loop = false;
    }

    public AudioSource GetAudiosource(int sourceIndex)
    {
        return audioSources[sourceIndex];
    }

    public void ApplyPitch(AudioSource myAudioSource, float pitch)
    {
        myAudioSource.pitch = pitch;
    }

    public void ApplyRandomPitch(AudioSource myAudioSource, bool compareWithExternPitch = false,float externPitch =1, bool savePitch=false)
    {
        float[] pichtValues = new float[4] { 0.9f, 0.95f, 1.0f, 1.05f };
        // Random.Range with ints excludes the upper bound, so the index is 0 to 3.
        int randomIndex = UnityEngine.Random.Range(0, 4);
        float randomPitch = pichtValues[randomIndex];
        // A pitch equal to the current or external one is bumped by 0.05, so a repeated 1.05
        // becomes 1.10.
        if (randomPitch==myAudioSource.pitch || compareWithExternPitch && externPitch==randomPitch)
        {
            randomPitch += 0.05f;
        }
        myAudioSource.pitch = randomPitch;
        if (savePitch)
        {
            RecordedPitches.RecordPitch(gameObject.name, randomPitch);
        }
    }

    public void RandomizeAudio_Source_startIndex_endIndex(string source_startIndex_endIndex)
    {
        int audioSource_index = GetIndex(source_startIndex_endIndex)[0];
        // "1-1-4" plays a random clip from 1 to 4 inclusive on source 1; the +1 is needed because
        // the upper bound is exclusive. No index is bounds-checked.
        int randomIndex = UnityEngine.Random.Range(GetIndex(source_startIndex_endIndex)[1], GetIndex(source_startIndex_endIndex)[2]+1);
        myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[audioSource_index], audioClips[randomIndex], volumes[randomIndex]);
    }

    public void StopSound_AudioSource(int audioSource)
    {
        audioSources[audioSource].Stop();
    }

    void StartHateMusic()
    {
        // Outside chapter 3, special music starts only in chapter 1, segment 5. In chapter 3,
        // segment 8, an AmbientAudioTrigger takes over when present.
        if (Menu.chapterNumber!=3 && !HeroController.fearAndHateFightStarted)
        {
            
            if (Menu.segmentNumber == 5 && Menu.chapterNumber==1)
            {
                Menu.LoadSpecialMusicAudio(AudioMixer.staticGameMusic[1], AudioMixer.staticMusicVolume[1], true);
                Menu.PlaySpecialMusic();
            }

                
        }
        else if (Menu.chapterNumber == 3 && Menu.segmentNumber == 8)
        {
            if (GetComponent<AmbientAudioTrigger>() != null)
            {
                GetComponent<AmbientAudioTrigger>().DoSetup();
                HeroController.fearAndHateFightStarted = true;
            }
            else
            {
                Menu.LoadSpecialMusicAudio(AudioMixer.staticGameMusic[1], AudioMixer.staticMusicVolume[1], true);
                Menu.PlaySpecialMusic();
            }
        }
    }

    void PlayHateScream()
    {
        if (Menu.chapterNumber != 1)
        {
            RandomizeAudio_Source_startIndex_endIndex("1-1-4");
        }
    }

    void PlayMusic()
    {
        Menu.musicVolumeDown = false;
        Menu.musicVolumeUp = true;
        GameObject.FindGameObjectWithTag("world").GetComponent<World>().PlayMusicDeaf();
    }

    void FadeAudioDown_AudioSource(int thisAudioSourceIndex)
    {
        fadeAudioDown = true;
        // Only one source can fade at a time; a new call redirects the fade to another index.
        audioSourceIndex = thisAudioSourceIndex;
    }


    void AmbientAudioVolumeUp(int volumeIndex)
    {
        GameObject.FindGameObjectWithTag("ambient_audio").GetComponent<AudioVolumes>().fadeVolumeIn[volumeIndex]=true;
    }

    public void ChangeMainAudio_AudioIndex(int audioIndex)
    {

        // World is looked up once and cached for later calls.
        if (world == null)
        {
            world = GameObject.FindGameObjectWithTag("world").GetComponent<World>();
        }
        AudioMixer.staticGameMusic[0] = world.baseMusicAudio.audioClips[audioIndex];
        AudioMixer.staticMusicVolume[0] = world.baseMusicAudio.volumes[audioIndex];
        Menu.PlayMusicDeaf();
    }

    void MusicVolumeUp(float speed)
    {
        Menu.MusicVolumeUp(true, speed);
    }

    public void MusicVolumeDown(float speed)
    {
        Menu.MusicVolumeUp(false, speed);
    }

    void StopMusic()
    {
        Menu.StopMusic();
    }

    void PauseMusic()
    {
        Menu.PauseMusic();
        Menu.musicVolumeDown = true;
        Menu.musicVolumeUp = false;
    }

    void ContinuePlayingMusic()
    {
        Menu.PlayMusic(true);
        Menu.musicVolumeDown = false;
        Menu.musicVolumeUp = true;
    }

    IEnumerator SwitchMusicClipAtEndNextOfFrame(int newMusicIndex)
    {
        // The old music is stopped at one frame end and the new clip is passed at the next, so the
        // two steps never fall in the same frame.
        yield return new WaitForEndOfFrame();
        Menu.StopMusic();
        yield return new WaitForEndOfFrame();
        PassNewMusicClipToMenu(newMusicIndex);
        Menu.PlayMusicDeaf();
    }

    void PassMainAudioToThisAudioSource()
    {
        // Copies the clip and playback position so the old music continues on this source while
        // Menu switches.
        audioSources[0].clip = Menu.MusicAudioClip();
        audioSources[0].time = Menu.MusicPlayTime();
        audioSources[0].volume = Menu.MusicVolume();
        audioSources[0].Play();
    }

    public void PassNewMusicClipToMenu(int newMusicIndex)
    {

        Menu.PassNewMusicClip(audioClips[newMusicIndex], volumes[newMusicIndex]);
    }

    void SwitchMusicClips(int newMusicIndex)
    {
        PassMainAudioToThisAudioSource();
        StartCoroutine(SwitchMusicClipAtEndNextOfFrame(newMusicIndex));
    }

    void SwitchAndFadeMainIn(int newMusicIndex, float fadeSpeed)
    {
        SwitchMusicClips(newMusicIndex);
        Menu.MusicVolumeUp(true, fadeSpeed);
    }

    public void CrossFadeMusicClips(int newMusicIndex, float crossFadeTime)
    {
        // For example, a 2 s crossfade gives 0.5 per second, so each side takes about 2 s. Looping
        // keeps the old clip from ending during its fade-out.
        float fadeSpeed = 1 / crossFadeTime;
        SwitchAndFadeMainIn(newMusicIndex, fadeSpeed);
        thisMusicVolumeDown = true;
        thisMusicDownSpeed = fadeSpeed;
        audioSources[0].loop = true;
    }

    public void SwitchAndJustFadeNewIn(int newMusicIndex, float crossFadeTime)
    {
        float fadeSpeed = 1 / crossFadeTime;
        SwitchAndFadeMainIn(newMusicIndex, fadeSpeed);
        // Source 0 is not faded out and looping is off, so the old clip plays to its end.
        audioSources[0].loop = false;
    }

    void ThisMusicVolumeDown()
    {
        if (HeroController.heroDied)
        {
            // When the hero has died, the volume is zeroed at once. Once the volume reaches 0, the
            // fade stops and the clip is cleared.
            audioSources[0].volume = 0;
        }
        audioSources[0].volume = Mathf.Clamp(audioSources[0].volume -= Time.deltaTime * thisMusicDownSpeed, 0, 1);
        if (audioSources[0].volume==0)
        {
            thisMusicVolumeDown = false;
            audioSources[0].clip = null;
        }
    }

    void PlayLeapOfFaithJumpClip()
    {
        // Requires a parent transform. Plays clip 1 on source 1 only when the parent is named
        // "letter_o".
        if (transform.parent.name == "letter_o")
        {
            PlayAudio_Source_Audio("1-1");
        }
    }
}
