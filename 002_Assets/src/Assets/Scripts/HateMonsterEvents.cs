/*
 * Receives animator events from the monster's model and relays them to the HateMonster script:
 * jump impulses, horizontal-movement toggles, aggro and repel flags, lock and trigger resets, and
 * the special hate music.
 */
using UnityEngine;

public class HateMonsterEvents : MonoBehaviour
{
    public HateMonster hateMonsterScript;

    void Jump()
    {
        // Horizontal impulse follows facing: a scale x of 1 gives (-1700, 9000), a push to the
        // left and up.
        hateMonsterScript.Jump(new Vector2(hateMonsterScript.jumpForce.x * -hateMonsterScript.thisTransform.localScale.x, hateMonsterScript.jumpForce.y));
    }

    void MoveX()
    {
        hateMonsterScript.moveX = true;
    }

    void DoNotMoveX()
    {
        // Also zeroes the speed so movement halts at once.
        hateMonsterScript.moveX = false;
        hateMonsterScript.movingSpeed = 0f;
    }

    void HideOriginalHero()
    {
        hateMonsterScript.heroController.HideHeroSprites(true);
    }

    public void StartHateMusic()
    {
        // The special music is loaded and played only in chapter 1, segment 5.
        if (Menu.chapterNumber == 1 && Menu.segmentNumber == 5)
        {
            GetHateMusic();
            Menu.PlaySpecialMusic();
            Menu.MusicVolumeUp(false, 1f);
        }
    }

    public void StopHateMusic()
    {
        Menu.StopSpecialMusic();
    }

    void PlayingAggro()
    {
        hateMonsterScript.aggroAnimationPlaying = true;
    }

    void NotPlayingAgro()
    {
        if (hateMonsterScript.aggroAnimationPlaying)
        {
            hateMonsterScript.aggroAnimationPlaying = false;
        }
    }

    void RepellInAir()
    {
        hateMonsterScript.repellgroundTouch = false;
    }

    void RepellOnGround()
    {
        hateMonsterScript.repellgroundTouch = true;
    }

    void GetHateMusic()
    {
        Menu.LoadSpecialMusicAudio(AudioMixer.staticGameMusic[1], AudioMixer.staticMusicVolume[1], true);
    }

    void ResetLetterHit()
    {
        hateMonsterScript.ResetLetterHit();
    }

    void InkularityPossible()
    {
        // Re-allows inkularity once the animation reaches this event.
        hateMonsterScript.myInkularityCheck.SetInkularityPossible(true);
    }

    void ResetJumpOnTrigger()
    {
        hateMonsterScript.ResetJumpOnTrigger();
    }

    void ContinueMoving()
    {
    }

    public void ResetOneTimeAnimation()
    {
        // Releases the one-time animation lock so states can change again.
        hateMonsterScript.ResetOneTimeAnimation();
    }
}
