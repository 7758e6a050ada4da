/*
 * Runs a reusable bullet. Start hides and deactivates it, and ResetBullet readies it again. Update
 * moves it along its local y or toward a target. FixedUpdate raycasts ahead for static ground, and
 * a hit triggers BounceBack: a one-time physics bounce, then a fade after 2 seconds. Touching the
 * hero while deadly kills the hero; the first other contact makes the bullet harmless 0.1 seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class Bullet : MonoBehaviour 
{
	public Transform			myTransform;
	public Rigidbody2D			myRigidBody;
	public SpriteRenderer		mySpriterenderer;

	public bool					shoot;				// true when shoot
	public float				velocity;

	Vector2						collisionForce;
	float						collisionTorque;
	public bool					firsthit;
	public bool 				enableColliders;
	public bool					hideBullet;
	/// <summary>
	/// The point the ray direction is measured from, so CheckWalls looks along the line from this
	/// point through the bullet.
	/// </summary>
	public Vector3				shootPosition;

	Animator					myAnimator;

	public bool					shootAtTarget;
	Transform					target;
	public float 				collisionRayLength;

	/// <summary>
	/// Cleared 0.1 seconds after the first non-player contact, and restored by ResetBullet for the
	/// next shot.
	/// </summary>
	bool						bulletIsDeadly;
	bool						touchedGround;
	public bool					smallBullet;

	void Start () 
	{
		myTransform = transform;
		myRigidBody = GetComponent<Rigidbody2D>();
		mySpriterenderer = myTransform.GetChild(0).GetComponent<SpriteRenderer>();
		myAnimator = GetComponent<Animator>();

		HideBullet(0);
		shoot = false;
		collisionForce = Vector2.zero;
		collisionTorque = 0;
		enableColliders = false;
		hideBullet = false;
		bulletIsDeadly = true;
		touchedGround = false;

		gameObject.SetActive(false);
	}

	void OnCollisionEnter2D(Collision2D thisCollision)
	{
		if(thisCollision.collider.tag == "Player")
		{
			if(bulletIsDeadly)
			{
				shootAtTarget = false;
				gameObject.SetActive(false);
				World.myHeroController.BulletKill();
			}
		}
		else
		{
			// touchedGround makes sure only one harmless timer starts per shot.
			if(!touchedGround)
			{
				StartCoroutine(BulletIsDosile());
				touchedGround = true;
			}
		}
	}

	void FixedUpdate()
	{
		CheckWalls();	
	}
	
	void Update () 
	{ 
		// Target mode takes priority. When shootAtTarget is set but no target exists, the bullet
		// does not move.
		if(shoot && !shootAtTarget)
			Shoot();
		else if(shootAtTarget && target)
			ShootAtTarget();

		if(hideBullet)
			HideBullet();
	}

	IEnumerator BulletIsDosile()
	{
		yield return new WaitForSeconds(0.1f);

		bulletIsDeadly = false;
	}

	public void GoToScaleBullet()
	{
		if(myAnimator)
			myAnimator.SetTrigger("scale");
	}

	public void TargetIs(Transform newTarget)
	{
		target = newTarget;
	}

	/// <summary>
	/// Sets alpha straight to condition, so 0 makes the bullet invisible and 1 fully visible.
	/// </summary>
	public void HideBullet(int condition)
	{
		Color tempColor = mySpriterenderer.color;
		tempColor.a = condition;
		mySpriterenderer.color = tempColor;
	}

	void EnableHideBullet()
	{
		hideBullet = true;
	}

	/// <summary>
	/// Fades alpha by 1 per second while hideBullet is set. Below 0.3, about 0.7 seconds after
	/// starting from full alpha, it freezes the body and turns its colliders off.
	/// </summary>
	void HideBullet()
	{
		Color tempColor = mySpriterenderer.color;

		tempColor.a = Mathf.Clamp(tempColor.a - Time.deltaTime, 0, 1);
		mySpriterenderer.color = tempColor;

		if(tempColor.a < 0.3f)
		{
			myRigidBody.isKinematic = true;
			myRigidBody.velocity = Vector3.zero;
			myRigidBody.angularVelocity = 0;
			myClasses.ColliderManager.EnableAll2DColliders(myTransform, false);
			enableColliders = false;
		}
	}

	void ChangeLayer(int layerIndex)
	{
		gameObject.layer = layerIndex;
	}

	/// <summary>
	/// firsthit limits this to once per shot. The bullet is moved to the ground layer and placed
	/// 0.6 units on its own side of the hit point. It is then pushed left and up with a force of
	/// 500 to 599, and its fade is scheduled.
	/// </summary>
	void BounceBack(Vector3 hitPoint)
	{
		if(!firsthit)
		{
			ChangeLayer(World.layerIndexes[World.LayerNames.ground]);
			firsthit = true;
			shoot = false;
			myRigidBody.velocity = Vector3.zero;
			hitPoint.x += (myTransform.position.x<hitPoint.x)? -0.6f:0.6f;

			if(smallBullet)
			{
				hitPoint.y += 0.3f;
				myRigidBody.gravityScale = 0.5f;
			}
			else
				myRigidBody.gravityScale = 5f;

			myTransform.position = hitPoint;
			myRigidBody.fixedAngle = false;
			collisionForce = new Vector2(-60f, Random.Range(500, 600));
			myRigidBody.AddForce(collisionForce);
			collisionTorque = RandomCollisionTorque();
			myRigidBody.AddTorque(2f);
			StartCoroutine(myClasses.Wait.CallMethod(2f, "EnableHideBullet", gameObject));
		}
	}

	void CheckWalls()
	{
		RaycastHit2D 	collisionRaycastHit = Physics2D.Raycast(myTransform.position, 
																myTransform.position - shootPosition, 
																collisionRayLength, 
																World.staticGroundLayer);

		Vector2 				correctHitPoint = Vector2.zero;

		// The hit point given to BounceBack is the ray's point only when enableColliders is set;
		// otherwise it is zero.
		if(enableColliders)
		{
			myClasses.ColliderManager.EnableAll2DColliders(myTransform, false);
			correctHitPoint = collisionRaycastHit.point;
			myClasses.ColliderManager.EnableAll2DColliders(myTransform, true);
		}

		if(collisionRaycastHit)
		{
			// Letter-tagged ground bounces the bullet the same way and also schedules ResetBullet
			// after 0.1 seconds.
			if(collisionRaycastHit.transform.tag == "letter")
			{
				BounceBack(correctHitPoint);
				StartCoroutine(myClasses.Wait.CallMethod(0.1f, "ResetBullet", gameObject));
			}
			else
				BounceBack(correctHitPoint);
		}
	}

	float RandomCollisionTorque()
	{
		// The integer overload gives 60 to 69; the second draw gives 0 or 1, and 1 makes the
		// torque negative.
		float tempTorque = Random.Range(60, 70);
		int side = Random.Range(0,2);

		if(side == 1)
			tempTorque = -tempTorque;

		return tempTorque;
	}

	void Shoot()
	{
		Vector3 tempPos = myTransform.localPosition; 

		// Moves in local space, so the direction of travel follows the parent's rotation.
		tempPos.y += velocity * Time.deltaTime;

		myTransform.localPosition = tempPos;
	}

	void ShootAtTarget()
	{
		Vector3 tempTarget = target.position;
				tempTarget.y += 1;

		myTransform.position = Vector3.MoveTowards(myTransform.position, tempTarget, Time.deltaTime * velocity);
	}

	/*********************************************************************
	 * Reset
	 ********************************************************************/
	void ResetSpriteRenderer()
	{
		hideBullet = false;
		Color tempColor = mySpriterenderer.color;
		tempColor.a = 1;
		mySpriterenderer.color = tempColor;
	}

	/// <summary>
	/// Restores every per-shot flag, the physics state, the layer and the rotation, and activates
	/// the object. It leaves the bullet invisible through HideBullet(0), so the caller must show it
	/// and set shoot.
	/// </summary>
	public void ResetBullet()
	{
		if(shoot)
			shoot = false;

		if(firsthit)
			firsthit = false;

		if(!myRigidBody.isKinematic)
		{
			myRigidBody.isKinematic = true;
			myRigidBody.velocity = Vector3.zero;
			myRigidBody.angularVelocity = 0;
		}

		bulletIsDeadly = true;
		touchedGround = false;
		ChangeLayer(World.layerIndexes[World.LayerNames.main]);
		myRigidBody.fixedAngle = true;
		myRigidBody.gravityScale = 0;

		if(enableColliders)
		{
			enableColliders = false;
			myClasses.ColliderManager.EnableAll2DColliders(myTransform, false);
		}

		ResetSpriteRenderer();
		myTransform.localEulerAngles = Vector3.zero;

		GameObject gObject = myTransform.gameObject;

		if(!gObject.activeSelf)
			gObject.SetActive(true);

		HideBullet(0);
	}
}
