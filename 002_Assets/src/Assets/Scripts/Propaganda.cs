/*
 * Runs a monster that, once triggered, blows the hero backward. The blow lasts until the hero
 * touches the monster or, once the anchor is down, gets 17 or more units away horizontally. Each
 * frame Update fetches the hero controller if needed, keeps or ends the blow, and ramps up the
 * three-source music started by PlayPropagandaMusic. HitPropaganda counts hits in an animator
 * parameter; the third hit advances the hint area, and from the fourth on each hit ends the blow.
 */
using myClasses;
using UnityEngine.SceneManagement;

using UnityEngine;

public class Propaganda : MonoBehaviour {
    public Transform myTransform;
    HeroController heroController;
    public Animator myAnimator;
    public bool blowHeroAway;
    public bool ankerDown;
    public float blowEffectDistance;
    public float blowAwaySpeed;
    public float blowAcceleration;

    bool heroMovementBlocked;
    public Audio audioScript;
    bool propagandaMusicUp;
    float propagandaMusicVolume;
	// Use this for initialization
	void Start () {
        // Start overwrites these public tuning fields, so any Inspector values for them are
        // replaced.
        myTransform = transform;
        AnimationManager.GetMainAnimator(myTransform, ref myAnimator);
        blowHeroAway = false;
        blowEffectDistance = 17;
        ankerDown = false;
        blowAwaySpeed = 8;
        blowAcceleration = 3;
        heroMovementBlocked = false;
        propagandaMusicUp = false;
        propagandaMusicVolume = 0;
    }

    void OnTriggerEnter2D(Collider2D myCollider)
    {
        // While the blow is active, touching the monster itself ends it and stands the hero back
        // up.
        if (myCollider.tag == "Player" && blowHeroAway)
        {
            StopBlowingHeroAway();
        }
    }
	
	// Update is called once per frame
	void Update () {
        GetHeroController();
        if (blowHeroAway)
        {
            // Before the anchor is down the distance is ignored. Afterwards the blow continues
            // only while the hero is less than blowEffectDistance away on x.
            if (!ankerDown || (ankerDown && HorizontalDistanceToHero() < blowEffectDistance) )
            {
                BlowHeroAway();
            } 
            else
            {
                StopBlowingHeroAway();
            }
        }
        if (Input.GetKeyDown(KeyCode.C) && DeveloperCfg.mPlayerbuild)
        {
            HitPropaganda(0);
        }

        if (propagandaMusicUp)
        {
            PropagandaMusicUp();
        }
	}

    void PropagandaMusicUp()
    {
        // Volume rises by one per second of frame time, so a fade-in from 0 takes about one
        // second. Clamp makes it land exactly on 1, which ends the ramp.
        propagandaMusicVolume = Mathf.Clamp(propagandaMusicVolume += Time.deltaTime * 1, 0, 1);
        for (int i = 0; i < 3; i++)
        {
            audioScript.audioSources[i].volume = propagandaMusicVolume;

        }
        if (propagandaMusicVolume == 1)
        {
            propagandaMusicUp = false;
        }
    }

    void PlayPropagandaAudio()
    {
        for (int i = 0; i < 3; i++)
        {
            audioScript.audioSources[i].Play();

        }

    }
    public void PlayPropagandaMusic()
    {
        PlayPropagandaAudio();
        propagandaMusicUp = true;
        Menu.musicVolumeDown = true;
    }

    void GetHeroController()
    {
        if (World.hero && !heroController)
        {
            heroController = World.hero.GetComponent<HeroController>();
        }
    }
    void BlowHeroAway()
    {
        // Movement blocking and the tumble trigger run once per blow. The push itself is applied
        // every frame with the speed negated.
        if (!heroMovementBlocked)
        {
            heroController.BlockHorizontalMovement(true, true, true);
            heroMovementBlocked = true;
            heroController.animator.SetTrigger("tumble");
        }
        heroController.BlockMovementWhenGrounded();

        heroController.BlowHeroAway(-blowAwaySpeed, blowAcceleration);
    }

    void StopBlowingHeroAway()
    {
        blowHeroAway = false;
        // Clearing heroMovementBlocked lets the next blow block movement and play the tumble
        // animation again.
        heroMovementBlocked = false;
        heroController.movementWithoutInputAccelerationIndex = 0;
        heroController.animator.SetTrigger("tumble_stand_up");
        if (!heroController.firstBlowDone)
        {
            heroController.firstBlowDone = true;
        }
    }

    float HorizontalDistanceToHero()
    {
        return Mathf.Abs(heroController.thisTransform.position.x - myTransform.position.x);
    }

    void KillPropaganda()
    {
        blowHeroAway = false;
    }
    public void HitPropaganda(int trumpetIndex)
    {
        myAnimator.SetTrigger("hit");
        myAnimator.SetInteger("trumpet_index", trumpetIndex);
        // hit_count is read before it is incremented. The first and second hits read 0 and 1, the
        // third reads 2 and counts as the defeat, and every later hit reads more than 2 and only
        // clears blowHeroAway.
        int hitCount = myAnimator.GetInteger("hit_count");
        myAnimator.SetInteger("hit_count", hitCount + 1);

        if (hitCount > 2)
        {
            KillPropaganda();
        }
        if (hitCount == 2)
        {
            OnPropagandaMonsterDefeated();
        }
    }

    void OnPropagandaMonsterDefeated()
    {
        if (HintSystem.Instance)
        {
            HintSystem.Instance.IdOfCurrentHintArea++;
        }
    }
}
