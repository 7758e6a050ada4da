/*
 * Drives one 2D monster that drops from above, lands, scans for the hero with an eye ray and walks
 * toward it. It either roars the hero to death when the hero is airborne or off solid ground, or
 * kills the hero outright at a fixed cinematic spot. Update dispatches on a priority of state
 * flags (falling in, then looking at the hero, then being smashed), and FixedUpdate detects the
 * landing. Tagged trigger zones switch the monster into scripted reactions such as jumping away,
 * attacking a muse, falling, breaking a wall or boss behaviour. In a Fenrir boss fight, a monster
 * that jumped away is dropped again above the hero once the hero is back on the platform.
 */
using UnityEngine;
using myClasses;
using System.Collections;
using System.Collections.Generic;

public class DoomMonster : MonoBehaviour, EndFightMonsterInterface
{

	/// <summary>
	/// Read only in LookAtHero, where a value of 2 shrinks the monster-to-monster reaction distance
	/// from 8.5 to 7.5.
	/// </summary>
	public int doomIndex;

	public Transform thisTransform;
	public Transform heroTransform;
	/// <summary>
	/// Fetched lazily in both Start and MakeKinematic, because Awake can reach MakeKinematic
	/// through ActivateInstantly before Start has run.
	/// </summary>
	private Rigidbody2D thisRigidBody;

	public Animator animator;
	public LayerMask lookAtLayerMask;
	public Transform eyes;

	public Transform cinematicHero;

	public float walkSpeed;
	public BoxCollider2D[] triggers;
	public Collider2D[] bodyColliders;

	/// <summary>
	/// While true and looking at the hero, Update rewrites the horizontal velocity every frame
	/// through Walk.
	/// </summary>
	public bool walk;
	private bool attacking;
	/// <summary>
	/// Set once a roar kills the hero; LookAtHero then drags the hero toward screamToDeathPosition
	/// each frame.
	/// </summary>
	private bool blowing;

	public Transform screamToDeathPosition;

	private float normalGravityScale;
	private float fallingInGravityScale;
	public float roarDistance;
	public float killHeroControllsDistance;

	/// <summary>
	/// Guards against starting a second Blow coroutine; ActivateWalk, ForceWalk and StopBlowing
	/// clear it again.
	/// </summary>
	private bool blowStarted;
	/// <summary>
	/// DefineDirection negates x whenever the target lies to the left.
	/// </summary>
	public Vector2 blowForce;
	private bool lookAtHero;

	public bool smashMonster;
	/// <summary>
	/// The trigger that SmashMonster received; Update's smash branch pulls the x position toward
	/// it.
	/// </summary>
	private Transform lerpToTransform;

	public AudioSource[] audioSources;
	public AudioClip[] monsterSounds;

	public GameObject doomJuice;
	private bool doomJuiceInstantiated;
	private Vector3 doomJuicePosition;

	/// <summary>
	/// Set when a reaction trigger takes over. While true, SwitchDoomReaction ignores further
	/// triggers, GoToIdle keeps the current velocity, and other monsters read it in LookAtHero.
	/// </summary>
	private bool stopWalking;

	/// <summary>
	/// -1 for left, 1 for right, 0 while undecided; while falling in, Update calls DefineDirection
	/// until it is non-zero.
	/// </summary>
	private int direction;

	public bool doomFallingIn;
	private bool doomTouchedGround;
	private bool landAnimationPlaying;
	public bool makeKinematicWhenGrounded;

	/// <summary>
	/// Gates CheckDistanceToHero; BreakWallAgain keeps looping as long as it stays false.
	/// </summary>
	private bool doomMonsterActive;

	/// <summary>
	/// Tag of the last object the eye ray hit; a miss keeps the previous tag.
	/// </summary>
	private string lookAtObjectTag;
	private string[] groundTypes;

	public bool doomIsFalling;
	private bool jumpAway;
	/// <summary>
	/// ActivateWalk's first call only sets this flag; walking starts on a later call.
	/// </summary>
	public bool walkAfterLanding;

	public bool knockoutHero;
	public float heroKnockoutReactionTime;

	public GameObject muse;
	Trigger triggerScript;
	public GameObject triggerObject;

	public bool activateInstantly;

	public AudioVolumes doomAmbientAudio;

	public bool bossFightDoom;

	/// <summary>
	/// Assigned only in OnSpawned; HeroIsInTunnel and HeroIsOnPlatform dereference it, so they
	/// apply to boss-fight monsters only.
	/// </summary>
	FenrirFight myFenrirFight;

	bool teleportingStarted;

	/// <summary>
	/// The last letter or lever the monster touched; TeleportingStarted re-enables its colliders.
	/// </summary>
	Transform leverTransform;

	bool jumpAwayAllowed;

	/// <summary>
	/// Value sent to the animator's "breakWallAnimation" integer; GoToBreakWall puts both fields
	/// back to 2.
	/// </summary>
	int mAnimationIndexBreakWall = 2;	// starts with 3th index
	int mLastAnimationBreakWall = 2;
	Coroutine mBreakWallRoutine;

	public bool afterGarmrBuildUpDoom;

	/// <summary>
	/// Set by the two killing methods so that Update does not force idle on a death this monster
	/// caused.
	/// </summary>
	bool mKillingHero;

	/// <summary>
	/// Recorded on each accepted reaction trigger; ChangeBreakWallAnimationIndex narrows its random
	/// range when it is the agro reaction.
	/// </summary>
	private MonsterReactionSwitch.MonsterReaction actualMonsterReaction;
	
	
	void Awake()
	{
		// Activating here, before Start, matters: Start sees activateInstantly true and so does
		// not reset the active, looking, walking and direction state.
		if(afterGarmrBuildUpDoom == true)
		{
			ActivateInstantly();
		}
	}

	void Start ()
	{
		if(thisTransform == null)
		{
			thisTransform = transform;
		}
		if(thisRigidBody == null)
		{
			thisRigidBody = GetComponent<Rigidbody2D>();
		}

		attacking = false;
		blowing = false;

		// These assignments overwrite any values set on the public fields in the inspector.
		walkSpeed = 6.0f;

		normalGravityScale = 3.0f;
		fallingInGravityScale = 60.0f;
		// Falls with gravity 60 until LandMonster switches to the normal scale of 3.
		thisRigidBody.gravityScale = fallingInGravityScale;

		roarDistance = 9.0f;
		killHeroControllsDistance = 4.5f;

		blowStarted = false;
		smashMonster = false;
		blowForce = new Vector2(50.0f, 90.0f);

		audioSources = GetComponents<AudioSource>();

		doomJuiceInstantiated = false;
		doomJuicePosition = Vector3.zero;
		// The juice spawns 0.15 below the spawn height unless LerpTo overwrites the position
		// first.
		doomJuicePosition.y = thisTransform.position.y - 0.15f;

		stopWalking = false;

		doomFallingIn = false;
		doomTouchedGround = false;
		landAnimationPlaying = false;

		// An instantly activated monster keeps the state ActivateInstantly already gave it.
		if(activateInstantly == false)
		{
			doomMonsterActive = false;
			lookAtHero = false;
			walk = false;
			direction = 0;
		}
		
		makeKinematicWhenGrounded = false;

		lookAtObjectTag = "";
		groundTypes = new string[3] {"ground", "ice", "letter"};

		if(activateInstantly)
		{
			doomIsFalling = false;
		}
		else
		{
			doomIsFalling = true;
		}
		jumpAway = false;
		walkAfterLanding = false;

		heroKnockoutReactionTime = 0.0f;

		muse = null;
		triggerScript = null;

		teleportingStarted = false;
		leverTransform = null;

		jumpAwayAllowed = true;
	}
	
	/// <summary>
	/// Letters and levers get their colliders switched off so the monster doesn't retrigger them
	/// every frame. Levers come back after 2 seconds and inactive levers after 1 second; reaction
	/// zones are routed to SwitchDoomReaction.
	/// </summary>
	void OnTriggerEnter2D(Collider2D trigger)
	{
		switch(trigger.tag)
		{
		  	case "letter":
				if(teleportingStarted == false)
				{
				  GetLeverTransform(trigger.transform);

				  if(trigger.transform.GetComponent<LetterBehaviour>())
				  {
				    throwLetter(trigger);
				  }
				  
				  // Colliders are disabled even when the object has no LetterBehaviour.
				  ColliderManager.EnableAll2DColliders(trigger.transform, false);
				}

				// This lever check also runs while teleporting, so a lever's colliders come back 2
				// seconds later regardless.
				if(trigger.transform.GetComponent<Lever>())
				{

				  	StartCoroutine(Wait.CallMethod(2.0f, ()=> {
				    	ColliderManager.EnableAll2DColliders(trigger.transform, true);
				  	}));
				}
			  	
			  	break;
			case "inactive_lever":

				GetLeverTransform(trigger.transform);
				ColliderManager.EnableAll2DColliders(trigger.transform, false);

				StartCoroutine(Wait.CallMethod(1.0f, ()=> {
		    		ColliderManager.EnableAll2DColliders(trigger.transform, true);
		  		}));
		  		break;
			case "monster_reaction":

		  		SwitchDoomReaction(trigger.GetComponent<MonsterReactionSwitch>());
			  	break;

		  default:
			  break;
		}
	}

	/// <summary>
	/// Only monsters that must fall in check for ground; ResetDoom clears activateInstantly, so a
	/// monster that is dropped again checks too.
	/// </summary>
	void FixedUpdate ()
	{
		if(activateInstantly == false)
		{
			CheckTouchDown();
		}
	}

	/// <summary>
	/// Nothing runs while the menu is open. When a hero dies, every monster except its killer goes
	/// idle.
	/// </summary>
	void Update ()
	{

		if (Menu.menuActive == false) {

			GetHero ();

			if (HeroController.heroDied && mKillingHero == false) {
				GoToIdle ();
			}

			if (heroTransform) {
				if (doomMonsterActive && teleportingStarted == false) {
					CheckDistanceToHero ();
				}
			
				if (doomFallingIn) {

					if (direction == 0) {
						DefineDirection (heroTransform);
					}

					// The body must be dynamic while falling in so gravity can pull it down;
					// BombMonster adds a small extra downward shift.
					if (thisRigidBody.isKinematic) {
						thisRigidBody.isKinematic = false; }

					// Once CheckTouchDown sets doomTouchedGround, LandMonster runs a single time
					// because it sets landAnimationPlaying.
					if (!doomTouchedGround) {
						BombMonster (1.0f); }
					else if (!landAnimationPlaying) {
						LandMonster (); }
			
				} else if (lookAtHero) {
			
					LookAtHero ();

					if (walk && teleportingStarted == false && !HeroController.heroDied) {
						Walk (); 
					}

				} else if (smashMonster) {
					LerpTo (lerpToTransform); 
				}

				// A boss monster that jumped away reappears above the hero as soon as the hero
				// stands on the platform outside the tunnel.
				if (bossFightDoom && teleportingStarted == false && jumpAway == true && HeroIsOnPlatform()) {
					ResetDoomAtPosition(heroTransform, false);
				}
			}

		}
	}

	public bool IsKillingHero()
	{
		return mKillingHero;
	}
	
	/// <summary>
	/// Stops and roars, then after waitTime freezes the body and disables its colliders; one second
	/// later it parks the monster and deactivates it.
	/// </summary>
	public IEnumerator GoToInkularity(float waitTime, float side)
	{
		StopWalking();
		GoToIdle();
		doomMonsterActive = false;
		PlayRoarAnimation(true);
		
		
		yield return new WaitForSeconds(waitTime);
		
		thisRigidBody.velocity = Vector2.zero;
		
		thisRigidBody.isKinematic = true;
		thisRigidBody.velocity = Vector3.zero;	
		thisRigidBody.angularVelocity = 0.0f;

		ColliderManager.EnableAll2DColliders(thisTransform, false);

		yield return new WaitForSeconds(1.0f);
		
		OnInkularityOver();
	}
	
	public void OnInkularityOver()
	{
		// The monster is moved to the shared inactive position before the object is switched off.
		thisTransform.position = World.inactiveMonstersPosition;
		gameObject.SetActive(false);
	}

//-----------------------------------------------------------------------------

	void GetHero()
	{
		// Caches the hero once; it fetches again if the cached transform has been destroyed.
		if(World.hero && !heroTransform)
		{
			heroTransform = World.hero.transform;
		}
	}

	void MakeKinematic()
	{
		if(thisRigidBody == null)
		{
			thisRigidBody = GetComponent<Rigidbody2D>();
		}

		thisRigidBody.isKinematic = true;
		thisRigidBody.velocity = Vector3.zero;	
		thisRigidBody.angularVelocity = 0.0f;
	}


	/// <summary>
	/// Snaps the monster onto the ground by casting a ray that starts above it by the circle
	/// collider's offset.x plus its radius, with length diameter + 1. For example, radius 1 and
	/// offset.x 0.5 give a start 1.5 above and a length of 3. bodyColliders[1] must be a
	/// CircleCollider2D or the cast throws.
	/// </summary>
	void GetGroundHitPoint()
	{
		CircleCollider2D groundCollider = (CircleCollider2D)bodyColliders[1];
		Vector3 rayStartPoint = thisTransform.position;
		rayStartPoint.y += groundCollider.offset.x + groundCollider.radius;
		Vector3 newMonsterPosition = Rays.RayHitPoint(rayStartPoint, thisTransform.position, groundCollider.radius*2 + 1.0f, World.staticGroundLayer, false);		
		
		thisTransform.position = newMonsterPosition;
		
		thisRigidBody.velocity = Vector3.zero;

		if(makeKinematicWhenGrounded == true)
		{
			MakeKinematic();
		}
	}

	void CheckTouchDown()
	{
		// The flag makes the ground check succeed once per fall; the probe starts 6.5 above the
		// pivot, from GroundRayPosition.
		if(!doomTouchedGround && Rays.GroundCheck(GroundRayPosition(), 1.65f, 9.0f, World.staticGroundLayer))
		{
			doomTouchedGround = true;
			GetGroundHitPoint();
		} 
	}

	Vector3 GroundRayPosition()
	{
		Vector3 rayPosition = thisTransform.position;
		rayPosition.y += 6.5f;
		return rayPosition;
	}

	/// <summary>
	/// Called by name through Wait.CallMethod, 0.5 seconds after Activate.
	/// </summary>
	void DoomFallingIn()
	{
		doomFallingIn = true;
	}

	void Activate()
	{
		doomMonsterActive = true;
		StartCoroutine(Wait.CallMethod(0.5f, "DoomFallingIn", gameObject));
	}

	/// <summary>
	/// With speed 1 the monster sinks an extra 1 unit per second on top of physics.
	/// </summary>
	void BombMonster(float speed)
	{
		Vector3 position = thisTransform.position;
		position.y -= Time.deltaTime*speed;
		thisTransform.position = position;
	}

	void LandMonster()
	{

		doomIsFalling = false;
		MainCamera.ShakeCamera(0.05f, 0.001f);
		animator.SetTrigger("doom_landing");
		
		landAnimationPlaying = true;
		
		thisRigidBody.gravityScale = normalGravityScale;
	}

	/// <summary>
	/// Assigns thisTransform itself because this can run before Start has cached it.
	/// </summary>
	void InstantiationFlip()
	{
		thisTransform = transform;
		Flip(-1);
	}

	/// <summary>
	/// Writes exactly ±1 to scale x, dropping any other magnitude; DoomIsFacingRight relies on the
	/// exact value -1.
	/// </summary>
	void Flip(int direction)
	{
		Vector3 monsterScale = thisTransform.localScale;
		monsterScale.x = direction;
		thisTransform.localScale = monsterScale;
	}

	/// <summary>
	/// Target to the left gives direction -1 with scale 1; otherwise, equal x included, direction 1
	/// with scale -1. So scale -1 means facing right.
	/// </summary>
	public void DefineDirection(Transform targetTransform)
	{
		if(targetTransform.position.x < thisTransform.position.x)
		{
			direction = -1;
			blowForce.x *= direction;
			Flip(1);
		}
		else
		{
			Flip(-1);
			direction = 1;
		}
	}

	public void ActivateLookAtHero()
	{
		doomFallingIn = false;
		lookAtHero = true;
	}
	

	/// <summary>
	/// The letter is thrown toward the side the monster is heading: left for a negative direction,
	/// right otherwise, 0 included.
	/// </summary>
	void throwLetter(Collider2D collider)
	{
		LetterBehaviour letterBehaviour = collider.GetComponent<LetterBehaviour>();

		if(direction < 0)
		{
	  		letterBehaviour.ThrowLetterLeft();	
		}
		else
		{
	  		letterBehaviour.ThrowLetterRight();	
		}
	}


	/// <summary>
	/// Only the horizontal velocity is zeroed, so the monster keeps falling.
	/// </summary>
	void StopWalking()
	{
		walk = false;

		Vector3 firstRigidBodyVelocity = thisRigidBody.velocity;
		firstRigidBodyVelocity.x = 0.0f;
		thisRigidBody.velocity = firstRigidBodyVelocity;
	}

	/// <summary>
	/// Ignored once the hero is dead or after a jump away. The first accepted call only arms
	/// walkAfterLanding; later calls start walking and clear blowStarted so a new roar can begin.
	/// </summary>
	public void ActivateWalk()
	{
		if(HeroController.heroDied || jumpAway) 
		{
			return;
		}

		if(walkAfterLanding == false)
		{
			walkAfterLanding = true;
		}
		else
		{
				if(HeroController.heroDied == false)
				{
					walk = true;
					blowStarted = false;
				}
		}
	}

	void AttackHero()
	{
		attacking = true;
	}
	
	/// <summary>
	/// While stopWalking is set, walk and velocity stay as they are so a scripted reaction isn't
	/// cancelled, but the idle animation bool is still set.
	/// </summary>
	public void GoToIdle()
	{
		if(stopWalking == false)
		{
			walk = false;
			attacking = false;
			thisRigidBody.velocity = Vector3.zero;
		}

		if(animator)
		{
			animator.SetBool("idle", true);
		}
	}

	bool Idle(bool idle)
	{
		return idle;
	}

	void DoomToDoomReaction(bool reaction)
	{
		animator.SetBool("doom_to_doom_walk_reaction", reaction);
	}
	
	void AgroIdles(bool condition)
	{
		animator.SetBool("agro_idles", condition);
	}

	/// <summary>
	/// Moves the hero's x toward the scream position by a fraction Time.deltaTime*speed of the gap;
	/// with speed 2 at 60 fps that is about 3.3% per frame.
	/// </summary>
	void LerpHero(float speed)
	{
		Vector3 heroPosition = heroTransform.position;
		heroPosition.x = Mathf.Lerp(heroTransform.position.x, screamToDeathPosition.position.x, Time.deltaTime*speed); 
		World.myHeroController.thisTransform.position = heroPosition;
	}


	void LookAtHero()
	{
		if(!World.hero)
		{
			return;
		}


		// The monster's own first trigger is switched off during the cast so the ray isn't stopped
		// by it.
		triggers[0].enabled = false;
		// The ray aims 0.5 above the hero's pivot, with a tiny x offset along the walking
		// direction.
		Transform hittedTransform = Rays.RayHit(eyes.position, heroTransform.position + new Vector3(direction*0.001f, 0.5f, 0.0f), 100.0f, lookAtLayerMask, true);
		triggers[0].enabled = true;
		
		if(hittedTransform != null)
		{
			if(hittedTransform.tag == "Player")
			{
				if(HeroController.heroDied == false)
				{
					// Seeing a live hero switches on attacking, which CheckDistanceToHero
					// requires.
					AttackHero();
				}
				else if(stopWalking == true)
				{
					if(blowStarted == false && HeroController.heroDied == false)
					{
						StopWalking();
						GoToIdle();
					}	
				}

				if(blowing == true)
				{
					LerpHero(2.0f);
				}
			}
			else if(hittedTransform.tag == "monster" && bossFightDoom == false)
			{
				float hittedTransformDistance = Vector3.Distance(thisTransform.position, hittedTransform.position);
				float doomdoomReactionDistance = 8.5f;
				if(doomIndex == 2)
				{
					doomdoomReactionDistance = 7.5f;
				}
				if(hittedTransformDistance < doomdoomReactionDistance && walk == true)
				{
					walk = false;

					// If the monster ahead has already stopped for a reaction, this one stops for
					// good too, because it sets its own stopWalking and plays agro idles.
					if(hittedTransform.GetComponent<DoomMonster>().stopWalking == false)
					{
						DoomToDoomReaction(true);						
					}
					else
					{
						stopWalking = true;
						AgroIdles(true);
					}
				}
				else if(hittedTransformDistance > doomdoomReactionDistance + 1.0f && walk == false)
				{
					DoomToDoomReaction(false);
				}
			}
			else if(hittedTransform.tag == "stone")
			{
				if(attacking == true)
				{
					GoToIdle();	
				}
			}
			
			lookAtObjectTag = hittedTransform.tag;
		}
	}

	/// <summary>
	/// Gives the second roar 0.4 seconds after "roar_begin", together with the idle bool.
	/// </summary>
	IEnumerator SeconRoarAnimation(string secondRoar, bool idleAfterScream)
	{
		yield return new WaitForSeconds(0.4f);
		animator.SetTrigger(secondRoar);
		animator.SetBool("idle", idleAfterScream);
	}

	void PlayRoarAnimation(bool idleAfterScream)
	{
		animator.SetTrigger("roar_begin");
		StartCoroutine(SeconRoarAnimation("roar", idleAfterScream));
	}

	/// <summary>
	/// With walkSpeed 6 the monster moves 6 units per second along direction and keeps its vertical
	/// velocity; direction 0 leaves it standing.
	/// </summary>
	void Walk()
	{
		Vector2 walkingVelocity = new Vector2(walkSpeed*direction, thisRigidBody.velocity.y);
		thisRigidBody.velocity = walkingVelocity;
	}
	

	/// <summary>
	/// The global death flag is set first so other monsters and the walk logic stop at once; the
	/// hero is turned, made heavier with gravity 30, and its kill sequence is started.
	/// </summary>
	void ScreamHeroToDeath(HeroController heroController)
	{	
	  	HeroController.heroDied = true;
		
		heroController.Flip(-direction);
		
		heroController.thisRigidBody.gravityScale = 30.0f;
		
		GoToIdle();
		
		StartCoroutine(heroController.KillHero("doom_death", 5.0f, 1.0f, (int)HeroController.JumpValues.ON_TIME, (int)HeroController.JumpValues.ON_TIME, 1.4f, true));

		mKillingHero = true;
	}

	/// <summary>
	/// Random.Range(0, 2) on ints yields 0 or 1 for the kill animation. The hero is snapped to
	/// cinematicHero, its movement blocked and its sprites hidden at the end of the frame.
	/// </summary>
	void DestroyHero(HeroController heroController)
	{

		animator.SetTrigger("destroy_hero");
		animator.SetInteger("destroy_hero_index", UnityEngine.Random.Range(0, 2));

		HeroController.heroDied = true;

		heroController.Flip(-direction);
		
		GoToIdle();
		
		StartCoroutine(heroController.KillHero("idle", 5.0f, 1.0f, (int)HeroController.JumpValues.NONE, (int)HeroController.JumpValues.ON_TIME, 0.9f, false));

		mKillingHero = true;

		heroController.blockMovent = true;
		heroController.transform.position = cinematicHero.position;
		StartCoroutine(heroController.HideHeroSpritesAtEndFrame(true));
	}
	

	/// <summary>
	/// True only when the hero's ground tag is one of "ground", "ice" or "letter".
	/// </summary>
	bool HeroIsStandingOnGround(HeroController heroController)
	{
		bool isStandingOnGround = false;

		foreach(string groundType in groundTypes)
		{
			if(heroController.groundTag == groundType)
			{
				isStandingOnGround = true;
				break;
			}
		}

		return isStandingOnGround;
	}

	/// <summary>
	/// Smash and death are checked again after the wait because either can change during it. A hero
	/// hanging on a cliff is made to let go instead of being killed.
	/// </summary>
	IEnumerator Blow(float waitTime, HeroController heroController, float distanceToHero)
	{
		
		yield return new WaitForSeconds(waitTime);
		
		if(smashMonster == false && HeroController.heroDied == false)
		{
			animator.SetTrigger("roar");
			
			if(heroController.HeroIsCliffHanging())
			{
				heroController.ForceLetGoOffCliff();
			}
			else
			{
				blowing = true;
				
				ScreamHeroToDeath(heroController);
				
				thisRigidBody.isKinematic = true;
				thisRigidBody.velocity = Vector3.zero;	
				thisRigidBody.angularVelocity = 0.0f;
			}
		}
	}

	/// <summary>
	/// The 0.4-second delay matches the gap between "roar_begin" and "roar" used in
	/// SeconRoarAnimation.
	/// </summary>
	void StartBlowing(HeroController heroController, float distanceToHero)
	{
		walk = false;
		
		animator.SetTrigger("roar_begin");
		
		StartCoroutine(Blow(0.4f, heroController, distanceToHero));

	}

	/// <summary>
	/// After the wait, the hero's blow state ends and it drifts back at its walking speed. The
	/// monster resumes walking unless a reaction locked it, in which case only blowStarted is
	/// cleared.
	/// </summary>
	IEnumerator StopBlowing(float waitTime, HeroController heroController)
	{
		yield return new WaitForSeconds(waitTime);

		heroController.blowingHeroAway = false;


		
		heroController.horizontalSpeedAtJump = -heroController.walkingSpeed;
		
		if(stopWalking == false)
		{
			ActivateWalk();
		}
		else
		{
			blowStarted = false;
		}
	}

	void CheckDistanceToHero()
	{
      
		// Runs only if the eye ray's last hit was the hero.
		if(World.hero != null && lookAtObjectTag == "Player")
		{
			HeroController heroController = heroTransform.GetComponent<HeroController>();
			
			float distanceToHero = Vector3.Distance(thisTransform.position, heroTransform.position);
			
			if(HeroController.heroDied == false && attacking == true)
			{
				
				// The hero is roared at when it is airborne, or grounded on a surface outside
				// groundTypes, and closer than roarDistance (9, or 50 after a boss reaction). For
				// example, an airborne hero at 8 is roared at; at 10 nothing happens.
				if((heroController.heroIsgrounded == false || (heroController.heroIsgrounded == true && !HeroIsStandingOnGround(heroController)))
					&& distanceToHero < roarDistance && blowStarted == false)
				{
					blowStarted = true;
					StartBlowing(heroController, distanceToHero);
				}
				else if(HeroIsStandingOnGround(heroController))
				{
					
					// A hero standing on solid ground is killed only within 0.2 on x of the
					// cinematic kill spot.
					if(Mathf.Abs(heroController.transform.position.x - cinematicHero.position.x) < 0.2f)
					{
						DestroyHero(heroController);
						
						
						thisRigidBody.isKinematic = true;
						thisRigidBody.velocity = Vector3.zero;	
						thisRigidBody.angularVelocity = 0.0f;
						StopWalking();
						
					}
				}
				
				
			}
			
			
			// Within 4.5 the hero gets a virtual wall flag on the side where the monster stands;
			// beyond that both flags are cleared. At equal x neither flag is set.
			if(distanceToHero < killHeroControllsDistance)
			{
				if(heroTransform.position.x < thisTransform.position.x)
				{
					heroController.virtualWallRight = true;
				}
				else if(heroTransform.position.x > thisTransform.position.x)
				{
					heroController.virtualWallLeft = true;
				}
			}
			else
			{
				if(heroController.virtualWallRight == true || heroController.virtualWallLeft == true)
				{
					heroController.virtualWallRight = false;
					heroController.virtualWallLeft = false;
				}
			}
		}
	}



	/// <summary>
	/// Called by name 2 seconds after a smash, to park the monster far below the level.
	/// </summary>
	void RepositionMonster()
	{
		thisTransform.position = new Vector3(0, -100, 0);
	}

	void ActivateInactiveTriggers()
	{
		// Untagging keeps later searches from finding these objects again; each one must carry a
		// Collider2D.
		foreach(GameObject trigger in GameObject.FindGameObjectsWithTag("inactive_trigger"))
		{
			trigger.tag = "Untagged";
			trigger.GetComponent<Collider2D>().enabled = true;
		}
	}

	void BodyColliders(bool condition)
	{
		foreach(Collider2D collider in bodyColliders)
		{
			collider.enabled = condition;
		}
	}

	/// <summary>
	/// Clearing lookAtHero matters because Update checks it before smashMonster; the smash branch
	/// then pulls x toward the trigger each frame.
	/// </summary>
	public void SmashMonster(Collider2D trigger)
	{
		doomMonsterActive = false;
		lerpToTransform = trigger.transform;

		thisRigidBody.isKinematic = true;
		thisRigidBody.velocity = Vector3.zero;	
		thisRigidBody.angularVelocity = 0.0f;

		smashMonster = true;
		lookAtHero = false;

		animator.SetTrigger("smash");

		BodyColliders(false);

		StartCoroutine(Wait.CallMethod(2.0f, "RepositionMonster", gameObject));

		ActivateInactiveTriggers();
	}


	void InstantiateDoomJuice()
	{
		GameObject juice = Instantiate(doomJuice, doomJuicePosition, Quaternion.identity) as GameObject;
		// Parented beside the monster and registered for removal when the hero dies.
		juice.transform.parent = thisTransform.parent;
		World.destroyOnDeathAdditionalGameObjects.Add(juice);
	}

	public void LerpTo(Transform center)
	{
		Vector3 newDoomPosition = thisTransform.position;
		// A factor of Time.deltaTime*10 closes about a sixth of the gap per frame at 60 fps.
		newDoomPosition.x = Mathf.Lerp(newDoomPosition.x, center.position.x, Time.deltaTime*10.0f);

		thisTransform.position = newDoomPosition;

		// The juice is scheduled once, 0.5 seconds later, at the trigger's x and the current
		// height.
		if(!doomJuiceInstantiated)
		{
			doomJuiceInstantiated = true;
			
			doomJuicePosition.x = center.position.x;
			doomJuicePosition.y = newDoomPosition.y;

			StartCoroutine(Wait.CallMethod(0.5f,"InstantiateDoomJuice", gameObject));
		}
	}

	IEnumerator Scratch()
	{
		// Keeps scratching every 7 to 10 seconds while the monster is not attacking and last saw a
		// stone; otherwise the chain ends.
		yield return new WaitForSeconds(UnityEngine.Random.Range(7.0f, 10.0f ));

		if(attacking == false)
		{
			if(lookAtObjectTag == "stone")
			{
				animator.SetTrigger("scratch");

				StartCoroutine(Scratch());
			}
		}
	}

	void GoToDoomFall()
	{
		doomMonsterActive = false;
		animator.SetTrigger("death_fall");
		thisRigidBody.drag = 0.0f;
	}

	void GoToBreakWall()
	{
		doomMonsterActive = false;
		
		animator.SetTrigger("breakWall");

		// The break-wall reaction sets "idleAfterRam" true first, so only ram and agro reactions
		// start the repeating loop. Any running loop is stopped so that only one exists.
		if (!animator.GetBool("idleAfterRam"))
		{
			mAnimationIndexBreakWall = 2;
			mLastAnimationBreakWall = 2;
			if (mBreakWallRoutine != null)
			{
				StopCoroutine(mBreakWallRoutine);
			}
			mBreakWallRoutine = StartCoroutine(BreakWallAgain());	
		}
	}

	/// <summary>
	/// Re-arms the break-wall animation every 0.5 seconds, resetting the index to -1 between hits.
	/// It stops once the monster is active again, as EndDoomJump makes it. Each iteration stores
	/// its successor so StopCoroutine always finds the live one.
	/// </summary>
	IEnumerator BreakWallAgain()
	{
		animator.SetInteger("breakWallAnimation", mAnimationIndexBreakWall);
		animator.SetTrigger("breakWall");

		yield return new WaitForSeconds(0.5f);

		animator.SetInteger("breakWallAnimation", -1);

		if (doomMonsterActive == false)
		{
			mBreakWallRoutine = StartCoroutine(BreakWallAgain());
		}
		else
		{
			mBreakWallRoutine = null;
		}
	}

	private bool DoomAgroReactionTriggered()
	{
		return actualMonsterReaction == MonsterReactionSwitch.MonsterReaction.Doom_Agro_Reaction;
	}

	public void ChangeBreakWallAnimationIndex()
	{
		System.Random rand = new System.Random();

		// Next excludes max. Agro gives Next(1, 2), which is always 1. Otherwise Next(0, 2) picks
		// 0 or 1, and the reroll loop forces alternation, so 0 follows 1 and 1 follows 0; the
		// initial last value of 2 lets the first pick be either.
		int min = DoomAgroReactionTriggered () ? 1 : 0;
		int max = DoomAgroReactionTriggered () ? 2 : 2;

		mAnimationIndexBreakWall = rand.Next (min, max);

		if (max - min > 1) {
			// 2 animations are available
			while (mLastAnimationBreakWall == mAnimationIndexBreakWall) {
				mAnimationIndexBreakWall = rand.Next (min, max);
			}
		}

		mLastAnimationBreakWall = mAnimationIndexBreakWall;
	}

	/// <summary>
	/// Matches when the monster faces the trigger's side and is still approaching it, which means
	/// left of a right-side trigger or right of a left-side one.
	/// </summary>
	private bool OrientationMatches(MonsterReactionSwitch doomReaction)
	{
		return ((doomReaction.TriggerIsOnRight() && DoomIsFacingRight() && thisTransform.position.x < doomReaction.TriggerPositionX())
				|| (doomReaction.TriggerIsOnLeft() && !DoomIsFacingRight() && thisTransform.position.x > doomReaction.TriggerPositionX()));	
	}

	void SwitchDoomReaction(MonsterReactionSwitch doomReaction)
	{
		// The first locking reaction wins, because every lock sets stopWalking. The reaction is
		// recorded even if the ram or agro orientation check fails afterward.
		if(stopWalking == false)
		{	
			actualMonsterReaction = doomReaction.monsterReaction;

			switch(doomReaction.monsterReaction)
			{
				case MonsterReactionSwitch.MonsterReaction.Doom_Jumpaway:
				{
					stopWalking = true;
					lookAtHero = false;
					JumpAway();
					StopWalking();
				}
				break;
				case MonsterReactionSwitch.MonsterReaction.Doom_MuseShield:
				{
					stopWalking = true;
					lookAtHero = false;
					// The muse comes from the trigger's first object and position; the
					// "falling_stones" trigger is captured for the later StrikeRocks call.
					InstantiateMuse(doomReaction);
					StopWalking();
					AttackMuse();
					GetTriggerScript("falling_stones");

					thisRigidBody.isKinematic = true;
					thisRigidBody.velocity = Vector3.zero;	
					thisRigidBody.angularVelocity = 0.0f;
				}
				break;

				case MonsterReactionSwitch.MonsterReaction.Doom_Fall:
				{
					stopWalking = true;
					lookAtHero = false;
					GoToDoomFall();
					StopWalking();
				}
				break;
				case MonsterReactionSwitch.MonsterReaction.Doom_Boss_Reactions:
				{
					CheckTriggerSide(doomReaction);
				}
				break;
				case MonsterReactionSwitch.MonsterReaction.Doom_BreakWall_Reaction:
				{
					// Forces rightward motion and re-enables physics with the normal gravity of 3.
					// "idleAfterRam" is set before GoToBreakWall so the repeat loop doesn't start.
					direction = 1;
					walkAfterLanding = true;
					knockoutHero = true;
					animator.SetBool("normal", true);
					animator.SetTrigger("walk");
					teleportingStarted = false;
					GetComponent<Rigidbody2D>().isKinematic = false;
					GetComponent<Rigidbody2D>().gravityScale = 3.0f;
					transform.Find("Doom_Monster/Doom_New_animation/FallingCollider").gameObject.SetActive(true);
					animator.SetBool("idleAfterRam", true);
					GoToBreakWall();
					lookAtHero = false;
					StopWalking();

				}
				break;
				case MonsterReactionSwitch.MonsterReaction.Doom_Ram_Reaction:
				case MonsterReactionSwitch.MonsterReaction.Doom_Agro_Reaction:
				{
					if (OrientationMatches(doomReaction)) 
					{
						animator.SetBool("idleAfterRam", false);
						lookAtHero = false;
						StopWalking();					
						thisTransform.Find("Doom_Monster/Doom_New_animation/FallingCollider").gameObject.SetActive(true);
						GoToBreakWall();
					}
				}
				break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Moves the root to the animated child's pose so movement done by the animation becomes real.
	/// Setting the monster active again ends the BreakWallAgain loop.
	/// </summary>
	public void EndDoomJump ()
	{
		doomIsFalling = false;
		lookAtHero = true;
		stopWalking = false;
		thisTransform.position = transform.Find("Doom_Monster/Doom_New_animation").transform.position;
		thisTransform.rotation = transform.Find("Doom_Monster/Doom_New_animation").transform.rotation;
		thisTransform.Find("Doom_Monster/Doom_New_animation/FallingCollider").gameObject.SetActive(false);
		animator.ResetTrigger ("breakWall");
		doomMonsterActive = true;
		ActivateLookAtHero();
		teleportingStarted = false;
	}

	void AttackMuse()
	{
		Debug.Log("Monster attacks Muse");
		animator.SetBool("attack_muse", true);
		// Since "attack_muse" was just set, this always picks one of two blend-tree variants.
		RandomIndex1(2);
	}

	public void RandomIndex1(int targetBlendTreeAnimationCount)
	{
		if(animator.GetBool("agro_idles") || animator.GetBool("attack_muse"))
		{
			// Acts only while agro idles or muse attack are on.
			RandomIndex(1, targetBlendTreeAnimationCount);
		}
	}
	
	public void GetTriggerObject(string objectTag)
	{
	  triggerObject = GameObject.FindGameObjectWithTag(objectTag);
	}

	/// <summary>
	/// Takes the Trigger on the tagged object's first child, then untags the object so the next
	/// search skips it; a missing object throws.
	/// </summary>
	public void GetTriggerScript(string objectTag)
	{
	  GetTriggerObject(objectTag);
	  triggerScript = triggerObject.transform.GetChild(0).GetComponent<Trigger>();
	  triggerObject.tag = "Untagged";
	}


	/// <summary>
	/// Maps child indexes to positions; HitMuseShield's {8, 9, 11, 24} needs the trigger to have at
	/// least 25 children.
	/// </summary>
	public void StrikeRocks(int[] positionIndexes)
	{
		Transform[] triggerChildren = triggerScript.children;
		Vector3[] positions = new Vector3[positionIndexes.Length];

		for (int i = 0; i < positions.Length; i++) 
		{
			positions[i] = triggerChildren[positionIndexes[i]].position;
		}

		string[] specialTriggerEffects = new string[2] { "stones_debris", "debris_dust" };
	  	triggerScript.StrikeRocks(3, "balance", "cinematic_fall", specialTriggerEffects, positions, "Foreground_Assets", 1);
		
	}

	void ShieldLightning(float intensity, float waitTime)
	{
		Debug.Log("Shield Lightning");
	  	Lightning museLightning = muse.GetComponentInChildren<Lightning>();
	  	// The lightning coroutine runs on this monster, not on the muse.
	  	StartCoroutine(museLightning.StartLightning(waitTime, intensity, 0.1f));  
	}

	public void HitMuseShield()
	{
	  Animator museAnimator = muse.GetComponentInChildren<Animator>();
	  museAnimator.SetTrigger("shield_hit");
	  ShieldLightning(3.0f, 0.0f);
	  MainCamera.ShakeCamera(0.02f, 0.0005f);
	  StrikeRocks(new int[4] {8, 9, 11, 24});
	}

	void InstantiateMuse(MonsterReactionSwitch doomReaction)
	{
		Debug.Log("Instantiating Muse");
	  	muse = Instantiate(doomReaction.instantiationObjects[0], doomReaction.instantiationPositions[0].position, Quaternion.identity) as GameObject; 
	  	World.destroyOnDeathAdditionalGameObjects.Add(muse);
	  	ShieldLightning(4.0f, 1.5f);
	}

	void JumpAway()
	{
		jumpAway = true;
		animator.SetTrigger("jump_away");
		doomMonsterActive = false;

		thisRigidBody.isKinematic = true;
		thisRigidBody.velocity = Vector3.zero;	
		thisRigidBody.angularVelocity = 0.0f;
		
		ColliderManager.EnableAll2DColliders(thisTransform, false);
	}

	public void GoToWalk()
	{
		if(walk == false && blowStarted == false)
		{
			walk = true;
		}
	}

	public void RandomIndex(int randomIndex, int targetBlendTreeAnimationCount)
	{
		int index = UnityEngine.Random.Range(0, targetBlendTreeAnimationCount);
		float indexValue = MyFormulas.MyMath.MinMaxInterpolation(0, targetBlendTreeAnimationCount-1, 0.0f, 1.0f, index);
		animator.SetFloat("random_index_" + randomIndex, indexValue);
	}

	public void ActivateTriggerObject()
	{
		if(triggerObject)
    	{
			Animator triggerObjectAnimator = triggerObject.GetComponent<Animator>();
			triggerObjectAnimator.SetTrigger("activate");
		}
	}

	/// <summary>
	/// Used from Awake and OnSpawned. Leaves the body kinematic and sets direction to 1 without
	/// flipping the sprite.
	/// </summary>
	public void ActivateInstantly()
	{
		activateInstantly = true;

		MakeKinematic();

		animator.SetBool("normal", true);

		doomMonsterActive = true;
		ActivateLookAtHero();
		direction = 1;
	}
	
	public void ForceWalk()
	{
		animator.SetTrigger("walk");
		blowStarted = false;
		GoToWalk();
	}

	IEnumerator OpenGates(FenrirFight fenrirFight)
	{
		yield return new WaitForSeconds(4.0f);
		if(HeroController.heroDied == false)
		{
			fenrirFight.OpenGates();
		}
	}

	/// <summary>
	/// ActivateInstantly runs first, then direction is overridden to -1 and walking is forced. The
	/// body is made dynamic again because ActivateInstantly left it kinematic.
	/// </summary>
	public void OnSpawned(FenrirFight fenrirFight)
	{
		StartCoroutine(OpenGates(fenrirFight));
		ActivateInstantly();

		direction = -1;
		ActivateWalk();
		ForceWalk();

		bossFightDoom = true;
		
		thisRigidBody.isKinematic = false;
		thisRigidBody.gravityScale = normalGravityScale;
		
		myFenrirFight = fenrirFight;
	}

	/// <summary>
	/// After this, a hero found in the tunnel makes the monster scream instead of jumping away.
	/// </summary>
	public void JumpAwayNotAllowed()
	{
		jumpAwayAllowed = false;
	}

	public bool JumpedAway()
	{
		return jumpAway;
	}

	public void GoToTeleporter(Transform newTargetTransform)
	{
		ResetDoomAtPosition(newTargetTransform, true);
	}

	public void OnTeleporting()
	{
		doomMonsterActive = false;
	}

	/// <summary>
	/// Runs once per teleport. While teleportingStarted is set, Update skips distance checks,
	/// walking and the boss reset, and letters are ignored.
	/// </summary>
	public void TeleportingStarted()
	{
		if(teleportingStarted == false)
		{
			teleportingStarted = true;

			ColliderManager.EnableAll2DColliders(thisTransform, false);

			thisRigidBody.isKinematic = true;
			thisRigidBody.velocity = Vector3.zero;	
			thisRigidBody.angularVelocity = 0.0f;
		
			ActivateLeverColliders();
		}
	}

	void GetLeverTransform(Transform myTransform)
	{
		if(leverTransform != myTransform)
		{
			leverTransform = myTransform;
		}
	}

	public void ActivateLeverColliders()
	{
		if(leverTransform)
		{
			ColliderManager.EnableAll2DColliders(leverTransform, true);
		}
	}

	/// <summary>
	/// Called by name one second after ResetDoom finishes.
	/// </summary>
	void DoomMonsterActive()
	{
		doomMonsterActive = true;
	}


	/// <summary>
	/// After 1.2 seconds, restores colliders and restarts the fall-in state. Clearing
	/// activateInstantly makes FixedUpdate detect the landing again, and "normal" switches to
	/// landing variant 2.
	/// </summary>
	IEnumerator ResetDoom(Transform targetTransform, bool teleporting)
	{
		yield return new WaitForSeconds(1.2f);

		ColliderManager.EnableAll2DColliders(thisTransform, true);

		if(teleporting == false)
		{
			stopWalking = false;
		}

		if(animator.GetBool("normal") == true)
		{
			animator.SetBool("normal", false);
			animator.SetInteger("doom_landing_index", 2);
		}
		animator.SetTrigger("reset");
		doomFallingIn = true;
		doomTouchedGround = false;
		landAnimationPlaying = false;
		stopWalking = false;
		doomIsFalling = true;
		activateInstantly = false;
		DefineDirection(targetTransform);

		thisRigidBody.gravityScale = fallingInGravityScale;

		StartCoroutine(Wait.CallMethod(1.0f, "DoomMonsterActive", gameObject));
	}

	void ResetDoomAtPosition(Transform targetTransform, bool teleporting)
	{
		// Clearing jumpAway at once stops Update from triggering another reset every frame during
		// ResetDoom's wait.
		jumpAway = false;
		thisTransform.position = new Vector3(targetTransform.position.x, 
		                                     thisTransform.position.y + 30.0f, 
		                                     0.0f);
		
		StartCoroutine(ResetDoom(targetTransform, teleporting));
	}

	bool DoomIsFacingRight()
	{
		// The exact comparison works because Flip only ever writes ±1.
		return thisTransform.localScale.x == -1;
	}

	bool HeroIsInTunnel()
	{
		return myFenrirFight.fenrirSmashOrUndergroundAttack.underground.ContainsVertically(heroTransform.position.y);
	}

	bool HeroIsOnPlatform()
	{
		return myFenrirFight.platformIntervall.ContainsHorizontally(heroTransform.position.x) && !myFenrirFight.fenrirSmashOrUndergroundAttack.underground.ContainsVertically(heroTransform.position.y);
	}

	/// <summary>
	/// Locks further reactions. A hero in the tunnel makes the monster jump away, or scream if that
	/// is disallowed; otherwise roarDistance grows to 50 so it roars from afar.
	/// </summary>
	void CheckReactionsAccordingToheroPosition()
	{
		stopWalking = true;
		lookAtHero = false;

		if(teleportingStarted == false) 
		{
			if(HeroIsInTunnel()) 
			{
				if (jumpAwayAllowed) 
				{
					JumpAway();
				} 
				else 
				{
					animator.SetBool ("scream", true);
				}

				StopWalking ();
			} 
			else 
			{
				roarDistance = 50.0f;
			}
		}
	}

	void CheckTriggerSide(MonsterReactionSwitch doomReaction)
	{
		// Unlike OrientationMatches, only the facing is compared here, not the monster's position.
		if((doomReaction.triggerSide == MonsterReactionSwitch.TriggerSide.Right && DoomIsFacingRight()) || 
		   (doomReaction.triggerSide == MonsterReactionSwitch.TriggerSide.left && !DoomIsFacingRight()))
		{
	  	   CheckReactionsAccordingToheroPosition();
		}
	}
}
