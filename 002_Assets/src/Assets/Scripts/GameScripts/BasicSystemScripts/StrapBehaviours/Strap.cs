/*
 * Drives a trap's animator and the letter S tied to it. While checkDistance is set and no lie has
 * been triggered, each frame opens or closes the trap by the nearest tracked object's distance and
 * locks or unlocks letter crafting. Hits counted on the trap shake its trigger letter, and the
 * third hit makes the letter fall and re-enables its behaviour. When a grounded S rests in a
 * distance band left of the trap, ActivateStrap snaps it in, records the word STRAP and schedules
 * collider and sprite swaps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using myClasses;

public class Strap : MonoBehaviour {

	public Transform thisTransform;
	public Animator animator;
	Trigger triggerScript;
	LerpTo lerpToScript;

	/// <summary>
	/// Counts hits on a trap that is not evil. Reaching 3 drops the letter and makes
	/// TrapAttackedThreeTimes true, which StrapHintArea watches.
	/// </summary>
	int trapHits;

	public bool checkDistance;
	public float distanceForTrigger;
	public List<Transform> distanceObjects;
	public Transform distancePoint;

	/// <summary>
	/// Set once ActivateStrap has run, so CheckDistanceToS fires it only once.
	/// </summary>
	bool triggerObjectActivated;

	public BoxCollider2D diagonalCollider;
	bool heroDied;

	public bool isEvil;

	public bool lieTriggered;

	[Header( "Activated letter_S" )]
	public bool activateLetterSAtoOnce;

	void Start ()
	{
		thisTransform = transform;
		animator = GetComponent<Animator>();
		triggerScript = GetComponent<Trigger>();
		lerpToScript = GetComponent<LerpTo>();

		trapHits = 0; 

		// Overrides whatever the inspector held: distance checks start off, the trigger range is
		// 4.5 and the object list starts empty.
		checkDistance = false;
		distanceForTrigger = 4.5f;
		distanceObjects = new List<Transform>();

		triggerObjectActivated = false;

		heroDied = false;

		lieTriggered = false;

		// Runs last so that triggerScript and thisTransform are assigned before CountTrapHits uses
		// them.
		if( activateLetterSAtoOnce )
		{
			ActivateLetterSAtOnce (); 
		}
	}

	void Update ()
	{
		if( checkDistance && !lieTriggered )
		{
			CheckDistance();
		}
	}

 	public IEnumerator ActivateIdle ( float waitTime, bool condition )
	{
		yield return new WaitForSeconds (waitTime);

		if (animator.GetBool ("idle") != condition)
		{
			animator.SetBool ("idle", condition );
		}
	}

	public void ActivateTrap (bool condition )
	{
		if (animator.GetBool ("activate") != condition)
		{
			animator.SetBool ("activate", condition );
		}
	}

	void CheckDistance ()
	{
		// For example, with a range of 4.5, a nearest object 3.0 away opens the trap and one 5.0
		// away closes it. An empty list returns 0 and so opens it.
		if (DistanceToObjects () < distanceForTrigger) {

			ActivateTrap (true);
		} else {

			ActivateTrap (false);
		}
	}

	float DistanceToObjects ()
	{
		// 0 marks that no distance has been recorded yet, so an empty list returns 0.
		float distance = 0;
		foreach (Transform distanceObject in distanceObjects)
		{
			if( !distanceObject)
			{
				// Removing from the list being enumerated would make the foreach throw on its next
				// step, so the loop breaks at once. The remaining objects are skipped until the
				// next frame.
				distanceObjects.Remove (distanceObject);
				break;
			}
			float newDistance = Vector3.Distance( distancePoint.position, distanceObject.position);
			
			if( distance == 0 ) {

				distance = newDistance;
			} else if ( newDistance < distance ) {

				distance = newDistance;
			}

			// The lock uses the running minimum, not this object's own distance. If an earlier
			// object is 2 away and this letter is 8 away, the letter is still locked.
			if( distanceObject.GetComponent <LetterBehaviour>() )
			{
				var letterBehaviour = distanceObject.GetComponent <LetterBehaviour>();
				if (distance <= distanceForTrigger && !letterBehaviour.monsterCraftingLocked)
				{
					letterBehaviour.monsterCraftingLocked = true;
				}
				else if (distance > distanceForTrigger && letterBehaviour.monsterCraftingLocked)
				{
					letterBehaviour.monsterCraftingLocked = false;
				}
			}
		}
		return distance;
	}

	IEnumerator SwitchS (float waitTime, Transform normalS, Transform strapS, Transform wordCraftTrigger)
	{
		yield return new WaitForSeconds (waitTime);

		normalS.gameObject.SetActive (false);
		strapS.GetComponent <SpriteRenderer>().enabled = true;
		wordCraftTrigger.GetComponent <Collider2D>().enabled = false;
	}

	void PlayStrapAnimations ()
	{
		animator.SetBool ("strap", true );
		StartCoroutine( Wait.CallMethod( 3, "PlayStrapIdle", gameObject));
	}

	IEnumerator ResizeCollider (float waitTime, Transform strapS)
	{
		yield return new WaitForSeconds (waitTime);

		Vector2 colliderSize = new Vector2 (7.31f, 1.56f);
		Vector2 colliderPosition = new Vector2 (3.765f, 1f);
		strapS.GetComponent<BoxCollider2D> ().size = colliderSize;
		strapS.GetComponent <BoxCollider2D> ().offset = colliderPosition;
		diagonalCollider.enabled = false;
	}

	void LerpS ( Transform fallingS )
	{
		lerpToScript.lerp = true;
		lerpToScript.startPoint = fallingS.position;
		lerpToScript.lerpTransform = fallingS;
	}

	void ResetWordCraft ()
	{	
		triggerScript.ResetWordCraftLetters ();
	}

	void ActivateStrap (GameObject fallingS )
	{
		FindObjectOfType<WordCraft>().AddToCreatedWords("STRAP");

		Transform letterS = fallingS.transform;
		letterS.gameObject.layer = 9;
		// Stops the S's physics motion before LerpS sets it as LerpTo's target.
		letterS.GetComponent <Rigidbody2D> ().isKinematic = true;
		letterS.GetComponent <Rigidbody2D> ().velocity = Vector3.zero;
		letterS.GetComponent <Rigidbody2D> ().angularVelocity = 0f;

		LerpS( fallingS.transform );

		Transform normalS = fallingS.transform.FindChild ("letter_s_sprite");
		Transform strapS = thisTransform.FindChild ("strap_s_animation");
		Transform wordCraftTrigger = fallingS.transform.parent.FindChild ("02_letterTrigger");

		strapS.GetComponent <Collider2D>().enabled = true;
		triggerScript.ActivateWordCraft(0, triggerScript.wordCraftLetters.Length, triggerScript.wordCraftLetters, true);

		PlayStrapAnimations ();

		// The collider resize waits 3 s and the sprite swap 2 s after the strap animation is
		// started above.
		StartCoroutine( ResizeCollider( 3f, strapS ));
		StartCoroutine( SwitchS ( 2f, normalS, strapS, wordCraftTrigger ));

		triggerScript.triggerActive = false;
		StartCoroutine( Wait.CallMethod( 1.5f, "ResetWordCraft", gameObject));
	}
		
	void CheckDistanceToS ()
	{
		// Unity's implicit bool on triggerObjects[0] makes a destroyed letter skip the test.
		if ( !isEvil && triggerScript.triggerObjects [0] )
		{
			float distanceS = Vector3.Distance ( triggerScript.triggerObjects [0].transform.position, distancePoint.position );

			LetterBehaviour letterBehaviour = triggerScript.triggerObjects[0].GetComponent <LetterBehaviour>();
			// Passes only for an S that is grounded, intact and not lifted, lying between 5.25 and
			// 6.5 units from distancePoint, and only before the first activation. An S 6.0 away
			// passes, while one 5.0 away is too close.
			if (letterBehaviour.letterIsGrounded && !letterBehaviour.letterDestroyed && !letterBehaviour.letterLifted && distanceS < 6.5f && distanceS > 5.25f && !triggerObjectActivated)
			{
				
				// Also requires the S to lie left of distancePoint on x.
				if( triggerScript.triggerObjects[0].transform.position.x < distancePoint.position.x)
				{
					ActivateStrap (triggerScript.triggerObjects[0]);
					triggerObjectActivated = true;
					
				}
			}
		}
	}
	
	void ActivateLetterBehaviour ()
	{
		Transform letter = triggerScript.triggerObjects [0].transform;
		LetterBehaviour letterBehaviour = letter.GetComponent <LetterBehaviour>();
		letterBehaviour.enabled = true;
		letterBehaviour.Setup (0f);
		letterBehaviour.thisRigisbody2D.isKinematic = false;
		
		triggerScript.ActivateColliders (letter.parent, true);
	}

	void CountTrapHits ()
	{
		if (!isEvil)
		{
			trapHits++;
			
			// Hits 1 and 2 shake the letter. Hit 3 sets it falling and passes
			// ActivateLetterBehaviour to Wait.CallMethod with a 1 s delay. Later hits only raise
			// the count.
			if (trapHits < 3) 
			{
				triggerScript.triggerObjectsAnimators [0].SetTrigger ("shake");
			} 
			else if (trapHits == 3) 
			{
				triggerScript.triggerObjectsAnimators [0].SetBool ("fall", true);
				StartCoroutine (Wait.CallMethod (1f, "ActivateLetterBehaviour", gameObject));
				if( triggerScript.triggerObjectsAnimators [0].GetComponent <SimpleAnimationEvents>())
				{
					triggerScript.triggerObjectsAnimators [0].GetComponent <SimpleAnimationEvents>().instantiationPosition = thisTransform;
				}
			}
		}
	}

	public void ActivateLetterSAtOnce ()
	{
		// Setting 2 first makes the following call count hit 3, which skips both shakes.
		trapHits = 2;
		CountTrapHits ();
	}

	public bool TrapAttackedThreeTimes 
	{
		get 
		{
			// Using >= keeps this true after further hits, since hits past 3 are still counted.
			return trapHits >= 3; 
		}
	}

	void PlayStrapIdle ()
	{
		animator.SetTrigger ("strapIdle");
	}

	public void HeroDied ()
	{
		heroDied = true;
		animator.SetBool ("hero_died", heroDied );
	}

	void CheckIfHeroIsDead ()
	{
		// Triggers "stay" only once HeroDied has set the flag.
		if (heroDied) {

			animator.SetTrigger ("stay");
		}
	}
}
