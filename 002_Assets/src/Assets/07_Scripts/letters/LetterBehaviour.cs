/*
 * Runs one physics letter in a level. Once its particle prefabs finish loading, the letter snaps
 * to the ground, adjusts drag and gravity, plays landing and rolling sounds, and switches its
 * colliders, sprites, audio and animator on or off with its in-view flag. Update, FixedUpdate and
 * LateUpdate do nothing until LoadResourcesAsync sets mAsyncAssetLoadingDone, and they rely on
 * fields that Setup fills; Start calls Setup only if nobody called it earlier. Death triggers go
 * through DestroyLetter, which plays an animator trigger, makes the body kinematic and parks it
 * far away. RespawnLetter then instantiates a fresh prefab, runs Setup on it and destroys this
 * letter's parent. Shared state lives in static fields of World, WordCraft and AudioMixer, and in
 * the Letter script found on the sibling named "02_letterTrigger".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using myClasses;

public class LetterBehaviour : MonoBehaviour
{
	public bool absoluteFixed;

	public GameObject strapParticles;
	public GameObject inkplosionParticles;

	/// <summary>
	/// Setup assigns world.spawnParent here, and RespawnLetter parents the new copy to it; for
	/// "falling_s" letters RespawnLetter first replaces it with the object tagged "trap_trigger".
	/// </summary>
	Transform parent;
	public Transform thisTransform;
	public Rigidbody2D thisRigisbody2D;
	/// <summary>
	/// Taken from the parent's "02_letterTrigger" child in Setup. Most methods use it without a
	/// null check, so they expect Setup to have found it.
	/// </summary>
	public Letter letterScript;
	/// <summary>
	/// Position recorded by ReSpawnPosition; RespawnLetter instantiates the copy two units above
	/// it.
	/// </summary>
	Vector3 spawnPosition;
	BoxCollider2D boxCollider;
	public Animator myAnimator;
	public bool letterIsGrounded, colliderOnGround;
	public bool pivotIsOnGround;
	public bool defineSizeManually;
	public string groundType;
	/// <summary>
	/// Filled from the box collider in Setup unless defineSizeManually is set. BottomPosition and
	/// the ground ray width both depend on it.
	/// </summary>
	public Vector2 halfscale;
	public Vector2 center;
	Vector3 bottomPosition;
	/// <summary>
	/// Update rebuilds the x component every frame while push is set and leaves y at the zero given
	/// in Setup.
	/// </summary>
	public Vector2 pushForce;
	public int pushDirection;
	public float maxForce;
	public bool push;
	public OriginalValues originalValues;
	public float startRotation;
	/// <summary>
	/// An index of 1 means that interpolation has finished; setting an index to 0 restarts it, and
	/// Update advances it by its speed per second.
	/// </summary>
	public float physcisLerpIndex, physicsLerpSpeed, rotationLerpIndex, rotationLerpSpeed;
	public bool letterGripped, letterLifted, letterInWater, debugLogBool;
	public bool scaleLetter;
	public float scaleSpeed;
	public bool letterDestroyed;
	public Transform originalParent;
	InstantiationValuesManager instantiationValues;
	World world;
	WordCraft wordCraftScript;
	public Transform groundTransform;
	public AudioSource[] audiosources;

	/// <summary>
	/// Stays false for two seconds after Setup, until ActivateGroundCollisions runs; until then
	/// collisions only assign the rolling clip and never play the landing sound.
	/// </summary>
	bool firstGroundCollision;
	/// <summary>
	/// True once a landing sound has played, which lets the rolling loop's volume follow speed; it
	/// goes back to false when the letter leaves the ground.
	/// </summary>
	bool groundCollisionForAudio;
	/// <summary>
	/// One-shot guard, so PutLetterOnGround snaps the letter only once until Update clears the flag
	/// again.
	/// </summary>
	bool groundCollisionForPhysics;
	/// <summary>
	/// Most negative vertical velocity seen since the last landing sound; it selects soft or hard
	/// landing clips and gates collision audio.
	/// </summary>
	float fallingVelocity;
	/// <summary>
	/// Time of the last landing sound; CollisionTimePassed requires 0.2 seconds to pass after it.
	/// </summary>
	float collisionTime;
	int movingOnGroundAudioIndex;
	public bool respawn;
	public Vector2 overEdgePushForce;

	public bool enableColliders;
	/// <summary>
	/// Counts how long the current over-edge push has lasted; the push stops after 0.1 seconds.
	/// </summary>
	float pushTimer;

	public float iceDrag;

	/// <summary>
	/// While set, CheckLetterSides casts a side ray every frame and restores the colliders on its
	/// first hit.
	/// </summary>
	public bool letterThrownNoColliders;
	public int throwDirection;

	/// <summary>
	/// When set, RespawnLetter skips the copy and only destroys this letter's parent.
	/// </summary>
	public bool doNotRespawn;

	public UseMachine useMachineScript;

	public bool brakeLetter;
	public float brakeSpeed;

	public bool forceKinematic;

	public GameObject lightObject;

	public bool keepOriginalParent, keepAlienParenthood;

	public GameObject letterSprite;

	public bool lerpToDefinedPosition;
	public Vector3 startPosition;
	public Transform definedPositionTransform;
	public float lerpToDefinedPositionSpeed;
	/// <summary>
	/// Runs from 0 to 1 while LerpToDefinedPosition moves the letter, and turns the lerp off on
	/// reaching 1.
	/// </summary>
	float lerpToDefinedPositionIndex;

	public PressWallsCheck pressWallsCheckScript;

	public bool leapOfFaith;

	public Vector3 scramblerPosition;

	World worldScript;

	Collider2D wcCollider;

	bool fearEffect;

	public bool activateWcCollider;

	SoundMaterial thisSoundMaterial;

	public bool repositionOnTouch;

	/// <summary>
	/// Once SetupHorizontalConstrain has set these, Update pins the x position to the stored value
	/// every frame.
	/// </summary>
	bool constrainInX;
	float constrainPositionInX;

	/// <summary>
	/// letterIsInView gates nearly all per-frame work; while it is false, Update strips the letter
	/// down with EnableAllComponents(false). CheckIfInView sets it to true again every second.
	/// </summary>
	[HideInInspector]
	public bool letterIsInView,doNotCheckLetterIsInView;
	/// <summary>
	/// Last state applied by EnableAllComponents, so the heavy toggling runs only when the
	/// requested state changes.
	/// </summary>
	bool allComponentsEnabled;

	public Collider2D[] allColliders;
	SpriteRenderer[] allSpriteRenderers;


	/// <summary>
	/// Set while a destroyed letter is parked off-screen, which stops all per-frame logic except
	/// the velocity clamp and the boundary check.
	/// </summary>
	public bool ignoreAllUpdates;

	public bool letterIsInAnimationContainer;

	public bool switchedToOneCollider;
	public bool letterIsPartOfLie;
	public bool monsterCraftingLocked;
	public bool buildingMonster;
	/// <summary>
	/// Read only together with mLetterShouldBePartOfLie through GetBuildingLieFailed.
	/// </summary>
	bool mBuildingLieFailed;
	bool mLetterShouldBePartOfLie;

	[Header("Main Collider WC Setup")]
        public bool resizeMainPhysicsCollider;
        public float mainPhysicsColliderWcWidth;
        BoxCollider2D mainPhysicsCollider;

        float originalMainPhysicsColliderWidth;


    
	public bool inCensorTrigger;

	public bool hangingLetter;

	public bool letterIsPartOfGoo;
	/// <summary>
	/// Set when both particle requests complete; all three update loops return early until then.
	/// </summary>
	bool mAsyncAssetLoadingDone;


	void Awake ()
	{
		// The two audio sources are created here, before Setup, because Setup's respawn branch
		// already plays through audiosources[1].
		GetAudioSources ();
		respawn = false;
		useMachineScript = null;
        pressWallsCheckScript = gameObject.AddComponent<PressWallsCheck>();
        pressWallsCheckScript.assetType = PressWallsCheck.AssetType.letter;
        DisableLight();
		ignoreAllUpdates = false;

	}

    

    /// <summary>
    /// Setup may already have been called from outside before Start, as RespawnLetter does with a
    /// position correction; a non-null thisTransform marks that case, so Setup is not repeated.
    /// </summary>
    void Start()
    {
        if (thisTransform == null)
            Setup(0f);
    }

	public bool GetBuildingLieFailed()
	{
		// True only when both flags are set; EnableLetterSprite leaves the sprite as it is in that
		// case.
		return mBuildingLieFailed && mLetterShouldBePartOfLie;
	}

	public void SetBuildingLieFailed(bool _value)
	{
		mBuildingLieFailed = _value;
	}

	public void SetShouldBePartOfLie(bool _value)
	{
		mLetterShouldBePartOfLie = _value;
	}

	/// <summary>
	/// Polls both requests at the end of every frame, and assigns the prefabs and raises the loaded
	/// flag only after both report done. A missing asset leaves its field null, and
	/// InstantiateInkplosionParticles returns early on null.
	/// </summary>
	IEnumerator LoadResourcesAsync(){

		ResourceRequest inkPartRequest = Resources.LoadAsync<GameObject>("Particles/letter_deathsplatter_trap");
		ResourceRequest strapPartRequest = Resources.LoadAsync<GameObject>("Particles/letter_deathsplatter_trap");

		while(!inkPartRequest.isDone || !strapPartRequest.isDone ){
			yield return new WaitForEndOfFrame();
		}

		inkplosionParticles =  inkPartRequest.asset as GameObject;
		strapParticles = strapPartRequest.asset as GameObject;
		mAsyncAssetLoadingDone = true;
	}

	/// <summary>
	/// respawnVerticalPositionCorrection is added to the current y only when there is no respawn
	/// container. RespawnLetter instantiates at spawn y + 2 and passes -2, so the copy records the
	/// same spawn point as before; for example, a spawn y of 5 gives an instance at 7, which
	/// records 5.
	/// </summary>
	public void Setup (float respawnVerticalPositionCorrection)
	{
		StartCoroutine(LoadResourcesAsync());



		thisTransform = transform;
		thisRigisbody2D = GetComponent <Rigidbody2D> ();
		// Leap-of-faith letters skip the lookup of the "letter_sprite" child, which keeps whatever
		// was assigned before.
		if (letterSprite == null && !leapOfFaith)
			letterSprite = thisTransform.FindChild ("letter_sprite").gameObject;
		parent = null;
		// A respawn container, when present, overrides the letter's own position as the spawn
		// point.
		if (World.lettersRespawnContainer) {
			ReSpawnPosition (World.lettersRespawnContainer.GetComponent<RespawnContainer> ().FixedRespawnPosition ());
		} else {
			ReSpawnPosition (new Vector3 (thisTransform.position.x, thisTransform.position.y + respawnVerticalPositionCorrection, thisTransform.position.z));
		}
		GetAnimator ();
		if (thisTransform.parent.FindChild ("02_letterTrigger") && thisTransform.parent.FindChild ("02_letterTrigger").GetComponent <Letter> ())
			letterScript = thisTransform.parent.FindChild ("02_letterTrigger").GetComponent <Letter> ();
		// The size comes from the trigger letter's box collider when one exists, otherwise from
		// this object's; halfscale is half of that collider's size and center is its offset.
		if (!defineSizeManually) {
			if (letterScript)
				boxCollider = letterScript.gameObject.GetComponent <BoxCollider2D> ();
			else
				boxCollider = GetComponent <BoxCollider2D> ();
			if (boxCollider) {
				halfscale = boxCollider.size / 2;
				center = boxCollider.offset;
			}
			// Initialises the Letter script now if its own start has not run yet, since later
			// calls read its thisTransform.
			if (letterScript && (letterScript.thisTransform == null))
				letterScript.MyStart ();
		}
		letterIsGrounded = false;
		colliderOnGround = false;
		groundType = string.Empty;
		pushForce = Vector2.zero;
		pushDirection = 0;
		push = false;
		maxForce = 600f;
		originalValues = GetComponent <OriginalValues> ();
		startRotation = 0f;
		physcisLerpIndex = 1f;
		physicsLerpSpeed = 1f;
		rotationLerpIndex = 1f;
		rotationLerpSpeed = 4f;
		letterGripped = false;
		letterLifted = false;
		letterInWater = false;
		scaleLetter = false;
		scaleSpeed = 0f;
		letterDestroyed = false;
		// originalParent is captured before any moving-ground or alien reparenting, and every
		// later restore returns to it. The InstantiationValuesManager lookup just below also reads
		// it.
		originalParent = thisTransform.parent;
		GetInstatiationValuesManager ();
		world = GameObject.FindGameObjectWithTag ("world").GetComponent <World> ();
		wordCraftScript = world.GetComponent <WordCraft>();
		parent = world.spawnParent;
		firstGroundCollision = false;
		groundCollisionForAudio = true;
		groundCollisionForPhysics = false;
		fallingVelocity = 0f;
		collisionTime = 0f;
        // Wait.CallMethod calls ActivateGroundCollisions by name on this object two seconds from
        // now.
        StartCoroutine(Wait.CallMethod(2f, "ActivateGroundCollisions", gameObject));
		letterThrownNoColliders = false;
		throwDirection = 0;
		scramblerPosition = Vector3.zero;

		// A respawned copy plays one of the clips at index 2 or 3 (the integer Random.Range
		// excludes 4) and raises the "respawn" animator bool; ResetRespawn clears it.
		if (respawn) {
			int _audioIndex = Random.Range (2, 4);
			Sound.ReplaceClipAndPlayAudio (audiosources [1], AudioMixer.staticLetterAudio [_audioIndex], AudioMixer.staticLetterVolume [_audioIndex], false, 0f, true);
			myAnimator.SetBool ("respawn", true);
		}

		// Update scales this by Time.deltaTime and clamps the result to maxForce when a container
		// push runs.
		overEdgePushForce = new Vector2 (8000f, 0f);
		enableColliders = true;
		pushTimer = 0f;
		iceDrag = 4f;

		brakeLetter = false;
		brakeSpeed = 0f;;
		forceKinematic = false;

		// lightObject is assigned only if a child named "Point light" exists.
		Transform lightTransform = thisTransform.FindChild ("Point light");
		if (lightTransform)
			lightObject = lightTransform.gameObject;

		keepOriginalParent = false;
		keepAlienParenthood = false;

		lerpToDefinedPosition = false;
		startPosition = Vector3.zero;
		definedPositionTransform = null;
		lerpToDefinedPositionSpeed = 0f;
		lerpToDefinedPositionIndex = 0f;

		worldScript = GameObject.FindWithTag ("world").GetComponent <World> ();
		GetWcCollider ();
		activateWcCollider = false;

		GetSoundMaterial ();

		repositionOnTouch = true;

		constrainInX = false;
		constrainPositionInX = 0f;

		// Both flags start true to match the fully enabled prefab, so the first
		// EnableAllComponents(true) finds no change and does nothing.
		letterIsInView = true;
		allComponentsEnabled = true;
		// Starts the repeating in-view refresh, whose first run comes 1.5 seconds after this call.
		StartCoroutine (StartInViewCheck ());

		GetAllColliders ();
		GetAllSpriteRenderers ();

		letterIsInAnimationContainer = false;

		switchedToOneCollider = false;

		letterIsPartOfLie = false;
		monsterCraftingLocked = false;
		buildingMonster = false;

		inCensorTrigger = false;

		// Starts the hanging-torque loop, which reschedules itself only while hangingLetter is
		// true.
		StartCoroutine (AddHangingTorque ());

		letterIsPartOfGoo = false;
    }

	#region setup

	/// <summary>
	/// Handles death triggers only while the letter is in view and enabled. Each branch tests
	/// letterDestroyed first, so a letter that is already dying is not destroyed twice.
	/// </summary>
	void OnTriggerEnter2D (Collider2D collider)
	{
		if (letterIsInView && enabled) {
                // Traps and stones smash the letter with a fixed two-second respawn, except while
                // a monster is being built.
                if (collider.tag == "trap_death" || collider.tag == "stone_death") {
                        if (!letterDestroyed && !buildingMonster) {
                                DestroyLetter (2f, "smash", null, 0f);
                                Sound.ReplaceClipAndPlayAudio (audiosources [1], AudioMixer.staticHeroDeathAudio [0], AudioMixer.staticHerodeathVolume [0], false, 0f, true);
                        }
                } else if (collider.tag == "spikes_death" || collider.tag == "lightning_death" || collider.tag == "fire_death" || collider.tag == "firerun") {
                        // Spikes, lightning and fire use a longer respawn delay while a tear
                        // animation runs.
                        if (!letterDestroyed) {
                                DestroyLetter (DynamicRespawnTime (), "destroy", null, 0f);
                                Sound.ReplaceClipAndPlayAudio (audiosources [1], AudioMixer.staticHeroDeathAudio [0], AudioMixer.staticHerodeathVolume [0], false, 0f, true);
                        }
                        // The rope branch runs even when the letter was already destroyed. The
                        // rope starts shrinking at once, and the body is made dynamic and the
                        // rope's SpikesDeath called 0.25 seconds later.
                        Rope maybeRope = GetRopeIfLetterIsAttachedToOne ();
                        if (maybeRope) {
                                StartCoroutine (myClasses.Wait.CallMethod (0.25f, delegate {
                                        thisRigisbody2D.isKinematic = false;
                                        maybeRope.SpikesDeath ();
                                }));
                                StartCoroutine (maybeRope.ShrinkRope ());
                        }
                } else if (collider.tag == "platform_death" && letterIsGrounded) {
			if (!letterDestroyed) {
				DestroyLetter (2f, "destroy", null, 0f);
				Sound.ReplaceClipAndPlayAudio (audiosources [1], AudioMixer.staticHeroDeathAudio [0], AudioMixer.staticHerodeathVolume [0], false, 0f, true);
			}
		} else if (collider.tag == "container_platform" && !letterDestroyed) {
			// Container platforms remove the letter for good, because doNotRespawn makes
			// RespawnLetter skip the copy.
			doNotRespawn = true;
			DestroyLetter (2f, "destroy", null, 0f);
			Sound.ReplaceClipAndPlayAudio (audiosources [1], AudioMixer.staticHeroDeathAudio [0], AudioMixer.staticHerodeathVolume [0], false, 0f, true);
		}
            }
        }

	void OnCollisionEnter2D (Collision2D collision)
	{
		if (letterIsInView && enabled){
			// colliderOnGround is recorded only for letters that are already destroyed.
			if (letterDestroyed) {
				if (collision.collider.tag == "ground" || collision.collider.tag == "crush_ground") {
					colliderOnGround = true;
				}
			}
			// An "o" hit by another letter or the player has its rotation unlocked, unless it is
			// in goo or belongs to a horizontal word craft, where horizontalWCIndex is not -1.
			if (letterScript && (letterScript.thisLetter == "o")) {
				if (collision.collider.tag == "letter" || collision.collider.tag == "Player") {
					if (!letterIsPartOfGoo && thisRigisbody2D && thisRigisbody2D.fixedAngle && letterScript.horizontalWCIndex == -1) {
						thisRigisbody2D.fixedAngle = false;
					}
				}
			}
			// Collision audio is considered only after falling faster than 0.5 units per second
			// downward, and at least 0.2 seconds after the last landing sound.
			if(!groundCollisionForAudio || !firstGroundCollision){
				if (fallingVelocity < -0.5f && CollisionTimePassed ()) {
					PlayCollisionAudio (collision);
				}
			}

		}
	}


	void FixedUpdate ()
	{
		if (!mAsyncAssetLoadingDone)
			return;
		// The velocity clamp and the boundary check run even for parked or out-of-view letters;
		// only the falling-speed tracking depends on view and update flags.
		SetTerminalVelocity ();
		if (letterIsInView && !ignoreAllUpdates)
			GetFallingVelocity ();
		// letterDestroyed is set here as well as inside DestroyLetter, so the boundary check fires
		// only once. The 0.1 second wait means RespawnLetter runs before the 1.5 second parking
		// coroutine.
		if (!letterDestroyed && World.Boundaries.IsOutside (this)) {
			letterDestroyed = true;
			DestroyLetter (0.1f, "destroy", null, 0f);
		}
	}

	void Update ()
	{
		if (!mAsyncAssetLoadingDone)
			return;
		if (!ignoreAllUpdates) {

			if (letterIsInView) {
				// Ground, collider and word-craft work waits until WordCraft has its cached data.
				if (WordCraft.wordcraftCached) {
					// Colliders are switched off before the ground checks and switched back on
					// later in the frame, under the same lifted, enable, scale and thrown
					// conditions used in LateUpdate.
					EnableAllComponents (true);
					if(!scaleLetter)
						CollidersEnabled (false);
					Vector3 thisBalottomPosition = BottomPosition ();
					// The ray starts one unit above the bottom point and is 1.5 long, so it
					// reaches 0.5 below the bottom. It spans halfscale.x and fills groundType and
					// groundTransform by reference.
					letterIsGrounded = Rays.GroundCheck (new Vector3 (thisBalottomPosition.x, thisBalottomPosition.y + 1f, thisBalottomPosition.z), halfscale.x, 1.5f, World.staticGroundLayer, ref groundType, ref groundTransform);
					// Because Update clears groundCollisionForPhysics on every frame that lacks
					// the audio landing, this snap can repeat each frame until the landing sound
					// marks the letter as grounded for audio.
					if (!letterLifted && repositionOnTouch && !letterScript.fixedLetter ) {
						RepositionLetterOnGroundTouch (thisBalottomPosition, World.staticGroundLayer);
					}
					if (!letterDestroyed)
						CheckIfGroundMoves ();
					if (letterThrownNoColliders)
						CheckLetterSides ();
					// Clamps the letter to the ground while the hero pushes a horizontal word that
					// contains it.
					if (letterScript && World.myHeroController != null && letterScript.horizontalListIndex != -1 && World.myHeroController.pushLetter) {
						ClampDistanceToGround (thisBalottomPosition, World.staticGroundLayer);
					}
					if (!letterLifted && enableColliders && !scaleLetter && !letterThrownNoColliders){
                        CollidersEnabled(true);
                    }
                        
					// LetterOFixedAngle changes fixedAngle only when it is currently true. The
					// first call therefore leaves a locked "o" locked, and the second unlocks an
					// airborne "o" on fixed-angle ground when it is not in goo.
					if (groundType != "fixed_angle_ground") {
						LetterOFixedAngle (true);
					} else if (!letterIsGrounded && !letterIsPartOfGoo) {
						LetterOFixedAngle (false);
					}
					if(letterScript) {
						if (letterScript.activationRequired) {
							CheckLetterActivation ();
						}
						if (letterScript.thisTransform && letterScript.addLetterToWc) {
							letterScript.AddLetterToWC ();
						}
					}
				}

				// Ground-based drag is skipped in water and while braking, because both of those
				// set drag themselves.
				if (thisRigisbody2D && !letterInWater && !brakeLetter)
					ChangePhysicsAccordingToGround ();

					// When grounded after a landing sound, the rolling volume follows speed.
					// Otherwise the audio landing flag is cleared, but only once ground collisions
					// are active; the snap guard is cleared so the next landing snaps again, and
					// the rolling loop is muted.
					if (letterIsGrounded && groundCollisionForAudio){
						PlayMovingOnGroundSound ();
                    }
					else{
						if(firstGroundCollision)
							GroundCollisionForAudio (false);
						GroundCollisionForPhysics (false);
						audiosources [0].volume = 0f;
					}

				// Letter betwen container walls
				if (push && GetComponent <Rigidbody2D> ()) {
					// The push runs for just over 0.1 seconds. Its x force is 8000 × deltaTime
					// clamped to 600, so a 0.02 second frame gives 160 and a 0.1 second frame
					// gives 600, and the sign comes from pushDirection.
					pushTimer += Time.deltaTime;
					pushForce.x = Mathf.Clamp (overEdgePushForce.x * Time.deltaTime, 0f, maxForce);
					GetComponent <Rigidbody2D> ().AddForce (pushForce * pushDirection);
					if (pushTimer > 0.1f) {
						push = false;
						pushTimer = 0f;
					}
				}

				// While braking, the gravity and drag lerp is paused so it cannot overwrite the
				// growing drag.
				if (brakeLetter) {
					BrakeLetter ();
				} else {
					// Gravity eases from 5 and drag from 1 back to the values in OriginalValues;
					// with physicsLerpSpeed 1 that takes one second after ApplyForces resets the
					// index to 0.
					if (physcisLerpIndex != 1f) {
						physcisLerpIndex = Mathf.Clamp (physcisLerpIndex += physicsLerpSpeed * Time.deltaTime, 0f, 1f);
						if (GetComponent <Rigidbody2D> ()) {
							GetComponent <Rigidbody2D> ().gravityScale = Mathf.Lerp (5f, originalValues.letterGravityScale, physcisLerpIndex);
							GetComponent <Rigidbody2D> ().drag = Mathf.Lerp (1f, originalValues.letterLinearDrag, physcisLerpIndex);
						}
					}
				}

				// The target angle is 360 when the current z angle is above 180, otherwise 0, so
				// the letter settles upright. With rotationLerpSpeed 4 the lerp lasts 0.25
				// seconds.
				if (rotationLerpIndex != 1f) {
					rotationLerpIndex = Mathf.Clamp (rotationLerpIndex += rotationLerpSpeed * Time.deltaTime, 0f, 1f);
					int toRotation = 0;
					if (thisTransform.eulerAngles.z > 180f) {
						toRotation = 360;
					}
					float zEuler = Mathf.Lerp (startRotation, toRotation, rotationLerpIndex);
					Vector3 rotation = new Vector3 (0f, 0f, zEuler);
					thisTransform.eulerAngles = rotation;
				}

				if (scaleLetter)
					Scale (scaleSpeed);

				if (lerpToDefinedPosition)
					LerpToDefinedPosition ();
				
				if (constrainInX) {
					HorizontalConstrain ();
				}
			} else {
				if (letterScript && letterScript.addLetterToWc) {
					letterScript.RemoveLetterFromWC ();
				}
				EnableAllComponents (false);
			}
			// Because && binds tighter than ||, this matches chapter 2 segment 10 or chapter 1
			// segment 8. Only there does forceKinematic, set by RepositionLetterIn, hold the body
			// kinematic and still every frame.
			if (forceKinematic) {
				if (Menu.chapterNumber == 2 && Menu.segmentNumber == 10 || Menu.chapterNumber == 1 && Menu.segmentNumber == 8) {
					if (!thisRigisbody2D.isKinematic) {
						thisRigisbody2D.isKinematic = true;
						thisRigisbody2D.velocity = Vector3.zero;
						thisRigisbody2D.angularVelocity = 0f;
					}
				}
			}
		}
	}

	void LateUpdate(){
		if (!mAsyncAssetLoadingDone)
			return;
		
		if (!ignoreAllUpdates) {

			if (letterIsInView) {

				// Inside a wall press, the letter's colliders are off while the press walls are
				// checked, then restored under the same conditions Update uses.
				if (pressWallsCheckScript && pressWallsCheckScript.transformIsInWallPress) {
					CollidersEnabled (false);
					pressWallsCheckScript.CheckPressWalls ();
					if (!letterLifted && enableColliders && !scaleLetter && !letterThrownNoColliders){
                        CollidersEnabled(true);
                    }
				}
			}
		}
	}
		
	/// <summary>
	/// Clamps only vertical speed to ±30 and leaves horizontal speed alone; for example, a y
	/// velocity of -42 becomes -30.
	/// </summary>
	void SetTerminalVelocity ()
	{
		if (thisRigisbody2D) {
			Vector2 rbVelocity = thisRigisbody2D.velocity;
			float _terminalVelocity = 30f;
			//Clamp velocity so that it does not exceed terminal velocity
			if (rbVelocity.y < -_terminalVelocity || rbVelocity.y > _terminalVelocity) {
				rbVelocity.y = Mathf.Clamp (rbVelocity.y, -_terminalVelocity, _terminalVelocity);;
				thisRigisbody2D.velocity = rbVelocity;
			}
		}
	}

	/// <summary>
	/// Looks for a "rope" child on the grandparent, which is the object holding this letter's
	/// parent; it expects the letter to have a parent.
	/// </summary>
	Rope GetRopeIfLetterIsAttachedToOne ()
	{
		Transform letterParent = thisTransform.parent.parent;
		if (!letterParent) {
			return null;
		} else {
			Transform ropeTransform = letterParent.FindChild ("rope");
			if (!ropeTransform) {
				return null;
			} else {
				return ropeTransform.GetComponent <Rope> ();
			}
		}
	}

	/// <summary>
	/// CheckIfInView first runs 1 second after this 0.5 second wait, then every second after that.
	/// </summary>
	IEnumerator StartInViewCheck ()
	{
		yield return new WaitForSeconds (0.5f);
		InvokeRepeating ("CheckIfInView", 1f, 1f);
	}

	/// <summary>
	/// True when either velocity component exceeds 0.5 in magnitude; a missing body counts as not
	/// moving.
	/// </summary>
	bool LetterIsMoving ()
	{
		if (thisRigisbody2D) {
			if (Mathf.Abs (thisRigisbody2D.velocity.x) > 0.5f) {
				return true;
			}
			if (Mathf.Abs (thisRigisbody2D.velocity.y) > 0.5f) {
				return true;
			}
		}
		return false;
	}

	void CheckIfInView ()
	{
		letterIsInView = true;
	}

	float DynamicRespawnTime ()
	{
		// A five-second delay while a tear animation runs, two seconds otherwise.
		return WordScrambler.tearAnimationRunning ? 5 : 2;
	}

	public void ResetSonarsHWcI ()
	{
		if (letterScript.goldenSonar) {
			letterScript.goldenSonar.GetComponent <Sonar> ().ResetHWcI ();
		}
		if (letterScript.whiteBubbleSonar) {
			letterScript.whiteBubbleSonar.GetComponent <Sonar> ().ResetHWcI ();
		}
	}

	/// <summary>
	/// The heavy toggling runs only when the state changes. Disabling first detaches easter eggs,
	/// then restores the original parent and resets sonars; enabling wakes the body.
	/// EnableAll2DColliders never turns the word-craft collider on. The sleep request below runs on
	/// every disabling call.
	/// </summary>
	void EnableAllComponents (bool condition)
	{
		if (allComponentsEnabled != condition) {
			if(!condition){
				letterScript.myEasterEgg.DeparentAllEasterEggs();
			}else{
				PhysicsManager.WakeUpRigidBody2D(thisRigisbody2D);
			}
			allComponentsEnabled = condition;
			EnableAll2DColliders (condition);
			myAnimator.enabled = condition;
			pressWallsCheckScript.enabled = condition;
			if (originalValues)
				originalValues.enabled = condition;
			letterScript.gameObject.SetActive (condition);
			EnableAllAudioSources (condition);
			EnableAllSprites (condition);
			if (!condition) {
				if (thisTransform.parent != originalParent) {
					thisTransform.parent = originalParent;
				}
				ResetSonarsHWcI ();
			}

		}
		if(!condition && thisRigisbody2D && !thisRigisbody2D.IsSleeping()){
			PhysicsManager.PutRigidBody2DToSleep(thisRigisbody2D);
		}
	}

	#endregion

	/*********************** RESPAWN PROPERTIES ***************************/
	public void ReSpawnPosition (Vector3 myPosition)
	{
		// Only stores the point; it takes effect when RespawnLetter next instantiates a copy.
		spawnPosition = myPosition;
	}

	/*********************** GET COMPONENTS ***************************/ 
	public void GetAnimator ()
	{
		if (myAnimator == null)
			myAnimator = GetComponent <Animator> ();
	}

	/*********************** OTHER ***************************/ 

	void CheckLetterSides ()
	{
		// Casts from 0.75 above the pivot toward the throw side, 0.5 above, over a length of 2 on
		// the ground layer. The first hit ends the thrown state and restores the colliders.
		Transform _hitTransform = Rays.RayHit (new Vector3 (thisTransform.position.x, thisTransform.position.y + 0.75f, 0f), new Vector3 (thisTransform.position.x + throwDirection, thisTransform.position.y + 0.5f, 0f), 2f, World.staticGroundLayer, false);
		if (_hitTransform) {
			letterThrownNoColliders = false;
			CollidersEnabled (true);
		}
	}

	#region Audio

	/// <summary>
	/// Source 0 carries the rolling loop and source 1 the one-shot landing, death and respawn
	/// clips. Both are fully 3D, with linear rolloff between 15 and 60 units.
	/// </summary>
	void GetAudioSources ()
	{
		audiosources = new AudioSource[2];
		for (int i = 0; i < audiosources.Length; i++) {
			audiosources [i] = gameObject.AddComponent <AudioSource> ();
			audiosources [i].playOnAwake = false;
			audiosources [i].spatialBlend = 1f;
			audiosources [i].minDistance = 15f;
			audiosources [i].maxDistance = 60f;
			audiosources [i].rolloffMode = AudioRolloffMode.Linear;
			audiosources [i].spread = 180f;
			audiosources [i].dopplerLevel = 0f;
		}
	}

	/// <summary>
	/// Index 0 is the rolling clip for normal letters and index 1 the clip for "o". The loop starts
	/// at volume 0 and is replaced only when the clip differs, so a playing loop is not restarted.
	/// </summary>
	void GetMovingOnGroundAudio ()
	{
		movingOnGroundAudioIndex = 0; // normal letters
		if (letterScript && letterScript.thisLetter == "o") {
			movingOnGroundAudioIndex = 1;
		}
		if (audiosources [0].clip != AudioMixer.staticLetterAudio [movingOnGroundAudioIndex]) {
			Sound.ReplaceClipAndPlayAudio (audiosources [0], AudioMixer.staticLetterAudio [movingOnGroundAudioIndex], 0f, true, 0f, true);
		}
	}
	#endregion

	#region Instantiaiton values
	/// <summary>
	/// Read from originalParent; RespawnLetter copies its resetOnDeath and instantiationIndex into
	/// the new letter.
	/// </summary>
	void GetInstatiationValuesManager ()
	{
		instantiationValues = originalParent.GetComponent <InstantiationValuesManager> ();
	}

	public void SetResetOnDeathBool (bool reset)
	{
		instantiationValues.resetOnDeath = reset;
	}

	void SetInstantiationindex (int index)
	{
		instantiationValues.instantiationIndex = index;
	}
	#endregion

	/// <summary>
	/// Keeps the most negative vertical velocity; only a landing sound resets it to 0.
	/// </summary>
	void GetFallingVelocity ()
	{
		if (thisRigisbody2D) {
			if (thisRigisbody2D.velocity.y < fallingVelocity) {
				fallingVelocity = thisRigisbody2D.velocity.y;
			}
		}
	}

	int HitAudioIndex ()
	{
		// Falls faster than 10 downward pick the hard clips 2 or 3, others the soft clips 0 or 1,
		// because the integer Random.Range excludes its upper bound. A fall of -12 therefore gives
		// 2 or 3.
		int _index = fallingVelocity < -10f ? Random.Range (2, 4) : Random.Range (0, 2);
		return _index;
	}

	void PlayGroundHitAudio ()
	{
		int _index = HitAudioIndex ();
		// If the chosen clip is already loaded it is only replayed, not swapped.
		if (audiosources [1].clip == AudioMixer.staticLetterLandAudio [_index]) {
			Sound.PlayAudio (audiosources [1], AudioMixer.staticLetterLandVolume [_index], false, 0f, false);
		} else {
			Sound.ReplaceClipAndPlayAudio (audiosources [1], AudioMixer.staticLetterLandAudio [_index], AudioMixer.staticLetterLandVolume [_index], false, 0f, false);
		}
	}

	bool CollisionTimePassed ()
	{
		return Time.time - collisionTime > 0.2f;
	}

	void PlayCollisionAudio (Collision2D collision)
	{
		// The reference height is 0.45 below the pivot, or 0.015 above it for "falling_s". Only
		// contacts below it count as ground, which filters out side and top hits.
		Vector2 thisPosition = new Vector2 (thisTransform.position.x, thisTransform.position.y);
		if (letterScript && letterScript.specialDescription == "falling_s")
			thisPosition.y += 0.015f;
		else
			thisPosition.y -= 0.45f;

		foreach (ContactPoint2D col in collision.contacts) {
			if (col.point.y < thisPosition.y) {
				// The first qualifying contact after the two-second start, out of water and not
				// already grounded, plays the landing sound, starts the rolling loop, resets
				// fallingVelocity and timestamps the landing. Any other ground contact only
				// assigns a rolling clip if none is set.
				if (!groundCollisionForAudio && !letterInWater && firstGroundCollision) {
                    
					PlayGroundHitAudio ();
					GetMovingOnGroundAudio ();
					groundCollisionForAudio = true;
					fallingVelocity = 0f;
					collisionTime = Time.time;
					break;
				} else {
					if (!audiosources [0].clip)
						GetMovingOnGroundAudio ();
				}
			}
		}
	}

	void GroundCollisionForAudio (bool condition)
	{
		if (groundCollisionForAudio != condition) {
			groundCollisionForAudio = condition;
		}
	}

	void GroundCollisionForPhysics (bool condition)
	{
		if (groundCollisionForPhysics != condition) {
			groundCollisionForPhysics = condition;
		}
	}

	public void ClampDistanceToGround (Vector3 thisBottonPosition, LayerMask groundMask)
	{
		// so that the letter clamps to the ground in 1f below its pivot (just for cases that fall to the ground too fast and letter is left above in the air)
		Vector3 _finalPosition = new Vector3 (thisBottonPosition.x, thisBottonPosition.y - 1f, thisBottonPosition.z);
		// A Vector2.zero result is treated as no hit. The pivot y is then clamped to between 0.5
		// below and 1 above the hit point; for example, a hit at y 3 pulls a pivot at 4.6 down to
		// 4.
		Vector2 rayHitPoint = Rays.RayHitPoint (thisBottonPosition, _finalPosition, 1f, groundMask, true);
		if (rayHitPoint != Vector2.zero) {
			Vector3 thisPosition = thisTransform.position;
			Vector3 top = new Vector3 (rayHitPoint.x, rayHitPoint.y + 1f, 0f);
			Debug.DrawLine (new Vector3 (rayHitPoint.x, rayHitPoint.y - 0.5f, 0f), top);
			thisPosition.y = Mathf.Clamp (thisPosition.y, rayHitPoint.y - 0.5f, top.y);
			thisTransform.position = thisPosition;
		}
	}

	public  void PutLetterOnGround (Vector3 thisBottonPosition, LayerMask groundMask)
	{
		Vector3 _finalPosition = new Vector3 (thisBottonPosition.x, thisBottonPosition.y - 1f, thisBottonPosition.z);
		// The letter snaps only when the bottom is within 0.2 of the hit in absolute y. The new y
		// keeps the pivot-to-bottom offset and adds 0.08, so with a hit at 2.0, a pivot at 2.5 and
		// a bottom at 2.1 the pivot moves to 2.48.
		Vector2 rayHitPoint = Rays.RayHitPoint (thisBottonPosition, _finalPosition, 1f, groundMask, true);
		if (rayHitPoint != Vector2.zero) {
			if (Mathf.Abs (Mathf.Abs (rayHitPoint.y) - Mathf.Abs (thisBottonPosition.y)) < 0.2f) {
				Vector3 thisPosition = thisTransform.position;
				thisPosition.y = rayHitPoint.y + thisPosition.y - thisBottonPosition.y + 0.08f;
				thisTransform.position = thisPosition;
			}
		}
	}

	void RepositionLetterOnGroundTouch (Vector3 thisBottonPosition, LayerMask groundMask)
	{
		// Runs once per landing, because the flag is set here and cleared only when Update takes
		// the not-landed audio branch.
		if (letterIsGrounded && !groundCollisionForPhysics) {
			groundCollisionForPhysics = true;
			PutLetterOnGround (thisBottonPosition, groundMask);
		}
	}

	void ActivateGroundCollisions ()
	{
		// Called by name through Wait.CallMethod two seconds after Setup.
		firstGroundCollision = true;
	}

	/*********************** LETTER ANIMATIONS ***************************/
public void GoToJustWord (bool condition)
    {
        // Each of these wrappers only sets parameters on the letter's Animator; the names must
        // match that controller.
        if (myAnimator)
            myAnimator.SetBool ("justWord", condition);
    }
	public void GoToWordCraft (bool condition)
	{
		if (myAnimator != null)
			myAnimator.SetBool ("activate", condition);
	}

	public void GoToTelePort (bool condition)
	{
		// The teleport trigger fires only when the bool is being raised.
		myAnimator.SetBool ("teleport", condition);
		if (condition)
			myAnimator.SetTrigger ("teleportTrigger");
	}

	public void GoToLeapOfFaith ()
	{
		myAnimator.SetTrigger ("leap_of_faith");
	}

	public void GoToLeapOfFaithIdLe ()
	{
		myAnimator.SetTrigger ("leap_of_faith_idle");
	}

	public void GoToFearEffect (bool condition)
	{
		if (myAnimator)
			myAnimator.SetBool ("fear", condition);
		// fearEffect is stored even when no animator is present.
		fearEffect = condition;
	}

	public void GoToSpawnsor ()
	{
		myAnimator.SetTrigger ("spawnsor");
	}

	public void SwitchToFixedground ()
	{
		// Changes only layer and tag; physics settings stay as they are.
		gameObject.layer = 9;
		thisTransform.tag = "letter";
	}

	public void IgnoreHero ()
	{
		// Moves the letter to layer 27 and clears its tag.
		if (gameObject)
			gameObject.layer = 27;
		thisTransform.tag = "Untagged";
	}

	IEnumerator GoToFadeOutAfter (float _time)
	{
		// Waits before firing the "fadeout" trigger; it is started through GoToFadeOutDelayed.
		yield return new WaitForSeconds (_time);
		myAnimator.SetTrigger ("fadeout");
	}

	public void GoToFadeOutDelayed (float _time)
	{
		StartCoroutine (GoToFadeOutAfter (_time));
	}

	/*********************** THROW ***************************/
	public void ThrowLetterRight ()
	{
		// Both directions go through ThrowLetter, using +1 for right and -1 for left.
		ThrowLetter (true);
	}

	public void ThrowLetterLeft ()
	{
		ThrowLetter (false);
	}

	void ThrowLetter (bool right)
	{
		int dir = right ? 1 : -1;
		// A letter that is already scaling has been kicked and is ignored. A letter in a
		// horizontal word kicks every letter of that word in the same direction and resets their
		// sonars.
		if (!scaleLetter ) {
			if (letterScript.horizontalListIndex != -1) {
				foreach (Letter connectedLetterScript in WordCraft.horizontalWordsLetters[letterScript.horizontalListIndex]) {
					LetterBehaviour connectedLetterBehaviourScript = connectedLetterScript.letterBehaviour;
					connectedLetterBehaviourScript.KickOutOfScreen (dir);
					connectedLetterBehaviourScript.ResetSonars ();
				}
			} else {
				KickOutOfScreen (dir);
			}
		}
	}

	/*********************** DESTROY LETTER (FOR SPIKES, KILL AND CENSORS)***************************/

	void PlayDestroySound (bool play)
	{
		// Picks one of the death clips at index 5 to 12, because the integer Random.Range excludes
		// 13.
		if (play) {
			int _audioIndex = Random.Range (5, 13);
			Sound.ReplaceClipAndPlayAudio (audiosources [1], AudioMixer.staticLetterAudio [_audioIndex], AudioMixer.staticLetterVolume [_audioIndex], false, 0f, true);
		}
	}

	/// <summary>
	/// Parks the letter at the given position, stops its updates and sets forceKinematic;
	/// ResetLetterInSeconds undoes these flags.
	/// </summary>
	IEnumerator RepositionLetterIn (float seconds, Vector3 newPosition)
	{
		yield return new WaitForSeconds (seconds);
		thisTransform.position = newPosition;
		ignoreAllUpdates = true;
		forceKinematic = true;
	}

	public IEnumerator ResetLetterInSeconds (float seconds)
	{
		// Returns a parked letter to normal: updates resume, the body turns dynamic and the fixed,
		// container and parenting flags are cleared.
		yield return new WaitForSeconds (seconds);
		ignoreAllUpdates = false;
		thisRigisbody2D.isKinematic = false;
		forceKinematic = false;
		absoluteFixed = false;
		letterIsInAnimationContainer = false;
		keepOriginalParent = false;
	}

	IEnumerator PlayAnimationAfter(float time, string animationName){
		yield return new WaitForSeconds (time);
		myAnimator.SetTrigger (animationName);
	}

	/// <summary>
	/// Same as DestroyLetter except for the timing: parking happens after waitTime and the respawn
	/// 0.1 seconds later, so the letter is always parked before its copy appears.
	/// </summary>
	public void DestroyLetterAfter (float waitTime, string destroyType, Censor censorScript, float _animationAfter = 0f)
	{
		if (myAnimator && !myAnimator.enabled)
			myAnimator.enabled = true;
		letterDestroyed = true;
		keepAlienParenthood = false;
		ParentToOriginalParent (true);

		if (destroyType != string.Empty) {
			if (_animationAfter == 0f) {
				myAnimator.SetTrigger (destroyType);
			} else {
				StartCoroutine(PlayAnimationAfter(_animationAfter, destroyType));
			}
		}
		// If letter destroyed by something, play death audio
		PlayDestroySound (destroyType == "smash" || destroyType == "destroy" || destroyType == "press" ? true : false);
		ResetConnectedScripts (censorScript);
		ResetMovingGroundParenting ();
		MakeKinematic ();
		enableColliders = false;

		StartCoroutine (RepositionLetterIn (waitTime, new Vector3 (-200f, 230f, 0f)));
		// instantiate a copy of this letter
		StartCoroutine (RespawnLetter (waitTime + 0.1f));
	}

	public void DestroyLetter (float waitTime, string destroyType, Censor censorScript, float _animationAfter = 0f)
	{
		// The animator is switched on so the destroy trigger can fire. keepAlienParenthood is
		// cleared first so ParentToOriginalParent can act, and it sets keepOriginalParent so
		// moving ground cannot reparent the dying letter.
		if (myAnimator && !myAnimator.enabled)
			myAnimator.enabled = true;
		letterDestroyed = true;
		keepAlienParenthood = false;
		ParentToOriginalParent (true);

		if (destroyType != string.Empty) {
			if (_animationAfter == 0f) {
				myAnimator.SetTrigger (destroyType);
			} else {
				StartCoroutine(PlayAnimationAfter(_animationAfter, destroyType));
			}
		}
		// If letter destroyed by something, play death audio
		PlayDestroySound (destroyType == "smash" || destroyType == "destroy" || destroyType == "press" ? true : false);
		ResetConnectedScripts (censorScript);
		ResetMovingGroundParenting ();
		MakeKinematic ();
		enableColliders = false;

		// Parking always waits 1.5 seconds while the respawn waits waitTime, so a short wait such
		// as 0.1 destroys the parent before parking happens.
		StartCoroutine (RepositionLetterIn (1.5f, new Vector3 (-200f, 230f, 0f)));
		// instantiate a copy of this letter
		StartCoroutine (RespawnLetter (waitTime));
	}

	void ResetConnectedLetters (int listIndex)
	{
		// Sends every letter of the given horizontal word list back through WordCraft.ResetLetter
		// with the "activate" parameter.
		for (int i = 0; i < WordCraft.horizontalWordsLetters[listIndex].Count; i++) {
			wordCraftScript.ResetLetter(WordCraft.horizontalWordsLetters[listIndex][i], "activate");
		}
	}

	public void ResetSonars ()
	{
		if (letterScript.goldenSonar) {
			letterScript.wordcraftScript.ResetGoldenSonarWithLetter (letterScript);
		}
		if (letterScript.whiteBubbleSonar) {
			letterScript.wordcraftScript.ResetWhiteBubbleSonarWithLetter (letterScript);
		}
	}

	void ResetConnectedScripts (Censor censorScript)
	{
		// For a word-craft letter, an active horizontal craft is switched off and its letters
		// reset before this letter leaves word crafting for good. It is then dropped from any
		// machine's list, and its sonars are reset.
		if (World.ObjectIsWCLetter (thisTransform.parent.gameObject)) {
			if (letterScript.horizontalWCIndex != -1) {
				letterScript.wordCraftScript.ActivateAsset (WordCraft.staticWCAssets [letterScript.horizontalWCIndex], false, WordCraft.horizontalWordCrafts [letterScript.horizontalListIndex], null);
				ResetConnectedLetters (letterScript.horizontalListIndex);
			}
			letterScript.RemoveFromWCForEver ();

		}
		if (useMachineScript)
			useMachineScript.instantiatedLetterBehaviourScripts.Remove (this);
		ResetSonars ();
	}

	void JustDestroyLetter ()
	{
		// Destroys the parent, which holds the whole letter instance, not just this component's
		// object.
		Destroy (thisTransform.parent.gameObject);
	}

	GameObject LetterPrefab ()
	{
		GameObject _letterPrefabToInstantiate = null;
		// "falling_s" letters use a special prefab; all others are looked up by their letter
		// string in World.letterPrefabs.
		if (letterScript.specialDescription == "falling_s") {
			_letterPrefabToInstantiate = SpecialPrefabs.staticSpecialPrefabs ["letter__falling_s"];
		} else {
			_letterPrefabToInstantiate = World.letterPrefabs [letterScript.thisLetter];
		}
		return _letterPrefabToInstantiate;
	}

	void ConfigurefearEffect (LetterBehaviour newLetterBehaviour, Transform masterLetter)
	{
		// Points the camera's letter list at the new copy and switches the copy into the fear
		// animation.
		newLetterBehaviour.myAnimator = masterLetter.GetComponent <Animator> ();
		newLetterBehaviour.GoToFearEffect (true);
		MainCamera cameraScript = Camera.main.GetComponent <MainCamera> ();
		cameraScript.letterBehaviours.Remove (this);
		cameraScript.letterBehaviours.Add (newLetterBehaviour);
	}

	IEnumerator RespawnLetter (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		if (!doNotRespawn) {
			// The copy appears two units above the spawn point, and Setup(-2) restores the
			// original point as its spawn position. It starts with respawn set and word-crafting
			// off, and ResetRespawn later turns word-crafting back on.
			Vector3 _spawnPosition = spawnPosition;
			float _respawnVerticalPositionCorrection = 2f;
			_spawnPosition.y += _respawnVerticalPositionCorrection;
			GameObject _newLetter = (GameObject)Instantiate (LetterPrefab (), _spawnPosition, Quaternion.identity);
			Transform _masterLetter = _newLetter.GetComponent <LetterChilds> ().masterLetter;
			if (letterScript.specialDescription == "falling_s") {
				parent = GameObject.FindGameObjectWithTag ("trap_trigger").transform;
				Trigger _triggerScript = parent.GetComponent <Trigger> ();
				LetterChilds _letterChilds = _newLetter.GetComponent <LetterChilds> ();
				_triggerScript.triggerObjects [0] = _letterChilds.masterLetter.gameObject;
				_triggerScript.wordCraftLetters [0] = _letterChilds.triggerLetter.GetComponent <Letter> ();
			}
			_newLetter.transform.parent = parent;
			LetterBehaviour newLetterBehaviour = _masterLetter.GetComponent <LetterBehaviour> ();
			newLetterBehaviour.respawn = true;
			_newLetter.GetComponent <LetterChilds> ().triggerLetter.GetComponent <Letter> ().addLetterToWc = false;
			newLetterBehaviour.Setup (-_respawnVerticalPositionCorrection);
			newLetterBehaviour.SetResetOnDeathBool (instantiationValues.resetOnDeath);
			newLetterBehaviour.SetInstantiationindex (instantiationValues.instantiationIndex);
			// With index -1 the copy goes into one of the World lists, chosen by resetOnDeath.
			// Otherwise it takes over this letter's slot in spawnObjects, except for "falling_s".
			if (instantiationValues.instantiationIndex == -1) {
				if (instantiationValues.resetOnDeath) {
					World.destroyOnDeathAdditionalGameObjects.Add (_newLetter);
				} else {
					World.additionalGameObjects.Add (_newLetter);
				}
			} else {
				if(letterScript.specialDescription != "falling_s")
					world.spawnObjects [instantiationValues.instantiationIndex] = _newLetter;
			}
			if (World.heroIsIntoxicated)
				ConfigurefearEffect (newLetterBehaviour, _masterLetter);
		}
		// The parent is destroyed whether or not a copy was made.
		JustDestroyLetter ();
	}

	/* =============================================================================================================== */
	/* =============================================================================================================== */

	Vector2 BottomPosition ()
	{
		// Without a pivot on the ground the bottom is half the height below the pivot plus 0.13,
		// so half-height 0.6 at y 5 gives 4.53; with pivotIsOnGround it is the pivot plus 0.07. x
		// is shifted by the collider offset.
		if (!pivotIsOnGround) {
			bottomPosition = new Vector2 (thisTransform.position.x + center.x, thisTransform.position.y - (halfscale.y) + 0.13f);
		} else {
			bottomPosition = new Vector2 (thisTransform.position.x + center.x, thisTransform.position.y + 0.07f);
		}
		return bottomPosition;
	}

	public void CollidersEnabled (bool condition)
	{
		// Requests to enable are ignored while the letter is part of a lie; disabling always goes
		// through. Only colliders on this object are touched, not those on its children.
		if (letterIsPartOfLie && condition) {
			return;
		}
		Collider2D[] colliders = GetComponents<Collider2D>();
		for (int i = 0, colliderLenth = colliders.Length; i < colliderLenth; i++) {
			colliders[i].enabled = condition;
		}
	}

	IEnumerator TimedCollidersEnabled (bool condition, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		CollidersEnabled (condition);
	}

	IEnumerator ChangeSortingLayer (string layerlayerName, int sortingOrder, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		// Only direct children with a SpriteRenderer are changed.
		for (int i = 0; i < thisTransform.childCount; i++) {
			Transform ch = thisTransform.GetChild (i);
			if (ch.GetComponent <SpriteRenderer> ()) {
				SpriteRenderer sprite = ch.GetComponent <SpriteRenderer> ();
				sprite.sortingLayerName = layerlayerName;
				sprite.sortingOrder = sortingOrder;
			}
		}

	}

	/// <summary>
	/// x and y shrink by scaleSpeed per second and z by 1 per second, each clamped to between 0.1
	/// and 1. At a speed of 0.3, x goes from 1 to 0.1 in three seconds.
	/// </summary>
	void Scale (float scaleSpeed)
	{
		Vector3 thisScale = thisTransform.localScale;
		float minimumScale = 0.1f;
		thisScale -= new Vector3 (scaleSpeed, scaleSpeed, 1f) * Time.deltaTime;
		thisScale.x = Mathf.Clamp (thisScale.x, minimumScale, 1f);
		thisScale.y = Mathf.Clamp (thisScale.y, minimumScale, 1f);
		thisScale.z = Mathf.Clamp (thisScale.z, minimumScale, 1f);
		thisTransform.localScale = thisScale;
	}

	public void MakeDynamic ()
	{
		// Wakes the body only when it actually switches from kinematic to dynamic.
		if (thisRigisbody2D && thisRigisbody2D.isKinematic) {
			thisRigisbody2D.isKinematic = false;
			thisRigisbody2D.WakeUp ();
		}
	}

	public void MakeKinematic ()
	{
		// Velocities are cleared only on the switch to kinematic.
		if (thisRigisbody2D && !thisRigisbody2D.isKinematic) {
			thisRigisbody2D.isKinematic = true;
			thisRigisbody2D.velocity = Vector3.zero;
			thisRigisbody2D.angularVelocity = 0f;
		}
	}

	public IEnumerator MakeKinematic (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		MakeKinematic ();
	}
	#region kick

	IEnumerator ApplyForces (int direction)
	{
		// The 0.1 second delay lets KickOutOfScreen's flags take effect first. The x force is
		// ±2000 and the y force 2000 to 3199, or 4000 to 5199 for "o", with torque of y force /
		// 50. Colliders go off, the physics lerp restarts from gravity 5 and drag 1, and the body
		// turns kinematic after five seconds.
		yield return new WaitForSeconds (0.1f);

		#region
		Rigidbody2D thisRigidBody = this.GetComponent <Rigidbody2D> ();
		thisRigidBody.isKinematic = false;
		thisRigidBody.velocity = Vector2.zero;
		physcisLerpIndex = 0f;
        StartCoroutine(ChangeSortingLayer("Asstes_behind_floor", 900, 0.5f));
		float yForce = Random.Range (2000, 3200);
		if (letterScript.thisLetter == "o") {
			yForce = Random.Range (4000, 5200);
		}
		thisRigidBody.AddForce (new Vector2 (2000 * direction, yForce));
		thisRigidBody.fixedAngle = false;
		thisRigidBody.AddTorque (yForce / 50f);
		CollidersEnabled (false);
		StartCoroutine (MakeKinematic (5f));
		#endregion
	}

	public void KickOutOfScreen (int direction)
	{

		// Colliders stay off and the letter shrinks at a random speed between 0.2 and 0.5 per
		// second while flying out.
		enableColliders = false;
		ActivateWcCollider (false);
		scaleLetter = true;
		scaleSpeed = Random.Range (0.2f, 0.5f);

		if (letterScript.addLetterToWc) {
			letterScript.RemoveFromWCForEver ();
		}
		StartCoroutine (ApplyForces (direction));
	}
	#endregion

	void InstantiateStrapParticles ()
	{
		// The particles spawn at the top edge of the letter, half its height above the pivot, and
		// move with it as children.
		Vector3 thisParticlesPosition = thisTransform.position;
		thisParticlesPosition.y += halfscale.y;
		GameObject particles = (GameObject)Instantiate (strapParticles, thisParticlesPosition, Quaternion.identity);
		particles.transform.parent = thisTransform;
	}

	void InstantiateInkplosionParticles ()
	{
		if (inkplosionParticles == null)
			return;
		Vector3 thisParticlesPosition = thisTransform.position;
		GameObject particles = (GameObject)Instantiate (inkplosionParticles, thisParticlesPosition, Quaternion.identity);
		particles.transform.parent = thisTransform;

	}

	void PlayMovingOnGroundSound ()
	{
		if (thisRigisbody2D) {
			float minHorVel = 0f;
			// Volume scales linearly with horizontal speed and reaches the clip's full volume at
			// 6.5; for example, 3.25 gives half volume.
			float normalizedVolumeIndex = Mathf.Clamp (Mathf.Abs (thisRigisbody2D.velocity.x) / 6.5f, 0f, 1f);
			float thisVolume = Mathf.Lerp (minHorVel, AudioMixer.staticLetterVolume [movingOnGroundAudioIndex], normalizedVolumeIndex);

			audiosources [0].volume = thisVolume;
		}
	}

	void CheckLetterActivation ()
	{
		// A letter that needs activation counts as active only on ice, and word crafts are
		// rechecked only when that state flips.
		if (groundType == "ice") {
			if (!letterScript.letterActive) {
				letterScript.letterActive = true;
				letterScript.wordCraftScript.CheckWordCrafts ();
			}
		} else {
			if (letterScript.letterActive) {
				letterScript.letterActive = false;
				letterScript.wordCraftScript.CheckWordCrafts ();
			}
		}
	}

	void ChangePhysicsAccordingToGround ()
	{
		// Ice uses iceDrag; any other ground restores the original drag unless the hero is
		// touching this letter.
		if (groundType == "ice") {
			thisRigisbody2D.drag = iceDrag;
		} else if (thisTransform != World.letterBeingTouched) {
			thisRigisbody2D.drag = originalValues.letterLinearDrag;
		}
	}

	/// <summary>
	/// Only starts braking; Update then calls the private overload each frame.
	/// </summary>
	public void BrakeLetter (float thisBrakeSpeed)
	{
		brakeLetter = true;
		brakeSpeed = thisBrakeSpeed;
	}

	void BrakeLetter ()
	{
		if (thisRigisbody2D) {
			// Drag grows by brakeSpeed per second, so a speed of 2 adds 2 every second for as long
			// as braking lasts.
			thisRigisbody2D.drag += brakeSpeed * Time.deltaTime;
		}
	}

	void ResetRespawn ()
	{
		// Ends the respawn state and puts the letter back into word crafting.
		myAnimator.SetBool ("respawn", false);
		respawn = false;
		letterScript.AddLetterToWC ();
		letterScript.addLetterToWc = true;
	}

	public void ParentToMovingGround (Transform movingGroundParent, bool reTagLetterO)
	{
		if (thisTransform.parent != movingGroundParent) {
			thisTransform.parent = movingGroundParent;
			// Letters other than "o" always take the moving-letter tag; an "o" takes it only when
			// reTagLetterO is true.
			if ((letterScript.thisLetter != "o") || (letterScript.thisLetter == "o" && reTagLetterO)) {
				thisTransform.tag = World.movingLetterTag;
			}
		}
	}

	void CheckIfGroundMoves ()
	{
		// Skipped while lifted or while the original parent is pinned. Moving ground adopts the
		// letter only when it stands perfectly upright and is not the lifted object; other ground
		// restores the original parent unless an alien parent is being kept.
		if (groundTransform && !letterLifted && !keepOriginalParent) {
			// if grounded paralx is this ground parent, else, parent to original parent
			if (groundTransform.tag == World.movingGroundTag || groundTransform.tag == World.movingLetterTag) {
				if (groundTransform != World.letterLifted && thisTransform.eulerAngles == Vector3.zero && thisTransform.parent != groundTransform) {
					ParentToMovingGround (groundTransform, false);
				}
			} else {
				if (thisTransform.parent != originalParent && !keepAlienParenthood) {
					ResetMovingGroundParenting ();
				}
			}
		}
	}

	public void ResetMovingGroundParenting ()
	{
		// Unconditionally restores the original parent and the normal letter tag.
		thisTransform.parent = originalParent;
		thisTransform.tag = World.letterTag;
	}

	public void Disolve ()
	{
		// letterInWater stops ground drag changes and landing sounds while the letter dissolves.
		letterInWater = true;
		DestroyLetter (3f, "disolve", null, 0f);
	}


	void LerpToDefinedPosition ()
	{
		// The index advances by the speed per second, so a speed of 0.5 takes two seconds.
		// startPosition and definedPositionTransform must be set first.
		lerpToDefinedPositionIndex = Mathf.Clamp (lerpToDefinedPositionIndex + Time.deltaTime * lerpToDefinedPositionSpeed, 0f, 1f);
		thisTransform.position = Vector3.Lerp (startPosition, definedPositionTransform.position, lerpToDefinedPositionIndex);
		if (lerpToDefinedPositionIndex == 1f)
			lerpToDefinedPosition = false;
	}

	public IEnumerator EnableLetterSprite (bool condition, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		// The change is skipped while a lie build has failed for a letter that should be part of
		// it.
		if (!GetBuildingLieFailed ()) {
			letterSprite.SetActive (condition);
		}
	}

	public void ParentToOriginalParent (bool keepOriginalParenthood)
	{
		// Does nothing while an alien parent is kept; otherwise it reparents and records whether
		// the original parent is pinned.
		if (thisTransform && thisTransform.parent != originalParent && !keepAlienParenthood) {
			thisTransform.parent = originalParent;
			keepOriginalParent = keepOriginalParenthood;
		}
	}

	public void DeactivateLetter ()
	{
		ParentToOriginalParent (true);
		// Hides the whole letter instance and moves it and the letter to the origin.
		originalParent.gameObject.SetActive (false);
		originalParent.position = Vector3.zero;
		thisTransform.position = Vector3.zero;
	}

	public void ParentTo (Transform parent)
	{
		// Refused while the original parent is pinned. A grounded letter is frozen first, and
		// keepAlienParenthood stops CheckIfGroundMoves from undoing the new parent.
		if (!keepOriginalParent) {
			if (letterIsGrounded && thisRigisbody2D) {
				thisRigisbody2D.isKinematic = true;
				thisRigisbody2D.velocity = Vector3.zero;
				thisRigisbody2D.angularVelocity = 0f;
			}
			keepAlienParenthood = true;
			thisTransform.parent = parent.transform;
		}
	}

	void PressDestroy ()
	{
		// A press removes the letter for good: no respawn, no word crafting, and its 3D colliders
		// are disabled as well.
		doNotRespawn = true;
		letterScript.RemoveFromWCForEver ();
		letterScript.ResetWcIndexes ();
		DestroyLetter (2f, "press", null, 0f);
		ColliderManager.EnableAll3DColliders (thisTransform, false);
		enableColliders = false;
	}

	void EnablePhysics ()
	{
		// Undoes the collider and kinematic state left by destruction or parking.
		thisRigisbody2D.isKinematic = false;
		CollidersEnabled (true);
		enableColliders = true;
	}

	IEnumerator EnablePhysicsInSeconds (float seconds)
	{
		yield return new WaitForSeconds (seconds);
		EnablePhysics ();
	}

	void PutLetterInScramblerPosition ()
	{
		// Restores the original parent without pinning it, places both the letter and its trigger
		// at the scrambler point with z forced to 0, and turns physics back on 0.05 seconds later.
		ParentToOriginalParent (false);
		scramblerPosition.z = 0f;
		thisTransform.position = scramblerPosition;
		letterScript.thisTransform.position = scramblerPosition;
		StartCoroutine (EnablePhysicsInSeconds (0.05f));
	}

	void LetterOFixedAngle (bool condition)
	{
		// Acts only on an "o" whose rotation is currently locked, so it can only unlock rotation
		// or keep the lock.
		if (letterScript.thisLetter == "o" && thisRigisbody2D && thisRigisbody2D.fixedAngle) {
			thisRigisbody2D.fixedAngle = condition;
		}
	}

	public void EnableAnimator (bool condition)
	{
		if (myAnimator.enabled != condition) {
			myAnimator.enabled = condition;
		}
	}

	void GetWcCollider ()
	{
		// The word-craft collider is optional; the methods that use it check for null.
		Transform colliderTransform = thisTransform.FindChild ("wc_Collider");
		if (colliderTransform) {
			wcCollider = colliderTransform.GetComponent <BoxCollider2D> ();
		}
	}

	public void ActivateWcCollider (bool condition)
	{
		// Writes the enabled flag only when it changes.
		if (wcCollider && wcCollider.enabled != condition) {
			wcCollider.enabled = condition;
		}
	}

	public void ChangeWcColliderLayer (int layerIndex)
	{
		if (wcCollider) {
			wcCollider.gameObject.layer = layerIndex;
		}
	}

	void GetSoundMaterial ()
	{
		// Tags the letter with the letter sound material for other scripts to read.
		thisSoundMaterial = gameObject.AddComponent <SoundMaterial> ();
		thisSoundMaterial.thisMaterial = SoundMaterial.SoundMaterials.letter;
	}

	public void ReconfigureLetterO ()
	{
		// Fixed physics profile for "o": mass 2, drag 1.5, gravity 4, rotation locked.
		thisRigisbody2D.mass = 2f;
		thisRigisbody2D.drag = 1.5f;
		thisRigisbody2D.angularDrag = 0.05f;
		thisRigisbody2D.gravityScale = 4f;
		thisRigisbody2D.fixedAngle = true;
	}

	public void ApplyGasForce (Vector2 force)
	{
		// on world map all aliens except from o go up.
		if (letterScript.thisLetter != "o" && thisRigisbody2D.velocity == Vector2.zero ||
		   letterScript.thisLetter == "o" && thisRigisbody2D.velocity.y < 0.03f) {
			// Because && binds tighter than ||, a non-"o" letter must be completely still, while
			// an "o" only needs a vertical speed below 0.03. A grabbed letter passes 1.5 times the
			// upward force to the hero and is itself stopped.
			thisRigisbody2D.isKinematic = false;
			thisRigisbody2D.AddForce (force);
		}
		// If this letter is been grabbed by the hero
		if (World.letterBeingTouched == thisTransform) {
			World.hero.GetComponent <Rigidbody2D> ().AddForce (new Vector2 (0f, force.y * 1.5f));
			thisRigisbody2D.velocity = Vector2.zero;
		}
	}

	public void SetupHorizontalConstrain ()
	{
		// Captures the x position only on the first call; later calls keep the original value.
		if (!constrainInX) {
			constrainInX = true;
			constrainPositionInX = thisTransform.position.x;
		}
	}

	void HorizontalConstrain ()
	{
		// Overwrites x every frame while constrainInX is set, whatever physics does.
		Vector3 newPosition = thisTransform.position;
		newPosition.x = constrainPositionInX;
		thisTransform.position = newPosition;
	}

	void GetAllColliders ()
	{
		// Cached once in Setup, so colliders added later are not toggled by EnableAll2DColliders.
		allColliders = thisTransform.GetComponentsInChildren<Collider2D> ();
	}

	void GetAllSpriteRenderers(){
		allSpriteRenderers = thisTransform.GetComponentsInChildren<SpriteRenderer>();
	}

	void EnableAll2DColliders (bool condition)
	{
		// Disabling covers every cached collider, while enabling skips the word-craft collider,
		// which only ActivateWcCollider turns on.
		for (int i = 0; i < allColliders.Length; i++) {
			if (allColliders [i].enabled != condition) {
				if (!condition || ((condition) && (allColliders [i] != wcCollider)))
					allColliders [i].enabled = condition;
			}
		}
	}

	void EnableAllSprites(bool condition){
		for (int i = 0; i < allSpriteRenderers.Length; i++) {
			allSpriteRenderers [i].enabled = condition;
		}
	}

	void EnableAllAudioSources (bool condition)
	{
		for (int i = 0; i < audiosources.Length; i++) {
			audiosources [i].enabled = condition;
		}
	}

	void DisableLight ()
	{
		// Destroys the first Light in the children together with its GameObject.
		Light thisLight = GetComponentInChildren <Light> ();
		if (thisLight)
			Destroy (thisLight.gameObject);
	}

	public void AsignOriginalGravityScale ()
	{
		if (thisRigisbody2D) {
			// Restores the gravity scale stored in OriginalValues.
			thisRigisbody2D.gravityScale = originalValues.letterGravityScale;
		}
	}

	public bool WallHit (string letterBound)
	{
		bool wallHit = false;
		// Casts from the pivot toward the trigger bound for the bound distance, minus the trigger
		// increment, plus 0.15. For example, x 0, a bound at 1.2 and an increment of 0.2 give
		// 1.15.
		Vector2 origin = new Vector2 (thisTransform.position.x, thisTransform.position.y);
		float triggerX = letterScript.TriggerBound (0, letterBound);
		Vector2 thisWidth = new Vector2 (triggerX, thisTransform.position.y);
		float distance = Mathf.Abs (thisTransform.position.x - triggerX) - letterScript.halftriggerIncrement + 0.15f;
		wallHit = Rays.CastRay (origin, thisWidth, distance, World.staticJustGround, true);
		return wallHit;
	}

	/// <summary>
	/// Adds torque when this letter O is hanging from a rope
	/// </summary>
	IEnumerator AddHangingTorque(){

		// Repeats every 3 or 4 seconds, because the integer Random.Range excludes 5. Each time it
		// applies a torque of -15 to -11 or 10 to 14, and it stops once hangingLetter is false.
		yield return new WaitForSeconds(Random.Range(3,5));

		if(hangingLetter){

			int[] posibleTorques = new int[2] {Random.Range(-15,-10), Random.Range(10,15)};
			if(thisRigisbody2D)
				thisRigisbody2D.AddTorque(posibleTorques[Random.Range(0,2)]);

			StartCoroutine(AddHangingTorque());
		}
	}

	public void DetachFromRope(Rope ropeScript){
		// Clearing hangingLetter ends the torque loop. The hinge is removed, rotation is frozen,
		// the stored rigidbody values are reapplied, and the rotation lerp restarts so the letter
		// turns upright.
		hangingLetter = false;
		Destroy (GetComponent <HingeJoint2D> ());
		originalValues.aplyRigidBodyValues = true;
		thisRigisbody2D.freezeRotation = true;
		originalValues.ApplyRigidBodyValues ();
		rotationLerpIndex = 0f;

		StartCoroutine (ropeScript.ShrinkRope ());
		// replace asset
		if (GetComponent <ReplaceInstantiationAsset> ())
			GetComponent <ReplaceInstantiationAsset> ().ReplaceAsset ();
	}
}
