/*
 * Drives one scene object's response to being activated, choosing the behaviour from the string
 * assetType. Start caches the WordCraft on the object tagged "world", sets the animator's
 * "activate" bool from isActivatedAtStart, and prepares rain or censor state where the type needs
 * it. ActivateAsset is the public entry point: it switches on assetType and passes the condition,
 * and for some types the word, to animator helpers, audio fades, child assets, particles or
 * sibling components. For "drain", Update moves the first AudioSource's volume each frame in a
 * direction and at a speed that Drain sets through a delayed coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ParticlePlayground;

public class Assets_Demo : MonoBehaviour
{
    private Transform thisTransform;
    public GameObject world;
    public WordCraft wordCraftScript;

    //Animation States
    public Animator animator;
    public string assetType;
    public string[] animationStates;
    public string[] reverseAnimationStaes;

    //Audio System.
    private AudioSource[] audioSources;
    private bool[] volumeUp;
    private float[] volumeChangeSpeed;
    private float[] maxVolumes;

    //Childs Activation.
    public Assets[] childAssets;
    public GameObject[] triggerObjects;
    public bool[] activateTriggerObjectsJustOnce;
    private bool[] triggerObjectsActivatedOnce;

    //random
    public bool isActivatedAtStart;
    public bool activatedOnce;
    public Transform particlesParent;

    public bool keepActivated;
    public float slowAnimationSpeed;
    public int hWcI;
    public string activationWordCraft;
    public List<string> wordCraftWords;

    private Audio audioScript;
    
    void Start()
    {
        thisTransform = transform;
        world = GameObject.FindGameObjectWithTag("world");
        wordCraftScript = world.GetComponent<WordCraft>();
        // The "multiple" type only forwards to childAssets, so it skips fetching an animator and
        // setting its initial state.
        if (assetType != "multiple")
        {
            myClasses.AnimationManager.GetMainAnimator(thisTransform, ref animator);
            animator.SetBool("activate", isActivatedAtStart);
        }
        if (assetType == "drain")
        {
            // World.raining is a static flag; Drain later sets it to the opposite of its
            // condition.
            World.raining = true;
        }
        else if (assetType == "toggle_censor")
        {
            ActivateCensor(isActivatedAtStart);
            // Censor and line renderer start in the same state as the animator's initial
            // "activate" value.
            StartCoroutine(ActivateLineRenderer(isActivatedAtStart));
        }
        audioSources = GetComponents <AudioSource>();
        GetVolumeVariables();
        // Sized to match activateTriggerObjectsJustOnce, so entry i records whether
        // triggerObjects[i] has already had its one-time particles.
        triggerObjectsActivatedOnce = new bool[activateTriggerObjectsJustOnce.Length];

        // These public fields are reset on every Start, so any inspector values for them are
        // overwritten; hWcI stays -1 here and is later passed to
        // WordCraftAndParentToAnimationContainers.
        keepActivated = false;
        slowAnimationSpeed = 0.2f;
        activationWordCraft = string.Empty;
        hWcI = -1;
        wordCraftWords = null;

        audioScript = GetComponent<Audio>();
    }

    #region updates

    /// <summary>
    /// Only "drain" has volume arrays; for other types they are null, so ChangeVolume must not run
    /// for them.
    /// </summary>
    void Update()
    {
        if (assetType == "drain")
        {
            ChangeVolume(0);
        }

    }

    void ActivateCensor(bool condition)
    {
        GetComponent<Censor>().censorActive = condition;
    }

    /// <summary>
    /// Enabling waits 1 second, so the line appears after a delay; disabling uses a zero wait and
    /// happens almost at once.
    /// </summary>
    IEnumerator ActivateLineRenderer(bool condition)
    {
        float waitTime = 0;
        if (condition)
        {
            waitTime = 1;
        }
        yield return new WaitForSeconds(waitTime);
        GetComponent<LineRenderer>().enabled = condition;
    }

    #region audio

    /// <summary>
    /// Drain only drives audio source 0, so each array has one entry. volumeChangeSpeed[0] starts
    /// at 0, so Update leaves the volume unchanged until Drain supplies a speed.
    /// </summary>
    void GetVolumeVariables()
    {
        if (assetType == "drain")
        {
            volumeUp = new bool[1];
            volumeChangeSpeed = new float[1];
            maxVolumes = new float[1];
            volumeUp[0] = true;
            maxVolumes[0] = AudioMixer.staticRainVolume[0];
        }
        else
        {
            volumeUp = null;
            volumeChangeSpeed = null;
            maxVolumes = null;
        }
    }

    /// <summary>
    /// Moves the volume toward maxVolumes or 0 by speed per second and clamps it to that range. The
    /// inequality checks stop the work once a bound is reached. For example, a speed of 0.05 raises
    /// the volume from 0 to a maximum of 0.5 in about 10 seconds.
    /// </summary>
    void ChangeVolume(int audiosourceIndex)
    {
        if (volumeUp[audiosourceIndex] && audioSources[audiosourceIndex].volume != maxVolumes[audiosourceIndex])
        {
            audioSources[audiosourceIndex].volume = Mathf.Clamp(audioSources[audiosourceIndex].volume +=Time.deltaTime * volumeChangeSpeed[audiosourceIndex], 0, maxVolumes[audiosourceIndex]);
        }
        else if (!volumeUp[audiosourceIndex] && audioSources[audiosourceIndex].volume != 0)
        {
            audioSources[audiosourceIndex].volume = Mathf.Clamp(audioSources[audiosourceIndex].volume -= Time.deltaTime * volumeChangeSpeed[audiosourceIndex], 0, maxVolumes[audiosourceIndex]);
        }
    }

    #endregion

    #endregion updates

    #region animation control

    void Activate(bool condition)
    {
        animator.SetBool("activate", condition);
    }

    void Trigger(string animationState)
    {
        animator.SetTrigger(animationState);
    }

    /// <summary>
    /// The delay lets the animation start before the rain sound changes direction and speed.
    /// </summary>
    IEnumerator ActivateRainSound(float waitTime, bool condition, float volumeSpeed)
    {
        yield return new WaitForSeconds(waitTime);

        volumeUp[0] = condition;
        volumeChangeSpeed[0] = volumeSpeed;
    }

    /// <summary>
    /// True means draining: the rain stops, and after 0.3 s its sound fades out at 0.3 per second,
    /// taking about 3.3 s from full volume. False restarts the rain, and after 0.7 s its sound
    /// fades back in slowly at 0.05 per second.
    /// </summary>
    void Drain(bool condition)
    {
        Activate(condition);
        if (condition)
        {
            StartCoroutine(ActivateRainSound(0.3f, false, 0.3f));
        }
        else
        {
            StartCoroutine(ActivateRainSound(0.7f, true, 0.05f));
        }
        World.raining = !condition;
    }

    private void ReleaseHingeJoints()
    {
        // Expects a HingeJointRelease on this object or one of its children.
        HingeJointRelease hingeJointRelease = GetComponentInChildren<HingeJointRelease>();
        hingeJointRelease.ReleaseRigidBodys();
        hingeJointRelease.InstantiateParticles();
    }

    void Toggle(bool condition)
    {
        // The animator receives the inverse of the condition.
        animator.SetBool("activate", !condition);
    }

    void Escape(bool activate)
    {
        // One-shot: once activatedOnce is set, every later call, including deactivation, does
        // nothing here.
        if (activate&&!activatedOnce)
        {
            Activate(true);
            ReleaseHingeJoints();
            activatedOnce = true;
        }
    }

    void ReverseAnimation(bool condition, int animationIndex)
    {
        // Activating from the inactive state only sets the bool and index and leaves the
        // transition to the animator controller.
        if (condition &&!animator.GetBool("activate"))
        {
            animator.SetBool("activate", true);
            animator.SetInteger("animationIndex", animationIndex);
        }
        else
        {
            // Deactivating something that is already inactive has no effect.
            if (!condition && !animator.GetBool("activate"))
            {
                return;
            }
            // Normalized time of the state now playing on layer 0. Below 1, it is used to start
            // the target state at the mirrored point.
            float currentNormelizedTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
            string currentAnimationState = animationStates[animationIndex];

            if (!condition)
            {
                currentAnimationState = reverseAnimationStaes[animationIndex];
            }
            if (!condition)
            {
                // When the reverse state is already playing, a deactivation call returns so the
                // reversal does not restart. The check always compares against
                // reverseAnimationStaes[0], whatever animationIndex is.
                if (animator.GetCurrentAnimatorStateInfo(0).IsName(reverseAnimationStaes[0]))
                {
                    return;
                }
            }
            // Past 1 the current clip has finished or looped, so the new state starts from its
            // beginning.
            if (currentNormelizedTime > 1)
            {
                animator.Play(currentAnimationState, 0, 0);
            }
            else
            {
                // Mirrors the position so motion carries on from the same pose. For example, 0.3
                // into the forward clip starts the reverse clip at 0.7.
                animator.Play(currentAnimationState, 0, 1-currentNormelizedTime);
            }
        }
    }

    void ReverseWithContinue(bool condition, int animationIndex)
    {
        // Activation always goes through; deactivation is blocked while keepActivated is true.
        if (condition || (!condition && !keepActivated))
        {
            ReverseAnimation(condition, animationIndex);
        }
    }

    void ActivateChildAssets(bool condition, string wordCraft)
    {
        for (int i = 0; i < childAssets.Length; i++)
        {
            // Children get a null center letter, so only the condition and word reach them.
            childAssets[i].ActivateAsset(condition, wordCraft, null);
        }
    }

    void FreezeAnimation(bool condition)
    {
        if (condition)
        {
            // Speed 0 pauses the animator in its current pose, and 1 resumes it at normal speed.
            animator.speed = 0;
        }
        else
        {
            animator.speed = 1;
        }
    }

    void ChangeTag(bool condition, string trueTag, string falseTag)
    {
        if (condition)
        {
            // Only triggerObjects[0] is retagged. With the crush paths, freezing sets it to
            // "Untagged" and unfreezing restores "stone_death".
            triggerObjects[0].tag = trueTag;
        }
        else
        {
            triggerObjects[0].tag = falseTag;
        }
    }

    void MakeAnimationSlower(bool condition)
    {
        if (condition)
        {
            // With the 0.2 set in Start, the animator runs at one fifth of its normal speed.
            animator.speed = slowAnimationSpeed;
        }
        else
        {
            animator.speed = 1;
        }

    }

    void SwitchLights()
    {
        for (int i = 0; i < triggerObjects.Length; i++)
        {
            // Ignores any condition: each call flips every trigger object, so two calls restore
            // the original state.
            triggerObjects[i].SetActive(!triggerObjects[i].activeSelf);
        }
    }

    void ActivateGasCloud(bool condition)
    {
        GasClouds gasCloud = GetComponent<GasClouds>();
        gasCloud.GasActive(condition);
    }

    void InstantiateAndParentPGParticles(string particlesName, int index)
    {
        // Creates the named particle preset, then moves it to triggerObjects[index] and parents it
        // there so it follows that object.
        PlaygroundParticlesC particles = PlaygroundC.InstantiatePreset(particlesName);
        particles.transform.position = triggerObjects[index].transform.position;
        particles.transform.parent = triggerObjects[index].transform;
    }

    void InstantiatePlayGroundParticles(string[] particlesName)
    {
        // particlesName is indexed per trigger object, so it needs at least as many entries as
        // triggerObjects. Objects flagged just-once get particles only on their first call.
        for (int i = 0; i < triggerObjects.Length; i++)
        {
            if (activateTriggerObjectsJustOnce[i] && !triggerObjectsActivatedOnce[i])
            {
                InstantiateAndParentPGParticles(particlesName[i], i);
                triggerObjectsActivatedOnce[i] = true;
            }
            else if(!activateTriggerObjectsJustOnce[i])
            {
                InstantiateAndParentPGParticles(particlesName[i], i);
            }
        }
    }

    void MoveMachine(bool condition)
    {
        // Both calls go to the ShootMachine component on this same object.
        ShootMachine shootMachine = GetComponent<ShootMachine>();
        shootMachine.ActivateMove(condition);
        shootMachine.GotToMove(condition);
    }

    //shoot machine & load machine

    IEnumerator LoadMachine()
    {
        // Reload sequence: the reload animation starts, and triggerObjects[0] appears after 0.5 s.
        // Five seconds later reload ends and the children are activated with an empty word; one
        // more second later the "activate" trigger fires, about 6.5 s in total.
        animator.SetBool("reload", true);
        yield return new WaitForSeconds(0.5f);
        triggerObjects[0].SetActive(true);
        yield return new WaitForSeconds(5);
        animator.SetBool("reload", false);
        ActivateChildAssets(true, string.Empty);

        yield return new WaitForSeconds(1);
        Trigger("activate");
    }

    void CruschChaper2(bool condition, string wordCraft)
    {
        // The word chooses the effect. Stopping words freeze the animation and change the tag,
        // "slow" changes speed, and other words do nothing.
        switch (wordCraft)
        {
            case "wait":
            case "halt":
            case "stop":
                FreezeAnimation(condition);
                ChangeTag(condition, "Untagged", "stone_death");
                break;
            case "slow":
                MakeAnimationSlower(condition);
                break;
            default:
                break;
        }
    }

    public void ActivateAsset(bool condition, string wordCraft)
    {
        // Unknown asset types do nothing. Only "multiple", "crush_chapter_2" and "split_machine"
        // read the word.
        switch (assetType)
        {
            case "simple":
                Activate(condition);
                break;
            case "reverse":
                ReverseAnimation(condition, 0);
                break;
            case "reverse_with_continue":
                ReverseWithContinue(condition, 0);
                break;
            case "multiple_reverse":
                ReverseAnimation(condition, 0);
                break;
            case "drain":
                Drain(condition);
                break;
            case "escape":
                Escape(condition);
                break;
            case "toggle":
                // Toggle types ignore the condition and flip the current bool on every call.
                animator.SetBool("activate", !animator.GetBool("activate"));
                break;
            case "toggle_censor":
                animator.SetBool("activate", !animator.GetBool("activate"));
                // Reads the bool just flipped, so the censor and line renderer follow the
                // animator's new state.
                ActivateCensor(animator.GetBool("activate"));
                StartCoroutine(ActivateLineRenderer(animator.GetBool("activate")));
                break;
            case "spans":
                FreezeAnimation(condition);
                SwitchLights();
                break;
            case "multiple":
                ActivateChildAssets(condition,wordCraft);
                break;
            case "gas_cloud":
                ActivateGasCloud(condition);
                break;
            case "feed_mashine":
                Activate(condition);
                if (condition )
                {
                    InstantiatePlayGroundParticles(new string[] { "press_machine_door_particles" });
                }
                break;
            case "shoot_machine":
                MoveMachine(condition);
                break;
            case "load_machine":
                StartCoroutine(LoadMachine());
                break;
            case "crush_chapter_2":
                CruschChaper2(condition, wordCraft);
                break;
            case "split_machine":
                // "split" or "pass" drive animation index 0 and "lift" drives index 1. Any other
                // word only fires the "open" trigger.
                if (wordCraft == "split" || wordCraft == "pass")
                {
                    ReverseWithContinue(condition, 0);
                }
                else if (wordCraft=="lift")
                {
                    ReverseWithContinue(condition, 1);
                }
                else
                {
                    Trigger("open");
                }
                break;
            case "animation_container":
                // Deactivation is ignored here; activation starts the animation and hands this
                // object and hWcI to WordCraft.
                if (condition)
                {
                    Activate(condition);
                    wordCraftScript.WordCraftAndParentToAnimationContainers(gameObject, hWcI,0, true,false,true);
                }
                break;
            case "solid_wall":
                // Calls every method named Solid on this object's components, passing the
                // condition.
                SendMessage("Solid", condition);
                break;
            default:
                break;
        }
    }
#endregion

#region copy_paste_stuff

    void WaterToLow()
    {
        // These two set a static flag on HeroController.
        HeroController.waterToLow = true;
    }

    void WaterNotToLow()
    {
        HeroController.waterToLow = false;
    }

    void EmitParticles()
    {
        // Each child of particlesParent needs a legacy ParticleEmitter, or GetComponent returns
        // null.
        for (int i = 0; i < particlesParent.childCount; i++)
        {
            particlesParent.GetChild(i).GetComponent<ParticleEmitter>().emit = true;
        }
    }

    void StopParticlesEmition()
    {
        for (int i = 0; i < particlesParent.childCount; i++)
        {
            particlesParent.GetChild(i).GetComponent<ParticleEmitter>().emit = false;
        }
    }

#endregion copy_paste_stuff
}
