/*
 * Supports the boss fight's monster phase with the four Fenrir teleporters, cached in fixed order,
 * and two static tables giving each monster prefab's facing and four-letter name. When triggered
 * in the chain, it has Garmr throw letters at once, but only before phase 4 and unless the use
 * machine reports boss-fight letter spawning. It also clears the fight's current monster after
 * golden light, frees every teleporter and writes a four-letter word into the tubes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using myClasses;

public class MonsterAttacks : RecurringEvent
{
	public FenrirFight fenrirFight;

	public GameObject hateMonster;
	public GameObject doomMonster;
	public GameObject fearMonster;

	public Transform[] spawnPositions;

	[HideInInspector]
	public bool hateEnabled;
	[HideInInspector]
	public bool doomEnabled;
	[HideInInspector]
	public bool fearEnabled;

	/// <summary>
	/// These tables are static, so all instances share them and each Awake rebuilds them.
	/// </summary>
	private static Dictionary<GameObject, bool> facingRight;
	private static Dictionary<GameObject, string> monsterNames;

	private TeleporterFenrir[] teleporters;
	private bool triggerMonsterCreation;

	private bool monsterWasHandled;


	void Awake()
	{
		teleporters = new TeleporterFenrir[4];
		teleporters [0] = fenrirFight.teleporterConfiguratorFenrirScript.firstTeleporter;
		teleporters [1] = fenrirFight.teleporterConfiguratorFenrirScript.secondTeleporter;
		teleporters [2] = fenrirFight.teleporterConfiguratorFenrirScript.thirdTeleporter;
		teleporters [3] = fenrirFight.teleporterConfiguratorFenrirScript.forthTeleporter;

		facingRight = new Dictionary<GameObject, bool> ();
		facingRight [doomMonster] = true;
		facingRight[hateMonster] = false;
		facingRight[fearMonster] = true;

		monsterNames = new Dictionary<GameObject, string> ();
		monsterNames [doomMonster] = "doom";
		monsterNames [hateMonster] = "hate";
		monsterNames [fearMonster] = "fear";

		monsterWasHandled = false;
	}

	public void GoldenLightCleanup()
	{
		// Unity's implicit bool is false for a destroyed GameObject, so cleanup runs only for a
		// living monster. Its destination teleporter is freed, and it is taken off
		// World.destroyOnDeathAdditionalGameObjects before it is destroyed.
		if (fenrirFight.monster.gameObject) 
		{
			fenrirFight.monster.destination.GoToNotBusy ();
			World.destroyOnDeathAdditionalGameObjects.Remove (fenrirFight.monster.gameObject);
			Destroy (fenrirFight.monster.gameObject);
		}
	}

	public void AllTeleportersGoToNotBusy()
	{
		foreach (TeleporterFenrir teleporter in teleporters) 
		{
			teleporter.GoToNotBusy ();
		}
	}

	////// Interface //////

	public override void OnTriggerEvent() 
	{
		if(fenrirFight.useMachine.BossFightSpawningLetters() == false)
			ThrowLettersInSeconds(0.0f);
	}

	public void ThrowLettersInSeconds(float seconds)
	{
		if (fenrirFight.phase < 4) 
		{
			StartCoroutine (fenrirFight.myGarmrController.ThrowLettersInSeconds (seconds));
		}
	}

	IEnumerator SetFenrirSpawnsorBoolIn(float seconds, bool condition)
	{
		yield return new WaitForSeconds (seconds);

		fenrirFight.SetFenrirSpawnsorActive (condition);
	}

	IEnumerator CallOnSpawned(EndFightMonsterInterface teleportableMonster)
	{
		yield return new WaitForEndOfFrame ();
		teleportableMonster.OnSpawned (fenrirFight);
	}

	public void TriggerMonsterCreation()
	{
		triggerMonsterCreation = true;
	}

	public void SetWordText(string wordText)
	{
		// Letter i goes into teleporter i in Awake order. wordText needs at least four characters,
		// and each must be a key of World.letterPrefabs.
		for (int i = 0; i < 4; i++) 
		{
			char letter = wordText [i];
			TeleporterFenrir teleporterFenrir = teleporters [i];

			GameObject letterObj = World.letterPrefabs [letter.ToString ()];
			GameObject letterObject = letterObj.GetComponent<LetterChilds> ().masterLetter.gameObject;
			teleporterFenrir.SetTubeLetter (letterObject);
		}
	}
}
