/*
 * Controls the platformer hero. It reads input, drives its Rigidbody2D and runs its special
 * states: letter pushing, lifting and throwing, ladders, ropes, ledge hanging, scripted movement,
 * gas energy, the word-scrambler mode and deaths. Awake caches components and configures the
 * assembly stage, and Start then overwrites tuning values and flags. FixedUpdate casts side rays
 * that set collision and letter-hit flags, and Update reads them in HorizontalInput and
 * MoveCharacter to build heroVelocity and write it to the rigidbody. Trigger callbacks start
 * deaths and ladder or rope grabs, and static flags share state with other scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using myClasses;
using MyObjectManager;

public partial class HeroController : MonoBehaviour
{

    /// <summary>
    /// Gates the push and lift action in HorizontalInput. ResetLiftedLetterBools turns it off after
    /// a letter is handled. Update turns it back on when the action key is pressed or released, so
    /// a key still held from the last action cannot start a new grab straight away.
    /// </summary>
    public bool actionKeyActive = true;

    // Hero Transform
    public HeroEvents heroEvents;
    /// <summary>
    /// Together with heroBottom this gives the hero height: HeroMeasurments takes the vertical
    /// distance between the two transforms as heroSize.y.
    /// </summary>
    public Transform heroTop;
    public Transform heroBottom;
    public Transform heroHead; //collider from full hero
    public Transform heroBody; //colider full hero
    public Transform headSprite; //head gameObject
    public Transform headRayOrigin; //detect collision for throwing
    /// <summary>
    /// ArmsVisible enables or disables the SpriteRenderer on each of these transforms, for example
    /// to hide the arms shortly after a death starts.
    /// </summary>
    public Transform[] armSprites; //3 first arms for kinematic change
    public Transform thisTransform;
    Transform tmpgroundTransform;
    public Rigidbody2D thisRigidBody;
    public Transform heroSprites;
    /// <summary>
    /// x comes from the lossy scale and y is replaced by the heroTop-to-heroBottom distance.
    /// WallsExist uses y to place its upper ray.
    /// </summary>
    Vector3 heroSize;
    /// <summary>
    /// Packs a box collider as (size.x, size.y, offset.x, offset.y). Awake fills it from the
    /// inspector collider before ConfigureHero can resize it, and BodyColliderSize unpacks it
    /// again.
    /// </summary>
    public Vector4 normalBodyColliderSize; // new box size & offset
    /// <summary>
    /// Fixed box used while only body and head are assembled. Awake sets it to size 0.86 by 1.05
    /// with offset y 2.18.
    /// </summary>
    Vector4 headAndBodyColliderSize;
    /// <summary>
    /// ChangeFeetColliderHeight writes these values into the y offset of both feet circles: 0.36
    /// for the full hero, 1.65 for the body-and-head stage.
    /// </summary>
    float normalFeetColliderPosition; //new offset position for feet
    float headAndBodyFeetColliderPosition;

    /// <summary>
    /// Rate at which HorizontalInput ramps horizontalInput: raw axis × deltaTime × 15. At full
    /// stick and 60 fps each frame adds 0.25, so the input reaches its cap of 1 after four frames.
    /// </summary>
    public float slideIndex; // adds or removes horizontal force acording to input
    /// <summary>
    /// Lerp factor used by BreakAllHorizontalSpeeds when no horizontal input is held. With 30 at 60
    /// fps, t is 0.5, which halves horizontalInput every frame.
    /// </summary>
    public float brakeIndex; // brakes velocity 
    /// <summary>
    /// Speed per second that CeroOutHorizontalSpeed takes off heroVelocity.x on ice without input.
    /// 40 at 60 fps removes about 0.67 per frame.
    /// </summary>
    public float iceBrakeIndex; // brakes velocity 
    /// <summary>
    /// Extra ice braking applied on top of iceBrakeIndex while the hero faces a collision.
    /// </summary>
    public float collisionBreakIndex; // brakes velocity 
    public bool isInWordScramblerTutorial;

    /// <summary>
    /// Start stores the negation of the current device state, so the first Update sees a change and
    /// assigns the matching button sprite.
    /// </summary>
    bool mIsKeyboardInUse = true;

    public Transform heroTorso; // WC torso, body transform
    public Transform feetPosition; // WC torso, body transform
    /// <summary>
    /// Two circle colliders taken from the first two Collider2D components. SwitchFeetColliders
    /// enables index 0 through its noFriction argument and index 1 through its friction argument.
    /// </summary>
    CircleCollider2D[] feetColliders; // Detects level ground: 0  to  normal   ; 1 for ice configuration
    /// <summary>
    /// 1.05 × the radius of the first feet circle, used as the cast radius by SidesGrounding.
    /// </summary>
    float sideCollisionradius; // Detects level side facing hor Cero movement
    public BoxCollider2D bodyCollider; // hero_head: Detects letters
    /// <summary>
    /// Size of the box collider at startup. BodyRays restores it every physics step while the hero
    /// is airborne outside the body-and-head stage.
    /// </summary>
    Vector2 bodycolliderSize; // hero_head: Detects letters
    public Vector2 bodyColliderPushSize; // push withHead ganges collider for better ground tracking and letter collision
    public Vector2 bodyColliderCenter; // hero body collider center
    /// <summary>
    /// Mirrors the last CollidersActive call. SwitchFeetColliders does nothing while it is false,
    /// so feet switching cannot re-enable colliders that a death or ledge move turned off.
    /// </summary>
    bool collidersActive;

    // Hero Movement vars
    public float heroHalfWidth; // Stop with  half hero size from the wall
    /// <summary>
    /// Half of heroSize.y. Body rays start at this height above the hero origin, and the scrambler
    /// check receives it.
    /// </summary>
    float heroHalfHeight; // Position jump over ray
    float headHalfSize; // Stop with  half hero size from the wall
    /// <summary>
    /// Captured in Awake before any stage change. It is restored when the hero leaves a ladder,
    /// which had set gravity to zero, and when the feet are assembled.
    /// </summary>
    float originalGravityScale; // Stored orginal gravity of Hero rigidBody
    float originalDrag;
    /// <summary>
    /// The velocity MoveCharacter builds each frame and writes directly into the rigidbody; changes
    /// made after that write are lost until the next frame.
    /// </summary>
    Vector2 heroVelocity; // contains adittional force for being on a platform 
    public Vector2 velocityOnDeath;
    public bool heroAssembling;
    public float runningSpeed; // main speed of whole hero
    public float bodyAndHeadSpeed; // main speed of whole hero
    public float walkingSpeed; // main speed of whole hero
    public float climbingSpeed; // main speed of whole hero
    public float pushingSpeed; // speed for pushing letter action
    public float pullingSpeed; // speed for pulling letter action
    public float pushingInGasSpeed; // speed for pushing letter action
    public float pullDistance; // stop distance for hero while pulling a letter
    public float iceSpeed; // speed for increasing velocity while on ice
    /// <summary>
    /// Chosen each frame by MoveCharacter depending on stage, pushing, pulling and gas. It also
    /// caps ice speed, limits air control in JumpHorizontalSpeed and gives the push speed when
    /// leaving a ladder.
    /// </summary>
    float maxSpeed; // max horizontal velocity 
    /// <summary>
    /// Force passed to Jump. Jump zeroes vertical velocity before AddForce, so the jump height does
    /// not depend on the vertical speed the hero had.
    /// </summary>
    public float verticalJumpForce; // Unscaled but relative vertical force for Jump
    public Vector2 marioJumpForce; // Unscaled but relative vertical force for Jump
    public float hoppForce;


    /// <summary>
    /// Radius for Rays.GroundCheck. OnCollisionEnter2D also uses it as a tolerance: a contact
    /// counts as ground when it is lower than the ground check plus this value.
    /// </summary>
    public float groundRadius;  // Detects level ground
    /// <summary>
    /// Result of the last PhysicsGrounding probe. It keeps its value between probes because the
    /// probe runs only once per physicsGroundingInterval.
    /// </summary>
    bool physicsGrounding; // If true hero is grounded
    float physicsGroundingInterval; // time intervall for checking for groung
    float physicsGroundingTimer; // time intervall for checking for groung
    /// <summary>
    /// Update calls RepositionOnGround each time repositionOnGroundTimer exceeds this interval.
    /// </summary>
    float repositionOnGroundInterval; // time intervall for checking for groung
    float repositionOnGroundTimer; // time intervall for checking for groung
    /// <summary>
    /// Length of the ray cast by RepositionOnGround.
    /// </summary>
    float repositionOnGroundRayLegth;

    /// <summary>
    /// Indexed by GetGroundCheckPosition: 0 for the full or body-head-feet hero, 1 for body and
    /// head, 2 for just the head.
    /// </summary>
    public Transform[] allGroundChecks; // six groundtransforms for all configuraions
    Transform usedGroundCheck; // containes only actually used ground check transform
    /// <summary>
    /// Set by ResetGroundingJumpTimer while the probe finds ground. GroundingJumpTimer keeps it
    /// true for up to 0.05 s after ground is lost, so a jump pressed just after walking off an edge
    /// still counts.
    /// </summary>
    public bool heroIsgrounded ; // public version for physics engine grounding bool

    public LayerMask environmentLayer; // enables precise hor direction check for side collisions
    public LayerMask letterLayer; // detects letter layer
    public LayerMask jumpOverLayerMask; // detects letter layer
    /// <summary>
    /// Filled by reference from the ground probe. Several methods compare it with tags such as
    /// "ice", "falling_ground", "wall", "ground" and "cliff_hanger" to choose physics and
    /// animation.
    /// </summary>
    public string groundTag; // if hero suddenly walks off platform while standing on one
	/// <summary>
	/// Ground object from the last probe. CheckIfGroundMoves parents the hero to it when it is
	/// tagged as moving, and its SoundMaterial sets the footstep material.
	/// </summary>
	public Transform groundTransform;


    // Hero Actions
    public bool facingRight; // switches direction of sprite
    /// <summary>
    /// Smoothed input between -1 and 1 built by HorizontalInput. DefineHeroVelocity multiplies it
    /// by maxSpeed, so 0.5 at running speed 7.7 gives about 3.85 units per second.
    /// </summary>
    public float horizontalInput; // 0 default maximal: runningspeed
    /// <summary>
    /// Rigidbody x velocity recorded when Jump fires. While jump is set, MoveCharacter adds air
    /// control to it and clamps the sum to ±runningSpeed.
    /// </summary>
    public float horizontalSpeedAtJump; // keeps velocity on jump
    /// <summary>
    /// Air control accumulated by JumpHorizontalSpeed while airborne. ResetJump clears it on
    /// landing.
    /// </summary>
    public float jumpHorizontalSpeed; // velocity added at jump
    /// <summary>
    /// 80 normally. GetOutOfLadder lowers it to 30 so the push away from a ladder is not
    /// immediately overridden by air control. ResetJumpHorizontalSpeedIndex restores it when the
    /// player steers against the facing direction.
    /// </summary>
    public float jumpHorizontalSpeedIndex; //speed when control velocity after jump
    float normalJumpHorizontalSpeedIndex; // stores original Index
    /// <summary>
    /// Lerp factor applied to jumpHorizontalSpeed and horizontalSpeedAtJump when no horizontal
    /// input is given.
    /// </summary>
    public float jumpHorizontalBrakeIndex; // speed 
    /// <summary>
    /// Besides Jump itself, HorizontalInput sets this whenever the hero is airborne and rising
    /// faster than 1 unit per second. While it is set, Jump refuses to fire again.
    /// </summary>
    public bool jump; // shows when hero just jumps and no longer grounded
    /// <summary>
    /// Seconds since the ground probe last failed, clamped to 0..0.05; see GroundingJumpTimer.
    /// </summary>
    float groundingJumpTimer; // time until jump come true
    /// <summary>
    /// Cleared on every airborne Update frame. The first ground contact outside the main layer sets
    /// it again and plays the landing sound, so the sound plays once per landing.
    /// </summary>
    bool touchedGround; // resets jump parameters

    // Side collision
    bool rightCollision;
    /// <summary>
    /// Side flags from the environment-layer rays. FacingCollisions stops input toward a flagged
    /// side, and a jump does not set the jump flag while either flag is true.
    /// </summary>
    bool leftCollision;
    /// <summary>
    /// Hit by the hip-height wall ray in the facing direction over cancelationThrowDistance.
    /// LerpOutOfWall uses it to push the hero away from walls during a throw.
    /// </summary>
    public bool wallCollisionWide;
    /// <summary>
    /// Same wall check, cast from 1.7 units above the hero origin. During a throw both this and the
    /// wide ray must hit before the hero is pushed away.
    /// </summary>
    public bool wallCollisionHeadHeight;
    /// <summary>
    /// Hit point filled by BodyHitWithHitPoint. LerpOutOfWall treats an x of -1000 as no usable
    /// hit.
    /// </summary>
    Vector2 wallCollisionPosition;
    Vector2 mLetterThrowCollisionPosition;
    Vector2 wallCollisionPositionHeadHeight;
    /// <summary>
    /// Hero x when the throw animation started. LerpOutOfWall interpolates from it using
    /// heroEvents.throwLerpIndex.
    /// </summary>
    float heroHorizontalPositionAtStartTrow;
    /// <summary>
    /// StartThrowLetter sets this to cancelationThrowDistance for a throw or
    /// cancelationDropDistance for a drop. LerpOutOfWall compares it with cancelationThrowDistance
    /// to tell which one is running.
    /// </summary>
    float throwLerpFromWallDistance;
    bool wallCollisionShort; // detect full wall collision to pass walls without pushing
    public float cancelationThrowDistance; // push to wall collsion animation is cancelled (sensitive  see rays)
    public float cancelationDropDistance;  // push to wall collsion animation is cancelled (sensitive - explosion)
    /// <summary>
    /// Length of the environment and jump-over rays. It is 0.8 at start, normalCollisionDistance
    /// after a throw, and liftedLetterCollisionDistance while carrying a letter.
    /// </summary>
    float collisionDistance; //stores original Distance for collision (letter collision as well       )
    public float normalCollisionDistance;
    public float liftedLetterCollisionDistance;

    // Hero Head
    public float headSpeed; // main speed of whole hero
    /// <summary>
    /// Degrees per unit of x velocity per second that RotateHead turns the head sprite.
    /// </summary>
    public float headRotationSpeed;
	/// <summary>
	/// Awake forces this to 25 regardless of the inspector value.
	/// </summary>
	public float headGravityScale;
	public float headJumpForce;
	CircleCollider2D headCollider;

    // ladder climb
    public bool climbLadder;
    /// <summary>
    /// Set by ResetLadderHero when leaving a ladder. While it is true, MoveCharacter replaces
    /// heroVelocity with pushOutLadderForce. DelayedResetGetOutOfLadder or a bottom exit clears it.
    /// </summary>
    public bool getOutOfLadder;
    /// <summary>
    /// Velocity used while getOutOfLadder is set. x is the exit push; y is 6, or the current rise
    /// plus 6 when up is held.
    /// </summary>
    public Vector2 pushOutLadderForce;
    int verticalPushOutLadderConstant;
    /// <summary>
    /// OnTriggerStay2D keeps this true while the hero overlaps a "ladder_top" trigger. It stops
    /// upward climbing and allows a jump-key exit on touch input.
    /// </summary>
    bool ladderTopReached;
    Vector3 ladderPosition;
    /// <summary>
    /// Read from LadderSetup on grab. LerpToLaddersCenter aims at ladder x + 0.3 × side and turns
    /// the hero to face -side.
    /// </summary>
    int laddergrippSide;
    /// <summary>
    /// True while inside a "ladder_region" trigger; ChangeFeetPhysics then keeps the friction feet
    /// collider.
    /// </summary>
    public bool blockFeetColliderSwitch;

    // Letter Behaviour
    public bool rightLetterHit;
    /// <summary>
    /// Letter-layer hits from the side rays (CheckLetterHits). FacingCollisions stops movement into
    /// a hit letter unless pushLetter is set.
    /// </summary>
    public bool leftLetterHit;
    /// <summary>
    /// Point where the letter ray hit. AllowPullLetter measures the pulled letter's held distance
    /// from it.
    /// </summary>
    Vector2 letterHitPoint;
    public Transform letterHit;
    /// <summary>
    /// Filled by the same kind of CheckLetterHits call as the letter-hit flags. HorizontalInput
    /// requires it on the facing side before a push can begin.
    /// </summary>
    bool rightGripDistance;
    bool leftGripDistance;
    /// <summary>
    /// True while a push starts. FacingCollisions returns true whenever it is set, which keeps
    /// input from building until the push is established.
    /// </summary>
    public bool pushBegin;
    public bool pushLetter;
    /// <summary>
    /// Set by the gamepad lift key. It keeps the grip and lift path in BodyRaycast active without
    /// the action key until ResetDirectLift clears it.
    /// </summary>
    bool directLiftStarted;
    /// <summary>
    /// Length of the letter rays: letterHitNormalDistance normally, liftedLetterCollisionDistance
    /// while a letter is carried.
    /// </summary>
    public float letterHitDistance;
    float letterHitNormalDistance; // stores original value
    public float letterHitPushDistance;
    /// <summary>
    /// The letter or lever currently gripped. BodyRaycast sets it while pushing and clears it when
    /// the action key is released.
    /// </summary>
    public Transform pullLetter;
    public bool pullingLetter;
    bool letterConfigured; // used for one fram pystics change

    // Lift Letter
	[Header("Lift Letter values")]
	public Transform liftedLetter;
    /// <summary>
    /// Must be true before BodyRaycast calls LiftLetter. SetLiftLetterinSeconds sets it 0.4 s after
    /// a gamepad lift press. ResetLiftLetter clears it unless a direct lift is running.
    /// </summary>
    public bool liftLetter;
    /// <summary>
    /// True from LiftLetter until the lift animation ends; Update moves the letter toward the carry
    /// point while it is set.
    /// </summary>
    public bool lifting;
    public bool letterLifted;
    /// <summary>
    /// Carry point chosen by LiftedLetterPosition for the current letter.
    /// </summary>
    Transform liftedLetterposition;
    /// <summary>
    /// Index 1 for the letters "i" and "y", index 0 for every other letter.
    /// </summary>
    public Transform[] liftedLetterpositions;
    /// <summary>
    /// Letter position when lifting started; the lerp runs from here to the carry point.
    /// </summary>
    Vector3 positionAtStartLift;
    /// <summary>
    /// 0..1 progress of that lerp. It advances by 5 × deltaTime, so the letter reaches the carry
    /// point in 0.2 s.
    /// </summary>
    float lerpToLetterLiftPosIndex;
    bool simplePressForLift; // jsut used to turn off lift letter lever
    // Throw Letter
    public Transform heroArm;
    public Vector2 throwForce; // off ground
    public Vector2 dropForce; // on ground
    public Vector2 dropOnDeathForce; // on ground
    public Vector2 dropForceWithLetterHit; // on ground
    public bool throwing;
    /// <summary>
    /// While true, LerpOutOfWall pushes the hero away from walls and HorizontalInput does not start
    /// a new push.
    /// </summary>
    public bool throwingAnimationRunning; // for hero controll during animation lock


    // Hero Death
    public bool keepParentHood;
    /// <summary>
    /// Set by the water trigger. Grounding updates and feet switching then stop, and Update brakes
    /// horizontal speed every frame.
    /// </summary>
    bool waterTriggerEntered;
    /// <summary>
    /// Stops the water and spike triggers from starting a second death.
    /// </summary>
    bool deathTriggered;
    public bool deathStarted;
    /// <summary>
    /// Static, so it keeps its value across scene loads. Awake sets respawn when it is still true
    /// from the last life, and Start clears it afterwards.
    /// </summary>
    public static bool heroDied;
    public static bool spikesDeath;
    /// <summary>
    /// blockJump: while set, Jump does nothing. Leaving a trap trigger releases it, and the timed
    /// block coroutines release it after their delay.
    /// </summary>
    [HideInInspector]
    public bool blockJump;
    /// <summary>
    /// Suspends normal input movement and body rays. Update then runs only scripted movement (force
    /// running, braking, lerping), and KillHero proceeds only with forceKill.
    /// </summary>
    public bool blockMovent;
    /// <summary>
    /// When set and the blocked hero has touched ground, Update freezes it as kinematic.
    /// </summary>
    public bool makeKinematic;
    /// <summary>
    /// Stops HorizontalInput from building input and brakes it hard. MoveWithoutInput only runs
    /// while this is set.
    /// </summary>
    public bool blockHorizontalMovement;
    /// <summary>
    /// Static guard so a trap kills the hero only once, even if its trigger is entered again.
    /// </summary>
    public static bool heroHitByTrap;


    // Inputs for hero Reset
    bool resetInputEnabled;

    // Rope Behaviour
    public bool ropeGrabbed;
    Rope ropeScript;
    /// <summary>
    /// True for 0.6 s after letting go of a rope. During that time MoveCharacter keeps the
    /// rigidbody's own x velocity instead of input speed.
    /// </summary>
    bool jumpingOutOfRope;
    /// <summary>
    /// Shared 0..1 progress for rope sliding, vaults, ledge moves and cinematic lerps. Each of them
    /// resets it to 0 when it finishes, so only one of these should run at a time.
    /// </summary>
    public float lerpIndex;
    /// <summary>
    /// Joint the hero grabbed. RepositionheroAtRope turns the hero's up axis toward it.
    /// </summary>
    Transform ropeGripJointTransform; // transform for repos at rope and rotation
    Transform jointBelow; // joint transform below eagrigt Rope width rope colliders
    /// <summary>
    /// Index 0 is the rope base, index 1 gives the swing angle, and the last entry is the lowest
    /// joint that forces act on. It is cleared on landing, which lets SameRope accept the same rope
    /// again.
    /// </summary>
    Transform[] allRopeJoints; // contains all joint transforms for the grapt Rope
    Rigidbody2D jointBelowRigidBody; // contains all joint transforms for the grapt Rope

    /// <summary>
    /// The lowest joint's x velocity from the previous step. A sign change against the current
    /// value marks a swing reversal for sound.
    /// </summary>
    float ropeVelocity;
    public float gripRopeForceMultiplyer; // multipliye horizontal velocity to get the snough speed
    public float ropeSlideSpeed; // Slide on rope speed
    public float forceAtRope; // fforce that hero can impact for own swing
    public float maxAngleForForce; // when is max swing angle reached | angle in X direction in degrees
    public Vector2 minJumpOutOfRopeForce;
    public Vector2 ropeFixedVelocityMultiplicator;
    public Vector2 ropePhysicsVelocityMultiplicator;
    public float maxVerticalRopeJumpForceMultiplicator;
    public Vector2 fixedGetOutOfRopeVelocity;
    public string ropeID; // contains the rope ID prom the rope script

    /// <summary>
    /// 90 % of the rope's length. Swing force applies only while the hero is farther than this from
    /// the base.
    /// </summary>
    float ropeLength; // one can climb the rope as long as it is not completely stretch out - slidable rope area
    public Animator animator;

    /// <summary>
    /// Index 0 plays rope grab, release and ledge grab clips; index 1 plays rope swing and death
    /// clips; index 2 plays ladder and jump clips.
    /// </summary>
    public AudioSource[] audioSources; //  left-right give same pitch
    /// <summary>
    /// While true, FixedUpdate skips body rays and Update skips input movement.
    /// </summary>
    public bool blowingHeroAway;
    public bool firstBlowDone;

    // hero debugging vars
    bool debugHeroConfig; // remove stage index to check body or feetonly
    /// <summary>
    /// Stage flags. ConfigureHero and GetGroundCheckPosition test them from most to least
    /// assembled.
    /// </summary>
    public bool justHead;
    public bool bodyAndHead;
    public bool bodyHeadAndFeet;
    public bool heroComplete;

    // Walls to stop hero
    public bool virtualWallLeft;
    /// <summary>
    /// virtualWallRight: when either flag is set, input toward that side brakes all horizontal
    /// speeds with factors 160 and 150 instead of moving the hero.
    /// </summary>
    public bool virtualWallRight;

    // hero lose condition
    bool deathForced;

    // ladder grabbing
    bool grippingAllowed;
    /// <summary>
    /// Tag of the last jump-over-layer hit, empty when the ray hits nothing. "jump_over" allows a
    /// vault and "cliff_hanger" a ledge grab.
    /// </summary>
    string jumpOverTag;
    /// <summary>
    /// Result of the jump-over ray; only the complete hero casts it.
    /// </summary>
    bool jumpOverHit;
    /// <summary>
    /// While true, Update runs JumpOver every frame until its lerp finishes.
    /// </summary>
    public bool jumpOver;
    /// <summary>
    /// Start point of the current vault, ledge or climb-down lerp.
    /// </summary>
    Vector2 startLerpPosition;
    /// <summary>
    /// Landing point for a vault, found by a downward ray.
    /// </summary>
    Vector2 jumpOverLepPosition;
    public float jumpOverSpeed;
    /// <summary>
    /// Ledge object. Its child 0 is the hanging point and child 1 the point on top.
    /// </summary>
    public Transform cliffHanger;
    bool startCliffHanger;
    bool cliffHangerBlocked; // temporarly blocks cliff hanger so one is not caught again after climbing over the cliff and still holding up
    /// <summary>
    /// Seconds left before cliffHangerBlocked clears; ClimbOverCliff sets 0.2 s.
    /// </summary>
    float cliffHangerBlockWaitTime; // reset for blocking
    /// <summary>
    /// Second phase of the ledge move: lerping from the hanging point to the top.
    /// </summary>
    bool climbOverCliff;
    /// <summary>
    /// Set by LetGoOfCliif. It is cleared on landing or when the jump-over ray stops hitting, so
    /// the hero is not caught again at once.
    /// </summary>
    bool lettingGoCliff;
    public float startCliffHangerLerpSpeed;
    public float climbOverSpeed;
    /// <summary>
    /// Vertical input above 0.9 while hanging starts the climb or jump check; input below -0.9
    /// (hangDownInput) lets go.
    /// </summary>
    float verticalAxeMinInput;
    float hangDownInput;
    /// <summary>
    /// Set once a jump-out or reset has happened, so CheckJumpInputs ignores further input until a
    /// new hang starts.
    /// </summary>
    bool jumpingOutClifHanger;
    public Vector2 jumpOutCliffHangerForce;
    /// <summary>
    /// True while lerping from the ground edge down to the hanging point.
    /// </summary>
    bool climbDownStarted;
    public bool climbingDown;
    public float climbDownSpeed;

    // Cinematic Movement vars
    public bool lerpHero;
    /// <summary>
    /// forceRunning and the following flags are cinematic states used while blockMovent is set.
    /// Update runs ForceRunning, then BrakeHeroSpeed, then LerpHero, in that order of priority.
    /// </summary>
    public bool forceRunning;
    /// <summary>
    /// Sign of the forced run. Flip receives it so the hero faces the run.
    /// </summary>
    public int forceRunningDirection;
    public float forceRunningSpeed;
    public bool brakeHeroSpeed;
    public float groundbrakeSpeed;
    public float airBrakeSpeed;
    public float lerpSpeed; // 1 for normal lerp , normal: 4
    /// <summary>
    /// Start point of the cinematic lerp run by LerpHero.
    /// </summary>
    public Vector3 startPosition;
    public Vector3 lerpToPosition;
    /// <summary>
    /// Direction passed to Flip when a cinematic lerp ends.
    /// </summary>
    public float flipDirection;
    /// <summary>
    /// Animator trigger fired when a cinematic lerp ends.
    /// </summary>
    public string lerpFinishAnimation;

	// hero energy vars
	float energy; // 0 alive done
	/// <summary>
	/// energy (declared above) runs from 0 to 1, and the hero dies when it reaches 1. EnergyChange
	/// scales every change by this factor of 8.
	/// </summary>
	float energyLoss; // or increase
	/// <summary>
	/// Set on entering a "gas" trigger and cleared on exit. CheckGas raises energy toward death
	/// while it is true.
	/// </summary>
	bool inGas; // increase of energy

    // gasp config
    public bool gasp;
    public Vector2 gaspPosition; // use normal position for drowning internal call hero position

    // TransformHeroMovement Config
    bool debuggingMovemet;
    /// <summary>
    /// Units per second for the debug free-fly movement in DebugMethod.
    /// </summary>
    public float debuggingHeroSpeed;

    // Destroyed when eaten
    public bool heroSwallowed;

    public bool blockThrowAndDrop;
    /// <summary>
    /// marioJump: set by MarioJump. While it is true, the no-input brake in HorizontalInput is
    /// skipped; landing clears it.
    /// </summary>
    public bool marioJump;

    // colors hero with brightness lerp
    SpriteRenderer paperOverlay;
    /// <summary>
    /// overlayScript: found lazily, together with paperOverlay, on the first GasOverlay call.
    /// </summary>
    Overlay overlayScript;
	/// <summary>
	/// Energy rate factor. In gas, energy rises at this rate; outside gas, or while gasping, it
	/// falls ten times faster.
	/// </summary>
	public float gasEnergyLossSpeed;

    /// <summary>
    /// For 0.5 s after MarioJump, DefineHeroVelocity and the jump branch use full running speed in
    /// the facing direction.
    /// </summary>
    bool forceMaxSpeed;

	/// <summary>
	/// 0..1 acceleration progress shared by BlowHeroAway and MoveWithoutInput;
	/// MovementWithoutInputFor resets it.
	/// </summary>
	public float movementWithoutInputAccelerationIndex;
    /// <summary>
    /// While this and blockHorizontalMovement are both true, MoveCharacter sets x velocity through
    /// MoveWithoutInput.
    /// </summary>
    public bool movementWithoutInput;
    public float movementWithoutInputSpeed;
    public float movementWithoutInputAcceleration;

    // Leap Of Faith vars
    bool leapOfFaith;
    /// <summary>
    /// Letters to hop across, in order; lOFLetterIndex points at the next one.
    /// </summary>
    Transform[] lOFLetterTransforms;
    int lOFLetterIndex;
    /// <summary>
    /// True while standing on the current letter, waiting for the jump key.
    /// </summary>
    bool heroIsOnLofLetter;

    // Scrambler
    bool scramblerEnabled;
    public static bool scrambleIsPossible;
    public static bool heroIsScrambling;
    public static bool heroIsUsingDisplay;
    /// <summary>
    /// Lets ReactivateDisplay restart the display after the scrambler closes.
    /// </summary>
    static bool heroWasInDisplayTriggerWhileScrambling;

	// hero intoxication vars
	public bool isIntoxicated;
	/// <summary>
	/// stinging: while set, letter rays do not record hits, and lifting, pushing and the scrambler
	/// check are blocked.
	/// </summary>
	public bool stinging;

    // main camera script
    MainCamera mainCameraScript;

    // input access config
    string horizontalAxeString;
    string verticalAxeString;

    // hero idle animation transition
    public bool forceIdle;

    // Brightness Lerp
    float[] brightnessPoints;
    /// <summary>
    /// ChangeHeroLight enables this light and scales it against the brightness points.
    /// </summary>
    public Light heroLight;
    /// <summary>
    /// Base light intensity. ChangeHeroLight multiplies it by a position index and 1.5, so the
    /// maximum is 3.
    /// </summary>
    float heroLightIntensity;

    // World Scrambler Colider Check for Display Use
    public static bool inDisplayTrigger;
    public static Display displaySript;
    public SoundMaterial.SoundMaterials thisSoundMaterial;
    public Transform masterParent; // used from door to keep hero attacheThe the right parent
    public Collider2D distanceTrigger; /// used for cover localising
    /// <summary>
    /// Recomputed every Update from WordCraft's white bubbles. Spike, fire and press triggers kill
    /// only while it is false.
    /// </summary>
    public bool inCover;
    AudioVolumes ambientMusicVolumes;
    Audio baseMusicAudio;
    /// <summary>
    /// While true, FearAndHateFight drives the ambient layers. The fight ends and switches to
    /// clean-bubble audio once hateAndFearKillCount reaches 2.
    /// </summary>
    public static bool fearAndHateFightStarted;
    public static int hateAndFearKillCount;
    /// <summary>
    /// While true (see ForceletgoOfCliffFor), a hanging hero lets go even without down input.
    /// </summary>
    bool forceLetGoOffCliff;

    //Tutorial
    public static bool showingScrambleTutorial;
    public static bool inScrambleTutorial;
    public static bool inScrambleTutorialCinematic;
    [HideInInspector]
    public bool flippingDisabled;
    public Transform buttonXTransform; // holds the WS Used Button behind hero
    public Animator buttonXAnimator;// holds the WS Used Button behind hero
    SpriteRenderer buttonXSpriteRenderer;// holds the WS Used Button behind hero


    /// <summary>
    /// Set by CheckLetterThrow when the short diagonal head ray hits static ground. LerpOutOfWall
    /// gives it priority over the wall rays.
    /// </summary>
    public bool mLetterThrowCollision;
    /// <summary>
    /// Button icon sprites: index 0 is shown with keyboard input, index 1 with other input, index 2
    /// on mobile.
    /// </summary>
    Sprite[] mButtonXSprites = new Sprite[3];

    //Footprint Particles
    public ParticleSpawner footprintsLeftSpawner;
    public ParticleSpawner footprintsRightSpawner;
    public GameObject footprintsLeft;
    public GameObject footprintsRight;
    public Transform footprintsLeftPos;
    public Transform footprintsRightPos;
    /// <summary>
    /// Cooldown per foot after a single footprint; a both-feet print uses the 3.5 s value instead.
    /// </summary>
    public float mGPRespawnTime = 0.5f;
    public float mGPRespawnTimeBothFeet = 3.5f;
    /// <summary>
    /// Particle lifetime passed to the spawner: 1.5 s for a single step, 3 s for both feet.
    /// </summary>
    public float mGPLifeTime = 1.5f;
    public float mGPLifeTimeBothFeet = 3.0f;
    /// <summary>
    /// Footprint cooldowns, counted down in Update; a foot can print again at zero or below.
    /// </summary>
    float mGroundParticelsTimeAliveLeft;
    float mGroundParticelsTimeAliveRight;
    
    /// <summary>
    /// True only for the first 0.1 s after a scene load that followed a death. Every death path
    /// sets it back to false.
    /// </summary>
    public static bool respawn = false;

    /// <summary>
    /// Which wall push LerpOutOfWall is running: 0 none, 1 from the wall rays, 2 from the throw
    /// ray. Once one is set, the other source is ignored until the throw animation ends.
    /// </summary>
    int mLerpingOutIndex;
    /// <summary>
    /// While true, the water trigger does not kill.
    /// </summary>
    public static bool waterToLow = false;
    /// <summary>
    /// Realtime of the last jump force. Jump adds force only if more than 0.25 s have passed since
    /// then.
    /// </summary>
    public float m_LastJumpAddForce = 100.0f;
    bool mDirectLiftHasBeenStarted;
    /// <summary>
    /// Set at the end of LoadResourcesAsync. Update and FixedUpdate return early until then.
    /// </summary>
    bool mAsyncAssetLoadingDone;

	// Use this for initialization

    void Awake()
    {
        // Caches components, measures the body and configures the hero for the stage stored in
        // World. The order matters: ConfigureHero uses the colliders from GetColliders,
        // headCollider, originalGravityScale and both collider size presets, all filled before it.
        thisTransform = transform;
        thisRigidBody = GetComponent<Rigidbody2D>();
        heroSprites = thisTransform.FindChild("hero_sprites").transform;
        animator = thisTransform.FindChild("hero_sprites").GetComponent<Animator>();
        
        // Requires a main camera that carries MainCamera; ActivateScrambler toggles its blur.
        mainCameraScript = Camera.main.GetComponent<MainCamera>();

        // setup of necessari hero config vars
        HeroMeasurments();
        GetColliders();
        originalGravityScale = thisRigidBody.gravityScale;
        headGravityScale = 25f;
        headSpeed = 20f;
        headCollider = heroHead.GetComponent<CircleCollider2D>();
        heroAssembling = true;
        justHead = false;
        // Stage flags are copied from World statics, so a scene can start at any assembly stage;
        // justHead is always false here.
        debugHeroConfig = World.debugHeroConfig;
        bodyAndHead = World.bodyAndHead;
        bodyHeadAndFeet = World.headBodyAndFeet;
        heroComplete = World.completeHero;
        // Captured before ConfigureHero, which may shrink the collider for the body-and-head
        // stage.
        normalBodyColliderSize = new Vector4(bodyCollider.size.x, bodyCollider.size.y, bodyCollider.offset.x, bodyCollider.offset.y);
        headAndBodyColliderSize = new Vector4(0.86f, 1.05f, 0f, 2.18f);
        normalFeetColliderPosition = 0.36f;
        headAndBodyFeetColliderPosition = 1.65f;
        // Picks the ground probe for the stage. With no stage flag set, usedGroundCheck stays
        // unassigned.
        GetGroundCheckPosition();
        // hero Config
        ConfigureHero();

        // movement
        blockMovent = false;
        makeKinematic = false;
        GetAmbientMusicVolumes();
        buttonXSpriteRenderer = buttonXTransform.gameObject.GetComponentInChildren<SpriteRenderer>();

        // Update and FixedUpdate return early until this coroutine finishes.
        StartCoroutine(LoadResourcesAsync());

        footprintsLeft.SetActive(true);
        footprintsRight.SetActive(true);
        footprintsLeft.GetComponent<ParticleSystem>().simulationSpace = ParticleSystemSimulationSpace.Local;
        footprintsRight.GetComponent<ParticleSystem>().simulationSpace = ParticleSystemSimulationSpace.Local;
        // The footprint systems are detached from the hero and simulate locally, so prints already
        // on the ground do not move when the hero walks.
        footprintsLeft.transform.parent = null;
        footprintsRight.transform.parent = null;
        footprintsLeft.GetComponent<ParticleSystem>().playOnAwake = true;
        footprintsRight.GetComponent<ParticleSystem>().playOnAwake = true;

        var emmission = footprintsLeft.GetComponent<ParticleSystem>().emission;
        emmission.enabled = true;
        // Emission rate is zero, so footprints appear only through explicit Emit calls from
        // ParticleSpawner.
        emmission.rate = new ParticleSystem.MinMaxCurve(0);

        emmission = footprintsRight.GetComponent<ParticleSystem>().emission;
        emmission.enabled = true;
        emmission.rate = new ParticleSystem.MinMaxCurve(0);

        footprintsLeft.GetComponent<ParticleSystem>().Play();
        footprintsRight.GetComponent<ParticleSystem>().Play();

        // heroDied is static and still true if the scene was reloaded after a death. respawn marks
        // that case until ResetRespawn clears it.
        if (HeroController.heroDied)
        {
           respawn = true;
        }

        // -1 means no easter-egg reaction. BlockHorizontalMovementForSeconds only unblocks while
        // this value is negative.
        animator.SetInteger("easter_egg_reaction_index",-1);

        // Set 0.26 s in the past so the first jump passes the 0.25 s spacing check in Jump.
        m_LastJumpAddForce = Time.realtimeSinceStartup - 0.26f;
    }

    /// <summary>
    /// Starts three asynchronous sprite loads and waits one frame at a time until all are done. It
    /// then stores them in the order Update expects and signals readiness.
    /// </summary>
    IEnumerator LoadResourcesAsync()
    {
        ResourceRequest inkPartRequest = Resources.LoadAsync<Sprite>("ControllButtons/button_Enter");
        ResourceRequest mobileXRequest = Resources.LoadAsync<Sprite>("ControllButtons/button_X_Mobile");
        ResourceRequest strapPartRequest = Resources.LoadAsync<Sprite>("ControllButtons/button_X");

        while (!inkPartRequest.isDone || !strapPartRequest.isDone || !mobileXRequest.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        mButtonXSprites[0] = inkPartRequest.asset as Sprite;
        mButtonXSprites[1] = strapPartRequest.asset as Sprite;
        mButtonXSprites[2] = mobileXRequest.asset as Sprite;

        mAsyncAssetLoadingDone = true;
    }
    void Start()
	{
		// Every tuning value below replaces whatever the inspector held, so speeds, forces and
		// distances must be changed here.
		GetAxisInputStrings();
        heroVelocity = Vector2.zero;
        velocityOnDeath = Vector2.zero;
        // hor movement
        runningSpeed = 7.7f;
        bodyAndHeadSpeed = 6.0f;
        pushOutLadderForce = new Vector2(maxSpeed, 0);
        verticalPushOutLadderConstant = 6;
        walkingSpeed = 6.5f;
        pushingSpeed = 6.5f;
        pullingSpeed = 2.5f;
        pushingInGasSpeed = 5f;
        pullDistance = .65f;
        climbingSpeed = 3.7f;
        iceSpeed = 1.5f;

        verticalJumpForce = 1620f;
        marioJumpForce = new Vector2(5,1010f); // y value needs to be deactivated for mario jump
        hoppForce = 3000f;
        slideIndex = 15f;
        brakeIndex = 30f;
        iceBrakeIndex = 40f;
        collisionBreakIndex = 7.5f;
        jumpHorizontalSpeedIndex = 80f;
        // Stored so ResetJumpHorizontalSpeedIndex can restore 80 after a ladder exit lowers the
        // index.
        normalJumpHorizontalSpeedIndex = jumpHorizontalSpeedIndex;


		// ground & Grounding checks
		originalDrag = thisRigidBody.drag;
		groundRadius = 0.7f;
        // The ground probe runs at most 20 times per second; between probes physicsGrounding keeps
        // its last value.
        physicsGroundingInterval = 0.05f;
        physicsGroundingTimer = 0f;
        repositionOnGroundInterval = 0.95f; //  reposition on the ground every x seconds for stability
        repositionOnGroundTimer = 0f;
        repositionOnGroundRayLegth = 1.5f;
		groundTag = string.Empty;

		// direcion
		facingRight = true;
		// head
		headRotationSpeed = 17f;
		headJumpForce = 15f;
		// hor input
		horizontalSpeedAtJump = 0f;
		horizontalInput = 0f;
		jumpHorizontalSpeed = 0f;
		jumpHorizontalBrakeIndex = 10f;
		// jump
		jump = false;
		groundingJumpTimer = 0f;
		touchedGround = true;
		// ground check
		heroIsgrounded = false;

		// collions
		rightCollision = false;
		leftCollision = false;
        wallCollisionWide = false;
        wallCollisionShort = false;
        wallCollisionHeadHeight = false;
		// Also the wall ray length, and, scaled by 0.1, the length of the diagonal throw ray
		// (0.25).
		cancelationThrowDistance = 2.5f;
        cancelationDropDistance = 2.3f;
        normalCollisionDistance = .6f;
		liftedLetterCollisionDistance = 1.6f;
        collisionDistance = .8f;
		// ladder
		climbLadder = false;
        getOutOfLadder = false;
		ladderTopReached = false;
		laddergrippSide = 0;
        blockFeetColliderSwitch = false;
		// Letter 
		rightLetterHit = false;
		leftLetterHit = false;
		letterHit = null;
		rightGripDistance = false;
		leftGripDistance = false;
		pushBegin = false;
		pushLetter = false;
		pushBegin = false;
		letterHitNormalDistance = .8f;
		letterHitPushDistance = 1.2f;
		letterHitDistance = letterHitNormalDistance;
		pullLetter = null;
		pullingLetter = false;
		letterConfigured = false;

		// lift letter
		liftedLetter = null;
		lifting = false;
		liftLetter = false;
		letterLifted = false;
        positionAtStartLift = Vector3.zero;
		lerpToLetterLiftPosIndex = 0f;
		simplePressForLift = true;
		// throw letter
		throwForce = new Vector2(10f, 16f);
		dropForce = new Vector2(1f, 1f);
		// Assigned from a Vector3; the implicit conversion to Vector2 drops z, so a dropped letter
		// gets velocity (0, 6).
		dropOnDeathForce = new Vector3(0, 6, 0);
		dropForceWithLetterHit = new Vector2(2f, 13f);
		throwing = false;
        throwingAnimationRunning = false;

        waterToLow = false;

		// hero death
		keepParentHood = false;
		waterTriggerEntered = false;
		deathTriggered = false;
		deathStarted = false;
        // Cleared only after Awake has used its value to set respawn.
        heroDied = false;
        spikesDeath = false;
		blockJump = false;
		blockHorizontalMovement = false;
        heroHitByTrap = false;
        // rope
        ropeGrabbed = false;
		ropeScript = null;
		jumpingOutOfRope = false;
		lerpIndex = 0f;
		ropeGripJointTransform = null;
		allRopeJoints = null;
        jointBelowRigidBody = null;

		ropeVelocity = 0f;
		// When the rope is grabbed, the hero's x velocity times 10 is applied as force to the
		// rope's lowest joint.
		gripRopeForceMultiplyer = 10.0f;
		ropeSlideSpeed = 1.2f;
		forceAtRope = 10.0f;
		maxAngleForForce = 40.0f;
        minJumpOutOfRopeForce = new Vector2(150, 1200);
        ropeFixedVelocityMultiplicator = new Vector2(150, 75);
        ropePhysicsVelocityMultiplicator = new Vector2(40, 75);
        maxVerticalRopeJumpForceMultiplicator = 1500f;
        fixedGetOutOfRopeVelocity = new Vector2(1200,1500);
        ropeLength = 0f;
		// Audio
		audioSources = GetComponents<AudioSource>();
        blowingHeroAway = false;
        firstBlowDone = false;
        SetActionKeyActive(true);
		// feetconfig
		SwitchFeetColliders(false, true);

        // keyboard input resets
        resetInputEnabled = false;

        // virtual walls
        virtualWallLeft = false;
        virtualWallRight = false;

        // hero death
        deathForced = false;

        // Leap of Faith
        grippingAllowed = true;
        jumpOverTag = string.Empty;
        jumpOverHit = false;
        mLetterThrowCollision = true;
        jumpOver = false;
        startLerpPosition = Vector3.zero;
        jumpOverLepPosition = Vector2.zero;
        jumpOverSpeed = 2f;
        // cliff hanger
        cliffHanger = null;
        startCliffHanger = false;
        climbOverCliff = false;
        lettingGoCliff = false;
        startCliffHangerLerpSpeed = 10f;
        climbOverSpeed = 2f;
        verticalAxeMinInput = 0.9f;
        hangDownInput = -0.9f;
        jumpingOutClifHanger = false;
        // Set as velocity when jumping away from a ledge. x is negated when facing right, so the
        // jump leads away from the wall.
        jumpOutCliffHangerForce = new Vector2(20, 12);
        climbDownStarted = false;
        climbingDown = false;
        climbDownSpeed = 2f;

        // Cinematic Movement vars
        lerpHero = false;
        forceRunning = false;
        forceRunningDirection = 0;
        forceRunningSpeed = 0f;
        brakeHeroSpeed = false;
        airBrakeSpeed = 0f;
        groundbrakeSpeed = 0f;
        lerpSpeed = 2f;
        startLerpPosition = Vector3.zero;
        lerpToPosition = Vector3.zero;
        flipDirection = 1f;

        // energy
        energy = 0f;
        energyLoss = 8f;
        inGas = false;

        // gasp
        gasp = false;
        gaspPosition = Vector2.zero;

        // TransformMovement config
        debuggingMovemet = false;
        debuggingHeroSpeed = 3.5f;

        // swallowed
        heroSwallowed = false;

        blockThrowAndDrop = false;
        marioJump = false;

        collidersActive = true;

		gasEnergyLossSpeed = 0.012f;
        forceMaxSpeed = false;

		movementWithoutInputAccelerationIndex = 0f;
        movementWithoutInput = false;
        movementWithoutInputSpeed = 0f;
        movementWithoutInputAcceleration = 0f;

        leapOfFaith = false;
        lOFLetterIndex = 0;
        heroIsOnLofLetter = false;

        scramblerEnabled = true;
        scrambleIsPossible = false;
        heroIsScrambling = false;

        showingScrambleTutorial = false;
        inScrambleTutorialCinematic = false;
        inScrambleTutorial = false;
        heroIsUsingDisplay = false;
        heroWasInDisplayTriggerWhileScrambling = false;

		
        forceIdle = false;

        GetBrightnessPoints();
        heroLightIntensity = 2f;

        inDisplayTrigger = false;
        displaySript = null;
        masterParent = null;
        inCover = true;

        baseMusicAudio = GameObject.FindGameObjectWithTag("base_music").GetComponent<Audio>();

        fearAndHateFightStarted = false;
        hateAndFearKillCount = 0;
        forceLetGoOffCliff = false;

        WordCraft.usingScrambler = false;

        mIsKeyboardInUse = !MyInput.IsKeyboardInUse();

        // These wrappers are disposed in OnDestroy.
        footprintsLeftSpawner = new ParticleSpawner(footprintsLeft.GetComponent<ParticleSystem>());
        footprintsRightSpawner = new ParticleSpawner(footprintsRight.GetComponent<ParticleSystem>());

        m_TouchButtonDown = false;

        // Clears respawn 0.1 s after Start.
        StartCoroutine(ResetRespawn());
    }

    /// <summary>
    /// Static touch flag set by ActivateScrambleDisplayUse. Update's scramble check reads it and
    /// LateUpdate clears it, so one press lasts at most one frame.
    /// </summary>
    public static bool m_TouchButtonDown = false;

	public TouchButtonWorld m_TouchButtonScramble;
	/// <summary>
	/// Set by touch to pass the scrambler result; the scrambling branch of Update consumes it.
	/// </summary>
	public static bool m_PassScrambleFromTouch = false;

	/// <summary>
	/// Routes clicks of the given world touch button to TouchScrambleButton, which raises
	/// m_TouchButtonDown.
	/// </summary>
	public void SetUseMachineTouchDelegate(TouchButtonWorld touch)
	{
		Debug.Log ("Set USeMachine Delegate here");
        touch.m_ClickDelegate = new TouchButtonWorld.OnClick(TouchScrambleButton);
	}

	/// <summary>
	/// When the action key is currently inactive, the touch joystick's action and holding state are
	/// reset before the new value is stored. A call that follows a deactivation therefore also
	/// clears any touch hold.
	/// </summary>
	public void SetActionKeyActive(bool _value)
	{
		if (actionKeyActive == false)
		{
			if (MyInput.m_TouchJoyStick != null)
			{
				MyInput.m_TouchJoyStick.ResetActionVar();
				MyInput.m_TouchJoyStick.HoldingLetter(false);
			}
		}
		actionKeyActive = _value;
	}

    /// <summary>
    /// Waits 2 s after the tutorial spike death, then asks MobileManager to retry the segment
    /// instead of running the normal KillHero path.
    /// </summary>
    IEnumerator DelayedResetWSTutorialSegment()
    {
        yield return new WaitForSeconds(2);

        MobileManager.Instance.RetryPressed();
    }



    /// <summary>
    /// Keeps respawn true only for the first 0.1 s of this life.
    /// </summary>
    IEnumerator ResetRespawn()
    {
        yield return new WaitForSeconds(0.1f);
        respawn = false;
    }

    /// <summary>
    /// Dispatches on the trigger's tag; only the first matching branch of the chain runs, while the
    /// gas check at the end runs independently. Most death branches set heroDied and respawn before
    /// starting KillHero and test heroDied first, so a second trigger does not restart the death.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
	{
        // A rope is grabbed only with empty hands, while alive, when not already on a rope, and
        // when it is not a joint of the rope just left.
        if (collider.tag == "rope" && !ropeGrabbed && !SameRope(collider) && !deathStarted && !lifting && !liftLetter && liftedLetter == null)
        {
            GrabRope(collider);
			CeroOutHorizontalMovement(true);
        }
        else if ((collider.tag == "spikes_death" || collider.tag == "firerun" || collider.tag == "fire_death" || collider.tag == "just_hero_press"))
        {
            // Spikes, fire and press triggers kill once, and only outside white bubbles (inCover).
            // Random.Range with int bounds gives death audio index 5 or 6.
            if (!deathTriggered)
            {
                if (!inCover)
                {
                    SpikesDeath(UnityEngine.Random.Range(5, 7));
                    DeactivateAllPhysics();
                }
            }
        }
        else if ((collider.tag == "lightning_death"))
        {
            // Lightning ignores cover and deathTriggered; its audio index is 3 or 4.
            SpikesDeath(UnityEngine.Random.Range(3, 5));
        }else if((collider.tag == "spikes_death_WS_Tutorial") && !wsTutorialDeath)
        {
            // One-shot tutorial death: KillHero is not used, and the segment is retried after 2 s.
            wsTutorialDeath = true;
            Debug.Log("ws deeath!");
            StartCoroutine(DelayedResetWSTutorialSegment());
            animator.SetTrigger("spikes_death");
            StartCoroutine(PlayDeathAudio(0f, UnityEngine.Random.Range(5, 7), 0));
            HeroDied("spikes_death");
        }
        else if (collider.tag == "glas_trap_death")
        {
            // forceKill is true here, so the death proceeds even while movement is blocked.
            if (!heroDied)
            {
                heroDied = true;
                respawn = false;
                StartCoroutine(KillHero(string.Empty, 4.0f, 1f, 7, 0, 0f, true));
            }
        }
        else if (collider.tag == "trap_death")
        {
            // The hero is reparented to the trap on every entry. The kill, the callback on the
            // Strap two parents up and the freeze happen only on the first hit.
            if (!heroHitByTrap)
            {
                heroHitByTrap = true;
                keepParentHood = true;
                heroDied = true;
                respawn = false;
                collider.transform.parent.parent.GetComponent<Strap>().HeroDied();
                StartCoroutine(KillHero(collider.tag, 4.0f, 1f, UnityEngine.Random.Range(0, 3), 0, 0f, false));
                Flip(1f);
                thisRigidBody.isKinematic = true;
                thisRigidBody.velocity = Vector3.zero;
                thisRigidBody.angularVelocity = 0f;
                ResetJump();
                thisRigidBody.velocity = Vector2.zero;
                if (liftedLetter)
                {
                    DestroyLetter(liftedLetter);
                }
                StartCoroutine(ArmsVisible(0.15f, false));
            }
            thisTransform.parent = collider.transform;
        }
        else if (collider.tag == "stone_death" && !heroDied)
        {
            heroDied = true;
            respawn = false;
            StartCoroutine(KillHero("crush_death", 4.0f, 1f, 0, 0, 0f, false));
            thisRigidBody.velocity = Vector2.zero;
            CameraFollow.hero = null;
            // The hero is parented to the stone only when airborne, so the stone carries the body
            // down.
            if (!heroIsgrounded)
            {
                thisTransform.parent = collider.transform;
            }

            StartCoroutine(ArmsVisible(0.15f, false));

            if (liftedLetter)
            {
                DestroyLetter(liftedLetter);
            }
        }
        else if (collider.tag == "gillotine_death" && !heroDied)
        {
            heroDied = true;
            respawn = false;
            StartCoroutine(KillHero(collider.tag, 4.0f, 1f, 8, 0, 0f, false));
            thisRigidBody.isKinematic = true;
            thisRigidBody.velocity = Vector3.zero;
            thisRigidBody.angularVelocity = 0f;

            StartCoroutine(ArmsVisible(0.15f, false));
        }
        else if (collider.tag == "monster" && !heroDied)
        {
            // The monster kills only while it is falling; it is told to turn kinematic once
            // grounded.
            if (collider.GetComponent<DoomMonster>().doomIsFalling)
            {
				heroDied = true;
                respawn = false;
				collider.GetComponent<DoomMonster>().makeKinematicWhenGrounded = true;
				StartCoroutine(KillHero("trap_death", 4.0f, 1f, 0, 0, 0f, false));
				CollidersActive(false);
				StartCoroutine(ArmsVisible(0.15f, false));
            }
        }
        else if (collider.tag == "doom_death_trigger" && !heroDied)
        {
			heroDied = true;
            respawn = false;
            StartCoroutine(KillHero("trap_death", 4.0f, 1f, 0, 0, 0f, false));
            CollidersActive(false);
            StartCoroutine(ArmsVisible(0.15f, false));
        }
        else if (collider.tag == "DoomFallingCollider" && !heroDied)
        {
            heroDied = true;
            respawn = false;
            StartCoroutine(KillHero("trap_death", 4.0f, 1f, 0, 0, 0f, false));
			CollidersActive(false);
			StartCoroutine(ArmsVisible(0.15f, false));
        }
        else if (collider.tag == "water" && !deathTriggered && !waterToLow)
        {
            // Letter references in World are cleared before the death, so no letter stays marked
            // as lifted.
            ResetLiftedLetterBools();
            World.letterBeingTouched = null;
            World.letterLifted = null;

            deathTriggered = true;
            keepParentHood = true;
            heroDied = true;
            respawn = false;
            // Audio index 9 or 10, with death chord 1.
            StartCoroutine(KillHero(collider.tag, 4.0f, 1f, UnityEngine.Random.Range(9, 11), 1, 0f, false));
            CollidersActive(false);
            waterTriggerEntered = true;
            if (!heroIsgrounded)
            {
                thisTransform.parent = collider.transform;
            }
			StartCoroutine(ArmsVisible(0f, false));
        }
        else if (collider.tag == "ladder_region")
        {
            blockFeetColliderSwitch = true;
        }
        else if (collider.tag == "ladder" && !climbLadder && !liftedLetter && !lifting && !pullLetter && heroComplete)
        {
            // Grabbing a ladder needs the complete hero with nothing lifted or pulled. Gravity
            // becomes zero, so VerticalMovement alone drives the climb.
            Debug.Log("Climb Ladder");
            MobileManager.Instance.SetUpArrorActive(true);
            MobileManager.Instance.SetDownArrorActive(true);
            MobileManager.Instance.FadeJumpButton(true);
            PlayGrabLadderSound();
            MyInput.horizontalInputDownAlready = true;
            horizontalInput = 0f;
            jumpHorizontalSpeed = 0f;
            horizontalSpeedAtJump = 0f;
            pushOutLadderForce = Vector2.zero;
            animator.SetBool("climbLadder", true);
            climbLadder = true;
            jump = false;
            thisRigidBody.gravityScale = 0f;
            // Ladder x and grip side are stored for LerpToLaddersCenter.
            ladderPosition = collider.transform.position;
            laddergrippSide = collider.GetComponent<LadderSetup>().grippSide;
        }
        
		if (collider.tag == "gas")
		{
			inGas = true;
		}
	}

	/// <summary>
	/// Marks the ladder top on every physics step of overlap; OnTriggerExit2D clears it.
	/// </summary>
	void OnTriggerStay2D(Collider2D collider)
	{
		if (collider.CompareTag("ladder_top"))
		{
			ladderTopReached = true;
		}
	}

	void OnTriggerExit2D(Collider2D collider)
	{
        if (collider.tag == "trap_trigger")
        {
            blockJump = false;
        }
        else if (collider.CompareTag("ladder"))
        {
            // Leaves the ladder only when the body box no longer overlaps the ladder bounds,
            // ignoring depth. ResetLadderHero sets getOutOfLadder, and the coroutine clears it
            // 0.05 s later.
            if (heroComplete && climbLadder && !MyObjectManager.MyIntersections.ZindependentIntersection(collider.bounds, bodyCollider.bounds))
            {
                animator.SetBool("climbLadder", false);
                climbLadder = false;
                MobileManager.Instance.SetUpArrorActive(false);
                MobileManager.Instance.SetDownArrorActive(false);
                MobileManager.Instance.FadeJumpButton(false);
                Debug.Log("Delayed Reset Get out of ladder");
                StartCoroutine(DelayedResetGetOutOfLadder());
                ResetLadderHero();
            }
        }
        else if (collider.tag == "ladder_region")
        {
            blockFeetColliderSwitch = false;
        }
        
		if (collider.CompareTag("ladder_top"))
		{
			ladderTopReached = false;
		}

		if (collider.tag == "gas")
		{
			inGas = false;
		}
	}

    IEnumerator DelayedResetGetOutOfLadder ()
    {
        yield return new WaitForSeconds(0.05f);
        Debug.Log("Reset Ladder After Coroutine");
        ResetGetOutOfLadder();     
    }

	/// <summary>
	/// Any contact point lower than the ground check plus groundRadius counts as ground. With the
	/// check at y 2.0 and radius 0.7, a contact at y 2.5 counts.
	/// </summary>
	void OnCollisionEnter2D(Collision2D collision)
	{
		// ground
		foreach (ContactPoint2D contact in collision.contacts)
		{
			// ground collision detetcion
			if (contact.point.y < usedGroundCheck.position.y + groundRadius)
			{
				// ground
				if (jump)
				{
					ResetJump();
				}
                // Landing effects run once per landing and only on colliders outside the main
                // layer.
                if (!touchedGround && heroIsgrounded)
                {
                    if (collision.collider.gameObject.layer != World.layerIndexes[World.LayerNames.main])
                    {
                        touchedGround = true;
                        heroEvents.PlayLandingSound();
                        ResetLettingGoOffCliff();
                    }
                }

                if (heroDied && touchedGround)
                {
                    if (thisRigidBody.isKinematic == true)
                    {
                        thisRigidBody.isKinematic = true;
                        thisRigidBody.velocity = Vector3.zero;
                        thisRigidBody.angularVelocity = 0f;
                    }
                }
			}
		}
	}

	/// <summary>
	/// Clears a side flag according to which side of the hero's x each contact lies; a contact
	/// exactly at the hero's x clears neither.
	/// </summary>
	void OnCollisionExit2D(Collision2D collision)
	{
		// ground
		foreach (ContactPoint2D contact in collision.contacts)
		{
			// side collision detetcion
			if (contact.point.x - thisTransform.position.x > 0)
			{
				rightCollision = false;
			}
			else if (contact.point.x - thisTransform.position.x < 0)
			{
				leftCollision = false;
			}
		}
	}

    // cast all rays for body env interaction
    void FixedUpdate()
    {
        // Waits for the button sprites, then applies rope swing forces every physics step. Body
        // rays are cast only in normal, unblocked play outside menus, the scrambler, the display
        // and the tutorial.
        if (!mAsyncAssetLoadingDone)
        {
            return;
        }
        if (ropeGrabbed)
        {
            ApplyForceAtRope();
        }

        if (!Menu.menuActive && !Menu.menuWasActive)
        {
            if (!heroIsScrambling && !heroIsUsingDisplay && !showingScrambleTutorial)
            {
                if (!ropeGrabbed && !leapOfFaith && !heroDied && !heroAssembling && !blockMovent && !blowingHeroAway)
                {
               
                    BodyRays();
                }
            }
        }
    }

	/// <summary>
	/// Per-frame driver. Outside menus it updates timers and grounding, then branches. Normal play
	/// handles scramble checks, input movement, scripted movement, ladders, ropes and leap of
	/// faith; the tutorial branch advances the scrambler tutorial; the scrambling branch passes or
	/// cancels; the display branch only stops sliding.
	/// </summary>
	void Update()
    {
        if (isIntoxicated)
        {
            // While intoxicated, pulses the ambient light between two greens with a 2 s period.
            // This runs even before the assets are loaded.
            RenderSettings.ambientLight = Color.Lerp(new Color(0.05715015f, 0.3602941f, 0f), new Color(0.1586208f, 1, 0), Mathf.PingPong(Time.time, 1f));
            
        }

        if (!mAsyncAssetLoadingDone)
        {
            return;
        }
        if (!Menu.menuActive && !Menu.menuWasActive)
        {
            // grounding
  
            if (mGroundParticelsTimeAliveLeft > 0)
            {
                mGroundParticelsTimeAliveLeft -= Time.deltaTime;
            }
            if (mGroundParticelsTimeAliveRight > 0)
            {
                mGroundParticelsTimeAliveRight -= Time.deltaTime;
            }

            // Changes the button sprite only when the input device changes; on mobile it always
            // uses index 2.
            if (MyInput.IsKeyboardInUse() != mIsKeyboardInUse)
            {
                mIsKeyboardInUse = MyInput.IsKeyboardInUse();
                if (DeveloperCfg.IsMobile())
                {
                    buttonXSpriteRenderer.sprite = mButtonXSprites[2];
                }
                else if (mIsKeyboardInUse)
                {
                    buttonXSpriteRenderer.sprite = mButtonXSprites[0];
                }
                else
                {
                    buttonXSpriteRenderer.sprite = mButtonXSprites[1];
                }
            }
            
            if (cliffHangerBlocked && cliffHangerBlockWaitTime >0)
            {
                cliffHangerBlockWaitTime -= Time.deltaTime;
                if (cliffHangerBlockWaitTime <= 0)
                {
                    cliffHangerBlocked = false;
                }
            }
			// Grounding is not updated on a rope, after entering water or while assembling.
			if (!ropeGrabbed && !waterTriggerEntered && !heroAssembling)
			{
		        // if ground list contaions at least one ground transform then mail ground is true
				if (groundTag == "falling_ground")
				{
					// On falling ground, a downward speed beyond 11 marks the hero airborne and
					// skips the probe. Otherwise the same grounding steps run as in the general
					// branch below.
					if (thisRigidBody.velocity.y < -11f)
					{
						heroIsgrounded = false;
					}
					else
					{
                        physicsGroundingTimer += Time.deltaTime;
                        repositionOnGroundTimer += Time.deltaTime;
                        if (physicsGroundingTimer > physicsGroundingInterval)
                        {
                            physicsGroundingTimer = 0f;
                            physicsGrounding = PhysicsGrounding();
                        }
                        // RepositionOnGround runs only for stages with feet, and never while
                        // swallowed, during ledge moves or while letting go, because those states
                        // set the position themselves.
                        if (heroComplete || bodyHeadAndFeet)
                        {
                            if (!heroSwallowed && !climbOverCliff && !startCliffHanger && !climbDownStarted && !lettingGoCliff)
                            {
                                if (repositionOnGroundTimer > repositionOnGroundInterval)
                                {
                                    repositionOnGroundTimer = 0f;
                                    RepositionOnGround();
                                }
                            }
                        }
                        if (groundTransform != null)
						{
							GetSoundMaterial(groundTransform.GetComponent<SoundMaterial>());
						}

						// grounding timer for jumping after covering ground
                        if (physicsGrounding == true)
						{
							// Ground found: the grace timer restarts. Ground lost:
							// GroundingJumpTimer keeps heroIsgrounded true for up to 0.05 s, and
							// the hero is unparented from moving ground.
							ResetGroundingJumpTimer();
							ResetJumpHorizontalSpeedIndex();
						}
						else
						{
							GroundingJumpTimer();
							ResetMovingGroundsParenting();
						}
					}

				}
				else
				{
        	        physicsGroundingTimer += Time.deltaTime;
        	        repositionOnGroundTimer += Time.deltaTime;

                        if (physicsGroundingTimer > physicsGroundingInterval)
                        {
                            physicsGroundingTimer = 0f;
                            physicsGrounding = PhysicsGrounding();
                        }
                        if (heroComplete || bodyHeadAndFeet)
                        {
                            if (!heroSwallowed && !climbOverCliff && !startCliffHanger && !climbDownStarted && !lettingGoCliff)
                            {
                                if (repositionOnGroundTimer > repositionOnGroundInterval)
                                {
                                    repositionOnGroundTimer = 0f;
                                    RepositionOnGround();
                                }
                            }
                        }
					if (groundTransform != null)
					{
						GetSoundMaterial(groundTransform.GetComponent<SoundMaterial>());
					}

					// grounding timer for jumping after covering ground
                    if (physicsGrounding == true)
					{
						ResetGroundingJumpTimer();
						ResetJumpHorizontalSpeedIndex();
					}
					else
					{
						GroundingJumpTimer();
						ResetMovingGroundsParenting();
					}

						
				}
			}
			if (animator.GetBool("heroIsGrounded") != heroIsgrounded)
			{
				animator.SetBool("heroIsGrounded", heroIsgrounded);
			}

			if (!heroIsScrambling && !heroIsUsingDisplay && !showingScrambleTutorial)
			{
                inCover = WordCraft.WhiteBubblesIntersectWithCollider(distanceTrigger); // calculates inCover bool for audio processing on this side

                if (MyInput.ActionKeyDown())
                {
                    SetActionKeyActive(true);
                }
				if (!ropeGrabbed && !leapOfFaith)
				{
                    // Parents the hero to moving ground before movement, so platform motion
                    // carries it.
                    CheckIfGroundMoves();
					// keep track of new parenting position

					// hero is grounded
					if (heroIsgrounded == true)
					{
                        if (marioJump)
                        {
                           marioJump = false;
                        }
						// Landing forgets the last rope, which lets SameRope accept it again.
						ropeGripJointTransform = null;
						allRopeJoints = null;
						jumpingOutOfRope = false;
                        // The scramble check needs: tutorial text already shown, nothing
                        // scrambling, segment allowing it, hero free, empty-handed, unstung and
                        // alive. A touch press while the conditions hold starts the scrambler.
                        if (Menu.wordScramblerTutButtonTextShownDone)
                        {
                            if (!WordCraft.usingScrambler && !WordScrambler.scramble)
                            {
                                if (Menu.ScrambleTutSegmentReached() && scramblerEnabled)
                                {
                                    if (!blockMovent)
                                    {
                                        if (!liftedLetter)
                                        {
                                            if (!stinging)
                                            {
                                                //Scramble Check
                                                if (!heroDied)
                                                {
                                                    WordScrambler.CheckIfScramblerIsPossible(thisTransform, heroHalfWidth, heroHalfHeight, true);
                                                    if (WordScrambler.ScramblerConditionsMet())
                                                    {
                                                        ShowXramblerHelper(true, false);
                                                      
                                                        if (m_TouchButtonDown && WordScrambler.passScramble == false)
                                                        {
                                                            StartScrambler();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        ShowXramblerHelper(false, false);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }else
                        {
                            // Before the tutorial text has been shown, touching a letter may start
                            // the scrambler tutorial instead.
                            if (!letterLifted)
                                ShowScrambleTutorialText(letterHit);
                        }
                    }
					// hero is not on ground
					else
					{
                        
						touchedGround = false;
					}
                    
                    // body moevement inputs
                    if (!heroDied && !heroAssembling && !blockMovent && !blowingHeroAway)
                    {
                        if (lifting)
                        {
                            LerpLetterToLiftPosition();
                        }
						// Vaults and ledge grabs need the complete hero, a jump-over ray hit,
						// gripping allowed, a dynamic body and empty hands.
						if(jumpOverHit && heroComplete)
						{
							if (grippingAllowed)
							{
								if (!thisRigidBody.isKinematic && !throwing && !throwingAnimationRunning && !liftedLetter)
								{

									// A vault starts only on ground, when not jumping, while
									// pressing toward the facing side.
									if (heroIsgrounded && !jump && jumpOverTag == "jump_over" && !letterLifted && !throwing)
									{
										if (facingRight)
										{
											if (MyInput.HorizontalKeyPressed("right"))
												GetJumpOverLerppositions(1f);
										}
										else if (!facingRight)
										{
											if (MyInput.HorizontalKeyPressed("left"))
												GetJumpOverLerppositions(-1f);
										}
									}
									else if(jumpOverTag == "cliff_hanger" && !lettingGoCliff && !climbingDown)
									{
										// A ledge is grabbed only when the hero is not rising
										// faster than 1 unit per second, so jumping up past it
										// does not catch it.
										if (thisRigidBody.velocity.y < 1f)
										{
											StartCliffHanger();
										}
									}
								}
						    }
					    }
						else
						{
							// With no ledge ahead the let-go flag clears, so the next ledge can be
							// grabbed.
							lettingGoCliff = false;
						}

						// Paused time (timeScale 0) and an open scrambler skip input movement.
						if (!blockMovent && !WordCraft.usingScrambler && Time.timeScale != 0)
						{
							MoveCharacter(HorizontalInput());

							if (groundTag != "cliff_hanger")
							{
								if (cliffHanger != null)
								{
									cliffHanger = null;
								}
							}
						}
                    }
                    else if (blockMovent)
                    {
                        // Scripted movement while blocked, in priority order: force running,
                        // braking, lerping.
                        if (forceRunning)
                        {
                            ForceRunning();
                        }
                        else if (brakeHeroSpeed)
                        {
                            BrakeHeroSpeed(groundbrakeSpeed, airBrakeSpeed);
                        }
                        else if (lerpHero)
                        {
                            LerpHero();
                        }
                    }

					// These three lerps share lerpIndex, so at most one runs per frame.
					if (jumpOver)
					{
						JumpOver();
					}
					else if (startCliffHanger)
					{
						ClimbOverCliff();
					}
					else if(climbingDown)
					{
						ClimbDown();
					}

				}
				else if (leapOfFaith)
				{
                    CheckIfGroundMoves();
                    LeapOfFaith();
				}
				else
				{
					// On a rope, the jump flag is cleared and Jump is called with zero force to
					// check for the let-go input.
					ResetJump();
					Jump(Vector2.zero, false);
				}

                // switches colliders without ice detection for blocked movement
                if (blockMovent || heroDied || heroIsScrambling || showingScrambleTutorial)
                {
					// Blocked or dead: back to the friction collider, unless the hero is in water,
					// at a vault or ledge, climbing down or force running.
					if (!waterTriggerEntered && !jumpOverHit && !climbDownStarted && !climbingDown && !climbOverCliff && !forceRunning)
					{
						SwitchFeetColliders(false, true);
					}

                    // A blocked hero that has landed is frozen kinematic when makeKinematic is set
                    // or it is dead.
                    if (touchedGround)
                    {
                        if (!thisRigidBody.isKinematic)
                        {
                            if (makeKinematic || heroDied)
                            {
                                thisRigidBody.velocity = Vector3.zero;
                                thisRigidBody.isKinematic = true;
                                thisRigidBody.velocity = Vector3.zero;
                                thisRigidBody.angularVelocity = 0f;
                            }
                        }
                    }

                    if (forceIdle)
                    {
                        ForceIdle();
                    }
                }
                else if (!ropeGrabbed && !climbDownStarted && thisRigidBody.isKinematic && !heroSwallowed && !leapOfFaith)
                {
                    // Otherwise a kinematic body becomes dynamic again, except on a rope, during
                    // climb down, when swallowed or during leap of faith.
                    thisRigidBody.isKinematic = false;
                }

				// water brakes
				if (waterTriggerEntered)
				{
					// In water, x velocity eases toward zero at factor 3 per second.
					BrakeHorizontalSpeed(3f);
				}
            

                if (MyInput.ActionKeyUp())
                {
                    SetActionKeyActive(true);
                }

                // reset level when key is pressed
                if (resetInputEnabled && Input.anyKeyDown)
                {
                    // Once a death has enabled reset input, any key press ends the life at once.
                    HeroDied();
                    resetInputEnabled = false;
                }

                // reset horizontal jump speed when landing
                ResetJumpHorizontalSpeedIndex();

				// lerps energy 
                CheckGas();
                

                DebugMethod();

			}
			// scrambler
			else if(showingScrambleTutorial)
			{
				// if scramble conditions are met and the tutorial hasnt started yet this triggers the scrambling tuitorial at the beginning
				if (WordScrambler.TutorialPhaseIsSTart())
				{
					// Trigger start sequence
					bool passScramble = MyInput.PassScrambleKeyDown();
					if (MyInput.m_TouchJoyStick != null)
						if (MyInput.m_TouchJoyStick.SteadyTouchDown(0))
							passScramble = true;
					passScramble = !Menu.menuWasActive;
					// Starts the tutorial proper: the scrambler is initialised, the phase is
					// incremented, and the step for the phase just left is run.
					if (passScramble)
					{
                        WordScrambler.CheckIfScramblerIsPossible(thisTransform, heroHalfWidth, heroHalfHeight, false);
						WordScrambler.InitializeScramble(false);
						WordScrambler.ResetButtonXMaster();

						// ends the start phase und starts the tutorial prior to the interactiv scrambling
                        WordScrambler.tutorialPhase++;
                        WordScrambler.GoThroughScramblerTutorial((int)(WordScrambler.tutorialPhase - 1));
                        WordScrambler.mScramblerActive = true;

					}
				}
				// the tutorial gets initialized and waits for other tutorial scripts
				// after those conditions are filled the tutorial continues
				else if (!WordScrambler.TutorialPhaseIsTutorialDone() && !Menu.menuWasActive)
				{
					// gets the information if the hero continues the scrambling process with trigger 2 via pass key
					// the actual switching of trigger states happens in the wordscrambler functions that are triggered form here
					bool passScramble = MyInput.PassScrambleKeyDown();
					if (MyInput.m_TouchJoyStick != null)
						if (MyInput.m_TouchJoyStick.SteadyTouchDown(0))
							passScramble = true;
					if (passScramble)
					{
						WordScrambler.tutorialPhase++; // increments the tutorial count

						// starts the next tutorial stage from within the wordscrmbler script
						WordScrambler.GoThroughScramblerTutorial((int)(WordScrambler.tutorialPhase - 1));
					}
				}
				// when the interactive tutorial is done the hero starts the normal scrambler
				else if (WordScrambler.TutorialPhaseIsTutorialDone())
				{
					
						// Tutorial finished: switches straight into normal scrambling.
						showingScrambleTutorial = false;
						heroIsScrambling = true;
						WordScrambler.scramble = true;
						EndTutorial();
                  


				}

			}
			// actual scrambler activities
			else if(heroIsScrambling)
			{
                bool passScramble = MyInput.PassScrambleKeyDown();

                // pass key is being checked
                if (passScramble || m_PassScrambleFromTouch)
				{
                    // Unchanged content cancels the scramble. Otherwise the letters are passed on
                    // and, outside mini games, the use is reported to the achievement system.
                    m_PassScrambleFromTouch = false;
					// passes scrambled letter to WC and resets display
					if (WordScrambler.ScramblerContentNotChanged())
					{
						CancelScramble ();
					}
					else 
					{
						PassScramblerToWC ();
                        if (!Menu.mMiniGame)
                        {
                           TypomanAchievement.WorldScramblerUsed();
                        }
					}
				}
                // deactivation key is being checked
                else if (MyInput.ScrambleDeactivationDown())
				{
					CancelScramble();
				}
			}
            // while using the display the hero needs to have no x-movement
            else if (heroIsUsingDisplay)
            {
                if (isHeroOnGround())
                {
                    Vector3 tempRigidbodyVelocity = thisRigidBody.velocity;
                    tempRigidbodyVelocity.x = 0;
                    thisRigidBody.velocity = tempRigidbodyVelocity;
                }
            }

            /// lerps hero out of the wall when attempting a letter throw
            LerpOutOfWall();
        }

		// Runs even while a menu is open.
		UpdateIntoxicationEnd();
        // Leaving the level boundaries kills the hero with the spike death.
        if (!heroDied && World.Boundaries.IsOutside(this))
        {
                heroDied = true;
                respawn = false;
                StartCoroutine(KillHero("spikes_death", 4.0f, 1f, 7, 0, 0f, false));
        }
    }
    public bool isHeroOnGround()
    {
        return heroIsgrounded;
    }

	/// <summary>
	/// Starts scrambling: rechecks the conditions, ends any push, freezes the body, stops the hero
	/// and hands over to ActivateScrambler, which hides the UI and blurs the camera.
	/// </summary>
	public void StartScrambler()
	{
        m_TouchButtonDown = false;
        WordScrambler.CheckIfScramblerIsPossible(thisTransform, heroHalfWidth, heroHalfHeight, false);
        ResetPushLetter();
		WordScrambler.InitializeScramble(true);
		thisRigidBody.isKinematic = true;
		thisRigidBody.velocity = Vector3.zero;
		thisRigidBody.angularVelocity = 0f;
		StopHero();
        WordCraft.usingScrambler = true;
		ActivateScrambler(true, false); // this is the main scrambler call only!
        ShowXramblerHelper(false, false);
		scrambleIsPossible = false;
	}
    /// <summary>
    /// A foot is ready when its cooldown is zero or less.
    /// </summary>
    public bool checkGroundParticlesReadyLeft()
    {
        if(mGroundParticelsTimeAliveLeft > 0)
        {
            return false;
        }
        return true;
    }

    public bool checkGroundParticlesReadyRight()
    {
        if (mGroundParticelsTimeAliveRight > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Emits one footprint particle at the given position when ground tagged "ground" or
    /// "moving_ground" lies below it. The ground transform found there is passed to the spawner.
    /// </summary>
    public void SpawnGroundParticels(ParticleSpawner _pSpawner, Vector3 _PosToSpawn, float _aliveTime)
    {
        // These locals shadow the fields of the same name, so the probe's ref results do not
        // change the hero's own ground state.
        string groundTag = string.Empty;
        Transform groundTransform = this.groundTransform;
        bool isGrounded = false;

        isGrounded = checkGroundForGroundParticles(_PosToSpawn, ref groundTag, ref groundTransform);

        if (!isGrounded)
        {
            return;
        }

        if (groundTransform == null)
        {
            return;
        }

        _pSpawner.Emit(1, _aliveTime, _PosToSpawn, groundTransform);

    }


    /// <summary>
    /// Probes at the foot's x and the ground check's y. Only "ground" and "moving_ground" count, so
    /// ice, walls and other tags leave no prints.
    /// </summary>
    private bool checkGroundForGroundParticles(Vector3 _position, ref string _groundTag, ref Transform _groundTransform)
    {
        Vector3 tempGroundCheckPosition = usedGroundCheck.position;
        tempGroundCheckPosition.x = _position.x;

        var reuslt = myClasses.Rays.GroundCheck(tempGroundCheckPosition, heroHalfWidth, groundRadius, World.staticGroundLayer, ref _groundTag, ref _groundTransform);

        if (!reuslt || (_groundTag != "moving_ground" && _groundTag != "ground"))
        {
            return false;
        }

        return reuslt;
    }
    /// <summary>
    /// Foot 0 is right, 1 is left, 2 is both. A single print starts a 0.5 s cooldown for that foot.
    /// A both-feet print needs both feet ready and starts 3.5 s on each. Any other value does
    /// nothing.
    /// </summary>
    public void checkGroundParticels(int _foot)
    {
        if (!checkGroundParticlesReadyRight() && !checkGroundParticlesReadyLeft())
        {
            return;
        }


        switch (_foot)
        {
            case 0:
                {
                    if (!checkGroundParticlesReadyRight())
                    {
                        return;
                    }

                    SpawnGroundParticels(footprintsRightSpawner, footprintsRightPos.position, mGPLifeTime);
                    mGroundParticelsTimeAliveRight = mGPRespawnTime;
                }break;
            case 1:
                {
                    if (!checkGroundParticlesReadyLeft())
                    {
                        return;
                    }

                    SpawnGroundParticels(footprintsLeftSpawner, footprintsLeftPos.position, mGPLifeTime);
                    mGroundParticelsTimeAliveLeft = mGPRespawnTime;

                }
                break;
            case 2:
                {
                    if (!checkGroundParticlesReadyLeft() || !checkGroundParticlesReadyRight())
                    {
                        return;
                    }

                    SpawnGroundParticels(footprintsLeftSpawner, footprintsLeftPos.position, mGPLifeTimeBothFeet);
                    SpawnGroundParticels(footprintsRightSpawner, footprintsRightPos.position, mGPLifeTimeBothFeet);

                    mGroundParticelsTimeAliveRight = mGPRespawnTimeBothFeet;
                    mGroundParticelsTimeAliveLeft = mGPRespawnTimeBothFeet;

                }break;
                    
            default:
                break;
        }
    }

	/** When the scrambler is in use, the Horizontal input of the hero is set to 0
	 */
	void StopHero()
	{
		// Clears only the stored x velocity and the walk/run blend; StartScrambler zeroes the
		// rigidbody separately.
		heroVelocity.x = 0;
		animator.SetFloat("WalkRunIndex", 0);
	}

	/// <summary>
	/// Closes without passing letters: shuts the scrambler, plays the cancel sound and restarts a
	/// display that was in use.
	/// </summary>
	public void CancelScramble()
	{
		ActivateScrambler(false, false); // this is the main scrambler call only!
        WordScrambler.PlayCancelScrambleSound();
        ReactivateDisplay();
	}

	/// deactivates the Scrambler
	public void DeactivateScrambler()
	{
		if (heroIsScrambling)
		{
			CancelScramble();
		}
		scramblerEnabled = false;
	}

	/// reactivate Scrambler after deactivation
	public void ReActivateScrambler()
	{
		scramblerEnabled = true;
	}

	/** Initializes the Display within the WorldScrambler after finishing the scrambling process
	 */
	void ReactivateDisplay ()
	{
        // Restarts the display only when the flag was set, and clears the flag so this happens
        // once.
        if (heroWasInDisplayTriggerWhileScrambling)
        {
            heroWasInDisplayTriggerWhileScrambling = false;
            displaySript.ActivateDisplay(true, "0-0");
            displaySript.useMachine.ResetInstantiationTimer();
        }
	}

    /// <summary>
    /// The touch flag is cleared after every Update has read it. Rope repositioning runs here,
    /// after physics has moved the joints, so the hero stays on the rope end.
    /// </summary>
    void LateUpdate()
    {
        m_TouchButtonDown = false;
        if (ropeGrabbed)
        {
            RepositionheroAtRope();
        }
    }
    /// <summary>
    /// Fallback grounding for a hero wedged between two surfaces. It casts toward a point one unit
    /// right and, only if that hits, toward one unit left; the result is true only when both hit
    /// and the second is not tagged "wall".
    /// </summary>
    bool SidesGrounding()
    {
        bool result = false;
        Vector3 pos = new Vector3(thisTransform.position.x + 1, thisTransform.position.y, thisTransform.position.z);
        RaycastHit2D hitRay = Rays.CastRay(thisTransform.position, pos, sideCollisionradius, World.staticGroundLayer, true);
        if (hitRay.transform != null)
        {
            pos.x = pos.x - 2;
            hitRay = Rays.CastRay(thisTransform.position, pos, sideCollisionradius, World.staticGroundLayer, true);
            if (hitRay.transform != null)
            {
                if (hitRay.collider.tag != "wall")
                {
                    result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Ground probe from usedGroundCheck. Ground tagged "wall" does not count, and with nothing
    /// below, SidesGrounding may still report ground.
    /// </summary>
    bool PhysicsGrounding()
	{
        bool result = Rays.GroundCheck(usedGroundCheck.position, heroHalfWidth, groundRadius, World.staticGroundLayer, ref groundTag, ref groundTransform);
        if (groundTag == "wall")
        {
            result = false;
        }

        // ugly, but sadly necesarry
        if (!result)
        {
            result = SidesGrounding();
        }
        return result;
    }
    void GetAxisInputStrings()
    {
        horizontalAxeString = MyInput.horizontalAxe;
        verticalAxeString = MyInput.verticalAxe;
    }
    // activates corect ground check for grounding algo.
    public void GetGroundCheckPosition()
    {
        // Tests the stages from most to least complete; if no flag is set, the previous probe is
        // kept.
        if (heroComplete || bodyHeadAndFeet)
        {
        // body, head feet
            usedGroundCheck = allGroundChecks[0];
        }
        else if (bodyAndHead)
        {
        // body head
            usedGroundCheck = allGroundChecks[1];
        }
        else if (justHead)
        {
        // head
            usedGroundCheck = allGroundChecks[2];
        }
    }

    /// Change feet collider y position
    void ChangeFeetColliderHeight(float height)
    {
        // Both feet circles get the same y offset; x is left unchanged.
        foreach (CircleCollider2D cCollider in feetColliders)
        {
            Vector2 offset = cCollider.offset;
            offset.y = height;
            cCollider.offset = offset;
        }
    }

    /// Change whole hero collider size
    void BodyColliderSize(Vector4 size)
    {
        bodyCollider.size = new Vector2(size.x, size.y);
        bodyCollider.offset = new Vector2(size.z, size.w);
    }

    /// enable arm sprites after some time when hero stsrts with just feet or body and head
    public IEnumerator ArmsVisible(float waitTime, bool condition)
    {
        yield return new WaitForSeconds(waitTime);
        foreach (Transform arm in armSprites)
        {
            arm.GetComponent<SpriteRenderer>().enabled = condition;
        }
    }

    // configure hero GameObject according to scene setup (Body, Head or both)
    public void ConfigureHero()
    {
        // Configures only the first matching stage. Body-and-head shrinks the box, raises the feet
        // colliders and plays the fusion; body-head-and-feet restores normal colliders and
        // gravity; complete enables colliders and shows the arms. The head's own collider is
        // turned off in all three.
        headSprite.gameObject.SetActive(true);
        if (bodyAndHead)
        {
            heroAssembling = false;
            blockHorizontalMovement = true;
            headCollider.enabled = false;
            BodyColliderSize(headAndBodyColliderSize);
            ChangeFeetColliderHeight(headAndBodyFeetColliderPosition);
            CollidersActive(true);
            animator.SetTrigger("oe_fusion");
            if (debugHeroConfig)
            {
                heroAssembling = false;
                animator.SetBool("head_body", true);
            }
        }
        else if (bodyHeadAndFeet)
        {
            blockHorizontalMovement = false;
            headCollider.enabled = false;
            CollidersActive(true);
            BodyColliderSize(normalBodyColliderSize);
            ChangeFeetColliderHeight(normalFeetColliderPosition);
            animator.SetBool("complete_hero", true);
            thisRigidBody.gravityScale = originalGravityScale;
        }
        else if (heroComplete)
        {
            headCollider.enabled = false;
            CollidersActive(true);
            StartCoroutine(ArmsVisible(0f, true));
            animator.SetBool("complete_hero", true);
        }
    }

    /// <summary>
    /// Clears the ground reference. Unless keepParentHood is set, the hero returns to masterParent
    /// or to the scene root; with keepParentHood it is only detached once grounded. A swallowed
    /// hero is left untouched.
    /// </summary>
    public void ResetParenthood()
    {
        if (!heroSwallowed)
        {
            groundTransform = null;
            if (!keepParentHood)
            {
                if (masterParent != null)
                {
                    if (thisTransform.parent != masterParent)
                    {
                        thisTransform.parent = masterParent;
                    }
                }
                else if (thisTransform.parent != null)
                {
                    thisTransform.parent = null;
                }
            }
            else
            {
                if (heroIsgrounded)
                {
                    if (thisTransform.parent != null)
                    {
                        thisTransform.parent = null;
                    }
                }
            }
        }
    }

    /// checks that the hero stands on a platform and not on just under one
    bool HeroInMovingGroundBounds()
    {
        // For box-collider ground, true when the hero's x lies within the box's unscaled
        // horizontal extent: a box at x 10 with size 4 and offset 0 covers 8 to 12. For other
        // colliders it is false while airborne, which also resets the hero's rotation.
        bool result = true;
        if (groundTransform.GetComponent<Collider2D>() as BoxCollider2D)
        {
            BoxCollider2D groundCollider = groundTransform.GetComponent<Collider2D>() as BoxCollider2D;
            float groundSizeHalf = groundCollider.size.x / 2;
            Vector2 groundBounds = Vector2.zero;
            groundBounds.x = groundTransform.position.x - groundSizeHalf + groundCollider.offset.x;
            groundBounds.y = groundTransform.position.x + groundSizeHalf + groundCollider.offset.x;
            if (thisTransform.position.x < groundBounds.x || thisTransform.position.x > groundBounds.y)
            {
                result = false;
            }
        }
        else if (!heroIsgrounded)
        {
            result = false;
            thisTransform.eulerAngles = Vector3.zero;
        }
        return result;
    }

    /// <summary>
    /// Leaving moving ground returns the hero to masterParent or the root and forgets the ground
    /// reference.
    /// </summary>
    void ResetMovingGroundsParenting()
    {
        if (groundTransform && !keepParentHood)
        {
            if (groundTransform.tag == "moving_ground" || groundTransform.tag == "moving_letter")
            {
                if (masterParent != null)
                {
                    if (thisTransform.parent != masterParent)
                    {
                        thisTransform.parent = masterParent;
                    }
                }
                else if (thisTransform.parent != null)
                {
                    thisTransform.parent = null;
                }                
                    groundTransform = null;
            }
        }
    }

    /// <summary>
    /// Grounded on a moving ground or letter: parent to it. Airborne: stay parented while above it,
    /// otherwise unparent. Any other ground tag unparents.
    /// </summary>
    void CheckIfGroundMoves()
    {
        if (groundTransform)
        {
            if (groundTransform.tag == "moving_ground" || groundTransform.tag == "moving_letter")
            {
                if (!heroIsgrounded)
                {
                    if (!HeroInMovingGroundBounds())
                    {
                        ResetParenthood();
                    }
                    else
                    {
                        if (thisTransform.parent != groundTransform)
                        {
                            thisTransform.parent = groundTransform;
                        }
                    }
                }
                else
                {
                    if (thisTransform.parent != groundTransform)
                    {
                        thisTransform.parent = groundTransform;
                    }
                }
            }
            else
            {
                ResetParenthood();
            }
        }
    }

    // Rotation add on for once hero sprites are assemled
    void RotateHead()
    {
        // Rotates the head sprite against the x velocity, so it appears to roll while moving.
        Vector3 headEuler = headSprite.eulerAngles;
        headEuler.z -= Time.deltaTime * thisRigidBody.velocity.x * headRotationSpeed;
        headSprite.eulerAngles = headEuler;
    }

    // Head self jumping due to real head jump physics
    void AplyVerticalForce()
    {
        // Adds a random upward force between speed and speed × headJumpForce when moving faster
        // than 2 on ground; at speed 4 and factor 15 that is 4 to 60.
        float velocityChange = Mathf.Abs(thisRigidBody.velocity.x);
        if (velocityChange > 2 && heroIsgrounded)
        {
			thisRigidBody.AddForce(new Vector2(0, UnityEngine.Random.Range(velocityChange, velocityChange * headJumpForce)));
        }
    }

    void CeroOutVerticalSpeed()
    {
        Vector2 tempRigidBodyVelocity = thisRigidBody.velocity;
        tempRigidBodyVelocity.y = 0f;
        heroVelocity.y = 0f;
        thisRigidBody.velocity = tempRigidBodyVelocity;
    }

	/// <summary>
	/// Clears input, jump carry and rigidbody x velocity; the animator blend is zeroed only when
	/// asked.
	/// </summary>
	public void CeroOutHorizontalMovement(bool setWalkRunIndex)
	{
		horizontalSpeedAtJump = 0f;
		jumpHorizontalSpeed = 0f;
		horizontalInput = 0f;
        Vector2 tempRigidbodyVelocity = thisRigidBody.velocity;
        tempRigidbodyVelocity.x = 0f;
        thisRigidBody.velocity = tempRigidbodyVelocity;
        if (setWalkRunIndex)
        animator.SetFloat("WalkRunIndex", 0f);
	}


    /// Start of logic for hero assembling progression
    public void GetBody()
    {
        // Assembly step: movement is blocked and stopped, the stage flags advance, and the ground
        // probe and colliders are reconfigured for the new stage.
        SwitchFeetColliders(false, true);
        blockMovent = true;
        CeroOutHorizontalMovement(false);
        justHead = false;
        bodyAndHead = true;
        GetGroundCheckPosition();
        ConfigureHero();
    }

    public void GetFeet()
    {
        SwitchFeetColliders(false, true);
        blockMovent = true;
        CeroOutHorizontalMovement(false);
        bodyAndHead = false;
        bodyHeadAndFeet = true;
        GetGroundCheckPosition();
        ConfigureHero();
        animator.SetBool("hbf_fusion", true);
        World.headBodyAndFeet = true;
    }

    /// allows hero to push off the ladder after beeing off the ladder
    void ResetGetOutOfLadder()
    {
        getOutOfLadder = false;
    }

    void EnableBodyCollider(bool condition)
    {
        if (bodyCollider.enabled != condition)
        {
            bodyCollider.enabled = condition;
        }
    }

    /// turns off all colliders in all body parts
    public void CollidersActive(bool condition)
    {
        // Turns every feet circle and the body box on or off together and records the state, which
        // gates SwitchFeetColliders.
        foreach (var collider in feetColliders)
        {
            collider.enabled = condition;
        }
        EnableBodyCollider(condition);
        collidersActive = condition;
    }
 

    /// <summary>
    /// Adds force to the lowest joint only when it points along the joint's current motion, or the
    /// joint is still. Input can therefore pump a swing but not brake it.
    /// </summary>
    void AplyForceToRope(float force)
    {
        Vector3 ropeForce = Vector3.zero;
        ropeForce.x = force;
        if ((jointBelowRigidBody.velocity.x <= 0 && ropeForce.x <0) || (jointBelowRigidBody.velocity.x >= 0 && ropeForce.x > 0))
        {
            jointBelowRigidBody.AddForce(ropeForce);
        }
    }

    /// <summary>
    /// True when the collider belongs to the rope held last; false when no rope has been held since
    /// landing.
    /// </summary>
    bool SameRope(Collider2D ropeCollider)
    {
        bool result = false;
        if (allRopeJoints != null)
        {
            foreach (Transform joint in allRopeJoints)
            {
                if (joint == ropeCollider.transform)
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Input matching the swing direction turns the hero that way and eases the swing blend toward
    /// the input size; otherwise the blend eases back to 0.
    /// </summary>
    void TweenSwingAnimations(float input)
    {
        if ((input < 0 && jointBelowRigidBody.velocity.x < 0) || (input > 0 && jointBelowRigidBody.velocity.x > 0))
        {
            Flip(input);
            animator.SetFloat("swingIndex", Mathf.Lerp(animator.GetFloat("swingIndex"), Mathf.Abs(input), Time.deltaTime * 5f));
        }
        else
        {
            animator.SetFloat("swingIndex", Mathf.Lerp(animator.GetFloat("swingIndex"), 0f, Time.deltaTime));
        }
    }

    // give angle in z axis of the joint above hero
    float JointAngle()
    {
        // Local z angle of joint 1, folded into a deviation: 350 degrees becomes 10.
        float angle = allRopeJoints[1].transform.localEulerAngles.z;

        if (angle > 180)
        {
            angle = 360 - angle;
        }
        return angle;
    }

    /// <summary>
    /// Clip ranges use int Random.Range with an exclusive maximum: grab 0-2, release 3-7, long
    /// swing 8-13, short swing 14-20.
    /// </summary>
    void PlayGrabRopeSound()
    {
        myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[0], AudioMixer.staticRopeAudio[UnityEngine.Random.Range(0,3)], AudioMixer.staticRopeVolumes[0], false, 0f, true);
    }

    void PlayReleaseRopeSound()
    {
        myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[0], AudioMixer.staticRopeAudio[UnityEngine.Random.Range(3, 8)], AudioMixer.staticRopeVolumes[1], false, 0f, true);
    }

    void PlayLongRopeSwingSound(float volumeMultiplyer)
    {
        myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[1], AudioMixer.staticRopeAudio[UnityEngine.Random.Range(8, 14)], AudioMixer.staticRopeVolumes[2]*volumeMultiplyer, false, 0f, true);
    }

    void PlayShortRopeSwingSound(float volumeMultiplyer)
    {
        myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[1], AudioMixer.staticRopeAudio[UnityEngine.Random.Range(14, 21)], AudioMixer.staticRopeVolumes[2] * volumeMultiplyer, false, 0f, true);
    }

    /// <summary>
    /// Switches to rope mode: stores the rope's joints and settings, passes hero momentum to the
    /// lowest joint, then makes the body kinematic without drag so RepositionheroAtRope can move
    /// it.
    /// </summary>
    void GrabRope(Collider2D collider)
    {
        ropeGrabbed = true;
        jumpingOutOfRope = false;
        horizontalInput = 0;

        animator.SetBool("ropeGrabbed", ropeGrabbed);
        ropeGripJointTransform = collider.transform;
        ropeScript = ropeGripJointTransform.parent.GetComponent<Rope>();
        allRopeJoints = ropeScript.ropeJoints;
        ropeLength = ropeScript.ropeLength * 0.9f;
        ropeID = ropeScript.ropeID;
        jointBelow = allRopeJoints[allRopeJoints.Length - 1].transform;
        jointBelowRigidBody = jointBelow.GetComponent<Rigidbody2D>();
        // Only horizontal momentum is transferred: at x velocity 5 the joint receives a force of
        // 50.
        Vector2 addForceVelocity = thisRigidBody.velocity * gripRopeForceMultiplyer;
        addForceVelocity.y = 0;
        jointBelowRigidBody.AddForce(addForceVelocity);

        thisRigidBody.isKinematic = true;
        thisRigidBody.velocity = Vector3.zero;
        thisRigidBody.angularVelocity = 0f;
        thisRigidBody.velocity = Vector3.zero;
        thisRigidBody.angularVelocity = 0f;

        thisRigidBody.drag = 0f;

		// Collisions between layers 20 and 8 stay off until ResetLetterPhysicsDetection turns them
		// back on 0.8 s after letting go.
		Physics2D.IgnoreLayerCollision(20,8);
        PlayGrabRopeSound();
        PlayLongRopeSwingSound(1f);
    }

    /// <summary>
    /// Runs every physics step on a rope: plays swing sounds when the swing reverses, reads stick
    /// input, updates the swing animation and, within limits, pumps the rope.
    /// </summary>
    void ApplyForceAtRope()
    {
        float distanceFromBase = Mathf.Abs(allRopeJoints[0].transform.position.x - thisTransform.position.x);
        
        // logic for playing sounds according to tension of the rope
        
        float thresholdForRopeSound = 0.1f;
        // Volume grows with horizontal distance from the base, capped at 2 units: 1.5 units gives
        // 0.75.
        float soundVolumeMultiplyer = Mathf.Clamp(distanceFromBase, 0, 2)/2;
        // A sign change (or zero) between the last and current joint velocity counts as a swing
        // reversal. Swings wider than 4 units use the long clip.
        if ((ropeVelocity <= 0 && jointBelowRigidBody.velocity.x >= 0) ||(ropeVelocity >= 0 && jointBelowRigidBody.velocity.x <= 0))
        {
            if (distanceFromBase > thresholdForRopeSound)
            {
                if (distanceFromBase < 4)
                {
                    PlayShortRopeSwingSound(soundVolumeMultiplyer);
                }
                else
                {
                    PlayLongRopeSwingSound(soundVolumeMultiplyer);
                }
            }
        }
        else
        {
            // Near rest, pushing the stick firmly plays a long swing sound at 0.7.
            if (distanceFromBase <= 0.5f && soundVolumeMultiplyer < 0.25)
            {
                if (MyInput.HorizontalAxeDown("left", 0.7f) || MyInput.HorizontalAxeDown("right", 0.7f))
                PlayLongRopeSwingSound(0.7f);
            }
        }

		float velocityForce = MyInput.GetHorizontalAxisValue();
		if (MyInput.m_TouchJoyStick != null)
			velocityForce = MyInput.GetHorizontalAxisValue();

        float ropeForce = velocityForce * forceAtRope;
        
        TweenSwingAnimations(velocityForce);

        float angle = JointAngle();

        // Force applies only while the hero is beyond 90 % of the rope length from the base and
        // the joint angle is under maxAngleForForce, 40 degrees by default.
        if (Vector3.Distance(thisTransform.position, allRopeJoints[0].transform.position) > ropeLength && angle < maxAngleForForce)
        {
            AplyForceToRope(ropeForce);
        }

        ropeVelocity = jointBelowRigidBody.velocity.x;
    }

    bool HangingLetter()
    {
        bool result = false;
        if(ropeScript.ropeLetter != null)
        {
            if(ropeScript.ropeLetter.hangingLetter)
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Slides the hero to the rope end. lerpIndex grows by 1.2 × deltaTime, about 0.83 s to reach
    /// 1, and serves as a growing lerp factor from the current position. The hero's up axis turns
    /// toward the grip joint. Past 0.12, a hanging letter on the rope is released and the hero
    /// drops with it.
    /// </summary>
    void RepositionheroAtRope()
    {
        Quaternion tempRotation = thisTransform.rotation;
        Vector3 heroPositionOnGrip = ropeScript.ropeEndPosition;
        heroPositionOnGrip.z = thisTransform.position.z;
        if (lerpIndex > 0.12f && HangingLetter() )
        {
            ropeScript.ropeLetter.DetachFromRope(ropeScript);
            LetGoOffRope(Vector3.zero);
        }
        if (lerpIndex != 1)
        {
            lerpIndex = Mathf.Clamp(lerpIndex += Time.deltaTime * ropeSlideSpeed, 0f, 1f);
            thisTransform.position = Vector3.Lerp(thisTransform.position, heroPositionOnGrip, lerpIndex);
            tempRotation = Quaternion.Lerp(tempRotation, Quaternion.LookRotation(-Vector3.back, ropeGripJointTransform.position - thisTransform.position), lerpIndex);
        }
        else
        {
            thisTransform.position = heroPositionOnGrip;
            tempRotation = Quaternion.LookRotation(-Vector3.back, ropeGripJointTransform.position - thisTransform.position);
        }
        thisTransform.rotation = tempRotation;
    }

	void BrakeHorizontalSpeed(float brakeSpeed)
	{
		Vector3 tempRigidBodyVelocity = thisRigidBody.velocity;
        tempRigidBodyVelocity.x = Mathf.Lerp(tempRigidBodyVelocity.x, 0f, Time.deltaTime * brakeSpeed);
		thisRigidBody.velocity = tempRigidBodyVelocity;
	}

	/// Play Death chords, an external audiosource is used in order manage the death chords in a more controlled way
	public void PlayDeathChord(int dethChordIndex)
	{
        // Uses a world audio source, so the chord plays apart from the hero's own sources.
        myClasses.Sound.ReplaceClipAndPlayAudio(World.audioSources[0], AudioMixer.staticDeathChords[dethChordIndex], AudioMixer.staticDeathChordsVolume[dethChordIndex], false, 0f, true);
    }

    // random death sounds 
    IEnumerator PlayDeathAudio(float waitTime, int deathAudioIndex, int dethChordIndex)
	{
        yield return new WaitForSeconds(waitTime);
        myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[1], AudioMixer.staticHeroDeathAudio[deathAudioIndex], AudioMixer.staticHerodeathVolume[deathAudioIndex], false, 0f, true);
		PlayDeathChord(dethChordIndex);
    }

    // measures individual hero parts for verfication
    void HeroMeasurments()
    {
        // Half width is scale x / 3.1, so a scale of 3.1 gives 1.
        heroSize = thisTransform.lossyScale;
        heroSize.y = heroTop.position.y - heroBottom.position.y;
        heroHalfWidth = heroSize.x / 3.1f;
        heroHalfHeight = heroSize.y / 2;
    }
    /// <summary>
    /// Depends on component order: the first two Collider2D components must be the feet circles and
    /// the third the body box.
    /// </summary>
    void GetColliders()
    {
        feetColliders = new CircleCollider2D[2];
        for (int i = 0; i < 2; i++)
        {
            feetColliders[i] = thisTransform.GetComponents<Collider2D>()[i] as CircleCollider2D;
        }
        bodyCollider = thisTransform.GetComponents<Collider2D>()[2] as BoxCollider2D;
        bodycolliderSize = bodyCollider.size;
        bodyColliderPushSize = new Vector2(1.086f, 0.8f);
        bodyColliderCenter = new Vector2(0.121f, 0.84f);
        sideCollisionradius = feetColliders[0].radius * 1.05f;
    }


    /// <summary>
    /// Applies physics settings to a letter's rigidbody if it has one; gravity is left alone while
    /// the scrambler or its tutorial runs.
    /// </summary>
    void ConfigureLetter(Transform letter, float mass, float linearDrag, float gravityScale, float angularDrag, bool fixedAngle)
    {
        if (letter && letter.GetComponent<Rigidbody2D>())
        {
            Rigidbody2D letterRigigBody2D = letter.GetComponent<Rigidbody2D>();
            letterRigigBody2D.mass = mass;
            letterRigigBody2D.drag = linearDrag;
            if (!heroIsScrambling & !showingScrambleTutorial)
            {
                letterRigigBody2D.gravityScale = gravityScale;
            }
            letterRigigBody2D.angularDrag = angularDrag;
            letterRigigBody2D.freezeRotation = fixedAngle;
        }
    }

    // must inable letter trigger before

    void CollidersEnabled(Transform theTransform, bool condition)
    {
        // Sets the letter script's collider flag, and enables or disables every Collider2D on the
        // transform itself, not on its children.
        if (theTransform.GetComponent<LetterBehaviour>())
        {
            theTransform.GetComponent<LetterBehaviour>().enableColliders = condition;
        }

        Collider2D[] letterChildColliders = theTransform.GetComponents<Collider2D>();

        foreach (Collider2D colider in letterChildColliders)
        {
            colider.enabled = condition;
        }
    }

    // when lifting childs don't follow the master letter sprite scales
    int LetterScaleX()
    {
        int scaleValue = 1;
        if (!facingRight)
        {
            scaleValue = -1;
        }
        return scaleValue;
    }
    int LetterScaleY()
    {
        int scaleValue = 1;
        if (!facingRight)
        {
            scaleValue = -1;
        }
        return scaleValue;
    }


    Transform LiftedLetterPosition(string letter)
    {
        Transform returnLetterPosition = null;

        switch (letter)
        {
            case ("i"):            
            case ("y"):
                returnLetterPosition = liftedLetterpositions[1];
                break;
            default:
                returnLetterPosition = liftedLetterpositions[0];
                break;
        }

        return returnLetterPosition;
    }

    /// <summary>
    /// Returns each LetterBehaviour under the hero to its original parent and, except for "o",
    /// straightens its rotation.
    /// </summary>
    void DeparentChildLetters()
    {
        LetterBehaviour[] letterChilds = GetComponentsInChildren<LetterBehaviour>();
        foreach (LetterBehaviour letter in letterChilds)
        {
            if (letter != this)
            {
                letter.ParentToOriginalParent(false);
                if (letter.letterScript.thisLetter != "o")
                {
                    letter.transform.eulerAngles = Vector3.zero;
                }
            }
        }
    }
    // Lifting letter function allows facing direction 
    // adds letter to thisTransform for throw purpuses
    // letter gravity and sprite is changed
    void LiftLetter()
    {
        // Takes World.letterBeingTouched into the hand and lengthens the collision rays. The
        // letter's rigidbody is destroyed, its original parent is moved onto it, and that parent
        // is hung on the arm, mirrored to the facing. Colliders go off, the lift lerp starts, and
        // horizontal movement and jumping lock for 0.4 s.
        Debug.Log("LIFT");
        if (!liftedLetter)
        {
            if (!letterLifted)
            {
                MobileManager.Instance.SetUpArrorActive(false);
                MobileManager.Instance.SetDownArrorActive(true);
                MobileManager.Instance.actionButtonfadeAllowed = false;
                MobileManager.Instance.FadeJumpButton(false);
                Debug.Log("Changing action sprite to throw");
                MobileManager.Instance.actionButton2.sprite = MobileManager.Instance.throwSprite;
                MobileManager.Instance.ActivateAction2Button(true);
            }

            collisionDistance = liftedLetterCollisionDistance;
            letterHitDistance = liftedLetterCollisionDistance; // better push detection for bubble and lifted letters

            liftedLetter = World.letterBeingTouched;
            World.letterLifted = liftedLetter;
            LetterBehaviour tempLetterBehaviour = liftedLetter.GetComponent<LetterBehaviour>();
            tempLetterBehaviour.letterLifted = true;
            tempLetterBehaviour.letterGripped = false;

            tempLetterBehaviour.letterScript.WcTriggerEnabled(false);
            tempLetterBehaviour.letterScript.myEasterEgg.ResetActiveEasterEgg();
            // ThrowLetter adds a fresh Rigidbody2D when the letter leaves the hand.
            Destroy(liftedLetter.GetComponent<Rigidbody2D>());
            pullLetter = null;
            tempLetterBehaviour.originalParent.position = liftedLetter.position;
            liftedLetter.parent = tempLetterBehaviour.originalParent;
            liftedLetter.localPosition = Vector3.zero;

            // From here on liftedLetter is the parent wrapper, not the letter itself; ThrowLetter
            // maps it back through LetterChilds.
            liftedLetter = liftedLetter.parent;
            liftedLetter.parent = heroArm;
            liftedLetter.localScale = new Vector3(LetterScaleX(), 1, 1);
            CollidersEnabled(liftedLetter, false);
            DeparentChildLetters();

            lifting = true;
            lerpToLetterLiftPosIndex = 0f;
            liftedLetterposition = LiftedLetterPosition(tempLetterBehaviour.letterScript.thisLetter);
            positionAtStartLift = liftedLetter.position;

            animator.SetBool("lift", true);
            animator.ResetTrigger("idle");
            letterLifted = true;
            StartCoroutine(BlockHorizontalMovementForSeconds(true, 0.4f, true, true));
        }
    }

    /// <summary>
    /// Runs while lifting; at 5 per second the letter reaches the carry point in 0.2 s.
    /// </summary>
    void LerpLetterToLiftPosition()
    {

        if (lerpToLetterLiftPosIndex != 1)
        {
            if (liftedLetterposition != null)
            {
                lerpToLetterLiftPosIndex = Mathf.Clamp(lerpToLetterLiftPosIndex + Time.deltaTime * 5f, 0, 1f);
                liftedLetter.position = Vector3.Lerp(positionAtStartLift, liftedLetterposition.position, lerpToLetterLiftPosIndex);
            }
        }
    }
    /// 1 = frow; 0 = lay down
    void SwitchThrowIndex(float throwIndex)
    {
        // Starts the throw animation once: throwIndex 1 throws, 0 lays down. The hero's x is
        // stored for the wall push.
        if (letterLifted && !throwing)
        {
            if(throwIndex == 1f)
            {
                Debug.Log("Throw Animation: THROW");
            }
            else
            {
                Debug.Log("Throw Animation: LAY DOWN");
            }
            MobileManager.Instance.actionButton2.sprite = MobileManager.Instance.liftSprite;
            heroHorizontalPositionAtStartTrow = thisTransform.position.x;
            animator.SetBool("throw", true);
            animator.SetFloat("throwIndex", throwIndex);
            throwing = true;
        }
    }


    // lay down or throw letter are selected here.
    public void StartThrowLetter(bool layDown)
    {
        // Does nothing for a dead hero. With a letter in hand and no lift or jump running, it
        // picks the throw or lay-down distance and animation. If the letter is gone but
        // letterLifted is still set, the lift state is cleared.
        if (heroDied) return;

        if (liftedLetter && !lifting && !jump)
        {
            bool allowed = MobileManager.Instance.ThrowAllowed();
            Debug.Log("Start Throw Letter:" + allowed);
            if (DeveloperCfg.IsMobile())
            {
                allowed = false;
            }

            if (!layDown) {
                    throwLerpFromWallDistance = cancelationThrowDistance;
                    SwitchThrowIndex(1f);
            }
            else {
                throwLerpFromWallDistance = cancelationDropDistance;

                MobileManager.Instance.actionButton2.sprite = MobileManager.Instance.liftSprite;
                SwitchThrowIndex(0f);
            }
        }
        else if (liftedLetter == null && letterLifted)
        {
            ResetLiftedLetterBools();
            letterLifted = false;
        }
    }

    // Predetermined Letter Collider are initialized after the letter is released
    public IEnumerator ActivateLiftedLetterColliders (float waitTime, bool nullifyLiftedLetter)
    {
        // After the delay, clears the thrown flag and re-enables colliders if the letter still
        // counts as lifted. When the lifted transform has no LetterBehaviour, the master letter's
        // is used.
        yield return new WaitForSeconds (waitTime);
        if (liftedLetter)
        {
            LetterBehaviour tempLiftedLetterBehaviour = liftedLetter.GetComponent<LetterBehaviour>();
            if (tempLiftedLetterBehaviour == null)
            {
                tempLiftedLetterBehaviour = liftedLetter.GetComponent<LetterChilds>().masterLetter.GetComponent<LetterBehaviour>();
            }
            tempLiftedLetterBehaviour.letterThrownNoColliders = false;
            if (tempLiftedLetterBehaviour.letterLifted)
            {
                tempLiftedLetterBehaviour.letterLifted = false;
                CollidersEnabled(liftedLetter, true);
            }
            if (nullifyLiftedLetter)
            {
                liftedLetter = null;
            }
        }
    }

    /// <summary>
    /// Releases the held letter with the given velocity. Each early return clears World's letter
    /// references. Otherwise the master letter gets a new rigidbody with stored mass and angular
    /// drag, zero drag and gravity 1; colliders return after 0.1 s, and x is mirrored when
    /// facingForces is set and the hero faces left.
    /// </summary>
    public void ThrowLetter(Vector2 throwForce, bool facingForces)
    {
        Debug.Log("THROW");
        collisionDistance = normalCollisionDistance; // back to normal for cilisions
        MobileManager.Instance.actionButtonfadeAllowed = true;
        MobileManager.Instance.SetDownArrorActive(false);
        MobileManager.Instance.FadeJumpButton(false);
        MobileManager.Instance.ActivateAction2Button(false);
		letterLifted = false;
        directLiftStarted = false;
        if (liftedLetter == null)
        {
            World.letterBeingTouched = null;
            World.letterLifted = null;
            letterConfigured = false;
            return;
        }
        else if (liftedLetter.name.Contains("falling_s"))
        {
            // Letters whose name contains "falling_s" are reparented under the "trap_trigger"
            // object instead of the scene root.
            liftedLetter.parent = GameObject.FindGameObjectWithTag("trap_trigger").transform;
        }
        else{
            liftedLetter.parent = null;
        }
        liftedLetter.localScale = Vector3.one;
        // The wrapper's rotation is kept here and applied to the master letter further down.
        Vector3 tempLiftedLetterEuler = liftedLetter.eulerAngles;
        liftedLetter.eulerAngles = Vector3.zero;
        if (liftedLetter.GetComponent<LetterChilds>() != null)
        {
            liftedLetter = liftedLetter.GetComponent<LetterChilds>().masterLetter;
        }
        else
        {
            World.letterBeingTouched = null;
            World.letterLifted = null;
            letterConfigured = false;
            return;
        }

        if (liftedLetter == null)
        {
            World.letterBeingTouched = null;
            World.letterLifted = null;
            letterConfigured = false;
            return;
        }
        if (DeveloperCfg.IsMobile())
        {
            MyInput.m_TouchJoyStick.HoldingLetter(false);
        }

        liftedLetter.localPosition = Vector3.zero;
        liftedLetter.eulerAngles = tempLiftedLetterEuler;
        liftedLetter.localScale = Vector3.one;
        Rigidbody2D letterRigigBody2D = liftedLetter.gameObject.AddComponent<Rigidbody2D>() as Rigidbody2D;
        OriginalValues letterOriginalValues = liftedLetter.GetComponent<OriginalValues>();
        ConfigureLetter(liftedLetter, letterOriginalValues.letterMass, 0f, 1f, letterOriginalValues.letterAngularDrag, letterOriginalValues.fixedAngle);
        LetterBehaviour tempLetterBehaviour = liftedLetter.GetComponent<LetterBehaviour>();
        if (tempLetterBehaviour == null)
        {
            World.letterBeingTouched = null;
            World.letterLifted = null;
            letterConfigured = false;
            return;
        }
        tempLetterBehaviour.thisRigisbody2D = letterRigigBody2D;
        // store start values for lerp
        tempLetterBehaviour.physcisLerpIndex = 0;
        tempLetterBehaviour.rotationLerpIndex = 0;
        tempLetterBehaviour.startRotation = tempLetterBehaviour.transform.eulerAngles.z;
        tempLetterBehaviour.letterThrownNoColliders = true; // this reflects the bool for the letterbehaviour script to trigger the verification of lettercolliders per distance from HERO

        // trigger wc colliders
        tempLetterBehaviour.letterScript.WcTriggerEnabled(true);
        StartCoroutine(ActivateLiftedLetterColliders(0.1f, true));
        Vector2 tempThrowForce = throwForce;

        letterConfigured = false;
        if (facingForces)
        {
            if (!facingRight)
            {
                tempThrowForce.x = -throwForce.x;
                tempLetterBehaviour.throwDirection = -1;
            }
            else
            {
                tempLetterBehaviour.throwDirection = 1;
            }
        }

        letterRigigBody2D.velocity = tempThrowForce;
        World.letterBeingTouched = null;
        World.letterLifted = null;
    }

    public void ResetLiftedLetterBools()
    {
        
        animator.SetBool("lift", false);
        animator.SetTrigger("idle");

        SetActionKeyActive(false);
        MobileManager.Instance.FadetoggleActionButton();
    }

	public void ResetVelocity ()
	{
		thisRigidBody.velocity = Vector3.zero;
		heroVelocity.x = 0f;
		heroVelocity.y = 0f;
	}

    public void ResetLiftedLetter()
    {
        if (liftedLetter)
        {
            liftedLetter.parent = null;
            liftedLetter = null;
        }
        ResetLiftedLetterBools();
        collisionDistance = normalCollisionDistance;
        letterHitDistance = letterHitNormalDistance;
    }

    public void DropLetter(Vector3 force, bool facingForces)
    {
        ThrowLetter(force, facingForces);
        ResetLiftedLetterBools();
    }

    /// <summary>
    /// Drops with dropOnDeathForce, a velocity of (0, 6).
    /// </summary>
    public void DropLetter()
    {
        MobileManager.Instance.actionButtonfadeAllowed = true;
        throwing = false;
        if (liftedLetter)
        {
            DropLetter(dropOnDeathForce, true);
            MobileManager.Instance.SetDownArrorActive(false);
        }
    }

    /// <summary>
    /// The lifted transform is the wrapper, so a letter counts as lifted when its parent is that
    /// wrapper.
    /// </summary>
    public bool IsLetterLifted(LetterBehaviour letter)
    {
        return liftedLetter == letter.transform.parent;
    }

    public void ResetThrowAnimation()
    {
        throwing = false;
        animator.SetBool("lift", false);
        animator.SetBool("throw", false);
    }

    /// <summary>
    /// Levers and non-letters cannot be lifted, nor letters in a trigger, fixed letters or letters
    /// described "no_lift". A moving letter is first unparented from its ground.
    /// </summary>
    bool LetterCanBeLifted()
    {
        bool result = true;
        if (pullLetter.GetComponent<Lever>() || pullLetter.GetComponent<LetterBehaviour>() == null)
        {
            result = false;
        }
        else
        {
            if (pullLetter.GetComponent<LetterBehaviour>())
            {
                if (World.letterBeingTouched.tag == "moving_letter")
                {
                    pullLetter.GetComponent<LetterBehaviour>().ResetMovingGroundParenting();
                }

                Letter thisLetter = pullLetter.GetComponent<LetterBehaviour>().letterScript;
                if (thisLetter.inTrigger || thisLetter.fixedLetter || thisLetter.specialDescription == "no_lift")
                {
                    result = false;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Freezes rotation only for an "o" that is not part of goo, has a rigidbody and is not in a
    /// horizontal word (index -1). The stored original value changes with it.
    /// </summary>
    void FixedAngle(bool condition)
    {
        if (World.letterBeingTouched)
        {
            if (World.letterBeingTouched.GetComponent<LetterBehaviour>())
            {
                LetterBehaviour tempLetterBehaviour = World.letterBeingTouched.GetComponent<LetterBehaviour>();
                if (tempLetterBehaviour)
                {
                    if (tempLetterBehaviour.letterScript)
                    {
                        if (tempLetterBehaviour.letterScript.thisLetter == "o" && !tempLetterBehaviour.letterIsPartOfGoo)
                        {
                            if (tempLetterBehaviour.thisRigisbody2D)
                            {
                                if (tempLetterBehaviour.letterScript.horizontalWCIndex == -1)
                                {
                                    if (tempLetterBehaviour.thisRigisbody2D.freezeRotation != condition)
                                    {
                                        tempLetterBehaviour.thisRigisbody2D.freezeRotation = condition;
                                        tempLetterBehaviour.originalValues.fixedAngle = condition;
                                    }

                                }
                            }
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Releases the gripped letter: its original physics come back, the World reference and grip
    /// flags are cleared, and the mobile buttons return to the plain action.
    /// </summary>
    void ClearTouchedLetter()
    {
        if (pullLetter)
        {
            if (pullLetter.GetComponent<LetterBehaviour>())
            {
                pullLetter.GetComponent<LetterBehaviour>().letterGripped = false;
                FixedAngle(false);
                OriginalValues letterOriginalValues = pullLetter.GetComponent<OriginalValues>();
                ConfigureLetter(pullLetter, letterOriginalValues.letterMass, letterOriginalValues.letterLinearDrag, letterOriginalValues.letterGravityScale, letterOriginalValues.letterAngularDrag, letterOriginalValues.fixedAngle);
            }
            World.letterBeingTouched = null;
            pullLetter = null;
            liftLetter = false;
            letterConfigured = false;
            MobileManager.Instance.FadeJumpButton(false);

            Debug.Log("Clearing! Changing action back to action");
            MobileManager.Instance.actionButton.sprite = MobileManager.Instance.actionSprite;
            MobileManager.Instance.ActivateAction2Button(false);
        }
    }
    /// <summary>
    /// Same as LetterHit, but 1.5 units higher, so a letter above head height is detected.
    /// </summary>
    public bool LetterOnTopHit()
    {
 
        float distance = 2.5f;
        Vector2 position = new Vector2(thisTransform.position.x, thisTransform.position.y + 1.5f + heroHalfHeight);
        Ray2D bodyRay = new Ray2D(position, new Vector3(heroSprites.localScale.x, 0, 0));
        RaycastHit2D rayCastHit = Physics2D.Raycast(bodyRay.origin, bodyRay.direction, distance, letterLayer);

        return (rayCastHit);
    }

/// <summary>
/// Casts a 2.5-unit ray on the letter layer from half height in the sprite's facing direction; the
/// hit converts to true when something was hit.
/// </summary>
public bool LetterHit()
    {

        float distance = 2.5f;
        Vector2 position = new Vector2(thisTransform.position.x, thisTransform.position.y + heroHalfHeight);
        Ray2D bodyRay = new Ray2D(position, new Vector3(heroSprites.localScale.x, 0, 0));
        RaycastHit2D rayCastHit = Physics2D.Raycast(bodyRay.origin, bodyRay.direction, distance, letterLayer);

        return (rayCastHit);
    }

    /// <summary>
    /// The letter is loosened after 0.07 s through a name-based call, and horizontal movement and
    /// jumping lock for 0.4 s.
    /// </summary>
    void LoosenRopeLetterAndKillInputs()
    {
        StartCoroutine(myClasses.Wait.CallMethod(0.07f, "LoosenRopeLetter", gameObject));
		StartCoroutine(BlockHorizontalMovementForSeconds(true, 0.4f, true, true));
    }

    /// <summary>
    /// Makes a rope-held letter dynamic: clears its special description, moves it to layer 20 and
    /// turns on its rope triggers.
    /// </summary>
    void LoosenRopeLetter()
    {
        if (World.letterBeingTouched)
        {
            Letter letter = World.letterBeingTouched.GetComponent<LetterBehaviour>().letterScript;
            letter.specialDescription = string.Empty;
            World.letterBeingTouched.gameObject.layer = 20;
			letter.masterTransform.GetComponent<Rigidbody2D>().isKinematic = false;
            letter.thisTransform.GetComponent<LetterRopeConnection>().ActivateRopeTriggers(true);
        }
    }

	/// define exept cases of letter hit 
    bool TransformIgnoresHit(string transformTag)
    {
        bool result = false;
        switch (transformTag)
        {
            case "monster_reaction":
            case "lie_monster":
                result = true;
                break;
        }
        return result;
    }

    bool LetterIsAbsoluteFixed(Transform letterTransform)
    {
        bool result = false;
        LetterBehaviour letterBehaviour = letterTransform.GetComponent<LetterBehaviour>();
        if (letterBehaviour)
        {
            if (letterBehaviour.absoluteFixed)
            {
                result = true;
            }
        }
        return result;
    }

    void EndTutorial ()
	{
        ActivateScrambler(true, false); // this is the main scrambler call only!
        WordScrambler.checkingTutorialWord = true;
        Menu.wordScramblerTutButtonTextShownDone = true;
		if(!myClasses.PlatformIndependant.RunsOnNintendoPlatform())
		WordScrambler.lerpCameraForTutorial = false;
	}

    /// <summary>
    /// Starts the scrambler tutorial when the touched letter belongs to a horizontal word of
    /// exactly seven letters and the tutorial has not run yet. The hero is frozen facing right,
    /// movement is blocked and the scramble button is highlighted.
    /// </summary>
    void ShowScrambleTutorialText(Transform letter)
    {

        if (Menu.InScrambleTutSegment())
        {
            if (letter != null)
            {
                int tempHorizontalWCIndex = letter.GetComponent<LetterBehaviour>().letterScript.horizontalListIndex;
                if (tempHorizontalWCIndex != -1)
                {
                    Letter[] wordLetters = WordCraft.horizontalWordsLetters[tempHorizontalWCIndex].ToArray();
                    if (wordLetters.Length == 7 && !MobileManager.Instance.isInWSTutorial && !MobileManager.Instance.wsTutorialDone)
                    {
                        MobileManager.Instance.isInWSTutorial = true;
                        MobileManager.Instance.hintFinger.SetActive(true);
                        thisRigidBody.isKinematic = true;
                        thisRigidBody.velocity = Vector3.zero;
                        thisRigidBody.angularVelocity = 0f;
                        heroVelocity.x = 0f;
                        Flip(1f);
						blockMovent = true;
                        inScrambleTutorial = true;
                        ResetPushLetter();
                        animator.SetBool("pushBegin", false);
                        animator.SetFloat("WalkRunIndex", 0f);
                        Debug.Log("Setting ScrambleButton Highlight Anim");
                        MobileManager.Instance.transform.GetComponent<Animator>().SetTrigger("Start_ScrambleButton_Highlight");
						MobileManager.Instance.SetButtonActive (MobileManager.Instance.scrambleButton, true);
                        MobileManager.Instance.FadetoggleScramblerButton();
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Places the button icon on the facing side by mirroring its local x.
    /// </summary>
    void ShowHeadBottonX(bool condition)
    {
        Debug.Log("xRamblerButton Anim Turned off");
        
        if (condition)
        {
            Vector3 tempPosition = new Vector3(Mathf.Abs(buttonXTransform.localPosition.x), buttonXTransform.localPosition.y, 0);
            if (!facingRight)
            {
                tempPosition.x *= -1;
            }
            buttonXTransform.localPosition = tempPosition;
        }
        
    }

    /// <summary>
    /// Toggles the scramble button only when its faded state differs from the request, because
    /// FadetoggleScramblerButton flips the state.
    /// </summary>
    public void ShowXramblerHelper(bool condition, bool _showAlways = false)
    {
        if(condition && MobileManager.Instance.scrambleButtonfaded)
        {
            MobileManager.Instance.FadetoggleScramblerButton();
        }else if(!condition && !MobileManager.Instance.scrambleButtonfaded)
        {
            MobileManager.Instance.FadetoggleScramblerButton();
        }

        if (DeveloperCfg.IsMobile())
		{
            _showAlways = true;
        }

        if (!Menu.IsWorldScramblerIcon() && !_showAlways){
			Debug.Log("xRamblerButton Anim Turned off");
        }
    }

    /// Clears touched letter and disables wordScrambling for this letter
    public void ClearLetter()
    {
        // Acts only when a letter was hit; it also hides the scramble helper.
        if (letterHit != null)
        {
            ShowXramblerHelper(false, false);
            scrambleIsPossible = false;

            letterHit = null;
            ClearTouchedLetter();
        }
    }

    /// <summary>
    /// A pending direct lift keeps liftLetter set.
    /// </summary>
    public void ResetLiftLetter()
    {
        if (!directLiftStarted)
        {
            if (liftLetter)
            {
                liftLetter = false;
            }
        }
    }

    void ResetDirectLift()
    {
        if (directLiftStarted)
        {
            directLiftStarted = false;
        }
    }

    /// interprets the raycast while using jumpOverlayer, letterlayer and enviromental layermask
    bool BodyRaycast(RaycastHit2D rayCastHit, LayerMask layerMask, Ray2D bodyRay, bool checkAngle)
    {
        // Interprets one side ray; ignored tags count as no hit. On the jump-over layer it stores
        // the hit tag and ledge unless the ledge is blocked. On the letter layer it records the
        // hit and, while pushing, grips and moves the letter, locks an idle "o" and lifts on lift
        // input. No hit clears the letter state.
        bool result = rayCastHit;
        if (rayCastHit && TransformIgnoresHit(rayCastHit.transform.tag))
        {
            result = false;
        }
        else
        {
            if (rayCastHit && checkAngle)
            {
                float dot = Vector3.Dot(bodyRay.direction, rayCastHit.normal);
            }

            // jump over logic
            if (layerMask == jumpOverLayerMask)
            {
                if (result)
                {
                    // A blocked ledge leaves jumpOverTag and cliffHanger unchanged.
                    bool ledgeHangingRay = rayCastHit.transform.tag == "cliff_hanger";
                    if (ledgeHangingRay && cliffHangerBlocked)
                    {

                    }
                    else
                    {
                        jumpOverTag = rayCastHit.transform.tag;
                        if(ledgeHangingRay)
                        {
                            cliffHanger = rayCastHit.transform;
                        }
                    }
                }
                else
                {
                    jumpOverTag = string.Empty;
                }
            }

            // letter hit layer
            if (layerMask == letterLayer)
            {
                if (result && !stinging)
                {
                    letterHit = rayCastHit.collider.transform;
                    letterHitPoint = new Vector2(rayCastHit.point.x, rayCastHit.point.y);
                    // condition for contact with fixed or absolute fixed letter falses
                    if (pushLetter && !LetterIsAbsoluteFixed(letterHit) && !liftedLetter)
                    {
                        World.letterBeingTouched = letterHit;
                        pullLetter = letterHit;

                        if (World.letterBeingTouched.GetComponent<LetterBehaviour>())
                        {
                            if (World.letterBeingTouched.GetComponent<LetterBehaviour>().letterScript.specialDescription == "kinematik_rope_letter")
                            {
                                LoosenRopeLetterAndKillInputs();
                            }
                            LetterBehaviour tempLetterBehaviour = World.letterBeingTouched.GetComponent<LetterBehaviour>();
                            tempLetterBehaviour.physcisLerpIndex = 1;
                            if (!tempLetterBehaviour.letterGripped)
                            {
                                tempLetterBehaviour.letterGripped = true;
                            }

                            if (!heroIsScrambling && !showingScrambleTutorial && !deathStarted && !tempLetterBehaviour.forceKinematic)
                            {
                                PassHeroVelocityToLetter(tempLetterBehaviour);
                            }                                
                        }

                        // An idle stick locks an "o" so it does not roll away; moving input frees
                        // it again.
                        if (MyInput.GetRawHorizontalAxisValue() == 0f)
                        {
                            FixedAngle(true);
                        }
                        else
                        {
                            FixedAngle(false);
                        }

                        if(!letterConfigured)
                        {
                            letterConfigured = true;
                        }

                        // Lift input is the lift key, a direct lift, a touch swipe up or the
                        // mobile up arrow. LiftLetter runs only once liftLetter has been set.
                        if (MyInput.LiftKeyPressed() || directLiftStarted || (MyInput.m_TouchJoyStick != null && MyInput.m_TouchJoyStick.SwipeUpRecognized()) || MobileManager.Instance.upArrow)
                        {
                            if (liftLetter)
                            {
                                if (pullLetter && LetterCanBeLifted() && !stinging && !inScrambleTutorialCinematic)
                                {
                                    LiftLetter();
                                    if (DeveloperCfg.IsMobile())
                                    {
                                        MyInput.m_TouchJoyStick.HoldingLetter(true);
                                    }
                                    ResetDirectLift();
                                }
                                else if (directLiftStarted && !LetterCanBeLifted())
                                {
                                    ResetDirectLift();
                                }
                            }
                        }
                    }
                    else
                    {
                        FixedAngle(false);
                        World.letterBeingTouched = null;
                    }

                    // Releasing the action key without a direct lift ends the grip and restores
                    // the letter's stored physics.
                    if (pullLetter && !MyInput.ActionKeyPressed() && !(directLiftStarted))
                    {
                        if (pullLetter.GetComponent<LetterBehaviour>())
                        {
                            OriginalValues letterOriginalValues = pullLetter.GetComponent<OriginalValues>();
                            ConfigureLetter(pullLetter, letterOriginalValues.letterMass, letterOriginalValues.letterLinearDrag, letterOriginalValues.letterGravityScale, letterOriginalValues.letterAngularDrag, letterOriginalValues.fixedAngle);
                            LetterBehaviour tempLetterBehaviour = pullLetter.GetComponent<LetterBehaviour>();
                            tempLetterBehaviour.letterGripped = false;
                            pushLetter = false;
                        }
                        pullLetter = null;
                        letterConfigured = false;
                        horizontalInput = 0;
                    }
                }
                else
                {
                    ClearLetter();
                    ResetLiftLetter();
                    ResetDirectLift();
                }
            }
        }
        return result;
    }

    bool BodyHit(LayerMask layerMask, Ray2D bodyRay, float rayDistance, bool drawRay, bool checkAngle)
    {
        RaycastHit2D rayCastHit = Physics2D.Raycast(bodyRay.origin, bodyRay.direction, rayDistance, layerMask);
        return BodyRaycast(rayCastHit, layerMask, bodyRay, checkAngle);
    }

    public void pushLetterBools(bool condition)
    {
        pushLetter = condition;
        animator.SetBool("pushLetter", condition);
    }

    public void GoToPush(bool condition)
    {
        animator.SetBool("pushBegin", condition);
    }

    void pushBeginBools(bool condition)
    {
        pushBegin = condition;
        GoToPush(condition);
    }

    /// <summary>
    /// The longer letter-ray distance is kept while a letter is lifted.
    /// </summary>
    void ResetPushLetter()
    {
        pushLetterBools(false);
        BodyColliderSize(normalBodyColliderSize);
        if (!letterLifted)
            letterHitDistance = letterHitNormalDistance;
    }

    /// <summary>
    /// Draws the letter-ray reach for debugging.
    /// </summary>
    void debugBodyRay(Ray2D bodyRay, float direction)
    {
        Vector2 debugVector2 = bodyRay.origin;
        debugVector2.x = bodyRay.origin.x + letterHitDistance * direction;
        Debug.DrawLine(bodyRay.origin, debugVector2);
    }

    /// <summary>
    /// Only the complete hero checks for vaults and ledges, using collisionDistance as the ray
    /// length.
    /// </summary>
    void CheckJumpOverHit(Ray2D bodyRay, ref bool wallCollision)
    {
        if (heroComplete)
        {
            jumpOverHit = BodyHit(jumpOverLayerMask, bodyRay, collisionDistance, false, false);
        }
        else
        {
            jumpOverHit = false;
        }
    }

    /// <summary>
    /// The ray starts at the head origin, raised by a quarter height and shifted a quarter width
    /// forward. It aims diagonally up and forward and reaches cancelationThrowDistance × 0.1 (0.25
    /// by default) into static ground.
    /// </summary>
    void CheckLetterThrow(Ray2D bodyRay, ref bool wallCollision)
    {
        Vector3 location = bodyRay.origin;
        location.y = headRayOrigin.position.y + heroHalfHeight / 2;
        location.x = headRayOrigin.position.x + heroHalfWidth / 2 * bodyRay.direction.x;
        bodyRay.origin = location;

        float hitDist = cancelationThrowDistance * 0.1f;

        bodyRay.direction = bodyRay.direction + Vector2.up;
        
        if (heroComplete)
        {
            mLetterThrowCollision = BodyHitWithHitPoint(World.staticJustGround, bodyRay, hitDist, false, false, ref mLetterThrowCollisionPosition);

            Debug.DrawLine(bodyRay.origin, bodyRay.origin + (bodyRay.direction * hitDist));
        }
        else {
            mLetterThrowCollision = false;
        }
    }

	/// <summary>
	/// Casts two letter rays, straight ahead and 45 degrees up, the second 10 % longer (0.8 gives
	/// 0.88); the first hit wins. The mobile action button is faded in for a letter, a pullable
	/// lever or, in a blocked tutorial, any hit, and faded out when nothing is hit.
	/// </summary>
	bool CheckLetterHits(Ray2D thisBodyRay, float hitDistance)
	{
        bool result = false;

        Ray2D[] bodyRayArray = new Ray2D[2];
        for (int i = 0; i < bodyRayArray.Length; i++)
        {
            bodyRayArray [i] = thisBodyRay;
        }
        if (bodyRayArray.Length > 1)
            bodyRayArray[1].direction = (bodyRayArray[1].direction + Vector2.up).normalized;

        float hitDist = hitDistance;
        for (int i = 0; i < bodyRayArray.Length; i++) {
            if (i > 0)
            hitDist = hitDistance * 1.1f;
            if (BodyHit(letterLayer, bodyRayArray[i], hitDist, true, false))
            {
                result = true;
                break;
            }
        }

		if (result)
		{
			if (letterHit)
			{
				Lever lever = letterHit.GetComponent<Lever>();
				if (lever != null)
				{
					if (lever.IsPullingAllowed())
					{
						if (MyInput.m_TouchJoyStick != null) MyInput.m_TouchJoyStick.ActionConditionMet();
						if (MobileManager.Instance.actionButtonfaded && MobileManager.Instance.actionButtonfadeAllowed)
						{
							MobileManager.Instance.FadetoggleActionButton();
						}
					}
				}
				else
				{
					if (MyInput.m_TouchJoyStick != null) MyInput.m_TouchJoyStick.ActionConditionMet();
					if (MobileManager.Instance.actionButtonfaded && MobileManager.Instance.actionButtonfadeAllowed)
					{
						MobileManager.Instance.FadetoggleActionButton();
					}
				}
			}
			else
			{
				if (MyInput.m_TouchJoyStick != null) MyInput.m_TouchJoyStick.ActionConditionMet();
				if (MobileManager.Instance.actionButtonfaded && MobileManager.Instance.actionButtonfadeAllowed && MobileManager.Instance.blockedInTutorial)
				{
					MobileManager.Instance.FadetoggleActionButton();
				}
			}
		}
		else if(!MobileManager.Instance.actionButtonfaded && MobileManager.Instance.actionButtonfadeAllowed)
		{
			MobileManager.Instance.FadetoggleActionButton();
		}

        return result;
    }


    // check right for collision or hit  --> would change from direction to position
    void CastRayRight(Vector2 rayPosition)
    {
        // Fills the right-side flags and clears the left-side ones. The letter rays run twice with
        // the same length, once for the hit flag and once for grip range.
        Ray2D bodyRay = new Ray2D(rayPosition, Vector2.right);
        rightCollision = BodyHit(environmentLayer, bodyRay, collisionDistance, false, true);
        rightLetterHit = CheckLetterHits(bodyRay, letterHitDistance);
        rightGripDistance = CheckLetterHits(bodyRay, letterHitDistance);
        wallCollisionShort = BodyHit(World.staticJustGround, bodyRay, cancelationDropDistance, true, true);
        CheckJumpOverHit(bodyRay, ref rightCollision);
        bool dummy = false;
        CheckLetterThrow(bodyRay, ref dummy);

        leftCollision = false;
        leftLetterHit = false;
        leftGripDistance = false;

        debugBodyRay(bodyRay, 1f);
    }

    // check left for collision or hit  --> would change from direction to position
    void CastRayLeft(Vector2 rayPosition)
    {
        // Mirror of CastRayRight.
        Ray2D bodyRay = new Ray2D(rayPosition, -Vector2.right);
        leftCollision = BodyHit(environmentLayer, bodyRay, collisionDistance, false, true);
        leftLetterHit = CheckLetterHits(bodyRay, letterHitDistance);
        leftGripDistance = CheckLetterHits(bodyRay, letterHitDistance);
        wallCollisionShort = BodyHit(World.staticJustGround, bodyRay, cancelationDropDistance, true, true);
        CheckJumpOverHit(bodyRay, ref leftCollision);
        bool dummy = false;
        CheckLetterThrow(bodyRay, ref dummy);

        rightCollision = false;
        rightLetterHit = false;
        rightGripDistance = false;

        debugBodyRay(bodyRay, -1f);
    }


    /// <summary>
    /// Casts a static-ground ray over cancelationThrowDistance in the given direction and stores
    /// the hit point.
    /// </summary>
    bool CastWallCheckRays(Vector2 rayPosition, int direction, ref Vector2 wallCollisionPosition)
	{
        Vector2 directionVector = Vector2.right;
        directionVector.x *= direction;
		Ray2D bodyRay = new Ray2D(rayPosition, directionVector);
        bool result = BodyHitWithHitPoint(World.staticJustGround, bodyRay, cancelationThrowDistance, true, true, ref wallCollisionPosition);

        debugBodyRay(bodyRay, direction);
        return result;
    }

    /// <summary>
    /// Ray origins depend on the stage: the head, the torso raised to head height, or half height
    /// above the hero.
    /// </summary>
    void BodyRays()
    {
        Vector2 headPosition = Vector2.zero;
        Vector2 wallWideCollisionPoint = Vector2.zero;
        Vector2 wallHeadCollisionPoint = Vector2.zero;
        
        if (justHead)
        {
            headPosition = new Vector2(heroHead.position.x, heroHead.position.y + headHalfSize); // sketchy  jumpin effect when turning without this line 
        }
        else if (bodyAndHead)
        {
            headPosition = new Vector2(heroTorso.position.x, heroTorso.position.y + (headSprite.position.y - heroTorso.position.y));
        }
        else
        {
            headPosition = new Vector2(thisTransform.position.x, thisTransform.position.y + heroHalfHeight);
            wallWideCollisionPoint = new Vector2(thisTransform.position.x, thisTransform.position.y + heroHalfHeight);
            wallHeadCollisionPoint = new Vector2(thisTransform.position.x, thisTransform.position.y + 1.7f);
        }
        
        if (facingRight)
        {
            CastRayRight(headPosition);
            wallCollisionWide = CastWallCheckRays(wallWideCollisionPoint, 1, ref wallCollisionPosition);
            wallCollisionHeadHeight = CastWallCheckRays(wallHeadCollisionPoint, 1, ref wallCollisionPositionHeadHeight);        
            if (justHead)
            {
                CastRayLeft(headPosition); // functions checks if head is available
            }
        }
        else
        {
            CastRayLeft(headPosition);
            wallCollisionWide = CastWallCheckRays(wallWideCollisionPoint, -1, ref wallCollisionPosition);
            wallCollisionHeadHeight = CastWallCheckRays(wallHeadCollisionPoint, -1, ref wallCollisionPositionHeadHeight);
        }

        // stay collider
        if (!heroIsgrounded && !bodyAndHead)
        {
            bodyCollider.size = bodycolliderSize;
        }
    }

    // Assigns standard, or ice material Colliders
    public void SwitchFeetColliders(bool noFriction, bool friction)
    {
        if (collidersActive)
        {
            feetColliders[0].enabled = noFriction;
            feetColliders[1].enabled = friction;
        }
    }

    // makes sure hero doesnt get stuck by picking the correct well ground collider
    void ChangeFeetPhysics(float rawHorizontalInput)
    {
        // Ice or air uses the no-friction circle. Idling under 0.2 input, inside a ladder region
        // or while blocked uses the friction circle. Moving on normal ground uses no friction. On
        // ropes, as a head, in water and during climb down nothing changes.
        if (!ropeGrabbed && !justHead && !waterTriggerEntered && !climbDownStarted)
        {
            if (groundTag == "ice" || !heroIsgrounded)
            {
                SwitchFeetColliders(true, false);
            }
            else if (rawHorizontalInput < 0.2f || blockFeetColliderSwitch || blockMovent)
            {
                SwitchFeetColliders(false, true);
            }
            else
            {
                SwitchFeetColliders(true, false);
            }
        }
    }

    /// <summary>
    /// A push can begin only when nothing is pushed or lifted. For a letter (not a lever), the
    /// mobile up arrow and the jump fade are shown.
    /// </summary>
    bool PushBegin()
    {

		if (!pushLetter && !liftedLetter)
		{
			pushBegin = true;
		}
		else
		{
			pushBegin = false;
		}
        animator.SetBool("pushBegin", pushBegin);

        if (pushBegin && letterHit && !letterHit.GetComponent<Lever>())
        {
            MobileManager.Instance.SetUpArrorActive(true);
            MobileManager.Instance.FadeJumpButton(true);
        }
        return pushBegin;
    }

    // brakes heros speed for input doesn't allow horizontal movement
    public void BreakAllHorizontalSpeeds(float groundBrakeIndex, float airBrakeIndex)
    {
        // Uses the ground factor for input and the air factor for both jump carries; a factor ×
        // deltaTime of 1 or more zeroes the value in one frame.
        horizontalInput = Mathf.Lerp(horizontalInput, 0f, Time.deltaTime * groundBrakeIndex);
        jumpHorizontalSpeed = Mathf.Lerp(jumpHorizontalSpeed, 0, Time.deltaTime * airBrakeIndex);
        horizontalSpeedAtJump = Mathf.Lerp(horizontalSpeedAtJump, 0, Time.deltaTime * airBrakeIndex);
    }

    // stops movement while colliding facing direction
    bool FacingCollisions(float input)
    {
        // True when input points at a wall or at an unpushed letter on that side, and whenever a
        // push is beginning.
        bool result = false;

        if ((input > 0 && (rightCollision || (rightLetterHit && !pushLetter)) || (input < 0 && (leftCollision || (leftLetterHit && !pushLetter)))) || pushBegin)
        {
            result = true;
        }
        return result;
    }

    // stops movemnet for collisions over possible ground tags
    bool GroundTransformBlocksHorizontalMovement()
    {
        // Ground tagged "lie_monster" blocks horizontal movement.
        bool result = false;
        switch (groundTag)
        {
            case "lie_monster":
                result = true;
                break;

            default:
                break;
        }
        return result;
    }

    IEnumerator SetLiftLetterinSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        liftLetter = true;
    }

    /// <summary>
    /// Builds horizontalInput. It updates walk animation and feet colliders, sets the jump flag
    /// when rising, and ramps input toward the stick, capped by stick size for analog input. It
    /// brakes without input, against walls, blocks or virtual walls, and for the complete hero
    /// starts pushes or direct lifts on action input.
    /// </summary>
    float HorizontalInput()
    {
        float horizontalRawAxis = MyInput.GetHorizontalAxisValue();
        float horizontalAxis = Mathf.Abs(horizontalRawAxis);

        // run item to stop at walls
        if (bodyAndHead && (leftCollision || rightCollision))
        {
            animator.SetFloat("walkRawInput", 0f);
        }
        else
        {
            animator.SetFloat("walkRawInput", Mathf.Abs(horizontalRawAxis));
        }

        // forces start jump without space key for jumping into bodyAndHead collider
        ChangeFeetPhysics(horizontalAxis);

        if (!heroIsgrounded)
        {
            // Rising faster than 1 while airborne counts as jumping even without the jump key;
            // head-only stages clear the flag on ground.
            if (thisRigidBody.velocity.y > 1f)
            {
                jump = true;
            }
        }
        else if (heroIsgrounded)
        {
            if (justHead || bodyAndHead)
            {
                jump = false;
            }
        }

        if (!jump)
        {
            if ((getOutOfLadder || climbLadder) && heroComplete)
            {
                horizontalInput = 0f;
            }
			else
			{
			    // set max velocity of Hero
                float maxHorizaontalConstant = 1;
				// Keys give a cap of 1; an analog stick caps at its deflection, so 0.5 deflection
				// limits input to 0.5.
				if (!MyInput.HorizontalKey())
				{
					maxHorizaontalConstant = horizontalAxis;
				}

	            // this controls strength and velocity of Hero movement 
	            if (horizontalAxis > 0.2f)
	            {
					// The ramp is skipped under a 0.2 dead zone, while blocked or while facing a
					// collision.
					if (!blockHorizontalMovement && (!FacingCollisions(horizontalRawAxis)))
	                {
						horizontalInput = Mathf.Clamp(horizontalInput += horizontalRawAxis * Time.deltaTime * slideIndex, -maxHorizaontalConstant, maxHorizaontalConstant);
	                }
	            }
			}
		}

		// brake velocity prior to colliding with walls
		if ((!MyInput.HorizontalInput()) && !marioJump)
		{
			BreakAllHorizontalSpeeds(brakeIndex, jumpHorizontalBrakeIndex);
		}

        // push Action: changed onKey trigger to direct trigger of the priciple action
        if (heroComplete)
        {
            // Pushing needs no direct lift or throw animation, an active action key, no sting and
            // a letter in grip range on the facing side.
            bool restCondition = !directLiftStarted && !throwingAnimationRunning && actionKeyActive && !stinging && ((facingRight && rightGripDistance) || (!facingRight && leftGripDistance));
            if (restCondition && DeveloperCfg.IsMobile())
            {
                MyInput.m_TouchJoyStick.ActionConditionMet();
            }

            if (MyInput.ActionKeyPressed() && restCondition)
            {
                PushBegin();
            }
			else if (MyInput.GamePadLiftKeyDown() && restCondition)
            {
                // The gamepad lift starts a push and allows the lift 0.4 s later.
                PushBegin();
                directLiftStarted = true;
                mDirectLiftHasBeenStarted = true;
                StartCoroutine(SetLiftLetterinSeconds(0.4f));
            }
            else if (!directLiftStarted)
            {
                // Without action input, every push and lift state is reset.
                mDirectLiftHasBeenStarted = false;
            
                pushBeginBools(false);
                ResetLiftLetter();
                ResetPushLetter();
            }
        }

        // brake when colliding
		if (FacingCollisions(horizontalInput) || blockHorizontalMovement || GroundTransformBlocksHorizontalMovement())
		{
			// Factor 160: at 60 fps, deltaTime × 160 is 2.7, which Lerp clamps to 1, so input
			// drops to zero in one frame.
			horizontalInput = Mathf.Lerp(horizontalInput, 0f, Time.deltaTime * 160f);
		}

		if ((horizontalRawAxis > 0 && virtualWallRight) || (horizontalRawAxis < 0 && virtualWallLeft))
		{
			BreakAllHorizontalSpeeds(160f, 150f);
		}
		return horizontalInput;
    }

    /// <summary>
    /// Running speed normally. With a letter it is walking speed, easing down at 15 × deltaTime
    /// when the hero is faster: from 7.7 at 60 fps one frame gives about 7.4.
    /// </summary>
    float HeroMaxSpeed()
    {
        float maxVelocity = runningSpeed;

		if (liftedLetter)
        {
            float absVelocityX = Mathf.Abs(thisRigidBody.velocity.x);
            if (absVelocityX <= walkingSpeed)
            {
                maxVelocity = walkingSpeed;
            }
            else
            {
                maxVelocity = Mathf.Lerp(absVelocityX, walkingSpeed, Time.deltaTime * 15f);
            }
        }
        

        return maxVelocity;
    }

    /// <summary>
    /// Sprites are mirrored by negating the x scale of the sprite root; facingRight flips with it.
    /// </summary>
    void FlipHeroSprite()
    {
        facingRight = !facingRight;
        Vector3 thirdLocalScaler = heroSprites.localScale;
        thirdLocalScaler.x *= -1;
        heroSprites.localScale = thirdLocalScaler;
    }

    /// <summary>
    /// A nonzero direction sets facing by its sign; zero uses the sign of horizontalInput. Nothing
    /// happens while flipping is disabled.
    /// </summary>
    public void Flip(float direction)
    {
        if (!flippingDisabled)
        {
            if (Mathf.Abs(direction) > 0f)
            {
                if (direction > 0f && !facingRight)
                {
                    FlipHeroSprite();
                }
                else if (direction < 0f && facingRight)
                {
                    FlipHeroSprite();
                }
            }
            else if (horizontalInput > 0f && !facingRight)
            {
                FlipHeroSprite();
            }
            else if (horizontalInput < 0f && facingRight)
            {
                FlipHeroSprite();
            }
        }
    }

    /// <summary>
    /// Adds stick × deltaTime × index while airborne: full stick at 80 and 60 fps adds about 1.33
    /// per frame. Once x speed reaches maxSpeed, only input against the motion is added.
    /// </summary>
    float JumpHorizontalSpeed()
    {
		if (!heroIsgrounded)
        {
			float horizontalJumpSpeed = MyInput.GetHorizontalAxisValue() * Time.deltaTime * jumpHorizontalSpeedIndex;

			if (Mathf.Abs(thisRigidBody.velocity.x) < maxSpeed)
			{
				jumpHorizontalSpeed += horizontalJumpSpeed;
			}
			else
			{
				if (thisRigidBody.velocity.x <= -maxSpeed)
				{
					if (horizontalJumpSpeed > 0f){
						jumpHorizontalSpeed += horizontalJumpSpeed;
					}
				}
				else if (thisRigidBody.velocity.x >= maxSpeed)
				{
					if (horizontalJumpSpeed < 0f){
						jumpHorizontalSpeed += horizontalJumpSpeed;
					}
				}
			}
		}
        return jumpHorizontalSpeed;
    }

    /// <summary>
    /// Range(4, 5) always picks clip 4.
    /// </summary>
    void PlayGrabLadderSound()
    {
        myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[2], AudioMixer.staticClimbingLadderAudio[UnityEngine.Random.Range(4, 5)], AudioMixer.staticClimbingLadderVolume[0], false, 0f, true);
    }
    /// <summary>
    /// Eases x to 0.3 units toward the grip side of the ladder at 10 × deltaTime, and turns away
    /// from that side once within 2 units.
    /// </summary>
    void LerpToLaddersCenter()
    {
        heroVelocity.x = 0;
        Vector3 position = thisTransform.position;
        float ladderXPosition = ladderPosition.x + (0.3f * laddergrippSide);
        position.x = Mathf.Lerp(position.x, ladderXPosition, Time.deltaTime * 10f);

        if (Mathf.Abs(position.x - ladderXPosition) < 2f)
        {
            Flip(-laddergrippSide);
        }

        thisTransform.position = position;
    }


    /// returns true when a wall is close beside the hero in the given direction
    bool WallsExist(int direction)
    {
        // Casts two 1.5-unit static-ground rays toward the given side, at the hero's top and
        // bottom; true on the first hit.
        bool result = false;
        Ray2D[] hitTestRays = new Ray2D[2];

        Vector2 rayOrigin = new Vector2(thisTransform.position.x, heroBottom.position.y);
        rayOrigin.y += heroSize.y;

        if (direction > 0)
        {
            hitTestRays[0] = new Ray2D(rayOrigin, Vector2.right);
            rayOrigin.y -= heroSize.y;
            hitTestRays[1] = new Ray2D(rayOrigin, Vector2.right);
        }
        else if (direction < 0)
        {
            hitTestRays[0] = new Ray2D(rayOrigin, -Vector2.right);
            rayOrigin.y -= heroSize.y;
            hitTestRays[1] = new Ray2D(rayOrigin, -Vector2.right);
        }

        foreach (Ray2D ray in hitTestRays)
        {
            if (Physics2D.Raycast(ray.origin, ray.direction, 1.5f, World.staticJustGround))
            {
                result = true;
                DebugClimbRays(ray, direction);
                break;
            }
        }
        return result;
    }

    void DebugClimbRays(Ray2D ray, int direction)
    {
        Vector2 debugVector2 = ray.origin;
        debugVector2.x += 15 * direction;
        Debug.DrawLine(ray.origin, debugVector2, Color.green);
    }


    /// <summary>
    /// Off a ladder, returns the current vertical speed. On a ladder, returns stick ×
    /// climbingSpeed, easing to 0 when moving up at the top or down on the ground. The animation
    /// index maps -3.7..3.7 to 0..1.
    /// </summary>
    float VerticalMovement()
    {
        float result = thisRigidBody.velocity.y;
        if (climbLadder)
        {
            result = MyInput.GetVerticalAxisValue() * climbingSpeed;
            float newClimbingspeed = (thisRigidBody.velocity.y / climbingSpeed + 1) / 2;
            animator.SetFloat("climbingSpeedIndex", newClimbingspeed);

            if ((ladderTopReached && result > 0) || (heroIsgrounded && result < 0))
            {
                result = Mathf.Lerp(thisRigidBody.velocity.y, 0, Time.deltaTime * 10f);
			}
        }
        return result;
    }

    /// <summary>
    /// Leaves ladder physics: the jump flag is set, push-out mode turns on and gravity is restored.
    /// </summary>
    void ResetLadderHero()
    {
        Debug.Log("ResetLadder Hero: GetOutofLadder = true");

        jump = true;
        getOutOfLadder = true;
        thisRigidBody.gravityScale = originalGravityScale;
    }

    void ResetJumpHorizontalSpeedIndex()
    {
        // allow the hero to brake fast after ladder jump by moving into opposing direction
        if (jumpHorizontalSpeedIndex != normalJumpHorizontalSpeedIndex && !getOutOfLadder)
        {
            if ((facingRight && MyInput.HorizontalAxeDown("left",0.7f)) || (!facingRight && MyInput.HorizontalAxeDown("right",0.7f)))
            {
				jumpHorizontalSpeedIndex = normalJumpHorizontalSpeedIndex;
            }
        }
    }

    /// <summary>
    /// Lowers air control to 30 for the exit. A nonzero push such as maxSpeed 7.7 sets push
    /// velocity x, with y 6 or the current rise plus 6 when up is held; the hero faces the push,
    /// both jump carries become push/4 (1.925) and input is clamped to ±1.
    /// </summary>
    void GetOutOfLadder(float pushForce)
    {
        jumpHorizontalSpeedIndex = 30;
        if (pushForce != 0)
        {
            pushOutLadderForce.x = pushForce;
            if (MyInput.GetVerticalAxisValue() > 0.2f)
            {
                pushOutLadderForce.y = thisRigidBody.velocity.y + verticalPushOutLadderConstant;
            }
            else
            {
                pushOutLadderForce.y = verticalPushOutLadderConstant;
            }
            Flip(pushForce);
            float heroPushForce = pushForce / 4;
            horizontalSpeedAtJump = heroPushForce;
            jumpHorizontalSpeed = heroPushForce;
			horizontalInput = Mathf.Clamp(pushForce, -1, 1);
        }
        ResetLadderHero();
        PlayJumpSound();
    }

    /// <summary>
    /// Keeps the hero centred on the ladder and fades the mobile jump button when the chosen exit
    /// side is walled. It picks an exit from touch arrows with the jump button, or from the jump
    /// key at the top.
    /// </summary>
    void ClimbHorizontalBehaviour()
    {
		if (!getOutOfLadder)
			LerpToLaddersCenter();

		bool allowRightLadderClimbExit = false;
		bool allowLeftLadderClimbExit = false;

		if (MyInput.m_TouchJoyStick != null && MobileManager.Instance.rightArrow)
		{
			if (WallsExist(1))
			{
				MobileManager.Instance.FadeJumpButton(true);
			}
			else
			{
				MobileManager.Instance.FadeJumpButton(false);
			}
		}
		else if (MyInput.m_TouchJoyStick != null && MobileManager.Instance.leftArrow)
		{
			if (WallsExist(-1))
			{
				MobileManager.Instance.FadeJumpButton(true);
			}
			else
			{
				MobileManager.Instance.FadeJumpButton(false);
			}
		}
		else
		{
			if (WallsExist(-laddergrippSide))
			{
				MobileManager.Instance.FadeJumpButton(true);
			}
			else
			{
				MobileManager.Instance.FadeJumpButton(false);
			}
		}

		if (MyInput.m_TouchJoyStick != null)
		{
			if (MobileManager.Instance.leftArrow && TouchJoystick.m_JumpUIButtonPressed)
			{
				allowLeftLadderClimbExit = true;
			}
			else if (MobileManager.Instance.rightArrow && TouchJoystick.m_JumpUIButtonPressed)
			{
				allowRightLadderClimbExit = true;
			}
			else if (TouchJoystick.m_JumpUIButtonPressed && !WallsExist(-laddergrippSide))
			{
			    if (laddergrippSide < 0)
			    {
			        allowRightLadderClimbExit = true;
			    }
			    else
			    {
			        allowLeftLadderClimbExit = true;
			    }
			}
		}

		if (MyInput.m_TouchJoyStick != null)
		{
			if (MyInput.m_TouchJoyStick.IsJumpKeyDown() && ladderTopReached)
			{
				if (MyInput.GetHorizontalAxisValue() > 0)
				{
					allowRightLadderClimbExit = true;
				}
				else if (MyInput.GetHorizontalAxisValue() < 0)
				{
					allowLeftLadderClimbExit = true;
				}
			}
		}

		if (allowRightLadderClimbExit)
		{
			ExitLadderToTheRight();
		}
		if (allowLeftLadderClimbExit)
		{
			ExitLadderToTheLeft();
		}
    }

	/// <summary>
	/// Exits only when no wall is on that side.
	/// </summary>
	public void ExitLadderToTheLeft()
	{
        if (climbLadder && !WallsExist(-1))
        {
			GetOutOfLadder(-maxSpeed);
        }
	}

	/// <summary>
	/// Drops off the bottom: no push, ladder state cleared, and push-out mode switched back off.
	/// </summary>
	public void ExitLadderToTheBottom()
	{
		if (climbLadder)
		{
			animator.SetBool("climbLadder", false);
			climbLadder = false;
			MobileManager.Instance.SetUpArrorActive(false);
			MobileManager.Instance.SetDownArrorActive(false);
			MobileManager.Instance.FadeJumpButton(false);
			GetOutOfLadder(0);
			ResetLadderHero();
			getOutOfLadder = false;
		}
	}

	public void ExitLadderToTheRight()
	{
        if (climbLadder && !WallsExist(1))
        {
			GetOutOfLadder(maxSpeed);
        }
	}

	/// <summary>
	/// Tries the left exit first, then the right.
	/// </summary>
	public void ExitLadder()
	{
		ExitLadderToTheLeft();
		ExitLadderToTheRight();
	}

    /// <summary>
    /// Moves x toward zero by brakeIndex × deltaTime without passing zero: 40 at 60 fps removes
    /// about 0.67 per frame.
    /// </summary>
    void CeroOutHorizontalSpeed (float brakeIndex)
    {
        if (heroVelocity.x > 0)
        {
            heroVelocity.x = Mathf.Clamp(heroVelocity.x - Time.deltaTime * brakeIndex, 0, heroVelocity.x);
        }
        else
        {
            heroVelocity.x = Mathf.Clamp(heroVelocity.x + Time.deltaTime * brakeIndex, heroVelocity.x, 0);
        }
    }

    /// <summary>
    /// With forced max speed, runs at full speed toward the sprite's facing. On ice, input adds
    /// input × iceSpeed per frame within ±maxSpeed, and without input or against a collision the
    /// speed bleeds off. Elsewhere x is simply input × maxSpeed.
    /// </summary>
    void DefineHeroVelocity(float thisHorizontalInput)
    {
        if (forceMaxSpeed)
        {
            heroVelocity = new Vector2(heroSprites.localScale.x * runningSpeed , VerticalMovement());
        }
        else
        {
            if (groundTag == "ice")
            {
                if (MyInput.HorizontalInput() && !FacingCollisions(heroVelocity.x))
                {
            
					float val = thisHorizontalInput * iceSpeed;
                    heroVelocity = new Vector2(Mathf.Clamp(heroVelocity.x + val, -maxSpeed, maxSpeed), VerticalMovement());
                }
                else
                {
                    CeroOutHorizontalSpeed(iceBrakeIndex);
                    heroVelocity.y = VerticalMovement();
                    if (FacingCollisions(heroVelocity.x))
                    {
                        CeroOutHorizontalSpeed(collisionBreakIndex);
                    }
                }
            }
            else
            {
                heroVelocity = new Vector2(thisHorizontalInput * maxSpeed, VerticalMovement());
            }
        }
    }

    /// <summary>
    /// 1 at running speed, so 3.85 gives 0.5.
    /// </summary>
    float WalkRunIndex()
    {
        float runningIndex = Mathf.Abs(thisRigidBody.velocity.x) / runningSpeed;
        return runningIndex;
    }

	void SetAnimatorValues()
	{
		 float thisWalkRunIndex = 0f;
		// On ice the blend is 1 while moving against nothing and 0 otherwise, so skating plays the
		// full run animation.
		if (groundTag == "ice")
		{
			if (!FacingCollisions(MyInput.GetHorizontalAxisValue()) && MyInput.HorizontalInput())
			{
				thisWalkRunIndex = 1f;
			}
			else if (!MyInput.HorizontalInput() || FacingCollisions(MyInput.GetHorizontalAxisValue()))
			{
				thisWalkRunIndex = 0f;
			}
			else
			{
				thisWalkRunIndex = WalkRunIndex();
			}
		}
		else
		{
			thisWalkRunIndex = WalkRunIndex();
		}

		float pushWalkIndex = Mathf.Abs(thisRigidBody.velocity.x) / pushingSpeed;
		float idleWalkIndex = Mathf.Abs(thisRigidBody.velocity.x) / walkingSpeed;

		animator.SetFloat("walkIdleIndex", idleWalkIndex);

        // Mid-range values move a quarter of the way per update: animator 0.2 and target 0.6 give
        // 0.3. Values near 0 or 1, or within 0.05 of the current one, are set directly.
        if (Mathf.Abs(animator.GetFloat("WalkRunIndex") - thisWalkRunIndex) > 0.05f || thisWalkRunIndex > 0.9f || thisWalkRunIndex < 0.1f)
		{
            if (thisWalkRunIndex < 0.9f && thisWalkRunIndex > 0.1f)
            {
				float from = animator.GetFloat ("WalkRunIndex");
				thisWalkRunIndex = ((animator.GetFloat ("WalkRunIndex") * 3) + thisWalkRunIndex) / 4;
            }
            animator.SetFloat("WalkRunIndex", thisWalkRunIndex);
		}

		animator.SetFloat("pushWalkIndex", pushWalkIndex);
		animator.SetFloat("fallingSpeed", heroVelocity.y);
		if (inGas)
		{
			float statueAnimIndex = Mathf.Abs(thisRigidBody.velocity.x) / pushingInGasSpeed; // to switch TweenIdle and Walk to push gasPush_idle faster
			animator.SetFloat("push_gas_idle_index", statueAnimIndex);
		}
	}
    /// <summary>
    /// Per-frame movement. Picks maxSpeed and facing for the stage and situation and computes
    /// heroVelocity. It then overrides x for jumps, ladders, rope exits, throws and forced motion,
    /// writes the result to the rigidbody and updates the animation.
    /// </summary>
    void MoveCharacter(float thisHorizontalInput) // both horizontal and vertical movement
    {
        if (bodyAndHead)
        {
            maxSpeed = bodyAndHeadSpeed;
            Flip(MyInput.GetHorizontalAxisValue());
        }
        else
        {
			if (!heroIsgrounded)
			{
				if (!climbLadder)
				{
					if (!jump)
					{
						// Airborne, not jumping and with nearly zero vertical speed: Jump is still
						// checked, so a press at that moment works.
						if (Mathf.Abs(thisRigidBody.velocity.y) < 0.01f)
						{
							if (!justHead)
							{
								if (!bodyAndHead)
								{
									Jump(new Vector2(0, verticalJumpForce), false);
								}
							}
						}
					}
				}
			}

            if (heroIsgrounded && !climbLadder)
            {
                maxSpeed = HeroMaxSpeed();
                // stop driving the hero character while pushing

                if (pullingLetter)
                {
                    maxSpeed = pullingSpeed;
                }
                else if (pushLetter)
                {
					if (!inGas)
					{
						maxSpeed = pushingSpeed;
					}
					else
					{
						maxSpeed = pushingInGasSpeed;
					}
                }

                if (justHead)
                {
                    maxSpeed = headSpeed;
                }
                else if (!justHead && !bodyAndHead)
                {
                    // Checked every grounded frame; Jump only acts when the jump key is pressed.
                    Jump(new Vector2(0, verticalJumpForce), false);
                }

                // Facing follows the stick only when nothing is gripped, lifted or thrown; on ice
                // the raw axis is used.
                if (!pullLetter && !pushBegin && !lifting && !throwing && !justHead)
                {
                    // this flip implementation allows push and lift without flipping the hero sprite
                    if (MyInput.HorizontalInput() && Mathf.Abs(MyInput.GetHorizontalAxisValue()) > 0.3f)
                    {
						if (groundTag == "ice")
						{
							Flip(MyInput.GetRawHorizontalAxisValue());
						}
						else
						{
							Flip(0f);
						}
                    }
                }
                else if(pushBegin && letterLifted)
                {
                    if(MyInput.HorizontalKeyPressed("left"))
                    {
                        Flip(-1f);
                    }else if (MyInput.HorizontalKeyPressed("right"))
                    {
                        Flip(1f);
                    }
                }

            }
            else
            {
                // Airborne: horizontalInput is zeroed, the hero faces the stick or keys, and speed
                // is limited to running speed; a head alone gets half head speed.
                if (justHead)
                {
                    maxSpeed = headSpeed / 2;
                }
                else
                {
                    // stop all horizontal things while the hero is not on ground
                    horizontalInput = 0f;
					if (MyInput.HorizontalInput() && Mathf.Abs(MyInput.GetHorizontalAxisValue()) > 0.3f && !climbLadder)
                    {
						if (MyInput.GetHorizontalAxisValue() > 0f)
                        {
                            Flip(1f);
                        }
						else if (MyInput.GetHorizontalAxisValue() < 0f)
                        {
                            Flip(-1f);
                        }
                    }
                    // original left vs. right less than 0 variant of for key input
                    else if (MyInput.HorizontalKeyPressed("left")){
                       Flip(-1f);
                    }
                    else if (MyInput.HorizontalKeyPressed("right")){
                        Flip(1f);
                    }

                    maxSpeed = runningSpeed;
                }
            }
        }

        DefineHeroVelocity(thisHorizontalInput);
        if (jump)
        {
            if (forceMaxSpeed)
            {
                heroVelocity.x = runningSpeed * heroSprites.lossyScale.x;
            }
            else
            {
                // Jump speed is the take-off carry plus air control, clamped to running speed: 5 +
                // 1.3 gives 6.3.
                heroVelocity.x = Mathf.Clamp(horizontalSpeedAtJump + JumpHorizontalSpeed(), -runningSpeed, runningSpeed);
            }
        }

        if (heroComplete)
        {
            AllowPullLetter();
            if (climbLadder && !getOutOfLadder)
            {
                ClimbHorizontalBehaviour();
            }
            else if (getOutOfLadder)
            {
                heroVelocity.x = pushOutLadderForce.x;
                heroVelocity.y = pushOutLadderForce.y;
            }

            if (jumpingOutOfRope)
            {
                heroVelocity.x = thisRigidBody.velocity.x;
            }

            if (throwing && heroIsgrounded)
            {
                heroVelocity.x = 0;
            }

            if (blockHorizontalMovement && movementWithoutInput)
            {
                MoveWithoutInput();
            }
        }
        
        thisRigidBody.velocity = heroVelocity;
        SetAnimatorValues();
    }

    /// <summary>
    /// 0.8 s after letting go, the layer collisions switched off at grab time are turned back on.
    /// </summary>
    IEnumerator ResetLetterPhysicsDetection()
    {
        yield return new WaitForSeconds(0.8f);
        Physics2D.IgnoreLayerCollision(20, 8, false);
    }

    /// <summary>
    /// Called 0.6 s after release through a name-based call.
    /// </summary>
    void ResetJumpingOutOfRope()
    {
        if (jumpingOutOfRope && !ropeGrabbed)
        {
            jumpingOutOfRope = false;
            jumpHorizontalSpeed = 0f;
        }
    }

    /// <summary>
    /// Leaves the rope: the body becomes dynamic with its original drag and upright, takes the
    /// lowest joint's velocity, faces that way, and starts the 0.6 s free-carry window.
    /// </summary>
    void LetGoOffRope(Vector2 jumpForce)
    {
        jumpingOutOfRope = true;
		StartCoroutine(myClasses.Wait.CallMethod(0.6f, "ResetJumpingOutOfRope", gameObject));
        thisRigidBody.isKinematic = false;
        thisRigidBody.drag = originalDrag;
        ropeGrabbed = false;
        lerpIndex = 0f;
        thisTransform.eulerAngles = Vector3.zero;
        heroVelocity.x = jointBelowRigidBody.velocity.x;
        thisRigidBody.velocity = jointBelowRigidBody.velocity;
        Flip(thisRigidBody.velocity.x);
        StartCoroutine(ResetLetterPhysicsDetection());
        animator.SetBool("ropeGrabbed", ropeGrabbed);
        PlayReleaseRopeSound();
    }

    /// <summary>
    /// x is +minJumpOutOfRopeForce.x when the swing velocity is above -1, otherwise negative; y is
    /// always minJumpOutOfRopeForce.y.
    /// </summary>
    Vector2 MinGetOutOfRopeForce(float swingDirection)
    {
        Vector2 returnForce = new Vector2(1, minJumpOutOfRopeForce.y);
        if (swingDirection > -1f)
        {
            returnForce.x = minJumpOutOfRopeForce.x;
        }
        else if (swingDirection < 1f)
        {
            returnForce.x = -minJumpOutOfRopeForce.x;
        }
        return returnForce;
    }

    void PlayJumpSound()
    {
        myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[2], AudioMixer.staticHeroJumpAudio[UnityEngine.Random.Range(0, AudioMixer.staticHeroJumpAudio.Length)], AudioMixer.staticHeroJumpVolume[0], false, 0f, true);
    }

    /// <summary>
    /// Casts a ray one unit up from the head; a hit mutes the jump sound.
    /// </summary>
    bool GroundOnTop ()
    {
        return Rays.CastRay(heroHead.position, new Vector2(heroHead.position.x, heroHead.position.y + 1f), 1f, World.staticJustGround, false);
    }

	/// Jumping - the strictness of execution is changeable for certain calls or normal gameplay
    public void Jump(Vector2 jumpForce, bool forceJump)
    {
        // Fires on the jump key (or a touch tap, counted only on a rope) unless pulling or
        // throwing, or whenever forceJump is set. On a rope the force is rebuilt from the swing
        // and the hero lets go; otherwise it leaves moving ground. Force is added at most once per
        // 0.25 s of real time, after zeroing vertical speed.
        if (!blockJump && !jump)
        {
            ResetRotation();

            jumpHorizontalSpeed = 0f;
            if (((MyInput.JumpKeyDown() || (MyInput.m_TouchJoyStick != null && MyInput.m_TouchJoyStick.OnTouchUpClick(0)) && ropeGrabbed) && (!pullLetter && !throwing)) || forceJump)
            {
                // when grabbing rope break reset physic interaction
                if (ropeGrabbed)
                {
                    float clampedExitFromRopeVelocity = 6;
                    float dinstancesBelowJoint = jointBelow.position.x - allRopeJoints[0].position.x;

                    if (!forceJump)
                    {
                        jumpForce = MinGetOutOfRopeForce(jointBelowRigidBody.velocity.x);
                        // The swing offset adds 150 per unit of horizontal distance between the
                        // lowest joint and the base: 2 units add 300.
                        jumpForce.x += ropeFixedVelocityMultiplicator.x * dinstancesBelowJoint;
                        jumpForce.y = minJumpOutOfRopeForce.y;
                    }

                    LetGoOffRope(jumpForce);
                }

                else
                {
                    ResetMovingGroundsParenting();
                }

                if(Mathf.Abs(m_LastJumpAddForce - Time.realtimeSinceStartup) > 0.25f)
                {
                    Vector2 tempVelocity = thisRigidBody.velocity;
                    tempVelocity.y = 0;
                    thisRigidBody.velocity = tempVelocity;
                    thisRigidBody.AddForce(jumpForce);
                    m_LastJumpAddForce = Time.realtimeSinceStartup;
                }

                // Against a side collision the jump flag stays off, so air control and the jump
                // clamp do not take over.
                if (!leftCollision && !rightCollision)
                {
                    jump = true;
                }

                horizontalSpeedAtJump = thisRigidBody.velocity.x;
                if (!GroundOnTop())
                    PlayJumpSound();
            }
        }
    }

    void ResetJump()
    {
        if (jump)
        {
            jump = false;
        }
        if (jumpHorizontalSpeed != 0)
        {
            jumpHorizontalSpeed = 0;
        }
    }

    /// <summary>
    /// Animator values change only when the pulling state changes.
    /// </summary>
    public void PullingBools(bool pulling)
    {
        if (pullingLetter != pulling)
        {
            pullingLetter = pulling;
            animator.SetBool("pulling", pulling);
            animator.SetBool("pullingKeyDown", MyInput.ActionKeyPressed());
        }
    }
	// this forces the leter over the edge in direction of the wall

    void ForceLetterOverEdge()
    {
        // Sets the letter's push direction away from the hero's top and starts its over-edge push
        // once.
        LetterBehaviour letterBehaviour = pullLetter.GetComponent<LetterBehaviour>();

        if (letterBehaviour)
        {
			if (heroTop.transform.position.x < pullLetter.position.x)
            {
                letterBehaviour.pushDirection = -1;
            }
            else
            {
                letterBehaviour.pushDirection = 1;
            }

            if (!letterBehaviour.push)
            {
                letterBehaviour.push = true;
                letterBehaviour.pushForce = letterBehaviour.overEdgePushForce;
            }
        }
    }

    /// <summary>
    /// Eases the letter's x toward hero x + maxDistance at 20 × deltaTime.
    /// </summary>
    void FixLetterDistanceToHero(float maxDistance)
    {
        Vector3 pullLetterPosition = pullLetter.transform.position;
        float theMaxDistance = thisTransform.position.x + maxDistance;
        pullLetterPosition.x = Mathf.Lerp(pullLetterPosition.x, theMaxDistance, Time.deltaTime * 20f);
        pullLetter.transform.position = pullLetterPosition;
    }

    /// <summary>
    /// Checks the word's first letter when facing left and its last letter when facing right; an
    /// index beyond the word list gives false.
    /// </summary>
    bool LastLetterHitsWall(int letterWordIndex)
    {
        bool result = false;
        int wordIndex = 0;
        string direction = "left";

        if (letterWordIndex < WordCraft.horizontalWordsLetters.Count)
        {

            if (facingRight)
            {
                wordIndex = WordCraft.horizontalWordsLetters[letterWordIndex].Count - 1;
                direction = "right";
            }

            if (WordCraft.horizontalWordsLetters[letterWordIndex][wordIndex].letterBehaviour.WallHit(direction))
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Compares each neighbouring pair's trigger bounds. A gap smaller than the trigger increment
    /// minus 0.2 (0.05 if either letter is "o") means the letters are not all touching.
    /// </summary>
    bool AllLettersTouching(int letterWordIndex)
    {
        bool result = true;
        string leftDirection = "right";
        string rightDirection = "left";
        for (int i = 0; i < WordCraft.horizontalWordsLetters[letterWordIndex].Count - 1; i++)
        {
            Letter firstLetter = WordCraft.horizontalWordsLetters[letterWordIndex][i];
            Letter secondLetter = WordCraft.horizontalWordsLetters[letterWordIndex][i + 1];

            float letterDistanceCheck = 0.2f;
            if (firstLetter.thisLetter == "o" || secondLetter.thisLetter == "o")
            {
                letterDistanceCheck = 0.05f;
            }
			if (Mathf.Abs (firstLetter.TriggerBound(0, leftDirection) - secondLetter.TriggerBound(0, rightDirection)) < firstLetter.triggerNewSizeIncrement - letterDistanceCheck)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// A free letter, or a word whose end letter hits no wall, moves at the hero's x speed. A
    /// walled word whose letters all touch gets half that speed, backward.
    /// </summary>
    void PassHeroVelocityToLetter(LetterBehaviour thisletterBehaviour)
    {
        int letterWordListIndex = thisletterBehaviour.letterScript.horizontalListIndex;

        Rigidbody2D letterRigigBody2D = pullLetter.GetComponent<Rigidbody2D>();
        // when letter is not in wc and only for letter that dont hit a wall
        if (letterWordListIndex == -1 || (letterWordListIndex != -1 && !LastLetterHitsWall(letterWordListIndex)))
        {
            Vector2 tempRigidBodyVelocity = letterRigigBody2D.velocity;
            tempRigidBodyVelocity.x = heroVelocity.x;
            letterRigigBody2D.velocity = tempRigidBodyVelocity;
        }
        else if (AllLettersTouching(letterWordListIndex))
        {
            letterRigigBody2D.velocity = new Vector2(-heroVelocity.x / 2f, 0);
        }
    }
    /// <summary>
    /// Pulling happens when input points away from a hit letter. The letter's physics become light
    /// (mass 1, angular drag 50) and it is held at its distance; a lever is pulled if possible.
    /// Otherwise the stored physics return. While airborne, the letter is pushed over an edge.
    /// </summary>
    void AllowPullLetter()
    {
        if (pullLetter && !letterLifted)
        {
            if ((rightLetterHit && horizontalInput < 0) || ((leftLetterHit && horizontalInput > 0)))
            {
                ShowXramblerHelper(false, false);
                scrambleIsPossible = false;
                if (pullLetter.GetComponent<LetterBehaviour>())
                {
                    OriginalValues letterOriginalValues = pullLetter.GetComponent<OriginalValues>();
                    ConfigureLetter(pullLetter, 1f, 0f, 1f, 50f, letterOriginalValues.fixedAngle);
                    // The distance is the letter's offset from the hit point plus pullDistance in
                    // the facing direction: letter at 5, hit at 4.6 and facing right give 0.4 +
                    // 0.65 = 1.05.
                    float pullLetterDistance = (pullLetter.position.x - letterHitPoint.x) + (((thisTransform.position.x + pullDistance) - thisTransform.position.x) * heroSprites.lossyScale.x);

                    if (MyInput.HorizontalInput())
                    {
                        if (Mathf.Abs(pullLetter.transform.position.x - thisTransform.position.x) >= Mathf.Abs(pullLetterDistance) - pullDistance)
                        {
                            FixLetterDistanceToHero(pullLetterDistance);
                        }
                    }
                }
                else if (pullLetter.GetComponent<Lever>())
                {
                    pullLetter.GetComponent<Lever>().PullLeverIfPossible();
                }
                PullingBools(true);
            }
            else
            {
                if (pullLetter.GetComponent<LetterBehaviour>())
                {
                    OriginalValues letterOriginalValues = pullLetter.GetComponent<OriginalValues>();
                    ConfigureLetter(pullLetter, letterOriginalValues.letterMass, letterOriginalValues.letterLinearDrag, letterOriginalValues.letterGravityScale, letterOriginalValues.letterAngularDrag, letterOriginalValues.fixedAngle);
                }
                PullingBools(false);
            }

            if (!heroIsgrounded)
            {
                ForceLetterOverEdge();
            }
        }
        else
        {
            PullingBools(false);
        }
    }

    /// <summary>
    /// After the delay, a dropped letter moves to layer 10 and any key press can restart the level.
    /// </summary>
    IEnumerator EnableResetInput(float waitForInputReset, GameObject tempLiftedLetter)
    {
        yield return new WaitForSeconds(waitForInputReset);
        if (tempLiftedLetter)
        {
            tempLiftedLetter.layer = 10;
        }
        resetInputEnabled = true;
    }

    /// <summary>
    /// True only in chapter 3, segment 8.
    /// </summary>
    bool InsideFearAndHateArea
    {
        get
        {
            bool result = false;
            if (Menu.chapterNumber == 3)
            {
                if(Menu.segmentNumber == 8)
                {
                    result = true;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Reuses or creates a "death_follow_transform" object under World and places it at the hero's
    /// position for the camera to follow.
    /// </summary>
    Transform DeathFollowTransform()
    {
        Transform result = null;

        GameObject deathFollowTransform = GameObject.FindGameObjectWithTag("death_follow_transform");

        if (deathFollowTransform == null)
        {
            result = new GameObject("death_follow_transform").transform;
            result.tag = "death_follow_transform";
            result.parent = FindObjectOfType<World>().transform;
        }
        else
        {
            result = deathFollowTransform.transform;
        }
        result.position = thisTransform.position;

        return result;
    }

    /// <summary>
    /// Death sequence. It reports the death and hides the mobile arrows. Unless the boss fight is
    /// won, and only when movement is free or forceKill is set, it stops scrambling, display, rope
    /// and lift, plays audio, blocks movement, plays the death animation, ends intoxication,
    /// enables reset input later, and after waitTimeForReset restores brightness and calls
    /// HeroDied.
    /// </summary>
    public IEnumerator KillHero(string deathType, float waitTimeForReset, float waitForInputReset, int deathAudioIndex, int deathChordIndex, float waitTimeForAudio, bool forceKill)
    {
        TypomanAchievement.HeroDied();

        MobileManager.Instance.SetUpArrorActive(false);
        MobileManager.Instance.SetDownArrorActive(false);
        MobileManager.Instance.FadeJumpButton(false);


        if (!World.bossFightWon)
        {
            ShowXramblerHelper(false, false);
            if (!blockMovent || forceKill)
            {
                if (CameraFollow.hero == thisTransform)
                {
                    CameraFollow.hero = DeathFollowTransform();
                }
                GameObject tempLiftedLetter = null;
                throwing = false;
                deathStarted = true;
                if (heroIsScrambling)
                {
                    ActivateScrambler(false, false);
                }
                if (heroIsUsingDisplay)
                {
                    StartCoroutine(FindObjectOfType<Display>().CancelDisplayUse(false));
                }

                if (ropeGrabbed)
                {
                    LetGoOffRope(Vector2.zero);
                }

                if (liftedLetter)
                {
                    tempLiftedLetter = liftedLetter.GetChild(0).gameObject;
                    tempLiftedLetter.layer = 27;
                    DropLetter(dropOnDeathForce, true);
                    makeKinematic = true;
                    CollidersActive(false);
                }

                Menu.MusicVolumeUp(false, 1f);
                // An audio index of 0 means no death sound.
                if (deathAudioIndex > 0)
                {
                    StartCoroutine(PlayDeathAudio(waitTimeForAudio, deathAudioIndex, deathChordIndex));
                }
                blockMovent = true;


                if (deathType != string.Empty)
                {
                    animator.SetTrigger(deathType);
                }

                if (World.heroIsIntoxicated)
                {
                    Debug.Log("Deactivate hero intoxiccated." + "Chapter: " + Menu.chapterNumber);
                    World.heroIsIntoxicated = false;
                    World.myHeroController.isIntoxicated = false;

                    // In chapter 3 the colour is reset after 3 s instead of at once.
                    if (Menu.chapterNumber == 3)
                    {
                        StartCoroutine(DelayedIntoxicationColorReset());
                    }
                }


                Debug.Log("Waittime fr input and color rset: " + waitTimeForReset);
                StartCoroutine(EnableResetInput(waitForInputReset, tempLiftedLetter));
                yield return new WaitForSeconds(waitTimeForReset);
				RenderSettings.ambientLight = Menu.GetDefaultChaptersBrightness ();
                HeroDied(deathType);
            }
        }
    }

    IEnumerator DelayedIntoxicationColorReset()
    {
        Debug.Log("Delayed Intox Color reset");
        yield return new WaitForSeconds(3f);
        RenderSettings.ambientLight = Menu.GetDefaultChaptersBrightness();
    }

    /// <summary>
    /// Records the death: analytics outside the editor, hint and stats counters, cave and
    /// industrial audio, hero events, poison colour off, touch flag and mobile values reset.
    /// </summary>
    void HeroDied(string reason = "")
    {

        Debug.Log("Hero Died");
        if (!UnityEngine.Application.isEditor)
        {
            SDKBridge.TrackGameOver(Menu.Instance.GetSDKSegment(), reason);
            Debug.Log("Calling TrackGameOver Stage: " + Menu.Instance.GetSDKSegment());
        }

        Hint_Menu.Instance.IncreaseDeathCounter();

        if(Incave()){
			FadeCaveStingAndGoldenOut();
        }

        Debug.Log("Add Hero Death Counter");
        MobileManager.Instance.gameStatsManager.AddDeathCounter();

        CheckAmbientAudio();

        heroEvents.HeroDied();

		World.poisonColorEffectActive = false;
		RenderSettings.ambientLight = Menu.GetDefaultChaptersBrightness();

        m_TouchButtonDown = false;

        MobileManager.Instance.ResetValues();
    }

    /// <summary>
    /// Debug input runs only while DeveloperCfg.mPlayerbuild is true. P forces a spike death once,
    /// and debuggingMovemet flies the hero kinematically with colliders off and sprites sorted into
    /// the background.
    /// </summary>
    void DebugMethod()
    {
        if (!DeveloperCfg.mPlayerbuild)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            if (heroComplete || bodyHeadAndFeet)
            {
                if (!deathForced)
                {
                    deathForced = true;
                    if (liftedLetter && !blockThrowAndDrop)
                    {
                        DropLetter(Vector3.zero, true);
                    }
                    StartCoroutine(KillHero("spikes_death", 0f, 1f, 0, 0, 0f, true));
                }
            }
        }

        if (debuggingMovemet)
        {
			thisRigidBody.isKinematic = true;
			thisRigidBody.velocity = Vector3.zero;
			thisRigidBody.angularVelocity = 0f;
			CollidersActive (false);

            Vector2 newPosition = thisTransform.position;
            newPosition.x += debuggingHeroSpeed * Time.deltaTime * MyInput.GetHorizontalAxisValue();
            newPosition.y += debuggingHeroSpeed * Time.deltaTime * MyInput.GetVerticalAxisValue();
            thisTransform.position = newPosition;
            SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer spriteRenderer in spriteRenderers)
            {
                spriteRenderer.sortingLayerName = "BackGround";
                spriteRenderer.sortingOrder = -1;
            }
        }
    }

    public void DestroyLetter(Transform letter)
    {
        letter.GetComponent<LetterBehaviour>().DestroyLetter(2f, "smash", null, 0f);
    }

    /// <summary>
    /// Starts a vault: movement is blocked and the start is stored. A 10-unit ray on the jump-over
    /// layer, cast from collisionDistance + 0.15 ahead and 5 above the head, gives the landing
    /// point.
    /// </summary>
    void GetJumpOverLerppositions(float direction)
    {
        blockMovent = true;
        startLerpPosition = thisTransform.position;
        float distance = collisionDistance + 0.15f;
        Vector2 lerpStart = new Vector2(thisTransform.position.x + distance * direction, heroHead.position.y + 5f);
        jumpOverLepPosition = Rays.RayHitPoint(lerpStart, new Vector3(lerpStart.x, -1, 0), 10, jumpOverLayerMask, true);

        animator.SetBool("jump_over", true);
    }

    /// <summary>
    /// The first frame turns colliders off and freezes the body; at jumpOverSpeed 2 the lerp takes
    /// 0.5 s.
    /// </summary>
    void JumpOver()
    {
        if (lerpIndex == 0f)
        {
            CollidersActive(false);
			thisRigidBody.isKinematic = true;
			thisRigidBody.velocity = Vector3.zero;
			thisRigidBody.angularVelocity = 0f;
        }
        lerpIndex = Mathf.Clamp(lerpIndex + Time.deltaTime * jumpOverSpeed, 0, 1f);
        thisTransform.position = Vector3.Lerp(startLerpPosition, jumpOverLepPosition, lerpIndex);
        
        if (lerpIndex == 1f)
        {
            jumpOver = false;
            blockMovent = false;
            lerpIndex = 0f;
            animator.SetBool("jump_over", false);
            CollidersActive(true);
        }
    }

    void PlayGrabCliffAudio(int audioClipindex)
    {
        myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[0], AudioMixer.staticHeroGrabCliffAudio[audioClipindex], AudioMixer.staticHeroGrabCliffVolume[audioClipindex], false, 0f, true);
    }

    /// <summary>
    /// Grabs the ledge unless it is blocked: body frozen, colliders off, movement blocked, grab
    /// sound and mobile arrows on. ClimbOverCliff then lerps to the hanging point.
    /// </summary>
    void StartCliffHanger()
    {
        if (cliffHangerBlocked)
        {
            return;
        }

        jumpingOutClifHanger = false;
        blockMovent = true;
        CollidersActive(false);
        thisRigidBody.isKinematic = true;
        thisRigidBody.velocity = Vector3.zero;
        thisRigidBody.angularVelocity = 0f;
        startCliffHanger = true;
        Debug.Log("Start cliffhanger");
        startLerpPosition = thisTransform.position;
        animator.SetBool("cliff_hanger", true);
        PlayGrabCliffAudio(UnityEngine.Random.Range(0, 2));
        MobileManager.Instance.SetUpArrorActive(true);
        MobileManager.Instance.SetDownArrorActive(true);
        MobileManager.Instance.FadeJumpButton(true);
        jump = false;
    }

    /// <summary>
    /// Facing right negates x, so the jump goes away from the wall. The carries are x / 6, so 20
    /// gives about 3.3.
    /// </summary>
    void JumpOutOffCliff(Vector2 thisJumpOutCliffHangerForce)
    {
        if (facingRight)
        {
            thisJumpOutCliffHangerForce.x *= -1;
        }
        thisRigidBody.velocity = thisJumpOutCliffHangerForce;
        float horizSpeed = thisJumpOutCliffHangerForce.x / 6; //ca. 3 = 20 / 6
        horizontalSpeedAtJump = horizSpeed;
        jumpHorizontalSpeed = horizSpeed;
        heroVelocity.y = thisJumpOutCliffHangerForce.y;
        Flip(thisJumpOutCliffHangerForce.x);
        Debug.Log("Exit Cliffhanger");
    }

    void ResetLettingGoOffCliff()
    {
        if (lettingGoCliff)
        {
            lettingGoCliff = false;
        }
    }

    void ResetCliffHanger()
    {
        jumpingOutClifHanger = true;
        blockMovent = false;
        startCliffHanger = false;
        climbingDown = false;
        climbOverCliff = false;
        lerpIndex = 0f;
        animator.SetBool("cliff_hanger", false);
        CollidersActive(true);
    }
    /// <summary>
    /// Up input without steering away climbs over; jump with steering away jumps off. It is called
    /// 0.05 s after the input through a name-based call.
    /// </summary>
    void CheckJumpInputs()
    {
        if ((facingRight && !MyInput.HorizontalKeyPressed("left") || !facingRight && !MyInput.HorizontalKeyPressed("right")) && !jumpingOutClifHanger && (MyInput.GetRawVerticalAxisValue() > 0f || MyInput.GetVerticalAxisValue() > 0f))
        {
            if (!climbOverCliff || !startCliffHanger || climbDownStarted)
            {
                LerpToCliffTop();
                animator.SetTrigger("climb_over_cliff");
                MobileManager.Instance.SetUpArrorActive(false);
                MobileManager.Instance.SetDownArrorActive(false);
                MobileManager.Instance.FadeJumpButton(false);
                if (!startCliffHanger)
                {
                    startCliffHanger = true;
                    climbingDown = false;
                }
            }
        }
        else if (!jumpingOutClifHanger && MyInput.JumpKeyPressed())
        {
            if (facingRight && MyInput.HorizontalKeyPressed("left") || !facingRight && MyInput.HorizontalKeyPressed("right"))
            {
                JumpOutOffCliff(jumpOutCliffHangerForce);
                ResetCliffHanger();
            }
        }
    }

    public void LerpToCliffTop()
    {
        climbOverCliff = true;
        lerpIndex = 0f;
    }

    /// <summary>
    /// Phase one lerps to the ledge's hanging child at speed 10 (0.1 s), then waits for up/jump or
    /// down input. Phase two lerps to the top child at speed 2 (0.5 s), restores physics and blocks
    /// a new grab for 0.2 s.
    /// </summary>
    void ClimbOverCliff()
    {
        if (!climbOverCliff)
        {
            lerpIndex = Mathf.Clamp(lerpIndex + Time.deltaTime * startCliffHangerLerpSpeed, 0, 1f);
            thisTransform.position = Vector3.Lerp(startLerpPosition, cliffHanger.GetChild(0).transform.position, lerpIndex);
            if (lerpIndex == 1)
            {
                if (MyInput.GetVerticalAxisValue() > verticalAxeMinInput || MyInput.JumpKeyDown())
                {
                    StartCoroutine(myClasses.Wait.CallMethod(0.05f, "CheckJumpInputs", gameObject));
                }
                else if (MyInput.GetVerticalAxisValue() < hangDownInput || forceLetGoOffCliff)
                {
                    LetGoOfCliif();
                }
            }
        }
        else
        {
            lerpIndex = Mathf.Clamp(lerpIndex + Time.deltaTime * climbOverSpeed, 0f, 1f);
            thisTransform.position = Vector3.Lerp(cliffHanger.GetChild(0).transform.position, cliffHanger.GetChild(1).transform.position, lerpIndex);

            if (lerpIndex == 1f)
            {
                thisRigidBody.isKinematic = false;
                climbOverCliff = false;
                startCliffHanger = false;
                blockMovent = false;
                lerpIndex = 0f;
                animator.SetBool("cliff_hanger", false);
                CollidersActive(true);
                cliffHangerBlockWaitTime = 0.2f;
                cliffHangerBlocked = true;
            }
        }
    }

    /// <summary>
    /// True when the facing matches the sign of the ground's x scale.
    /// </summary>
    bool HeroIsFacingCliff()
    {
        bool result = false;

        if (facingRight && groundTransform.localScale.x > 0)
        {
            result = true;
        }
        else if (!facingRight && groundTransform.localScale.x < 0)
        {
            result = true;
        }
        return result;
    }

    void StartClimbDown()
    {
        jumpOverHit = true; // keeps ladge attention to again start climbing down
        thisRigidBody.isKinematic = true;
        thisRigidBody.velocity = Vector3.zero;
        thisRigidBody.angularVelocity = 0f;
        climbDownStarted = true;
        blockMovent = true;
        startLerpPosition = thisTransform.position;
        animator.SetTrigger("climb_down");
        animator.SetBool("climbing_down", true);
        cliffHanger = groundTransform;
    }

    /// <summary>
    /// Lerps from the edge to the hanging point at climbDownSpeed, then behaves like hanging and
    /// waits for input.
    /// </summary>
    void ClimbDown()
    {
        if (climbDownStarted)
        {
            lerpIndex = Mathf.Clamp(lerpIndex + Time.deltaTime * climbDownSpeed, 0f, 1f);
            thisTransform.position = Vector3.Lerp(startLerpPosition, cliffHanger.GetChild(0).transform.position, lerpIndex);
            if (lerpIndex == 1f)
            {
                jumpingOutClifHanger = false;
                climbDownStarted = false;
                animator.SetBool("cliff_hanger", true);
                animator.SetBool("climbing_down", false);
            }
        }
        else
        {
            if (MyInput.GetVerticalAxisValue() > verticalAxeMinInput || MyInput.JumpKeyDown())
            {
                StartCoroutine(myClasses.Wait.CallMethod(0.05f, "CheckJumpInputs", gameObject));
            }
            else if (MyInput.GetVerticalAxisValue() < hangDownInput || forceLetGoOffCliff)
            {
                LetGoOfCliif();
            }
        }
    }
    public IEnumerator ForceletgoOfCliffFor(float seconds)
    {
        forceLetGoOffCliff = true;
        yield return new WaitForSeconds(seconds);
        forceLetGoOffCliff = false;
    }

    public void LetGoOfCliif()
    {
        thisRigidBody.isKinematic = false;
        lerpIndex = 0f;
        climbingDown = false;
        startCliffHanger = false;
        lettingGoCliff = true;
        animator.SetBool("cliff_hanger", false);
        blockMovent = false;
        thisRigidBody.velocity = Vector2.zero;
        CollidersActive(true);
        cliffHanger = null;
        MobileManager.Instance.SetUpArrorActive(false);
        MobileManager.Instance.SetDownArrorActive(false);
        MobileManager.Instance.FadeJumpButton(false);
    }

    public void ForceLetGoOffCliff()
    {
        thisRigidBody.velocity = Vector2.zero;
        grippingAllowed = false;
        blockMovent = false;
        animator.SetTrigger("force_fall");
        startCliffHanger = false;
        animator.SetBool("cliff_hanger", false);
        ResetParenthood();
    }

    public bool HeroIsCliffHanging()
    {
        bool result = false;
        if (startCliffHanger || climbingDown)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Stores the velocity, marks the death, starts KillHero with the spike animation, switches to
    /// the friction collider and freezes all physics.
    /// </summary>
    public void SpikesDeath(int deathAudioIndex)
    {
        velocityOnDeath = thisRigidBody.velocity;
        deathTriggered = true;
        heroDied = true;
        respawn = false;
        spikesDeath = true;
        StartCoroutine(KillHero("spikes_death", 4f, 1f, deathAudioIndex, 0, 0f, false));
        SwitchFeetColliders(false, true);
        blockMovent = true;
        StartCoroutine(ArmsVisible(0.2f, false));
        DeactivateAllPhysics();
    }

    /// <summary>
    /// Cinematic lerp at lerpSpeed with a run animation. At the end it stops, faces flipDirection,
    /// fires lerpFinishAnimation and, for body-head-and-feet, shows the arms after 0.3 s.
    /// </summary>
    void LerpHero()
    {
        lerpIndex = Mathf.Clamp(lerpIndex += Time.deltaTime * lerpSpeed, 0, 1f);
        thisTransform.position = Vector3.Lerp(startPosition, lerpToPosition, lerpIndex);
        animator.SetFloat("WalkRunIndex", 1f);
        if (lerpIndex == 1)
        {
            CeroOutHorizontalMovement(false);
            Flip(flipDirection);
            animator.SetTrigger(lerpFinishAnimation);
            lerpHero = false;
            lerpIndex = 0;
            if (bodyHeadAndFeet)
            {
                StartCoroutine(ArmsVisible(0.3f, true));
            }
        }
    }

    void ForceRunning()
    {
        if (heroIsgrounded)
        {
            thisRigidBody.velocity = new Vector2(forceRunningSpeed * forceRunningDirection, thisRigidBody.velocity.y);
            Flip(forceRunningDirection);
            animator.SetFloat("WalkRunIndex", 1f);
        }
    }
    /// <summary>
    /// Airborne: eases the jump carries and subtracts airBrakeSpeed × deltaTime from x velocity
    /// each frame. On the ground the hero stops at once.
    /// </summary>
    public void BrakeHeroSpeed(float groundBreakSpeed, float airBrakeSpeed)
    {
        Vector3 speed = thisRigidBody.velocity;
        if (!heroIsgrounded)
        {
            BreakAllHorizontalSpeeds(groundBreakSpeed, airBrakeSpeed);
            speed.x -= Time.deltaTime * airBrakeSpeed;
            thisRigidBody.velocity = speed;

            animator.SetFloat("WalkRunIndex", horizontalInput / groundBreakSpeed);

        }
        else
        {
            CeroOutHorizontalMovement(true);
        }
    }

    public void ReactFromKnockout()
    {
        animator.SetTrigger("stand_up");
    }

    public void ResetCinematicBools()
    {
        forceRunning = false;
        brakeHeroSpeed = false;
    }
    
	/// Death when the gas energy is used up
	void CheckEnergyDeath()
	{
		// Exactly 1 is reachable because EnergyChange clamps to 1. A hanging hero is reset off the
		// ledge before dying.
		if (energy == 1 && !heroDied)
		{
            respawn = false;
            heroDied = true;
            ResetCliffHanger();
			StartCoroutine (KillHero ("doom_death", 5f, 1f, 12, 0, 1.4f, false));
		}
	}

	/// <summary>
	/// Gas raises energy unless the hero is gasping; outside gas, energy falls ten times faster.
	/// </summary>
	void CheckGas()
	{
		if (inGas)
		{
			if (!gasp)
			{
				EnergyChange(gasEnergyLossSpeed);
			}
			else
			{
				EnergyChange(-gasEnergyLossSpeed * 10f);
			}
            CheckEnergyDeath();
        }
		else
		{
			EnergyChange(-gasEnergyLossSpeed * 10f);
		}
		LerpPushGasPushIndexSwitch();
	}

	/// <summary>
	/// Finds the overlay once, then colours it by energy × 2 clamped to 1, so it is fully
	/// gas-coloured from 0.5. From 0.85 it flickers. At 0 it returns to the first predefined
	/// colour.
	/// </summary>
	void GasOverlay()
	{

        if (paperOverlay == null)
		{
			GameObject overlay = GameObject.FindGameObjectWithTag("paper_overlay");
			overlayScript = overlay.GetComponent<Overlay>();
			paperOverlay = overlayScript.effectSpriteRenderer;
			overlayScript.predefinedColors [1].a = 0;
		} 
		if (energy > 0)
		{
			if (!overlayScript.outsideScriptIsChangingColor)
			{
				overlayScript.outsideScriptIsChangingColor = true;
			}
	
			float death = 0f;

			if ((energy * 2) >= 1.7f && !heroDied)
			{
				death = Mathf.PingPong(Time.time * 100, 0.5f);
			}

			Color gasColor = Color.Lerp(overlayScript.predefinedColors[1], overlayScript.predefinedColors [2], Mathf.Clamp(energy * 2, 0f, 1f) - death);
            paperOverlay.color = gasColor;
		}
		else
		{
			if (energy == 0 && overlayScript.outsideScriptIsChangingColor)
			{
				overlayScript.outsideScriptIsChangingColor = false;
				paperOverlay.color = overlayScript.predefinedColors [0];
				overlayScript.predefinedColors [1].a = 0;
			}
		}

	}

	void EnergyChange(float speed)
	{
		float constantPerChapter = 1f;

		if (energy < 0.2 && speed > 0)
		{
            constantPerChapter = 5;
		}

        energy = Mathf.Clamp(energy + (energyLoss * Time.deltaTime * speed * constantPerChapter), 0, 1);
		GasOverlay();

	}

	public void SwallowDeath()
	{

		heroDied = true;
        respawn = false;
		StartCoroutine(KillHero("water", 4f, 1f, UnityEngine.Random.Range(9, 11), 1, 0f, true));
		StartCoroutine(ArmsVisible(0.5f, false));
	}

	public void BlockMovementToIdle()
	{
		blockMovent = true;
		brakeHeroSpeed = true;
		heroVelocity = Vector2.zero;
		forceIdle = true;
	}

	public void AllowMovement()
	{
		blockMovent = false;
		brakeHeroSpeed = false;
		forceIdle = false;
	}

	void ForceIdle()
	{
		if (heroIsgrounded)
		{
			animator.SetTrigger("forceIdle");
			animator.SetFloat("WalkRunIndex", 0f);
			forceIdle = false;
		}
	}

	public IEnumerator GoToScared(float waitTime, int direction)
	{
		yield return new WaitForSeconds (waitTime);
		GoToScared (direction);
	}

	public void GoToScared(int direction)
	{
		if (direction != 0)
		{
			Flip(direction);
		}
        animator.SetTrigger("hero_scared");
    }

    public void  GoToCinematicIdle()
    {
        animator.SetTrigger("cinematic_switch_idle");
    }
    void BlockMovement(bool blockCondition, bool blockHeroJump, bool ceroOutVelocity)
    {
        blockMovent = blockCondition;
        if (ceroOutVelocity)
        {
            heroVelocity.x = 0f;
        }
        blockJump = blockHeroJump;
    }

    public IEnumerator BlockMovementForSeconds(bool blockCondition, float waitTime, bool blockJumpHero, bool ceroOutVelocity)
    {
        BlockMovement(blockCondition, blockJumpHero, ceroOutVelocity);
        yield return new WaitForSeconds(waitTime);
        blockMovent = false;
        if (blockJumpHero)
        {
            blockJump = false;
        }
    }

    public void BlockHorizontalMovement(bool blockCondition, bool blockHeroJump, bool ceroOutVelocity)
    {
        blockHorizontalMovement = blockCondition;
        if (ceroOutVelocity)
        {
            heroVelocity.x = 0f;
        }
        blockJump = blockHeroJump;
    }

	public IEnumerator BlockHorizontalMovementForSeconds(bool blockCondition, float waitTime, bool blockJumpHero, bool ceroOutVelocity)
    {
        BlockHorizontalMovement(blockCondition, blockJumpHero, ceroOutVelocity);
        yield return new WaitForSeconds(waitTime);
        if (animator != null && animator.GetInteger("easter_egg_reaction_index") < 0)
        {
			blockHorizontalMovement = false;
            if (blockJumpHero)
            {
                blockJump = false;
            }
        }
    }

	IEnumerator ForceMaxSpeedForSeconds(float seconds)
    {
        forceMaxSpeed = true;
        yield return new WaitForSeconds(seconds);
        forceMaxSpeed = false;
    }

    public void MarioJump()
    {
        Debug.Log("MArio jump");
        marioJump = true;
        jump = false;
        CeroOutVerticalSpeed();
        StartCoroutine(ForceMaxSpeedForSeconds(0.5f));
        Jump(marioJumpForce, true);
    }

	void LerpPushGasPushIndexSwitch()
    {
        float currentPushGasPushIndex = animator.GetFloat("push_gasPush_index_switch");
        float lerpSpeed = 0.5f;
        if (inGas && currentPushGasPushIndex < 1)
        {
            currentPushGasPushIndex = Mathf.Clamp(currentPushGasPushIndex + (lerpSpeed * Time.deltaTime), 0, 1);
        }
        else if ((!inGas || gasp) && currentPushGasPushIndex > 0)
        {
            currentPushGasPushIndex = Mathf.Clamp(currentPushGasPushIndex - (lerpSpeed * Time.deltaTime), 0, 1);
        }
        animator.SetFloat("push_gasPush_index_switch", currentPushGasPushIndex);
    }

    public void DeactivateAllPhysics()
    {
        thisRigidBody.isKinematic = true;
        thisRigidBody.velocity = Vector3.zero;
        thisRigidBody.angularVelocity = 0f;
        CollidersActive(false);   
    }

    public void ActivateAllPhysics()
    {
        thisRigidBody.isKinematic = false;
        CollidersActive(true); 
    }
    public IEnumerator DeactivateCollidersFor(float waitTime)
    {
        CollidersActive(false);
        yield return new WaitForSeconds(waitTime);
        CollidersActive(true);
    }

    public void DeactivateAllInputs()
    {
        blockMovent = true;
        blockJump = true;
    }

    public void HeroInGaspBehaviour(Vector3 theGaspPosition)
    {
        if (heroDied)
        {
            return;
        }

        gasp = true;
        gaspPosition = theGaspPosition;
        animator.SetTrigger("gasp");
        StartCoroutine(BlockHorizontalMovementForSeconds(true, 2.5f, true, true));

        ResetPushLetter();
        ResetThrowAnimation();
    }

    void GroundingJumpTimer()
    {
        float timeToTolerateTouchingAir = 0.05f;
        if (groundingJumpTimer != timeToTolerateTouchingAir)
        {
            groundingJumpTimer = Mathf.Clamp(groundingJumpTimer + Time.deltaTime, 0f, timeToTolerateTouchingAir);
            if (!heroIsgrounded)
            {
                heroIsgrounded = true;
            }
        }else
        {
            if(heroIsgrounded)
            {
                heroIsgrounded = false;
            }
        }
    }

    void ResetGroundingJumpTimer()
    {
        if (groundingJumpTimer != 0f)
        {
            groundingJumpTimer = 0f;
        }
        if (!heroIsgrounded)
        {
            heroIsgrounded = true;
        }
    }

    void ResetRotation()
    {
        if (thisTransform.eulerAngles != Vector3.zero)
            thisTransform.eulerAngles = Vector3.zero;
    }

    public void BlowHeroAway(float speed, float acceleration)
    {
        Vector2 velocity = thisRigidBody.velocity;
        movementWithoutInputAccelerationIndex = Mathf.Clamp(movementWithoutInputAccelerationIndex + (acceleration * Time.deltaTime), 0f, 1f);
        velocity.x = Mathf.Lerp(velocity.x, speed, movementWithoutInputAccelerationIndex);
        thisRigidBody.velocity = velocity;
    }
    

    public void KnockBack(float knockbackSpeed, float acceleration)
    {
        BlockHorizontalMovement(true, true, true);
        animator.SetTrigger("knock_back_front");
        StartCoroutine(MovementWithoutInputFor(1.2f, knockbackSpeed, acceleration));
        Flip(-knockbackSpeed);
    }

    public void MovementWithoutInput(bool condition, float speed, float acceleration)
    {
        movementWithoutInput = condition;
        movementWithoutInputSpeed = speed;
        movementWithoutInputAcceleration = acceleration;
    }

    public IEnumerator MovementWithoutInputFor(float waitTime, float speed, float acceleration)
    {
        MovementWithoutInput(true, speed, acceleration);
        yield return new WaitForSeconds(waitTime);
        MovementWithoutInput(false, 0, 0);
        movementWithoutInputAccelerationIndex = 0;
    }

    public void MoveWithoutInput()
    {
        movementWithoutInputAccelerationIndex = Mathf.Clamp(movementWithoutInputAccelerationIndex + (Time.deltaTime * movementWithoutInputAcceleration), 0f, 1f);
        heroVelocity.x = Mathf.Lerp(0f, movementWithoutInputSpeed, movementWithoutInputAccelerationIndex);
    }

    void PressDestroy()
    {
        velocityOnDeath = thisRigidBody.velocity;
        thisRigidBody.isKinematic = true;
        thisRigidBody.velocity = Vector3.zero;
        thisRigidBody.angularVelocity = 0f;
        CollidersActive(false);
        heroDied = true;
        respawn = false;
        StartCoroutine(KillHero("press_walls", 4f, 1f, 0, 0, 0f,true));
        SwitchFeetColliders(false, true);
        BlockHorizontalMovement(true, true, false);
        StartCoroutine(ArmsVisible(0.1f, false));
        if (liftedLetter)
        {
            DropLetter(Vector3.zero, true);
        }
    }

    public void ConfigureLeapOfFaith(Transform[] passedLOFTransforms)
    {
        leapOfFaith = true;
        lOFLetterTransforms = passedLOFTransforms;
        GoToLeapofFaith(true);
    }

    void GoToLofIdle()
    {
        animator.SetTrigger("lof_idle");
    }

	void GoToJump()
    {
        animator.SetFloat("fallingSpeed", thisRigidBody.velocity.y);
        animator.SetBool("heroIsGrounded", heroIsgrounded);
    }

    void GoToLeapofFaith(bool condition)
    {
        animator.SetBool("leap_of_faith", condition);
    }

    void JumpToNextLetter()
    {
		thisRigidBody.isKinematic = false;
        ActulalLOFLetterBehaviour().SwitchToFixedground();
        Flip(1);
        jump = false;
        Jump(new Vector2(0, verticalJumpForce), true);
        lOFLetterIndex++;
        heroIsOnLofLetter = false;
    }

    LetterBehaviour ActulalLOFLetterBehaviour()
    {
        return lOFLetterTransforms[lOFLetterIndex].GetComponent<LetterChilds>().masterLetter.GetComponent<LetterBehaviour>();
    }

    void LeapOfFaith()
    {
        if (!heroIsOnLofLetter)
        {
            GoToJump();

            if (lOFLetterIndex < lOFLetterTransforms.Length - 1)
            {
                if (thisTransform.position.x != lOFLetterTransforms[lOFLetterIndex].position.x)
                {
                    thisRigidBody.velocity = new Vector3(runningSpeed, thisRigidBody.velocity.y, 0);
                }

                // set grounding for next letter
                Vector3 heroPosition = thisTransform.position;
                heroPosition.x = Mathf.Clamp(heroPosition.x, heroPosition.x, lOFLetterTransforms[lOFLetterIndex].position.x);
                if (touchedGround)
                {
                    if (heroPosition.x == lOFLetterTransforms[lOFLetterIndex].position.x)
                    {
                        heroPosition.x = lOFLetterTransforms[lOFLetterIndex].position.x;
                        LetterBehaviour actualLOFLetterBehaviour = ActulalLOFLetterBehaviour();
                        float newPosition = actualLOFLetterBehaviour.thisTransform.position.y + actualLOFLetterBehaviour.halfscale.y - 0.1f;

                        if (thisTransform.parent == actualLOFLetterBehaviour.thisTransform && heroIsgrounded)
                        {
                            heroPosition.y = newPosition;
                            heroIsOnLofLetter = true;
                            GoToLofIdle();
                            actualLOFLetterBehaviour.GoToLeapOfFaithIdLe();
							thisRigidBody.isKinematic = true;
							thisRigidBody.velocity = Vector3.zero;
							thisRigidBody.angularVelocity = 0f;
                            if (lOFLetterIndex == 0)
                            {
                                StartLeapOfFaithMusic();
                            }
                        }
                    }
                }

                thisTransform.position = heroPosition;
            }
            else
            {
                thisRigidBody.velocity = new Vector3(runningSpeed, thisRigidBody.velocity.y, 0);
                if (groundTag == "ground")
                {
                    leapOfFaith = false;
                    GoToLeapofFaith(false);
                }
            }
        }
        else
        {
            if (MyInput.GetHorizontalAxisValue() != 0f)
            {
                Flip(MyInput.GetHorizontalAxisValue());
            }
            if (MyInput.JumpKeyDown() || (MyInput.m_TouchJoyStick != null && MyInput.m_TouchJoyStick.OnTouchUpClick(0)))
            {
                JumpToNextLetter();
            }
        }
    }



	public void PassScramblerToWC()
	{
        m_PassScrambleFromTouch = false;
        WordScrambler.passingScramble = true;
        ActivateScrambler(false, true); // this is the main scrambler call only!
        ReactivateDisplay ();
    }

    public void ActivateScrambler(bool condition, bool passWsLetters)
    {
		Debug.LogFormat("Activate scrambler: {0}", condition);

        if (!condition)
        {
            MobileManager.Instance.ResumeGameFromPause();
            MobileManager.SetUIVisible(true, 0.5f);
        }
        else
        {
            MobileManager.SetUIVisible(false, 0f);
        }

        if (Menu.mMiniGameSceneIndex != 1 || !Menu.mMiniGame)
        {
            mainCameraScript.ToggleBlurMainCamera(condition ? 1 : -1);
        }

        WordScrambler.SetupScramble(condition, passWsLetters);
        Menu.menuNotAllowed = condition;
        StartCoroutine(WordScrambler.ActivateAssetAnimatorIn(0f, 0f));
        heroIsScrambling = condition;
    }
    public void InitiateIntoxicationByFear(bool stingFromCeiling)
    {
        Debug.Log("Intoxicated by Frear");
        isIntoxicated = true;
        World.heroIsIntoxicated = true;
        stinging = true;

        FadeStingMusicIn(stingFromCeiling);
        if (heroIsUsingDisplay)
        {
            StartCoroutine(FindObjectOfType<Display>().CancelDisplayUse(false));
        }

        if (heroIsScrambling)
        {
            ActivateScrambler(false, false);
        }
    }

    public IEnumerator DisableHero()
    {
        GetComponent<AudioListener>().enabled = false;
        yield return new WaitForEndOfFrame();
        thisTransform.gameObject.SetActive(false);
        enabled = false;
    }

    public void HideHeroSprites(bool condition)
    {
        for (int i = 0; i < heroSprites.childCount; i++)
        {
            heroSprites.GetChild(i).gameObject.SetActive(!condition);
        }
     }

    public IEnumerator HideHeroSpritesAtEndFrame(bool condition)
    {
        yield return new WaitForEndOfFrame();
        HideHeroSprites(condition);
    }

    public void ChangePhysics(float gravityScale, float linearDrag)
    {
        thisRigidBody.gravityScale = gravityScale;
        thisRigidBody.drag = linearDrag;
    }
    // empties walk run index and resets Play Idle and Play Walk animations for hero if he windes upp in scramble mode while standing.
    public void BalanceOut()
    {
        if (heroIsgrounded)
        {
            blockHorizontalMovement = true;
            heroVelocity.x = 0f;
            animator.SetTrigger("balance_out");
        }
    }

    public IEnumerator BalanceOutForSeconds(float seconds)
    {
        BalanceOut();
        yield return new WaitForSeconds(seconds);
        if (blockHorizontalMovement)
        {
            blockHorizontalMovement = false;
        }
    }

    public void BulletKill()
    {
        BlockHorizontalMovement(true, true, false);
        heroVelocity.x = 0;
        thisRigidBody.velocity = Vector3.zero;
        StartCoroutine(KillHero("gillotine_death", 4f, 1f, 0, 0, 0f,true));
        heroDied = true;
        respawn = false;
        StartCoroutine(ArmsVisible(0.15f, false));
    }

	/// Is hero in golden hexagon bubble (light, audio)
	public bool InsideGoldenSonar
	{
		get
		{
		    return WordCraft.GoldenLightIntersectsWithCollider(bodyCollider);
		}
	}

	/// Is hero in other golden light (light, audio)
	public bool InsideOtherGoldenSonar
	{
		get
		{
		    return WordCraft.OtherGoldenLightIntersects(bodyCollider.bounds.center);
		}
	}

	/// gets in and out of intoxication - default status is neutral or intoxicated
	void UpdateIntoxicationEnd()
	{

		if (InsideGoldenSonar || InsideOtherGoldenSonar)
		{
			if (isIntoxicated)
			{
				EndStingEffect();
			}
			FadeGoldenSonarMusicIn();
        }
		else
		{
			FadeNeutralMusicIn();
        }
	}

	/// Helper function for ending of intoxication
	public void EndStingEffect()
	{
		isIntoxicated = false;
		World.heroIsIntoxicated = false;
		mainCameraScript.EndStingEffect();
	}

    void GetBrightnessPoints()
    {
		if (GameObject.FindGameObjectWithTag("brightness_points"))
		{
            brightnessPoints = new float[2];
			Transform pointsHolder = GameObject.FindGameObjectWithTag("brightness_points").transform;
			for (int i = 0; i < 2; i++)
            {
				brightnessPoints[i] = pointsHolder.GetChild(i).transform.position.x;
            }
        }
    }

    void ChangeHeroLight(bool enabled, float positionIndex)
    {
		if (heroLight.enabled != enabled)
		{
			heroLight.enabled = enabled;
		}
        heroLight.intensity = heroLightIntensity * positionIndex;
		heroLight.intensity *= 1.5f;
    }

	/// changes light intensity and level colo(u)r on hero position
    void ChangeRenderBrightness()
    {
        if (thisTransform.position.x < brightnessPoints[0])
        {
			World.ChangeRenderColor(new Color(Menu.brightness, Menu.brightness, Menu.brightness) * World.mainBrightness, World.mainBrightness);
            ChangeHeroLight(true, 1f);
        }
        else if (thisTransform.position.x > brightnessPoints[1])
        {
			World.ChangeRenderColor(new Color(Menu.brightness, Menu.brightness, Menu.brightness), 1f);
			ChangeHeroLight(false, 0f);
        }
        else
        {
            float lerpPercentage = Mathf.Clamp((thisTransform.position.x - brightnessPoints[0]) / (brightnessPoints[1] - brightnessPoints[0]), 0f, 1f);
            float globalBrightness = Mathf.Clamp(lerpPercentage, World.mainBrightness, 1f);
			World.ChangeRenderColor(new Color(Menu.brightness, Menu.brightness, Menu.brightness) * globalBrightness, globalBrightness);
            ChangeHeroLight(true, 1f - lerpPercentage);
        }
    }

    void GetSoundMaterial(SoundMaterial soundMaterialScript)
    {
        if (!soundMaterialScript)
        {
            if (thisSoundMaterial != SoundMaterial.SoundMaterials.stone)
            {
                thisSoundMaterial = SoundMaterial.SoundMaterials.stone;
            }
        }
        else
        {
            if (thisSoundMaterial != soundMaterialScript.thisMaterial)
            {
                thisSoundMaterial = soundMaterialScript.thisMaterial;
            }
        }
    }

    IEnumerator BrakeHero()
    {
        yield return new WaitForSeconds(0.5f);
        forceRunning = false;
        brakeHeroSpeed = true;
        groundbrakeSpeed = 5;
        airBrakeSpeed = 5;
    }

    public void KnockOutHero(float force, float direction, float reactionTimeAfter)
    {
        animator.SetTrigger("knockOut");
        forceRunningSpeed = force;
        blockMovent = true;
        forceRunning = true;
        forceRunningDirection = (int)direction;
        Flip(direction);
        StartCoroutine(BrakeHero());
        StartCoroutine(myClasses.Wait.CallMethod(reactionTimeAfter, "ReactFromKnockout", gameObject));
    }

    public void BlockMovementWhenGrounded()
    {
        if (heroIsgrounded && !blockMovent)
        {
            blockMovent = true;
        }
    }

    void GetAmbientMusicVolumes()
    {
        if (ambientMusicVolumes == null)
        {
			GameObject ambientAudio = GameObject.FindGameObjectWithTag("ambient_audio");
            if (ambientAudio)
            {
				ambientMusicVolumes = ambientAudio.GetComponent<AudioVolumes>();
            }
        }
    }

	/// Bool for level 2-level 4 config
	bool Incave()
	{
		return Menu.chapterNumber == 2 && Menu.segmentNumber < 5;
    }
	/// Signals first cleanup end in TDD - that´s for the audio configuration
	void FadeCleanBubbleOut()
    {
        FadeAmbientMusicVolume(3, false);
		ambientMusicVolumes.destroyOnCero = true;
		ambientMusicVolumes.gameObject.GetComponent<AmbientAudioSpawn>().SpawnNewAmbientMusicPrefab();
        ambientMusicVolumes = null;
        GetAmbientMusicVolumes();
    }

	/// Signals the start of first cleanup in TDD
	void GotoCleanBubbleAudio()
    {
        FadeAmbientMusicVolume(0, false);
        FadeAmbientMusicVolume(1, false);
        FadeAmbientMusicVolume(2, false);
        FadeAmbientMusicVolume(3, true);
        StartCoroutine(myClasses.Wait.CallMethod(1f, "FadeCleanBubbleOut", gameObject));
    }

	/// humming and stinging handling for chapter 3 fights
	bool FearAndHateFight()
    {
		if (fearAndHateFightStarted)
        {
			GetAmbientMusicVolumes();
			if (hateAndFearKillCount == 2)
            {
                fearAndHateFightStarted = false;
                GotoCleanBubbleAudio();
            }
        }
        return fearAndHateFightStarted;

    }

    void FadeAmbientMusicVolume(int clipIndex, bool condition)
    {
        if (ambientMusicVolumes.fadeVolumeIn[clipIndex] != condition)
        {
			ambientMusicVolumes.fadeVolumeIn[clipIndex] = condition;
        }
    }

	/// Get out of cave switch
	void FadeCaveStingAndGoldenOut()
	{
		FadeAmbientMusicVolume(0, false);
		FadeAmbientMusicVolume(1, false);
	}

    void FadeNeutralMusicIn()
    {
		if (Incave())
		{
			if (!Menu.musicVolumeUp && !isIntoxicated)
			{
				Menu.MusicVolumeUp(true, 1f);
				FadeCaveStingAndGoldenOut();
			}
		}
		else if (FearAndHateFight() && !isIntoxicated)
		{
			FadeAmbientMusicVolume(0, true);
			FadeAmbientMusicVolume(1, false);
			FadeAmbientMusicVolume(2, false);
		}
    }

	/// Incave sting audio switch
	void FadeStingMusicIn(bool stingFromCeiling)
	{
		if (Incave())
		{
			if (stingFromCeiling)
			{
				Menu.MusicVolumeUp(false, 1f);
			}
			else
			{
				Menu.MusicVolumeUp(true, 1f);
			}
			FadeAmbientMusicVolume(0, false);
			FadeAmbientMusicVolume(1, true);
		}
		else if (FearAndHateFight())
		{
			FadeAmbientMusicVolume(0, false);
			FadeAmbientMusicVolume(1, false);
			FadeAmbientMusicVolume(2, true);
		}
	}

	/// sonar audio switch
	void FadeGoldenSonarMusicIn()
	{
		if (Incave())
		{
            if (!ambientMusicVolumes.fadeVolumeIn[0])
			{
				Menu.MusicVolumeUp(false, 1f);
				FadeAmbientMusicVolume(0, true);
				FadeAmbientMusicVolume(1, false);
			}
		}
		else if (FearAndHateFight())
		{
			FadeAmbientMusicVolume(0, false);
			FadeAmbientMusicVolume(1, true);
			FadeAmbientMusicVolume(2, false);
		}
	}

	/// Special LOF (LeapOfFaith) audio switch
	void StartLeapOfFaithMusic()
	{
		Menu.LoadSpecialMusicAudio (baseMusicAudio.audioClips [2], baseMusicAudio.volumes [2], false);
		Menu.PlaySpecialMusic ();

		baseMusicAudio.CrossFadeMusicClips (3, 0.01f);
		Menu.PlayMusicDeaf ();
		AudioVolumes ambientMusicVolumes = GameObject.FindWithTag ("ambient_audio").GetComponent <AudioVolumes>();
		float time = 10;
		ambientMusicVolumes.destroyOnCero = true;
		ambientMusicVolumes.fadeOutTimeInSeconds [0] = time;
		ambientMusicVolumes.fadeOutTimeInSeconds [1] = time;
		FadeCaveStingAndGoldenOut ();
    }
	/// Check industrial audio setup on the ambient audio object
	void CheckAmbientAudio()
	{
		GameObject ambientAudio = GameObject.FindWithTag("ambient_audio");
		if (ambientAudio && ambientAudio.GetComponent<AmbientAudioSetupIndustrial>())
		{
			ambientAudio.GetComponent<AmbientAudioSetupIndustrial>().SetupIndustrialMusic();
		}
	}

	void RepositionOnGround()
	{
		Transform rayResult = Rays.RayHit(usedGroundCheck.position, new Vector3(usedGroundCheck.position.x, usedGroundCheck.position.y + 1f, usedGroundCheck.position.z), repositionOnGroundRayLegth, World.staticJustGround, false);
		if (rayResult != null)
		{
			Vector3 newPosition = thisTransform.position;
			newPosition.y = rayResult.position.y;
			thisTransform.position = newPosition;
		}
	}

	/// checks whether the hero is within the given range around a position
	public bool IsInRangeOff(Vector2 position, Vector2 range)
	{
		bool result = false;

		if (Mathf.Abs(thisTransform.position.x - position.x) < range.x)
		{
			if (Mathf.Abs(thisTransform.position.y - position.y) < range.y)
			{
				result = true;
			}
		}

		return result;
	}

    void OnDestroy()
    {
        footprintsLeftSpawner.Dispose();
        footprintsRightSpawner.Dispose();
        footprintsLeftSpawner = null;
        footprintsRightSpawner = null;
    }

    void LerpOutOfWall()
    {
        bool onBridgeThatTouchesBlocked = throwLerpFromWallDistance == cancelationThrowDistance;

        if (mLetterThrowCollision && throwingAnimationRunning && mLetterThrowCollisionPosition.x != -1000f)
        {
            if (mLerpingOutIndex == 2 || mLerpingOutIndex == 0)
            {
                mLerpingOutIndex = 2;
                float xpos = Mathf.Lerp(heroHorizontalPositionAtStartTrow, mLetterThrowCollisionPosition.x + (thisTransform.position.x > mLetterThrowCollisionPosition.x ? throwLerpFromWallDistance * 1.5f : -throwLerpFromWallDistance * 1.5f), heroEvents.throwLerpIndex);
                thisTransform.position = new Vector3(xpos, thisTransform.position.y, thisTransform.position.z);
                blockMovent = true;
                return;
            }
        }

        if (onBridgeThatTouchesBlocked && wallCollisionWide && wallCollisionHeadHeight || !onBridgeThatTouchesBlocked && wallCollisionWide)
        {
            if (throwingAnimationRunning)
            {
                if (wallCollisionPosition.x != -1000f)
                {
                    if (mLerpingOutIndex == 1 || mLerpingOutIndex == 0)
                    {
                        mLerpingOutIndex = 1;
                        float xpos = Mathf.Lerp(heroHorizontalPositionAtStartTrow, wallCollisionPosition.x + (thisTransform.position.x > wallCollisionPosition.x ? throwLerpFromWallDistance : -throwLerpFromWallDistance), heroEvents.throwLerpIndex);
                        thisTransform.position = new Vector3(xpos, thisTransform.position.y, thisTransform.position.z);
                        blockMovent = true;
                        return;
                    }
                }
            }
        }

        if (mLerpingOutIndex != 0)
        {
            if (!throwingAnimationRunning)
            {
                mLerpingOutIndex = 0;
                blockMovent = false;
            }
        }
    }

    public void DisableHeroSprites()
    {
        thisTransform.FindChild("hero_sprites").gameObject.SetActive(false);
    }

    public void HeroIsCompleted() {
        animator.SetTrigger("switchToComplete"); // change hero to complex version - from head or body
        heroComplete = true;
        HeroInkController[] heroInk = GetComponentsInChildren<HeroInkController>();
        for(int i = 0; i < heroInk.Length; i ++)
        {
            heroInk[i].SetSpriteRendererActive(true);
        }
    }
	public static void ActivateScrambleDisplayUse()
	{
        Debug.Log("Activate Scramble Display use (sets m_touchbutton to true)");
        m_TouchButtonDown = true;
	}

	public void TouchScrambleButton(TouchButtonWorld _button)
	{
		ActivateScrambleDisplayUse();
    }

    bool wsTutorialDeath = false;
}
