/*
 * Runs one sting of the Fear monster as a state machine: the sting moves between anchor
 * transforms, strikes the hero when they enter its danger zone, intoxicates them on a first hit
 * and kills them on a hit while they are intoxicated. Update runs while the tail is on screen or
 * cinematic; it aims the sting and lays the rope joints out between fixed end points and the
 * sting, with curl and wobble. FixedUpdate waits until the hero controller and camera are cached,
 * then advances the sting's movement and runs the current state's handler. Every real change of
 * CurrentStingState restarts that movement toward the new state's target. Ceiling tails back off
 * while a nearby ceiling tail is attacking; floor tails also steer the Fear body.
 */
using System.Linq;
using myClasses;
using UnityEngine;

public class FearTail : MonoBehaviour {
	[HideInInspector]
    public HeroController heroController;
	
	private Transform thisTransform;

    /// <summary>
    /// Integer codes for CurrentStingState. The inspector array attackingStates holds values from
    /// this set.
    /// </summary>
    public class StingState {
        public const int
			BUILDUP = 0,
            IDLE = 1,
            PREPARE_ATTACK = 2,
			ATTACK = 3,
			INTOXICATE_HERO = 4,
			RETURN_TO_IDLE = 5,
			KILLING_HERO = 6,
			KILLING_COMPLETE = 7,
			GOLDENLIGHT_HIT = 8,
			GOLDENLIGHT_EXPELLED = 9,
            INKULARITY = 10;
    }
 
	public Transform      fearSting;
	public Transform      fearStingTip;
	public Fear           fear;
	public bool isCinematic;

	public float          period = 2;
	public float          amplitude = 5;
	public float          stingStrength = 20f;
	public float          attackSpeed = 20f;

    public Transform      tailStartPoint1;
    public Transform      tailStartPoint2;
    public Transform      tailEndPoint1;
    public Transform      tailEndPoint2;
    public Rope           tailRope;
    /// <summary>
    /// Child transforms of the rope, in order. Joints 0 and 1 are pinned to the start points and
    /// the last two to the end points. BuildAndAnimateTail lays out the ones in between every
    /// frame.
    /// </summary>
    private Transform[]   ropeJoints;

    /// <summary>
    /// Copies of period and amplitude taken in Start. They are restored when RETURN_TO_IDLE or
    /// GOLDENLIGHT_EXPELLED times out.
    /// </summary>
    private float         initialPeriod;
    private float         initialAmplitude;

    public BoxCollider2D  deathZone;
	public BoxCollider2D  dangerZone;

	/// <summary>
	/// Grows by AttackSpeed·dt on each MoveSting step, so the sting speeds up over the course of
	/// one move.
	/// </summary>
	private float         attackSpeedFactor;
    /// <summary>
    /// Progress from 0 to 1 along the current move. Both this and attackSpeedFactor are reset to
    /// zero when a new move starts.
    /// </summary>
    private float         attackDistanceIndex;
			
	[HideInInspector]
	public Vector3        stingMoveStartPos = Vector3.zero;
	[HideInInspector]
	public Vector3        stingMoveEndPos   = Vector3.zero;
	
	/// <summary>
	/// Written nowhere in this class.
	/// </summary>
	private Vector3       stingAttackFinalDeathPosition;

    //threaten hero offset
    private float timer = 0f;
	public float mRadius = 0.5f;
    public float mTimeFactor = 2.5f;

    public bool           tailFromCeiling = false;
	public bool           hasBuildup = false;
	public bool           stingTurnsTowardsHero = false;
    public Collider2D     wordCraftDistanceTrigger;
    public Transform      buildupNeedlePosition;
	public Transform      idleNeedlePosition;
	public Transform      prepareAttackNeedlePosition;
	public Transform      returnToIdleNeedlePosition;
	public Transform      goldenLightExpelledNeedlePosition;
	public Transform      killingHeroNeedlePosition;
	public Transform      goldenlightHitNeedlePosition;
	public Transform      inkularityNeedlePosition;

    /// <summary>
    /// States that count as attacking when a ceiling tail checks its neighbours in
    /// AnyOtherTailFromCeilingIsPreparingAttack.
    /// </summary>
    public int[]          attackingStates;
	
	/// <summary>
	/// Counted down once per fixed step in RETURN_TO_IDLE and GOLDENLIGHT_EXPELLED, and the state
	/// ends once it drops below zero. A value of 100 therefore lasts 101 steps. Neighbouring tails
	/// and FearTailAttackAtOnce also write it.
	/// </summary>
	public int            tailFromCeilingTimeoutCounter = 0;

	public int            initialTimeout = 0;
	public int            afterAttackTimeout = 100;
	public int            afterGoldenSonarHitTimeout = 100;

    private int previousStingState;
    private int stingState;
    /// <summary>
    /// The state changed callback fires only when the value really differs. Setting the same state
    /// again does not restart the sting's movement.
    /// </summary>
    public int CurrentStingState {
        get { return stingState; }
        set {
            previousStingState = stingState;
            stingState = value;
            if (previousStingState != stingState) {
                OnStingStateChanged();
            }
        }
    }

    public int inkularityTimeout = 100;
    private int inkularityTimeoutCounter = 0;

    /// <summary>
    /// Number of fixed steps a floor tail waits in PREPARE_ATTACK. The wait starts from IDLE.
    /// </summary>
    private int prepareAttackTimeout = 1000;
    private int prepareAttackTimeoutCounter = 0;

    private bool startStingMovement = false;
    private bool stingMoving = false;
    private bool stingReachedDestination = false;

	private MainCamera cameraForIntoxication;
	private float intoxicationTimeoutCounter = 0f;
	/// <summary>
	/// Measured in seconds, because it is counted down with Time.deltaTime. Start overwrites this
	/// initial value with 0.5.
	/// </summary>
	private float intoxicationTimeout = 1f;

    /// <summary>
    /// Vector from the sting's pivot to its tip, refreshed each active Update. Target positions
    /// subtract it so that the tip, not the pivot, lands on the target.
    /// </summary>
    private Vector3 fromBackToTipOfNeedle;

    /// <summary>
    /// Setting the counter to 0 ends RETURN_TO_IDLE or GOLDENLIGHT_EXPELLED on the next fixed step,
    /// because 0 decrements to -1.
    /// </summary>
    public void StopTimeoutCounter() {
        tailFromCeilingTimeoutCounter = 0;
    }

    /// <summary>
    /// While true, BuildAndAnimateTail collapses the rope onto tailEndPoint1 and leaves the child
    /// offsets alone.
    /// </summary>
    private bool initialPhase = true;
    // Use this for initialization
    private void Start () {
        thisTransform = transform;
        fearSting.position = hasBuildup ? buildupNeedlePosition.position : idleNeedlePosition.position;
        intoxicationTimeout = 0.5f;
        ropeJoints = ArrayManager.GetChildrenTransforms(tailRope.gameObject.transform, true, false);
        initialPeriod = period;
        initialAmplitude = amplitude;

        stingMoveStartPos = Vector3.zero;
        stingMoveEndPos = Vector3.zero;

        attackDistanceIndex = 0f;
        attackSpeedFactor = 0f;

        // The field is set directly to IDLE first, so the property setter below always sees a
        // change.
        stingState = StingState.IDLE;
        if (hasBuildup) {
            CurrentStingState = StingState.BUILDUP;
        } else {
            tailFromCeilingTimeoutCounter = initialTimeout;
            CurrentStingState = StingState.RETURN_TO_IDLE;
        }
		
		// Overrides the movement flag the setter just raised. Without buildup the sting starts
		// from the idle anchor and only drifts in MoveSting's idle branch.
		startStingMovement = hasBuildup;
		stingMoving = false;
		stingReachedDestination = false;

        initialPhase = true;
        // Ends the collapsed-rope phase after a 0.2 s delay, scheduled through Wait.CallMethod.
        StartCoroutine(Wait.CallMethod(0.2f, () => { initialPhase = false; }));

        mainCamera = Camera.main;
        screenSize = PlatformIndependant.ScreenSize;

        audioScript = GetComponent<Audio>();
        inkularityStarted = false;
    }

    /// <summary>
    /// Cached on first use and never rebuilt. The list holds the nearer half (integer division) of
    /// all "fearCeiling"-tagged objects, sorted by horizontal distance to this sting. With 5 tagged
    /// tails it keeps 2, and it can include this tail itself.
    /// </summary>
    private FearTail[] neighbors;
    private FearTail[] Neighbors {
        get {
            if (neighbors == null) {
                var tailCandidates = GameObject.FindGameObjectsWithTag("fearCeiling")
                    .OrderBy(fearCeiling => Mathf.Abs(fearCeiling.transform.position.x - fearSting.transform.position.x))
                    .Select(fearCeiling => fearCeiling.GetComponent<FearTail>());
                neighbors = tailCandidates.Take(tailCandidates.Count()/2).ToArray();
            }
            return neighbors;
        }
    }

    private Camera mainCamera;
    private Vector2 screenSize;
    /// <summary>
    /// Uses aspect × orthographicSize as the camera's horizontal half-extent and checks that this
    /// tail's x lies strictly inside it. With no main camera the tail always runs.
    /// </summary>
    private bool ShouldBeRunning {
        get {
            if (mainCamera) {
                float width = screenSize.x / screenSize.y * mainCamera.orthographicSize;
                float x = transform.position.x;
                float cameraX = mainCamera.transform.position.x;
                return cameraX - width < x && x < cameraX + width;
            }
            return true;
        }
    }

	// Update is called once per frame
	private void Update () {
        // Cinematic tails bypass the visibility test here. FixedUpdate does not, so an off-screen
        // cinematic tail still animates its rope but does not advance its state.
        if (isCinematic || ShouldBeRunning) ActiveUpdate();
	}
	
	private void ActiveUpdate() {
        // Refreshed before anything else so that GetStingTargetPos uses this frame's needle
        // geometry.
        fromBackToTipOfNeedle = fearStingTip.position - fearSting.position;

        // The hero controller and intoxication camera are found lazily here. The state machine in
        // FixedUpdate stays idle until both exist.
        if (World.hero) {
			if (heroController == null) {
				heroController = World.hero.GetComponent<HeroController>();
			}
			if (cameraForIntoxication == null) {
				cameraForIntoxication = Camera.main.GetComponent<MainCamera>();
			}
            // Aiming is skipped within 3 units of the hero, and during buildup and after a kill.
            if (Vector3.Distance(heroController.thisTransform.position, fearSting.position) >= 3.0f) {
                if (stingTurnsTowardsHero && (CurrentStingState != StingState.KILLING_COMPLETE && CurrentStingState != StingState.BUILDUP)) {
                    LookAt(HeroPosition);
                }
            }
        }
        BuildAndAnimateTail();
	}
	
	private void FixedUpdate () {
        if (ShouldBeRunning) ActiveFixedUpdate();
	}
	
	private void ActiveFixedUpdate() {
		if (heroController != null && cameraForIntoxication != null) {
			AfterHeroControllerAndIntoxicationCameraWereFound();
		}
	}

	/// <summary>
	/// The sting movement runs before the state handler, so stingReachedDestination read by the
	/// handlers reflects this step's move.
	/// </summary>
	private void AfterHeroControllerAndIntoxicationCameraWereFound() {
		UpdateFearMonsterMovement();
        MoveSting();
        switch (CurrentStingState) {
            case StingState.BUILDUP: {
                    OnFearTailBuildup();
                    break;
                }
            case StingState.IDLE: {
                    OnFearTailIsIdle();
                    break;
                }
            case StingState.PREPARE_ATTACK: {
                    OnFearTailPreparesAttack();
                    break;
                }
            case StingState.RETURN_TO_IDLE: {
                    OnFearTailReturnsToIdle();
                    break;
                }
            case StingState.GOLDENLIGHT_EXPELLED: {
                    OnFearTailIsExpelled();
                    break;
                }
            case StingState.ATTACK: {
                    // While inkularity has started, the attack, intoxicate and kill handlers are
                    // skipped and the state is left as it is.
                    if (!inkularityStarted) OnFearTailAttacks();
                    break;
                }
            case StingState.INTOXICATE_HERO: {
                    if (!inkularityStarted) OnFearTailIntoxicatesHero();
                    break;
                }
            case StingState.KILLING_HERO: {
                    if (!inkularityStarted) OnFearTailIsKillingHero();
                    break;
                }
            case StingState.KILLING_COMPLETE: {
                    OnFearTailKillingComplete();
                    break;
                }
            case StingState.GOLDENLIGHT_HIT: {
                    OnFearTailHitGoldenSonar();
                    break;
                }
            case StingState.INKULARITY: {
                    OnFearTailInkularity();
                    break;
                }
        }
	}

    private Audio audioScript;
    public bool inkularityStarted = false;

    private void PlayWhipSound() {
        // Random.Range with int bounds excludes the upper bound, so one of clips 0 to 3 plays on
        // source 0.
        int val = Random.Range(0, 4);
        Sound.ReplaceClipAndPlayAudio(audioScript.audioSources[0], audioScript.audioClips[val], audioScript.volumes[val]);
    }

    /// <summary>
    /// Hit sounds use source 1, so they do not cut off a whip sound that is still playing on source
    /// 0.
    /// </summary>
    private void PlayWhipHitSound(int audioIndex) {
        Sound.ReplaceClipAndPlayAudio(audioScript.audioSources[1], audioScript.audioClips[audioIndex], audioScript.volumes[audioIndex]);
    }

    private void TransitionToPrepareAttack() {
        CurrentStingState = StingState.PREPARE_ATTACK;
        if (tailFromCeiling) {
            PlayWhipSound();
        }
    }

    /// <summary>
    /// Floor tails only. A hero who is alive, in the death zone and outside the golden sonar
    /// triggers Fear's immediate death, and the tail moves to PREPARE_ATTACK.
    /// </summary>
    private void ImmediateKill() {
        if (!tailFromCeiling && HeroIsInDeathArea && !HeroController.heroDied) {
            fear.GoToImmediateDeath();
			TransitionToPrepareAttack();
		}
    }

    private void OnFearTailBuildup() {
        if (stingReachedDestination) {
            CurrentStingState = StingState.IDLE;
        }
    }

    private void OnFearTailIsIdle() {
		// Checks run in order and each can set a new state, so a later transition in the same step
		// overwrites an earlier one.
		if (StingTouchesGoldenLight) {
			TransitionToGOLDENLIGHT_HIT();
		}

		if (HeroIsInDangerArea && !HeroController.heroDied) {
			if (heroController.isIntoxicated) {
				fear.GoToAttack(1f); // fear need not be addressed... before, so higher escalation
			} else {
				fear.GoToAttack(0);	// in order to skip hero addressing
			}
			// Floor tails start their countdown here. Ceiling tails instead wait for the sting to
			// reach the prepare anchor.
			if (!tailFromCeiling) {
				prepareAttackTimeoutCounter = prepareAttackTimeout;
			}
            TransitionToPrepareAttack();
        }
		ImmediateKill();
    }

    private void OnFearTailReturnsToIdle() {
        // Both idle-recovery states end the same way: once the counter is below zero, the wobble
        // values are reset and the state goes to IDLE.
        tailFromCeilingTimeoutCounter--;
        if (tailFromCeilingTimeoutCounter < 0) {
            amplitude = initialAmplitude;
            period = initialPeriod;
            CurrentStingState = StingState.IDLE;
        }

		if (StingTouchesGoldenLight) {
			TransitionToGOLDENLIGHT_HIT();
		}
		ImmediateKill();
    }

    private void OnFearTailIsExpelled() {
        tailFromCeilingTimeoutCounter--;
        if (tailFromCeilingTimeoutCounter < 0) {
            amplitude = initialAmplitude;
            period = initialPeriod;
            CurrentStingState = StingState.IDLE;
        }
    }

    private void OnFearTailPreparesAttack() {
        // If a neighbour is attacking, the tail backs off to RETURN_TO_IDLE. If the sting has also
        // arrived in the same step, the ATTACK set afterwards wins.
        if (tailFromCeiling) {
            if (AnyOtherTailFromCeilingIsPreparingAttack()) {
                transitionToRETURN_TO_IDLE();
            }
            if (stingReachedDestination) {
                CurrentStingState = StingState.ATTACK;
            }
        } else {
            prepareAttackTimeoutCounter--;
            if (prepareAttackTimeoutCounter < 0) {
                CurrentStingState = StingState.ATTACK;
            }
        }

	}
    private bool AnyOtherTailFromCeilingIsPreparingAttack() {
        // Excludes itself by reference, because Neighbors may contain this tail.
        return Neighbors.Any(tailMonster => tailMonster != this && (attackingStates.Contains(tailMonster.CurrentStingState)));
    }

    private void OnFearTailAttacks() {
        // Inkularity is disabled throughout the attack. The intoxicate and golden-light paths
        // enable it again.
        if (fear.myInkularityCheck) {
            fear.myInkularityCheck.SetInkularityPossible(false);
        }
        if (StingTouchesGoldenLight) {
            TransitionToGOLDENLIGHT_HIT();
        }
		if (stingReachedDestination) {
			// Arrival at the hero decides the outcome: an already intoxicated hero is killed, and
			// otherwise the hero is stung and intoxicated for intoxicationTimeout seconds.
			if (heroController.isIntoxicated) {
				transitionToKILLING_HERO();
			} else {
                StingHero();
                Intoxicated();
                intoxicationTimeoutCounter = intoxicationTimeout;
                CurrentStingState = StingState.INTOXICATE_HERO;
			}
            if (tailFromCeiling) {
                PlayWhipHitSound(4);
            }
        }
	}

    /// <summary>
    /// Only the first tail that reaches a hero who is not yet dead sets the static heroDied flag
    /// and enters KILLING_HERO. Any other tail stays in ATTACK.
    /// </summary>
    private void transitionToKILLING_HERO() {
        StingHero();
        intoxicationTimeoutCounter = intoxicationTimeout;

        if (!HeroController.heroDied) { 
            HeroController.heroDied = true;
            CurrentStingState = StingState.KILLING_HERO;
        }
    }

    private void RunIntoxicationTimer() {
        intoxicationTimeoutCounter -= Time.deltaTime;
    }

    private void OnFearTailIntoxicatesHero() {
        // The sting is pinned to the hero every step rather than interpolated.
        fearSting.position = GetStingTargetPos();
        RunIntoxicationTimer();
        if (fear.myInkularityCheck) {
            fear.myInkularityCheck.SetInkularityPossible(false);
        }
        // When the timer expires, the hero recovers and Fear screams. A ceiling tail also sends
        // every neighbour back to idle before going there itself.
        if (intoxicationTimeoutCounter < 0f) {
            RecoverHero();
			fear.GoToScream ();
            if (fear.myInkularityCheck) {
                fear.myInkularityCheck.SetInkularityPossible(true);
            }
			if (tailFromCeiling) {
				returnOtherTailFromCeilingMonstersToIdle();
			}
			transitionToRETURN_TO_IDLE();
        }
    }

    private void OnFearTailIsKillingHero() {
        if (fear.myInkularityCheck) {
            fear.myInkularityCheck.SetInkularityPossible(false);
        }
        fearSting.position = GetStingTargetPos();
        RunIntoxicationTimer();
		heroController.stinging = true;
		if (HeroController.heroIsScrambling) {
			heroController.ActivateScrambler(false, false);
		}
        // Once the timer expires, the hero is frozen and handed to KillHero, and from the next
        // step the hero's transform follows the sting tip.
        if (intoxicationTimeoutCounter < 0f) {
            ConnectHero();
            StartCoroutine(heroController.KillHero("fear_death", 5f, 1f, 11, 0, 1.4f, true));
            CurrentStingState = StingState.KILLING_COMPLETE;
        }
		if (HeroController.heroIsUsingDisplay) {
			// A display the hero is using at that moment is cancelled.
			StartCoroutine(FindObjectOfType<Display>().CancelDisplayUse(false));
		}
    }

    private void OnFearTailKillingComplete() {
        // Offsets the hero root so that its body, not its root, sits on the tip. For example, with
        // the body 1 unit above the root and the tip at (5,5), the root goes to (5,4).
        Vector3 heroBodyPosition = heroController.heroBody.position;
        Vector3 differenceToHeroTransform = (heroBodyPosition - heroController.thisTransform.position);
        heroController.thisTransform.position = fearStingTip.position - differenceToHeroTransform;
	}

	public void ScaleTail () {
		// The rope width is 0.1 × Fear's x scale, re-applied each step so it follows Fear as its
		// scale changes.
		tailRope.SetRopeWidth ((fear.transform.localScale.x) * 0.1f);
    }

    private void OnFearTailInkularity() {
        // Counts inkularityTimeout fixed steps. After that it calls OnInkularityOver on every step
        // for as long as the state remains INKULARITY.
        if (inkularityTimeoutCounter > 0) {
			ScaleTail ();
            inkularityTimeoutCounter--;
        } else {
            fear.OnInkularityOver();
        }
    }

	private void OnStingStateChanged () {
        // The next MoveSting call starts a new move from the sting's current position.
        startStingMovement = true;
    }

	private void TransitionToGOLDENLIGHT_HIT() {
        CurrentStingState = StingState.GOLDENLIGHT_HIT;
	}

	private void transitionFromGOLDEN_WORD_HITToRETURN_TO_IDLE() {
		fear.GoToScream ();
		// Ceiling tails are expelled for afterGoldenSonarHitTimeout steps. Floor tails return to
		// idle with the after-attack timeout.
		if (tailFromCeiling) {
				tailFromCeilingTimeoutCounter = afterGoldenSonarHitTimeout;
				CurrentStingState = StingState.GOLDENLIGHT_EXPELLED;
		} else {
			transitionToRETURN_TO_IDLE();
		}
	}

	private bool heroIsKnockedOut = false;

	/// <summary>
	/// Recovers the hero if a sting had knocked them out, so the hero is not left blocked.
	/// </summary>
	public void TransitionToINKULARITY() {
        inkularityTimeoutCounter = inkularityTimeout;
        CurrentStingState = StingState.INKULARITY;
        if (heroIsKnockedOut) RecoverHero();
    }

	private void OnFearTailHitGoldenSonar() {
        // The tail stays in GOLDENLIGHT_HIT for as long as the golden light overlaps the trigger,
        // and leaves once it clears.
        if (!StingTouchesGoldenLight) {
            if (fear.myInkularityCheck) {
                fear.myInkularityCheck.SetInkularityPossible(true);
            }
            transitionFromGOLDEN_WORD_HITToRETURN_TO_IDLE();
        }
	}

	private void transitionToRETURN_TO_IDLE() {
		// The counter is always reset here, even when the state is already RETURN_TO_IDLE, in
		// which case the setter does not restart the movement.
		tailFromCeilingTimeoutCounter = afterAttackTimeout;
        CurrentStingState = StingState.RETURN_TO_IDLE;
	}

	private void returnOtherTailFromCeilingMonstersToIdle() {
		// Every neighbour gets its timeout reset, including one that is already returning to idle.
		foreach (var tailMonster in Neighbors) {
			tailMonster.tailFromCeilingTimeoutCounter = tailMonster.afterAttackTimeout;
			if (tailMonster.CurrentStingState != StingState.RETURN_TO_IDLE)
				tailMonster.transitionToRETURN_TO_IDLE();
		}
	}

    bool HeroIsInDangerArea {
        get { 
			// Overlap uses axis-aligned bounds. A hero inside the golden sonar never counts as in
			// danger.
			return dangerZone.bounds.Intersects (heroController.bodyCollider.bounds) && !heroController.InsideGoldenSonar;
        }
    }

    bool HeroIsInDeathArea {
        get { 
			return deathZone.bounds.Intersects (heroController.bodyCollider.bounds) && !heroController.InsideGoldenSonar;
        }
    }

    public bool StingTouchesGoldenLight {
        get { return WordCraft.GoldenLightIntersectsWithCollider(wordCraftDistanceTrigger); }
    }

    private void LookAt(Vector3 position) {
        // The vector runs from the target to the sting, so the local x axis points away from the
        // target. For example, a sting at (0,0) with the hero at (5,0) gives atan2(0,−5) = 180°.
        Vector3 difference = fearSting.position - position;
        float rotationAngle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        fearSting.rotation = Quaternion.AngleAxis(rotationAngle, Vector3.forward);
    }

    Vector3 HeroPosition {
        get {
            Vector3 position = heroController.heroBody.position;
            // Z is flattened to the tail's own z so that lerps toward the hero stay in the tail's
            // plane.
            position.z = thisTransform.position.z;
            return position;
        }
    }

    Vector3 GetStingTargetPos() {
        Vector3 position = GetStingTargetPosWithoutOffset();
        var pos = position - fromBackToTipOfNeedle;
        if (!tailFromCeiling) {
            // Floor tails push the target right in 1-unit steps until it is at least 3 units from
            // tailEndPoint1 in 2D. For example, a target 1 unit left of it ends up 3 units to its
            // right after 4 steps.
            while (Vector2.Distance(tailEndPoint1.position, pos) < 3f) {
                pos += Vector3.right;
            }
        }
        return pos;
    }

    Vector3 GetStingTargetPosWithoutOffset() {
        switch (CurrentStingState) {
            case StingState.BUILDUP: {
                    // Buildup aims at the idle anchor, so the sting travels from the buildup
                    // anchor set in Start toward idle.
                    return idleNeedlePosition.position;
                }
            case StingState.IDLE: {
                    return idleNeedlePosition.position;
                }
            case StingState.RETURN_TO_IDLE: {
                    return returnToIdleNeedlePosition.position;
                }
            case StingState.GOLDENLIGHT_EXPELLED: {
                    return goldenLightExpelledNeedlePosition.position;
                }
            case StingState.PREPARE_ATTACK: {
                    return prepareAttackNeedlePosition.position;
                }
            case StingState.ATTACK: {
                    return HeroPosition;
                }
            case StingState.INTOXICATE_HERO: {
                    return HeroPosition;
                }
            case StingState.GOLDENLIGHT_HIT: {
                    return goldenlightHitNeedlePosition.position;
                }
            case StingState.KILLING_HERO: {
                    return HeroPosition;
                }
            case StingState.KILLING_COMPLETE: {
                    return killingHeroNeedlePosition.position;
                }
            case StingState.INKULARITY: {
                    return inkularityNeedlePosition.position;
                }
            default: {
                    return idleNeedlePosition.position;
                }
        }
    }

	private void UpdateFearMonsterMovement() {
        // Only floor tails drive Fear's body. KILLING_HERO and KILLING_COMPLETE are not listed and
        // fall back to DONT_MOVE.
        if (!tailFromCeiling) {
			Fear.MoveState newMoveState = Fear.MoveState.DONT_MOVE;
            switch (CurrentStingState) {
                case StingState.BUILDUP: {
                        newMoveState = Fear.MoveState.MOVE_TOWARDS_HERO;
                        break;
                    }
                case StingState.IDLE: {
                        newMoveState = Fear.MoveState.MOVE_TOWARDS_HERO;
                        break;
                    }
                case StingState.RETURN_TO_IDLE: {
                        newMoveState = Fear.MoveState.DONT_MOVE;
                        break;
                    }
                case StingState.GOLDENLIGHT_EXPELLED: {
                        newMoveState = Fear.MoveState.DONT_MOVE;
                        break;
                    }
                case StingState.PREPARE_ATTACK: {
                        newMoveState = Fear.MoveState.DONT_MOVE;
                        break;
                    }
                case StingState.ATTACK: {
                        newMoveState = Fear.MoveState.DONT_MOVE;
                        break;
                    }
                case StingState.INTOXICATE_HERO: {
                        newMoveState = Fear.MoveState.DONT_MOVE;
                        break;
                    }
                case StingState.GOLDENLIGHT_HIT: {
                        newMoveState = Fear.MoveState.MOVE_AWAY_FROM_HERO;
                        break;
                    }
                case StingState.INKULARITY: {
                        newMoveState = Fear.MoveState.DONT_MOVE;
                        break;
                    }
				
            }
            fear.moveState = newMoveState;
        }
	}
	
	/// <summary>
	/// Changing the state here also restarts the sting's move toward the hero.
	/// </summary>
	public void StartAttack() {
		CurrentStingState = StingState.ATTACK;
	}
	
	private void MoveSting() {
		if (startStingMovement) {
			startStingMovement = false;
			stingMoveStartPos = fearSting.position;
			attackSpeedFactor = 0f;
			attackDistanceIndex = 0f;
			
			stingMoving = true;
			stingReachedDestination = false;
		}

			
		if (stingMoving) {
			// The end point is recomputed every step, so a sting moving toward the hero follows a
			// hero who is still moving.
			stingMoveEndPos =  GetStingTargetPos();
			attackSpeedFactor += AttackSpeed * Time.deltaTime;
			// Progress grows roughly quadratically in time. With attackSpeed 20 and a 0.02 s step,
			// the increments are 0.008, 0.016, 0.024 and so on, and the index reaches 1 after 16
			// steps (about 0.32 s).
			attackDistanceIndex = Mathf.Clamp(attackDistanceIndex + attackSpeedFactor * Time.deltaTime, 0f, 1f);
			fearSting.position = Vector3.Lerp(stingMoveStartPos, stingMoveEndPos, attackDistanceIndex);
		} else if (CurrentStingState == StingState.IDLE || CurrentStingState == StingState.RETURN_TO_IDLE ) {
            // When no move is active in the idle states, the sting eases toward its anchor plus a
            // small circling offset.
            fearSting.position = Vector3.Lerp(fearSting.position, GetStingTargetPos() + ThreatenHeroOffset(), Time.deltaTime * 0.5f);
		}
		
		// The clamp makes an exact comparison with 1 reliable for detecting arrival.
		if (attackDistanceIndex == 1) {
			attackDistanceIndex = 0f;
			stingMoving = false;
			stingReachedDestination = true;
		}
	}

    public Vector3 ThreatenHeroOffset() {
        // Each call advances the shared timer, so the circle turns at mTimeFactor radians per
        // second of accumulated delta time, with radius mRadius.
        float time_scaled = Time.deltaTime * mTimeFactor;
        timer += time_scaled;
        var radius = (new Vector3(Mathf.Sin(timer), Mathf.Cos(timer), 0f)) * mRadius;
        return radius;
    }

    private float AttackSpeed {
        get {
            // Expelled and post-kill moves run at 5% of attackSpeed, and buildup at 8%.
            switch (CurrentStingState) {
                case StingState.GOLDENLIGHT_EXPELLED: {
						return attackSpeed * 0.05f;
					}
                case StingState.KILLING_COMPLETE: {
						return attackSpeed * 0.05f;
					}
                case StingState.BUILDUP: {
						return attackSpeed * 0.08f;
					}
                default: {
						return attackSpeed;
					}
			}
        }
    }

	private void EmitGoldenLightSparks () {
		ParticleSystem systemHit = fearStingTip.gameObject.GetComponent<ParticleSystem>();
		systemHit.enableEmission = true;
		systemHit.Play();
		systemHit.Emit(10);
	}
	
	private void ConnectHero() {
		// Drops any lifted letter first, then disables the hero's physics and movement and marks
		// the hero as swallowed.
		if (heroController.liftedLetter) {
			heroController.DropLetter(Vector2.zero, true);
		}
		heroController.DeactivateAllPhysics();
		heroController.blockMovent = true;
		heroController.heroSwallowed = true;
		heroController.keepParentHood = true;
	}

	public void DisconnectHero() {
		// Besides clearing the flags set by ConnectHero, this unparents the hero and resets their
		// rotation.
		heroController.thisTransform.parent = null;
		heroController.thisTransform.rotation = Quaternion.identity;
		heroController.ActivateAllPhysics();
		heroController.blockMovent = false;
		heroController.heroSwallowed = false;
		heroController.keepParentHood = false;
	}
	
	private void Intoxicated () {
		heroController.InitiateIntoxicationByFear(tailFromCeiling);
		cameraForIntoxication.StartStingEffect();
	}

    private float curlyFunction (float x) {
		// Decreases with distance. At x = 24 the log is 0, so v is 0, and beyond 24 it is forced
		// to 0. Below 3 it is fixed at 9. Ceiling tails use a tenth of the value.
		float v = Mathf.Log (x / 24f) / Mathf.Log (0.7937f);
		if (x > 24f)
			v = 0f;
		if (x < 3f)
			v = 9;
        if (tailFromCeiling) v /= 10;
		return v;
	}

    private float GetCurlyValue(float distance) {
        var curlyValue = curlyFunction(distance);
        if (CurrentStingState == StingState.BUILDUP) {
            // During buildup the curl grows with buildup progress. Mathf.Lerp clamps its t, so a
            // negative progress gives 0.
            curlyValue = Mathf.Lerp(0, curlyValue, TimeSpentForBuildupInPercent);
        }
        return curlyValue;
    }

    private float GetSineValue(float distance) {
        // The cosine is squared, so the wobble stays between 0 and amplitude/distance and pulses
        // twice per period. A longer tail wobbles less.
        var sinValue = Mathf.Cos(2 * Mathf.PI * Time.time / period);
        var result = (amplitude / distance) * sinValue * sinValue;
        if (CurrentStingState == StingState.BUILDUP) {
            result = Mathf.Lerp(0, result, TimeSpentForBuildupInPercent);
        }
        return result;
    }

    private float TimeSpentForBuildupInPercent {
        get {
            float buildupDistance = Vector3.Distance(buildupNeedlePosition.position, idleNeedlePosition.position);
            float stingDistance = Vector3.Distance(fearSting.position, idleNeedlePosition.position);
            // The result is 0 when the sting is at the buildup anchor and 1 at idle, then lowered
            // by 0.05. For example, a sting halfway along a 10-unit path gives 0.5 − 0.05 = 0.45.
            return ( buildupDistance - stingDistance ) / buildupDistance - 0.05f;
        }
    }

    // Updates rope position and animates it.
    private void BuildAndAnimateTail () {
		// The sting-side pair of joints goes to the start points, the other pair to the end
		// points, and only the joints in between are laid out along the line.
		int index = ropeJoints.Length;
        var directionEnd1Sting = tailEndPoint1.position - fearSting.position;
        float distanceEnd1Sting = Vector3.Distance(tailEndPoint1.position, fearSting.position);

		// transforms last 2 positions to start positions
        ropeJoints[index - 1].position = new Vector3(tailEndPoint1.position.x , tailEndPoint1.position.y, ropeJoints[index - 1].position.z);
        ropeJoints[index - 2].position = initialPhase ? tailEndPoint1.position : new Vector3 (tailEndPoint2.position.x, tailEndPoint2.position.y, ropeJoints[index - 2].position.z);
        ropeJoints[1].position = initialPhase ? tailEndPoint1.position : tailStartPoint1.position;
        ropeJoints[0].position = initialPhase ? tailEndPoint1.position : tailStartPoint2.position;

        float currentCurlyValue = GetCurlyValue(distanceEnd1Sting);
        float currentSinValue = GetSineValue(distanceEnd1Sting);

        for (int i = 2; i < index - 2; ++i) {
			Transform currentTransform = ropeJoints[i];
			Vector3 oldPosition = currentTransform.position;

			// sets tail positions between start and end
            float percentageTailFromEnd = ((float)(index - i)) / ((float)index);
            var fearStingZero = tailEndPoint1.position - directionEnd1Sting * percentageTailFromEnd;
            currentTransform.position = initialPhase ? tailEndPoint1.position : new Vector3(fearStingZero.x, fearStingZero.y, currentTransform.position.z);

			// connects to previously transformed rope joints
			currentTransform.LookAt (ropeJoints [i - 1].position);
			// The 3D LookAt above is replaced by a z-axis rotation that points each joint toward
			// the joint before it.
			Vector3 direction = ropeJoints [i - 1].position - currentTransform.position;
			float rotationAngle = Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg;
			currentTransform.rotation = Quaternion.AngleAxis (rotationAngle, Vector3.forward);
			if (currentTransform.childCount > 0) {
                int curlyDirection = 1;
                // The curl sign alternates on every joint. The sine value is negated in place on
                // each odd joint, so its sign changes only every two joints: +, −, −, +, +, and so
                // on from joint 2.
                if (i % 2 == 1) {
                    currentSinValue *= -1f;
                    curlyDirection *= -1;
                }
                var curlyValue = curlyDirection * currentCurlyValue;
				
				var offset = curlyValue + currentSinValue;
				// Only the y offset of the first child is changed, and only after the initial
				// phase.
				if (!initialPhase) {
					var needleOffset = currentTransform.GetChild(0).localPosition;
					currentTransform.GetChild(0).localPosition = new Vector3(needleOffset.x, offset, needleOffset.z);
				}
			}
		}
	}

    private void StingHero () {
        float needleRotation = heroController.heroSprites.localScale.x;
        float tailRotation = fear.thisTransform.rotation.y;
        
		// Compares the hero sprite's x scale (±1) with Fear's rotation quaternion y component,
		// which is 0 unrotated and 1 after a 180° turn about y. Any pair not matched here plays
		// the back animation.
		bool needleToward = ((needleRotation == -1 && tailRotation == 0) || (needleRotation == 1 && tailRotation == 1));
		heroController.ClearLetter();
		heroController.DropLetter();
		heroController.ExitLadder();
		if (needleToward) {
			heroController.animator.SetTrigger("hero_fear_sting_front");
		}
		else {
			heroController.animator.SetTrigger("hero_fear_sting_back");
		}
		heroController.BlockHorizontalMovement(true, true, false);
		heroIsKnockedOut = true;
	}
	
	private void RecoverHero () {
		// If a direction is held, the hero resumes walking; otherwise the idle animation is
		// triggered. Afterwards every block and flag that StingHero or the kill state set is
		// undone.
		if (MyInput.AnyHorizontalInputPressed()) {
			heroController.animator.SetFloat("WalkRunIndex", 0.2f);
		} else {
			heroController.animator.SetTrigger("idle");
		}
		heroController.BlockHorizontalMovement(false, false, false);
		heroIsKnockedOut = false;
		heroController.stinging = false;
		if (heroController.lifting) {
			heroController.lifting = false;
			heroController.ResetLiftedLetter();
		}
	}


}
