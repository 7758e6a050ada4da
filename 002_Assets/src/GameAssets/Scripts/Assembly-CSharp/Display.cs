/*
 * Runs the letter-selection display of a machine the hero can stand at. Entering the trigger turns
 * the display on. A touch button (or the touch path on mobile) then opens it through
 * ActivateDisplayUse. From there, keys or touch buttons move letters from the allowed row into a
 * queue. The queue stays mirrored in useMachine.instantiationStrings and its plates manager.
 * CancelDisplayUse closes it again. Four parallel queue lists plus selectionIndex and inQueueArray
 * form the shared selection state, so every queue edit must touch all lists and the machine's
 * strings at the same index. Machines of type MiniGame02 skip the trigger, blur, menu lock and
 * close logic in several places.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using myClasses;

public class Display : MonoBehaviour
{
	/// <summary>
	/// Plays the feedback sounds; the string passed to it is handed through unchanged.
	/// </summary>
	public Audio audioScript;

	public Animator gamePadAnimator;

	/// <summary>
	/// Cached in Start and used as the parent of the letters container.
	/// </summary>
	private Transform thisTransform;

	public bool displayOn;

	private Transform[] allowedLettersTransforms;

	private Animator[] allowedLettersAnimators;

	private Transform displayObjectsParent;

	/// <summary>
	/// Letters per row of the allowed grid; set to 6 in Start. Both PositionLetters and the up/down
	/// key moves depend on it.
	/// </summary>
	private int maxPerRow;

	private Touch_Wii touch;

	public UseMachine useMachine;

	private GameObject mCommitPlate;

	private GameObject mAbortPlate;

	public GameObject mCommitCheckPrefab;

	public GameObject mAbortCheckPrefab;

	private bool mCommitButtonSelected;

	/// <summary>
	/// When false, neither the trigger nor the touch button can open the display.
	/// </summary>
	public bool mDisplayIsWorking = true;

	/// <summary>
	/// Fixed step, in seconds, used to drive animators and input by hand while UpdateOnPause runs,
	/// and for the scale lerp when timeScale is zero.
	/// </summary>
	private float mUpdateOnPauseSpeed = 0.02f;

	[HideInInspector]
	private Animator[] displayLightsAnimator;

	[HideInInspector]
	private Animator[] gamePadDisplayLightsAnimator;

	[HideInInspector]
	private SpriteRenderer[] gamePadButtonsRenderers;

	public Transform firstDisplayLightPosition;

	public Vector2 instantiationDistance;

	/// <summary>
	/// Index into allowed letters when inQueueArray is false, and into the queue lists when it is
	/// true; every switch between the two converts it.
	/// </summary>
	private int selectionIndex;

	private bool triggerEntered;

	public float myColorIndex;

	public GameObject[] platePrefabs;

	public bool startReconfigurationAnimation;

	/// <summary>
	/// Scale applied to the sign letters during the reconfiguration animation; x runs from 0.5 to 1
	/// and y from 0 to 1.
	/// </summary>
	private Vector3 letterScale = Vector3.one;

	/// <summary>
	/// Runs from 0 to 1. It is 1 at rest, falls to 0 and rises back during ScaleAllLetters.
	/// </summary>
	private float lerpIndex = 1f;

	/// <summary>
	/// -1 while shrinking and 1 while growing back; ScaleAllLetters flips it at each end.
	/// </summary>
	private int scaleDirection = -1;

	private static bool runsOnNintendoPlatform;

	private HeroController myHeroController;

	private MainCamera mainCameraScript;

	/// <summary>
	/// queuePlates, queueAnimators, queuePlateRenderers and letterRenderer are parallel: element i
	/// of each belongs to queue slot i, which also matches useMachine.instantiationStrings[i].
	/// </summary>
	private List<Transform> queuePlates;

	private List<Animator> queueAnimators;

	private List<SpriteRenderer> queuePlateRenderers;

	private List<SpriteRenderer> letterRenderer;

	/// <summary>
	/// Local position of queue slot 0. Later slots step left by queuePlatesSeparation, so slot 0 is
	/// the rightmost plate.
	/// </summary>
	private Vector3 firstQueuePosition;

	private float queuePlatesSeparation;

	/// <summary>
	/// True while keyboard/gamepad selection is in the queue rather than the allowed row.
	/// </summary>
	private bool inQueueArray;

	/// <summary>
	/// Last animator given the "use" trigger; UpdateOnPause keeps stepping it so its animation
	/// finishes while paused.
	/// </summary>
	private Animator mAnimatorInUse;

	/// <summary>
	/// Time.time of the last queue swap; SwitchingLetters uses it as a 0.13 second cooldown.
	/// </summary>
	private float letterSwitchTime;

	public bool usingTimer;

	/// <summary>
	/// Set by a swap so the next remove press only clears it instead of deleting a letter.
	/// </summary>
	private bool mQueueLetterHasBeenMoved;

	private GameObject mDisplay_letters_Object;

	private void Start()
	{
		// useMachine must be found before InitiateQueArrays runs, because that call reads
		// useMachine's strings and plates manager.
		thisTransform = base.transform;
		displayOn = false;
		maxPerRow = 6;
		touch = GetComponent<Touch_Wii>();
		useMachine = thisTransform.parent.GetComponent<UseMachine>();
		selectionIndex = 0;
		myColorIndex = 0f;
		startReconfigurationAnimation = false;
		letterScale = Vector3.one;
		lerpIndex = 1f;
		scaleDirection = -1;
		mainCameraScript = Camera.main.GetComponent<MainCamera>();
		InitiateQueArrays();
		firstQueuePosition = new Vector3(4.54f, -2f, 1f);
		queuePlatesSeparation = 1.3f;
		inQueueArray = false;
		letterSwitchTime = 0f;
	}

	/// <summary>
	/// Waits in scaled time, then turns the display on and opens it directly, as if the player had
	/// entered and pressed the button.
	/// </summary>
	private System.Collections.IEnumerator ActivateDisplayAfter(float _time)
	{
		yield return new WaitForSeconds(_time);
		ActivateDisplay(true, "0-0");
		ActivateDisplayUse(usingTimer);
	}

	public void SetDisplayIsWorking(bool _condition)
	{
		mDisplayIsWorking = _condition;
	}

	public bool GetDisplayIsWorking()
	{
		return mDisplayIsWorking;
	}

	/// <summary>
	/// Creates empty queue lists and pushes the machine's current strings to its plates manager. It
	/// also runs after ScaleAllLetters finishes a reconfiguration.
	/// </summary>
	private void InitiateQueArrays()
	{
		queuePlates = new List<Transform>();
		queueAnimators = new List<Animator>();
		queuePlateRenderers = new List<SpriteRenderer>();
		letterRenderer = new List<SpriteRenderer>();
		useMachine.myQueuePlatesManager.SetPlates(useMachine.instantiationStrings.ToArray());
	}

	/// <summary>
	/// Steps every display animator and the input clock by a fixed 0.02 s and waits that long in
	/// real time. The display therefore animates and reads input even when Time.timeScale is zero.
	/// The exit test comes after the wait, so the loop runs at least once and stops only when
	/// heroIsUsingDisplay becomes false.
	/// </summary>
	public IEnumerator UpdateOnPause()
	{
		while (true)
		{
			if (queueAnimators != null)
			{
				for (int a = 0; a < queueAnimators.Count; a++)
				{
					queueAnimators[a].Update(mUpdateOnPauseSpeed);
				}
			}
			if (displayLightsAnimator != null)
			{
				for (int i = 0; i < displayLightsAnimator.Length; i++)
				{
					displayLightsAnimator[i].Update(mUpdateOnPauseSpeed);
				}
			}
			if (gamePadDisplayLightsAnimator != null)
			{
				for (int j = 0; j < gamePadDisplayLightsAnimator.Length; j++)
				{
					gamePadDisplayLightsAnimator[j].Update(mUpdateOnPauseSpeed);
				}
			}
			if (allowedLettersAnimators != null)
			{
				for (int k = 0; k < allowedLettersAnimators.Length; k++)
				{
					allowedLettersAnimators[k].Update(mUpdateOnPauseSpeed);
				}
			}
			if (mAnimatorInUse != null)
			{
				mAnimatorInUse.Update(mUpdateOnPauseSpeed);
			}
			MyInput.SetInputTime(mUpdateOnPauseSpeed);
			yield return StartCoroutine(WaitForSeconds(mUpdateOnPauseSpeed));
			if (!HeroController.heroIsUsingDisplay)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Counts real time instead of scaled time, so it still finishes while the game is paused.
	/// </summary>
	public IEnumerator WaitForSeconds(float _time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + _time)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Only the first contact while the display is off does anything. ActivateDisplay sets
	/// triggerEntered, which blocks repeats, and a broken or inactive machine never lights up.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D mycollider)
	{
		if (useMachine.machineType == UseMachine.MachineType.MiniGame02)
		{
			return;
		}
		if (mycollider.tag == "Player")
		{
			if (!triggerEntered)
			{
				if (useMachine.machineActive && mDisplayIsWorking)
				{
					ActivateDisplay(true, "0-0");
					base.gameObject.transform.parent.transform.GetComponent<UseMachine>().SetHighlightColors(true, true);
				}
			}
		}
	}

	/// <summary>
	/// Leaving the trigger closes the display in full: lights off, selection mode left, highlight
	/// removed.
	/// </summary>
	private void OnTriggerExit2D(Collider2D mycollider)
	{
		if (useMachine.machineType == UseMachine.MachineType.MiniGame02)
		{
			return;
		}
		if (mycollider.tag != "Player")
		{
			return;
		}
		ActivateDisplay(false, string.Empty);
		StartCoroutine(CancelDisplayUse());
		base.gameObject.transform.parent.transform.GetComponent<UseMachine>().SetHighlightColors(false, true);
	}

	/// <summary>
	/// For MiniGame02 the display is only switched off; CancelDisplayUse is not started.
	/// </summary>
	public void Deactivate()
	{
		if (useMachine.machineType == UseMachine.MachineType.MiniGame02)
		{
			ActivateDisplay(false, string.Empty);
		}
		else
		{
			ActivateDisplay(false, string.Empty);
			StartCoroutine(CancelDisplayUse());
		}
	}

	/// <summary>
	/// Per frame, while no menu was active: if the display is on and the machine takes input, the
	/// hero may open it with the touch button. The hero must not already be using it, scrambling,
	/// stinging or dead, and the platform must not be Nintendo. Once open, non-mobile builds read
	/// keys, and apply or cancel keys close it; cancel also restores the original setup.
	/// </summary>
	private void Update()
	{
		if (!Menu.menuWasActive)
		{
			if (displayOn && !useMachine.GetNoInput())
			{
				if (!HeroController.heroIsUsingDisplay && HeroController.m_TouchButtonDown && !HeroController.scrambleIsPossible && !PlatformIndependant.RunsOnNintendoPlatform() && !World.myHeroController.stinging && !HeroController.heroDied && mDisplayIsWorking)
				{
					Debug.Log("Display activated");
					MobileManager.Instance.AllowTouchControl(true, true);
					ActivateDisplayUse(usingTimer);
					// Returning here skips the queue-full refresh for this frame; it runs on the
					// next frame.
					return;
				}
				else if (HeroController.heroIsUsingDisplay && !DeveloperCfg.IsMobile())
				{
					SelectLettersWithKeys();
					if (!PlatformIndependant.RunsOnNintendoPlatform())
					{
						if (MyInput.ApplySpawnsorKeyDown())
						{
							StartCoroutine(CancelDisplayUse());
						}
						else if (MyInput.CancelSpawnsorKeyDown() && useMachine.machineType != UseMachine.MachineType.MiniGame02)
						{
							ResetToOriginalSpawnsorSetup();
							StartCoroutine(CancelDisplayUse());
						}
					}
				}
				// Refreshed every frame while the display is on; GoToQueueIsFull only acts when
				// the state actually changes.
				if (SelectionQueueFull())
				{
					GoToQueueIsFull(true);
				}
				else
				{
					GoToQueueIsFull(false);
				}
			}
			// Runs even when the display is off, so a reconfiguration started elsewhere finishes
			// on its own.
			if (startReconfigurationAnimation)
			{
				ScaleAllLetters();
			}
		}
	}

	private void PlayDisplayFeedBackSound(string audioIndexString)
	{
		audioScript.PlayAudio_Source_Audio(audioIndexString);
	}

	private void GamepadDisplaySpriteOn(bool condition)
	{
		gamePadAnimator.SetBool("on", condition);
	}

	private void GetHeroController()
	{
		if (myHeroController == null)
		{
			myHeroController = World.hero.GetComponent<HeroController>();
		}
	}

	/// <summary>
	/// State changes only when condition differs from displayOn, so repeated calls play no extra
	/// sound. The hint system is updated on every call. Registering this display on HeroController
	/// lets the hero reach whichever display it last touched. Turning off also clears
	/// heroIsUsingDisplay.
	/// </summary>
	public void ActivateDisplay(bool condition, string audioIndexString)
	{
		if (displayOn != condition)
		{
			triggerEntered = condition;
			displayOn = condition;
			HeroController.inDisplayTrigger = condition;
			GetHeroController();

			if (HeroController.displaySript != this)
			{
				HeroController.displaySript = this;
			}

			if (condition)
			{
				PlayDisplayFeedBackSound(audioIndexString);
				inQueueArray = false;
			}
			else
			{
				HeroController.heroIsUsingDisplay = false;
			}
			GamepadDisplaySpriteOn(condition);
			useMachine.ActivateDisplayLight(condition);
		}
		HintSystem hs = HintSystem.Instance;
		if (hs)
		{
			if (displayOn)
			{
				hs.DisableHintSystem();
			}
			else
			{
				hs.EnableHintSystem();
			}
		}
	}

	/// <summary>
	/// Lays out the allowed letters in rows of maxPerRow, 1.57 apart, starting at x = -3.92. The
	/// first row sits at y = 2 and later letters at y = 0.29. With 8 letters, index 3 lands at x =
	/// -3.92 + 3 * 1.57 = 0.79 on y = 2, and index 7 wraps to column 1, x = -2.35, y = 0.29. num5
	/// is only set when i is 0, where num4 is also 0.
	/// </summary>
	private void PositionLetters()
	{
		float num = 2f;
		float num2 = 0.29f;
		float num3 = 1.57f;
		float num4 = 0f;
		Vector3 vector = new Vector3(-3.92f, num, 1f);
		float y = vector.y;
		float num5 = 0f;
		for (int i = 0; i < allowedLettersTransforms.Length; i++)
		{
			num4 = i;
			if (allowedLettersTransforms.Length > maxPerRow)
			{
				if (i < maxPerRow && i == 0)
				{
					num5 = num4;
				}
				if (i >= maxPerRow)
				{
					vector.y = num2;
					num4 = num4 - (float)maxPerRow + num5;
				}
			}
			allowedLettersTransforms[i].localPosition = new Vector3(vector.x + num4 * num3, vector.y, vector.z);
		}
	}

	/// <summary>
	/// Creates the container that holds every display letter, queue plate and button under this
	/// display. DeleteLetters destroys it as one unit, so it must exist before NewPlate or
	/// InitiateCommitButton run.
	/// </summary>
	private void CreateObjectsParent()
	{
		mDisplay_letters_Object = new GameObject();
		displayObjectsParent = mDisplay_letters_Object.transform;
		displayObjectsParent.parent = thisTransform;
		displayObjectsParent.position = DisplayCamera.displayCameraTransform.position;
		mDisplay_letters_Object.name = "display_letters";
	}

	/// <summary>
	/// Instantiates the letter prefab keyed by newLetter and a plate, both at the display camera,
	/// and shrinks the letter to half size. The plate is parented three levels inside the letter,
	/// so the letter's hierarchy must have that depth. The plate is handed back through the ref
	/// argument so callers can reach its renderer.
	/// </summary>
	private Transform NewPlate(string newLetter, ref GameObject plate, GameObject platePrefab)
	{
		GameObject gameObject = Object.Instantiate(WordScrambler.scrambleLetterPrefabs[newLetter], DisplayCamera.displayCameraTransform.position, Quaternion.identity) as GameObject;
		plate = Object.Instantiate(platePrefab, DisplayCamera.displayCameraTransform.position, Quaternion.identity) as GameObject;
		Transform transform = gameObject.transform;
		Transform transform2 = plate.transform;
		float num = 0.5f;
		transform.localScale = new Vector3(num, num, num);
		transform2.parent = transform.GetChild(0).GetChild(0).GetChild(0);
		transform.parent = displayObjectsParent;
		return transform;
	}

	/// <summary>
	/// Builds the commit button, plus an abort button when its prefab is set; nothing happens
	/// without a commit prefab and at least three plate prefabs. mCommitPlate is then reassigned to
	/// the check's first child, which carries the Animator used for "selected". The button sits at
	/// x = -3.92 + 6.7 * 1.57 = 6.599, level with the queue at y = -2; abort sits above it at y =
	/// 0.25.
	/// </summary>
	private void InitiateCommitButton()
	{
		if (!mCommitCheckPrefab || platePrefabs.Length < 3)
		{
			return;
		}
		Vector3 vector = new Vector3(-3.92f, 0f, 1f);
		float num = 1.57f;
		GameObject gameObject = (GameObject)Object.Instantiate(mCommitCheckPrefab, DisplayCamera.displayCameraTransform.position, Quaternion.identity);
		mCommitPlate = (GameObject)Object.Instantiate(platePrefabs[2], DisplayCamera.displayCameraTransform.position, Quaternion.identity);
		Transform transform = gameObject.transform;
		Transform transform2 = mCommitPlate.transform;
		transform2.parent = transform.GetChild(0).GetChild(0).GetChild(0);
		mCommitPlate.transform.localPosition = Vector3.zero;
		transform.parent = displayObjectsParent;
		mCommitPlate = transform.GetChild(0).gameObject;
		if (DeveloperCfg.IsMobile())
		{
			Debug.Log("In Display.cs: InitiateCommitButton");
			TouchButtonWorld mCommitButton = mCommitPlate.GetComponentInChildren<SpriteRenderer> ().gameObject.AddComponent<TouchButtonWorld>();
			mCommitButton.m_ClickDelegate = TouchOnCommit;
			mCommitButton.m_Camera = DisplayCamera.displayCamera;
		}
		transform.localPosition = new Vector3(vector.x + 6.7f * num, firstQueuePosition.y, vector.z);
		if ((bool)mAbortCheckPrefab)
		{
			GameObject gameObject2 = (GameObject)Object.Instantiate(mAbortCheckPrefab, DisplayCamera.displayCameraTransform.position, Quaternion.identity);
			mAbortPlate = (GameObject)Object.Instantiate(platePrefabs[2], DisplayCamera.displayCameraTransform.position, Quaternion.identity);
			transform = gameObject2.transform;
			transform2 = mAbortPlate.transform;
			transform2.parent = transform.GetChild(0).GetChild(0).GetChild(0);
			mAbortPlate.transform.localPosition = Vector3.zero;
			transform.parent = displayObjectsParent;
			mAbortPlate = transform.GetChild(0).gameObject;
			if (DeveloperCfg.IsMobile())
			{
				TouchButtonWorld mCommitButton2 = mAbortPlate.GetComponentInChildren<SpriteRenderer> ().gameObject.AddComponent<TouchButtonWorld>();
				mCommitButton2.m_ClickDelegate = TouchOnAbort;
				mCommitButton2.m_Camera = DisplayCamera.displayCamera;
			}
			transform.localPosition = new Vector3(vector.x + 6.7f * num, 0.25f, vector.z);
		}
	}

	/// <summary>
	/// Abort closes the display with cancle set, which restores the original spawn setup.
	/// </summary>
	private void TouchOnAbort(TouchButtonWorld _button)
	{
		StartCoroutine(CancelDisplayUse(true));
	}

	private void TouchOnCommit(TouchButtonWorld _button)
	{
		StartCoroutine(CancelDisplayUse());
	}

	/// <summary>
	/// m_IntKey is the allowed-letter index given in GetLetters; nothing is added once the queue is
	/// full.
	/// </summary>
	private void TouchOnCreate(TouchButtonWorld _button)
	{
		if(!SelectionQueueFull())
		{
			AddLetterToQueue(allowedLettersTransforms[_button.m_IntKey], _button.m_IntKey);
			PlayKeyPressedeySound();
		}
	}

	/// <summary>
	/// Finds the queue slot whose plate was tapped by comparing plate objects, because indices
	/// shift as letters are added or removed.
	/// </summary>
	private void TouchOnRemove(TouchButtonWorld _button)
	{
		for(int i = 0; i < queuePlateRenderers.Count; i++)
		{
			if(queuePlateRenderers[i].gameObject == _button.m_GameObjectKey)
			{
				RemoveLetterFromCue(i);
				break;
			}
		}
	}

	/// <summary>
	/// Builds the allowed-letter row from the given strings: container, commit button, one plate
	/// per letter, layout, then touch buttons on mobile. The order matters, since NewPlate needs
	/// the container and the touch loop needs the renderers filled first. For machines other than
	/// MiniGame02 the letters start hidden and their WsLetter disabled; ActivateDisplayUse turns
	/// them back on.
	/// </summary>
	public void GetLetters(string[] allowedLetters)
	{
		List<Transform> list = new List<Transform>();
		CreateObjectsParent();
		InitiateCommitButton();
		allowedLettersAnimators = new Animator[allowedLetters.Length];
		gamePadButtonsRenderers = new SpriteRenderer[allowedLetters.Length];
		for (int i = 0; i < allowedLetters.Length; i++)
		{
			GameObject plate = null;
			Transform transform = NewPlate(allowedLetters[i], ref plate, platePrefabs[0]);
			gamePadButtonsRenderers[i] = plate.GetComponent<SpriteRenderer>();
			list.Add(transform);
			allowedLettersAnimators[i] = transform.GetChild(0).GetComponent<Animator>();
			allowedLettersAnimators[i].SetBool("use_machine_letter", true);
			allowedLettersAnimators[i].SetBool("wsUpperArray", false);
		}
		allowedLettersTransforms = list.ToArray();
		PositionLetters();
		if (DeveloperCfg.IsMobile())
		{
			for(int i = 0; i < allowedLetters.Length; i++)
			{
				TouchButtonWorld twb = gamePadButtonsRenderers[i].gameObject.AddComponent<TouchButtonWorld>();
				twb.m_ClickDelegate = TouchOnCreate;
				twb.m_IntKey = i;
				twb.SetKey(allowedLetters[i]);
				twb.m_Camera = DisplayCamera.displayCamera;
			}
		}
		if (useMachine.machineType != UseMachine.MachineType.MiniGame02)
		{
			for (int j = 0; j < allowedLettersAnimators.Length; j++)
			{
				allowedLettersAnimators[j].transform.GetChild(0).gameObject.SetActive(false);
				allowedLettersAnimators[j].transform.parent.gameObject.GetComponent<WsLetter>().enabled = false;
			}
		}
	}

	/// <summary>
	/// Destroying the container removes all letters, queue plates and buttons at once.
	/// </summary>
	public void DeleteLetters()
	{
		Object.Destroy(displayObjectsParent.gameObject);
		inQueueArray = false;
		selectionIndex = 0;
	}

	/// <summary>
	/// Slot i sits at x = 4.54 - 1.3 * i, so slot 0 is at 4.54 and slot 2 at 1.94; queue order runs
	/// right to left.
	/// </summary>
	private void SetQueueLettersPosition()
	{
		for (int i = 0; i < queuePlates.Count; i++)
		{
			queuePlates[i].localPosition = new Vector3(firstQueuePosition.x - queuePlatesSeparation * (float)i, firstQueuePosition.y, firstQueuePosition.z);
		}
	}

	/// <summary>
	/// New letters always go in at index 0, the right end, in the machine's strings and in every
	/// parallel list. The other plates then shift left by one slot.
	/// </summary>
	public void AddLetterToQueue(string newLetter)
	{
		useMachine.AddToInstantiation(0, newLetter);
		if (useMachine.machineType != UseMachine.MachineType.MiniGame02)
		{
			useMachine.myQueuePlatesManager.SetPlates(useMachine.instantiationStrings.ToArray());
		}
		GameObject plate = null;
		queuePlates.Insert(0, NewPlate(newLetter, ref plate, platePrefabs[1]));
		queuePlateRenderers.Insert(0, plate.GetComponent<SpriteRenderer>());
		letterRenderer.Insert(0, queuePlates[0].GetComponentInChildren<SpriteRenderer>());
		queueAnimators.Insert(0, queuePlates[0].GetChild(0).GetComponent<Animator>());
		queueAnimators[0].SetBool("use_machine_letter", true);
		queueAnimators[0].SetBool("wsUpperArray", false);
		SetQueueLettersPosition();
		if (DeveloperCfg.IsMobile())
		{
			TouchButtonWorld twb = plate.GetComponentInChildren<SpriteRenderer>().gameObject.AddComponent<TouchButtonWorld>();
			twb.m_ClickDelegate = TouchOnRemove;
			twb.m_GameObjectKey = plate;
			twb.SetKey(newLetter);
			twb.m_Camera = DisplayCamera.displayCamera;
		}
	}

	/// <summary>
	/// Removes one slot from the machine and all four lists at the same index, destroys its plate,
	/// then closes the gap.
	/// </summary>
	public void RemoveLetterFromCue(int queueIndex)
	{
		useMachine.RemoveFromInstantiation(queueIndex);
		if (useMachine.machineType != UseMachine.MachineType.MiniGame02)
		{
			useMachine.myQueuePlatesManager.SetPlates(useMachine.instantiationStrings.ToArray());
		}
		Object.Destroy(queuePlates[queueIndex].gameObject);
		queuePlates.RemoveAt(queueIndex);
		queuePlateRenderers.RemoveAt(queueIndex);
		letterRenderer.RemoveAt(queueIndex);
		queueAnimators.RemoveAt(queueIndex);
		SetQueueLettersPosition();
	}

	public void RemoveAllLettersFromCue()
	{
		// The count is read once up front because each removal shrinks the list; slot 0 is removed
		// every time.
		int count = useMachine.instantiationStrings.Count;
		for (int i = 0; i < count; i++)
		{
			RemoveLetterFromCue(0);
		}
	}

	private void AddLetterToQueue(Transform thisLetter, int animatorIndex)
	{
		// Instantiated objects carry the 7-character "(Clone)" suffix, so the character 8 from the
		// end is the last character of the prefab name, used as the letter key.
		string newLetter = thisLetter.name.Substring(thisLetter.name.Length - 8, 1);
		if (animatorIndex < 0)
		{
			GotoUse(thisLetter.GetChild(0).GetComponent<Animator>());
		}
		else
		{
			GotoUse(allowedLettersAnimators[animatorIndex]);
		}
		AddLetterToQueue(newLetter);
	}

	public void ResetToOriginalSpawnsorSetup()
	{
		inQueueArray = false;
		RemoveAllLettersFromCue();
		// Walks the saved strings backwards because AddLetterToQueue inserts at index 0; the queue
		// ends in the original order.
		for (int num = useMachine.originalInstantiationStrings.Length - 1; num >= 0; num--)
		{
			AddLetterToQueue(useMachine.originalInstantiationStrings[num]);
		}
	}

	private void PlayKeyPressedeySound()
	{
		audioScript.RandomizeAudio_Source_startIndex_endIndex("0-1-4");
	}

	/// <summary>
	/// On mobile the highlight is always forced off. The animator bool is written only when it
	/// changes, so the state is not retriggered each frame.
	/// </summary>
	private void GoToSelectedInAllowedLetters(bool condition)
	{
		if (DeveloperCfg.IsMobile())
		{
			condition = false;
		}
		if (allowedLettersAnimators[selectionIndex].GetBool("selected") != condition)
		{
			allowedLettersAnimators[selectionIndex].SetBool("selected", condition);
		}
	}

	/// <summary>
	/// Maps an allowed-letter index to the queue slot just below it, clamped to the existing slots.
	/// With maxPerRow 6, a selection count of 5 and selectionIndex 7: 6 - 7 + 5 - 2 = 2, capped at
	/// queue count minus one.
	/// </summary>
	private int IndexConversionToQueue()
	{
		return Mathf.Clamp(maxPerRow - selectionIndex + useMachine.letterSelectionCount - 2, 0, queuePlates.Count - 1);
	}

	/// <summary>
	/// Left leaves the commit button. The pass key selects index 0 of the current area again and
	/// closes the display without restoring the original setup.
	/// </summary>
	private void CommitButtonSelected()
	{
		if (MyInput.DiferentialLeftKeyDown() && !inQueueArray)
		{
			mCommitButtonSelected = false;
			mCommitPlate.GetComponent<Animator>().SetBool("selected", false);
		}
		else if (MyInput.DiferentialLeftKeyDown() && inQueueArray)
		{
			mCommitButtonSelected = false;
			mCommitPlate.GetComponent<Animator>().SetBool("selected", false);
		}
		else if (MyInput.PassSpawnsorLetterDown())
		{
			PlayKeyPressedeySound();
			selectionIndex = 0;
			if (inQueueArray)
			{
				GoToSelectedInQueue(true);
			}
			else
			{
				GoToSelectedInAllowedLetters(true);
			}
			mCommitPlate.GetComponent<Animator>().SetBool("selected", false);
			mCommitButtonSelected = false;
			StartCoroutine(CancelDisplayUse());
		}
	}

	/// <summary>
	/// Right moves along the row. At the row's end (index maxPerRow - 1 or the last letter) it
	/// jumps to the commit button. Left moves back; the pass key queues the highlighted letter.
	/// Down moves to the second row, or into the queue from the second row or from a single row,
	/// but only when the queue has letters. Up returns from the second row.
	/// </summary>
	private void AllowedLettersSelection()
	{
		GoToSelectedInAllowedLetters(true);
		if (MyInput.DiferentialRightKeyDown() && (selectionIndex == maxPerRow - 1 || selectionIndex == allowedLettersAnimators.Length - 1) && mCommitPlate != null)
		{
			GoToSelectedInAllowedLetters(false);
			mCommitButtonSelected = true;
			mCommitPlate.GetComponent<Animator>().SetBool("selected", true);
		}
		else if (MyInput.DiferentialRightKeyDown() && selectionIndex < allowedLettersAnimators.Length - 1)
		{
			GoToSelectedInAllowedLetters(false);
			selectionIndex++;
		}
		else if (MyInput.DiferentialLeftKeyDown() && selectionIndex > 0)
		{
			GoToSelectedInAllowedLetters(false);
			selectionIndex--;
		}
		else if (!SelectionQueueFull() && MyInput.PassSpawnsorLetterDown())
		{
			AddLetterToQueue(allowedLettersTransforms[selectionIndex], selectionIndex);
			PlayKeyPressedeySound();
		}
		if (MyInput.DiferentialDownKeyDown())
		{
			if (allowedLettersTransforms.Length > maxPerRow && selectionIndex < maxPerRow)
			{
				GoToSelectedInAllowedLetters(false);
				selectionIndex = Mathf.Clamp(selectionIndex + maxPerRow, 0, allowedLettersAnimators.Length - 1);
			}
			else if ((allowedLettersTransforms.Length > maxPerRow && selectionIndex >= maxPerRow) || allowedLettersTransforms.Length <= maxPerRow)
			{
				if (queuePlates.Count > 0)
				{
					inQueueArray = true;
					GoToSelectedInAllowedLetters(false);
					selectionIndex = IndexConversionToQueue();
				}
			}
		}
		else if (MyInput.DiferentialUpKeyDown() && selectionIndex >= maxPerRow)
		{
			GoToSelectedInAllowedLetters(false);
			selectionIndex -= maxPerRow;
		}
	}

	/// <summary>
	/// Inverse of IndexConversionToQueue. With a selection count of 5 and queue slot 1: 5 - 1 + 6 -
	/// 2 = 8, clamped to the last allowed letter.
	/// </summary>
	private int IndexConversionToAllowedLetters()
	{
		return Mathf.Clamp(useMachine.letterSelectionCount - selectionIndex + maxPerRow - 2, 0, allowedLettersAnimators.Length - 1);
	}

	/// <summary>
	/// Puts the letter one sorting step above its plate so it stays visible on top.
	/// </summary>
	private void SetPlateSpriteRenderers(int orderInlayer)
	{
		queuePlateRenderers[selectionIndex].sortingOrder = orderInlayer;
		letterRenderer[selectionIndex].sortingOrder = orderInlayer + 1;
	}

	/// <summary>
	/// A selected queue plate is drawn at order 1, an unselected one at -1. The renderer order
	/// changes only together with the animator bool.
	/// </summary>
	private void GoToSelectedInQueue(bool condition)
	{
		if (DeveloperCfg.IsMobile())
		{
			condition = false;
		}
		if (queueAnimators[selectionIndex].GetBool("selected") != condition)
		{
			queueAnimators[selectionIndex].SetBool("selected", condition);
			SetPlateSpriteRenderers((!condition) ? (-1) : 1);
		}
	}

	private static void PassLerpValuesToLetter(WsLetter wsLetter, Vector3 startPosition, Vector3 endPosition)
	{
		wsLetter.startPosition = startPosition;
		wsLetter.endPosition = endPosition;
		wsLetter.lerpingLetter = true;
	}

	/// <summary>
	/// Swaps only the x positions of the two letters and hands both start and end points to
	/// WsLetter, which performs the move over time.
	/// </summary>
	private void RepositionLetters(Transform movedLetter, Transform switchedLetter, int moveDirection)
	{
		Vector3 position = movedLetter.position;
		Vector3 position2 = switchedLetter.position;
		position.x = position2.x;
		position2.x = movedLetter.position.x;
		PassLerpValuesToLetter(movedLetter.GetComponent<WsLetter>(), movedLetter.position, position);
		PassLerpValuesToLetter(switchedLetter.GetComponent<WsLetter>(), switchedLetter.position, position2);
	}

	/// <summary>
	/// Moves the slot at selectionIndex by direction (-1 toward the right end, +1 toward the left)
	/// in the machine's strings and all four lists. After the move, queuePlates[selectionIndex]
	/// holds the neighbour that was displaced, so the two plates swap positions visually. The
	/// selection then follows the moved letter.
	/// </summary>
	private void SwitchLetters(int direction)
	{
		mQueueLetterHasBeenMoved = true;
		letterSwitchTime = Time.time;
		int num = selectionIndex + direction;
		string text = useMachine.instantiationStrings[selectionIndex];
		Transform transform = queuePlates[selectionIndex];
		SpriteRenderer item = queuePlateRenderers[selectionIndex];
		SpriteRenderer item2 = letterRenderer[selectionIndex];
		Animator item3 = queueAnimators[selectionIndex];
		useMachine.RemoveFromInstantiation(selectionIndex);
		useMachine.AddToInstantiation(num, text);
		queuePlates.RemoveAt(selectionIndex);
		queuePlates.Insert(num, transform);
		queuePlateRenderers.RemoveAt(selectionIndex);
		queuePlateRenderers.Insert(num, item);
		letterRenderer.RemoveAt(selectionIndex);
		letterRenderer.Insert(num, item2);
		queueAnimators.RemoveAt(selectionIndex);
		queueAnimators.Insert(num, item3);
		if (useMachine.machineType != UseMachine.MachineType.MiniGame02)
		{
			useMachine.myQueuePlatesManager.SetPlates(useMachine.instantiationStrings.ToArray());
		}
		RepositionLetters(transform, queuePlates[selectionIndex], direction);
		selectionIndex += direction;
	}

	/// <summary>
	/// Right moves the grabbed letter toward slot 0 because the queue is drawn right to left.
	/// Nothing moves during the 0.13 second cooldown after a swap.
	/// </summary>
	private void SwitchLettersInQueue()
	{
		if (!SwitchingLetters())
		{
			if (MyInput.DiferentialRightKeyDown() && selectionIndex > 0)
			{
				SwitchLetters(-1);
			}
			else if (MyInput.DiferentialLeftKeyDown() && selectionIndex < queuePlates.Count - 1)
			{
				SwitchLetters(1);
			}
		}
	}

	private void GoToGrabbedInQueueArray(bool condition)
	{
		string text = "grabbed";
		if (queueAnimators[selectionIndex].GetBool(text) != condition)
		{
			queueAnimators[selectionIndex].SetBool(text, condition);
		}
	}

	/// <summary>
	/// Clears grab and highlight before converting the index, since both use the old queue index.
	/// </summary>
	private void GoToSelectionArray()
	{
		GoToGrabbedInQueueArray(false);
		GoToSelectedInQueue(false);
		inQueueArray = false;
		selectionIndex = IndexConversionToAllowedLetters();
	}

	/// <summary>
	/// Left and right move through the queue in screen direction, which is reversed against the
	/// index. Right from slot 0 selects the commit button. Up goes back to the allowed letters only
	/// while the queue still has room.
	/// </summary>
	private void SelectLettersInQueue()
	{
		GoToSelectedInQueue(true);
		if (MyInput.DiferentialRightKeyDown() && selectionIndex == 0 && mCommitPlate != null)
		{
			GoToSelectedInQueue(false);
			mCommitButtonSelected = true;
			mCommitPlate.GetComponent<Animator>().SetBool("selected", true);
		}
		else if (MyInput.DiferentialLeftKeyDown() && selectionIndex < queuePlates.Count - 1)
		{
			GoToSelectedInQueue(false);
			selectionIndex++;
		}
		else if (MyInput.DiferentialRightKeyDown() && selectionIndex > 0)
		{
			GoToSelectedInQueue(false);
			selectionIndex--;
		}
		else if (!SelectionQueueFull())
		{
			if (MyInput.DiferentialUpKeyDown())
			{
				GoToSelectionArray();
			}
			else if (MyInput.DiferentialUpKeyDown())
			{
				GoToSelectedInQueue(false);
				mCommitButtonSelected = true;
				mCommitPlate.GetComponent<Animator>().SetBool("selected", true);
			}
		}
	}

	private bool SwitchingLetters()
	{
		return Time.time - letterSwitchTime < 0.13f;
	}

	/// <summary>
	/// Holding the action key grabs the selected letter and lets left/right swap it. Otherwise the
	/// keys only move the selection. A remove press right after a swap is used up by clearing
	/// mQueueLetterHasBeenMoved. If the queue empties, selection returns to the last allowed
	/// letter; otherwise it steps to the previous slot, clamped to 0 through 7.
	/// </summary>
	private void QueueManagment()
	{
		if (MyInput.ActionKeyPressed())
		{
			GoToGrabbedInQueueArray(true);
			SwitchLettersInQueue();
			if (MyInput.DiferentialUpKeyDown() && !SelectionQueueFull())
			{
				GoToSelectionArray();
			}
		}
		else
		{
			GoToGrabbedInQueueArray(false);
			SelectLettersInQueue();
		}
		if (MyInput.RemoveSpawnsorLetterJoyKeyDown() || (MyInput.RemoveSpawnsorLetterBoardKeyTapped() && !SwitchingLetters()))
		{
			if (mQueueLetterHasBeenMoved)
			{
				mQueueLetterHasBeenMoved = false;
			}
			else
			{
				RemoveLetterFromCue(selectionIndex);
				if (QueueIsEmpty())
				{
					inQueueArray = false;
					selectionIndex = allowedLettersAnimators.Length - 1;
					GoToSelectedInAllowedLetters(true);
				}
				else
				{
					// Decrements selectionIndex before clamping, so removing slot 0 stays at slot
					// 0.
					selectionIndex = Mathf.Clamp(selectionIndex -= 1, 0, 7);
					GoToSelectedInQueue(true);
				}
			}
		}
	}

	private void SelectLettersWithKeys()
	{
		if (mCommitButtonSelected)
		{
			CommitButtonSelected();
		}
		else if (!inQueueArray)
		{
			AllowedLettersSelection();
		}
		else
		{
			QueueManagment();
		}
	}

	private void ResetSelection()
	{
		if (inQueueArray)
		{
			GoToSelectedInQueue(false);
		}
		else
		{
			GoToSelectedInAllowedLetters(false);
		}
		if (useMachine.machineType != UseMachine.MachineType.MiniGame02 || inQueueArray)
		{
			selectionIndex = 0;
		}
		inQueueArray = false;
	}

	/// <summary>
	/// Opens the display view: display camera on, main camera blurred and the menu locked (both
	/// skipped for MiniGame02). It also resets the machine's timer, saves its strings for a later
	/// cancel, stops whole-word spawning and freezes the hero's movement. A full queue starts the
	/// selection in the queue. Allowed letters and their WsLetter are re-enabled here.
	/// </summary>
	public void ActivateDisplayUse(bool usingTimer)
	{
		DisplayCamera.EnableCamera(true, Mathf.Clamp((int)useMachine.machineType, 0, 1), usingTimer);
		if (useMachine.machineType != UseMachine.MachineType.MiniGame02)
		{
			mainCameraScript.ToggleBlurMainCamera(1);
		}
		HeroController.heroIsUsingDisplay = true;
		if (useMachine.machineType != UseMachine.MachineType.MiniGame02)
		{
			Menu.menuNotAllowed = true;
		}
		useMachine.ResetInstantiationTimer();
		useMachine.SaveOriginalInstantiationStrings();
		useMachine.StopWholeWordSpawn();
		if (SelectionQueueFull())
		{
			inQueueArray = true;
		}
		else
		{
			inQueueArray = false;
		}
		World.myHeroController.CeroOutHorizontalMovement(true);
		World.myHeroController.ResetVelocity();
		for (int i = 0; i < allowedLettersAnimators.Length; i++)
		{
			allowedLettersAnimators[i].transform.GetChild(0).gameObject.SetActive(true);
			allowedLettersAnimators[i].transform.parent.gameObject.GetComponent<WsLetter>().enabled = true;
		}
	}

	/// <summary>
	/// For machines other than MiniGame02, waits until the end of the frame, clears any
	/// commit-button selection, then undoes everything ActivateDisplayUse did and hides the letters
	/// again. With cancle set it then restores the strings saved on opening. For MiniGame02 it only
	/// starts the spawn once, and only if letters are queued.
	/// </summary>
	public IEnumerator CancelDisplayUse(bool cancle = false)
	{
		if (useMachine.machineType != UseMachine.MachineType.MiniGame02)
		{
			yield return new WaitForEndOfFrame();
			if (mCommitButtonSelected)
			{
				selectionIndex = 0;
				if (inQueueArray)
				{
					GoToSelectedInQueue(true);
				}
				else
				{
					GoToSelectedInAllowedLetters(true);
				}
				mCommitPlate.GetComponent<Animator>().SetBool("selected", false);
				mCommitButtonSelected = false;
			}
			if (useMachine.machineType != UseMachine.MachineType.MiniGame02)
			{
				DisplayCamera.EnableCamera(false, (int)useMachine.machineType, usingTimer);
			}
			else
			{
				DisplayCamera.EnableCamera(false, Mathf.Clamp((int)useMachine.machineType, 0, 1), usingTimer);
			}
			MobileManager.Instance.AllowTouchControl(false, true);
			mainCameraScript.ToggleBlurMainCamera(-1);
			ResetSelection();
			HeroController.heroIsUsingDisplay = false;
			Menu.menuNotAllowed = false;
			// Restores normal speed, since the display may have been used while time was stopped.
			Time.timeScale = 1f;
			for (int i = 0; i < allowedLettersAnimators.Length; i++)
			{
				allowedLettersAnimators[i].transform.GetChild(0).gameObject.SetActive(false);
			}
			if (cancle)
			{
				ResetToOriginalSpawnsorSetup();
			}
		}
		else if (useMachine.instantiationStrings.Count > 0 && !useMachine.mMiniGameStartSpawn)
		{
			ResetSelection();
			useMachine.mMiniGameStartSpawn = true;
		}
	}

	/// <summary>
	/// Full once the queue holds at least letterSelectionCount strings; a count of zero therefore
	/// always reads as full.
	/// </summary>
	private bool SelectionQueueFull()
	{
		bool result = true;
		if (useMachine.instantiationStrings.Count < useMachine.letterSelectionCount)
		{
			result = false;
		}
		return result;
	}

	private bool QueueIsEmpty()
	{
		return useMachine.instantiationStrings.Count == 0;
	}

	private void GotoUse(Animator thisAnimator)
	{
		thisAnimator.SetTrigger("use");
		mAnimatorInUse = thisAnimator;
	}

	private void ChangeButtonGamePadButtonAlpha(int index, float alpha)
	{
		Color color = gamePadButtonsRenderers[index].color;
		color.a = alpha;
		gamePadButtonsRenderers[index].color = color;
	}

	/// <summary>
	/// Detects a change through the first allowed letter's "queue_full" bool, so at least one
	/// allowed letter must exist. Buttons are dimmed to alpha 0.5 when full and restored to 1.
	/// Becoming full moves keyboard selection into the queue at slot 0, because no letter can be
	/// added.
	/// </summary>
	private void GoToQueueIsFull(bool condition)
	{
		float alpha = (!condition) ? 1f : 0.5f;
		if (allowedLettersAnimators[0].GetBool("queue_full") != condition)
		{
			for (int i = 0; i < allowedLettersAnimators.Length; i++)
			{
				allowedLettersAnimators[i].SetBool("queue_full", condition);
				ChangeButtonGamePadButtonAlpha(i, alpha);
			}
			if (condition)
			{
				GoToSelectedInAllowedLetters(false);
				inQueueArray = condition;
				selectionIndex = 0;
			}
		}
	}

	/// <summary>
	/// Shrinks the sign letters at 5 units per second (0.2 s from 1 to 0), or 0.1 per call while
	/// paused. At 0 it asks the machine to reconfigure, rebuilds the queue lists and grows them
	/// back; at 1 the animation ends. At most 13 sign letters are scaled.
	/// </summary>
	private void ScaleAllLetters()
	{
		if (Time.timeScale == 0.0)
		{
			lerpIndex = Mathf.Clamp(lerpIndex + mUpdateOnPauseSpeed * (float)scaleDirection * 5f, 0f, 1f);
		}
		else
		{
			lerpIndex = Mathf.Clamp(lerpIndex + Time.deltaTime * (float)scaleDirection * 5f, 0f, 1f);
		}
		letterScale = new Vector3(Mathf.Lerp(0.5f, 1f, lerpIndex), Mathf.Lerp(0f, 1f, lerpIndex), 1f);
		int num = Mathf.Clamp(allowedLettersTransforms.Length, 0, 13);
		for (int i = 0; i < num; i++)
		{
			useMachine.signLettersParent.GetChild(i).transform.localScale = letterScale;
		}
		if (lerpIndex == 0f)
		{
			scaleDirection = 1;
			useMachine.ReconfigureLetters();
			InitiateQueArrays();
		}
		else if (lerpIndex == 1f)
		{
			scaleDirection = -1;
			startReconfigurationAnimation = false;
		}
	}
}
