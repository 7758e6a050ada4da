/*
 * When its turn in the recurring-event chain comes, drops the four letters of a random golden
 * word, in partly shuffled order, one into each of four intervals, then schedules the chain's next
 * event. Spawned letters are tracked in a list that LetterObjects prunes on every read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using myClasses;

public class LettersFall : RecurringEvent 
{
	public FenrirFight fenrirFight;

	public Intervall letter1FallIntervall;
	public Intervall letter2FallIntervall;
	public Intervall letter3FallIntervall;
	public Intervall letter4FallIntervall;

	[HideInInspector]
	public Vector2[] shuffleParameters;

	private List<GameObject> letterObjects;

	private const string pathToLetterPrefabs = "Prefabs/Letters/";
	private const string letterPrefix = "letter_";

	public List<GameObject> LetterObjects 
	{
		get 
		{ 
			// Unity's overloaded null check drops letters destroyed since the last read, and the
			// pruned list replaces the stored one.
			letterObjects = letterObjects.Where (letterObj => letterObj != null).ToList ();
			return letterObjects; 
		}
	}

	void Awake()
	{
		letterObjects = new List<GameObject> ();
	}

	public override void OnTriggerEvent()
	{
		char[] word = GetShuffledRandomGoldenWord ();
		Intervall[] intervalls = new Intervall[]{ letter1FallIntervall, letter2FallIntervall, letter3FallIntervall, letter4FallIntervall };

		for (int i = 0; i < 4; i++) 
		{
			// The golden word must have at least four characters; letter i falls in interval i and
			// names its prefab, e.g. 'a' loads Prefabs/Letters/letter_a.
			char letter = word[i];
			Intervall intervall = intervalls [i];

			string path = pathToLetterPrefabs + letterPrefix + letter;
			GameObject letterObj = Instantiate (Resources.Load (path), intervall.GetRandomPosition (), Quaternion.identity) as GameObject;
			letterObjects.Add (letterObj);	
			LetterBehaviour letterBehaviour = letterObj.GetComponentInChildren<LetterBehaviour> ();
			letterBehaviour.doNotRespawn = true;
		}

		TriggerNextRecurringEvent ();
	}

	char[] GetShuffledRandomGoldenWord()
	{
		string word = MyRandom.RandomElement (fenrirFight.GoldenWords);
		return ShuffledWord (word.ToCharArray());
	}

	char[] ShuffledWord(char[] word)
	{
		char[] shuffledWord = word.Clone () as char[];

		// Each index pair is swapped on a coin toss, in array order, so later swaps act on earlier
		// results; e.g. 'life' with pairs (0,3) and (1,2) both taken becomes 'efil'. Rounded
		// indices must lie inside the word.
		foreach (Vector2 shuffleParameter in shuffleParameters) 
		{
			bool shuffle = MyRandom.TossACoin ();

			if (shuffle) 
			{
				int index1 = Mathf.RoundToInt (shuffleParameter.x);
				int index2 = Mathf.RoundToInt (shuffleParameter.y);

				char character1 = shuffledWord [index1];
				char character2 = shuffledWord [index2];

				shuffledWord [index1] = character2;
				shuffledWord [index2] = character1;
			}
		}

		return shuffledWord;
	}
}
