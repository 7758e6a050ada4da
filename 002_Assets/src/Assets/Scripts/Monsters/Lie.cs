using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Needs a Rigidbody2D and CircleCollider2D on this object, an Animator found through
/// myClasses.AnimationManager.GetMainAnimator, an Audio component in its children, and a GameObject
/// tagged "world" that carries WordCraft and World.
/// </summary>
public class Lie : MonoBehaviour
{
	public Transform thisTransform;
	/// <summary>
	/// Captured in Start; ResetLie moves the lie back here three seconds after a death that asks
	/// for a reset.
	/// </summary>
	private Vector3 startPosition;
	private GameObject myGameObject;

	//--
	private Rigidbody2D myRigidBody;
	private Animator myAnimator;
	private Transform hero;
	/// <summary>
	/// Transform of the main animator. Its localScale.x (set to 1 or -1 by Flip) is the facing sign
	/// used by the sight ray, the detection rays, the bounce force and the absorb target point.
	/// </summary>
	private Transform lieMainSprites;
	private GameObject world;
	private WordCraft wordCraftScript;
	private World worldScript;

	//--
	private bool lieIsGrounded;
	/// <summary>
	/// 90% of the circle collider's radius, used as the half-width of the ground check in
	/// FixedUpdate.
	/// </summary>
	private float halfWidth;

	//--
	public bool buildUp;

	public float reactionDistance;
	public float stopWalkingDistance;
	public float speed;

	/// <summary>
	/// Flee state: set by WalkAway after the shock delay and cleared once the hero is farther than
	/// stopWalkingDistance. shocked stops the shock from re-triggering while the delayed WalkAway
	/// call is pending.
	/// </summary>
	private bool walkAway;
	private bool shocked;

	/// <summary>
	/// Signed horizontal speed built up by Speed or ForcedWalkDirection and clamped to plus or
	/// minus speed; it carries over between frames, so the lie accelerates instead of jumping to
	/// full speed.
	/// </summary>
	public float actualSpeed { get; set; }

	/// <summary>
	/// With the values set in Start (15 and 3), going from standing to full speed takes 3 / 15 =
	/// 0.2 seconds.
	/// </summary>
	public float acceleration;
	public float sightToObstaclesDistance;
	public float distanceToObstacleForShock;

	/// <summary>
	/// bounce is set when the sight ray finds a wall while fleeing; while it is set,
	/// MovementBehaviour pushes with bounceForce or holds still instead of walking.
	/// </summary>
	public bool bounce;
	public bool bouncingInTheAir;
	/// <summary>
	/// The x part is multiplied by the facing sign when applied; the y part is always applied
	/// upward.
	/// </summary>
	public Vector2 bounceForce;
	public float resetBounceTime;

	//--
	public string lieString;
	/// <summary>
	/// Once true, Update stops movement and detection, and DetectLies stops scanning further hits.
	/// </summary>
	public bool lieDetected;
	/// <summary>
	/// True from StartLieAbsorbation until StopLieAbsorvation; DestroyLetterAfter waits for it to
	/// turn false.
	/// </summary>
	public bool absorbLie;
	/// <summary>
	/// Ray lengths picked through CheckIndexesSwitch: rays 0 and 1 use the first entry (1.7), ray 2
	/// uses the second (0.6).
	/// </summary>
	private float[] wcCheckDistances;

	/// <summary>
	/// Holds the lie's letter transforms (or the single monster transform) while absorbing, then is
	/// replaced by the truth letters' master transforms in GetTruthLetters.
	/// </summary>
	public Transform[] lieLetters;
	private Letter[] lieLetterScripts;
	private Letter[] truthLetterScripts;
	/// <summary>
	/// Target x positions for the truth letters, filled by EndPositionsToRight or
	/// EndPositionstoLeft and approached in SpawnTheTruth.
	/// </summary>
	private Vector3[] lieLettersEndHorizontalPositions;
	/// <summary>
	/// Delay before an absorbed letter's scale step; AbsorbMonster lowers it to 0.1 and also
	/// changes lieAbsorbSpeed.
	/// </summary>
	public float absorbLetterTimeOffset;
	public float lieAbsorbSpeed;
	public float lieAbsorbScaleSpeed;

	/// <summary>
	/// While true, FixedUpdate calls SpawnTheTruth; cleared once the last truth letter reaches full
	/// scale.
	/// </summary>
	private bool spawnTheTruth;
	public float truthSpawnScaleSpeed;
	/// <summary>
	/// One upward force per truth letter, applied only while spawnForceTimer is below
	/// timeAplyingSpawnForce.
	/// </summary>
	public float[] spawnForce;
	private float spawnForceTimer;
	public float timeAplyingSpawnForce;
	/// <summary>
	/// Set by CorrectletterPositions 0.2 seconds after the spawn starts; from then on the truth
	/// letters turn dynamic and slide toward their end positions.
	/// </summary>
	private bool correctWcLetterPositions;
	private float correctWcLetterPositionsSpeed;
	private float correctWcLetterPositionsTimeOffset;
	/// <summary>
	/// Set by WallHit rays; wallHitPoint stores the left-hand hit point and rightWallHitPoint the
	/// right-hand one.
	/// </summary>
	private bool rightWallHit;
	private bool leftWallHit;
	private Vector2 wallHitPoint;
	private Vector2 rightWallHitPoint;

	public Transform[] lieAnimatedLetters;
	public GameObject justMonsterSprites;
	private SpriteRenderer[] monsterSprites;
	public GameObject spikeDeathParticlesPrefab;
	public bool lieDied;
	/// <summary>
	/// FixedUpdate turns every collider off for the ground check and turns them back on only while
	/// this is true, so clearing it keeps the lie without collisions.
	/// </summary>
	public bool enableColliders;
	public BoxCollider2D wordCraftDistanceTrigger;

	/// <summary>
	/// Set by AbsorbMonster; AbsorbLie then skips deactivating letters and goes straight to the
	/// truth spawn.
	/// </summary>
	private bool lieIsMonster;

	private Audio audioScript;

	/// <summary>
	/// When set, the lie holds still or uses MovementBehaviour until the hero comes within
	/// heroDistanceToForceWalk horizontally or passes to its right; it then switches to forceWalk
	/// for good.
	/// </summary>
	public bool forceWalkWithHeroDistance;
	public float heroDistanceToForceWalk;
	public bool forceWalk;
    /// <summary>
    /// Recomputed in AbsorbLie from the absorbed letters and copied to each truth letter's
    /// doNotRespawn in GetTruthLetters.
    /// </summary>
    public bool mDoNotRespawnNewLetters = true;
	/// <summary>
	/// Used as an acceleration by ForcedWalkDirection; its sign sets the forced walk direction.
	/// </summary>
	public float forcedWalkDirection;

	/// <summary>
	/// Asked for a new lie once, either when absorption starts or when this object is destroyed,
	/// and nulled after the first request.
	/// </summary>
	public LieSpawner mLieSpawner;

	//--
	//================================================================================================//

	void Start ()
	{
		// Must be cached before GetAnimator, which passes thisTransform to the animator lookup,
		// and before startPosition is read.
		thisTransform = transform;
		startPosition = thisTransform.position;

		myGameObject = gameObject;

		GetAnimator ();

		// Depends on GetAnimator having filled myAnimator just above.
		lieMainSprites = myAnimator.transform;

		myRigidBody = GetComponent<Rigidbody2D> ();

		world = GameObject.FindGameObjectWithTag ("world");
		wordCraftScript = world.GetComponent<WordCraft> ();
		worldScript = world.GetComponent<World> ();

		// These assignments overwrite any inspector values for distances, speed and acceleration.
		reactionDistance = 3.0f;
		stopWalkingDistance = 6.0f;
		speed = 3.0f;

		acceleration = 15.0f;
		walkAway = false;
		shocked = false;

		// Needs the CircleCollider2D to be present.
		DefineSize ();

		// Starts in idle unless the lie was placed in build-up.
		CheckStartAnimationState ();

		DefineWcCheckDistances ();

		sightToObstaclesDistance = 0.3f;
		distanceToObstacleForShock = 3.0f;

		bounce = false;
		bouncingInTheAir = false;
		bounceForce = new Vector2 (2000.0f, 50.0f);
		resetBounceTime = 1.0f;

		lieString = string.Empty;
		absorbLie = false;
		lieDetected = false;
		// Stays null until a word or monster is detected, or until InitializeLieLetters fills it
		// from outside.
		lieLetters = null;
		lieLettersEndHorizontalPositions = null;
		absorbLetterTimeOffset = 0.2f;
		lieAbsorbSpeed = 5.0f;
		lieAbsorbScaleSpeed = 2.0f;

		spawnTheTruth = false;
		truthSpawnScaleSpeed = 3.5f;
		spawnForce = null;
		spawnForceTimer = 0.0f;
		timeAplyingSpawnForce = 0.3f;
		correctWcLetterPositions = false;
		correctWcLetterPositionsSpeed = 1.2f;
		correctWcLetterPositionsTimeOffset = 0.2f;
		rightWallHit = false;
		leftWallHit = false;
		wallHitPoint = Vector2.zero;

		lieDied = false;
		enableColliders = true;
		monsterSprites = GetComponentsInChildren<SpriteRenderer> ();
		lieIsMonster = false;

		audioScript = GetComponentInChildren<Audio> ();

		// Reports the creation of a lie together with the current chapter and segment numbers.
		TypomanAchievement.CreatedLie (Menu.chapterNumber, Menu.segmentNumber);
	}

	//--
	//================================================================================================//

	void OnTriggerEnter2D (Collider2D otherCollider)
	{
		// Only colliders tagged "monster_reaction" are handled; they must carry a
		// MonsterReactionSwitch.
		if (otherCollider.tag == "monster_reaction") {
			SwitchMonsterReaction (otherCollider.GetComponent<MonsterReactionSwitch> (), otherCollider);
		}
	}

	//--
	//================================================================================================//

	void FixedUpdate ()
	{
		// Every 2D collider under this transform is switched off so the ground check runs with the
		// lie's own colliders disabled.
		myClasses.ColliderManager.EnableAll2DColliders (thisTransform, false);

		// Ground check starts half a unit above the pivot, uses halfWidth as its half-width and
		// 0.8 as its length, and tests only the static ground layer.
		lieIsGrounded = myClasses.Rays.GroundCheck (new Vector3 (thisTransform.position.x, thisTransform.position.y + 0.5f, 0.0f), halfWidth, 0.8f, World.staticGroundLayer);

		// Colliders come back only while enableColliders is true, so GoToInkularity and KillLie
		// leave them off.
		if (enableColliders) {
			myClasses.ColliderManager.EnableAll2DColliders (thisTransform, true);
		}

		if (!buildUp) {
			if (!lieDied) {
				if (spawnTheTruth) {
					// Time.deltaTime inside FixedUpdate is the fixed step, so this timer measures
					// seconds of spawn time for the 0.3 second upward push.
					spawnForceTimer += Time.deltaTime;
					SpawnTheTruth ();
				}
			}
		}

		// Any fall faster than 15 units per second is set to exactly 18 downward; for example -16
		// and -25 both become -18.
		if (myRigidBody.velocity.y < -15.0f) {
			var velocity = myRigidBody.velocity;
			velocity.y = -18.0f;
			myRigidBody.velocity = velocity;
		}
	}

	//================================================================================================//

	void Update ()
	{
		// Dead or building up: only the horizontal velocity is zeroed, so gravity still acts.
		if (!buildUp && !lieDied) {
			// Looks the hero up lazily, because it may not exist yet when Start runs.
			GetHeroTransform ();

			if (!lieDetected) {
				// A forced walk ignores the hero entirely; DetectLies still runs below.
				if (forceWalk) {
					Walk (ForcedWalkDirection ());
					GoToWalk ();
				} else if ((bool)hero) {
					if (forceWalkWithHeroDistance) {
						// Example: with heroDistanceToForceWalk 2, a hero 1.5 units to the left
						// triggers the switch, and a hero anywhere to the right triggers it at
						// once.
						if (Mathf.Abs (hero.position.x - thisTransform.position.x) < heroDistanceToForceWalk || hero.position.x > thisTransform.position.x) {
							forceWalkWithHeroDistance = false;
							forceWalk = true;
						} else {
							MovementBehaviour ();
						}
					} else {
						MovementBehaviour ();
					}
				}

				// Runs every frame until something is detected; the result is kept in lieDetected.
				DetectLies ();
			} else {
				// After detection, absorption only begins once the delayed StartLieAbsorbation has
				// set absorbLie, 0.3 seconds later.
				if (absorbLie) {
					AbsorbLie ();
				}
			}
		} else {
			Walk (0.0f);
		}
	}

	//--
	//================================================================================================//

	private void SwitchMonsterReaction (MonsterReactionSwitch myMonsterreactionSwitch, Collider2D reactionCollider)
	{
		// Only the Inkularity reaction is handled. It ends any forced walk, returns to idle and
		// disables the trigger so it fires once.
		switch (myMonsterreactionSwitch.monsterReaction) {
		case MonsterReactionSwitch.MonsterReaction.Inkularity:
			if (forceWalk) {
				forceWalk = false;
			}

			GoToIdle ();
			reactionCollider.enabled = false;

			break;
		}
	}

	//--
	//================================================================================================//

	public void GetAnimator ()
	{
		// Fills myAnimator through the ref parameter.
		myClasses.AnimationManager.GetMainAnimator (thisTransform, ref myAnimator);
	}

	//--
	//================================================================================================//

	private void DefineSize ()
	{
		// Throws if no CircleCollider2D is attached.
		halfWidth = GetComponent<CircleCollider2D> ().radius * 0.9f;
	}

	//--
	//================================================================================================//

	private void CheckStartAnimationState ()
	{
		if (!buildUp) {
			GoToIdle ();
		}
	}

	//--
	//================================================================================================//

	private void DefineWcCheckDistances ()
	{
		// Lengths of the horizontal detection rays (1.7) and the downward ray (0.6).
		wcCheckDistances = new float[] {
			1.7f,
			0.6f
		};
	}

	//--
	//================================================================================================//

	private void GetHeroTransform ()
	{
		// Unity's bool test treats a destroyed transform as missing, so the hero transform is
		// fetched again if the old one is gone.
		if ((bool)World.hero && !hero) {
			hero = World.hero.transform;
		}
	}

	//--
	//================================================================================================//

	private void MovementBehaviour ()
	{
		// Two states: fleeing (walkAway) and waiting for the hero to come close. While airborne,
		// both only update the grounded flag and leave velocity to physics.
		if (walkAway) {
			// Faces the hero: scale x becomes -1 when the hero is to the left, so the sight ray
			// points away from the hero, in the flee direction.
			Flip (hero);
			if (lieIsGrounded) {
				GoToGrounded (true);

				// A wall within 0.3 units in the flee direction starts or keeps up a bounce.
				if (ObstacleIsInSight (sightToObstaclesDistance)) {
					BounceAgainstWall ();
				} else {
					if (!bounce) {
						Walk (Speed ());
						GoToWalk ();

						//begin stop walking behaviour
						if (DistanceToHeroBiggerThan (stopWalkingDistance)) {
							walkAway = false;
							shocked = false;
							GoToIdle ();
						}
						//end stop walking behavious
					} else {
						if (bouncingInTheAir) {
							AplyBounceForce ();
						} else {
							Walk (0.0f);
						}
					}
				}
			} else {
				GoToGrounded (false);
			}
		} else {
			if (lieIsGrounded) {
				GoToGrounded (true);

				//begin walk away trigger
				if (DistanceToHeroSmallerThan (reactionDistance)) {
					if (!shocked) {
						shocked = true;

						float timeOffset = 0.0f;

						// The shocked animation and a 0.15 second delay happen only when no wall
						// is within 3 units in the facing direction; otherwise WalkAway is called
						// with no delay.
						if (!ObstacleIsInSight (distanceToObstacleForShock)) {
							timeOffset = 0.15f;

							myAnimator.SetTrigger ("shocked");
						}

						// The call is made by method name on myGameObject, so renaming WalkAway
						// breaks the flee without a compile error.
						StartCoroutine (myClasses.Wait.CallMethod (timeOffset, "WalkAway", myGameObject));
					}
				} else {
					// Hero still far: hold horizontal velocity at zero.
					Walk (0.0f);
				}
				//end walk away trigger
			} else {
				GoToGrounded (false);
			}
		}
	}

	//--
	//================================================================================================//

	private bool DistanceToHeroSmallerThan (float thisDistance)
	{
		// Distance uses only x and y; hero must be non-null, which Update ensures before calling
		// MovementBehaviour.
		return Vector2.Distance (new Vector2 (hero.position.x, hero.position.y), new Vector2 (thisTransform.position.x, thisTransform.position.y)) < thisDistance;
	}

	//--
	//================================================================================================//

	private bool DistanceToHeroBiggerThan (float thisDistance)
	{
		return Vector2.Distance (new Vector2 (hero.position.x, hero.position.y), new Vector2 (thisTransform.position.x, thisTransform.position.y)) > thisDistance;
	}

	//--
	//================================================================================================//

	private void WalkAway ()
	{
		// Reached through the named delayed call from MovementBehaviour.
		walkAway = true;
		GoToWalk ();
	}

	//--
	//================================================================================================//

	public void GoToBuildUp ()
	{
		// ResetBuildUp is called by name 3.3 seconds later; buildUp freezes Update in the
		// meantime.
		buildUp = true;
		myAnimator.SetBool ("buildUp", true);

		StartCoroutine (myClasses.Wait.CallMethod (3.3f, "ResetBuildUp", myGameObject));
	}

	//--
	//================================================================================================//

	private void ResetBuildUp ()
	{
		myAnimator.SetBool ("buildUp", false);
		buildUp = false;
	}

	//--
	//================================================================================================//

	private void GoToIdle ()
	{
		// Both idle states mark the lie as grounded; the two differ only in the idle flag.
		myClasses.AnimationManager.SetStateByBool (myAnimator, "idle", true);
		myClasses.AnimationManager.SetStateByBool (myAnimator, "grounded", true);
	}

	//--
	//================================================================================================//

	private void GoToWalk ()
	{
		myClasses.AnimationManager.SetStateByBool (myAnimator, "idle", false);
		myClasses.AnimationManager.SetStateByBool (myAnimator, "grounded", true);
	}

	//--
	//================================================================================================//

	private void GotoBounce ()
	{
		myAnimator.SetTrigger ("bounce");
	}


	private void PlayInkularitySound ()
	{
		audioScript.PlayAudio_Source_Audio ("0-20");
	}

	//--
	//================================================================================================//

	public void GoToInkularity ()
	{
		// Freezes the lie for absorption: stops it, makes the body kinematic and clears
		// enableColliders so FixedUpdate keeps colliders off.
		PlayInkularitySound ();

		Walk (0.0f);
		DisableLiePhysics ();

		myAnimator.SetTrigger ("inkularity");
	}

	//--
	//================================================================================================//

	private void GoToGrounded (bool condition)
	{
		myClasses.AnimationManager.SetStateByBool (myAnimator, "grounded", condition);
	}

	//--
	//================================================================================================//

	private void GotoResetLie ()
	{
		// Used after a reset death so the animator leaves the death state and returns to idle.
		myAnimator.SetTrigger ("reset_lie");
		myClasses.AnimationManager.SetStateByBool (myAnimator, "idle", true);
	}

	//--
	//================================================================================================//

	private void GotoDeath (string deathType)
	{
		// The death type string is used directly as an animator trigger name, as in "golden_death"
		// from CheckGoldenLights.
		myAnimator.SetTrigger (deathType);
	}

	//--
	//================================================================================================//

	private float ForcedWalkDirection ()
	{
		// Example: with forcedWalkDirection -6 and speed 3, actualSpeed goes from 0 to -3 in 0.5
		// seconds and then stays clamped at -3.
		actualSpeed = Mathf.Clamp (actualSpeed + forcedWalkDirection * Time.deltaTime, -speed, speed);

		return actualSpeed;
	}

	//--
	//================================================================================================//

	private float Speed ()
	{
		// Accelerates away from the hero: a hero to the right gives -15. From 0, after 0.1 seconds
		// the speed is -1.5; after 0.2 seconds it reaches the -3 clamp.
		float direction = acceleration;

		if (hero.position.x > thisTransform.position.x) {
			direction = -acceleration;
		}

		actualSpeed = Mathf.Clamp (actualSpeed + direction * Time.deltaTime, -speed, speed);

		return actualSpeed;
	}

	//--
	//================================================================================================//

	private void Walk (float speed)
	{
		// The parameter shadows the speed field. The vertical velocity is kept, so gravity and
		// bounce forces are not overwritten.
		Vector2 velocity = new Vector2 (speed, myRigidBody.velocity.y);

		myRigidBody.velocity = velocity;
	}

	//--
	//================================================================================================//

	public IEnumerator FixedFlipAtEndOfFrame (int direction)
	{
		// Waits for the end of the frame, then sets the sprite scale x to the negated direction; a
		// direction of 1 gives -1.
		yield return new WaitForEndOfFrame ();

		Vector3 rotation = new Vector3 (-direction, 1, 1);

		if (lieMainSprites.localScale != rotation) {
			lieMainSprites.localScale = rotation;
		}
	}

	//--
	//================================================================================================//

	private void Flip (Transform towardsObject)
	{
		// Example: target at x 2, lie at x 5 gives scale (-1,1,1); a target at the same x or to
		// the right gives (1,1,1).
		Vector3 rotation = new Vector3 (1, 1, 1);

		if (towardsObject.position.x < thisTransform.position.x) {
			rotation.x = -1;
		}

		if (lieMainSprites.localScale != rotation) {
			lieMainSprites.localScale = rotation;
		}
	}

	//--
	//================================================================================================//

	private void DrawRay (Ray2D thisRay, float thisRayLength, Color thisColor)
	{
		// Editor debug line only; it has no effect on gameplay.
		Debug.DrawLine ((Vector3)thisRay.origin, (Vector3)thisRay.GetPoint (thisRayLength), thisColor);
	}

	//================================================================================================//

	private bool ObstacleIsInSight (float rayLength)
	{
		// Starts one unit above the pivot and half a unit toward the ray direction: with scale x 1
		// the origin is 0.5 left and the ray points left; with -1 both flip.
		Ray2D ray = new Ray2D (new Vector2 (thisTransform.position.x - lieMainSprites.localScale.x * 0.5f, thisTransform.position.y + 1f), -Vector2.right * lieMainSprites.localScale.x);

		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, rayLength, World.staticGroundLayer);

		return (bool)hit;
	}

	//--
	//================================================================================================//

	private void AplyBounceForce ()
	{
		// With facing -1 (hero on the left) the x force is -2000. That pushes the lie back toward
		// the hero, because the sight ray and the wall are on the right.
		myRigidBody.AddForce (new Vector2 (bounceForce.x * lieMainSprites.localScale.x, bounceForce.y));
	}

	//--
	//================================================================================================//

	private void BounceAgainstWall ()
	{
		// Only the first contact stops the lie, sets both bounce flags and triggers the animation;
		// the force is applied on every call.
		if (!bounce) {
			Walk (0.0f);

			bounce = true;
			bouncingInTheAir = true;
			GotoBounce ();
		}

		AplyBounceForce ();
	}

	//--
	//================================================================================================//

	private void DisableLiePhysics ()
	{
		// The body becomes kinematic and still, and colliders stay off through enableColliders.
		myRigidBody.isKinematic = true;
		enableColliders = false;
		myRigidBody.velocity = Vector3.zero;
		myRigidBody.angularVelocity = 0.0f;
	}

	//================================================================================================//

	private void GetLieLetters (Letter letterScript)
	{
		// Takes the letters of the horizontal word at the letter's list index. This runs before
		// CheckWord removes that word from WordCraft, so the list is still present.
		lieLetterScripts = WordCraft.horizontalWordsLetters [letterScript.horizontalListIndex].ToArray ();

		lieLetters = new Transform[lieLetterScripts.Length];

		for (int i = 0; i < lieLetters.Length; i++) {
			lieLetters [i] = lieLetterScripts [i].masterTransform;
			// Each letter is marked as part of the lie, fixed, collider-free and kinematic so the
			// absorb lerp can move it without physics interfering.
			lieLetterScripts [i].letterBehaviour.letterIsPartOfLie = true;
			lieLetterScripts [i].letterBehaviour.letterScript.fixedLetter = true;
			lieLetterScripts [i].letterBehaviour.CollidersEnabled (false);
			lieLetterScripts [i].letterBehaviour.MakeKinematic ();

			// If the hero is carrying one of these letters, it is dropped first.
			if (lieLetterScripts [i].letterBehaviour.letterLifted && World.myHeroController) {
				World.myHeroController.DropLetter ();
			}

			StartCoroutine (wordCraftScript.ResetAllAnimations (lieLetterScripts [i], 0.0f));
		}
	}

	//--
	//================================================================================================//

	private void StartLieAbsorbation ()
	{
		absorbLie = true;

		// Any running word scramble is cancelled at once before the letters are pulled in.
		if (WordScrambler.mInstanceMe != null) {
			WordScrambler.mInstanceMe.CancelScrambleImmediately ();
		}

		// The spawner is nulled after its request so OnDestroy does not request a second lie.
		if (mLieSpawner != null) {
			mLieSpawner.SpawnNewLie ();
			mLieSpawner = null;
		}
	}

	//--
	//================================================================================================//

	private void StopLieAbsorvation ()
	{
		absorbLie = false;
	}

	//--
	//================================================================================================//

	private void CheckIfWallsAtBounds ()
	{
		// Casts 3.75-unit rays outward from the last letter to the right and the first letter to
		// the left; the flags and hit points decide the spawn side later.
		rightWallHit = WallHit (new Vector2 (lieLetters [lieLetters.Length - 1].position.x, lieLetters [lieLetters.Length - 1].position.y), Vector3.right);
		leftWallHit = WallHit (new Vector2 (lieLetters [0].position.x, lieLetters [0].position.y), -Vector3.right);
	}

	//--
	//================================================================================================//

	private void CheckWord (Letter letterScript)
	{
		// An index of -1 means the letter belongs to no horizontal word, so nothing is checked.
		if (letterScript.horizontalListIndex != -1) {
			string thisWord = WordCraft.horizontalWordCrafts [letterScript.horizontalListIndex];

			// The hint area id goes up by one for "loss" and is set to 55 for "yes", whether or
			// not the word counts as a lie.
			if (thisWord == "loss" && HintSystem.Instance != null) {
				HintSystem.Instance.IdOfCurrentHintArea += 1;
			}
              
			if (thisWord == "yes" && HintSystem.Instance != null) {
				HintSystem.Instance.IdOfCurrentHintArea = 55;
			}

			// A word counts as a lie only if the lexicon has an antonym entry for it and that
			// antonym is not empty.
			if (wordCraftScript.mLexicon.ContainsAntonym (thisWord) && wordCraftScript.mLexicon.GetAntonym (thisWord) != string.Empty) {
				lieString = WordCraft.horizontalWordCrafts [letterScript.horizontalListIndex];

				// Order matters: letters are collected before sonars are reset (ResetSonars reads
				// lieLetterScripts) and before the word is removed; the wall check then reads the
				// collected lieLetters.
				GoToInkularity ();

				GetLieLetters (letterScript);

				ResetSonars ();

				wordCraftScript.RemoveLettersFromWordCraft (letterScript.horizontalListIndex, true, 1.0f, false);

				CheckIfWallsAtBounds ();

				lieDetected = true;

				// The by-name call lets the inkularity animation run for 0.3 seconds before
				// absorption starts.
				StartCoroutine (myClasses.Wait.CallMethod (0.3f, "StartLieAbsorbation", myGameObject));
			}
		}
	}

	//--
	//================================================================================================//

	private int CheckIndexesSwitch (int i)
	{
		// Maps ray index to a distance index: 0 to 0, 1 to 0, 2 to 1.
		int checkIndex = i;

		if (i > 0) {
			checkIndex = i - 1;
		}

		return checkIndex;
	}

	//--
	//================================================================================================//

	private void CheckWallsAtMonster (Transform monster, float heightCorrection)
	{
		// Both rays start at the monster's position shifted by heightCorrection; AbsorbMonster
		// passes -0.6.
		rightWallHit = WallHit (new Vector2 (monster.position.x, monster.position.y + heightCorrection), Vector3.right);
		leftWallHit = WallHit (new Vector2 (monster.position.x, monster.position.y + heightCorrection), -Vector3.right);
	}

	//--
	//================================================================================================//

	private void AbsorbMonster (Transform monster)
	{
		// thisDirection is 0 when the monster is left of the lie with scale x exactly -1, or right
		// of it with scale x exactly 1; otherwise 1. Example: lie at 5, monster at 3 with scale -1
		// gives 0.
		float thisDirection = 1.0f;

		if ((thisTransform.position.x > monster.transform.position.x && monster.transform.localScale.x == -1) ||
		    (thisTransform.position.x < monster.transform.position.x && monster.transform.localScale.x == 1)) {
			thisDirection = 0.0f;
		}

		if ((bool)monster.GetComponent<HateMonster> ()) {
			HateMonster thisScript = monster.GetComponent<HateMonster> ();

			// A hate or doom monster that is killing the hero is skipped with no state change, so
			// detection tries again next frame.
			if (!thisScript.IsKillingHero ()) {
				thisScript.inkularityStarted = true;
				lieString = "hate";
				StartCoroutine (thisScript.GoToInkularity (0.3f, thisDirection));
				lieAbsorbSpeed = 2.5f;
				absorbLetterTimeOffset = 0.1f;
			} else {
				return;
			}
		} else if ((bool)monster.GetComponent<Fear> ()) {
			Fear thisScript = monster.GetComponent<Fear> ();
			// Fear has no killing check and marks its tail as the part starting inkularity.
			thisScript.fearTail.inkularityStarted = true;
			lieString = "fear";
			StartCoroutine (thisScript.GoToInkularity (0.3f, thisDirection));
			lieAbsorbSpeed = 1.5f;
			absorbLetterTimeOffset = 0.1f;
		} else if ((bool)monster.GetComponent<DoomMonster> ()) {
			DoomMonster thisScript = monster.GetComponent<DoomMonster> ();
              
			if (!thisScript.IsKillingHero ()) {
				lieString = "doom";
				StartCoroutine (thisScript.GoToInkularity (0.3f, thisDirection));
				lieAbsorbSpeed = 1.5f;
				absorbLetterTimeOffset = 0.1f;
              } else {
				return;
              }
          }
		GoToInkularity ();

		// Kills are only counted while the hate and fear fight flag is set.
		if (HeroController.fearAndHateFightStarted) {
			HeroController.hateAndFearKillCount++;
		}

		lieIsMonster = true;

		// A monster lie is a one-element array holding the monster itself, so AbsorbLie pulls the
		// whole monster in.
		lieLetters = new Transform[1];
		lieLetters [0] = monster;

		StartCoroutine (myClasses.Wait.CallMethod (0.3f, "StartLieAbsorbation", myGameObject));

		CheckWallsAtMonster (monster, -0.6f);

		lieDetected = true;
	}

	//--
	//================================================================================================//

	private void DetectLies ()
	{
		// Three rays: two horizontal ones one unit up, starting a third of a unit to either side
		// and pointing away from each other, and one straight down from the pivot. All of them hit
		// only the lie-check layer.
		Ray2D[] rays = new Ray2D[3];
		
		float offset = lieMainSprites.localScale.x / 3f;

		Vector2 offsetLeft = new Vector2 (thisTransform.position.x - offset, thisTransform.position.y + 1.0f);
		Vector2 offsetRight = new Vector2 (thisTransform.position.x + offset, thisTransform.position.y + 1.0f);
		Vector2 direction = -Vector2.right * lieMainSprites.localScale.x;

		rays [0] = new Ray2D (offsetLeft, direction);
		rays [1] = new Ray2D (offsetRight, -direction);
		rays [2] = new Ray2D (new Vector2 (thisTransform.position.x, thisTransform.position.y), -Vector2.up);
		
		for (int i = 0; i < rays.Length; i++) {
			// Rays 0 and 1 reach 1.7 units and the downward ray 0.6.
			float rayDistance = wcCheckDistances [CheckIndexesSwitch (i)];

			RaycastHit2D[] hits = Physics2D.RaycastAll (rays [i].origin, rays [i].direction, rayDistance, World.staticLieCheckAssets);
			
			DrawRay (rays [i], rayDistance, Color.green);
			
			// RaycastAll returns every hit along the ray; the loops stop as soon as one hit
			// produces a detection, so at most one lie starts per frame.
			for (int c = 0; c < hits.Length; c++) {
				RaycastHit2D hit = hits [c];
				
				if (hit) {
					// Letters already flagged as destroyed are ignored.
					if ((bool)hit.transform.GetComponent<Letter> () && !hit.transform.GetComponent<Letter> ().letterBehaviour.letterDestroyed) {
						CheckWord (hit.transform.GetComponent<Letter> ());
					}
                      
					// Objects tagged "monster" must carry InkularityCheck; its answer decides
					// whether they can be absorbed.
					if (hit.transform.tag == "monster" && hit.transform.GetComponent<InkularityCheck> ().InkularityIsPossible ()) {
						AbsorbMonster (hit.transform);
					}

					if (lieDetected) {
						break;
					}
				}
			}
			
			if (lieDetected) {
				break;
			}
		}
	}

	//--
	//================================================================================================//

	private void DisableLetterAnimator (int i)
	{
		// Acts only while absorbing a word with a LetterBehaviour present; for a monster,
		// lieLetterScripts may be null and the step is skipped.
		if (absorbLie && (lieLetterScripts != null && (bool)lieLetterScripts [i].letterBehaviour)) {
			lieLetterScripts [i].letterBehaviour.EnableAnimator (false);
		}
	}

	//--
	//================================================================================================//

	private IEnumerator ScaleAbsorbedLetter (Transform letter, int i, float waitTime, float deltaAbsorbSpeed)
	{
		// Each call performs a single lerp step toward zero scale after the delay; repeated calls
		// from AbsorbLie add up to the shrink.
		yield return new WaitForSeconds (waitTime);

		DisableLetterAnimator (i);

		letter.localScale = Vector3.Lerp (letter.localScale, Vector3.zero, deltaAbsorbSpeed);
	}

	//--
	//================================================================================================//

	private IEnumerator AbsorbLetter (Transform letter, int i)
	{
		// A HeroController among the letter's children has ResetParenthood called before the
		// letter moves.
		HeroController hc = letter.GetComponentInChildren<HeroController> ();

		if (hc != null) {
			hc.ResetParenthood ();
		}

		// Staggers the letters: with 4 letters, index 3 waits 3 / 12 = 0.25 seconds, so the
		// letters stream in one after another.
		float waitTime = i / (lieLetters.Length * 3.0f);

		yield return new WaitForSeconds (waitTime);

		// One lerp step per call; AbsorbLie starts a new coroutine per letter every frame.
		// Example: at 0.02 seconds and speed 5, each step closes 10% of the gap to the target.
		float deltaAbsorbSpeed = Time.deltaTime * lieAbsorbSpeed;

		// Target is half a unit toward the facing side and 1.3 units above the lie's pivot.
		letter.position = Vector3.Lerp (letter.position, new Vector3 (thisTransform.position.x + lieMainSprites.localScale.x * 0.5f, thisTransform.position.y + 1.3f, 0.0f), deltaAbsorbSpeed);
        LetterBehaviour tmpLB = letter.gameObject.GetComponent<LetterBehaviour>();
        if (tmpLB != null)
        {
            tmpLB.ResetSonars();
            tmpLB.ResetSonarsHWcI();
        }
        StartCoroutine (ScaleAbsorbedLetter (letter, i, absorbLetterTimeOffset, deltaAbsorbSpeed * lieAbsorbScaleSpeed));
	}
	
	//--
	//================================================================================================//

	private IEnumerator EnableLetterCollidersAtEndFrame (Transform thisLetter, bool condition)
	{
		// Waits until the end of the frame, then switches every 2D collider under the letter
		// except those matched by "wc_Collider", and mirrors the state in
		// LetterBehaviour.enableColliders.
		yield return new WaitForEndOfFrame ();

		myClasses.ColliderManager.EnableAll2DCollidersIgnoring ("wc_Collider", thisLetter, condition);
		thisLetter.GetComponent<LetterBehaviour> ().enableColliders = condition;
	}
	
	//--
	//================================================================================================//

	private void GetTruthLetters ()
	{
		// Builds one new letter per character of the antonym. Each prefab is looked up by its
		// single-character string and created far away at (-200, 200) until
		// ConfigureStartCondition places it.
		string thisWord = wordCraftScript.mLexicon.GetAntonym (lieString);
		lieLetters = new Transform[thisWord.Length];
		truthLetterScripts = new Letter[lieLetters.Length];

		for (int i = 0; i < lieLetters.Length; i++) {
			string thisLetter = thisWord.Substring (i, 1);
			GameObject letterPrefab = (GameObject)Instantiate (World.letterPrefabs [thisLetter], new Vector3 (-200.0f, 200.0f, 0.0f), Quaternion.identity);
			LetterChilds letterChilds = letterPrefab.GetComponent<LetterChilds> ();

			InstantiationValuesManager instantiationValuesManager = letterPrefab.GetComponent<InstantiationValuesManager> ();
			// Index -1 and resetOnDeath mark these as spawned letters; the prefab is also added to
			// destroyOnDeathAdditionalGameObjects below.
			instantiationValuesManager.instantiationIndex = -1;
			instantiationValuesManager.resetOnDeath = true;

			lieLetters [i] = letterChilds.masterLetter;
            lieLetters[i].GetComponent<LetterBehaviour>().doNotRespawn = mDoNotRespawnNewLetters;

			// The letters start frozen and without animation; SpawnTheTruth later makes them
			// dynamic and enables their animators.
			lieLetters [i].GetComponent<Animator> ().enabled = false;
			lieLetters [i].GetComponent<Rigidbody2D> ().isKinematic = true;
			lieLetters [i].GetComponent<Rigidbody2D> ().velocity = Vector3.zero;
			lieLetters [i].GetComponent<Rigidbody2D> ().angularVelocity = 0.0f;
			letterPrefab.transform.parent = world.GetComponent<World> ().spawnParent;

			World.destroyOnDeathAdditionalGameObjects.Add (letterPrefab);

			StartCoroutine (EnableLetterCollidersAtEndFrame (lieLetters [i], false));
              
			// The trigger letter's Letter must not join WordCraft until it is fully grown;
			// SpawnTheTruth turns this back on.
			truthLetterScripts [i] = letterChilds.triggerLetter.GetComponent<Letter> ();
			truthLetterScripts [i].addLetterToWc = false;
		}
	}

	//--
	//================================================================================================//

	private void EndPositionsToRight (int i)
	{
		// The first letter keeps its spawn x unless a left wall was hit, in which case it goes one
		// unit right of that wall's hit point.
		lieLettersEndHorizontalPositions [i] = lieLetters [i].position;

		if (leftWallHit) {
			if (i == 0) {
				lieLettersEndHorizontalPositions [i].x = wallHitPoint.x + 1.0f;
			}
		}
		
		Letter thisLetterScript = lieLetters [i].GetComponent<LetterBehaviour> ().letterScript;

		float spriteSizeCorrectionThis = thisLetterScript.triggersHalfSize [0].x - thisLetterScript.wcTriggers [0].offset.x;
		
		if (i != 0) {         
			Letter previousLetterScript = lieLetters [i - 1].GetComponent<LetterBehaviour> ().letterScript;
			
			float spriteSizeCorrectionPrevious = previousLetterScript.triggersHalfSize [0].x - previousLetterScript.wcTriggers [0].offset.x;
			
			// Each later letter goes to the right of the previous one, which the ascending loop
			// has already placed. Example: previous at 2.0 with corrections 0.4 and 0.5 gives 2.8
			// minus the WordCraft half-distance constant.
			lieLettersEndHorizontalPositions [i].x = lieLettersEndHorizontalPositions [i - 1].x + spriteSizeCorrectionPrevious + spriteSizeCorrectionThis - 0.1f - WordCraft.letterWcTriggerSizeDiferenceHalfDistance;
		}

		// With a respawn container present, its fixed position becomes the respawn point instead
		// of the end position.
		if (World.lettersRespawnContainer) {
			thisLetterScript.letterBehaviour.ReSpawnPosition (World.lettersRespawnContainer.GetComponent<RespawnContainer> ().FixedRespawnPosition ());
		} else {
			thisLetterScript.letterBehaviour.ReSpawnPosition (lieLettersEndHorizontalPositions [i]);
		}
	}

	//--
	//================================================================================================//

	private void EndPositionstoLeft (int i)
	{
		// Mirror of EndPositionsToRight: the last letter is anchored one unit left of a right
		// wall, and the descending caller places each letter left of its already placed neighbour.
		lieLettersEndHorizontalPositions [i] = lieLetters [i].position;

		if (rightWallHit) {
			if (i == lieLetters.Length - 1) {
				lieLettersEndHorizontalPositions [i].x = rightWallHitPoint.x - 1.0f;
			}
		}

		Letter thisLetterScript = lieLetters [i].GetComponent<LetterBehaviour> ().letterScript;
		
		float spriteSizeCorrectionThis = thisLetterScript.triggersHalfSize [0].x - thisLetterScript.wcTriggers [0].offset.x;
		
		if (i != lieLetters.Length - 1) {         
			Letter nextLetterScript = lieLetters [i + 1].GetComponent<LetterBehaviour> ().letterScript;
			
			float spriteSizeCorrectionNext = nextLetterScript.triggersHalfSize [0].x - nextLetterScript.wcTriggers [0].offset.x;
			
			lieLettersEndHorizontalPositions [i].x = lieLettersEndHorizontalPositions [i + 1].x - spriteSizeCorrectionNext - spriteSizeCorrectionThis + 0.1f + WordCraft.letterWcTriggerSizeDiferenceHalfDistance;
		}

		if (World.lettersRespawnContainer) {
			thisLetterScript.letterBehaviour.ReSpawnPosition (World.lettersRespawnContainer.GetComponent<RespawnContainer> ().FixedRespawnPosition ());
		} else {
			thisLetterScript.letterBehaviour.ReSpawnPosition (lieLettersEndHorizontalPositions [i]);
		}
	}

	//--
	//================================================================================================//

	private bool WallHit (Vector2 origin, Vector2 direction)
	{
		// Rays are 3.75 units long on the word-craft ground layer; the sign of direction.x decides
		// which hit point field is updated.
		float rayLength = 3.75f;
		
		Ray2D ray = new Ray2D (origin, direction);
		
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, rayLength, World.staticWCGround);
		
		if (hit) {
			if (direction.x > 0.0f) {
				rightWallHitPoint = hit.point;
			} else {
				wallHitPoint = hit.point;
			}
		}
		
		return (bool)hit;
	}

	//--
	//================================================================================================//

	private bool ConditionsForRightSpawn()
	{
		bool result = false;
		
		// Spawn to the right when the hero is on the left and no right wall blocks the way, or
		// when a left wall was hit.
		if ((World.hero.transform.position.x < thisTransform.position.x && !rightWallHit) || leftWallHit) {
			result = true;

		}

		return result;
	}

	//--
	//================================================================================================//
	
	private bool ConditionsForLeftSpawn()
	{
		bool result = false;
		
		// Checked first by PutLettersInStartCondition, so when both walls were hit this condition
		// wins and the letters line up leftward.
		if ((World.hero.transform.position.x > thisTransform.position.x && !leftWallHit) || rightWallHit) {
			result = true;
		}

		return result;
	}

	//--
	//================================================================================================//

	private void EnableWordBoundsCollider (bool condition)
	{
		// Acts only on the first and last letters, at the end of the frame.
		StartCoroutine (EnableLetterCollidersAtEndFrame (lieLetters [lieLetters.Length - 1], condition));
		StartCoroutine (EnableLetterCollidersAtEndFrame (lieLetters [0], condition));
	}

	//--
	//================================================================================================//
	
	private void ConfigureStartCondition (Vector3 startPosition, int i)
	{
		// Every letter starts at the same point at a tenth of full scale; SpawnTheTruth grows and
		// spreads them.
		lieLetters [i].position = startPosition;
		lieLetters [i].localScale = new Vector3 (0.1f, 0.1f, 0.1f);
		
		Rigidbody2D rigidBody = lieLetters [i].GetComponent<Rigidbody2D> ();
		rigidBody.velocity = Vector2.zero;
		
		// Letters "o" get a fixed upward force of 2000; others get a random integer from 400 to
		// 529, since the integer Range excludes its maximum.
		if (truthLetterScripts[i].thisLetter == "o") {
			spawnForce [i] = 2000.0f;
		} else {
			spawnForce [i] = UnityEngine.Random.Range (400, 530);
		}
	}

	//--
	//================================================================================================//

	private void PutLettersInStartCondition ()
	{
		lieLettersEndHorizontalPositions = new Vector3[lieLetters.Length];

		// Letters appear 2 units above the lie's pivot.
		Vector3 startPosition = thisTransform.position;
		startPosition.y += 2.0f;

		spawnForce = new float[lieLetters.Length];

		// In the mini game the left branch is skipped and the right branch is forced.
		if (ConditionsForLeftSpawn() && !Menu.mMiniGame) {
			for (int i = lieLetters.Length - 1; i >= 0; i--) {
				ConfigureStartCondition (startPosition, i);

				EndPositionstoLeft (i);
			}
		} else if (ConditionsForRightSpawn() || Menu.mMiniGame) {
			for (int i = 0; i < lieLetters.Length; i++) {
				ConfigureStartCondition (startPosition, i);	

				EndPositionsToRight (i);
			}
		}
	}

	//--
	//================================================================================================//

	private void CorrectletterPositions ()
	{
		correctWcLetterPositions = true;
	}

	//--
	//================================================================================================//

	private void StartTheTruthSpawn ()
	{
		// Sets the spawn flag before placing the letters; the position correction follows 0.2
		// seconds later by name, and the lie object is destroyed after 3 seconds.
		spawnTheTruth = true;

		PutLettersInStartCondition ();

		StartCoroutine (myClasses.Wait.CallMethod (correctWcLetterPositionsTimeOffset, "CorrectletterPositions", myGameObject));

		StartCoroutine (destroyMyselfAfter (3.0f));
	}

	//--
	//================================================================================================//

	private void DeactivateLieLetters (Transform letter)
	{
		// Letters with a LetterBehaviour are deactivated, moved to the origin and destroyed later;
		// any other transform has its parent object deactivated instead.
		if ((bool)letter.GetComponent<LetterBehaviour> ()) {
			letter.GetComponent<LetterBehaviour> ().DeactivateLetter ();
			letter.transform.position = Vector3.zero;

			StartCoroutine (DestroyLetterAfter (0.0f, letter.GetComponent<LetterBehaviour> ()));
		} else {
			letter.transform.parent.gameObject.SetActive (false);
			letter.transform.position = Vector3.zero;
		}
	}

	//--
	//================================================================================================//

	private IEnumerator DestroyLetterAfter (float _time, LetterBehaviour lb)
	{
		// The destroy waits until absorption has ended, then 3 more seconds, and removes the
		// letter's parent object.
		while (absorbLie) {
			yield return new WaitForEndOfFrame ();
		}

		yield return new WaitForSeconds (3.0f);

		Destroy (lb.gameObject.transform.parent.gameObject);
	}

	//--
	//================================================================================================//

	private void ResetSonars ()
	{
		// Only the first lie letter's sonar indices are used; a golden index takes precedence, and
		// when both are -1 nothing is reset.
		if (lieLetterScripts != null) {
			if (lieLetterScripts [0].goldenSonarIndex != -1) {
				WordCraft.ResetGoldenSonar (lieLetterScripts [0].goldenSonarIndex);
			} else if (lieLetterScripts [0].whiteSonarIndex != -1) {
				WordCraft.ResetGoldenSonar (lieLetterScripts [0].whiteSonarIndex);
			}
		}
	}

	//--
	//================================================================================================//

	private void AbsorbLie ()
	{
        // The flag ends true only if every absorbed letter has doNotRespawn set; any transform
        // without a LetterBehaviour, such as an absorbed monster, makes it false. In the mini game
        // the scan is skipped and it stays true.
        mDoNotRespawnNewLetters = true;
        if (!Menu.mMiniGame)
        {
            for (int i = 0; i < lieLetters.Length; i++)
            {
                if (lieLetters[i].gameObject.GetComponent<LetterBehaviour>() != null)
                {
                    mDoNotRespawnNewLetters &= lieLetters[i].gameObject.GetComponent<LetterBehaviour>().doNotRespawn;
                }
                else
                {
                    mDoNotRespawnNewLetters = false;
                }
            }
        }
        // A new AbsorbLetter coroutine starts for every letter on every frame while absorbLie is
        // true; each performs one lerp step.
        for (int i = 0; i < lieLetters.Length; i++) {
			StartCoroutine (AbsorbLetter (lieLetters [i], i));

			// Completion is judged by the last letter, which has the longest stagger delay, once
			// its scale falls below 0.1.
			if (Mathf.Abs (lieLetters [lieLetters.Length - 1].localScale.x) < 0.1f) {
				if (!lieIsMonster) {
					DeactivateLieLetters (lieLetters [i]);
					
					// Word lies hand over to the truth spawn only after the last letter's parent
					// is inactive.
					if (!lieLetters [lieLetters.Length - 1].parent.gameObject.activeSelf) {
						StopLieAbsorvation ();
						GetTruthLetters ();
						// The named call gives a 1.2 second pause between the lie vanishing and
						// the truth appearing.
						StartCoroutine (myClasses.Wait.CallMethod (1.2f, "StartTheTruthSpawn", myGameObject));
					}
				} else {
					// Monster lies hand over at once without deactivating anything.
					StopLieAbsorvation ();
					GetTruthLetters ();
					StartCoroutine (myClasses.Wait.CallMethod (1.2f, "StartTheTruthSpawn", myGameObject));
				}
			}
		}
	}

	//--
	//================================================================================================//

	private void SpawnTheTruth ()
	{
		for (int i = 0; i < lieLetters.Length; i++) {
			// Runs in FixedUpdate. Example: at a 0.02 second step the factor is 0.07, so scale
			// closes 7% of its gap per step and goes from 0.1 to 0.95 in about 40 steps.
			float deltaSpawnSpeed = Time.deltaTime * truthSpawnScaleSpeed;
			
			// Vector2.one converts to (1,1,0), so the z scale shrinks until the snap at 0.95 sets
			// all three axes to 1.
			lieLetters [i].localScale = Vector3.Lerp (lieLetters [i].localScale, Vector2.one, deltaSpawnSpeed);
			
			if (correctWcLetterPositions) {
				truthLetterScripts [i].letterBehaviour.MakeDynamic ();
				
				Vector3 pos = lieLetters [i].transform.position;
				// The horizontal slide uses 1.2 times the scale rate, and only x is corrected, so
				// the upward force and gravity still drive y.
				pos.x = Mathf.Lerp (pos.x, lieLettersEndHorizontalPositions [i].x, deltaSpawnSpeed * correctWcLetterPositionsSpeed);

				lieLetters [i].transform.position = pos;
			}

			if (spawnForceTimer < timeAplyingSpawnForce) {
				lieLetters [i].GetComponent<Rigidbody2D> ().AddForce (new Vector2 (0.0f, spawnForce [i]), ForceMode2D.Force);
			}

			// At 95% the letter is snapped to full size, allowed into WordCraft and has its
			// colliders restored at the end of the frame.
			if (lieLetters [i].localScale.x > 0.95f) {
				lieLetters [i].localScale = Vector3.one;
				truthLetterScripts [i].addLetterToWc = true;
				truthLetterScripts [i].AddLetterToWC ();

				StartCoroutine (EnableLetterCollidersAtEndFrame (lieLetters [i], true));
			}

			// Animators are enabled once the first letter is full size.
			if (lieLetters [0].localScale.x == 1.0f) {
                truthLetterScripts [i].letterBehaviour.EnableAnimator(true);
			}

			// When the last letter is full size, the spawn ends and the lie is moved to
			// World.inactiveMonstersPosition until its scheduled destroy.
			if (lieLetters [lieLetters.Length - 1].localScale.x == 1.0f) {
				spawnTheTruth = false;

				thisTransform.position = World.inactiveMonstersPosition;
			}
		}
	}

	//--
	//================================================================================================//

	public IEnumerator EnableAllColliders (bool condition, float waitTime, bool rigidBodyIsKinematik)
	{
		yield return new WaitForSeconds (waitTime);

		// Acts only when enabling and while alive; passing false for condition changes nothing.
		if (condition && !lieDied) {
			enableColliders = condition;
			myRigidBody.isKinematic = rigidBodyIsKinematik;

			if (rigidBodyIsKinematik) {
				myRigidBody.velocity = Vector3.zero;
				myRigidBody.angularVelocity = 0.0f;
			}
		}
	}

	//--
	//================================================================================================//

	private void EnableMonsterSprites (bool condition)
	{
		justMonsterSprites.SetActive (condition);
	}

	//--
	//================================================================================================//

	private IEnumerator ResetLie ()
	{
		// Three seconds after death the lie returns to its start with physics on. Sprites and the
		// reset animation wait one more frame.
		yield return new WaitForSeconds (3.0f);

		thisTransform.position = startPosition;

		enableColliders = true;
		myRigidBody.isKinematic = false;
		lieDied = false;

		yield return new WaitForEndOfFrame ();

		EnableMonsterSprites (true);

		GotoResetLie ();
	}
	
	//--
	//================================================================================================//

	private void KillLie (string deathType, bool reset)
	{
		// Hides the sprites, disables colliders and physics, spawns death particles at the lie's
		// position, and optionally schedules ResetLie.
		GotoDeath (deathType);
		lieDied = true;

		EnableMonsterSprites (false);

		enableColliders = false;
		myRigidBody.isKinematic = true;
		myRigidBody.velocity = Vector3.zero;
		myRigidBody.angularVelocity = 0.0f;

		GameObject instance = Instantiate (spikeDeathParticlesPrefab, thisTransform.position, Quaternion.identity) as GameObject;

		if (reset) {
			StartCoroutine (ResetLie ());
		}
	}

	//--
	//================================================================================================//

	private void CheckGoldenLights ()
	{
		// A golden light touching the word craft distance trigger kills the lie with no reset.
		if (WordCraft.GoldenLightIntersectsWithCollider (wordCraftDistanceTrigger)) {
			KillLie ("golden_death", false);
		}
	}

	//--
	//================================================================================================//
	
	public void InitializeLieLetters (int length)
	{
		// Setup used from outside: sizes both arrays. AsignLieLetter must then fill each index
		// below this length.
		lieLetters = new Transform[length];
		lieLetterScripts = new Letter[length];
	}

	//--
	//================================================================================================//
	
	public void AsignLieLetter (int i, Transform thisLetter, Letter thisLetterScript)
	{
		lieLetters [i] = thisLetter;
		lieLetterScripts [i] = thisLetterScript;
	}

	//--
	//================================================================================================//

	private IEnumerator destroyMyselfAfter (float _float)
	{
		// Destroying the object triggers OnDestroy below.
		yield return new WaitForSeconds (_float);
		Destroy (gameObject);
	}

	//--
	//================================================================================================//

	private void OnDestroy()
	{
		// Requests the next lie only if StartLieAbsorbation has not already done so.
		if (mLieSpawner != null) {
			mLieSpawner.SpawnNewLie ();
			mLieSpawner = null;
		}
	}

	//--
	//================================================================================================//

	public void RearrangeLieDueToWordScrambler()
	{
		// A single upward impulse of 17000 on the lie's body.
		myRigidBody.AddForce(new Vector2(0, 17000.0f), ForceMode2D.Impulse);
	}
}
