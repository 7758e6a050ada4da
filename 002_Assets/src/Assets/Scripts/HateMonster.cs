/*
 * Drives a ground enemy that, once active, walks toward the hero, or toward a teleporter position,
 * and reacts to whatever a short horizontal ray in front of it hits. FixedUpdate refreshes
 * grounding and switches on a timed repel mode while golden light overlaps the body collider.
 * Update runs either Repell or the state machine; the state machine first lets CheckStateChange
 * pick a state from the ray hit and grounding, then acts on that state. GoToState runs each
 * state's entry actions and honours mOneTimeAnimationRunning, a lock that animation events release
 * through ResetOneTimeAnimation. The hero is killed either through the head-bump guillotine check
 * or through RippHerosHead, which lerps the hero onto an animation anchor and then calls KillHero.
 */
using myClasses;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using MyFormulas;

public class HateMonster : MonoBehaviour, EndFightMonsterInterface
{
    public enum HateDirection
    {
        FOLLOW_HERO, WALK_TO_TELEPORTER
    }
    public enum HateStates
    {
        walk, goldReached, steppedOnHero, raging, searching, idle, falling, headBump, agroRage
    }
    public Transform thisTransform;
    public HateStates hateState;

    /// <summary>
    /// Reported by OnHeadBumb and set back to false on every entry into the walk state.
    /// </summary>
    bool headBumbReaction;
    IEnumerator resetheadBumpCoroutine;

    public bool aggroAnimationPlaying;

    bool activate;

    public Transform animationHero;
    Transform hero;

    Vector3 teleporterPosition;

    public HeroController heroController;

    public HateDirection hateDirection;

    public HateMonsterEvents hateMonsterEvents;

    public float topSpeed;
    public float movingSpeed;
    public float acceleration;
    public float repellSpeed;
    public float halfWidth;

    /// <summary>
    /// Last direction, -1 or +1, passed to SpeedDirection; the falling state drifts along it and
    /// Search reverses it on a wall hit.
    /// </summary>
    int mDirection = 1;

    /// <summary>
    /// Toggled only by Flip; during a smooth stop it decides whether speed decays from the positive
    /// or the negative side toward zero.
    /// </summary>
    bool facingRight;

    public bool hateIsGrounded;
    public bool moveX;
    public Vector2 jumpForce;

    Animator myAnimator;

    /// <summary>
    /// While true, SpeedDirection brakes toward zero instead of accelerating; StopHate sets it, and
    /// entering walk or ContinueMoving clears it.
    /// </summary>
    public bool smoothStop;

    /// <summary>
    /// While true, StateMachine does nothing but move the hero from heroLerpStartPosition toward
    /// animationHero, with lerpIndex running from 0 to 1.
    /// </summary>
    bool lerpHeroToKillPosition;
    Vector3 heroLerpStartPosition;
    float lerpIndex;

    public bool hateCrushed;
    public bool rippingHerosHead;

    public Rigidbody2D thisRigidbody;

    Collider2D bodyCollider;

    /// <summary>
    /// Set by GoToInkularity; from then on Update and FixedUpdate skip all monster behaviour.
    /// </summary>
    bool inkularity;
    public bool inkularityStarted;
    public InkularityCheck myInkularityCheck;

    bool repelling;

    /// <summary>
    /// Seconds spent in the current repel; once it exceeds cancelRepellTime the repel ends, and the
    /// next FixedUpdate may start a new one if the light still overlaps.
    /// </summary>
    float cancelRepellTimer;
    float cancelRepellTime;

    /// <summary>
    /// Set by animation events; while true, Repell gives no horizontal push unless a golden sonar
    /// lies to the right.
    /// </summary>
    public bool repellgroundTouch;

    public LayerMask physicsMask;

    /// <summary>
    /// Set by OnSpawned; lowers the ray start by 0.3 units.
    /// </summary>
    bool isBossfightMonster;

    Transform leverTransform;

    public bool teleporting;
    public bool buildingLie;

    GameObject mLieMonster;

    Coroutine agroRoutine;

    bool mWaitUntilLieIsBuild;

    /// <summary>
    /// Once true, Walk stops moving the monster and CheckStateChange forces idle whenever no
    /// one-time animation runs.
    /// </summary>
    bool mKillingHero;

    /// <summary>
    /// Cached by CheckStateChange for StateMachine and GoToState; the tag keeps its previous value
    /// on frames where the ray hits nothing.
    /// </summary>
    RaycastHit2D mCurrentHit;
    string mCurrentHitTag;

    HateStates mLastState;

    /// <summary>
    /// Recorded when the ray hits a golden sonar; Repell compares its x with the monster's x to
    /// choose the push direction.
    /// </summary>
    Transform goldenSonarTransform;

    /// <summary>
    /// Lock held while a one-time animation plays: unforced GoToState calls are ignored and Walk
    /// returns early until ResetOneTimeAnimation clears it.
    /// </summary>
    bool mOneTimeAnimationRunning;

    void Start()
    {
        activate = false;

        thisTransform = transform;
        thisRigidbody = GetComponent<Rigidbody2D>();
        hateMonsterEvents = GetComponentInChildren<HateMonsterEvents>();

        aggroAnimationPlaying = false;

        topSpeed = 5f;
        movingSpeed = 0f;
        acceleration = 10f;
        repellSpeed = 7f;

        halfWidth = 0.5f;

        facingRight = false;

        moveX = true;

        jumpForce = new Vector2(1700f, 9000f);

        myAnimator = GetComponentInChildren<Animator>();

        smoothStop = false;

        lerpHeroToKillPosition = false;
        heroLerpStartPosition = Vector3.zero;
        lerpIndex = 0;

        hateCrushed = false;

        rippingHerosHead = false;

        bodyCollider = GetComponent<Collider2D>();
        inkularity = false;

        inkularityStarted = false;

        myInkularityCheck = GetComponent<InkularityCheck>();

        repelling = false;

        cancelRepellTimer = 0f;
        cancelRepellTime = 0.8f;

        repellgroundTouch = true;

        isBossfightMonster = false;

        teleporterPosition = Vector3.zero;

        leverTransform = null;

        teleporting = false;
        buildingLie = false;

        headBumbReaction = false;

        // hateState starts at walk, the enum's first value, so going through idle first makes the
        // walk entry actions actually run.
        GoToState(HateStates.idle);

        GoToState(HateStates.walk);

        goldenSonarTransform = null;
    }

    public void BuildingLieEvent(GameObject _lieObj)
    {
        // Stores the object; nothing else in this class reads it.
        mLieMonster = _lieObj;
    }

    void FixedUpdate()
    {
        if (activate && inkularity == false)
        {
            if (repelling)
            {
                // With a 0.02 s fixed step the timer passes 0.8 after roughly 40 steps, and
                // repelling then switches off and the timer resets.
                RepellTimerActive();
                if (cancelRepellTimer > cancelRepellTime)
                {
                    Repelling(false);
                    cancelRepellTimer = 0f;
                }
            }
            else
            {
                if (WordCraft.GoldenLightIntersectsWithCollider(bodyCollider))
                {
                    Repelling(true);
                }
            }
        }
        if (!Menu.menuActive)
        {
            // Grounded means the Rays.GroundCheck probe from the monster's position finds static
            // ground.
            hateIsGrounded = Rays.GroundCheck(thisTransform.position, 0.25f, 1.5f, World.staticGroundLayer);
        }
    }

    public bool IsKillingHero()
    {
        return mKillingHero;
    }

    void Update()
    {
        if (!Menu.menuActive)
        {
            if (activate && inkularity == false)
            {
                if (repelling)
                {
                    // Repelling takes over the whole frame, so no state logic runs until the repel
                    // timer ends it.
                    Repell();
                }
                else
                {
                    // Clears the repel animator flag left from a finished repel before normal
                    // movement resumes.
                    GoToRepell(false);

                    StateMachine();
                }
            }
            else if (!activate && !inkularity)
            {
                // Until activated, the monster is held in idle on every frame.
                GoToState(HateStates.idle);
            }
        }
    }

    void CheckStateChange()
    {
        // Cast two units along -localScale.x, the facing direction: a scale x of 1 looks left and
        // -1 looks right.
        RaycastHit2D mHit = Rays.CastRay(RayStartPosition, RayStartPosition + new Vector2(-thisTransform.localScale.x, 0), 2f, physicsMask, false);

        RaycastHit2D _newHit = mHit;
        if (mHit)
        {
            // Sonar and distance-trigger volumes are looked through: the second hit along the same
            // ray is used instead.
            if (mHit.transform.tag == "wc_sonar" || mHit.transform.tag == "wc_asset_distance_trigger")
            {
                mHit = Rays.GetSecondHit(RayStartPosition, RayStartPosition + new Vector2(-thisTransform.localScale.x, 0), 2f, physicsMask, false);
                _newHit = mHit;
            }
        }

        bool myHit = false;
        if (mHit.collider != null)
        {
            myHit = mHit;
        }

        mCurrentHit = mHit;
        string hitTag = string.Empty;
        if (myHit)
        {
            hitTag = mHit.transform.tag;
            mCurrentHitTag = hitTag;
        }

        // A dead or dying hero forces idle even if idle is already the state, unless a one-time
        // animation still runs.
        if (HeroController.heroDied || mKillingHero)
        {
            if (!mOneTimeAnimationRunning)
            {
                GoToState(HateStates.idle, true);
                return;
            }
        }

        // Hit handling in priority order: golden sonar, then letters, then inactive levers on
        // layer 9, then hate_rage triggers, and anything else means keep walking.
        if (mCurrentHit && mCurrentHit.transform != null)
        {
            bool goldenHit = GoldenWordCraftHit(_newHit);
            if (goldenHit)
            {
                GoToState(HateStates.goldReached);
            }
            else if (mHit.transform.tag == "letter" || mHit.transform.tag == "moving_letter")
            {
                LetterBehaviour mLetter = mHit.transform.gameObject.GetComponent<LetterBehaviour>();
                if (mLetter && mLetter.letterDestroyed == false)
                {
                    GoToState(HateStates.raging);
                }

                // A letter-tagged object that carries a Lever has its colliders switched off for
                // 0.65 s so the ray passes through it, and the local hit flag is cleared.
                Lever mLever = mHit.transform.gameObject.GetComponent<Lever>();
                if (mLever != null)
                {
                    GetLeverTransform(mHit.transform);
                    DisableCollidersFor(mHit, 0.65f, ref myHit);
                }
            }
            else if (mHit.transform.gameObject.layer == 9 && mHit.transform.tag == "inactive_lever")
            {
                Lever mLever = mHit.transform.gameObject.GetComponent<Lever>();
                if (mLever != null)
                {
                    GetLeverTransform(mHit.transform);

                    DisableCollidersFor(mHit, 0.75f, ref myHit);
                }
            }
            else if (hitTag == "hate_rage")
            {
                GoToState(HateStates.agroRage);
            }
            else
            {
                GoToState(HateStates.walk);
            }
        }
        else
        {
            // With nothing ahead, rage states fall back to walk; goldReached waits until its
            // one-time animation is released.
            if (HeroController.heroDied)
            {
                GoToState(HateStates.idle);
            }
            else if (hateState == HateStates.agroRage)
            {
                GoToState(HateStates.walk);
            }
            else if (hateState == HateStates.goldReached)
            {
                if (!mOneTimeAnimationRunning)
                    GoToState(HateStates.walk);
            }
        }

        // Grounding is checked after the hit-based choice: landing after stepping on the hero
        // gives idle, landing from a fall gives walk, leaving the ground gives falling. Otherwise
        // a finished raging or headBump goes back to walk.
        if (hateState == HateStates.steppedOnHero && hateIsGrounded)
        {
            GoToState(HateStates.idle);
        }
        else if (hateIsGrounded && hateState == HateStates.falling)
        {
            GoToState(HateStates.walk);
        }
        else if (hateIsGrounded == false && hateState != HateStates.falling)
        {
            GoToState(HateStates.falling);
        }
        else
        {
            if (!mOneTimeAnimationRunning)
            {
                if (hateState == HateStates.raging || hateState == HateStates.headBump)
                {
                    if (!mKillingHero)
                    {
                        GoToState(HateStates.walk);
                    }
                }
            }
        }
    }

    void StateMachine()
    {
        // Lerping the hero into the kill pose suppresses all state logic until KillHero ends the
        // lerp.
        if (lerpHeroToKillPosition)
        {
            LerpHeroToKillPosition();
            return;
        }
        CheckStateChange();

        switch (hateState)
        {
            case HateStates.idle:
                {
                    // Idle still calls Walk, which switches back to walk once the way ahead is
                    // clear and the hero is alive.
                    if (HeroController.heroDied == false && !mKillingHero)
                    {
                        if (mCurrentHit.collider != null && mCurrentHit.transform != null)
                        {
                            Walk(true, mCurrentHitTag);
                        }
                        else
                        {
                            Walk(false, mCurrentHitTag);
                        }
                    }
                }
                break;
            case HateStates.walk:
                {
                    if (mCurrentHit.collider != null && mCurrentHit.transform != null)
                    {
                        Walk(true, mCurrentHitTag);
                    }
                    else
                    {
                        Walk(false, mCurrentHitTag);
                    }
                }
                break;
            case HateStates.searching:
                {
                    if (mCurrentHit.collider != null && mCurrentHit.transform != null)
                    {
                        Search(true, mCurrentHitTag);
                    }
                    else
                    {
                        Search(false, mCurrentHitTag);
                    }
                }
                break;
            case HateStates.goldReached:
                {
                    // Stays put while the hero stands inside the golden sonar; Walk itself also
                    // returns early while the goldReached lock holds.
                    if (heroController.InsideGoldenSonar == false)
                    {
                        if (mCurrentHit.collider != null && mCurrentHit.transform != null)
                        {
                            Walk(true, mCurrentHitTag);
                        }
                        else
                        {
                            Walk(false, mCurrentHitTag);
                        }
                    }
                }
                break;
            case HateStates.raging:
                Walk(false, mCurrentHitTag);
                break;
            case HateStates.falling:
                // Drifts 5 units per second along mDirection while airborne; at 60 frames per
                // second that is about 0.083 units per frame.
                thisTransform.position = new Vector3(thisTransform.position.x + (Time.deltaTime) * 5f * mDirection, thisTransform.position.y, 0f);

                break;
            case HateStates.headBump:
                // mKillAbove is armed by JumpOnPlayerAbove. The kill fires only if the hero hangs
                // on a cliff between 1 and 2 units above and under 1 unit away horizontally, and
                // clearing the flag keeps it to one kill.
                if (mKillAbove)
                {
                    if (heroController.HeroIsCliffHanging() && !mKillingHero)
                    {
                        float horDist = MyMath.HorizontalDistance(heroController.thisTransform.position.x, thisTransform.position.x);
                        float verDist = Mathf.Abs(heroController.thisTransform.position.y - thisTransform.position.y);
                        if (verDist > 1f && verDist < 2f && horDist < 1f)
                        {
                            mKillAbove = false;

                            heroController.makeKinematic = true;
                            heroController.GetComponent<Rigidbody2D>().isKinematic = true;
                            heroController.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                            heroController.GetComponent<Rigidbody2D>().angularVelocity = 0f;

                            StartCoroutine(heroController.KillHero("gillotine_death", 4f, 1f, 8, 0, 0f, true));

                            mKillingHero = true;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, an unforced call returns either when the state is
    /// unchanged or when a one-time animation runs; a forced call always proceeds.
    /// </summary>
    void GoToState(HateStates _state, bool _force = false)
    {
        if (_state == hateState && !_force || (mOneTimeAnimationRunning && _force == false))
        {
            return;
        }

        mLastState = hateState;
        SetHateState(_state);

        switch (_state)
        {
            case HateStates.idle:
                GoToIdle();
                break;
            case HateStates.goldReached:
                // Stops any running aggro loop before starting a new one so only one loop runs;
                // the monster halts and takes the lock.
                if(agroRoutine != null)
                {
                    StopCoroutine(agroRoutine);
                    agroRoutine = null;
                }
                movingSpeed = 0f;
                myAnimator.SetBool("idle", true);
                myAnimator.SetBool("walk", false);
                mOneTimeAnimationRunning = true;
                StartCoroutine(GoToAgro(0f, mCurrentHitTag));
                break;
            case HateStates.agroRage:
                myAnimator.SetBool("idle", true);
                myAnimator.SetBool("walk", false);
                myAnimator.SetBool("letterHit", false);
                // Unlike goldReached, agroRage takes no lock, so CheckStateChange can leave it as
                // soon as the ray loses the hate_rage trigger.
                StartCoroutine(GoToAgro(0f, mCurrentHitTag));
                break;
            case HateStates.raging:
                mOneTimeAnimationRunning = true;
                myAnimator.SetBool("letterHit", true);
                myAnimator.SetBool("walk", false);
                myAnimator.SetBool("idle", false);
                myAnimator.SetTrigger("aggro");

                if (mCurrentHit.collider != null && mCurrentHit.transform != null)
                {
                    LetterBehaviour mLetter = mCurrentHit.transform.gameObject.GetComponent<LetterBehaviour>();
                    if (mLetter && mLetter.letterDestroyed == false)
                    {
                        // The letter is flagged at once so the following frames don't re-enter
                        // raging on the same letter; the smash itself comes 0.8 s later.
                        mLetter.letterDestroyed = true;
                        StartCoroutine(Wait.CallMethod(0.8f, delegate ()
                        {
                            mLetter.DestroyLetter(7f, "smash", null, 0f);
                        }));
                    }
                }
                break;
            case HateStates.walk:
                smoothStop = false;

                GoToWalkAnimation();
                headBumbReaction = false;
                moveX = true;
                break;
            case HateStates.headBump:
                // Brakes with deceleration 40 while the jumped_on animation plays under the lock.
                StopHate(40f);
                mOneTimeAnimationRunning = true;
                myAnimator.SetBool("idle", false);
                myAnimator.SetBool("walk", false);

                myAnimator.ResetTrigger("jumped_on");
                myAnimator.SetTrigger("jumped_on");
                break;
            case HateStates.searching:
                GoToIdle();
                break;
            case HateStates.falling:
                GoToFallAnimation();
                break;
        }
    }

    public void ResetOneTimeAnimation()
    {
        mOneTimeAnimationRunning = false;
    }

    /// <summary>
    /// Disables every Collider2D on the hit object and re-enables the same array after the delay,
    /// and it clears the caller's hit flag.
    /// </summary>
    void DisableCollidersFor(RaycastHit2D myRayHit, float seconds, ref bool myHit)
    {
        myHit = false;

        Collider2D[] colliders = myRayHit.transform.gameObject.GetComponents<Collider2D>();
        foreach (Collider2D myCol in colliders)
        {
            myCol.enabled = false;
        }
        StartCoroutine(Wait.CallMethod(seconds, delegate
        {
            foreach (Collider2D myCol in colliders)
            {
                myCol.enabled = true;
            }
        }));
    }

    Vector2 RayStartPosition
    {
        get
        {
            Vector2 startPos = (Vector2)thisTransform.position;
            // The boss-fight variant casts from 0.3 units lower.
            return isBossfightMonster ? (startPos + Vector2.up * -0.3f) : startPos;
        }
    }

    void Activate()
    {
        activate = true;
        hero = World.hero.transform;
        heroController = hero.GetComponent<HeroController>();
        hateMonsterEvents.StartHateMusic();

        GoToState(HateStates.walk);
    }

    bool GoldenWordCraftHit(RaycastHit2D myHit)
    {
        bool hit = false;
        if (myHit)
        {
            // A hit counts as golden only when its tag equals World.goldenSonarTag; the transform
            // is kept for Repell.
            if (myHit.transform.tag == World.goldenSonarTag)
            {
                hit = true;
                goldenSonarTransform = myHit.transform;
            }
        }
        return hit;
    }

    /// <summary>
    /// Freezes the body and disables its colliders after the wait, plays the inkularity animation
    /// for one second, then parks the monster at the inactive position, deactivates it and stops
    /// the music.
    /// </summary>
    public IEnumerator GoToInkularity(float waitTime, float side)
    {
        yield return new WaitForSeconds(waitTime);
        inkularity = true;
        myAnimator.SetTrigger("inkularity");
        myAnimator.SetFloat("inkularity_side", side);

        thisRigidbody.isKinematic = true;
        thisRigidbody.velocity = Vector3.zero;
        thisRigidbody.angularVelocity = 0f;

        myClasses.ColliderManager.EnableAll2DColliders(thisTransform, false);

        yield return new WaitForSeconds(1f);
        thisTransform.position = World.inactiveMonstersPosition;
        gameObject.SetActive(false);
        hateMonsterEvents.StopHateMusic();

        if (Menu.chapterNumber == 2 && Menu.segmentNumber == 13)
            GetComponent<AmbientAudioTrigger>().SelectiveFadeIn_Hate_Chapter2();
    }

    /// <summary>
    /// Example: acceleration 10, a 0.02 s frame and direction -1 take the speed from 0 to -0.2,
    /// reaching the -5 cap after 25 frames. The hero-relative checks follow: a hero 1 to 4 units
    /// above and within 1 unit horizontally triggers a head jump, one more than 4 units above
    /// triggers searching, and otherwise the monster turns toward the direction.
    /// </summary>
    float SpeedDirection(int direction)
    {
        mDirection = direction;

        if (mOneTimeAnimationRunning && myAnimator.GetBool("walk") == false)
        {
            movingSpeed = 0f;
            return 0f;
        }

        if (!smoothStop)
        {
            movingSpeed = Mathf.Clamp(movingSpeed + acceleration * Time.deltaTime * direction, -topSpeed, topSpeed);
        }
        else
        {
            if (facingRight)
            {
                movingSpeed = Mathf.Clamp(movingSpeed - acceleration * Time.deltaTime, 0f, topSpeed);
            }
            else
            {
                movingSpeed = Mathf.Clamp(movingSpeed + acceleration * Time.deltaTime, -topSpeed, 0f);
            }
        }

        float horDist = MyMath.HorizontalDistance(heroController.thisTransform.position.x, thisTransform.position.x);
        // The hero-relative checks run only while the hero is grounded, cliff hanging, or on a
        // rope more than 0.5 units away.
        if (heroController.heroIsgrounded || (heroController.ropeGrabbed && horDist > 0.5f) || heroController.HeroIsCliffHanging())
        {
            float verDist = heroController.thisTransform.position.y - thisTransform.position.y;
            if (verDist > 1f)
            {
                if (horDist < 1f)
                {
                    if (!mOneTimeAnimationRunning && verDist < 4f)
                    {
                        movingSpeed = 0f;

                        JumpOnPlayerAbove();

                        return 0f;
                    }
                    else
                    {
                        if (verDist > 4f)
                        {
                            GoToState(HateStates.searching);
                        }
                        else
                        {
                            Flip(direction);
                        }
                    }
                }
                else
                {
                    Flip(direction);
                }
            }
            else
            {
                Flip(direction);
            }
        }

        // Speed is zeroed whenever the walk animator flag is off, so it only builds up while the
        // walk animation plays.
        if (myAnimator.GetBool("walk") == false)
        {
            movingSpeed = 0f;
        }

        return movingSpeed;
    }

    /// <summary>
    /// Sets the x scale to -direction: direction 1 gives -1, facing right, and the probe ray then
    /// points toward +x.
    /// </summary>
    void Flip(float direction)
    {
        if ((direction < 0 && facingRight) || (direction > 0 && !facingRight))
        {
            facingRight = !facingRight;
            Vector3 theScale = new Vector3(-direction, 1, 1);
            thisTransform.localScale = theScale;
        }
    }

    void GoToIdle()
    {
        // Guarded by the idle flag so that repeated per-frame calls don't keep resetting the
        // animator.
        if (!myAnimator.GetBool("idle"))
        {
            myAnimator.SetBool("walk", false);
            myAnimator.SetBool("idle", true);
            myAnimator.SetBool("fall", false);
            myAnimator.SetBool("repell", false);
            myAnimator.ResetTrigger("jumped_on");
        }
    }

    void GoToWalkAnimation()
    {
        if (!myAnimator.GetBool("walk"))
        {
            myAnimator.SetBool("walk", true);
            myAnimator.SetBool("idle", false);
            myAnimator.SetBool("fall", false);
            myAnimator.SetBool("jump", false);
            myAnimator.ResetTrigger("jumped_on");
        }
    }

    void GoToFallAnimation()
    {
        myAnimator.SetBool("walk", false);
        myAnimator.SetBool("fall", true);
    }

    void JumpAnimation()
    {
        myAnimator.SetBool("jump", true);
        myAnimator.SetBool("walk", false);
    }

    public void PlayCrushAnimation()
    {
        myAnimator.SetTrigger("crush");
    }

    /// <summary>
    /// Fires the aggro trigger, waits, then restarts itself with a random 4 to 6 s wait. The loop
    /// ends at the first run that finds the state is no longer goldReached, or no longer agroRage
    /// with a hate_rage tag.
    /// </summary>
    IEnumerator GoToAgro(float waitTime, string hitTag)
    {
        if (hateState == HateStates.goldReached || (hitTag == "hate_rage" && hateState == HateStates.agroRage))
        {
            myAnimator.SetTrigger("aggro");
            yield return new WaitForSeconds(waitTime);
            if(agroRoutine != null)
            {
                StopCoroutine(agroRoutine);
            }
            agroRoutine = StartCoroutine(GoToAgro(Random.Range(4f, 6f), hitTag));
        }
    }

    void GoToRepell(bool condition)
    {
        // Writes the animator only on change.
        if (myAnimator.GetBool("repell") != condition)
        {
            myAnimator.SetBool("repell", condition);
        }
    }

    public void Jump(Vector2 force)
    {
        GetComponent<Rigidbody2D>().AddForce(force);
    }

    /// <summary>
    /// Freezes the body, disables all child colliders and turns this script off, which stops Update
    /// and FixedUpdate.
    /// </summary>
    public void DeactivateHateMonster()
    {
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        GetComponent<Rigidbody2D>().angularVelocity = 0f;

        Collider2D[] myCols = GetComponentsInChildren<Collider2D>();
        foreach (Collider2D myCol in myCols)
        {
            myCol.enabled = false;
        }

        this.enabled = false;
    }

    bool HateIsRaging()
    {
        return hateState == HateStates.raging;
    }

    void SetHateState(HateStates newHateState)
    {
        if (hateState != newHateState)
        {
            hateState = newHateState;
        }
    }

    void Search(bool wallHit, string hitTag)
    {
        Vector3 heroPos = hero.position;

        float horDist = MyMath.HorizontalDistance(heroController.thisTransform.position.x, thisTransform.position.x);
        float verDist = Mathf.Abs(heroController.thisTransform.position.y - thisTransform.position.y);

        // Searching ends once the hero is grounded and within 4 units vertically.
        if (verDist < 4f && heroController.heroIsgrounded)
        {
            GoToState(HateStates.walk);
        }

        // A wall hit reverses mDirection and zeroes the speed.
        if (wallHit)
        {
            mDirection = mDirection * -1;
            movingSpeed = 0f;
        }
        else
        {
            float movingMove = thisTransform.position.x;
            movingMove += movingSpeed * Time.deltaTime;
        }
    }

    /// <summary>
    /// Chases the hero's x, or the teleporter's x. Example: at x 10 with speed -5 and a 0.02 s
    /// frame, the new x is 9.9. A blocking hit switches to idle, except a letter, which is walked
    /// into.
    /// </summary>
    void Walk(bool wallHit, string hitTag)
    {
        if (mOneTimeAnimationRunning || mKillingHero || HeroController.heroDied)
        {
            return;
        }

        float movingMove = thisTransform.position.x;
        Vector3 heroPos = hero.position;
        if (hateDirection == HateDirection.WALK_TO_TELEPORTER)
        {
            heroPos = teleporterPosition;
        }
        // At equal x neither branch runs, so the speed and facing are left unchanged for that
        // frame.
        if (heroPos.x < thisTransform.position.x)
        {
            SpeedDirection(-1);
        }
        else if (heroPos.x > thisTransform.position.x)
        {
            SpeedDirection(1);
        }

        // SpeedDirection may have just switched to searching; the monster then doesn't move this
        // frame.
        if (hateState == HateStates.searching)
        {
            return;
        }

        movingMove += movingSpeed * Time.deltaTime;

        if (!wallHit || hitTag == "letter")
        {
            thisTransform.position = new Vector3(movingMove, thisTransform.position.y, 0f);
            GoToState(HateStates.walk);
        }
        else
        {
            GoToState(HateStates.idle);
        }
    }

    bool JumpPossible(Vector2 hitPoint)
    {
        // Starts one unit beyond the hit point along the facing direction and tests for static
        // ground within 1.2 units above it.
        Vector2 newStart = hitPoint + new Vector2(-thisTransform.localScale.x, 0f);
        bool jumpPossible = Rays.RayHit(newStart, newStart + Vector2.up, 1.2f, World.staticJustGround, false);
        return jumpPossible;
    }

    void StopHateMusic()
    {
        hateMonsterEvents.StopHateMusic();
    }

    void KillHero()
    {
        // Freezes the hero's body, plays the kill animation, starts the hero's death coroutine and
        // stops the music two seconds later by method name; ending the lerp hands control back to
        // StateMachine.
        mKillingHero = true;
        heroController.makeKinematic = true;
        heroController.GetComponent<Rigidbody2D>().isKinematic = true;
        heroController.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        heroController.GetComponent<Rigidbody2D>().angularVelocity = 0f;

        myAnimator.SetTrigger("kill_hero");

        StartCoroutine(heroController.KillHero(string.Empty, 5f, 3f, 0, 0, 2f, true));

        StartCoroutine(Wait.CallMethod(2f, "StopHateMusic", gameObject));

        lerpHeroToKillPosition = false;
    }

    void LerpHeroToKillPosition()
    {
        int lerpSpeed = 10;
        // At rate 10 the index reaches 1 after 0.1 s, about 6 frames at 60 frames per second; the
        // clamp makes the exact comparison with 1 reachable.
        lerpIndex = Mathf.Clamp(lerpIndex + Time.deltaTime * lerpSpeed, 0, 1);
        hero.position = Vector3.Lerp(heroLerpStartPosition, animationHero.position, lerpIndex);

        if (lerpIndex == 1)
        {
            if (!hateCrushed)
            {
                KillHero();
            }
            else
            {
                // When the monster has been crushed, the hero is freed instead of killed.
                heroController.blockMovent = false;
            }
        }
    }

    public void RippHerosHead()
    {
        // Marks the hero dead globally, brakes the monster, freezes the hero to idle and starts
        // the lerp from the hero's current position; inkularity is disabled so it can't interrupt.
        rippingHerosHead = true;
        StopHate(40f);
        HeroController.heroDied = true;
        heroController.BlockMovementToIdle();
        heroLerpStartPosition = hero.position;
        lerpHeroToKillPosition = true;

        myInkularityCheck.SetInkularityPossible(false);
    }

    public void StopHate(float brakeSpeed)
    {
        // brakeSpeed replaces acceleration, which SpeedDirection also uses for the smooth-stop
        // decay.
        smoothStop = true;
        acceleration = brakeSpeed;
    }

    public bool OnHeadBumb()
    {
        return headBumbReaction;
    }

    public void ResetJumpOnTrigger()
    {
        // Disarms the pending head-bump kill along with the animator trigger.
        mKillAbove = false;
        myAnimator.ResetTrigger("jumped_on");
    }

    bool mKillAbove;
    public void JumpOnPlayerAbove()
    {
        // Forced, so the head bump overrides other locks, but not a head bump already in progress
        // or a kill under way.
        if ((mOneTimeAnimationRunning && hateState == HateStates.headBump) || mKillingHero)
        {
            return;
        }
        mKillAbove = true;

        GoToState(HateStates.headBump, true);
    }

    public void JumpOnHeadReactions()
    {
        // Bounces the hero off the head, then forces the head-bump state.
        heroController.MarioJump();
        GoToState(HateStates.headBump, true);
    }

    public void ContinueMoving()
    {
        // Has no effect while the hero's head is being ripped off, so the monster stays braked.
        if (!rippingHerosHead)
        {
            if (smoothStop)
            {
                smoothStop = false;
            }

            if (!moveX)
            {
                moveX = true;
            }
        }
    }

    /// <summary>
    /// Example: with repelSpeed 7 in the air and no sonar to the right, x grows by 7 units per
    /// second. On the ground the push is 0, and a sonar to the right always gives -7.
    /// </summary>
    void Repell()
    {
        GoToRepell(true);

        Vector3 mPos = thisTransform.position;

        float mTransToGold = repellSpeed;
        if (repellgroundTouch)
        {
            mTransToGold = 0f;
        }
        if (goldenSonarTransform != null && goldenSonarTransform.position.x > thisTransform.position.x)
        {
            mTransToGold = -repellSpeed;
        }

        mPos.x += Time.deltaTime * mTransToGold;

        thisTransform.position = mPos;
    }

    void Repelling(bool condition)
    {
        // The timer restarts only on an actual change.
        if (repelling != condition)
        {
            repelling = condition;
            cancelRepellTimer = 0f;
        }
    }

    void RepellTimerActive()
    {
        cancelRepellTimer += Time.deltaTime;
    }

    // EndFightMonsterInterface

    public void OnSpawned(FenrirFight fenrirFight)
    {
        // Boss-fight spawn activates the monster directly, without the walk entry or the music
        // that Activate adds, and switches to the lowered ray start.
        fenrirFight.CloseGates();
        activate = true;
        hero = World.hero.transform;
        heroController = hero.GetComponent<HeroController>();

        isBossfightMonster = true;
    }

    public void GoToTeleporter(Transform newTargetTransform)
    {
        // From now on Walk targets this fixed position instead of the hero.
        teleporterPosition = newTargetTransform.position;
        hateDirection = HateDirection.WALK_TO_TELEPORTER;
    }

    public void OnTeleporting()
    {
        teleporting = true;
        // Deactivates the game objects of all colliders under Reaction_Triggers.
        Collider2D[] myTriggerColliders = transform.FindChild("Reaction_Triggers").GetComponentsInChildren<Collider2D>();
        foreach (Collider2D col in myTriggerColliders)
        {
            col.gameObject.SetActive(false);
        }
    }

    public void TeleportingStarted()
    {

    }

    public void JumpAwayNotAllowed()
    {

    }

    void GetLeverTransform(Transform myTransform)
    {
        // Remembers the last lever passed so ActivateLeverColliders can restore its colliders.
        if (leverTransform != myTransform)
        {
            leverTransform = myTransform;
        }
    }

    public void ActivateLeverColliders()
    {
        if (leverTransform)
        {
            // Re-enables every 2D collider under the remembered lever.
            myClasses.ColliderManager.EnableAll2DColliders(leverTransform, true);
        }
    }

    public bool JumpedAway()
    {
        return false;
    }

    public void ResetLetterHit()
    {
        // Clears the letterHit animator flag only when it is set.
        if(myAnimator.GetBool("letterHit"))
            myAnimator.SetBool("letterHit", false);
    }
}
