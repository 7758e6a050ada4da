/*
 * Spawns, attaches and later removes the visual effects for word easter eggs, choosing the effect
 * from an integer index given for each crafted word. Awake loads every prefab under
 * Resources/EasterEggs/EasterEggPrefabs into one array, and the numbered prefab slots used in
 * SwitchEasterEggs are positions in that array. SwitchEasterEggs starts an effect and records what
 * it made in one of three dictionaries keyed by the same easter egg index. ResetEasterEggs later
 * reads that entry and undoes it, so each index needs a matching activate and reset pair.
 * DestroyAllEasterEggs drops every recorded entry at once.
 */
using UnityEngine;
using myClasses;
using myExtensions;
using System.Collections;
using System.Collections.Generic;

public class WorldEasterEggs : MonoBehaviour 
{
	/*
	All visual assets for the easterEggs are prefabs in Resources/EasterEggs/EasterEggPrefabs
	*/
	
	//All prefabs needed for the easterEggs
	public GameObject[] easterEggPrefabs;
	
	//Objects instantiated for the easterEggs are stored in here
	private Dictionary<int, GameObject[]>  easterEggObjects;
	
	//When needed this dictionar is filled with the origins of the words for the easterEggs
	public Dictionary<int,Vector2>  wordPosition;
	
	//Letters of the word to make easter eggs with word-crafting in easter eggs
	public Dictionary<int,Letter[]>  letterLists;
	
	
	/// <summary>
	/// Values follow declaration order, so PEN is 0 and LAWN is 45. These are easter egg ids, not
	/// prefab slots. Synonyms such as WASP, SWARM and HIVE share one case in both switches.
	/// </summary>
	private enum EasterEggIndexes { PEN, AIR, WIND, RASP, RAVE, PAST, OLD, WASP, METEOR, ROOT, ROSE, SPIDER, HOSTEL, RIP, SPIREA, CEPE, GRASS, SEED, HIVE, IVY, CLOVER, GOO, DEATH, DEAD, KILL, SUICIDE, RETRO, DRAW, INK, SCRATCH, RAZE, DISCO, DANCE, SWARM, COMET, FIREBALL, FLOWER, ROOTS, WEB, MUSHROOM, FUNGUS, SLUSH, SLIME, OOZE, MEADOW, LAWN     }
	
	/// <summary>
	/// Runs before any easter egg can be switched on. It replaces any inspector-assigned prefab
	/// array and starts all three dictionaries empty.
	/// </summary>
	void Awake()
	{
		GetEasterEggPrefabs();
		easterEggObjects = new Dictionary<int, GameObject[]>();
		wordPosition = new Dictionary<int, Vector2>();
		letterLists = new Dictionary<int, Letter[]>();
	}
	
	
	private void GetEasterEggPrefabs()
	{
		// The array is sized from one load of the folder, then each slot is filled by position
		// from the same folder's result, so prefab order is whatever Resources.LoadAll returns.
		easterEggPrefabs = new GameObject[Resources.LoadAll("EasterEggs/EasterEggPrefabs", typeof(GameObject)).Length];
		for (int i = 0; i < easterEggPrefabs.Length; i++)
		{
			easterEggPrefabs[i] = Resources.LoadAll("EasterEggs/EasterEggPrefabs", typeof(GameObject))[i] as GameObject;
		}
	}
	
	
	
	#region NORMAL EASTER EGGS
	
	
	//This sets all easterEgg prefabs to recieve the needed information from the last letter and react when needed
	private void AddReactiveAssetToLetter(int easterEggIndex, int prefabIndex, Letter firstLetter, Letter lastLetter, bool emisionByMovement)
	{
		GameObject firstObject = (GameObject)Object.Instantiate(easterEggPrefabs[prefabIndex], firstLetter.masterTransform.position, Quaternion.identity);
		GameObject lastObject =  (GameObject)Object.Instantiate(easterEggPrefabs[prefabIndex], lastLetter.masterTransform.position, Quaternion.identity);
		//objects dimensions divided by two
		Vector2 correction = new Vector2 (0, -firstLetter.letterBehaviour.halfscale.y);
		firstLetter.myEasterEgg.ParentToLetter(firstObject.transform, correction);
		lastLetter.myEasterEgg.ParentToLetter(lastObject.transform, correction);
		// Stores the letter objects, not the spawned effects, because DestroyPenLikeAssets and
		// DestroyParticlesInLettersIn look up the Letter component on each entry.
		easterEggObjects.Add(easterEggIndex, new GameObject[]{firstLetter.gameObject,lastLetter.gameObject});
		if (emisionByMovement)
		{
			 firstLetter.myEasterEgg.LetterMovementEmision();
			 lastLetter.myEasterEgg.LetterMovementEmision();
		}
	}
	
	
	private GameObject InstantiateAsset(int prefabIndex, Vector3 position)
	{
		return (GameObject)Object.Instantiate(easterEggPrefabs[prefabIndex],position,Quaternion.identity);
	}
	
	
	/// <summary>
	/// Records a single spawned asset in slot 0 under the index. The optional parent is set after
	/// instantiation, so the world position is kept.
	/// </summary>
	private void InstantiateAndAddAssetToEasterEggsList(int easterEggIndex, int prefabIndex, Vector3 position, Transform parent = null)
	{
		easterEggObjects.Add(easterEggIndex, new GameObject[]{InstantiateAsset(prefabIndex,position)});
		if(parent)
		{
			easterEggObjects[easterEggIndex][0].transform.parent = parent;
		}
	}
	
	
	private void ParentToLetter(Letter letter, GameObject child, Vector2 positionCorrection)
	{
		letter.myEasterEgg.ParentToLetter(child.transform,positionCorrection);
	}
	
	
	private void AddLetterToDictionary(GameObject theObject, int easterEggIndex, int objectIndex)
	{
		easterEggObjects[easterEggIndex][objectIndex] = theObject;
	}
	
	
	/// <summary>
	/// With addLetterToDictionary true, slot 0 is overwritten with the letter object, as the
	/// particle reset for air and wind expects. With false, slot 0 keeps the asset, whose Animator
	/// DeactivateThroughEasterEggsAnimation later switches off. The Vector3 correction is narrowed
	/// to a Vector2, dropping z.
	/// </summary>
	private void InstantiateAndParentToLetter(int easterEggIndex, int prefabIndex, Letter wordcraftLetter, Vector3 positionCorrection, bool addLetterToDictionary)
	{
		InstantiateAndAddAssetToEasterEggsList(easterEggIndex, prefabIndex, wordcraftLetter.thisTransform.position);
		ParentToLetter(wordcraftLetter, easterEggObjects[easterEggIndex][0],positionCorrection);
		if (addLetterToDictionary)
		{
			AddLetterToDictionary(wordcraftLetter.gameObject,easterEggIndex,0);
		}
	}

	#endregion
	
	#region RESET EASTER EGGS
	
	//Reset functions
	
	private void DestroyPenLikeAssets(int easterEggIndex)
	{
		// Every entry must be a letter object with a Letter component, as stored by
		// AddReactiveAssetToLetter.
		for (int i = 0; i < easterEggObjects[easterEggIndex].Length; i++)
		{
			easterEggObjects[easterEggIndex][i].GetComponent<Letter>().myEasterEgg.DestroyTrailRenderer();
		}
		easterEggObjects.Remove(easterEggIndex);
	}
	
	
	//This only destroys particles and not the gameobject of the easterEgg
	private void DestroyParticlesInLettersIn(float seconds ,int easterEggIndex, bool cancelEmisionByMovement)
	{
		for(int i = 0; i < easterEggObjects[easterEggIndex].Length; i++)
		{
			// Skips letters that were destroyed after the effect started.
			if (easterEggObjects[easterEggIndex][i])//CHECK THAT THE OBJECT IS THERE
			{
				LetterEasterEgg easterEgg = easterEggObjects[easterEggIndex][i].GetComponent<Letter>().myEasterEgg;
				easterEgg.DestroyParticlesIn(seconds);
				if(cancelEmisionByMovement)
				{
					easterEgg.ResetLetterMovementEmision();
				}
			}
		}
		easterEggObjects.Remove(easterEggIndex);
	}
	
	
	private void DestroyParticlesIn(float seconds, int easterEggIndex)
	{
		// Entries here are spawned assets. Emission on each legacy ParticleEmitter stops at once,
		// while the object itself is destroyed only after the given seconds.
		for(int i = 0; i < easterEggObjects[easterEggIndex].Length; i++)
		{
			ParticleEmitter[] emitters = easterEggObjects[easterEggIndex][i].GetComponentsInChildren<ParticleEmitter>();
			foreach (ParticleEmitter emitter in emitters)
			{
				emitter.emit = false;
			}
			Destroy(easterEggObjects[easterEggIndex][i],seconds);
		}
		easterEggObjects.Remove(easterEggIndex);
	}
	
	
	private void DestroyAssetsInDictionary(int easterEggIndex)
	{
		for(int i = 0; i < easterEggObjects[easterEggIndex].Length; i++)
		{
			Destroy(easterEggObjects[easterEggIndex][i]);
		}
		easterEggObjects.Remove(easterEggIndex);
	}
	
	
	/// <summary>
	/// Sets the "off" bool on the first Animator found under each surviving asset and forgets the
	/// entry. The objects are not destroyed here.
	/// </summary>
	private void DeactivateThroughEasterEggsAnimation(int easterEggIndex)
	{
		for(int i = 0; i < easterEggObjects[easterEggIndex].Length; i++)
		{
			if (easterEggObjects[easterEggIndex][i])
			{
				easterEggObjects[easterEggIndex][i].GetComponentInChildren<Animator>().SetBool("off",true);
			}
		}
		if (easterEggObjects.ContainsKey(easterEggIndex))
		{
			easterEggObjects.Remove(easterEggIndex);
		}
	}

	#endregion
	
	#region INSTANTIATE FLYING IN ASSETS
	
	/// <summary>
	/// Example: camera at (10, 5, -10) with correction (3, 0) gives (13, 5, 0); z is forced to the
	/// gameplay plane.
	/// </summary>
	private Vector3 MainCameraPosition(Vector2 correction)
	{
		Vector3 position = Camera.main.transform.position;
		position.x +=  correction.x;
		position.y += correction.y;
		position.z = 0;
		return position;
	}
	
	
	//This script gives the object movement
	private void InstantiateFlyingInAsset(int easterEggIndex, int prefabIndex, Vector3 position, Transform followTransform, float dynamicLerpSpeed, bool linearLerp, float linearLerpSpeed, bool stopLinearWhenTargetReached)
	{
		InstantiateAndAddAssetToEasterEggsList(easterEggIndex, prefabIndex, position);
		easterEggObjects[easterEggIndex][0].GetComponent<FollowTransform>().SetTheTransform(followTransform, dynamicLerpSpeed, linearLerp, linearLerpSpeed, stopLinearWhenTargetReached);
	}
	 
	 
	/// <summary>
	/// Spawns prefab 6 above the camera's top bound at a random x from the left-center bound minus
	/// 8 to plus 19 (integer Range excludes 20). It is not recorded, so ResetEasterEggs has no
	/// meteor case.
	/// </summary>
	private void InstantiateMeteor()
	{
		GameObject theMeteor = (GameObject)Object.Instantiate(easterEggPrefabs[6], new Vector3(CameraManager.CameraLeftCenterBound() + Random.Range(-8,20), CameraManager.CameraTopBound() + 8, 0),Quaternion.identity);
		SimpleMovement theMovement = theMeteor.GetComponentInChildren<SimpleMovement>();
		theMovement.SetRandomVerticalSpeed((float)-25 ,(float)-30);
		theMovement.Set2DRandomScale(0.5f,0.7f);
		theMovement.SetRandomEulerAnglesInZ((float)10,(float)40);
	}
	
	
	/// <summary>
	/// Returns null when no hero controller exists, and that null becomes the follow target for the
	/// flying asset.
	/// </summary>
	private Transform HeroHead()
	{
		Transform theTransform = null;
		if (World.myHeroController)
		{
			theTransform = World.myHeroController.heroHead;
		}
		return theTransform;
	}

	#endregion
	
	#region INSTANTIATE IN WORD ASSETS
	
	/// <summary>
	/// Spawns doubleCount assets per letter, and slot i belongs to letter i/doubleCount. Example: 4
	/// letters with doubleCount 3 give 12 slots, and slots 0–2 sit on letter 0. The integer
	/// Random.Range picks prefabs from prefabMinIndex to prefabMaxIndex minus one.
	/// </summary>
	private void InstantiateRandomAssetAtEveryLetter(int easterEggIndex, Letter[] wordcraftLetters, int doubleCount, int prefabMinIndex, int prefabMaxIndex, 
													 Vector2 randomHorizontalOffsset, Vector2 randomVerticalOffset, Vector2 randomAnimationSpeed, bool parentToLetter = false)
	{
		
		int totalCount = wordcraftLetters.Length * doubleCount;
		easterEggObjects.Add(easterEggIndex, new GameObject[totalCount]);
		int[] positiveNegative = new int[]{-1,1};
		
		// Holds only the previous offset, not a running sum.
		float sumOffsets = 0;
		for (int i = 0; i < totalCount; i++)
		{
			Vector3 randomPosition = wordcraftLetters[i/doubleCount].thisTransform.position;
			float addOffset = 0;
			addOffset = Random.Range(randomHorizontalOffsset.x, randomHorizontalOffsset.y);
			// A draw with the same sign as the previous offset is flipped, so neighbours alternate
			// sides. Example: 0.3, then 0.2 becomes -0.2, then -0.4 becomes 0.4. A zero draw on
			// the first pass becomes the range minimum.
			if (sumOffsets != 0 && (sumOffsets < 0 && addOffset < 0 || sumOffsets > 0 && addOffset > 0))//Then the other direction is chosen instead
			{
				addOffset *= -1;
			}
			else if (sumOffsets == 0 && addOffset == 0)
			{
				addOffset = randomHorizontalOffsset.x;
			}
			sumOffsets = addOffset;
			randomPosition.x += addOffset;
			randomPosition.y += Random.Range(randomVerticalOffset.x, randomVerticalOffset.y);
			easterEggObjects[easterEggIndex][i] = (GameObject)Object.Instantiate(easterEggPrefabs[Random.Range(prefabMinIndex, prefabMaxIndex)], randomPosition, Quaternion.identity);
			// The vector is reused as the scale: (1,1,1) with x randomly -1 or 1, mirroring about
			// half the assets.
			randomPosition = Vector3.one;
			randomPosition.x =  positiveNegative[Random.Range(0,2)];
			easterEggObjects[easterEggIndex][i].transform.localScale = randomPosition;
			// Vector2.one means "leave animator speed unchanged".
			if (randomAnimationSpeed != Vector2.one)
			{
				easterEggObjects[easterEggIndex][i].GetComponentInChildren<Animator>().speed = Random.Range(randomAnimationSpeed.x, randomAnimationSpeed.y);
			}
			if (parentToLetter)
			{
				easterEggObjects[easterEggIndex][i].transform.parent = wordcraftLetters[i/doubleCount].masterTransform;
			}
		}
	}

	#endregion
	
	#region WORD CRAFT EASTER EGG
	
	//*** IMPORTANT ***
	//This coroutine is for any parameter on the animator that acts like an animation index, different prefabs with animations mantain the parameter, so in the WordEasterEggs this resets
	//the parameter, in following cases, if the same parameter acts as a bool or another state parameter, this corutine has to be change in order to reset that one insted
	private IEnumerator ResetEasterEggIndex(Animator theAnimator)
	{
		// Clears the index only at the end of the frame, so the animator sees it for the frame it
		// was set in. The null check covers a letter destroyed during that wait.
		yield return new WaitForEndOfFrame();
		if (theAnimator)
		{
			theAnimator.SetInteger("easterEgg_index",-1);
		}
	}
	
	
	//Here there is not another script that has an optimum algorithm, since the animator is set with the easterEgg_index only when a local player submits the word (see code in Word), the animation obeys
	//the parameter when a letter is associated with the animator
	private void EasterEggWordCraft(int easterEggIndex, Letter[] wordcraftLetters)
	{
		for(int i = 0; i < wordcraftLetters.Length; i++)
		{
			Animator theAnimator = wordcraftLetters[i].letterBehaviour.myAnimator;
			theAnimator.SetInteger("easterEgg_index",easterEggIndex);
			theAnimator.SetBool("easterEgg_word_craft",true);
			StartCoroutine(ResetEasterEggIndex(theAnimator));
		}
		// Letters are kept so ResetEasterEggWordCraft can clear the word-craft bool later. The
		// one-frame index reset needs no entry.
		letterLists.Add(easterEggIndex,wordcraftLetters);
	}
	
	
	private void ResetEasterEggWordCraft(int easterEggIndex)
	{
		for(int i = 0; i < letterLists[easterEggIndex].Length; i++)
		{
			letterLists[easterEggIndex][i].letterBehaviour.myAnimator.SetBool("easterEgg_word_craft",false);
		}
		letterLists.Remove(easterEggIndex);
	}

	#endregion
	
	#region GOO
	
	private void SetUpGoo(int easterEggIndex, Letter[] wordcraftLetters)
	{
		letterLists.Add(easterEggIndex,wordcraftLetters);
		// Each letter's goo controller takes the next letter's targets and gooifies after 0.2 s.
		// Four letters give three links. The last letter has no next one and only fixes its
		// rotation.
		for(int i = 0; i < wordcraftLetters.Length; i++)
		{
			GooController gooController = wordcraftLetters[i].letterBehaviour.gameObject.GetComponentInChildren<GooController>();
			GooController nextGooController = null;
			if (i+1 < wordcraftLetters.Length)
			{
				nextGooController = wordcraftLetters[i+1].letterBehaviour.gameObject.GetComponentInChildren<GooController>();
			}
			if (nextGooController)
			{
				gooController.SetGoosTargets(nextGooController.GetThisTargets());
				StartCoroutine(gooController.GooifyInSeconds(0.2f,true));
				gooController.FixRotation(true);
			}
			else
			{
				gooController.FixRotation(true);
			}
		}
	}
	
	
	public void ResetGoo(int easterEggIndex)
	{
		for(int i = 0; i < letterLists[easterEggIndex].Length; i++)
		{
			GooController gooController = letterLists[easterEggIndex][i].letterBehaviour.gameObject.GetComponentInChildren<GooController>();
			// Stopping coroutines cancels any GooifyInSeconds still waiting from SetUpGoo before
			// the goo is turned off and rotation freed.
			gooController.StopAllCoroutines();
			gooController.Gooify(false);
			gooController.FixRotation(false);
		}
		letterLists.Remove(easterEggIndex);
	}

	#endregion
	
	#region ACTIVATE EASTER EGGS
	
	//This function activates an easterEgg in a Letter
	public void SwitchEasterEggs(int easterEggIndex, Letter[] wordcraftLetters)
	{
		// Cases that index fixed letters need enough letters: the rave group reads letter 2 and
		// the rose group reads letters 1 and 2, so those words need at least three letters.
		switch(easterEggIndex)
		{
		//Pen, pen
		case (int)EasterEggIndexes.PEN:
		case (int)EasterEggIndexes.DRAW:
		case (int)EasterEggIndexes.INK:
			AddReactiveAssetToLetter(easterEggIndex, 0, wordcraftLetters[0], wordcraftLetters[wordcraftLetters.Length-1],false);
			break;
		//Air, wind
		case (int)EasterEggIndexes.AIR:
		case (int)EasterEggIndexes.WIND:
			// Prefab 1 is offset by (20, 10) from the last letter, and that letter replaces the
			// asset in the dictionary for the particle reset.
			InstantiateAndParentToLetter(easterEggIndex, 1, wordcraftLetters[wordcraftLetters.Length-1], new Vector2(20f,10f),true);
			break;
		//Rasp
		case (int)EasterEggIndexes.RASP:
		case (int)EasterEggIndexes.SCRATCH:
		case (int)EasterEggIndexes.RAZE:
			AddReactiveAssetToLetter(easterEggIndex, 2, wordcraftLetters[0], wordcraftLetters[wordcraftLetters.Length-1], true);
			break;
		//Rave
		case (int)EasterEggIndexes.RAVE:
		case (int)EasterEggIndexes.DISCO:
		case (int)EasterEggIndexes.DANCE:
			InstantiateAndParentToLetter(easterEggIndex, 4, wordcraftLetters[2], new Vector3(0,12,0), false);
			break;
		//This remakes the video player but in the camera and not in the canvas, i had problems mixing both
		case (int)EasterEggIndexes.PAST:
		case (int)EasterEggIndexes.OLD:
		case (int)EasterEggIndexes.RETRO:
			// The effect switches on after 0.15 s, and the word's origin is kept so the reset can
			// check whether the hero is still near it.
			StartCoroutine(Camera.main.GetComponent<MainCamera>().ActivatePastEffectIn(0.15f, true));
			wordPosition.Add(easterEggIndex, wordcraftLetters[0].thisTransform.position);
			break;
		case (int)EasterEggIndexes.WASP:
		case (int)EasterEggIndexes.SWARM:
		case (int)EasterEggIndexes.HIVE:
			// Starts just right of the camera at top-center height and follows the hero's head,
			// with the linear lerp stopping once the target is reached.
			InstantiateFlyingInAsset(easterEggIndex, 5, new Vector3(CameraManager.CameraRightBound() + 2,CameraManager.CameraTopCenterBound(),0),HeroHead(),6f, true, 0.4f, true);
			break;
		case (int)EasterEggIndexes.METEOR:
		case (int)EasterEggIndexes.COMET:
		case (int)EasterEggIndexes.FIREBALL:
			InstantiateMeteor();
			break;
		case (int)EasterEggIndexes.ROOT:
		case (int)EasterEggIndexes.ROOTS:
			InstantiateRandomAssetAtEveryLetter(easterEggIndex ,wordcraftLetters,3,7,10,new Vector2(-0.5f, 0.5f),new Vector2(-0.07f, -0.12f), new Vector2(0.5f, 1.5f), false);
			break;
		case (int)EasterEggIndexes.ROSE:
		case (int)EasterEggIndexes.FLOWER:
			InstantiateAndAddAssetToEasterEggsList(easterEggIndex, 10, new Vector3(wordcraftLetters[1].thisTransform.position.x+1, wordcraftLetters[1].thisTransform.position.y - wordcraftLetters[1].letterBehaviour.halfscale.y, 0), wordcraftLetters[2].masterTransform);
			break;
		case (int)EasterEggIndexes.SPIDER:
		case (int)EasterEggIndexes.WEB:
			// Spawns at a random integer x offset from -15 to 14 around the camera, 11 units above
			// the top bound. It is not recorded and has no reset case.
			InstantiateAsset(11,new Vector3(MainCameraPosition(new Vector2(Random.Range(-15, 15),0)).x, CameraManager.CameraTopBound() + 11,0));
			break;
		case (int)EasterEggIndexes.HOSTEL:
			EasterEggWordCraft(easterEggIndex, wordcraftLetters);
			break;
		case (int)EasterEggIndexes.RIP:
		case (int)EasterEggIndexes.DEATH:
		case (int)EasterEggIndexes.DEAD:
		case (int)EasterEggIndexes.KILL:
		case (int)EasterEggIndexes.SUICIDE:
			// Skipped entirely when Menu.mMiniGameSceneIndex is 1. Otherwise prefab 12 spawns 12
			// units above the hero and goes into the world's destroy-on-death list instead of
			// easterEggObjects, so no reset case touches it.
			if (Menu.mMiniGameSceneIndex != 1)
			{
				Vector3 balancePosition = World.hero.transform.position;
				balancePosition.y += 12;
				World.destroyOnDeathAdditionalGameObjects.Add(InstantiateAsset(12,balancePosition));
				World.myHeroController.BalanceOut();
				WordCraft.BrakePushedWord();
			}
			break;
		case (int)EasterEggIndexes.SPIREA:
			InstantiateRandomAssetAtEveryLetter(easterEggIndex, wordcraftLetters,3,13,17,new Vector2(-0.8f,0.8f), new Vector2(-1f, 0f), new Vector2(0.5f, 1.5f), true);
			break;
		case (int)EasterEggIndexes.CEPE:
		case (int)EasterEggIndexes.MUSHROOM:
		case (int)EasterEggIndexes.FUNGUS:
			InstantiateRandomAssetAtEveryLetter(easterEggIndex, wordcraftLetters,4,17,20,new Vector2(-0.8f,0.8f), new Vector2(-1f, 0f), new Vector2(0.5f, 1.5f), true);
			break;
		case (int)EasterEggIndexes.GRASS:
		case (int)EasterEggIndexes.MEADOW:
		case (int)EasterEggIndexes.LAWN:
			InstantiateRandomAssetAtEveryLetter(easterEggIndex, wordcraftLetters,4,20,22,new Vector2(-0.8f,0.8f), new Vector2(-1f, -0.2f), new Vector2(0.5f, 1.5f), true);
			break;
		case (int)EasterEggIndexes.SEED:
			InstantiateRandomAssetAtEveryLetter(easterEggIndex, wordcraftLetters,5,22,23,new Vector2(-0.8f,0.8f), new Vector2(-1f, -0.2f), new Vector2(0.5f, 1.5f), true);
			break;
		case (int)EasterEggIndexes.IVY:
			InstantiateRandomAssetAtEveryLetter(easterEggIndex, wordcraftLetters,4,23,24,new Vector2(-0.8f,0.8f), new Vector2(-0.4f,0f), new Vector2(0.5f, 1.5f), true);
			break;
		case (int)EasterEggIndexes.CLOVER:
			InstantiateRandomAssetAtEveryLetter(easterEggIndex, wordcraftLetters,2,24,25,new Vector2(-0.8f,0.8f), new Vector2(-1f, 0f), new Vector2(0.5f, 1.5f), true);
			break;
		case (int)EasterEggIndexes.GOO:
		case (int)EasterEggIndexes.SLUSH:
		case (int)EasterEggIndexes.SLIME:
		case (int)EasterEggIndexes.OOZE:
			SetUpGoo(easterEggIndex, wordcraftLetters);
			break;
		default:
			break;
		}	
	}
	
	#endregion
	
	#region RESET EASTER EGGS
	//Reset
	public void ResetEasterEggs(int easterEggIndex)
	{
		switch(easterEggIndex)
		{
		//Pen, pen
		case (int)EasterEggIndexes.PEN:
		case (int)EasterEggIndexes.DRAW:
		case (int)EasterEggIndexes.INK:
			// Pen-like entries are letters; their trail renderers are removed while the letters
			// stay.
			DestroyPenLikeAssets(easterEggIndex);
			break;
		//Air, wind
		case (int)EasterEggIndexes.AIR:
		case (int)EasterEggIndexes.WIND:
			DestroyParticlesInLettersIn(2,easterEggIndex, false);
			break;
		//Rasp
		//With the events the letter is now off, this causes problems, so i want to reste the easterEgg when the word is accepted, not before, also is better since easterEggs are emitting while the
		//player is creating another word, but the effect 
		case (int)EasterEggIndexes.RASP:
		case (int)EasterEggIndexes.SCRATCH:
		case (int)EasterEggIndexes.RAZE:
			// Also cancels emission driven by letter movement, which only the rasp group turned
			// on.
			DestroyParticlesInLettersIn(1f,easterEggIndex,true);//invisivility is reseted
			break;
		//Rave, Spiraea, cepe , seed, ivy, clover, roots
		case (int)EasterEggIndexes.RAVE:
		case (int)EasterEggIndexes.DISCO:
		case (int)EasterEggIndexes.DANCE:
		case (int)EasterEggIndexes.ROOT:
		case (int)EasterEggIndexes.ROSE:
		case (int)EasterEggIndexes.ROOTS:
		case (int)EasterEggIndexes.FLOWER:
		case (int)EasterEggIndexes.SPIREA:
		case (int)EasterEggIndexes.GRASS:
		case (int)EasterEggIndexes.CEPE:
		case (int)EasterEggIndexes.MUSHROOM:
		case (int)EasterEggIndexes.FUNGUS:
		case (int)EasterEggIndexes.SEED:
		case (int)EasterEggIndexes.MEADOW:
		case (int)EasterEggIndexes.LAWN:
		case (int)EasterEggIndexes.IVY:
		case (int)EasterEggIndexes.CLOVER:
			DeactivateThroughEasterEggsAnimation(easterEggIndex);
			break;
		case (int)EasterEggIndexes.PAST:
		case (int)EasterEggIndexes.OLD:
		case (int)EasterEggIndexes.RETRO:
			// The camera effect turns off only when a hero controller exists and its IsInRangeOff
			// check against the recorded word origin with (15, 10) passes; otherwise the effect is
			// left on. The index is then forgotten.
			if(World.myHeroController && World.myHeroController.IsInRangeOff(wordPosition[easterEggIndex], new Vector2(15,10)))
			{
				StartCoroutine(Camera.main.GetComponent<MainCamera>().ActivatePastEffectIn(0.1f,false));
			}
			if (wordPosition.ContainsKey(easterEggIndex))
			{
				wordPosition.Remove(easterEggIndex);
			}
			break;
		case (int)EasterEggIndexes.WASP:
		case (int)EasterEggIndexes.SWARM:
		case (int)EasterEggIndexes.HIVE:
			// Emission stops now and the swarm object goes 2 s later.
			DestroyParticlesIn(2,easterEggIndex);
			break;
		case (int)EasterEggIndexes.HOSTEL:
			ResetEasterEggWordCraft(easterEggIndex);
			break;
		case (int)EasterEggIndexes.GOO:
		case (int)EasterEggIndexes.SLUSH:
		case (int)EasterEggIndexes.SLIME:
		case (int)EasterEggIndexes.OOZE:
			ResetGoo(easterEggIndex);
			break;
		default:
			break;
		}
	}
	
	
	/// <summary>
	/// Destroys every recorded object that still exists. For the pen, air and rasp groups these are
	/// letter objects, so those letters are destroyed as well. The three dictionaries are then
	/// replaced with new empty ones rather than cleared.
	/// </summary>
	public void DestroyAllEasterEggs()
	{
		foreach (int easterEggIndex in easterEggObjects.Keys)
		{
			for(int i = 0; i < easterEggObjects[easterEggIndex].Length; i++)
			{
				if(easterEggObjects[easterEggIndex][i])
				{
					Destroy(easterEggObjects[easterEggIndex][i]);
				}
			}
		}
		easterEggObjects = new Dictionary<int, GameObject[]>();
		wordPosition = new Dictionary<int,Vector2>();
		letterLists = new Dictionary<int, Letter[]>();
	}
	
	#endregion
}
