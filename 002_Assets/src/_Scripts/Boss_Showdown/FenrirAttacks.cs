/*
 * Chooses Fenrir's hand attacks from the hero's horizontal position, and runs the shock-wave and
 * ladder effects that come with them. Five Intervall zones classify the hero's x. AttackHero
 * clears the five hero_is_* animator bools and fires attackLeft, attackMiddle or attackRight.
 * HitHeroWithHand later sets the bool for each zone that holds the hero at impact. As a
 * RecurringEvent, each trigger attacks and then calls TriggerNextRecurringEvent. StartShockWave
 * shakes the camera and lowers the ladder, and if the hero is grounded it knocks them out for
 * paralizeTime seconds.
 */
using UnityEngine;
using System.Collections;
using myClasses;

public class FenrirAttacks : RecurringEvent {

    public FenrirFight fenrirFight;
        
    public Transform fenrirHandLeft;
    public Transform fenrirHandRight;
    public Animator ladderAnimator;

    private HeroController heroController;
    public Intervall left, middleLeft, middle, middleRight, right;
    World world;

    [HideInInspector]
    public bool executingHit = false;

    private const int LIGHTNING = 5;
    
    /// <summary>
    /// Looks up the hero's HeroController on first use and caches it; the lookup runs again only
    /// while the cache is null.
    /// </summary>
    HeroController HeroContr
    {
        get
        {
            if(heroController == null)
            {
                heroController = World.hero.GetComponent<HeroController>();
            }

            return heroController;
        }
    }

    float FenrirHandLeftWidth
    {
        get
        {
            return GetHandWidth(fenrirHandLeft);
        }
    }

    float FenrirHandRightWidth
    {
        get
        {
            return GetHandWidth(fenrirHandRight);
        }
    }

    /// <summary>
    /// Width in world units of the hand's child Intervall, computed as max x minus min x; for
    /// example, bounds at x 2 and x 5 give 3.
    /// </summary>
    float GetHandWidth(Transform hand)
    {
        Intervall intervall = hand.GetComponentInChildren<Intervall>();
        return intervall.max.transform.position.x - intervall.min.transform.position.x;
    }

    bool destroyLetter;

    void Main()
    {
        world = GameObject.FindWithTag("world").GetComponent<World>();
        destroyLetter = true;
    }

    /// <summary>
    /// Destroying a letter is handled as an ordinary hero attack.
    /// </summary>
    public void DestroyLetter()
    {
        AttackHero();
    }

    public void OnBadWordWasDetected()
    {
        ExecuteLightAttack();
    }

    void ExecuteLightAttack()
    {
        // Both the left and the right light-attack triggers are set in the same call.
        fenrirFight.SetFenrirTrigger("attackLightLeft");
        fenrirFight.SetFenrirTrigger("attackLightRight");
    }

    public void ExecuteSpawnsorDeactivationAttack()
    {
        fenrirFight.SetFenrirTrigger("playerNeededTooLongToCraftWord");
    }

    public void PullUpLadder()
    {
        ladderAnimator.SetBool("down", false);
    }

    public override void OnTriggerEvent()
    {
        // Attacks first, then calls the base class's TriggerNextRecurringEvent.
        AttackHero();
        TriggerNextRecurringEvent();
    }

    void AttackHero()
    {
        executingHit = true;

        float heroX = HeroContr.transform.position.x;

        // Clears the zone bools left from the previous hit, so only the zones HitHeroWithHand sets
        // this time are true.
        fenrirFight.SetFenrirBoolFalse("hero_is_left");
        fenrirFight.SetFenrirBoolFalse("hero_is_middle_left");
        fenrirFight.SetFenrirBoolFalse("hero_is_middle");
        fenrirFight.SetFenrirBoolFalse("hero_is_middle_right");
        fenrirFight.SetFenrirBoolFalse("hero_is_right");

        // Left and middle-left share one attack, and middle-right and right share another. The
        // checks are separate ifs, so a hero in overlapping zones can fire two triggers, and a
        // hero outside all five fires none. For example, a heroX inside both middle and
        // middleRight fires attackMiddle and attackRight.
        if (left.ContainsHorizontally(heroX) || middleLeft.ContainsHorizontally(heroX))
        {
            fenrirFight.SetFenrirTrigger("attackLeft");            
        }

        if (middle.ContainsHorizontally(heroX)){
            fenrirFight.SetFenrirTrigger("attackMiddle");            
        }

        if (middleRight.ContainsHorizontally(heroX) || right.ContainsHorizontally(heroX)){
            fenrirFight.SetFenrirTrigger("attackRight");            
        }
    }

    public void HitHeroWithHand()
    {
        float heroX = HeroContr.transform.position.x;

        // Unlike AttackHero, each of the five zones sets its own bool, so the animator can tell
        // middle-left from left.
        if (left.ContainsHorizontally(heroX)){
            fenrirFight.SetFenrirBoolTrue( "hero_is_left" );            
        }

        if (middleLeft.ContainsHorizontally(heroX)){
            fenrirFight.SetFenrirBoolTrue( "hero_is_middle_left" );            
        }

        if (middle.ContainsHorizontally(heroX)){
            fenrirFight.SetFenrirBoolTrue( "hero_is_middle" );
        }

        if (middleRight.ContainsHorizontally(heroX)){
            fenrirFight.SetFenrirBoolTrue( "hero_is_middle_right" );            
        }

        if (right.ContainsHorizontally(heroX)){
            fenrirFight.SetFenrirBoolTrue( "hero_is_right" );            
        }
    }

    public void StartShockWave()
    {
        MainCamera.ShakeCamera(0.05f, 0.001f);
        ladderAnimator.SetBool("down", true);

        // Only a grounded hero is paralysed; a hero in the air when the wave hits is not knocked
        // out.
        if (HeroContr.heroIsgrounded)
        {
            StartCoroutine(ParalizeHero());
        }
    }

    public float paralizeTime;

    IEnumerator ParalizeHero()
    {
        HeroContr.BlockHorizontalMovement(true, true, false);
        HeroContr.animator.SetTrigger("knockOut");
        
        // Horizontal movement stays blocked for paralizeTime plus 5 seconds: stand_up fires after
        // paralizeTime, and the unblock is delayed another 5 seconds.
        yield return new WaitForSeconds(paralizeTime);
        
        HeroContr.animator.SetTrigger("stand_up");
        StartCoroutine(Wait.CallMethod(5f, () => HeroContr.BlockHorizontalMovement(false, false, false)));
    }

    /// <summary>
    /// Maps min to 0 and max to 1 on a straight line, without clamping. For example, min 2, max 6
    /// and x 4 give m 0.25, n -0.5 and a result of 0.5.
    /// </summary>
    float InverseLerp(float min, float max, float x)
    {
        float m = 1f / (max - min);
        float n = -min * m;

        return m * x + n;
    }
}
