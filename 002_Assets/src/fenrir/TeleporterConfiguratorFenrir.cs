/*
 * Sets up the four Fenrir teleporters and judges the word they spell after a teleport. Letters are
 * read left to right by tube position, and the word is classed as golden, bad or wrong and
 * enqueued on the fight. A golden word is retired from the remaining golden words, together with
 * its paired spelling where one exists. The class can also write a word into the tubes and colour
 * their letters by word type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using myClasses;

public class TeleporterConfiguratorFenrir : TeleporterConfigurator
{
	public FenrirFight fenrirFight;

	public TeleporterFenrir firstTeleporter;
	public TeleporterFenrir secondTeleporter;
	public TeleporterFenrir thirdTeleporter;
	public TeleporterFenrir forthTeleporter;

	void Awake()
	{
		teleporters = new Teleporter[4];
		teleporters [0] = firstTeleporter;
		teleporters [1] = secondTeleporter;
		teleporters [2] = thirdTeleporter;
		teleporters [3] = forthTeleporter;

		// Teleporter i receives teleportPositions[i], which needs at least four entries, and the
		// audio component on its first child is given index i.
		for (int i = 0; i < teleporters.Length; i++) 
		{
			teleporters [i].AsignTeleportPosition (teleportPositions[i]);
			teleporters[i].transform.GetChild(0).GetComponent<Audio_Teleporter>().teleporterIndex = i;
		}
	}

	public override void StartAllLettersTelePort()
	{
		base.StartAllLettersTelePort ();

		// Reading order follows world x, not array order; e.g. tubes at x 3, -2, 8 and 0 holding
		// a, b, c and d spell 'bdac'.
		IOrderedEnumerable<Teleporter> orderedTeleporters = teleporters.OrderBy (teleport => teleport.gameObject.transform.position.x);
		IEnumerable<string> charactersInOrder = orderedTeleporters.Select (teleport => teleport.GetLetterCharacter());
		string wordInTubes = string.Concat (charactersInOrder.ToArray());

		// Golden takes precedence over bad, and a word in neither list counts as wrong.
		if (fenrirFight.goldenWords.Contains (wordInTubes))
		{
			OnGoldenWordWasDetected (wordInTubes);
		}
		else if (fenrirFight.BadWords.Contains (wordInTubes)) 
		{
			OnBadWordWasDetected (wordInTubes);
		}
		else
		{
			OnWrongWordWasDetected (wordInTubes);
		}
	}

	public void SetWordText(string wordText)
	{
		for (int i = 0; i < 4; i++) 
		{
			// Unlike StartAllLettersTelePort, this fills the tubes in array order, not by x
			// position.
			Teleporter teleporter = teleporters [i];

			char letter = wordText [i];
			GameObject letterObj = World.letterPrefabs [letter.ToString ()];
			TeleporterFenrir teleporterFenrir = teleporter as TeleporterFenrir;
			teleporterFenrir.SetTubeLetter (letterObj.GetComponent<LetterChilds> ().masterLetter.gameObject);
		}
	}

	public void SetWordColor(FenrirFight.WordType wordType)
	{
		foreach (Teleporter teleporter in teleporters) 
		{
			TeleporterFenrir teleporterFenrirScript = teleporter as TeleporterFenrir;
			teleporterFenrirScript.SetLetterColor (wordType);
		}
	}

	void OnWordWasDetected(string word, FenrirFight.WordType wordType)
	{
		FenrirFight.CraftedTeleportWord craftedTeleport = new FenrirFight.CraftedTeleportWord ();
		craftedTeleport.type = wordType;
		craftedTeleport.text = word;
		fenrirFight.EnqueueWordType (craftedTeleport);
	}

	void OnGoldenWordWasDetected(string word)
	{
		OnWordWasDetected (word, FenrirFight.WordType.GOLDEN);

		World.bossFightGoldenWords.Remove (word);
		World.bossFightUsedGoldenWords.Add (word);

		// Paired spellings are retired together: 'life' also uses up 'live', 'save' uses up
		// 'safe', and the reverse holds for each pair.
		if (word == "life") 
		{
			World.bossFightGoldenWords.Remove ("live");
			World.bossFightUsedGoldenWords.Add ("live");
		}
		else if( word == "live")
		{
			World.bossFightGoldenWords.Remove ("life");
			World.bossFightUsedGoldenWords.Add ("life");
		}
		else if( word == "save")
		{
			World.bossFightGoldenWords.Remove ("safe");
			World.bossFightUsedGoldenWords.Add ("safe");
		}
		else if (word == "safe") 
		{
			World.bossFightGoldenWords.Remove ("save");
			World.bossFightUsedGoldenWords.Add ("save");
		}
	}

	void OnBadWordWasDetected(string word)
	{
		OnWordWasDetected (word, FenrirFight.WordType.BAD);
	}

	void OnWrongWordWasDetected(string word)
	{
		OnWordWasDetected (word, FenrirFight.WordType.WRONG);
	}
}
