/*
 * Runs the boss fight's monster phase. A coroutine repeatedly picks an enabled buildup, shows its
 * name in the monster-letter sprites, cues Garmr, waits for TriggerMonsterCreation and spawns the
 * buildup at the right-hand point. While running, Update follows each entry: once the buildup
 * yields the real monster, it heads to a random teleporter, and on arrival it is teleported away
 * and counted. Each absorption raises Fenrir's power, and reaching
 * numberOfMonstersRequiredForAttack stops the phase and schedules the chain's next event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using myClasses;

public class SpawnMonstersBossFight : RecurringEvent
{
	public FenrirFight fenrirFight;

	public GameObject hateBuildup;
	public GameObject doomBuildup;
	public GameObject fearBuildup;
	public GameObject firstMonsterLetter;
	public GameObject secondMonsterLetter;
	public GameObject thirdMonsterLetter;
	public GameObject forthMonsterLetter;
	public Transform spawnPositionRight;

	public float timeBetweenSpawns;
	/// <summary>
	/// This is compared with the absorbed count; e.g. with 3, the third monster to finish
	/// teleporting ends the phase.
	/// </summary>
	public int numberOfMonstersRequiredForAttack;

	[HideInInspector]
	public bool hateEnabled;
	[HideInInspector]
	public bool doomEnabled;
	[HideInInspector]
	public bool fearEnabled;

	private SpriteRenderer firstMonsterLetterAnimator;
	private SpriteRenderer secondMonsterLetterAnimator;
	private SpriteRenderer thirdMonsterLetterAnimator;
	private SpriteRenderer forthMonsterLetterAnimator;

	private static Dictionary<GameObject, bool> facingRight;
	private static Dictionary<GameObject, string> monsterNames;

	private TeleporterFenrir[] teleporters;
	private List<EndFightMonster> monsters;
	/// <summary>
	/// TriggerMonsterCreation sets this flag, and SpawnMonsters clears it as it spawns, so each
	/// call releases one spawn.
	/// </summary>
	private bool triggerMonsterCreation;
	private int numberOfAbsorbedMonsters;
	private bool running;

	void Awake()
	{
		teleporters = new TeleporterFenrir[4];
		teleporters [0] = fenrirFight.teleporterConfiguratorFenrirScript.firstTeleporter;
		teleporters [1] = fenrirFight.teleporterConfiguratorFenrirScript.secondTeleporter;
		teleporters [2] = fenrirFight.teleporterConfiguratorFenrirScript.thirdTeleporter;
		teleporters [3] = fenrirFight.teleporterConfiguratorFenrirScript.forthTeleporter;

		facingRight = new Dictionary<GameObject, bool> ();
		facingRight [doomBuildup] = true;
		facingRight[hateBuildup] = false;
		facingRight[fearBuildup] = true;

		monsterNames = new Dictionary<GameObject, string> ();
		monsterNames [doomBuildup] = "doom";
		monsterNames [hateBuildup] = "hate";
		monsterNames [fearBuildup] = "fear";

		monsters = new List<EndFightMonster> ();

		firstMonsterLetterAnimator = firstMonsterLetter.GetComponent<SpriteRenderer> ();
		secondMonsterLetterAnimator = secondMonsterLetter.GetComponent<SpriteRenderer> ();
		thirdMonsterLetterAnimator = thirdMonsterLetter.GetComponent<SpriteRenderer> ();
		forthMonsterLetterAnimator = forthMonsterLetter.GetComponent<SpriteRenderer> ();
	}

	void Update()
	{
		if (running) 
		{
			OnRunning ();
		}
	}

	void OnRunning()
	{
		foreach (EndFightMonster monster in monsters) 
		{
			HandleMonster(monster);
		}
			
		CheckForNextAttack ();
	}

	void HandleMonster(EndFightMonster monster)
	{
		// An entry starts without a monster object. The buildup's SimpleAnimationEvents is polled
		// each frame until NewObject appears, and that object becomes the tracked monster.
		if (monster.gameObject == null) 
		{
			if (monster.simpleAnimationEvents != null) 
			{
				GameObject monsterInstance = monster.simpleAnimationEvents.NewObject;

				if (monsterInstance != null) 
				{
					monster.gameObject = monsterInstance;

					EndFightMonsterInterface endMonsterInterface = monster.gameObject.GetComponent (typeof(EndFightMonsterInterface)) as EndFightMonsterInterface;
					endMonsterInterface.OnSpawned (fenrirFight);

					StartCoroutine (Wait.CallMethod (1.0f, () => DestroyBuildup (monster)));

					// Integer Random.Range excludes the upper bound, so the index is 0 to 3; the
					// chosen teleporter stays busy until the monster arrives.
					int randomIndex = Random.Range(0, teleporters.Length);
					monster.destination = teleporters[randomIndex];
					monster.destination.GoToBusy();
				}
			}
		} 
		else 
		{
			Vector3 monsterPosition = monster.gameObject.transform.position;
			Vector3 teleporterPosition = monster.destination.transform.position;

			// Arrival means within 5 units on x. destroyThisSoon makes this branch run once,
			// because the entry stays in the list during the one-second delay before removal.
			if (Mathf.Abs (monsterPosition.x - teleporterPosition.x) < 5.0f && monster.destroyThisSoon == false) 
			{
				monster.destroyThisSoon = true;

				monster.destination.GoToTeleport (true);
				monster.destination.GoToNotBusy ();

				Animator anim = monster.gameObject.GetComponentInChildren<Animator> ();
				anim.SetTrigger ("teleport");

				EndFightMonsterInterface endMonsterInterface = monster.gameObject.GetComponent (typeof(EndFightMonsterInterface)) as EndFightMonsterInterface;
				endMonsterInterface.OnTeleporting ();

				FenrirFight.CraftedTeleportWord craftedTeleport = new FenrirFight.CraftedTeleportWord ();
				craftedTeleport.type = FenrirFight.WordType.MONSTER;
				fenrirFight.EnqueueWordType (craftedTeleport);

				StartCoroutine (Wait.CallMethod (1.0f, () => {

					monster.destination.GoToTeleport (false);
					World.destroyOnDeathAdditionalGameObjects.Remove (monster.gameObject);
					Destroy (monster.gameObject);

					monsters.Remove (monster);

					// Fenrir's power is the total absorbed since OnTriggerEvent reset the count,
					// e.g. 2 after the second monster.
					numberOfAbsorbedMonsters++;

					fenrirFight.SetFenrirPower (numberOfAbsorbedMonsters);
				}));
			}
		}
	}


	public void GoldenLightCleanup()
	{
		// Entries still in the buildup stage have no monster object or destination, so the null
		// check skips them; the list is cleared afterwards in any case.
		foreach (EndFightMonster monster in monsters) 
		{
			DestroyBuildup (monster);

			if (monster.gameObject != null) 
			{
				monster.destination.GoToNotBusy ();
				World.destroyOnDeathAdditionalGameObjects.Remove (monster.gameObject);
				Destroy (monster.gameObject);
			}
		}

		monsters.Clear ();
	}

	public void AllTeleportersGoToNotBusy()
	{
		foreach (TeleporterFenrir teleporter in teleporters) 
		{
			teleporter.GoToNotBusy ();
		}
	}

	void DestroyBuildup(EndFightMonster monster)
	{
	}

	////// Interface //////

	public override void OnTriggerEvent() 
	{
		fenrirFight.CloseGates ();
		running = true;
		numberOfAbsorbedMonsters = 0;
		StartCoroutine (SpawnMonsters ());
	}

	private IEnumerator SpawnMonsters()
	{
		// running is tested only at the top of each pass, so a pass already waiting for
		// TriggerMonsterCreation still spawns one monster after Stop.
		while (running) 
		{
			GameObject monsterBuildup = GetRandomMonsterBuildup ();
			ChangeMonsterWordsVisibility (true);

			// The monster's four-letter name supplies one sprite per slot; e.g. 'doom' gives d, o,
			// o, m.
			string letters = monsterNames [monsterBuildup];
			firstMonsterLetterAnimator.sprite = World.letterSprites[letters[0].ToString()];
			secondMonsterLetterAnimator.sprite = World.letterSprites[letters[1].ToString()];
			thirdMonsterLetterAnimator.sprite = World.letterSprites[letters[2].ToString()];
			forthMonsterLetterAnimator.sprite = World.letterSprites[letters[3].ToString()];

			fenrirFight.myGarmrController.SetGarmrTrigger ("enter");
			fenrirFight.myGarmrController.SetGarmrBoolFalse ("badWord");
			fenrirFight.myGarmrController.SetGarmrBoolTrue ("summonMonster");

			while (!triggerMonsterCreation) 
			{
				yield return new WaitForFixedUpdate ();
			}
				
			triggerMonsterCreation = false;

			GameObject clone = Instantiate (monsterBuildup, spawnPositionRight.position, Quaternion.identity) as GameObject;
			World.destroyOnDeathAdditionalGameObjects.Add (clone);

			EndFightMonster monster = new EndFightMonster ();
			monster.simpleAnimationEvents = clone.GetComponentInChildren<SimpleAnimationEvents> ();
			monster.destroyThisSoon = false;
			monsters.Add (monster);

			// Buildups marked as facing right are mirrored by negating x scale, and the Vector2
			// assignment also sets z scale to 0.
			if (facingRight [monsterBuildup]) 
			{
				Vector3 scale = clone.transform.localScale;
				clone.transform.localScale = new Vector2 (-scale.x, scale.y);
			}

			yield return new WaitForSeconds (timeBetweenSpawns);
		}

	}

	public void TriggerMonsterCreation()
	{
		triggerMonsterCreation = true;
	}

	private GameObject GetRandomMonsterBuildup()
	{
		List<GameObject> monsterBuildups = new List<GameObject> ();

		if (doomEnabled) 
		{
			monsterBuildups.Add (doomBuildup);
		}

		if (hateEnabled) 
		{
			monsterBuildups.Add (hateBuildup);
		}

		if (fearEnabled) 
		{
			monsterBuildups.Add (fearBuildup);
		}

		// At least one enabled flag must be set, because with none the list is empty and indexing
		// it throws. With doom and fear enabled, index 0 or 1 picks doom or fear.
		int randomIndex = Random.Range (0, monsterBuildups.Count);
		return monsterBuildups [randomIndex];
	}

	public void SetWordText(string wordText)
	{
		for (int i = 0; i < 4; i++) 
		{
			char letter = wordText [i];
			TeleporterFenrir teleporterFenrir = teleporters [i];

			GameObject letterObj = World.letterPrefabs [letter.ToString ()];
			GameObject letterObject = letterObj.GetComponent<LetterChilds> ().masterLetter.gameObject;
			teleporterFenrir.SetTubeLetter (letterObject);
		}
	}

	void CheckForNextAttack()
	{
		if (numberOfAbsorbedMonsters >= numberOfMonstersRequiredForAttack) 
		{
			Stop ();
			TriggerNextRecurringEvent ();
		}
	}

	public void ChangeMonsterWordsVisibility(bool visible)
	{
		firstMonsterLetter.SetActive (visible);
		secondMonsterLetter.SetActive (visible);
		thirdMonsterLetter.SetActive (visible);
		forthMonsterLetter.SetActive (visible);
	}

	/// <summary>
	/// Stops Update's handling and the spawn loop and hides the letters, while delayed steps
	/// already started for spawned monsters still run.
	/// </summary>
	public void Stop()
	{
		running = false;
		ChangeMonsterWordsVisibility (false);	
	}
}
