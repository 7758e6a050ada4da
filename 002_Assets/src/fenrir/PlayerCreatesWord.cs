/*
 * Gives the player a time-limited turn to craft a word: when triggered, it activates the hero
 * spawnsor and schedules a timeout for timeToCreateWord seconds. If
 * CancelGoToNextPhaseAutomatically does not cancel it and phase is still below 4, the timeout
 * deactivates the spawnsor and schedules the chain's next event.
 */
using UnityEngine;

public class PlayerCreatesWord : RecurringEvent 
{
	public FenrirFight fenrirFight;

	public GameObject firstMonsterLetter;
	public GameObject secondMonsterLetter;
	public GameObject thirdMonsterLetter;
	public GameObject forthMonsterLetter;

	[HideInInspector]
	public float timeToSelectWord = 0.0f;

	private SpriteRenderer firstMonsterLetterAnimator;
	private SpriteRenderer secondMonsterLetterAnimator;
	private SpriteRenderer thirdMonsterLetterAnimator;
	private SpriteRenderer forthMonsterLetterAnimator;

	private bool teleportationDone;
	private Vector3 teleporterPosition;
	private EndFightMonsterInterface endFightMonsterInterface;
	private Animator monsterAnim;
	private Transform monsterTransform;


	public bool spawnsorActive;

	public float timeToCreateWord;

	public float[] timeToCraftWordInPhase;

	void Awake()
	{
		firstMonsterLetterAnimator = firstMonsterLetter.GetComponent<SpriteRenderer> ();
		secondMonsterLetterAnimator = secondMonsterLetter.GetComponent<SpriteRenderer> ();
		thirdMonsterLetterAnimator = thirdMonsterLetter.GetComponent<SpriteRenderer> ();
		forthMonsterLetterAnimator = forthMonsterLetter.GetComponent<SpriteRenderer> ();
		teleportationDone = false;
		teleporterPosition = Vector3.zero;
		endFightMonsterInterface = null;

		spawnsorActive = true;
	}

	////// Interface ///////

	public override void OnTriggerEvent () 
	{
		fenrirFight.ActivateHeroSpawnsor ();

		// Invoke and CancelInvoke find the method by this string, so both calls must match the
		// method's exact name.
		Invoke ("AutomaticallyGoToNextPhaseIfPlayerNeededTooLong", timeToCreateWord);
	}

	public void CancelGoToNextPhaseAutomatically()
	{
		CancelInvoke ("AutomaticallyGoToNextPhaseIfPlayerNeededTooLong");
	}

	void AutomaticallyGoToNextPhaseIfPlayerNeededTooLong()
	{
		// From phase 4 on, the timeout does nothing, and the chain is not advanced from here.
		if (fenrirFight.phase < 4) 
		{
			fenrirFight.DeactivateSpawnsor ();
			TriggerNextRecurringEvent ();
		}
	}

}
