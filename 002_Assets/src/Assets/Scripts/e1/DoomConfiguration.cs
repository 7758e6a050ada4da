/*
 * Holds per-instance settings that ConfigureDoom copies onto a DoomMonster and pushes into its
 * animator. Depending on flags it also asks the monster for a tagged trigger object, restarts
 * segment music from this object's Audio component, and, one second later, changes the ambient
 * audio volume using the same segmentMusicIndex.
 */
using UnityEngine;
using System.Collections;

public class DoomConfiguration : MonoBehaviour
{
    public int doomIndex;
    public bool screamSky;
    public bool walkAfterLanding;
    public int landingIndex;
    public int animationIndex;
    public bool knockoutHero;
    public float heroKnockoutReactionTime;
    public bool getTriggerObject;
    public string triggerObjectTag;
    public bool playSegmentMusic;
    public bool changeAmbientVolume;
    public int segmentMusicIndex;
    AudioVolumes doomAmbientAudio;
    public bool passDoomAmbientAudio;

    public void ConfigureDoom(DoomMonster doomScript)
    {
        doomScript.doomIndex = doomIndex;
        doomScript.knockoutHero = knockoutHero;
        doomScript.walkAfterLanding = walkAfterLanding;
        doomScript.heroKnockoutReactionTime = heroKnockoutReactionTime;

        doomScript.animator.SetInteger("doom_landing_index", landingIndex);
        doomScript.animator.SetBool("doom_scream_sky", screamSky);
        doomScript.animator.SetFloat("animation_index", animationIndex);

        if (getTriggerObject) doomScript.GetTriggerObject(triggerObjectTag);
        if (playSegmentMusic) PlaySegmentMusic();

        if (changeAmbientVolume)
        {
            // Needs an object tagged ambient_audio in the scene; the reference is kept in a field
            // so the coroutine below can use it after its delay.
            doomAmbientAudio = GameObject.FindGameObjectWithTag("ambient_audio").GetComponent<AudioVolumes>();
            if (passDoomAmbientAudio) doomScript.doomAmbientAudio = doomAmbientAudio;
            StartCoroutine(ChangeAmbientVolume());
        }
    }

    IEnumerator ChangeAmbientVolume()
    {
        yield return new WaitForSeconds(1f);
        doomAmbientAudio.ChangeVolume(segmentMusicIndex);
    }

    void PlaySegmentMusic()
    {
        // segmentMusicIndex selects both the clip and its volume, so both lists on the Audio
        // component must share the same indexing.
        myClasses.Sound.ReplaceClipAndPlayAudio(GetComponent<Audio>().audioSources[0], GetComponent<Audio>().audioClips[segmentMusicIndex], GetComponent<Audio>().volumes[segmentMusicIndex],
            true, 0.5f, true);
    }
}
