/*
 * Drives one letter-dispensing machine whose behaviour is picked by machineType: a use machine
 * that pushes one letter at a time out of a queue, spawnsors that pop a whole word out at once, a
 * boss-fight variant that sends letters to teleport points, and a mini-game mode that spawns on
 * request. StartConfiguration must run first, because it caches the animator, display and world
 * references that later calls rely on; it also derives the allowed letters from the dash-separated
 * allowedWords. The queue in instantiationStrings is edited from outside through
 * AddToInstantiation and RemoveFromInstantiation. Update polls that queue each frame and starts
 * InstantiateLetter or the StartSpawnWholeWord coroutine. FixedUpdate animates a whole-word spawn
 * until its last letter reaches full scale. The trigger callbacks restart the instantiation timer,
 * so a use machine releases a letter only after 0.3 s with no player inside and no letter entering
 * or leaving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using myClasses;

public class UseMachine : MonoBehaviour
{
	public enum MachineType
	{
		useMachine,
		Spawnsor,
		BossfightSpawnsor,
		GarmrSpawnsor,
		MiniGame02,
	}

	/// <summary>
	/// Set by the first touch on the machine; once true, SetHighlightColors no longer starts the
	/// finger tutorial.
	/// </summary>
	private bool tutorialIsOver = false;
	private bool tutorialIsActivated = false;
	private SpriteRenderer[] allSpritesArray;
	/// <summary>
	/// Sprites tinted by SetHighlightColors; Start fills it differently for the boss-fight spawnsor
	/// than for the other types.
	/// </summary>
	public List<SpriteRenderer> allSprites;
	private WordCraft wordCraftScript;
	public UseMachine.MachineType machineType;
	public bool activeAtStart;
	public bool machineActive;
	private Transform thisTransform;
	private World worldScript;
	private Animator myAnimator;
	/// <summary>
	/// Words separated by '-'; for example "cat-dog" yields the allowed letters c, a, t, d, o, g in
	/// first-seen order.
	/// </summary>
	public string allowedWords;
	/// <summary>
	/// Queue of one-character letter keys; a use machine creates the letter at index 0, while a
	/// spawnsor creates every entry at once.
	/// </summary>
	public List<string> instantiationStrings;
	public string[] originalInstantiationStrings;
	/// <summary>
	/// Distinct allowed letters, with one sign child per entry and the same array handed to the
	/// display.
	/// </summary>
	private string[] allowedLetterStrings;
	public int letterSelectionCount;

	[HideInInspector]
	public List<LetterBehaviour> instantiatedLetterBehaviourScripts;
	/// <summary>
	/// The most recently created letter, which MoveLetterOut steers and ResetMachineIsMovingLetter
	/// releases.
	/// </summary>
	private LetterBehaviour lastLetterBehaviour;
	public Transform letterInstantiationPosition;

	/// <summary>
	/// True from InstantiateLetter on a use machine until its letter has travelled 5.7 units; while
	/// true, a player in the trigger is pushed away.
	/// </summary>
	private bool machineIsMovingLetter;
	public float moveLetterSpeed;
	public float animatorSpeed;
	public float heropushOutForce;

	private float instantiationTimer;
	private float instantiationTime;

	/// <summary>
	/// Optional collider, switched off 0.5 s after a letter is created and back on as soon as that
	/// letter is released.
	/// </summary>
	public Collider2D pseudoWall;

	private Audio audioScript;

	private bool stopSoundTriggered;

	private Touch_Wii displayTouch;
	public Display display;
	public Transform signLettersParent;
	public Lever[] leverScripts;
	public Transform[] teleportPositions;
	/// <summary>
	/// While true, Update skips all non-mini-game dispensing.
	/// </summary>
	public bool stopMachine;

	public FenrirFight fenrirFightScript;

	private bool bossFightSpawningLetters;
	public Animator teleporterSpawnsor;

	[HideInInspector]
	public UseMachineQueuePlatesManager myQueuePlatesManager;
	public Animator timer;
	public Animator tutorialAnimator;

	/// <summary>
	/// While true, FixedUpdate runs SpawnWholeWord on every physics step.
	/// </summary>
	private bool spawnWholeWord;
	/// <summary>
	/// The spawn arrays below are parallel and indexed by queue position;
	/// PutLettersInStartCondition sizes them to instantiationStrings.Count.
	/// </summary>
	private Transform[] spawnLetters;
	private Letter[] spawnLetterScripts;
	private Vector3[] spawnsorLettersEndHorizontalPositions;
	private float[] spawnForce;
	private float spawnForceTimer;
	public float timeAplyingSpawnForce;
	/// <summary>
	/// Switched on 0.2 s after a spawn starts, so letters first rise straight up and only then
	/// slide to their end positions.
	/// </summary>
	private bool correctWcLetterPositions;
	/// <summary>
	/// Non-null while StartSpawnWholeWord is pending or running; Update checks it so only one spawn
	/// routine exists at a time.
	/// </summary>
	private Coroutine spawnWholeWordRoutine;

	public delegate void SpawnWordDelegate(string _word);
	/// <summary>
	/// If set, receives the queue joined from last entry to first, just before a whole-word spawn.
	/// </summary>
	public SpawnWordDelegate mSpawnWordDelegate = null;

	/// <summary>
	/// Only MiniGame02 reads this flag; the spawn routine clears it when it finishes.
	/// </summary>
	public bool mMiniGameStartSpawn = false;

	/// <summary>
	/// Delay, in seconds, between starting StartSpawnWholeWord and the letters appearing.
	/// </summary>
	public float mSpawnDelayTime = 1f;

	private bool mNoInput = false;

	/// <summary>
	/// Reads the animator's "activate" bool; myAnimator is assigned in StartConfiguration, so this
	/// needs that call first.
	/// </summary>
	public bool IsActivated
	{
		get { return myAnimator.GetBool("activate"); }
	}

	/// <summary>
	/// Fires on every physics step while the player stays inside, so the timer is held at zero and
	/// no letter is released until the player leaves.
	/// </summary>
	private void OnTriggerStay2D(Collider2D theCollider)
	{
		if (machineIsMovingLetter && theCollider.tag == "Player")
		{
			MoveHeroOut(theCollider.GetComponent<Rigidbody2D>());
		}

		if (theCollider.tag == "Player")
		{
			ResetInstantiationTimer();
		}
	}

	private void OnTriggerEnter2D(Collider2D theCollider)
	{
		if (theCollider.tag == "letter")
		{
			ResetInstantiationTimer();
		}
	}

	private void OnTriggerExit2D(Collider2D theCollider)
	{
		Debug.Log("OnTriggerExit of UseMachine");
		if (theCollider.tag == "letter" || theCollider.tag == "Player")
		{
			ResetInstantiationTimer();
		}
	}

	// Use this for initialization
	void Start()
	{
		// Rebuilt on each Start, so highlight tinting only reaches sprites found here.
		allSprites = new List<SpriteRenderer>();

		// A tap on the child "TouchArea" opens the scramble display through
		// ActivateUsemachineDisplay.
		TouchButtonWorld touchButtonWorld = transform.Find("TouchArea").gameObject.GetComponent<TouchButtonWorld>();
		touchButtonWorld.m_ClickDelegate = ActivateUsemachineDisplay;
		
		if(machineType != MachineType.BossfightSpawnsor)
		{
			allSpritesArray = this.gameObject.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer spriteRenderer in allSpritesArray)
			{
				
				// The sprites excluded by these names keep their own colours when highlighting
				// changes.
				if (spriteRenderer.gameObject.name != "UM_Tutorial_Finger" && spriteRenderer.gameObject.name != "UM_Touch_Circle" && spriteRenderer.gameObject.name != "01_ENV_01_0 (3)" && spriteRenderer.gameObject.name != "Maske") 
				{
					allSprites.Add (spriteRenderer);
				}
			}

			SetHighlightColors(false, false);
		}


		if (machineType == MachineType.BossfightSpawnsor)
		{
			// For the boss-fight spawnsor, only display sprites whose names contain "BOSSFIGHT"
			// are tinted.
			allSpritesArray = transform.Find ("spawnsor_animation").Find ("display_animation").gameObject.GetComponentsInChildren<SpriteRenderer> ();
			foreach (SpriteRenderer sprite in allSpritesArray) {
				if (sprite.name.Contains ("BOSSFIGHT")) {
					allSprites.Add (sprite);
				}
			}


			SetHighlightColors(false, false);
		}

		wordCraftScript = FindObjectOfType<WordCraft>();

		instantiationTimer = 0.0f;

		if (MachineIsSpawnsor())
		{
			instantiationTime = 0.3f;
		}
		else
		{
			instantiationTime = 0.3f;
		}

		myQueuePlatesManager = GetComponentInChildren<UseMachineQueuePlatesManager>();

		SetBossFightSpawningLetters(false);

		spawnWholeWord = false;
		spawnForceTimer = 0.0f;
		timeAplyingSpawnForce = 0.15f;
		correctWcLetterPositions = false;
		spawnWholeWordRoutine = null;

		if(machineType == MachineType.MiniGame02)
		{
			// The mini-game shows its display camera in a fixed viewport rectangle.
			DisplayCamera.setViewPort(new Rect(-0.15f, 0.5f, 0.5f, 0.5f));
		}


	}


	public void ActivateUsemachineDisplay(TouchButtonWorld touch)
	{
		HeroController.ActivateScrambleDisplayUse();
		
		if(!tutorialIsOver)
		{
			tutorialIsOver = true;
			tutorialAnimator.SetTrigger("Stop_Finger_Tutorial");
		}
	}

	/// <summary>
	/// Tints every collected sprite white when state is true and grey otherwise. The finger
	/// tutorial is touched only in segments 25 and 40: it starts when allowTutorial and state are
	/// true and the tutorial is not over; otherwise, when allowTutorial is true, it stops.
	/// </summary>
	public void SetHighlightColors(bool state, bool allowTutorial)
	{
		foreach (SpriteRenderer spriteRenderer in allSprites)
		{
			Color targetColor;

			if (state)
			{
				targetColor = Color.white;
			}
				
			else
			{
				targetColor = Color.grey;
			}


			spriteRenderer.color = targetColor;
		}

		int actualSegment = Menu.Instance.ActualSegmentIndex();

		Debug.Log("Actual Segment: " + actualSegment + " Allow Tuztorial: " + allowTutorial + " Tutorial is Over: " + tutorialIsOver + " state: " + state);

		if (actualSegment == 25 || actualSegment == 40)
		{
			if(allowTutorial && !tutorialIsOver && state)
			{
				tutorialAnimator.SetTrigger("Start_Finger_Tutorial");
			}
			else if(allowTutorial)
			{
				tutorialAnimator.SetTrigger("Stop_Finger_Tutorial");
			}
		}
	}

	void FixedUpdate()
	{
		if (spawnWholeWord)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so this measures physics
			// time for the upward-force window.
			spawnForceTimer += Time.deltaTime;
			SpawnWholeWord();
		}
	}

	// Update is called once per frame
	void Update()
	{
		// The mini-game path ignores hero state and stopMachine and spawns only after
		// mMiniGameStartSpawn is set.
		if (machineType == MachineType.MiniGame02)
		{
			if ( instantiationStrings.Count > 0 && mMiniGameStartSpawn && MachineIsSpawnsor() )
			{
				if ( spawnWholeWordRoutine == null )
				{
					spawnWholeWordRoutine = StartCoroutine(StartSpawnWholeWord());
				}
			}
		}
		else
		{
			if (!HeroController.heroIsUsingDisplay && !stopMachine)
			{
				if (MachineIsUse() && machineIsMovingLetter && !HeroController.heroIsScrambling)
				{
					MoveLetterOut();
				}

				// Once the queue holds as many letters as there are teleport points while active,
				// the word is recorded reversed, the letters are sent out, the display is cleared
				// and the machine is switched off with its timer reset. Because machineActive
				// becomes false, this block runs once per filled queue.
				if (MachineIsBossfightSpawnsor() && instantiationStrings.Count == teleportPositions.Length && machineActive)
				{
					wordCraftScript.AddToCreatedWords(StringManager.GetReversedWord(instantiationStrings.ToArray()));
					fenrirFightScript.activeSpawnsorType = FenrirFight.activeSpawnsorTypes.HERO;
					StartCoroutine(StartLettersMovementToTeleporters(instantiationStrings.ToArray()));
					display.RemoveAllLettersFromCue();
					ActivateSpawnsor(false, true);
					fenrirFightScript.CloseGates();
				}

				if (instantiationStrings.Count > 0 && !HeroController.heroIsScrambling)
				{
					if (MachineIsUse())
					{
						// InstantiationTimer clamps to instantiationTime, so equality holds once
						// 0.3 s has built up without a reset; at 60 frames per second that is
						// about 18 frames.
						if (InstantiationTimer() == instantiationTime)
						{
							InstantiateLetter();
							ResetInstantiationTimer();
						}
					}
					else if (MachineIsSpawnsor())
					{
						if ( spawnWholeWordRoutine == null )
						{
							spawnWholeWordRoutine = StartCoroutine(StartSpawnWholeWord());
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Cancels only a pending or running spawn routine; letters already spawned keep animating,
	/// because spawnWholeWord is left as it is.
	/// </summary>
	public void StopWholeWordSpawn()
	{
		if ( MachineIsSpawnsor() )
		{
			if ( spawnWholeWordRoutine != null )
			{
				StopCoroutine(spawnWholeWordRoutine);
				spawnWholeWordRoutine = null;
			}

			mMiniGameStartSpawn = false;
		}
	}

	private void SetupLetters()
	{
		// New lists drop the previous queue and the references to created letters; SetupLetters
		// itself adds nothing to the queue.
		instantiatedLetterBehaviourScripts = new List<LetterBehaviour>();
		instantiationStrings = new List<string>();
		GetAllowedWordsLetters();

		// The mini-game has no sign letters to fill.
		if (machineType != MachineType.MiniGame02)
		{
			GetSignLetters();
		}
		
	}

	/// <summary>
	/// Caches components and overwrites the speed and push tunables set in the inspector. It then
	/// derives the letters and sets the initial active state for each machine type.
	/// </summary>
	public void StartConfiguration()
	{
		thisTransform = transform;
		worldScript = GameObject.FindGameObjectWithTag("world").GetComponent<World>();
		AnimationManager.GetMainAnimator(transform, ref myAnimator);
		audioScript = GetComponent<Audio>();
		displayTouch = GetComponentInChildren<Touch_Wii>();
		display = GetComponentInChildren<Display>();
		machineIsMovingLetter = false;
		moveLetterSpeed = 6.5f;
		animatorSpeed = 1.5f;
		heropushOutForce = 300.0f;
		stopSoundTriggered = false;


		// A Garmr spawnsor skips letter setup, so its queue keeps whatever list it already had.
		if (!MachineIsGarmrSpawnsor())
		{
			SetupLetters();
		}

		if (MachineIsUse() || MachineIsSpawnsor())
		{
			if (machineIsMovingLetter)
			{
				InstantiateLetter();
			}
			else if (MachineIsUse())
			{
				// Use machines count as active at once; spawnsors follow activeAtStart and leave
				// the timer alone.
				machineActive = true;
			}
			else if (MachineIsSpawnsor())
			{
				if (activeAtStart)
				{
					ActivateSpawnsor(true, false);
				}
				else
				{
					ActivateSpawnsor(false, false);
				}
			}
		}
	}

	private void GetSignLetters()
	{
		// Child i of signLettersParent shows allowed letter i, so there must be at least as many
		// children as distinct letters or GetChild throws.
		for (int i = 0; i < allowedLetterStrings.Length; i++)
		{
			signLettersParent.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().sprite = World.georgiaLetterSprites["georgia_" + allowedLetterStrings[i]];
		}
	}

	public void StartReconfiguration()
	{
		display.startReconfigurationAnimation = true;
	}

	/// <summary>
	/// Clears the display's letters, then rebuilds the allowed letters and empties the queue.
	/// </summary>
	public void ReconfigureLetters()
	{
		Reset();
		SetupLetters();
	}

	private void Reset()
	{
		display.DeleteLetters();
	}

	private bool MachineIsUse()
	{
		return machineType == MachineType.useMachine;
	}

	private bool MachineIsSpawnsor()
	{
		// MiniGame02 counts as a spawnsor, so it shares the whole-word spawn code.
		return machineType == MachineType.Spawnsor || machineType == MachineType.MiniGame02;
	}

	public bool MachineIsBossfightSpawnsor()
	{
		return machineType == MachineType.BossfightSpawnsor;
	}

	private bool MachineIsGarmrSpawnsor()
	{
		return machineType == MachineType.GarmrSpawnsor;
	}

	/// <summary>
	/// Called by name two seconds after a spawnsor is switched off; it also empties the queue.
	/// </summary>
	public void DeactivateDisplay()
	{
		display.Deactivate();
		instantiationStrings.Clear();
	}

	/// <summary>
	/// The animator, the display and the 2 s delayed deactivation react only when machineActive
	/// actually changes. The timer part runs on every call where a timer is assigned and setTimer
	/// is true, sending "activate" or "reset" to both the world timer and the UI timer.
	/// </summary>
	public void ActivateSpawnsor(bool condition, bool setTimer)
	{
		if (machineActive != condition)
		{
			if (myAnimator.GetBool("activate") != condition)
			{
				myAnimator.SetBool("activate", condition);
			}

			display.ActivateDisplay(false, string.Empty);
			machineActive = condition;

			if (!condition)
			{
				StartCoroutine(Wait.CallMethod(2.0f, "DeactivateDisplay", gameObject));
			}
		}

		if (timer && setTimer)
		{
			string timerParameter = condition ? "activate" : "reset";
			timer.SetTrigger(timerParameter);
			DisplayCamera.SetUITimer(timerParameter);
		}
	}

	public void ResetTimer()
	{
		timer.SetTrigger("reset");
		DisplayCamera.SetUITimer("reset");
	}

	private float HorizontalDistanceToSource()
	{
		// Positive once the letter is to the right of the spawn point; MoveLetterOut compares it
		// with 5.7.
		return lastLetterBehaviour.thisTransform.position.x - letterInstantiationPosition.position.x;
	}

	/// <summary>
	/// Releases the letter the machine was carrying: the wall comes back at once, the letter is
	/// unfixed and it joins the word craft once.
	/// </summary>
	private void ResetMachineIsMovingLetter()
	{
		machineIsMovingLetter = false;

		if (pseudoWall)
		{
			StartCoroutine(PseudoWallActive(true, 0.0f));
		}

		lastLetterBehaviour.letterScript.fixedLetter = false;

		if (!lastLetterBehaviour.letterScript.addLetterToWc)
		{
			lastLetterBehaviour.letterScript.addLetterToWc = true;
			lastLetterBehaviour.letterScript.AddLetterToWC();
		}
	}

	public void SetBossFightSpawningLetters(bool condition)
	{
		bossFightSpawningLetters = condition;
	}

	public bool BossFightSpawningLetters()
	{
		return bossFightSpawningLetters;
	}

	/// <summary>
	/// Spawns letters[3] first, down to letters[0], each at teleportPositions[i], taking about 0.23
	/// s per letter. The letters are fixed, have colliders off, do not respawn and follow their
	/// point's curve. The bossFightSpawningLetters flag is set here and not cleared by this
	/// routine.
	/// </summary>
	public IEnumerator StartLettersMovementToTeleporters(string[] letters)
	{
		SetBossFightSpawningLetters(true);
		int i = 3;

		while (i >= 0)
		{
			teleporterSpawnsor.SetTrigger("spawn_letter");
			yield return new WaitForSeconds(0.03f);
			Transform nextPos = teleportPositions[i];
			GameObject nextLetter = World.letterPrefabs[letters[i]];
			GameObject newLetter = Instantiate(nextLetter, nextPos.position, Quaternion.identity);
			World.destroyOnDeathAdditionalGameObjects.Add(newLetter);
			LetterBehaviour myLetterBehaviour = newLetter.GetComponentInChildren<LetterBehaviour>();
			myLetterBehaviour.absoluteFixed = true;
			myLetterBehaviour.enableColliders = false;
			myLetterBehaviour.doNotRespawn = true;
			myLetterBehaviour.gameObject.layer = 27;

			LetterCurveLerp myLetterCurveLerp = myLetterBehaviour.gameObject.AddComponent<LetterCurveLerp>();
			myLetterCurveLerp.SetCurvePositions(nextPos.GetComponent<CurvePositions>().curvePositions);
			myLetterCurveLerp.lerpThroughCurve = true;
			newLetter.GetComponent<InstantiationValuesManager>().instantiationIndex = -1;

			// An "o" prefab needs its master letter set up and reconfigured separately.
			if (nextLetter.name.Contains("letter_o"))
			{
				LetterBehaviour LetterChildsMasterLetter = newLetter.GetComponentInChildren<LetterChilds>().masterLetter.GetComponent<LetterBehaviour>();
				LetterChildsMasterLetter.Setup(0.0f);
				LetterChildsMasterLetter.ReconfigureLetterO();
			}

			yield return new WaitForSeconds(0.2f);
			i--;
		}
	}

	private void MoveLetterOut()
	{
		// While the letter is under 5.7 units from the source, its x velocity is held at
		// moveLetterSpeed and the timer is reset so the next letter waits. Beyond that, the
		// velocity is damped toward zero by deltaTime×5 per frame, the letter is released, and the
		// stop sounds play once per letter through stopSoundTriggered.
		if (lastLetterBehaviour)
		{
			if (HorizontalDistanceToSource() < 5.7f)
			{
				Vector2 lastLetterVelocity = lastLetterBehaviour.thisRigisbody2D.velocity;
				lastLetterVelocity.x = moveLetterSpeed;
				lastLetterBehaviour.thisRigisbody2D.velocity = lastLetterVelocity;
				ResetInstantiationTimer();
			}
			else
			{
				lastLetterBehaviour.thisRigisbody2D.velocity = Vector2.Lerp(lastLetterBehaviour.thisRigisbody2D.velocity, Vector2.zero, Time.deltaTime * 5.0f);

				if (MachineIsUse())
				{
					ResetMachineIsMovingLetter();
				}

				if (!stopSoundTriggered)
				{
					PlayStopMovingSound();
					StopConveyorBeltSound();
					stopSoundTriggered = true;
				}
			}
		}
	}

	/// <summary>
	/// Applies heropushOutForce along +x on each physics step the player stays while a letter is
	/// moving.
	/// </summary>
	private void MoveHeroOut(Rigidbody2D theRigidBody2D)
	{
		Vector3 forceDir = Vector3.zero;
		forceDir.x = heropushOutForce;
		theRigidBody2D.AddForce(forceDir);
	}

	/// <summary>
	/// Shuffles in place from the end; Random.Range with ints excludes its maximum, so each index i
	/// swaps with an index strictly below i.
	/// </summary>
	private static void RandomizeArray(string[] array)
	{
		for (int i = (array.Length - 1); i > 0; i--)
		{
			int rnd = UnityEngine.Random.Range(0, i);

			string tempString = array[i];
			array[i] = array[rnd];
			array[rnd] = tempString;
		}
	}

	/// <summary>
	/// Appends every character of the first word, duplicates included.
	/// </summary>
	private void GetRandomWordLetters(string[] wordsArray, List<string> importantLettersList)
	{
		string importantWord = wordsArray[0];

		for (int i = 0; i < importantWord.Length; i++)
		{
			string nextLetter = Convert.ToString(importantWord[i]);
			importantLettersList.Add(nextLetter);
		}
	}

	private void PassDisplayLetters()
	{
		GetComponentInChildren<Display>().GetLetters(allowedLetterStrings);
	}

	/// <summary>
	/// The first word's letters go first, then new distinct letters until the list reaches n + n/3
	/// (integer division, n = first word length); later distinct letters go to a second list. Each
	/// part is shuffled separately and appended to the queue. Example: "cat-dog" gives n = 3 and a
	/// cap of 4, so important = c,a,t,d and rest = o,g.
	/// </summary>
	private void RandomizeAllowedLetters(string[] wordsArray)
	{
		List<string> importantLettersList = new List<string>();
		List<string> restLetterList = new List<string>();
		GetRandomWordLetters(wordsArray, importantLettersList);
		int numberOfRandomLettersToPutIn = importantLettersList.Count;

		for (int i = 0; i < wordsArray.Length; i++)
		{
			for (int j = 0; j < wordsArray[i].Length; j++)
			{
				string nextLetter = Convert.ToString(wordsArray[i][j]);

				if (importantLettersList.Count < (numberOfRandomLettersToPutIn + (numberOfRandomLettersToPutIn / 3)))
				{
					if (!importantLettersList.Contains(nextLetter))
					{
						importantLettersList.Add(nextLetter);
					}
				}
				else
				{
					if (!importantLettersList.Contains(nextLetter) && !restLetterList.Contains(nextLetter))
					{
						restLetterList.Add(nextLetter);
					}
				}
			}
		}

		string[] importantLettersArray = importantLettersList.ToArray();
		string[] restLettersArray = restLetterList.ToArray();
		RandomizeArray(importantLettersArray);
		RandomizeArray(restLettersArray);
		instantiationStrings.AddRange(importantLettersArray);
		instantiationStrings.AddRange(restLettersArray);
		allowedLetterStrings = instantiationStrings.ToArray();
	}

	/// <summary>
	/// Collects distinct characters in first-seen, case-sensitive order; "cat-dog" gives
	/// c,a,t,d,o,g.
	/// </summary>
	private void GetAllowedLetters(string[] wordsArray)
	{
		List<string> nextList = new List<string>();

		for (int i = 0; i < wordsArray.Length; i++)
		{
			for (int j = 0; j < wordsArray[i].Length; j++)
			{
				string nextLetter = Convert.ToString(wordsArray[i][j]);

				if (!nextList.Contains(nextLetter))
				{
					nextList.Add(nextLetter);
				}
			}
		}

		allowedLetterStrings = nextList.ToArray();
	}

	private void GetAllowedWordsLetters()
	{
		string[] wordsArray = allowedWords.Split(new char[] { '-' });
		GetAllowedLetters(wordsArray);
		// The display receives the letters at the end of the frame through a name-based call.
		StartCoroutine(Wait.CallMethodAtEndFrame("PassDisplayLetters", gameObject));
	}

	private IEnumerator PseudoWallActive(bool condition, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		if (pseudoWall.enabled != condition)
		{
			pseudoWall.enabled = condition;
		}
	}

	private IEnumerator AddToresetOnDeathIn(float waitTime, GameObject newLetter)
	{
		yield return new WaitForSeconds(waitTime);
		World.destroyOnDeathAdditionalGameObjects.Add(newLetter);
	}

	private void InstantiateLetter()
	{
		// Before a new letter appears, the previous one is added to the word craft if it has not
		// been yet, and unfixed.
		if (MachineIsUse())
		{
			machineIsMovingLetter = true;

			if (lastLetterBehaviour)
			{
				if (!lastLetterBehaviour.letterScript.addLetterToWc)
				{
					lastLetterBehaviour.letterScript.addLetterToWc = true;
					lastLetterBehaviour.letterScript.AddLetterToWC();
				}

				if (lastLetterBehaviour.letterScript.fixedLetter)
				{
					lastLetterBehaviour.letterScript.fixedLetter = false;
				}
			}
		}

		// Always uses queue entry 0 and removes cue 0 from the display; instantiationStrings
		// itself is not changed here.
		GameObject newLetter = Instantiate(World.letterPrefabs[instantiationStrings[0]], letterInstantiationPosition.position, Quaternion.identity);
		newLetter.GetComponent<InstantiationValuesManager>().instantiationIndex = -1;
		display.RemoveLetterFromCue(0);
		World.destroyOnDeathAdditionalGameObjects.Add(newLetter);

		instantiatedLetterBehaviourScripts.Add(newLetter.GetComponent<LetterChilds>().masterLetter.GetComponent<LetterBehaviour>());
		lastLetterBehaviour = instantiatedLetterBehaviourScripts[instantiatedLetterBehaviourScripts.Count - 1];

		// Use-machine letters stay fixed and out of the word craft until
		// ResetMachineIsMovingLetter releases them.
		if (MachineIsUse())
		{
			Letter LastLetterBehaviourLetterScript = newLetter.GetComponentInChildren<Letter>();
			LastLetterBehaviourLetterScript.fixedLetter = true;
			LastLetterBehaviourLetterScript.addLetterToWc = false;
		}
		else if (MachineIsBossfightSpawnsor())
		{
			lastLetterBehaviour.GetAnimator();
			lastLetterBehaviour.GoToSpawnsor();
		}


		lastLetterBehaviour.doNotRespawn = true;
		lastLetterBehaviour.Setup(0.0f);
		lastLetterBehaviour.useMachineScript = this;
		newLetter.transform.parent = worldScript.spawnParent;


		if (pseudoWall)
		{
			StartCoroutine(PseudoWallActive(false, 0.5f));
		}

		if (MachineIsUse())
		{
			PlayStartMovingSound();
			PlayConceyorBeltSound();
			stopSoundTriggered = false;
		}
	}

	/// <summary>
	/// Each letter starts at scale 0.1 with its animator off, zero velocity and colliders disabled
	/// at the end of the frame. Its upward force is 2000 for "o", otherwise a random integer from
	/// 400 to 529, since the int Range excludes 530. Prefabs here come from Menu.letterPrefabs, not
	/// World.letterPrefabs.
	/// </summary>
	private void ConfigureSpawnStartCondition(Vector3 startPosition, int i)
	{
		GameObject newLetter = Instantiate(Menu.letterPrefabs[instantiationStrings[i]], startPosition, Quaternion.identity);
		newLetter.GetComponent<InstantiationValuesManager>().instantiationIndex = -1;
		World.destroyOnDeathAdditionalGameObjects.Add(newLetter);
		instantiatedLetterBehaviourScripts.Add(newLetter.GetComponent<LetterChilds>().masterLetter.GetComponent<LetterBehaviour>());
		lastLetterBehaviour = instantiatedLetterBehaviourScripts[instantiatedLetterBehaviourScripts.Count - 1];
		lastLetterBehaviour.GetAnimator();
		lastLetterBehaviour.GoToSpawnsor();
		lastLetterBehaviour.doNotRespawn = true;
		spawnLetterScripts[i] = newLetter.GetComponentInChildren<Letter>();
		spawnLetterScripts[i].addLetterToWc = false;
		lastLetterBehaviour.Setup(0.0f);
		lastLetterBehaviour.useMachineScript = this;
		newLetter.transform.parent = worldScript.spawnParent;
		spawnLetters[i] = newLetter.transform.GetChild(0);
		spawnLetters[i].GetComponent<Animator>().enabled = false;
		spawnLetters[i].localScale = new Vector3(0.1f, 0.1f, 0.1f);
		StartCoroutine(EnableLetterCollidersAtEndFrame(spawnLetters[i], false));
		Rigidbody2D spawnLetterRigisbody2D = spawnLetters[i].GetComponent<Rigidbody2D>();
		spawnLetterRigisbody2D.velocity = Vector2.zero;

		if (spawnLetterScripts[i].thisLetter == "o")
		{
			spawnForce[i] = 2000;
		}
		else
		{
			spawnForce[i] = UnityEngine.Random.Range(400, 530);
		}
	}

	/// <summary>
	/// Must run from the last index down, because each end x depends on entry i+1. The last letter
	/// ends 3 units left of its start, or stays put when it is the only letter. Every other letter
	/// sits to the right of the next one: x = next x + both half-width offsets − 0.1 −
	/// WordCraft.letterWcTriggerSizeDiferenceHalfDistance. For example, next x = −3 with offsets of
	/// 0.5 each gives −2.1 minus that constant. Only x is set and read for these entries.
	/// </summary>
	private void SpawnEndPositions(int i)
	{
		Letter lastLetterScript = spawnLetterScripts[i];
		lastLetterScript.MyStart();
		float lastLetterSpackingOffset = lastLetterScript.triggersHalfSize[0].x - lastLetterScript.wcTriggers[0].offset.x;

		if (i == (instantiationStrings.Count - 1))
		{
			spawnsorLettersEndHorizontalPositions[i] = spawnLetters[i].position + new Vector3(instantiationStrings.Count == 1 ? 0 : -3, 0.0f, 0.0f);
		}
		else
		{
			Letter nextLetterScript = spawnLetterScripts[i + 1];
			nextLetterScript.MyStart();
			float nextLetterSpackingOffset = nextLetterScript.triggersHalfSize[0].x - nextLetterScript.wcTriggers[0].offset.x;
			spawnsorLettersEndHorizontalPositions[i].x = spawnsorLettersEndHorizontalPositions[i + 1].x + nextLetterSpackingOffset + lastLetterSpackingOffset - 0.1f - WordCraft.letterWcTriggerSizeDiferenceHalfDistance;
		}
	}

	private void PutLettersInStartCondition()
	{
		// All letters start together, 2 units above the machine; the spawn animation is triggered
		// before they are created.
		spawnsorLettersEndHorizontalPositions = new Vector3[instantiationStrings.Count];
		Vector3 startPosition = thisTransform.position;
		startPosition.y += 2.0f;
		spawnForce = new float[instantiationStrings.Count];
		spawnLetters = new Transform[instantiationStrings.Count];
		spawnLetterScripts = new Letter[instantiationStrings.Count];
		myAnimator.SetTrigger("spawn");

		for (int i = 0; i < instantiationStrings.Count; i++)
		{
			ConfigureSpawnStartCondition(startPosition, i);
		}

		for (int i = instantiationStrings.Count - 1; i >= 0; i--)
		{
			SpawnEndPositions(i);
		}

		display.RemoveAllLettersFromCue();
	}

	/// <summary>
	/// Waits a frame end, then toggles all 2D colliders except those matched by "wc_Collider", and
	/// records the state on the letter.
	/// </summary>
	private IEnumerator EnableLetterCollidersAtEndFrame(Transform thisLetter, bool condition)
	{
		yield return new WaitForEndOfFrame();
		myClasses.ColliderManager.EnableAll2DCollidersIgnoring("wc_Collider", thisLetter, condition);
		thisLetter.GetComponent<LetterBehaviour>().enableColliders = condition;
	}

	private void SpawnWholeWord()
	{
		// Scale moves toward one by deltaTime×3.5 per step. From 0.1 with a 0.02 s step, the first
		// step gives 0.163, and it passes 0.95 after about 40 steps, around 0.8 s.
		for (int i = 0; i < spawnLetters.Length; i++)
		{
			float lerpFactore = Time.deltaTime * 3.5f;
			spawnLetters[i].localScale = Vector3.Lerp(spawnLetters[i].localScale, Vector2.one, lerpFactore);

			if (correctWcLetterPositions)
			{
				spawnLetterScripts[i].letterBehaviour.MakeDynamic();
				Vector3 spawnLetterTargetPos = spawnLetters[i].transform.position;
				spawnLetterTargetPos.x = Mathf.Lerp(spawnLetterTargetPos.x, spawnsorLettersEndHorizontalPositions[i].x, lerpFactore * 1.2f);
				spawnLetters[i].transform.position = spawnLetterTargetPos;
			}

			if (spawnForceTimer < timeAplyingSpawnForce)
			{
				spawnLetters[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(0.0f, spawnForce[i]), ForceMode2D.Force);
			}

			// Near full size, the scale is snapped to exactly one, the letter joins the word craft
			// and its colliders are enabled.
			if (spawnLetters[i].localScale.x > 0.95f)
			{
				spawnLetters[i].localScale = Vector3.one;
				spawnLetterScripts[i].addLetterToWc = true;
				spawnLetterScripts[i].AddLetterToWC();
				StartCoroutine(EnableLetterCollidersAtEndFrame(spawnLetters[i], true));
			}

			// Animators come on only once the first letter has reached exact scale one.
			if (spawnLetters[0].localScale.x == 1.0f)
			{
				spawnLetterScripts[i].letterBehaviour.EnableAnimator(true);
			}

			// All letters start at the same scale and grow at the same rate, so the last one
			// reaching one ends the spawn and clears the created-letter list.
			if (spawnLetters[spawnLetters.Length - 1].localScale.x == 1.0f)
			{
				spawnWholeWord = false;
				instantiatedLetterBehaviourScripts.Clear();
			}
		}
	}

	private void CorrectletterPositions()
	{
		correctWcLetterPositions = true;
	}

	/// <summary>
	/// After the delay, a set delegate gets the queue joined in reverse, for example ["t","a","c"]
	/// gives "cat". The letters are placed, the animation starts, and the sideways slide begins 0.2
	/// s later. After one more second, the mini-game flag and the routine handle are cleared so
	/// Update can start another spawn.
	/// </summary>
	private IEnumerator StartSpawnWholeWord()
	{
		yield return new WaitForSeconds(mSpawnDelayTime);

		correctWcLetterPositions = false;
		spawnForceTimer = 0.0f;

		if (mSpawnWordDelegate != null)
		{
			string word = string.Empty;
			for (int i = instantiationStrings.Count - 1; i >= 0; i--)
			{
				word += instantiationStrings[i];
			}

			mSpawnWordDelegate (word);
		}

		PutLettersInStartCondition();
		spawnWholeWord = true;
		StartCoroutine(Wait.CallMethod(0.2f, "CorrectletterPositions", gameObject));

		yield return new WaitForSeconds (1.0f);
		mMiniGameStartSpawn = false;
		spawnWholeWordRoutine = null;
	}

	public void ResetInstantiationTimer()
	{
		if (instantiationTimer != 0.0f)
		{
			instantiationTimer = 0.0f;
		}
	}

	/// <summary>
	/// Advances only while the hero is not scrambling and returns the time clamped to
	/// instantiationTime; while scrambling it returns 0, so Update's equality check fails.
	/// </summary>
	private float InstantiationTimer()
	{
		float instReturn = 0.0f;

		if (!HeroController.heroIsScrambling)
		{
			instantiationTimer += Time.deltaTime;
			instReturn = Mathf.Clamp(instantiationTimer, 0.0f, instantiationTime);
		}

		return instReturn;
	}

	private void PlayStartMovingSound()
	{
		audioScript.PlayAudio_Source_Audio("0-0");
	}

	private void PlayStopMovingSound()
	{
		audioScript.PlayAudio_Source_Audio("0-1");
	}

	private void PlayConceyorBeltSound()
	{
		audioScript.RandomizeAudio_Source_startIndex_endIndex("1-2-3");
	}

	private void StopConveyorBeltSound()
	{
		audioScript.StopSound_AudioSource(1);
	}

	public void SaveOriginalInstantiationStrings()
	{
		originalInstantiationStrings = instantiationStrings.ToArray();
	}

	public void AddToInstantiation(int index, string letter)
	{
		// List.Insert throws if index is greater than the current count.
		instantiationStrings.Insert(index, letter);
	}

	public void RemoveFromInstantiation(int queueIndex)
	{
		instantiationStrings.RemoveAt(queueIndex);
	}

	public void StopMachine(bool condition)
	{
		stopMachine = condition;
	}

	public void FirstBossFightActivation()
	{
		myAnimator.SetTrigger("first_activation");
		display.SetDisplayIsWorking(true);
		ActivateSpawnsor(true, false);
	}

	/// <summary>
	/// The null check on the animator lets this be called before StartConfiguration has assigned
	/// it.
	/// </summary>
	public void ActivateDisplayLight(bool condition)
	{
		if (myAnimator && myAnimator.GetBool("activate_display_light") != condition)
		{
			myAnimator.SetBool("activate_display_light", condition);
		}
	}

	public void SetNoInput(bool _value)
	{
		mNoInput = _value;
	}

	public bool GetNoInput()
	{
		return mNoInput;
	}
}
