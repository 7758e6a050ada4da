/*
 * Keeps a letter's word craft trigger object on its master letter, and registers the letter in
 * WordCraft.segmentLetters or takes it out. MyStart wires the master's LetterBehaviour and
 * Animator, the world's WordCraft and the widened triggers. Update reads masterTransform, so
 * MyStart has to have run first: Start calls it only when thisTransform is still null, so other
 * code may call MyStart earlier. TriggerBound turns a widened trigger into world edges, and
 * LightLetter sets animator values after a delay.
 */
using UnityEngine;
using System.Collections;

// Word craft side of a letter: sits on the letter's "02_letterTrigger" object, beside the master letter (LetterBehaviour)
public class Letter : MonoBehaviour
{
	public string thisLetter;
	public string specialDescription;
	public bool addLetterToWc;
	public bool activationRequired;
	public bool fixedLetter;
	public bool inTrigger;

	public Transform masterTransform;
	public Transform thisTransform;
	public LetterBehaviour letterBehaviour;
	public Animator animator;
	public LetterEasterEgg myEasterEgg;
	public WordCraft wordCraftScript;
	public WordCraft wordcraftScript;

	public BoxCollider2D[] wcTriggers;
	public Vector2[] triggersHalfSize;
	public Vector2 originalTriggerSize;
	public Vector2 originalTriggerOffset;
	public float triggerNewSizeIncrement;
	public float halftriggerIncrement;

	public bool letterActive;
	public int horizontalListIndex;
	public int horizontalWCIndex;
	public int horizontalWCToFarIndex;
	public int justWordsHorizontalIndex;
	public int easterEggIndex;

	public Transform goldenSonar;
	public int goldenIndex;
	public int goldenSonarIndex;
	public Transform whiteBubbleSonar;
	public int whiteBubbleIndex;
	public int whiteSonarIndex;

	bool mTriggersResized;

	void Awake ()
	{
		// Added in Awake, so the easter egg exists and knows this letter before any Start runs.
		myEasterEgg = gameObject.AddComponent <LetterEasterEgg> ();
		myEasterEgg.letterScript = this;
	}

	void Start ()
	{
		if (thisTransform == null)
			MyStart ();
	}

	void Update ()
	{
		// Copies the master's world position every frame; relies on MyStart having set both
		// transforms.
		thisTransform.position = masterTransform.position;
	}

	public void MyStart ()
	{
		thisTransform = transform;
		if (masterTransform == null)
			masterTransform = thisTransform.parent.GetComponent <LetterChilds> ().masterLetter;
		letterBehaviour = masterTransform.GetComponent <LetterBehaviour> ();
		animator = masterTransform.GetComponent <Animator> ();
		wordCraftScript = GameObject.FindGameObjectWithTag ("world").GetComponent <WordCraft> ();
		GetWcTriggers ();
		// A letter that requires activation starts inactive; all others start active.
		letterActive = !activationRequired;
		ResetWcIndexes ();
		// -1 marks "no index" here and in ResetWcIndexes.
		easterEggIndex = -1;
		goldenIndex = -1;
		goldenSonarIndex = -1;
		whiteBubbleIndex = -1;
		whiteSonarIndex = -1;
	}

	// the wc triggers are widened once by the wordcraft size difference, so that letters standing side by side overlap
	void GetWcTriggers ()
	{
		wcTriggers = GetComponents <BoxCollider2D> ();
		triggerNewSizeIncrement = WordCraft.letterWcTriggerSizeDiference;
		halftriggerIncrement = WordCraft.letterWcTriggerSizeDiferenceHalfDistance;
		// MyStart can run more than once, and this flag keeps the widening to a single pass. The
		// original size and offset are read from the first trigger before it grows.
		if (!mTriggersResized) {
			originalTriggerSize = wcTriggers [0].size;
			originalTriggerOffset = wcTriggers [0].offset;
			for (int i = 0; i < wcTriggers.Length; i++) {
				Vector2 newSize = wcTriggers [i].size;
				// Only the width grows: a trigger 1.0 wide with an increment of 0.2 becomes 1.2.
				newSize.x += triggerNewSizeIncrement;
				wcTriggers [i].size = newSize;
			}
			mTriggersResized = true;
		}
		// Half sizes are rebuilt on every call from the current, already widened sizes, and
		// TriggerBound reads them.
		triggersHalfSize = new Vector2[wcTriggers.Length];
		for (int i = 0; i < wcTriggers.Length; i++) {
			triggersHalfSize [i] = wcTriggers [i].size / 2f;
		}
	}

	public void AddLetterToWC ()
	{
		// The check keeps a letter from being listed twice.
		if (!WordCraft.segmentLetters.Contains (thisTransform))
			WordCraft.segmentLetters.Add (thisTransform);
	}

	public void RemoveLetterFromWC ()
	{
		WordCraft.segmentLetters.Remove (thisTransform);
	}

	public void RemoveFromWCForEver ()
	{
		addLetterToWc = false;
		RemoveLetterFromWC ();
	}

	public void ResetWcIndexes ()
	{
		horizontalListIndex = -1;
		horizontalWCIndex = -1;
		horizontalWCToFarIndex = -1;
		justWordsHorizontalIndex = -1;
	}

	public void WcTriggerEnabled (bool condition)
	{
		for (int i = 0; i < wcTriggers.Length; i++) {
			wcTriggers [i].enabled = condition;
		}
	}

	// world position of one side ("left", "right", "top", "bottom") of a wc trigger
	public float TriggerBound (int triggerIndex, string bound)
	{
		// Uses position plus offset and ignores rotation and scale. For example, position (2,0),
		// offset (0,0.5) and half size (0.6,0.5) give left 1.4, right 2.6, top 1.0 and bottom 0. A
		// bound name outside the four returns 0.
		Vector2 triggerCenter = (Vector2)thisTransform.position + wcTriggers [triggerIndex].offset;
		float result = 0f;
		switch (bound) {
		case "left":
			result = triggerCenter.x - triggersHalfSize [triggerIndex].x;
			break;
		case "right":
			result = triggerCenter.x + triggersHalfSize [triggerIndex].x;
			break;
		case "top":
			result = triggerCenter.y + triggersHalfSize [triggerIndex].y;
			break;
		case "bottom":
			result = triggerCenter.y - triggersHalfSize [triggerIndex].y;
			break;
		}
		return result;
	}

	public void LightLetter (float waitTime, string stateName, float colorIndex)
	{
		// After waitTime the coroutine sets "wc_color_index" to colorIndex, then sets the bool
		// named stateName to true.
		StartCoroutine (LightLetterInSeconds (waitTime, stateName, colorIndex));
	}

	IEnumerator LightLetterInSeconds (float waitTime, string stateName, float colorIndex)
	{
		yield return new WaitForSeconds (waitTime);
		animator.SetFloat ("wc_color_index", colorIndex);
		animator.SetBool (stateName, true);
	}
}
