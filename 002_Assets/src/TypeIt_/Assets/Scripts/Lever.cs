/*
 * Drives a pullable lever and the objects it triggers; the gateType string selects the behaviour
 * ("normal", "toggle", "keep opened", "lever_platform", "bossfight" or "guillotine"). Update takes
 * one of three paths. While pulling is allowed and requested, a coroutine rotates the lever to its
 * contact angle and blocks the hero. Once contact is made, the lever either drives a LeverPlarform
 * or activates each object in listLeverAssets. Otherwise it eases back to rest. Coroutines and
 * string-named delayed calls change flags such as leverMadeKontakt, pullingAllowed and
 * leverAssetActivated over time; source 0 plays one-shot pull sounds and source 1 a looping sound.
 */
using System.Collections;
using UnityEngine;

public class Lever : MonoBehaviour {
    private Transform thisTramsform;
    public LeverPlarform leverPlatform;

    /// <summary>
    /// Rest angle around z, in degrees.
    /// </summary>
    private float startRotation;
    //Index 0 = LeverRotationLeft, Index 1 = LeverRotationRight
    private float[] contactRotation;
    private float maxRotation;

    public Rigidbody2D heroRigidBody;

    public bool pullLever;
    public bool pullingAllowed;
    public float rotationSpeed;
    public float lerpSpeed;

    private Collider2D[] colliders;

    public GameObject[] listLeverAssets;
    /// <summary>
    /// Becomes true when the pull animation reaches its contact angle, or at start for a
    /// guillotine; it selects the activation branch in Update.
    /// </summary>
    public bool leverMadeKontakt;
    /// <summary>
    /// Set at contact and cleared after the first activation frame, so the hero's horizontal block
    /// is lifted at that point.
    /// </summary>
    private bool leverStartedMakingKontakt;
    private bool leverAssetActivated;

    public string gateType;
    private float distanceForDeactivation;
    private bool startActivation;
    private bool gillotineIsOnTop;
    public float distanceCorrection;
    public float resetTime;
    private HeroController heroController;
    private bool heroBlocked;
    private bool heroIsOnLeft;

    /// <summary>
    /// Passed to LeverPlarform.MovePlatform each contact frame; the platform clamps its height, so
    /// +1 raises it and -1 lowers it.
    /// </summary>
    public int forceDirection;

    private AudioSource[] myAudiosources;
    private bool startSoundPlayed;
    private bool activationSoundPlayed;
    private int audioLoopIndex;

    private bool leverGoesLeft;
    private bool runningPullAnimation;

    public bool disableCollidersOnActivation;

    public TimerManager myTimeManager;

    void Start() {
        thisTramsform = this.transform;

        startRotation = 180f;
        contactRotation = new float[] {220f, 140f};
        maxRotation = 260f;

        // The hero's rigidbody is fetched later by GetHeroRigidBody once a hero exists.
        heroRigidBody = null;

        // Start overwrites these public fields, replacing any values set in the Inspector.
        rotationSpeed = 1.2f;
        lerpSpeed = 10f;

        this.colliders = this.GetComponents<Collider2D>();

        leverAssetActivated = false;
        pullLever = false;
        gillotineIsOnTop = true;
        // DefineStartState reads gateType, so gateType must already be set, from the Inspector,
        // when Start runs.
        DefineStartState();

        distanceForDeactivation = 1.5f;
        distanceCorrection = 0.8f;
        heroBlocked = false;
        heroIsOnLeft = false;

        // Fills myAudiosources; the rest of the class uses index 0 for one-shots and index 1 for
        // the loop.
        myClasses.Sound.ConfigureAudioSources(this.gameObject, ref myAudiosources, 2, 1, 180, 5f, 25f);
        GetRandomAudioLoop();
        startSoundPlayed = false;
        activationSoundPlayed = false;
    }

    void Update() {
        // Caches the hero controller and rigidbody once a hero exists; the branches below use
        // them.
        if(World.hero) {
            GetHeroController();
            GetHeroRigidBody();
        }
        if(pullingAllowed && pullLever && !leverMadeKontakt) {
            PullLever();
        }
        else if(leverMadeKontakt) {
            if(gateType == "lever_platform") {
                MovePlatform();
                ResetPlatformLever();
            }
            else {
                // On the first frame after contact, lifts the hero's horizontal block. If the hero
                // was not blocked then, a check on the next FixedUpdate sets the flag again when
                // the hero has become blocked meanwhile, so the release repeats on a later frame.
                if(leverStartedMakingKontakt) {
                    if(!heroController.blockHorizontalMovement) {
                        leverStartedMakingKontakt = false;
                        StartCoroutine(myClasses.Wait.CallMethodAtNextFixedUpdate(() => {
                            if(heroController.blockHorizontalMovement) {
                                leverStartedMakingKontakt = true;
                            }
                        }));
                    }
                    heroController.BlockHorizontalMovement(false, false, false);
                }

                // ActivateLeverAsset guards itself with leverAssetActivated, so calling it every
                // contact frame acts once per activation.
                ActivateLeverAsset();

                // While a guillotine is up, Update checks the hero's distance every frame to drop
                // it.
                if(gateType == "guillotine" && gillotineIsOnTop) {
                    CheckDsitanceToLeverAsset();
                }

                leverStartedMakingKontakt = false;
            }
        }
        else {
            LerpToStartPosition(lerpSpeed);
        }
    }

    public bool IsPullingAllowed() {
        return pullingAllowed;
    }

    private void AudioLoopVolume(int volume) {
        // Volume is 0 or 1 times the per-clip level in AudioMixer.staticLeverVolume for the
        // current loop clip.
        float audioVolume = volume * AudioMixer.staticLeverVolume[audioLoopIndex];
        if(myAudiosources[1].volume != audioVolume) {
            myAudiosources[1].volume = audioVolume;
        }
    }

    private void GetRandomAudioLoop() {
        // Random.Range with int arguments excludes the upper bound, so the loop clip index is 2 or
        // 3.
        audioLoopIndex = Random.Range(2, 4);
        myClasses.Sound.ReplaceClipAndPlayAudio(myAudiosources[1], AudioMixer.staticLeverAudio[audioLoopIndex], 0.0f, true, 0.0f, true);
    }

    private void StartRotation(float inputStartRotation) {
        Vector3 initialRotation = Vector3.zero;
        initialRotation.z = inputStartRotation;
        thisTramsform.localEulerAngles = initialRotation;
    }

    private void DefineStartState() {
        // A guillotine starts in contact at the left contact angle with pulling disabled, so its
        // assets activate on the first Update. The other listed types start at rest and can be
        // pulled. An unlisted gateType leaves the public flags as set in the Inspector and the
        // rotation unchanged.
        switch(gateType) {
            case "normal":
            case "toggle":
            case "keep opened":
            case "lever_platform":
            case "bossfight":
                pullingAllowed = true;
                leverMadeKontakt = false;
                startActivation = false;
                StartRotation(startRotation);
                break;
            case "guillotine":
                pullingAllowed = false;
                leverMadeKontakt = true;
                startActivation = true;
                StartRotation(contactRotation[0]);
                break;
        }
    }

    private void PlayPullingSound(int audioIndex) {
        myClasses.Sound.ReplaceClipAndPlayAudio(myAudiosources[0], AudioMixer.staticLeverAudio[audioIndex], AudioMixer.staticLeverVolume[audioIndex], false, 0.0f, false);
    }

    /// <summary>
    /// Only records the request; Update starts the pull on a later frame if pulling is still
    /// allowed and contact has not been made.
    /// </summary>
    public void PullLeverIfPossible() {
        if(!pullLever && pullingAllowed) {
            pullLever = true;
        }
    }

    private void PullLever() {
        // The hero counts as on the left when the lever's x is greater; the animation uses the
        // side measured when it starts.
        heroIsOnLeft = thisTramsform.position.x > heroController.thisTransform.position.x;
        if(!runningPullAnimation) {
            runningPullAnimation = true;
            StartCoroutine(LerpLeverAnimation(heroIsOnLeft));
        }
        // The loop sound is audible only while the hero moves horizontally faster than 0.05.
        if(Mathf.Abs(heroRigidBody.velocity.x) > 0.05f) {
            AudioLoopVolume(1);
        }
        else {
            AudioLoopVolume(0);
        }
    }

    /// <summary>
    /// Rotates from rest to the contact angle for the hero's side (220 when the hero is on the
    /// left, 140 otherwise) in steps of 0.1 per FixedUpdate. It then holds that angle while the
    /// action key stays pressed. Finally it plays the activation sound once, frees the hero and
    /// clears the pull flags.
    /// </summary>
    private IEnumerator LerpLeverAnimation(bool moveLeft) {
        heroController.flippingDisabled = true;
        BlockHeroMovement(true);
        heroController.BlockHorizontalMovement(true, true, true);
        float endRotation = moveLeft ? contactRotation[0] : contactRotation[1];
        for(float i = 0; i <= 1f; i += 0.1f) {
            Vector3 rotation = thisTramsform.localEulerAngles;
            rotation.z = Mathf.Lerp(startRotation, endRotation, i);
            thisTramsform.localEulerAngles = rotation;
            // Skipped at step 0, so the start sound plays on the second step, and only once until
            // LerpToStartPosition clears the flag.
            if(i > 0f && !startSoundPlayed) {
                PlayPullingSound(0);
                startSoundPlayed = true;
            }
            yield return new WaitForFixedUpdate();
        }
        // Contact is flagged before the hold loop, so Update begins activation while the key is
        // still held.
        leverMadeKontakt = true;
        leverStartedMakingKontakt = true;
        while(MyInput.ActionKeyPressed()) {
            Vector3 rotation = thisTramsform.localEulerAngles;
            rotation.z = endRotation;
            thisTramsform.localEulerAngles = rotation;
            yield return new WaitForFixedUpdate();
        }
        // LerpToStartPosition clears activationSoundPlayed again, so this sound plays once per
        // return to rest.
        if(!activationSoundPlayed) {
            AudioLoopVolume(0);
            GetRandomAudioLoop();
            PlayPullingSound(1);
            activationSoundPlayed = true;
        }
        heroController.BlockHorizontalMovement(false, false, false);
        heroController.flippingDisabled = false;
        pullLever = false;
        runningPullAnimation = false;
    }

    /// <summary>
    /// Makes the colliders non-triggers, moves the lever to layer 9 and tags it inactive;
    /// ResetLeverProperties restores layer 10 and the "letter" tag.
    /// </summary>
    private void ChangeLeverProperties() {
        CollidersToTriggers(false);
        gameObject.layer = 9;
        gameObject.tag = "inactive_lever";
    }

    private void ResetLeverProperties() {
        gameObject.layer = 10;
        gameObject.tag = "letter";
    }

    private void ReactivateLever() {
        pullingAllowed = true;
    }

    /// <summary>
    /// Called by name 1.5 s after a "toggle" activation. It makes the lever pullable again without
    /// calling ActivateAsset on the assets.
    /// </summary>
    public void ResetLeverForToggle() {
        leverAssetActivated = false;
        leverMadeKontakt = false;
        ResetLeverProperties();
        ReactivateLever();
    }

    /// <summary>
    /// Waits, then ends contact so the lever eases back to rest. It turns the assets off after a
    /// second delay and re-enables pulling after a third, both counted from that point. "normal"
    /// passes (resetTime, 0.1, 2), so the assets go off 0.1 s and pulling returns 2 s after
    /// resetTime has elapsed.
    /// </summary>
    private IEnumerator DeactivateAsset(float deactivationWaitTime, float waitTimeAssetDeactivation, float waitTimeLeverReactivation) {
        yield return new WaitForSeconds(deactivationWaitTime);
        leverMadeKontakt = false;
        ResetLeverProperties();
        StartCoroutine(AtivateAsset(waitTimeAssetDeactivation, false));
        // The call is made by method name, so the string must match ReactivateLever exactly.
        StartCoroutine(myClasses.Wait.CallMethod(waitTimeLeverReactivation, "ReactivateLever", this.gameObject));
    }

    /// <summary>
    /// Waits, records the state, then calls ActivateAsset on the Assets component of each listed
    /// object.
    /// </summary>
    private IEnumerator AtivateAsset(float waitTime, bool condition) {
        yield return new WaitForSeconds(waitTime);

        leverAssetActivated = condition;
        foreach(GameObject asset in listLeverAssets) {
            asset.GetComponent<Assets>().ActivateAsset(condition, string.Empty, null);
        }
    }

    private void EnableColliders(bool condition) {
        // Covers colliders on this object and all its children, unlike the colliders field, which
        // holds only this object's own.
        Collider2D[] colliders = this.GetComponentsInChildren<Collider2D>();
        foreach(Collider2D collider in colliders) {
            collider.enabled = condition;
        }
    }

    private void ActivateLeverAsset() {
        if(!leverAssetActivated) {
            // On mobile, recentres the touch joystick and clears its action button so the held
            // press does not carry over.
            if(DeveloperCfg.IsMobile() && MyInput.m_TouchJoyStick != null) {
                MyInput.m_TouchJoyStick.ResetOrigin();
                MyInput.m_TouchJoyStick.SetActionButtonFalse();
            }
            leverAssetActivated = true;
            // Inside this class, pulling is re-enabled only through ReactivateLever. That call
            // comes from DeactivateAsset ("normal" and guillotine), ResetLeverForToggle ("toggle")
            // and ResetPlatformLever.
            pullingAllowed = false;
            StartCoroutine(AtivateAsset(0f, true));

            if(myTimeManager) {
                myTimeManager.ActivateTimer();
            }

            // startActivation is true only for a guillotine's initial contact, so that first
            // activation does not block the hero. Later activations block it, and a guillotine
            // also schedules MakeGillotineDeadly after 3.5 s.
            if(!startActivation) {
                BlockHeroMovement(true);
                if(gateType == "guillotine") {
                    StartCoroutine(myClasses.Wait.CallMethod(3.5f, "MakeGillotineDeadly", this.gameObject));
                }
            }

            if(gateType == "normal") {
                StartCoroutine(DeactivateAsset(resetTime, 0.1f, 2f));
            }
            if(gateType == "toggle") {
                StartCoroutine(myClasses.Wait.CallMethod(1.5f, "ResetLeverForToggle", this.gameObject));
            }
            if(disableCollidersOnActivation) {
                EnableColliders(false);
            }
        }
    }

    /// <summary>
    /// Marks the guillotine as up again, which re-arms the distance check in Update.
    /// </summary>
    private void MakeGillotineDeadly() {
        gillotineIsOnTop = true;
    }

    /// <summary>
    /// When the hero comes within 1.5 units horizontally of the first listed asset, the guillotine
    /// drops at once. The assets deactivate immediately and pulling returns after 0.2 s, so
    /// listLeverAssets needs at least one entry.
    /// </summary>
    private void CheckDsitanceToLeverAsset() {
        if(World.hero) {
            if(Mathf.Abs(World.hero.transform.position.x - listLeverAssets[0].transform.position.x) < distanceForDeactivation && gillotineIsOnTop) {
                startActivation = false;
                gillotineIsOnTop = false;
                StartCoroutine(DeactivateAsset(0f, 0f, 0.2f));
            }
        }
    }

    /// <summary>
    /// After 0.2 s, unblocks the hero, zeroes its horizontal movement and calls Flip(1).
    /// </summary>
    private IEnumerator ResetBlockMovement(HeroController heroController) {
        yield return new WaitForSeconds(0.2f);
        heroController.blockMovent = false;
        heroController.CeroOutHorizontalMovement(true);
        heroController.Flip(1f);
    }

    public void GetHeroController() {
        if(!heroController) {
            heroController = World.hero.GetComponent<HeroController>();
        }
    }

    private void GetHeroRigidBody() {
        if(heroController && !heroRigidBody) {
            heroRigidBody = heroController.thisRigidBody;
        }
    }

    /// <summary>
    /// Sets the hero's field and keeps a local copy in heroBlocked.
    /// </summary>
    private void BlockHeroMovement(bool condition) {
        heroController.blockHorizontalMovement = condition;
        heroBlocked = condition;
    }

    private void StartSoundPlayed(bool condition) {
        if(startSoundPlayed != condition) {
            startSoundPlayed = condition;
        }
    }

    private void ActivationSoundPlayed(bool condition) {
        if(activationSoundPlayed != condition) {
            activationSoundPlayed = condition;
        }
    }

    /// <summary>
    /// Each frame covers a fraction of the remaining angle; with speed 10 and 0.02 s frames, that
    /// is 20%. Colliders stay non-triggers while the lever moves. The loop sound plays until the
    /// rounded angle reaches 180, and both sound flags are cleared so the next pull plays them
    /// again.
    /// </summary>
    private void LerpToStartPosition(float speed) {
        if(thisTramsform.localEulerAngles.z != startRotation) {
            Vector3 actualRotation = thisTramsform.localEulerAngles;
            actualRotation.z = Mathf.Lerp(actualRotation.z, startRotation, Time.deltaTime * speed);
            thisTramsform.localEulerAngles = actualRotation;
            CollidersToTriggers(false);
        }
        float roundRotation = Mathf.Round(thisTramsform.localEulerAngles.z);
        if(roundRotation != startRotation) {
            AudioLoopVolume(1);
            ActivationSoundPlayed(false);
            StartSoundPlayed(false);
        }
        else {
            AudioLoopVolume(0);
        }
    }

    private void CollidersToTriggers(bool condition) {
        // The first collider's state stands for all of them, so the loop runs only when a change
        // is needed; at least one Collider2D is required.
        if(colliders[0].isTrigger != condition) {
            foreach(Collider2D collider in colliders) {
                collider.isTrigger = condition;
            }
        }
    }

    /// <summary>
    /// Clears the platform's reset request so its own Update stops lowering it, then moves the
    /// platform for this frame in forceDirection.
    /// </summary>
    private void MovePlatform() {
        if(leverPlatform.resetPlatform) {
            leverPlatform.resetPlatform = false;
        }
        leverPlatform.MovePlatform(forceDirection);
    }

    /// <summary>
    /// While the action key is held, the hero stays blocked and the platform keeps moving. On
    /// release, pulling is re-enabled, contact ends and the platform is told to brake.
    /// </summary>
    private void ResetPlatformLever() {
        if(MyInput.ActionKeyPressed()) {
            BlockHeroMovement(true);
        }
        else {
            ReactivateLever();
            BlockHeroMovement(false);
            ResetLeverProperties();
            leverMadeKontakt = false;
            heroController.CeroOutHorizontalMovement(false);
            leverPlatform.brakePlatform = true;
        }
    }
}
