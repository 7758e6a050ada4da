/*
 * Queues letters that enter this trigger, or a letter the hero carries in, and destroys them one
 * at a time with a beam drawn by a LineRenderer. The trigger callbacks append to censoredLetters.
 * Each frame Update aims the eye at the head of that queue and extends the beam toward it. When
 * the beam reaches the letter, the DoCensorLetter coroutine freezes and destroys it, then removes
 * it from the queue. isCensoringLetter is shared by Update and the coroutine: while it is set,
 * Update retracts the beam and clears the animator's "lockOn" instead of targeting the next
 * letter. Start must run first, because InitializeCensorBeam sets eyeAxe, which Update and
 * RetractBeam read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Censor : MonoBehaviour {

	Transform thisTransform;
	LookAtObject lookAtObject;
	Animator myAnimator;

	Transform eyeAxe;
	public Transform animationEyeTransform;
	public Transform codeEyeTransform;
	LineRenderer censorBeam;
	/// <summary>
	/// Fraction of the way from the eye to the target letter, clamped to 0..1 in CastCensorBeam; 1
	/// means the beam end sits on the letter.
	/// </summary>
	float beamCastIndex;
	/// <summary>
	/// Index 0 is the letter currently targeted. Entries whose objects were destroyed compare as
	/// null and are dropped by Update.
	/// </summary>
	List<Transform> censoredLetters;
	/// <summary>
	/// Set when the beam touches a letter and cleared when DoCensorLetter finishes, so only one
	/// letter is processed at a time.
	/// </summary>
	bool isCensoringLetter;

	public LayerMask lettersMask;

	Vector3 beamEndPosition;
	/// <summary>
	/// Stops CastCensorBeam from starting DoCensorLetter again on later frames for the same letter;
	/// ResetBeam clears it.
	/// </summary>
	bool beamTouchedLetter;

	HeroController heroController;

	/// <summary>
	/// While false, both letters and the hero entering the trigger are ignored.
	/// </summary>
	public bool censorActive;

	void Start ()
	{
		censorBeam = GetComponent<LineRenderer>();
		censoredLetters = new List<Transform>();
		lookAtObject = GetComponentInChildren<LookAtObject>();
		myAnimator = GetComponentInChildren<Animator>();
		isCensoringLetter = false;
		beamTouchedLetter = false;
		beamCastIndex = 0;
		InitializeCensorBeam();
	}

	private void OnTriggerEnter2D(Collider2D thisCollider)
	{
		if (censorActive)
		{
			if(thisCollider.tag == "letter" || thisCollider.tag == "moving_letter")
			{
                if (!censoredLetters.Contains(thisCollider.transform))
                {
					LetterBehaviour lB = thisCollider.GetComponent<LetterBehaviour>();

                    // Letters already destroyed, part of a lie, building a monster or inside an
                    // animation container are not queued.
                    if (!(lB.letterDestroyed || lB.letterIsPartOfLie || lB.buildingMonster || lB.letterIsInAnimationContainer || lB.buildingMonster || lB.letterIsPartOfLie))
                    {
                        censoredLetters.Add(thisCollider.transform);
                        lB.monsterCraftingLocked = true;
						lB.inCensorTrigger = true;

                        // The WordCraft horizontal index is reset before RemoveFromWCForEver runs
                        // on the same letter.
                        ResetWordCraftIndex(lB.letterScript);
                        lB.letterScript.RemoveFromWCForEver();
                        lB.letterScript.specialDescription = "no_lift";
                    }
                }
			}else if (thisCollider.tag == "Player") {
				// A hero carrying a letter not yet queued hands it over; a hero with empty hands
				// does nothing.
				if (HeroEnteredWithNewLetter(thisCollider))
				{
					GetLetterFromHero();
				}
			}
		}
	}

	void Update()
	{		
		if(censoredLetters.Count > 0 && !isCensoringLetter)
		{
			Transform nextCensoredLetter = censoredLetters[0];
			// Unity's null check is false for a destroyed letter, which is then dropped so the
			// next entry can be tried on the next frame.
			if(nextCensoredLetter)
			{
				myAnimator.SetBool("lockOn", true);
				// While locked on, the beam starts from the code-driven eye transform instead of
				// the animated one.
				eyeAxe = codeEyeTransform;

				LookAtLetter(nextCensoredLetter);
				CastCensorBeam(nextCensoredLetter);

				if(!censorBeam.enabled)
				{
					censorBeam.enabled = true;
				}
			}else{
				censoredLetters.RemoveAt(0);
			}
		}else{
			// Runs both when the queue is empty and while a letter is being destroyed.
			RetractBeam();

			if(myAnimator.GetBool("lockOn"))
			{
				myAnimator.SetBool("lockOn", false);
				eyeAxe = animationEyeTransform;
			}
		}
	}

	void ResetWordCraftIndex(Letter myLetterScript)
	{
		// -1 means the letter has no place in the WordCraft horizontal list, so there is nothing
		// to reset.
		if(myLetterScript.horizontalListIndex != -1)
		{
			FindObjectOfType<WordCraft>().ResetHorizontalListIndexes(myLetterScript.horizontalListIndex);
		}
	}

	bool HeroEnteredWithNewLetter(Collider2D thisCollider2D)
	{
		bool heroEnteredWithNewLetter = false;

		// The HeroController is cached from the first player collider and reused for later entries
		// and in DoCensorLetter.
		if(!heroController)
		{
			heroController = thisCollider2D.GetComponent<HeroController>();
		}

		if(heroController.liftedLetter && !censoredLetters.Contains(heroController.liftedLetter))
		{
			heroEnteredWithNewLetter = true;
		}

		return heroEnteredWithNewLetter;
	}

	void SetBeamPositions(Vector3 position0, Vector3 position1)
	{    	
		censorBeam.SetPosition(0, position0);
        censorBeam.SetPosition(1, position1);
	}

	void InitializeCensorBeam()
	{
		eyeAxe = animationEyeTransform;
		SetBeamPositions(eyeAxe.position, eyeAxe.position);
		beamEndPosition = eyeAxe.position;
	}

	void GetLetterFromHero()
	{
		if(heroController.liftedLetter)
		{
			// The lifted object is a child piece; its master letter is what gets queued and
			// destroyed.
			Transform masterLetterTransform = heroController.liftedLetter.GetComponent<LetterChilds>().masterLetter;
			LetterBehaviour masterLetterBehaviour = masterLetterTransform.GetComponent<LetterBehaviour>();

			if(!masterLetterBehaviour.letterDestroyed && !censoredLetters.Contains(masterLetterTransform))
			{
				censoredLetters.Add(masterLetterTransform);
				masterLetterBehaviour.monsterCraftingLocked = true;
				masterLetterBehaviour.letterScript.RemoveFromWCForEver();
				// Keeps the hero from throwing or dropping the letter while it waits;
				// ResetLiftedLetter clears this.
				heroController.blockThrowAndDrop = true;
			}
		}
	}

	void ResetLiftedLetter()
	{
		if(heroController.liftedLetter)
		{
			heroController.ResetLiftedLetter();
			heroController.blockThrowAndDrop = false;
		}
	}

	/// <summary>
	/// Stops the look-at and lets CastCensorBeam trigger again for the next letter.
	/// </summary>
	public void ResetBeam()
	{
		lookAtObject.activateLookAt = false;
		beamTouchedLetter = false;
	}

	IEnumerator DoCensorLetter(Transform censoredLetter)
	{
		LetterBehaviour thisLetterBeheviour = censoredLetter.GetComponent<LetterBehaviour>();

		if(!thisLetterBeheviour.letterDestroyed)
		{
			// A letter still in the hero's hands is dropped first, and the hero's lifted state is
			// cleared.
			if(heroController && heroController.IsLetterLifted(thisLetterBeheviour))
			{
				heroController.DropLetter();
				ResetLiftedLetter();
			}

			thisLetterBeheviour.thisRigisbody2D.velocity = Vector2.zero;
			thisLetterBeheviour.forceKinematic = true;
			thisLetterBeheviour.MakeKinematic();
			thisLetterBeheviour.DestroyLetter(2.0f, "censor", this, 0f);
			thisLetterBeheviour.BrakeLetter(100);
			// The 0.18 s pause keeps the busy flag set, so the beam stays retracted before the
			// next letter is taken.
			yield return new WaitForSeconds(.18f);
			censoredLetters.Remove(censoredLetter);
			ResetBeam();
			thisLetterBeheviour.IgnoreHero();
			isCensoringLetter = false;
		}else{
			censoredLetters.Remove(censoredLetter);
			ResetBeam();
			isCensoringLetter = false;
		}
	}

	void letterCensored(Transform censoredLetter)
	{		
		// Leaves the same queue and flag state as DoCensorLetter, without resetting the look-at or
		// beamTouchedLetter.
		isCensoringLetter = false;
		censoredLetters.Remove(censoredLetter);
	}

	void LookAtLetter(Transform letter)
	{
		lookAtObject.lookAtTransform = letter;
		lookAtObject.activateLookAt = true;
	}

	void CastCensorBeam(Transform letter)
	{
		int castSpeed = 20;
		// The step grows with the cube of the current value. At 60 fps the step is dt*20 ≈ 0.333,
		// so the index goes 0 → 0.333 → 0.333+0.037+0.333 ≈ 0.704 → clamped to 1 on the third
		// frame.
		beamCastIndex = Mathf.Clamp(beamCastIndex + Mathf.Pow(beamCastIndex, 3) + Time.deltaTime * castSpeed, 0, 1);
		beamEndPosition = Vector3.Lerp(eyeAxe.position, letter.position, beamCastIndex);

		SetBeamPositions(eyeAxe.position, beamEndPosition);

		// Lerp at t = 1 returns the letter's position, so this fires once the index has clamped to
		// 1.
		if(beamEndPosition == letter.position && !beamTouchedLetter)
		{
			beamTouchedLetter = true;
			isCensoringLetter = true;
			StartCoroutine(DoCensorLetter(letter));
		}
	}

	void RetractBeam()
	{		
		// Beyond 1.5 units, the end moves a fraction dt*10 of the remaining distance each frame;
		// within 1.5 units, the beam is hidden.
		if(Vector3.Distance(beamEndPosition, eyeAxe.position) > 1.5f)
		{
			int retractSpeed = 10;
			beamEndPosition = Vector3.Lerp(beamEndPosition, eyeAxe.position, Time.deltaTime * retractSpeed);
			SetBeamPositions(eyeAxe.position, beamEndPosition);
		}else{			
			if(censorBeam.enabled)
			{
				censorBeam.enabled = false;
			}
		}
	}
}
