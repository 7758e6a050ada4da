/*
 * Drives one teleporter slot of a group run by TeleporterConfigurator. Each frame it collects
 * letters inside its trigger, drops destroyed ones, lifted ones and those farther than
 * teleporterRadius horizontally, picks the one nearest its centre, pushes the others out and
 * slides the chosen letter to the centre. Reaching the centre is reported through CheckAllSlots;
 * once every slot holds a centred letter the configurator calls StartLetterTelePort on all slots,
 * which freezes each letter, waits teleportDuration, moves it to teleportPosition and calls the
 * AfterTeleportation hook. The animator bools teleport_queue, teleport, teleport_busy and
 * teleporter_active mirror this state.
 */
using UnityEngine;
using System.Collections;
using myClasses;
using System.Collections.Generic;
using System.Linq;

public class Teleporter : MonoBehaviour
{
    private Transform thisTransform;
    private Animator myAnimator;
    public Transform teleportPosition;
	public float teleportDuration = 1.0f;
    int lerpSpeed;
    /// <summary>
    /// Letter root transforms inside the trigger, without duplicates; refilled each physics step by
    /// OnTriggerStay2D.
    /// </summary>
    List<Transform> lettersInTrigger;
    /// <summary>
    /// The letter chosen for this slot; null when none.
    /// </summary>
    protected Transform teleportLetter;
    public float teleporterRadius;
    public bool onTeleportingPosition;
    bool teleporting;
    public TeleporterConfigurator teleportWatcher;
    public LetterBehaviour thisLetterBehaviour;
    private HeroController myHeroController;
    public bool reconfigureLetterO;
    private bool teleporterActive;
	/// <summary>
	/// Letter last thrown out by PushLetter; AssignTeleportLetter refuses it until another push
	/// replaces it.
	/// </summary>
	private Transform ignoreLetter;

    public void SetTeleporterBusy(bool busy)
    {
        // The goto_busy trigger fires only when entering busy; the teleport_busy bool is what
        // Update reads each frame.
        if (busy)
        {
            myAnimator.SetTrigger("goto_busy");
        }
        myAnimator.SetBool("teleport_busy", busy);
    }

    public bool IsFree
    {
        get
        {
            // Free means no letters in the trigger, whatever the busy state.
            return lettersInTrigger.Count == 0;
        }
    }

    //_____________________________________
    // Use this for initialization

    void Start()
    {
        GetMainAnimator();
        lettersInTrigger = new List<Transform>();

		
        lerpSpeed = 5;
        onTeleportingPosition = false;
        teleporting = false;
		teleporterActive = true;
	
	}
	
    void OnTriggerStay2D(Collider2D thisLetter)
    {
        Letter _letter = thisLetter.GetComponent<Letter>();

        // Letters held by the hero are skipped, and the letter's master transform is stored rather
        // than the collider's own.
        if (_letter != null && myHeroController.liftedLetter != thisLetter)
        {
			AddLetterToLettersIntrigger(_letter.masterTransform);
        }
    }

	//_____________________________________

	void Update()
	{
        GetHeroController();
        RemoveLiftedLetterFromTrigger();

        // Drops entries whose objects were destroyed, since destroyed Unity objects compare equal
        // to null.
        lettersInTrigger = lettersInTrigger.Where(letter => letter != null).ToList();

		if(teleporterActive)
		{
			CheckDistanceToTeleporter();

			if(!IsFree)
			{
				// A letter is chosen and pulled in only while no letter in any slot is touched or
				// lifted, every slot holds at least one letter, and this slot is not mid-teleport.
				if(!teleportWatcher.AnyLetterTouchedFromAllTeleporters() && !teleportWatcher.AllTeleportersAreFree && !teleporting)
				{
					DefineTeleportLetter();
					// The pull waits until the letter is grounded.
					if(thisLetterBehaviour && thisLetterBehaviour.letterIsGrounded)
						LerpToCenter();
				}

                // The queue state shows only while the group is not busy.
                if (!myAnimator.GetBool("teleport_busy"))
                {
                    GoToTeleportQueue(true);
                }
                else
                {
                    GoToTeleportQueue(false);
                }

			}
            else
            {
                // With no letters and the group busy, the queue bool is left as it is.
                if (!myAnimator.GetBool("teleport_busy"))
                {
                    GoToTeleportQueue(false);
                }
                

                OnTeleportingPosition(false);
            }
        }
	}

    private void RemoveLiftedLetterFromTrigger()
    {
        // Runs before the distance check so a letter picked up by the hero stops counting for this
        // slot.
        if (myHeroController && myHeroController.liftedLetter && lettersInTrigger.Contains(myHeroController.liftedLetter.GetChild(0)))
        {
            lettersInTrigger.Remove(myHeroController.liftedLetter.GetChild(0));
        }
    }

    public void GetMainAnimator()
    {
        if (thisTransform == null)
        {
            thisTransform = transform;
        }
        if (myAnimator == null)
        {
            // Looked up once; GoToActiveTeleporter calls this too so the animator is found even
            // before Start.
            AnimationManager.GetMainAnimator(thisTransform, ref myAnimator);
        }
    }

    public void AsignTeleportPosition(Transform thisPosition)
    {
        teleportPosition = thisPosition;
    }

    private void GetHeroController()
    {
        if (myHeroController == null && World.hero)
        {
            myHeroController = World.hero.GetComponent<HeroController>();
        }
    }

    public void EnableTeleporter(bool condition)
    {
        // Only a change of state updates the animator.
        if (teleporterActive != condition)
        {
            teleporterActive = condition;
            GoToActiveTeleporter(condition);

        }
    }

    public void GoToTeleportQueue(bool condition)
    {
        // The bool is written only when it changes.
        if (myAnimator.GetBool("teleport_queue") != condition)
        {
            myAnimator.SetBool("teleport_queue", condition);
        }
    }

    public void GoToTeleport(bool condition)
    {
        if (myAnimator.GetBool("teleport") != condition)
        {
            myAnimator.SetBool("teleport", condition);
        }
    }

    public void GoToBusy()
    {
        myAnimator.SetTrigger("goto_busy");
        myAnimator.SetBool("teleport_busy", true);
    }
    public void GoToNotBusy()
    {
        myAnimator.SetBool("teleport_busy", false);
    }


    public void GoToActiveTeleporter(bool condition)
    {
        GetMainAnimator();
        myAnimator.SetBool("teleporter_active", condition);
    }
    
    private void AddLetterToLettersIntrigger(Transform thisLetter)
    {
        if (!lettersInTrigger.Contains(thisLetter))
        {
            lettersInTrigger.Add(thisLetter);
        }
    }

    private void CheckDistanceToTeleporter()
    {
        if (lettersInTrigger.Count > 0)
        {
            float myX;

            foreach (Transform letter in lettersInTrigger)
            {
                myX = Mathf.Abs(thisTransform.position.x - letter.position.x);
                
                // A letter is also dropped when the hero is lifting it.
                if (myX > teleporterRadius || myHeroController.liftedLetter == letter)
                {
                    // Removing while iterating would make the enumerator throw on its next step,
                    // so the loop breaks right after; at most one letter leaves the list per
                    // frame.
                    lettersInTrigger.Remove(letter);
                    // Losing the chosen letter lets a new one be picked.
                    if (letter == teleportLetter)
                    {
                        teleportLetter = null;
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the letter with the smallest horizontal distance to the centre, the earliest one on
    /// ties, or null for an empty list.
    /// </summary>
    private Transform ClosestLetter()
    {
        Transform thisLetter = null;

        foreach (Transform letter in lettersInTrigger)
        {
            if (!thisLetter)
            {
                thisLetter = letter;
            }
            else
            {
                float myX = Mathf.Abs(thisTransform.position.x - thisLetter.position.x);
                float otherX = Mathf.Abs(thisTransform.position.x - letter.position.x);

                if (otherX < myX)
                {
                    thisLetter = letter;
                }
            }
        }

        return thisLetter;
    }

    private void AssignTeleportLetter(Transform thisLetter)
    {
		// Reassigning the same letter is skipped, and the letter last pushed out is refused.
		if(teleportLetter != thisLetter && ignoreLetter != thisLetter)
		{
        	teleportLetter = thisLetter;
        	thisLetterBehaviour = teleportLetter.GetComponent<LetterBehaviour>();
		}
    }

    private void GetRestOutOfTeleporter()
    {
        foreach (Transform _letter in lettersInTrigger)
        {
            if (_letter != teleportLetter && _letter != World.letterBeingTouched)
            {
                // Other letters move 3 units per second horizontally away from the centre; one
                // exactly at the centre's x moves right. The letter being touched is left alone.
                Vector3 dif = new Vector3(3.0f, 0.0f, 0.0f);
                if (_letter.transform.position.x < thisTransform.position.x)
                {
                    dif.x *= -1;
                }
                _letter.transform.position += dif * Time.deltaTime;
            }
        }
    }

    private void DefineTeleportLetter()
    {
        if (lettersInTrigger.Count == 1)
        {
            AssignTeleportLetter(lettersInTrigger[0]);
        }
        else if (lettersInTrigger.Count > 1)
        {
            AssignTeleportLetter(ClosestLetter());
            GetRestOutOfTeleporter();
        }
    }

    public bool AnyLetterTouched()
    {
        bool anyLetterTouched = false;

        foreach (Transform letter in lettersInTrigger)
        {
            if (letter == World.letterBeingTouched || letter == World.letterLifted)
            {
                anyLetterTouched = true;
                break;
            }
        }

        return anyLetterTouched;
    }


    IEnumerator TeleportLetter()
    {
		// The letter stays kinematic and fixed through the whole wait, as set up by
		// StartLetterTelePort.
		yield return new WaitForSeconds(teleportDuration);

        thisLetterBehaviour.thisTransform.position = teleportPosition.position;

        thisLetterBehaviour.thisRigisbody2D.velocity = Vector2.zero;

        // An o is set upright, and rebuilt only when the configurator asked for it.
        if (thisLetterBehaviour.letterScript.thisLetter == "o")
        {
            teleportLetter.eulerAngles = Vector3.zero;
            if (reconfigureLetterO)
            {
                thisLetterBehaviour.ReconfigureLetterO();
            }

        }

		LetterTeleporting(false);
		GoToTeleport(false);

		teleporting = false;

        AfterTeleportation();
    }

    /// <summary>
    /// Hook for subclasses, called once the letter has arrived and its physics is restored.
    /// </summary>
    protected virtual void AfterTeleportation()
    {
    }

    void LetterTeleporting(bool condition)
    {
        // Kinematic while teleporting so physics cannot move the letter; on release, leftover
        // velocity and spin are zeroed.
        thisLetterBehaviour.thisRigisbody2D.isKinematic = condition;

        if (!condition)
        {
            thisLetterBehaviour.thisRigisbody2D.velocity = Vector3.zero;
            thisLetterBehaviour.thisRigisbody2D.angularVelocity = 0.0f;
        }
		thisLetterBehaviour.absoluteFixed = condition;
        thisLetterBehaviour.GoToTelePort(condition);
    }

	public void StartLetterTelePort()
	{
		teleporting = true;
		// Leaving the centred state makes the configurator recompute allSlotsWithLetters, so it
		// reads false during the teleport.
		OnTeleportingPosition(false);

		LetterTeleporting(true);

		GoToTeleport(true);
		StartCoroutine (TeleportLetter ());
	}

    void OnTeleportingPosition(bool condition)
    {
        // Notifies the configurator only on a change, keeping CheckAllSlots off the per-frame
        // path.
        if (onTeleportingPosition != condition)
        {
            onTeleportingPosition = condition;
            teleportWatcher.CheckAllSlots();
        }
    }

    private void LerpToCenter()
    {
        Vector3 lerpedVector = teleportLetter.position;
        // Each frame the letter covers deltaTime*5 of the remaining horizontal gap while its y is
        // kept; at 60 fps a letter 1 unit off moves about 0.083 units, so the approach slows near
        // the centre.
        float speed = Time.deltaTime * lerpSpeed;

        lerpedVector = Vector3.Lerp(lerpedVector, thisTransform.position, speed);
        float SteueringAngle = Mathf.Lerp(teleportLetter.eulerAngles.z, 0.0f, speed);

        lerpedVector.y = teleportLetter.position.y;

        if (thisLetterBehaviour.letterScript.thisLetter == "o")
        {
            // An o also has its rotation frozen and its angle eased toward 0.
            thisLetterBehaviour.thisRigisbody2D.fixedAngle = true;
            teleportLetter.eulerAngles = new Vector3(0.0f, 0.0f, SteueringAngle);
        }
        teleportLetter.transform.position = lerpedVector;

        float myX = Mathf.Abs(thisTransform.position.x - teleportLetter.position.x);

        // Within 0.05 units the letter counts as centred; if every slot now reports centred, this
        // slot starts the teleport of the whole group.
        if (myX < 0.05f)
        {
            if (!teleporting)
            {
                OnTeleportingPosition(true);

                if (teleportWatcher.allSlotsWithLetters)
                {
                    teleportWatcher.StartAllLettersTelePort();
                }
            }

        }
        else
        {
            OnTeleportingPosition(false);
        }
    }


	public string GetLetterCharacter()
	{
		if(teleportLetter)
		{
	        LetterBehaviour _letterBehaviour = teleportLetter.GetComponent<LetterBehaviour>();

	        return _letterBehaviour.letterScript.thisLetter;
		}
        // A space means this slot has no letter.
        return " ";
	}

    public void PushLetter()
    {
        // Needs a chosen letter; it is remembered as ignored so it is not picked again as it
        // leaves.
        LetterBehaviour _letter = teleportLetter.gameObject.GetComponent<LetterBehaviour>();

		ignoreLetter = teleportLetter;
		teleportLetter = null;

        _letter.ThrowLetterLeft();

    }
        

    public void SetLetterParent(Transform parent)
    {
        if (teleportLetter != null)
        {
            LetterBehaviour _letter = teleportLetter.GetComponent<LetterBehaviour>();
            // The slot lets go of the letter before it is parented and placed at the parent's
            // origin.
            teleportLetter = null;
            _letter.ParentTo(parent);
            _letter.thisTransform.localPosition = Vector2.zero;
        }
    }

    public GameObject GetLetter()
    {
        // Needs a chosen letter.
        return teleportLetter.gameObject;
    }
}
