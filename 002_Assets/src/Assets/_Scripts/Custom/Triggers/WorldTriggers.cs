/*
 * Sets up a level segment when something first enters this 2D trigger. Objects from the previous
 * segment are grouped into World.obsoleteAssets, the oldest groups can be destroyed one per frame,
 * and the previous trigger's prefab arrays are dropped. ConfigureSegment then publishes this
 * trigger's prefabs, allowed words, camera settings, reverb, overlay colour and music into World,
 * WordCraft, CameraFollow and AudioMixer statics, so the last trigger configured owns that shared
 * state. It is public and can also be called directly with startMusicPlay true, which forces every
 * object to spawn in the same frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using myClasses;


public class WorldTriggers : MonoBehaviour 
{
	public int triggerNumber;
	public Menu menu;
	bool triggerEntered;

	// point of trigger
	public bool changeCameraBounds;
	public Vector2 camMinMaxY;

	public bool changeCameraFollowSpeed;
	public Vector2 cameraFollowSpeed;
	public float lerpUpSpeed, lerpDownSpeed;

	public Transform startPoint, newStartPoint;
	Transform worldTransform;
	World world;
	BackgroundParallax backgroundParallax;
	public Transform spawnParent;

	public bool m_SpawnWithoutDelay;
	public GameObject[] spawnPrefabs;
	public Transform[] spawnPositions;
	public bool[] objectsReset;	// spawn all objects on trigger if is true
	public List<string> allowedWords;
	
	// Wordcraft Prefabs and parent go here
	public GameObject[] spawnWcPrefabs;
	public Transform[] spawnWcPositions;
	public bool[] wcObjectsReset;

	public GameObject[] objectsBeforeTriggerPrefabs;
	public Transform[] objectsBeforeTriggerPrefabsPositions;
	
	// CHAPTER 2 -> Letters Respawn values go here
	public GameObject lettersRespawnContainer;
	public Transform respawnContainerPosition;
	
	TextAsset justwordsTXT;
	[Header("WORDCRAFT VALUES")]
	public List<string> justWords;
	public string[] wordsAlreadyCraftedinScene;

	
	[Header("CAMERA ZOOM VALUES")]
	public float cameraStartZoom;
	public Transform zoomPointA, zoomPointB;
	public float zoomA,zoomB;


	[Header("Alternative Tablet Screen Values")]
	public bool useAlternativeValues;
	public float altZoomA, altZoomB, altCameraStartZoom;

	[Header("")]
	public bool destroyObsoleteObjects;
	public bool doNotDestroyAditionalGameObjects;
	public int numberOfObsoleteSegments;
	bool walkedIntoTrigger;

	public bool changePaperOverlayColor;
	public Color paperOverlayColor;

	public bool debuggingLevelSegment;

	public GameObject ambientMusicPrefab;
	public bool resetAmbientAudio;

	// REVERB ZONES
	public ReverbZonesManager myReverbZoneManager;
	public int activeReverbZoneIndex;


	public bool checkFearEffect;

	/// <summary>
	/// Declared but not read or written in the code here.
	/// </summary>
	int[] m_SpriteLayer;


	void Awake()
	{
		if(useAlternativeValues && AspectUtility.IsTabletAspect())
		{
			zoomA = altZoomA;
			zoomB = altZoomB;
			cameraStartZoom = altCameraStartZoom;
		}
		
		// finding and getting components
		worldTransform = GameObject.FindGameObjectWithTag("world").transform;
		world = worldTransform.GetComponent<World>();
		backgroundParallax = world.GetComponent<BackgroundParallax>();

		triggerEntered = false;
		walkedIntoTrigger = false;

		// A speed of 0 from the inspector becomes 1 for the upward camera lerp, while the downward
		// speed stays at 0.
		if (lerpUpSpeed == 0) lerpUpSpeed = 1f;
		if (lerpDownSpeed == 0) lerpDownSpeed = 0f;


		// Replaces any inspector list with an empty one, so WordCraft.justWords receives an empty
		// list unless it is filled later.
		GetJustWords();
	}


	/// <summary>
	/// Takes no collider, so any 2D collider counts. triggerEntered is set inside ConfigureSegment,
	/// and that is what makes later entries do nothing. The previous objects must be queued before
	/// ConfigureSegment runs, because it overwrites world.spawnObjects and world.spawnWcObjects
	/// with this segment's arrays.
	/// </summary>
	void OnTriggerEnter2D()
	{
		if(!triggerEntered)
		{			
			// Marks entry by walking in, so ConfigureSegment skips its camera reset and the
			// spawning of objects placed before the trigger.
			walkedIntoTrigger = true;
			AddObsoleteObjects();

			if(destroyObsoleteObjects)
				DestroyObsoleteObjects();

			ConfigureSegment(false);
			UnloadTriggerPrefabs(1);
			CameraFollow.CheckCameraParticels();
		}
	}

	/// <summary>
	/// Appends to the newest group, so World.obsoleteAssets must already hold a list whenever the
	/// array is not empty.
	/// </summary>
	void AddObsoleteObjectsIn(GameObject[] obsoleteObjects)
	{
		if(obsoleteObjects.Length >0)
		{
			foreach(GameObject obsoleteObject in obsoleteObjects)
			{
				World.obsoleteAssets[World.obsoleteAssets.Count -1].Add(obsoleteObject);
			}
		}
	}

	void AddObsoleteObjects()
	{
		// When both spawn arrays are empty, no new group is opened and any additional objects join
		// the last existing group.
		if(world.spawnObjects.Length >0 || world.spawnWcObjects.Length >0)
			World.obsoleteAssets.Add(new List<GameObject>());

		AddObsoleteObjectsIn(world.spawnObjects);
		AddObsoleteObjectsIn(world.spawnWcObjects);
		if(!doNotDestroyAditionalGameObjects)
		{
			AddObsoleteObjectsIn(World.additionalGameObjects.ToArray());
			AddObsoleteObjectsIn(World.destroyOnDeathAdditionalGameObjects.ToArray());
		}
		// Starts the next segment with an empty additional list. The destroy-on-death list is not
		// cleared here.
		World.additionalGameObjects = new List<GameObject>();
	}

	void DestroyObsoleteObjects()
	{
		StartCoroutine(DestroyObsoleteObjectsOverTime());
	}

	/// <summary>
	/// Handles up to numberOfObsoleteSegments of the oldest groups and destroys one object per
	/// frame. Example: with a value of 2 and three queued groups, the two oldest are emptied and
	/// removed, and the group just added survives.
	/// </summary>
	IEnumerator DestroyObsoleteObjectsOverTime()
	{
		for(int obsoleteAssetLenght = 0; obsoleteAssetLenght <numberOfObsoleteSegments; obsoleteAssetLenght++)
		{
			if(World.obsoleteAssets.Count > 0)
			{
				foreach(GameObject thisGO in  World.obsoleteAssets[0])	// always check index 0 -> do not modify with an iterator
				{
					// Wordcraft letters have their sonars reset and are removed from Wordcraft
					// before the object is destroyed.
					if(World.ObjectIsWCLetter(thisGO))
					{
						Letter thisLetter = thisGO.GetComponentInChildren<Letter>();
						if(thisLetter.goldenSonar || thisLetter.whiteBubbleSonar)
							thisLetter.letterBehaviour.ResetSonarsHWcI();

						thisLetter.RemoveFromWCForEver();
					}
					world.CheckChildrenLettersAndDestroy(thisGO);

					yield return new WaitForEndOfFrame();
				}

				// Removed only after its whole foreach finishes, so the list is never changed
				// while it is being enumerated.
				World.obsoleteAssets.RemoveAt(0);
			}
		}
	}

	/// <summary>
	/// An argument of 1 targets the previous trigger (trigger 3 clears index 2) and is skipped for
	/// trigger 0. An argument of 0 targets this trigger, and any other value does nothing. World's
	/// own spawnPrefabs still refers to the arrays taken in SpawnObjects.
	/// </summary>
	public void UnloadTriggerPrefabs(int substractFromTriggerNumber)
	{
		if(substractFromTriggerNumber == 0 || (substractFromTriggerNumber == 1 && triggerNumber >0) )
		{
			WorldTriggers tempTrigger = world.worldTriggers[triggerNumber-substractFromTriggerNumber].GetComponent<WorldTriggers>();
			if(tempTrigger)
			{
				if(tempTrigger.spawnPrefabs !=null && tempTrigger.spawnPrefabs.Length >0)
				{
					tempTrigger.spawnPrefabs = null;
				}
				if(tempTrigger.spawnWcPrefabs !=null && tempTrigger.spawnWcPrefabs.Length >0)
				{
					tempTrigger.spawnWcPrefabs = null;
				}
			}
		}
	}
	
	void GetJustWords()
	{
		justWords = new List<string>();
	}
	
	void InstantiateLettersRespawnContainer()
	{
		if(lettersRespawnContainer)
		{
			// Registered as an additional object so the next trigger queues the container as
			// obsolete.
			World.lettersRespawnContainer =	Instantiate(lettersRespawnContainer, respawnContainerPosition.position, Quaternion.identity) as GameObject;
			World.additionalGameObjects.Add(World.lettersRespawnContainer);
		}
		else if(World.lettersRespawnContainer)
		{
			// Clears only the static reference; the old container is not destroyed here.
			World.lettersRespawnContainer = null;
		}
	}

	void SetfearEffect()
	{
		if(checkFearEffect)
		{
			world.SetFearEffectWasActive(MainCamera.FearEffectActive()); 
		}
		else
			world.SetFearEffectWasActive(false); 
	}

	/// <summary>
	/// Steps run in a fixed order. Spawning comes before WordCraft.staticWCAssets is set, so that
	/// field gets the new array, which the delayed path fills over later frames. The single-frame
	/// spawn reads allowedWords by index, so allowedWords must be at least as long as
	/// spawnWcPrefabs.
	/// </summary>
	public void ConfigureSegment(bool startMusicPlay)
	{
		Debug.Log("ConfigureSegment");
		menu = GameObject.FindGameObjectWithTag("menu").GetComponent<Menu>();
		triggerEntered = true;
		world.triggerName = this.name;
		

		// sets the start point for respawn
		startPoint.position = newStartPoint.position;

		// set the parent for new segment spawn
		world.spawnParent = spawnParent;

		// CHAPTER 2 -> SPAWN PREFAB CONTAINER FOR WORD Blocks
		InstantiateLettersRespawnContainer();


		// SPAWN AMBIENT MUSIC PREFAB
		SpawnAmbientMusicPrefab();
		world.resetAmbientAudio = resetAmbientAudio;

		// spawn prefabs
		SpawnObjects(startMusicPlay);
		SpawnWCObjects(startMusicPlay);
		

		// Wordcraft allowed words
		WordCraft.allowedWords = allowedWords;

		// The backup and saved arrays are copies, while WordCraft.allowedWords shares this
		// trigger's list.
		WordCraft.allowedWordsBackup = allowedWords.ToArray();
		WordCraft.savedAllowedWords = allowedWords.ToArray();
		WordCraft.staticWCAssets = world.spawnWcObjects;
		// These parallel arrays are sized one slot per allowed word, so they are indexed the same
		// way as allowedWords.
		WordCraft.allowedWordsWordcrafted = new bool[allowedWords.Count];
		WordCraft.wcActivated = new bool[allowedWords.Count];
		WordCraft.wcSonarScripts = new Sonar[allowedWords.Count];
		WordCraft.wcSonarAnimators = new Animator[allowedWords.Count];
		WordCraft.instantiateSonar = new bool[allowedWords.Count];

		WordCraft.justWords = justWords;
		WordCraft.justWordsCrafted = new List<bool>();
		WordCraft.justWordsActivated = new List<bool>();
		WordCraft.SetWordsAlreadyCraftedInScene(wordsAlreadyCraftedinScene);

		for(int index = 0; index < justWords.Count; index++)
		{
			WordCraft.justWordsCrafted.Add(false);
			WordCraft.justWordsActivated.Add(false);
		}



		// change camera follow speed and bounds
		if(changeCameraBounds)
		{
			CameraFollow.respawncamMinMaxY = camMinMaxY;
			// The old Y bounds are kept beside the new ones before CameraBoundsYaxe applies
			// camMinMaxY.
			CameraFollow.oldminY = CameraFollow.minXAndY.y;
			CameraFollow.newminY = camMinMaxY.x;
			CameraFollow.oldmaxY = CameraFollow.maxXAndY.y;
			CameraFollow.newmaxY = camMinMaxY.y;
			CameraFollow.CameraBoundsYaxe(camMinMaxY.x, camMinMaxY.y);
		}
		if(changeCameraFollowSpeed)
		{
			CameraFollow.xSmooth = cameraFollowSpeed.x;
			CameraFollow.ySmooth = cameraFollowSpeed.y;
			CameraFollow.lerpUpSpeed = lerpUpSpeed;
			CameraFollow.lerpDownSpeed = lerpDownSpeed;
		}

		if(Menu.startSegment != 0 || debuggingLevelSegment || Menu.mMiniGame)
		{
			World.DebugHeroInstantiation();

			// Reached only when ConfigureSegment is called directly, as when starting a segment
			// from the menu or a debug session. Zoom, zoom points and objects placed before the
			// trigger are then set up here instead of by walking in.
			if(!walkedIntoTrigger)
			{	
				CameraFollow.cameraZoom.x = zoomA;
				CameraFollow.cameraZoom.y = zoomB;
				CameraFollow.zoomPositions.x = zoomPointA.position.x;
				CameraFollow.zoomPositions.y = zoomPointB.position.x;
				CameraFollow.ResetCamera();

				SpawnObjectsBeforeTrigger();
			}
		}

		Debug.Log("Set Zoom in ConfigureSegment: " + cameraStartZoom);
		CameraFollow.cameraStartZoom = cameraStartZoom;
		// Applied after the debug branch and on every call, so zoomA/zoomB always end up as the
		// current zoom.
		CameraFollow.cameraZoom = new Vector2(zoomA, zoomB);
		
		// Change Paper Overlay color -> Toilet & Sewage Zone
		if(changePaperOverlayColor)
		{
			ChangeOverlayColor();
		}

		// DEBUG MENU UPDATE
		menu.UpdateMenu(world.chapterIndex, triggerNumber);

		// Game Stats
		if(MobileManager.Instance)
		{
			MobileManager.Instance.gameStatsManager.NewSegmentWasEntered();
		}

		// CHANGE AUDIO
		ConfigureMusic(startMusicPlay);

		// ACTIVATE REVERB ZONE
		if(myReverbZoneManager)
		{
			myReverbZoneManager.ActivateReverZone(activeReverbZoneIndex);
		}

		// Check Scramble Tutorial
		if(Menu.InScrambleTutSegment())
		{
			Menu.ScramblerTutorialDone(false);
		}
		
		// Fear Effect
		if(checkFearEffect)
		{	
			SetfearEffect();
		}
	}

	void SpawnAmbientMusicPrefab()
	{
		// Spawns only while the world has no ambient audio, so the first trigger with a prefab
		// keeps its music until world.ambientAudio is cleared elsewhere.
		if(ambientMusicPrefab && world.ambientAudio == null)
		{
			GameObject ambientAudioGO = (GameObject)Instantiate(ambientMusicPrefab, Vector3.zero, Quaternion.identity);
			ambientAudioGO.transform.parent = worldTransform;
			world.ambientAudioPrefab = ambientMusicPrefab; 
			world.ambientAudio = ambientAudioGO; 
		}		
	}

	void SpawnObjects(bool _syncLoad)
	{
		// spawn prefabs
		world.spawnPrefabs = spawnPrefabs;
		world.spawnPositions = spawnPositions;
		world.objectsReset = objectsReset;

		world.spawnObjects = new GameObject[spawnPrefabs.Length];
		world.SetResetSpawnPositions(null);

		// Spreads spawning over frames except for trigger 0, synchronous loads and triggers
		// flagged to spawn without delay. spawnPositions and objectsReset must be at least as long
		// as spawnPrefabs.
		if(triggerNumber != 0 && !_syncLoad && !m_SpawnWithoutDelay)
		{
			StartCoroutine(SpawnObjectsOverTime());
		}
		else
		{
			for(int index = 0; index < spawnPrefabs.Length; index++)
			{
				world.spawnObjects[index] = Instantiate(spawnPrefabs[index], spawnPositions[index].position, spawnPositions[index].rotation) as GameObject;
				world.spawnObjects[index].transform.parent = spawnParent;

				world.SafeInstantiationValues(index, objectsReset[index]);
			}
		}
	}

	/// <summary>
	/// Each object is instantiated and set up in its own frame and kept inactive. Once all exist,
	/// each one's original active state is restored. Example: 5 prefabs take 5 frames, plus one
	/// more before WORLD_BUILDING_UP clears.
	/// </summary>
	IEnumerator SpawnObjectsOverTime()
	{
		WordCraft.WORLD_BUILDING_UP = true;
		bool[] actives = new bool[spawnPrefabs.Length];
		
		
		for(int index = 0; index < spawnPrefabs.Length; index++)
		{
			world.spawnObjects[index] = Instantiate(spawnPrefabs[index], spawnPositions[index].position, spawnPositions[index].rotation) as GameObject;
			world.spawnObjects[index].transform.parent = spawnParent;
			
			actives[index] = world.spawnObjects[index].activeSelf;
			world.SafeInstantiationValues(index, objectsReset[index]);
			world.spawnObjects[index].SetActive(false);
			yield return new WaitForEndOfFrame();
		}
		
		for(int index = 0; index < spawnPrefabs.Length; index++)
		{
			world.spawnObjects[index].SetActive(actives[index]);
		}
		yield return new WaitForEndOfFrame();
		WordCraft.WORLD_BUILDING_UP = false;
	}

	void SpawnWCObjects(bool _syncLoad)
	{
		// spawn Wordcraft Prefabs
		world.spawnWcPrefabs = spawnWcPrefabs;
		world.spawnWcPositions = spawnWcPositions;
		world.wcObjectsReset = wcObjectsReset;

		world.spawnWcObjects = new GameObject[spawnWcPrefabs.Length];

		if(triggerNumber != 0 && !_syncLoad && !m_SpawnWithoutDelay)
		{
			StartCoroutine(SpawnWCObjectsOverTime());
		}
		else
		{
			for(int index = 0; index < spawnWcPrefabs.Length; index++)
			{
				// Null slots leave a null entry in world.spawnWcObjects at that index.
				if(spawnWcPrefabs[index])	// some are empty on purpose for some reason
				{
					world.spawnWcObjects[index] = Instantiate(spawnWcPrefabs[index], spawnWcPositions[index].position, spawnWcPositions[index].rotation) as GameObject;
					world.spawnWcObjects[index].transform.parent = spawnParent;
					
					Assets[] prefabAssets = world.spawnWcObjects[index].GetComponents<Assets>();
					for(int iAssets = 0; iAssets < prefabAssets.Length; iAssets++)
					{
						prefabAssets[iAssets].SetWCList(spawnWcPrefabs[index].name, allowedWords[index]);	// name of the asset and list of stored words
					}
				}
			}
		}
	}

	IEnumerator SpawnWCObjectsOverTime()
	{
		for(int index = 0; index < spawnWcPrefabs.Length; index++)
		{
			if(spawnWcPrefabs[index])	// some are empty on purpose for some reason
			{
				world.spawnWcObjects[index] = Instantiate(spawnWcPrefabs[index], spawnWcPositions[index].position, spawnWcPositions[index].rotation) as GameObject;
				world.spawnWcObjects[index].transform.parent = spawnParent;
				
				Assets[] prefabAssets = world.spawnWcObjects[index].GetComponents<Assets>();
				for(int iAssets = 0; iAssets < prefabAssets.Length; iAssets++)
				{
					prefabAssets[iAssets].SetWCList(spawnWcPrefabs[index].name, allowedWords[index]);	// name of the asset and list of stored words
				}
			}
				// Yields even for empty slots, so it takes one frame per index.
				yield return new WaitForEndOfFrame();
		}

	}

	void SpawnObjectsBeforeTrigger()
	{
		for(int index = 0; index < objectsBeforeTriggerPrefabs.Length; index++)
		{
			GameObject prefabInstantiated = Instantiate(objectsBeforeTriggerPrefabs[index], objectsBeforeTriggerPrefabsPositions[index].position, objectsBeforeTriggerPrefabsPositions[index].rotation) as GameObject;
			// Tracked as additional objects so the next trigger queues them as obsolete.
			World.additionalGameObjects.Add(prefabInstantiated);
			prefabInstantiated.transform.parent = spawnParent;
		}
	}

	void ChangeOverlayColor()
	{
		Overlay overlayScript = Camera.main.GetComponentInChildren<Overlay>();
		// Sets the renderer colour immediately and also sets the overlay's own colour target to
		// the same value.
		overlayScript.effectSpriteRenderer.color = paperOverlayColor;
		overlayScript.overlayColor = paperOverlayColor;

	}

	/// <summary>
	/// Example: trigger 9+ uses clip 4, 7–8 uses 2, 6 uses 0, and 5 or lower uses 1.
	/// </summary>
	void DemoCh0MusicSetup(ref int mainMusicIndex)
	{
		if(triggerNumber > 8)
		{
			mainMusicIndex = 4;
		}
		else if(triggerNumber > 6)
		{
			mainMusicIndex = 2;
		}
		else if(triggerNumber > 5)
		{
			mainMusicIndex = 0;
		}
		else
		{
			mainMusicIndex = 1;
		}
	}

	/// <summary>
	/// Triggers 5–7 use clip 1 and 8+ use clip 2; lower triggers keep the caller's 0.
	/// </summary>
	void MainGameCh0MusicSetup(ref int mainMusicIndex)
	{
		if(triggerNumber > 7)
		{
			mainMusicIndex = 2;
		}
		else if(triggerNumber > 4)
		{
			mainMusicIndex = 1;
		}
	}

	void ConfigureMusic(bool startMusicPlay)
	{
		int mainMusicIndex = 0;

		switch(world.chapterIndex)
		{
			case 0:
				if(world.worldIsDemo)
				{
					DemoCh0MusicSetup(ref mainMusicIndex);
				}
				else
				{
					MainGameCh0MusicSetup(ref mainMusicIndex);
				}
				break;

			case 1:				
				// Example: trigger 9+ uses clip 5, 8 uses 3, 6–7 use 2, 1–5 use 1, and 0 keeps 0.
				if(triggerNumber > 8)
				{
					mainMusicIndex = 5;
				}
				else if(triggerNumber > 7)
				{
					mainMusicIndex = 3;
				}
				else if(triggerNumber > 5)
				{
					mainMusicIndex = 2;
				}
				else if(triggerNumber > 0)
				{
					mainMusicIndex = 1;
				}
				break;

			case 2:
				if(triggerNumber > 4)
				{
					mainMusicIndex = 5;
				}
				break;

			case 3:
				if(triggerNumber > 8)
				{
					mainMusicIndex = 1;
				}
				break;
				
			default: break;
		}

		// Only a different clip replaces slot 0 and its volume, so the same track carries across
		// segments untouched.
		if(AudioMixer.staticGameMusic[0] != world.baseMusicAudio.audioClips[mainMusicIndex])
		{
			AudioMixer.staticGameMusic[0] = world.baseMusicAudio.audioClips[mainMusicIndex];
			AudioMixer.staticMusicVolume[0] = world.baseMusicAudio.volumes[mainMusicIndex];
		}

		Menu.LoadMainMusicAudio(startMusicPlay);
	}
}
