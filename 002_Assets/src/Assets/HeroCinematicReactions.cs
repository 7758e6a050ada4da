/*
 * Runs one scripted reaction, chosen in the inspector, when a collider tagged Player enters this
 * object's 2D trigger. The reactions range from braking or freezing the hero to handing the view
 * to a cinematic camera and animator, loading the next chapter or driving word-scrambler tutorial
 * steps. Execute is the single entry point, and triggerEntered makes each reaction fire once
 * unless alwaysTrigger clears it on exit. Update lazily caches the hero controller and main camera
 * and moves the hero onto cinematicHero. LateUpdate moves the main camera toward the cinematic
 * camera and swaps the two cameras when they meet. Several methods are called by name string
 * through Wait.CallMethod or StartCoroutine, so renaming them breaks those calls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using myClasses;

public class HeroCinematicReactions : MonoBehaviour
{
    /// <summary>
    /// Picks the branch Execute runs. SwitchToBossIntroCinematic rewrites this field to
    /// GoToCinematicIdle, so the next Execute call takes the idle branch.
    /// </summary>
    public enum Reactions
    {
        MakeKinematic,
        Stop,
        Balance_Scared,
        LoadChapter,
        ShowRestartMenu,
        SwitchToCinematic,
        DontMove,
        GarnrFearBuildUp,
        SwitchToBossIntroCinematic,
        GoToCinematicIdle,
        ScrambleTutPushLetter,
        ScrambleTutStart,
        AfterFearBuildUp,
        JustTriggerAnimation,
        GoToSimpleCinematicCamera,
    }

    Transform thisTransform;
    /// <summary>
    /// Once true, Execute does nothing. It is cleared only in Start and, when alwaysTrigger is set,
    /// on trigger exit.
    /// </summary>
    public bool triggerEntered = false;

    HeroController heroController;

    public Reactions reactions;
    public GameObject[] objectsReactingOnCinematic;
    public bool doNotDisableMainCamera = false;

    public bool leapOfFaithCinematic = false;
    Transform lofHTransform;

    public bool activateCinematicAnimationImidiatly = false;
    public bool activateCinematicAnimationWithDelay = false;
    public float activationDelay = 0;
    public float cinematicSpeedFactor = 1f;

    public int chapterToLoad;
    public float waitForLoad;

    /// <summary>
    /// StopWalking copies x into the hero's ground brake speed and y into its air brake speed.
    /// </summary>
    public Vector2 brakeSpeeds;

    public bool lerpInAir;

    public bool flip = false;
    public int flipDirection;

    /// <summary>
    /// MakeKinematic and StopWalking apply this value to the hero's Rigidbody2D.
    /// ReleaseBlockMovement applies its inverse.
    /// </summary>
    public bool isKinematic;

    /// <summary>
    /// StopWalking blocks movement unless this is set. ReleaseBlockMovement copies it straight into
    /// blockMovent.
    /// </summary>
    public bool releaseBlockMovement = false;

    /// <summary>
    /// When set, leaving the trigger re-arms it, so every entry by the player runs Execute again.
    /// </summary>
    public bool alwaysTrigger;

    public GameObject heroPrefab;

    public bool getParallaxStuff = false;

    public Animator cinematicAnimator;

    public Camera cinematicCamera;
    public Transform resetCameraFollowTransform;

    Transform cinematicCameraTransform;
    Camera mainCamera;
    Transform mainCameraTransform;

    public Transform cinematicHero;
    public float lerpSpeed;
    /// <summary>
    /// Progress from 0 to 1 of the hero's move onto cinematicHero. Only Start resets it, so a
    /// second lerp starts from the value the first one left.
    /// </summary>
    float lerpIndex = 0;
    Vector3 lerpStartPosition = Vector3.zero;

    bool lerpToCinematicHero = false;
    /// <summary>
    /// Set by ChangeCameraFollowGizmo. While true, LateUpdate runs MainCameraFollowingCinematic
    /// every frame.
    /// </summary>
    bool mainCameraFollowingCinematic = false;

    public bool disableMainCamera = false;

    public bool destroyPaperOverlay;

    public GameObject[] instantiationObjects;
    /// <summary>
    /// Indexed in step with instantiationObjects, so it needs at least as many entries.
    /// </summary>
    public Transform[]instantiationPositions;

    public bool musicVolumeDown;

    public Transform heroInstantiationPosition;

    /// <summary>
    /// ChangeCameraZoomPoints writes these into CameraFollow.cameraZoom.x and .y. The x positions
    /// of zoomPointA and zoomPointB become CameraFollow.zoomPositions.
    /// </summary>
    public float zoomA;
    public float zoomB;
    public Transform zoomPointA;
    public Transform zoomPointB;

    public bool heroIsintoxocated;

    /// <summary>
    /// Set by EndStingEffect. From then on LateUpdate forces the zoom to 8,8 every frame, and the
    /// camera swap in MainCameraFollowingCinematic is skipped.
    /// </summary>
    bool reactivateMainCameraAllowed = false;



    /// <summary>
    /// Resets all per-run state and caches the camera transforms. The main camera must already
    /// exist here when destroyPaperOverlay is set.
    /// </summary>
    void Start()
    {
        reactivateMainCameraAllowed = false;
        triggerEntered = false;

        thisTransform = transform;


        if (getParallaxStuff)
        {
            StartCoroutine(GetParallaxStuff());
        }

        lerpStartPosition = Vector3.zero;
        lerpIndex = 0;

        lerpToCinematicHero = false;
        mainCameraFollowingCinematic = false;

        if(cinematicCamera)
        {
            cinematicCameraTransform = cinematicCamera.transform;
        }
        GetMainCamera();

        if(destroyPaperOverlay)
        {
            // The main camera's grandparent is treated as the camera rig root, here and in several
            // methods below. The overlay is searched for among that root's children.
            GameObject paperOverlay = mainCameraTransform.parent.parent.GetComponentInChildren<Overlay>().gameObject;
            if (paperOverlay)
            {
                Destroy(paperOverlay);
            }
        }
    }


    void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.tag == "Player")
		{
            // With alwaysTrigger the flag is cleared on exit so the next entry fires again.
            // Otherwise it is forced to true, which also blocks reactions that never set it
            // themselves.
            triggerEntered = alwaysTrigger ? false : true;
		}	
		
	}
		

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "Player")
		{
            // Execute itself checks triggerEntered, so repeated entries are harmless.
            Execute();
		}
	}

    void Update()
    {
        // Both helpers look things up only while their reference is null, so they keep retrying
        // until the hero and the main camera exist.
        GetHeroController();
        GetMainCamera();

        if (lerpToCinematicHero)
        {
            LerpToCinematicHero();
        }
    }

    void LateUpdate()
    {
        if (mainCameraFollowingCinematic)
        {
            MainCameraFollowingCinematic();
        }
        // Runs after the sting effect ends and overrides any zoom set elsewhere in the same frame.
        if (reactivateMainCameraAllowed)
        {
            CameraFollow.cameraZoom = new Vector2(8, 8);
        }
    }

    /// <summary>
    /// Public, so other scripts can fire the reaction directly. Most branches set triggerEntered
    /// first, which makes them one-shot.
    /// </summary>
    public void Execute()
    {
		if (!triggerEntered)
		{
            switch (reactions)
            {
                case Reactions.MakeKinematic:
                    triggerEntered = true;
                    MakeKinematic();
                    break;

                case Reactions.Stop:
                    triggerEntered = true;
                    StopWalking();
                    break;

                case Reactions.DontMove:
                    triggerEntered = true;
                    DontMove();
                    break;

                case Reactions.Balance_Scared:
                    triggerEntered = true;
                    BalanceScared();
                    break;

                // The hero is frozen and set to idle, then lerped onto cinematicHero during Update
                // while the camera target moves to the cinematic camera. LerpToCinematicHero
                // finishes the swap.
                case Reactions.SwitchToCinematic:
                    {
                        triggerEntered = true;
                        MakeKinematic();

                        GotoCinematicIdle();
                        StartLerpToCinematicHero();
                        ChangeCameraFollowGizmo();

                        if (leapOfFaithCinematic)
                        {
                            // Caches the object tagged lof_h for DisableLofH. In this variant the
                            // black bars are not enabled.
                            lofHTransform = GameObject.FindGameObjectWithTag("lof_h").transform;
                        }
                        if(!leapOfFaithCinematic)
                        {
                            EnableCinematicBlacks();
                        }
                        break;
                    }

                // The hero is not lerped here. Any active scramble is cancelled, and after
                // activationDelay seconds the overlay, the animator and the camera handover start
                // together.
                case Reactions.GoToSimpleCinematicCamera:
                    triggerEntered = true;
                    BlockHeroAndGoToIdle();
                    CancelScramble();
                    StartCoroutine(ActivateCinematicCameraIn(activationDelay));
                    break;

                // Swaps to the cinematic hero at once, with no lerp, and disables the real hero.
                case Reactions.AfterFearBuildUp:
                    {
                        triggerEntered = true;
                        MakeKinematic();
                        ChangeCameraFollowGizmo();
                        CinematicHeroActive(true);
                        StartCoroutine(heroController.DisableHero());
                        ActivateCinematicAnimation();
                        break;
                    }

                // The black bars are removed before the hero is frozen. The LoadChapter coroutine
                // then handles achievements, the result panel and the scene load.
                case Reactions.LoadChapter:
                    {
                        Debug.Log("Load Chapter: " + Menu.Instance.ActualSegmentIndex());
                        DisableCinematicBlacks();
                        triggerEntered = true;
                        MakeKinematic();
                        StartCoroutine(LoadChapter());
                        break;
                    }

                case Reactions.ShowRestartMenu:
                    triggerEntered = true;
                    Menu.GoToRestartMenu(0.4f);




                    break;




                // Stops the hero now and plays the balance/scared pose 2 seconds later, called by
                // name. It also disables this object's CircleCollider2D and switches the music to
                // clip 0 of this object's Audio.
                case Reactions.GarnrFearBuildUp:
                    {
                        triggerEntered = true;
                        StopWalking();
                        StartCoroutine(Wait.CallMethod(2f, "BalanceScared", gameObject));
                        DeactivateGoldenSonar();
                        PassAudioClip(0);
                        EnableCinematicBlacks();
                        break;
                    }

                case Reactions.GoToCinematicIdle:
                        triggerEntered = true;
                        StopWalking();
                        GotoCinematicIdle();
                        // Always faces direction 1 here, whatever the flip and flipDirection
                        // fields hold.
                        heroController.Flip(1);
                        break;
                

                // Does not set triggerEntered. Instead it changes reactions, so a second entry
                // runs the GoToCinematicIdle branch: the hero stops, goes idle and faces direction
                // 1.
                case Reactions.SwitchToBossIntroCinematic:
                    {
                        reactions = Reactions.GoToCinematicIdle;
                        ActivateCinematicAnimation();

                        ChangeCameraFollowGizmo();
                        CameraFollow.resetCamera = false;
                        EnableCinematicBlacks();
                        break;
                    }
                // The black bars appear even after the tutorial is done. The touch, push and
                // forced-run steps run only while it is not done, with the run starting 0.3
                // seconds later.
                case Reactions.ScrambleTutPushLetter:
                    {
                        EnableCinematicBlacks();
                        triggerEntered = true;
                        if (!Menu.wordScramblerTutButtonTextShownDone)
                        {
                            MobileManager.Instance.AllowTouchControl(true, true);
                            StopWalking();
                            GrabLetter();
                            StartCoroutine(Wait.CallMethod(0.3f, "ForceRunning", gameObject));
                        }
                        break;
                    }

                case Reactions.ScrambleTutStart:
                    {
                        triggerEntered = true;
                        if (!Menu.wordScramblerTutButtonTextShownDone)
                        {
                            StopWalking();
                            heroController.AllowMovement();
                            DisableCinematicBlacks();
                        }
                        // Destroys this trigger in every case, so it cannot fire again.
                        Destroy(gameObject);
                        break;
                    }
                case Reactions.JustTriggerAnimation:
                    {
                        triggerEntered = true;
                        // A delay of 0 or less triggers the animation in the same call. Any
                        // positive value waits that many seconds in a coroutine.
                        if(activationDelay <= 0)
                        {
                            ActivateCinematicAnimation();
                        }
                        else
                        {

                            StartCoroutine(ActivateCinematicAnimationIn(activationDelay));
                        }
                        break;
                    }
            }
            // These run after whichever branch was taken, once per Execute call that passes the
            // guard.
            if (musicVolumeDown)
            {
                Menu.MusicVolumeUp(false, Menu.normalFadeSpeed);
            }

            // Immediate activation takes priority. The delayed form calls
            // ActivateCinematicAnimation by name after activationDelay seconds.
            if(activateCinematicAnimationImidiatly)
            {
                ActivateCinematicAnimation();
            }
            else if(activateCinematicAnimationWithDelay)
            {
                StartCoroutine(Wait.CallMethod(activationDelay, "ActivateCinematicAnimation", gameObject));
            }
        }
    }

    /// <summary>
    /// This wrapper and the next two do nothing when no CinematicOverlayCamera instance exists.
    /// </summary>
    void EnableCinematicBlacksAtOnce()
    {
        if (CinematicOverlayCamera.GetInstance())
        {
            CinematicOverlayCamera.GetInstance().EnableCameraAtOnce();
        }
    }

    void EnableCinematicBlacks()
    {
        if (CinematicOverlayCamera.GetInstance())
        {
            CinematicOverlayCamera.GetInstance().EnableCamera(0.5f);
        }
    }
    void DisableCinematicBlacks()
    {
        if (CinematicOverlayCamera.GetInstance())
        {
            CinematicOverlayCamera.GetInstance().DisableCamera();
        }
    }

    /// <summary>
    /// Stays null until World.hero exists. Methods that use heroController assume it has been
    /// found.
    /// </summary>
    void GetHeroController()
    {
        if(heroController == null)
        {
            if(World.hero)
            {
                heroController = World.hero.GetComponent<HeroController>();
            }
        }
    }
    /// <summary>
    /// disableMainCamera is applied only when the transform is first cached, so a camera enabled
    /// again later is not switched off a second time.
    /// </summary>
    void GetMainCamera()
    {
        if(mainCamera == null)
        {
            mainCamera = Camera.main;
        }
        if(mainCamera)
        {
            if(mainCameraTransform == null)
            {
                mainCameraTransform = mainCamera.transform;
                if(disableMainCamera)
                {
                    mainCamera.enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// Waits until the end of the first frame, then points BackgroundParallax at a fixed path:
    /// child 2 of this object, then its first child, then that child's first child. Reordering the
    /// hierarchy changes which transform is used.
    /// </summary>
    IEnumerator GetParallaxStuff()
    {
        yield return new WaitForEndOfFrame();
        BackgroundParallax.mainCamera = thisTransform.GetChild(2).GetChild(0).GetChild(0);
        // Setting the previous position to the current one makes the next parallax step start
        // without a jump.
        BackgroundParallax.previousCamPos = BackgroundParallax.mainCamera.position;


        BackgroundParallax.startParallaxDefined = false;
    }

    /// <summary>
    /// chapterToLoad - 1 picks the achievement and becomes Menu.chapterNumber. For example,
    /// chapterToLoad 3 gives 2, which unlocks chapter 1 and sets chapterNumber to 2. Values outside
    /// 2 to 4 unlock nothing.
    /// </summary>
    IEnumerator LoadChapter()
    {
        if ((chapterToLoad - 1) == 1)
        {
            TypomanAchievement.UnlockProloge();
        }
        else if ((chapterToLoad - 1) == 2)
        {
            TypomanAchievement.UnlockChapter1();
        }
        else if((chapterToLoad-1) == 3)
        {
            
            TypomanAchievement.UnlockChapter2();
        }

        Debug.Log("Showing Chepter Result Panel");
        if (!MobileManager.Instance.IsDemoVersion())
        {
            MobileManager.Instance.chapterresult.ShowResultPanel(true);
        }

        // The result panel, which is skipped in the demo version, stays up for waitForLoad seconds
        // before the empty scene is loaded.
        yield return new WaitForSeconds(waitForLoad);

        Menu.startSegment = 0;
        Menu menu = Menu.Instance;
        Menu.chapterNumber = chapterToLoad - 1;
        Menu.segmentNumber = 0;

        menu.LoadEmptyScene();

    }

    /// <summary>
    /// Toggles the cinematic hero and its AudioListener together, so the hero needs that component.
    /// </summary>
    void CinematicHeroActive(bool condition)
    {
        if (cinematicHero)
        {
            cinematicHero.gameObject.SetActive(condition);
            cinematicHero.GetComponent<AudioListener>().enabled = condition;
        }
    }
    /// <summary>
    /// Velocity and spin are cleared only when the body becomes kinematic. A dynamic body keeps its
    /// motion.
    /// </summary>
    void MakeKinematic()
    {
        GetHeroController();
        heroController.GetComponent<Rigidbody2D>().isKinematic = isKinematic;
        if(isKinematic)
        {
            heroController.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            heroController.GetComponent<Rigidbody2D>().angularVelocity = 0;
        }
        heroController.ResetCinematicBools();
    }
    void GotoBalanceScared()
    {
        heroController.animator.SetTrigger("balance");
        heroController.animator.SetBool("scared", true);
    }
    /// <summary>
    /// Forces a run in direction 1 at 1.1 times the normal speed. A runningSpeed of 10 gives 11.
    /// </summary>
    void ForceRunning()
    {
        heroController.forceRunning = true;
        heroController.forceRunningDirection = 1;
        heroController.forceRunningSpeed = (heroController.runningSpeed * 1.1f);

        heroController.SwitchFeetColliders(true, false);
    }
    /// <summary>
    /// Sets brake speeds before turning braking on. Movement is blocked unless releaseBlockMovement
    /// is set, and the hero is flipped only when flip is set.
    /// </summary>
    void StopWalking()
    {
        heroController.groundbrakeSpeed = brakeSpeeds.x;
        heroController.airBrakeSpeed = brakeSpeeds.y;

        heroController.forceRunning = false;
        heroController.brakeHeroSpeed = true;
        heroController.blockMovent = releaseBlockMovement ? false : true;
        heroController.GetComponent<Rigidbody2D>().isKinematic = isKinematic;
        if (isKinematic)
        {
            heroController.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            heroController.GetComponent<Rigidbody2D>().angularVelocity = 0;
        }

        if (flip)
        {
            heroController.Flip(flipDirection);
        }
    }
    void GrabLetter()
    {
        heroController.GoToPush(true);
    }
    void BalanceScared()
    {
        StopWalking();
        GotoBalanceScared();
    }
    /// <summary>
    /// Undoes StopWalking. The body's kinematic flag becomes the opposite of isKinematic, so
    /// isKinematic = false makes the body kinematic and clears its velocity.
    /// </summary>
    void ReleaseBlockMovement()
    {
        heroController.blockMovent = releaseBlockMovement;
        heroController.brakeHeroSpeed = false;
        heroController.GetComponent<Rigidbody2D>().isKinematic = isKinematic ? false : true;
        if (!isKinematic)
        {
            heroController.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            heroController.GetComponent<Rigidbody2D>().angularVelocity = 0;
        }
        heroController.animator.SetTrigger("forceIdle");
    }
    /// <summary>
    /// Combines the black bars, braking, idle, freezing and the lerp onto cinematicHero. It differs
    /// from SwitchToCinematic by also braking the hero through StopWalking.
    /// </summary>
    void DontMove()
    {
        if (CinematicOverlayCamera.GetInstance())
        {
            CinematicOverlayCamera.GetInstance().EnableCamera(0.5f);
        }
        StopWalking();
        GotoCinematicIdle();
        triggerEntered = true;
        MakeKinematic();
        StartLerpToCinematicHero();

    }

    /// <summary>
    /// The old hero is captured before World.hero is replaced and destroyed only after the new one
    /// is registered with World and CameraFollow, so nothing points at a destroyed hero.
    /// </summary>
    void InstantiateHero()
    {
        GameObject heroObject = World.hero;
        GameObject newHero = (GameObject)GameObject.Instantiate(heroPrefab, heroInstantiationPosition.position, Quaternion.identity);
        heroController = newHero.GetComponent<HeroController>();
        World.myHeroController = heroController;
        World.myHeroEasterEggs = newHero.GetComponent<HeroEasterEggs>();
        heroController.animator.SetTrigger("forceIdle");
        heroController.heroAssembling = false;
        heroController.isIntoxicated = heroIsintoxocated;
        World.heroIsIntoxicated = heroIsintoxocated;
        World.hero = newHero;
        CameraFollow.hero = newHero.transform;

        mainCamera.GetComponent<AudioListener>().enabled = false;

        if(heroObject)
        {
            Destroy(heroObject);
        }

        if (HintSystem.Instance)
        {
            HintSystem.Instance.OnInstantiateHero();
        }
    }
    void ResetMenuBools()
    {
        World.playingIntro = false;
    }
    void RepositionMainCamera()
    {
        Debug.Log("reposition main camera");

        if (CinematicOverlayCamera.GetInstance())
        {
            CinematicOverlayCamera.GetInstance().DisableCamera();
        }


        Transform mainCameraParent = mainCameraTransform.parent.parent;
        if (!mainCameraParent.gameObject.activeSelf)
        {
            mainCameraParent.gameObject.SetActive(true);
        }

        // Looked up before the rig moves. The overlay is later re-parented under the rig's
        // rotation_parent.
        Transform cinPaperOverlayTransform = cinematicCameraTransform.parent.FindChild("paper_overlay");

        mainCameraParent.position = cinematicCameraTransform.position;

        if(cinematicCamera)
        {
            mainCamera.orthographicSize = cinematicCamera.orthographicSize;
        }
        // mainCamera is re-read from the rig, so later calls use whichever Camera sits first under
        // it.
        mainCamera = mainCameraParent.gameObject.GetComponentInChildren<Camera>();
        mainCamera.orthographicSize = cinematicCameraTransform.GetComponent<Camera>().orthographicSize;
        cinPaperOverlayTransform.GetComponent<Overlay>().myCamera = mainCamera;

        cinPaperOverlayTransform.parent = mainCameraParent.transform.Find("rotation_parent").transform;



    }
    /// <summary>
    /// Waits until the end of the frame, then disables the first N children in order. N must not
    /// exceed the child count.
    /// </summary>
    IEnumerator DeactivateCinematicAssets(int deactivationChildCount)
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < deactivationChildCount; i++)
        {
            thisTransform.GetChild(i).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Cross-fades the object tagged base_music to the given clip over 2 seconds.
    /// </summary>
    void CrossFadeBaseMusic(int clipindex)
    {
        Audio a = GameObject.FindGameObjectWithTag("base_music").GetComponent<Audio>();
        a.CrossFadeMusicClips(clipindex, 2f);

        Menu.PlayMusicDeaf();
    }
    void AllowHeroMovement()
    {
        heroController.AllowMovement();
    }
    /// <summary>
    /// Has an effect only in the demo version.
    /// </summary>
    public void ShowDemoEndScreen()
    {
        if (MobileManager.Instance.IsDemoVersion())
        {
            Debug.Log("Activate demo end screen");
            MobileManager.Instance.ActivateDemoEndPanel();
            MobileManager.Instance.demoEndReached = true;
        }
    }
    /// <summary>
    /// Reverses ChangeCameraFollowGizmo. The follow target becomes resetCameraFollowTransform, or
    /// the hero when none is set.
    /// </summary>
    public void ResetCameraCinematics()
    {
        mainCamera.enabled = true;
        cinematicCameraTransform.GetComponent<Camera>().enabled = false;

        BackgroundParallax.mainCamera = mainCameraTransform.parent;

        if(resetCameraFollowTransform == null)
        {
            CameraFollow.hero = World.hero.transform;
        }
        else
        {
            CameraFollow.hero = resetCameraFollowTransform;
        }

        if (CameraFollow.cinematicSpeedFactor != 1)
        {
            CameraFollow.cinematicSpeedFactor = 1;
        }
        if (mainCameraFollowingCinematic)
        {
            mainCameraFollowingCinematic = false;
        }
        if(!CameraFollow.dynamicZoom)
        {
            CameraFollow.dynamicZoom = true;
        }
    }


    /// <summary>
    /// Like ResetCameraCinematics, but it also spawns a fresh hero and clears World.playingIntro.
    /// </summary>
    public void ResetIntroCinematics()
    {
        mainCamera.enabled = true;
        InstantiateHero();
        ResetMenuBools();
        cinematicCameraTransform.GetComponent<Camera>().enabled = false;
        if(cinematicHero.GetComponent<AudioListener>())
        {
            cinematicHero.GetComponent<AudioListener>().enabled = false;
        }

        BackgroundParallax.mainCamera = mainCameraTransform.parent;

        if(CameraFollow.cinematicSpeedFactor != 1)
        {
            CameraFollow.cinematicSpeedFactor = 1;
        }
        if (mainCameraFollowingCinematic)
        {
            mainCameraFollowingCinematic = false;
        }
        if (!CameraFollow.dynamicZoom)
        {
            CameraFollow.dynamicZoom = true;
        }

        // Relies on InstantiateHero having just set World.myHeroController.
        World.myHeroController.BlockHorizontalMovementForSeconds(true, 0.1f, true, false);

        if (CinematicOverlayCamera.GetInstance())
        {
            CinematicOverlayCamera.GetInstance().DisableCamera();
        }
    }

    /// <summary>
    /// Despite its log text, this only fades in the overlay camera over 0.5.
    /// </summary>
    void StartCinematicAnimationEvent()
    {
        Debug.Log("Cinematic Brightness Change disabled");
        if (CinematicOverlayCamera.GetInstance())
        {
            CinematicOverlayCamera.GetInstance().EnableCamera(0.5f);
        }
    }

    void ResetIntroCinematicsWithDeactivationChildCount(int deactivationChildCount)
    {
        ResetIntroCinematics();
        StartCoroutine(DeactivateCinematicAssets(deactivationChildCount));
    }

    /// <summary>
    /// Makes CameraFollow chase the cinematic camera with dynamic zoom off and this trigger's speed
    /// factor, and starts the handover check in LateUpdate.
    /// </summary>
    void ChangeCameraFollowGizmo()
    {
        CameraFollow.hero = cinematicCameraTransform;
        CameraFollow.dynamicZoom = false;
        CameraFollow.cinematicSpeedFactor = cinematicSpeedFactor;
        mainCameraFollowingCinematic = true;

    }

    /// <summary>
    /// Records where the hero starts. Update then moves it while lerpToCinematicHero is true.
    /// </summary>
    void StartLerpToCinematicHero()
    {
        lerpToCinematicHero = true;
        lerpStartPosition = heroController.thisTransform.position;
    }

    void BlockHeroAndGoToIdle()
    {
        // An airborne hero is left untouched, and GotoCinematicIdle below does the same.
        if (heroController.heroIsgrounded)
        {
            heroController.BlockMovementToIdle();
        }
    }
    void CancelScramble()
    {
        WordScrambler.EnableScramblerCanvas(false);
        WordScrambler.CancelScramble();
    }

    void GotoCinematicIdle()
    {
        if (heroController.heroIsgrounded)
        {
            heroController.GoToCinematicIdle();
        }
    }

    /// <summary>
    /// Enables the overlay with 0 instead of the 0.5 used elsewhere. Unlike
    /// ActivateCinematicAnimation, it does not notify objectsReactingOnCinematic.
    /// </summary>
    IEnumerator ActivateCinematicCameraIn(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        if (CinematicOverlayCamera.GetInstance())
        {
            CinematicOverlayCamera.GetInstance().EnableCamera(0);
        }
        cinematicAnimator.SetTrigger("activate");

        ChangeCameraFollowGizmo();
    }
    IEnumerator ActivateCinematicAnimationIn(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        ActivateCinematicAnimation();
    }
    /// <summary>
    /// Objects without a ReactToCinematic component are skipped, and the animator trigger fires
    /// only if one is assigned.
    /// </summary>
    void ActivateCinematicAnimation()
    {
        foreach (GameObject objectReacting in objectsReactingOnCinematic)
        {
            ReactToCinematic reactor = objectReacting.GetComponent(typeof(ReactToCinematic)) as ReactToCinematic;
            if (reactor != null)
            {
                reactor.OnStartCinematic();
            }
        }

        if (cinematicAnimator != null)
        {
            cinematicAnimator.SetTrigger("activate");
        }
    }

    /// <summary>
    /// Moves the object tagged paper_overlay under the cinematic camera's parent and binds its
    /// Overlay to that camera. ReactivateMainCamera moves it back.
    /// </summary>
    void PassPaperOverlay()
    {
        Debug.Log("Pass paper overlay");
        GameObject paperOverlay = GameObject.FindGameObjectWithTag("paper_overlay");
        paperOverlay.transform.parent = cinematicCamera.transform.parent;
        paperOverlay.GetComponent<Overlay>().myCamera = cinematicCamera;
    }

    /// <summary>
    /// The move pauses while the hero is airborne unless lerpInAir is set. With lerpSpeed 2 at 60
    /// fps, each frame adds about 0.033, so the move takes about 0.5 seconds.
    /// </summary>
    void LerpToCinematicHero()
    {
        if (heroController.heroIsgrounded || lerpInAir)
        {
            lerpIndex = Mathf.Clamp(lerpIndex + (Time.deltaTime * lerpSpeed), 0, 1);
            heroController.thisTransform.position = Vector3.Lerp(lerpStartPosition, cinematicHero.position, lerpIndex);

            // The clamp makes lerpIndex exactly 1, so this equality check is reached. The swap
            // then runs once, because the flag is cleared.
            if (lerpIndex == 1)
            {
                CinematicHeroActive(true);

                StartCoroutine(heroController.DisableHero());
                if (leapOfFaithCinematic)
                {
                    StartCoroutine( Wait.CallMethodAtEndFrame("DisableLofH", gameObject));
                }
                ActivateCinematicAnimation();
                lerpToCinematicHero = false;
            }
        }
    }
    /// <summary>
    /// Freezes the letter and turns on CinematicInputs. It runs one frame-end after the hero is
    /// swapped.
    /// </summary>
    void DisableLofH()
    {
            lofHTransform.GetComponent<Animator>().enabled = false;
            LetterBehaviour letter = lofHTransform.GetComponent<LetterBehaviour>();
            letter.enableColliders = false;
            letter.letterSprite.SetActive(false);
            letter.enabled = false;
            GetComponent<CinematicInputs>().enableInputs = true;

    }
    /// <summary>
    /// Matches the orthographic size every frame and swaps cameras once the rig root is within 0.03
    /// units of the cinematic camera in 2D. Following continues while the swap is suppressed.
    /// </summary>
    void MainCameraFollowingCinematic()
    {        
        mainCamera.orthographicSize = cinematicCamera.orthographicSize;
        float diff = Vector2.Distance(mainCameraTransform.parent.parent.position, cinematicCameraTransform.position);

        if (diff < 0.03)
        {
            if (!reactivateMainCameraAllowed)
            {
                if (!doNotDisableMainCamera)
                {
                    PassPaperOverlay();
                    mainCameraFollowingCinematic = false;
                    cinematicCamera.enabled = true;
                    mainCameraTransform.parent.parent.gameObject.SetActive(false);
                    BackgroundParallax.mainCamera = cinematicCamera.transform;
                }
            }
            // Enables jump input once the camera is close, whether or not the swap happened.
            if (leapOfFaithCinematic && !GetComponent<CinematicInputs>().enableJump)
            {
                GetComponent<CinematicInputs>().enableJump = true;
            }
        }
    }

    /// <summary>
    /// Reactivates the camera rig at size 8, moves the paper overlay back under the main camera's
    /// parent and hides it. ReactivateOverlayLater restores it after 2 seconds.
    /// </summary>
    public void ReactivateMainCamera()
    {
        mainCameraTransform.parent.parent.gameObject.SetActive(true);
        mainCameraTransform.GetComponent<Camera>().orthographicSize = 8;
        CameraFollow.cameraZoom = new Vector2(8, 8);
        GameObject paperOverlayObject = cinematicCamera.transform.parent.FindChild("paper_overlay").FindChild("effect_overlay").gameObject;
        paperOverlayObject.transform.parent.transform.parent = mainCameraTransform.parent.transform;
        Color newColor = paperOverlayObject.GetComponent<SpriteRenderer>().color;
        newColor.a = 0;
        paperOverlayObject.GetComponent<SpriteRenderer>().color = newColor;
        paperOverlayObject.transform.parent.GetComponent<SpriteRenderer>().color = newColor;
        // Started by name, so the coroutine's name must stay in step.
        StartCoroutine("ReactivateOverlayLater");
        paperOverlayObject.transform.parent.GetComponent<Overlay>().myCamera = mainCameraTransform.GetComponent<Camera>();

    }
    IEnumerator ReactivateOverlayLater()
    {
        yield return new WaitForSeconds(2f);
        // Looks under the main camera's parent, where ReactivateMainCamera moved the overlay, and
        // sets both sprites to alpha 0.9.
        GameObject paperOverlayObject = mainCameraTransform.parent.transform.FindChild("paper_overlay").FindChild("effect_overlay").gameObject;
        Color newColor = paperOverlayObject.GetComponent<SpriteRenderer>().color;
        newColor.a = 0.9f;
        paperOverlayObject.GetComponent<SpriteRenderer>().color = newColor;
        paperOverlayObject.transform.parent.GetComponent<SpriteRenderer>().color = newColor;
    }

    void DeactivateMenuLogo()
    {
        // Finds the Menu on the object tagged menu.
        GameObject menuScriptObject = GameObject.FindGameObjectWithTag("menu");
        Menu menu = menuScriptObject.GetComponent<Menu>();
        menu.DeactivateLogo();
    }

    void InstantiateObjects()
    {
        for(int i = 0; i < instantiationObjects.Length; i++)
        {
            // Each spawned copy is registered in World.destroyOnDeathAdditionalGameObjects.
            World.destroyOnDeathAdditionalGameObjects.Add(((GameObject)GameObject.Instantiate(instantiationObjects[i], instantiationPositions[i].position, Quaternion.identity)));
        }
    }

    void StartStingEffect()
    {
        // Marks the current hero as intoxicated and starts the sting effect on the main camera.
        World.myHeroController.isIntoxicated = true;
        mainCamera.GetComponent<MainCamera>().StartStingEffect();
    }
    void EndStingEffect()
    {
        heroController.EndStingEffect();
        // The flag is set before ReactivateMainCamera, so LateUpdate keeps the zoom at 8,8 and no
        // camera swap happens afterwards.
        reactivateMainCameraAllowed = true;
        ReactivateMainCamera();
    }

    /// <summary>
    /// The parameter is an int, so only whole-number factors can be set this way.
    /// </summary>
    void ChangeCinematicSpeedFactor(int speed)
    {
        CameraFollow.cinematicSpeedFactor = speed;
    }

    void ChangeCameraZoomPoints()
    {
        Debug.Log("Change Camera Zom Points");
        CameraFollow.cameraZoom.x = zoomA;
        CameraFollow.cameraZoom.y = zoomB;
        CameraFollow.zoomPositions.x = zoomPointA.position.x;
        // Only the x coordinates of the zoom points are used.
        CameraFollow.zoomPositions.y = zoomPointB.position.x;
    }
    void PassAudioClip(int audioIndex)
    {

        Audio myAudio = GetComponent<Audio>();
        // The clip and the volume are read at the same index from this object's Audio.
        Menu.PassNewMusicClip(myAudio.audioClips[audioIndex], myAudio.volumes[audioIndex]);
    }
    void DeactivateGoldenSonar()
    {
        // GetComponentInChildren checks this object first, so it disables the first
        // CircleCollider2D found here or in a child.
        GetComponentInChildren<CircleCollider2D>().enabled = false;
    }
    
}
