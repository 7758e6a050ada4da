/*
 * Drives a fear monster's body. Each Update with a hero present picks a MoveState from the hero's
 * horizontal distance, golden light contact, the repel and barrier flags and, in the boss fight,
 * whether the hero is inside the underground interval. Move then turns that state into a
 * Rigidbody2D velocity. The body turns to face the hero and carries the tail's danger and death
 * zones along at the offsets measured in Start. Animation requests go through the GoTo methods,
 * which do nothing while the tail comes from the ceiling. OnSpawned switches on boss mode, and
 * GoToTeleporter replaces the target and stops state selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using myClasses;


public class Fear : MonoBehaviour, EndFightMonsterInterface {

	[HideInInspector]
	public Transform thisTransform;
	private Rigidbody2D thisRigidBody;
	private Animator myAnimator;

	[HideInInspector]
	public HeroController heroController;
	/// <summary>
	/// -1 when the hero is at a lower x, otherwise 1, as set by DefineDirection; it stays 0 until
	/// the first call, so FacingRight reads false until then.
	/// </summary>
	private int direction;

	[HideInInspector]
	public MoveState moveState;

	public FearTail fearTail;

	[HideInInspector]
	public float currentDistanceToHero;
	/// <summary>
	/// Captured once in Start; Update subtracts it from the current position each frame, so the
	/// zone keeps the same offset from the body.
	/// </summary>
	private Vector3 fearMonsterDistanceToDangerZone;
	private Vector3 fearMonsterDistanceToDeathZone;

	/// <summary>
	/// Set by GoToRepell and cleared only by FinishRepell; while it is set, Update forces
	/// MOVE_AWAY_FROM_HERO.
	/// </summary>
	private bool isRepelling;

	public bool bossFightFear;
	// Moves vetically or horizontally, when the hero is in the vertically oriented bossUnderground only moves vertically
	private Intervall bossUnderground;
	/// <summary>
	/// Body x recorded in OnSpawned; ReturnToSource steers back toward it.
	/// </summary>
	private float source;
	/// <summary>
	/// Seconds accumulated while the hero stays in the underground, clamped to 2.5; zero marks a
	/// fresh stop, which is when StopFollowingHero screams.
	/// </summary>
	private float returnToSourceTimer;
	/// <summary>
	/// Set by GoToTeleporter and cleared only in Start; while true, Update skips state selection
	/// and DefineDirection.
	/// </summary>
	private bool goToTeleporter;
	private float teleporterPosition;
	/// <summary>
	/// Set on golden light contact; while golden sonar lies between body and hero, MoveTowardsHero
	/// leaves the velocity untouched.
	/// </summary>
	private bool hasTouchedGoldenSonar;

	public LayerMask goldenSonarLayerMask;

	[HideInInspector]
	public bool enteredBarrier;

	public InkularityCheck myInkularityCheck;


	/// <summary>
	/// Scaled by 0.1 in MoveTowardsHero, so 30 gives 3 units per second; OnSpawned raises it to 45
	/// and GoToTeleporter to 60.
	/// </summary>
	public float moveTowardsHeroSpeed = 30;
	public float moveAwayFromHeroSpeed = 3;
	public float moveOutOfGoldenSonarSpeed = 15;
	/// <summary>
	/// Horizontal gaps compared in Update: inside 1 the body stops, inside 0.5 it backs away,
	/// because the later check overwrites the earlier one.
	/// </summary>
	public float stopDistanceToHero = 1f;
	public float backAwayDistanceToHero = .5f;

	public bool FacingRight
	{
		get
		{
			return direction > 0;
		}
	}

	private void Start()
	{
		if(thisTransform == null)
		{
			thisTransform = transform;
		}

		thisRigidBody = GetComponent<Rigidbody2D>();
		direction = 0;
		// Needs an Animator on the first child; every animation call in this class goes through
		// it.
		myAnimator = thisTransform.GetChild(0).GetComponent<Animator>();

		enteredBarrier = false;

		fearMonsterDistanceToDangerZone = thisTransform.position - fearTail.dangerZone.transform.position;
		fearMonsterDistanceToDeathZone = thisTransform.position - fearTail.deathZone.transform.position;

		isRepelling = false;
		returnToSourceTimer = 0;
		goToTeleporter = false;
		teleporterPosition = 0;
		hasTouchedGoldenSonar = false;

		myInkularityCheck = GetComponent<InkularityCheck>();
	}

	private void Awake()
	{
		// Until an Update with a hero computes the real distance, the value reads as 1000.
		currentDistanceToHero = 1000;
	}

	private void Update()
	{
		if(World.hero)
		{
			if(!heroController)
			{
				heroController = World.hero.GetComponent<HeroController>();
			}

			// While the tail strangles, the previous state is kept, but Move, facing and zone
			// tracking below still run.
			if(fearTail.CurrentStingState != STING_STATE.STRANGLE)
			{
				if(fearTail.tailFromCeiling)
				{
					moveState = MoveState.DONT_MOVE;
				}
				else if(!goToTeleporter)
				{

					// True only in the boss fight while the hero's y lies inside the underground
					// interval.
					bool heroInVorticalBossUnderground = bossFightFear && bossUnderground.ContainsVertically(heroController.thisTransform.position.y);

					if(!bossFightFear || !heroInVorticalBossUnderground)
					{
						// Later checks overwrite earlier ones: at a gap of 0.7 the state becomes
						// DONT_MOVE, at 0.3 the back-away check replaces it, and golden light,
						// repelling or a barrier entry force MOVE_AWAY_FROM_HERO at any distance.
						if(Mathf.Abs(heroController.thisTransform.position.x - thisTransform.position.x) < stopDistanceToHero)
						{
							moveState = MoveState.DONT_MOVE;
						}

						IfHeroToClose();

						if(Mathf.Abs(heroController.thisTransform.position.x - thisTransform.position.x) < backAwayDistanceToHero)
						{
							moveState = MoveState.MOVE_AWAY_FROM_HERO;
						}

						if(TouchesGoldenSonar)
						{
							hasTouchedGoldenSonar = true;
							GoToRepell();
							moveState = MoveState.MOVE_AWAY_FROM_HERO;
						}

						// takes care that hero gets knocked of even if he started to run away before hitting the fear
						// can happen with holding A and hit B on Gamepad
						if(isRepelling)
						{
							moveState = MoveState.MOVE_AWAY_FROM_HERO;
						}

						// knock back if hero is outside the fight barrier after attacks behind the barrier
						if(enteredBarrier)
						{
							moveState = MoveState.MOVE_AWAY_FROM_HERO;
						}

						// Clearing the timer here makes the next underground stop scream again.
						ResetTimer();
					}
					else if(heroInVorticalBossUnderground)
					{
						StopFollowingHero();
						IfHeroToClose();

						// The left operand is read before ReturnToSourceTimer adds
						// Time.fixedDeltaTime, so ReturnToSource starts the call after the timer
						// reaches 2.5; with a 0.02 step that takes 125 Update calls.
						if(returnToSourceTimer == ReturnToSourceTimer())
						{
							ReturnToSource();
						}
					}
				}
			}

			// if gotToTeleporter direction is set to goToTeleporter
			if(!fearTail.tailFromCeiling && !goToTeleporter)
			{
				DefineDirection();
			}

			// Runs even when state selection was skipped, so the last chosen state keeps being
			// applied.
			Move();

			currentDistanceToHero = Vector3.Distance(heroController.thisTransform.position,thisTransform.position);

			// updates dangerZone when the fear is moving
			// events like sting attack is delayed at normal movement and therefore calculate it here
			fearTail.dangerZone.gameObject.transform.position = (thisTransform.position - fearMonsterDistanceToDangerZone);

			fearTail.deathZone.gameObject.transform.position = (thisTransform.position - fearMonsterDistanceToDeathZone);
		}
	}

	/// <summary>
	/// Tests only four points of the box collider's bounds (min, max, bottom-right and top-left)
	/// against golden light, stopping at the first hit.
	/// </summary>
	private bool TouchesGoldenSonar
    {
        get
        {
			Bounds colliderBounds = GetComponent<BoxCollider2D>().bounds;
			bool hit = WordCraft.GoldenLightIntersectsWithPoint(colliderBounds.min);
			hit = hit || WordCraft.GoldenLightIntersectsWithPoint(colliderBounds.max);
			hit = hit || WordCraft.GoldenLightIntersectsWithPoint(colliderBounds.center + Vector3.right * colliderBounds.extents.x - Vector3.up * colliderBounds.extents.y);
			hit = hit || WordCraft.GoldenLightIntersectsWithPoint(colliderBounds.center - Vector3.right * colliderBounds.extents.x + Vector3.up * colliderBounds.extents.y);
			return hit;
		}
	}

	private void IfHeroToClose()
	{
		// the fear behaviour regarding stopped hero
		if(Mathf.Abs(heroController.thisTransform.position.x - thisTransform.position.x) < backAwayDistanceToHero)
		{
			moveState = MoveState.MOVE_AWAY_FROM_HERO;
		}
	}


	/// <summary>
	/// The velocity set here stays on the rigidbody until a later call changes it.
	/// </summary>
	private void Move()
	{
		switch(moveState)
		{
			case MoveState.MOVE_TOWARDS_HERO:
				MoveTowardsHero();
				break;

			case MoveState.MOVE_AWAY_FROM_HERO:
				MoveAwayFromHero();
				break;

			case MoveState.DONT_MOVE:
				DontMove();
				break;
		}
	}

	/// <summary>
	/// A first hit tagged wc_sonar is skipped in favour of the second hit; the result is true only
	/// if the hit that is kept is tagged golden_sonar.
	/// </summary>
	private bool GoldenSonarBetweenFearAndHero()
    {
		Vector2 origin = new Vector2(thisTransform.position.x, thisTransform.position.y);
		Vector2 destination = new Vector2(heroController.thisTransform.position.x, heroController.thisTransform.position.y);
		float distance = Vector2.Distance(origin, destination);
		RaycastHit2D hit = Rays.CastRay(origin, destination, distance, goldenSonarLayerMask, false);

		if(hit && hit.transform.tag == "wc_sonar")
		{
			hit = Rays.GetSecondHit(origin, destination, distance, goldenSonarLayerMask, false);
		}
			
		if(hit)
		{
			if(hit.transform.CompareTag("golden_sonar"))
            {
				return true;
            }
			return false;
		}
		return false;
	}

	private void MoveTowardsHero()
	{
		bool goldenSonarBetweenFearAndHero = false;
		// If golden sonar still blocks the way after a touch, no velocity is written; once it no
		// longer blocks, the flag clears and pursuit resumes.
		if(hasTouchedGoldenSonar)
		{
			if(GoldenSonarBetweenFearAndHero())
			{
				goldenSonarBetweenFearAndHero = true;
			}
			else
			{
				hasTouchedGoldenSonar = false;
			}
		}


		if(!goldenSonarBetweenFearAndHero)
		{
			hasTouchedGoldenSonar = false;
			Vector3 vectorToTarget = heroController.thisTransform.position;
			if(goToTeleporter)
				vectorToTarget.x = teleporterPosition;

			// In teleporter mode only x is reduced to ±1 while y keeps the raw difference;
			// otherwise the whole vector becomes unit length.
			Vector2 vectorToTargetNormalized = vectorToTarget - thisTransform.position;

			if(!goToTeleporter) vectorToTargetNormalized /= vectorToTargetNormalized.magnitude;
			else if(vectorToTargetNormalized.x < 0) vectorToTargetNormalized.x = -1;
			else vectorToTargetNormalized.x = 1;


			// With speed 30 the result is 3 units per second, halved to 1.5 during a sting; boss
			// mode drops the vertical part.
			Vector2 towardsHeroAmount = vectorToTargetNormalized * 0.1f * moveTowardsHeroSpeed;

			if(fearTail.CurrentStingState == STING_STATE.STING)
			{
				towardsHeroAmount *= 0.5f;
			}

			if(bossFightFear)
			{
				towardsHeroAmount.y = 0;
			}

			thisRigidBody.velocity = towardsHeroAmount;
		}
	}

	private void MoveAwayFromHero()
	{
		bool hardRepellByGoldenSonar = TouchesGoldenSonar;

		// True when the hero has the lower x, which selects +x, so the body always moves
		// horizontally away from the hero.
		bool heroOnRightSide = heroController.thisTransform.position.x < thisTransform.position.x;

		Vector2 awayFromHeroNormalized = (heroOnRightSide) ? Vector2.right : (Vector2.right) * -1;
		// 15 while touching golden light, otherwise moveAwayFromHeroSpeed (3, or 5 after
		// OnSpawned).
		float backAwaySpeed = hardRepellByGoldenSonar ? moveOutOfGoldenSonarSpeed : moveAwayFromHeroSpeed;
		Vector2 awayFromHero = awayFromHeroNormalized * backAwaySpeed;
		thisRigidBody.velocity = awayFromHero;
	}

	private void DontMove()
	{
		thisRigidBody.velocity = Vector2.zero;
	}

	private void InstantiationFlip()
	{
		thisTransform = transform;
		Flip(-1);// left
	}


	/// <summary>
	/// Writes the raw y component of the rotation quaternion, 180 for direction 1 and 0 for
	/// anything else, then assigns it back.
	/// </summary>
	private void Flip(int direction)
	{
		Quaternion scale = thisTransform.rotation;

			if(direction == 1) 
			{
				scale.y = 180;
			}
			 else 
			{
				scale.y = 0;
			}

		thisTransform.rotation = scale;

	}

	/// <summary>
	/// Equal x counts as hero on the right.
	/// </summary>
	private void DefineDirection()
	{
		if(heroController.thisTransform.position.x < thisTransform.position.x)	//hero on left
		{
			direction = -1;
		}
		else //hero on right
		{
			direction = 1;
		}

		Flip(direction);
	}

	/// <summary>
	/// This and the other GoTo triggers are ignored while the tail comes from the ceiling.
	/// </summary>
	public void GoToAnimation(string trigger)
	{
		if(!fearTail.tailFromCeiling)
		{
			myAnimator.SetTrigger(trigger);
		}
	}

	public void GoToScream()
	{
		if(!fearTail.tailFromCeiling)
		{
			myAnimator.SetTrigger("scream");
		}
	}

	public void GoToAttack(float attackIndex)
	{
		if(!fearTail.tailFromCeiling)
		{
			myAnimator.SetTrigger("attack");
			myAnimator.SetFloat("attackIndex", attackIndex);
		}
	}
		
	public void GoToRepell()
	{
		if(!fearTail.tailFromCeiling)
		{
			// Stays true until FinishRepell runs; FearEvents.RepellEnds calls it.
			isRepelling = true;
			myAnimator.SetTrigger("repell");
		}
	}

	public void FinishRepell()
	{
		isRepelling = false;
	}


	public void GoToImmediateDeath()
	{
		if(!fearTail.tailFromCeiling)
		{
			myAnimator.SetTrigger("immediateDeath");
		}
	}
		
	/// <summary>
	/// After the delay the body is frozen: velocity zeroed, made kinematic and its 2D colliders
	/// disabled before the tail switches to its inkularity state.
	/// </summary>
	public IEnumerator GoToInkularity(float waitTime,  float side)
	{
		yield return new WaitForSeconds(waitTime);

		thisRigidBody.velocity  = Vector2.zero;
		myAnimator.SetTrigger("inkularity");
		myAnimator.SetFloat("inkularity_side", side);

		thisRigidBody.isKinematic = true;
		thisRigidBody.velocity = Vector3.zero;
		thisRigidBody.angularVelocity = 0f;
		ColliderManager.EnableAll2DColliders(thisTransform, false);

		fearTail.TransitionToINKULARITY();
	}

	public void OnInkularityOver()
	{
		// Parks the body at the shared inactive position before disabling it.
		thisTransform.position = World.inactiveMonstersPosition;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Acts only on the first frame after leaving another state, and screams only if the return
	/// timer has not started.
	/// </summary>
	private void StopFollowingHero()
	{
		if(moveState != MoveState.DONT_MOVE)
		{
			moveState = MoveState.DONT_MOVE;
			if(returnToSourceTimer == 0)
				GoToScream();
		}
	}

	private void ResetTimer()
	{
		if(returnToSourceTimer != 0)
		{
			returnToSourceTimer = 0;
		}
	}

	/// <summary>
	/// Always returns 2.5, so callers compare the accumulated value against this cap.
	/// </summary>
	private float ReturnToSourceTimer()
	{
		float waitTime = 2.5f;

		if(returnToSourceTimer != waitTime)
		{
			returnToSourceTimer = Mathf.Clamp(returnToSourceTimer + Time.fixedDeltaTime, 0, waitTime);
		}

		return waitTime;
	}

	private void ReturnToSource()
	{
		Vector3 currentPosition = thisTransform.position;

		// Left of source the body steps right at moveAwayFromHeroSpeed per second (5 in boss mode,
		// about 0.083 per frame at 60 fps); otherwise it eases toward source + 2 by a deltaTime
		// fraction each frame.
		if(currentPosition.x < source)
		{
			currentPosition.x += moveAwayFromHeroSpeed * Time.deltaTime;
		}
		else
		{
			currentPosition.x = Mathf.Lerp(currentPosition.x, source + 2f, Time.deltaTime); // needed for desync due to framerate issue
		}

		thisTransform.position = currentPosition;
	}

	/// <summary>
	/// Mirrors localScale x, sets boss speeds and makes the body kinematic, so movement comes only
	/// from the velocity and position writes in this class.
	/// </summary>
	public void OnSpawned(FenrirFight fenrirFight)
	{
		fenrirFight.OpenGates();

		// reverse scale to faceLeft
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector2(-scale.x, scale.y);
		bossFightFear = true;
		moveAwayFromHeroSpeed = 5;
		moveTowardsHeroSpeed = 45;
		thisRigidBody.isKinematic = true;
		thisRigidBody.velocity = Vector3.zero;
		thisRigidBody.angularVelocity = 0f;
		source = thisTransform.position.x;
		bossUnderground = fenrirFight.fenrirSmashOrUndergroundAttack.underground;
	}

	public void OnTeleporting()
	{
		// required from EndFightMonsterInterface
	}

	/// <summary>
	/// Only x of the teleporter is kept; MoveTowardsHero still takes y from the hero.
	/// </summary>
	public void GoToTeleporter(Transform newTargetTransform)
	{
		goToTeleporter = true;
		teleporterPosition = newTargetTransform.position.x;
		moveState = MoveState.MOVE_TOWARDS_HERO;
		moveTowardsHeroSpeed = 60;
	}

	public void ActivateLeverColliders()
	{
		// required from EndFightMonsterInterface
	}
		
	public void TeleportingStarted()
	{
		// required from EndFightMonsterInterface
	}

	public void JumpAwayNotAllowed()
	{
		// required from EndFightMonsterInterface
	}

	public bool JumpedAway()
	{
		// required from EndFightMonsterInterface
		return false;
	}

	public enum MoveState
	{
		MOVE_TOWARDS_HERO,
		MOVE_AWAY_FROM_HERO,
		DONT_MOVE
	}
}
