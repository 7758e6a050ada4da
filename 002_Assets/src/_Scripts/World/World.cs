/*
 * Runs one level scene: it copies scene settings into static fields for other scripts, links
 * itself to the menu object, and drives death and respawn through a full-screen black fade. OnGUI
 * moves the fade alpha toward 1 while death is set and toward 0 otherwise. Update watches that
 * alpha: at full black it destroys the current hero and spawns a new one at the start point, and
 * from the second spawn on it rebuilds the resettable objects and resets WordCraft state. Start
 * and Update rely on the lists and statics that Awake prepares, and Update does nothing until
 * Start has found the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class World : MonoBehaviour
{
	/// <summary>
	/// Keys for layerIndexes; GetLayerIndexs maps each name to a Unity layer number.
	/// </summary>
	public enum LayerNames
	{
		main,
		ground,
		letter,
		ignoreCollisions
	}

	public bool worldIsDemo;
	public int chapterIndex;
	public GameObject menuPrefab;
	WordCraft wordCraftScript;

	public Transform startPoint;
	public static Transform staticStartPoint;
	public GameObject heroPrefab;
	public static GameObject staticHeroPrefab;
	public static GameObject hero;
	public static HeroController myHeroController;
	public static HeroEasterEggs myHeroEasterEggs;
	/// <summary>
	/// Drawn over the whole screen during fades; GUIColor sets GUI.color, so the texture's opacity
	/// follows guiColor.a.
	/// </summary>
	public Texture2D blackFiller;		
	/// <summary>
	/// Only the alpha matters: 1 is fully black and 0 is clear, and Update picks between respawn
	/// work and gameplay work by comparing it with 1, 0.9, 0.5 and 0.
	/// </summary>
	public Color guiColor;
	public static bool death;								//used to send a generall death message to all gameObjects
	public static bool lerpCamera;
	public static Transform letterBeingTouched;
	public static Transform letterLifted;
	public LayerMask groundLayer;
	public static LayerMask staticGroundLayer;
	public LayerMask justGround;
	public static LayerMask staticJustGround;
	public LayerMask wCGround;
	public static LayerMask staticWCGround;
	public LayerMask lieCheckAssets;				//wc and triggers are the main causes of liechecks
	public static LayerMask staticLieCheckAssets;	


		//**********SpawnVariables*************//
		public Transform spawnParent;										// parent for all spawnable objects
		public GameObject [] spawnPrefabs;									//all objects  that are resetable
		public Transform [] spawnPositions;
		public Transform [] mResetSpawnPositions;
		public GameObject [] spawnObjects;								//all objects will be instantiated at an index, previously instantiated of the same index will be destroyed
		//***additional objects***//
		public static List<GameObject> destroyOnDeathAdditionalGameObjects;//used for resetable objects registered in play mode
		public static List<GameObject> additionalGameObjects;		// used to store triggered instantiated objects
		public static List<GameObject> backgroundAnimations;		//gameObejct that are instantiated into the scene that get triggere and play animations
		/// <summary>
		/// Indexed like spawnPrefabs; RespawnObjects rebuilds slot i only when objectsReset[i] is
		/// true, and the flag is also written into the new instance's InstantiationValuesManager.
		/// </summary>
		public bool [] objectsReset;			// object will be reset further (true false check, for resetting specific objects)
		//***WordCraft spawn variables***//			
		public GameObject [] spawnWcPrefabs;								//all objects will be instantiated at an index, previously instantiated of the same index will be destroyed
		public Transform [] spawnWcPositions;
		public GameObject [] spawnWcObjects;							
		public bool [] wcObjectsReset;			// object will be reset further (true false check, for resetting specific objects)
	
		public GameObject ambientAudioPrefab;
		public GameObject ambientAudio;
		public bool resetAmbientAudio;

	public static GameObject lettersRespawnContainer;


	public static AudioSource [] audioSources;			//all audio sources from Camera and GameObject
	public static int gameMusicIndex;

	public static bool debugHeroConfig;// placeholder, to change in menu
	public static bool playingIntro; // placeholder, to change in menu
	//chapterThree, Hero view, only legs
	public static bool bodyAndHead; // placeholder, to change in menu
	public static bool headBodyAndFeet;// placeholder, to change in menu
	public static bool completeHero;// placeholder, to change in menu

	public static List<List<GameObject>> obsoleteAssets;

	[HideInInspector] public  BackgroundParallax backgroundParallax;

	/// <summary>
	/// While true, GUIColor freezes the fade alpha, so the respawn and menu steps in Update don't
	/// advance.
	/// </summary>
	public bool restarting;

	public AudioSource bomberAmbient;
	public static bool raining;
	public static GameObject [] lightningMasks;

	public static float mainBrightness;
	public static string groundTag;
	public static string movingGroundTag;
	public static string letterTag;
	public static string movingLetterTag;
	public static string goldenSonarTag;
	public static string whiteBubbleSonar;
	public GameObject [] worldTriggers;
	public string triggerName;

	public static Vector3 inactiveMonstersPosition;
	public static Vector3 inactiveLettersPosition;
	public static Vector3 inactiveSonarPositions;

	public static Dictionary <LayerNames,int> layerIndexes;

	public static bool poisonColorEffectActive = false;
	public static int wcDistanceTriggerLayer;

	/// <summary>
	/// Stays true until the fade first drops below 0.5, so the first hero spawn doesn't reset
	/// objects the scene has just placed.
	/// </summary>
	bool firstInstantiationLoop;

	/// <summary>
	/// Holds the value passed to MemorizePhase until GetMemorizedPhase reads it; Awake sets -1.
	/// </summary>
	static int fenrirFightPhase;

	public static List<string> bossFightGoldenWords;
	public static List<string> bossFightUsedGoldenWords;
	public static bool bossFightReached;
	public static bool bossFightWon;

	public Audio baseMusicAudio;
	AmbientAudioTrigger audioSwitcher;
	ChangeCameraFocus [] cameraFocusScripts;

	public static bool heroIsIntoxicated;
	Menu menu;
	bool sceneLoaded;
	bool calculateLerpValue;
	/// <summary>
	/// Once set, DeltaValue returns the averaged frame time instead of the live one.
	/// </summary>
	static bool lerpValueCalculated;
	int lerpValueSteps;
	public static float fixedDeltaValue;
	bool fearEffectWasActive;
	/// <summary>
	/// Alpha change per unscaled second when fading in; fading to black uses twice this rate.
	/// </summary>
	float guiFadeSpeed = 0.5f;

	/// <summary>
	/// Clears static state left over from an earlier World, because statics outlive the scene.
	/// CheckChapterConditions runs first so the intro and hero-part flags are decided before other
	/// scripts start.
	/// </summary>
	void Awake ()
	{
		CheckChapterConditions();
		InitializeStatics ();
		death = false;				
		lerpCamera = true;
		// Starts fully opaque, so the level opens behind a black screen and Update treats the
		// first frames like a respawn.
		guiColor = Color.black;
		guiColor.a = 1;
		guiFadeSpeed = 0.5f;
		letterBeingTouched = null;
		letterLifted = null;
		staticGroundLayer = groundLayer;
		staticJustGround = justGround;
		staticWCGround = wCGround;
		staticLieCheckAssets = lieCheckAssets;
		destroyOnDeathAdditionalGameObjects = new List<GameObject>();
		additionalGameObjects = new List<GameObject>();
		backgroundAnimations = new List<GameObject>();

		debugHeroConfig = false;

		obsoleteAssets = new List <List<GameObject>> ();

		backgroundParallax = GetComponent<BackgroundParallax>();


		raining = false;
		lightningMasks = null;

		firstInstantiationLoop = true;


		fenrirFightPhase = -1;
		bossFightReached = false;
		bossFightWon = false;
	}

	/// <summary>
	/// Hooks this World into the menu object, found by tag, and prepares the tags, layers and
	/// parking positions that other scripts read through statics.
	/// </summary>
	void Start ()
	{
		GUI.depth = 0;
		ConfigoreAudioSources ();
		gameMusicIndex = 0;
		// Without the menu object, scene 0 is loaded and the rest of Start is skipped, so menu
		// stays null and Update returns at once.
		if (!GameObject.FindGameObjectWithTag("menu"))
		{
			SceneManager.LoadScene(0, LoadSceneMode.Single);
			return;
		}
		// The mini game uses trigger 1; a normal run starts at the segment chosen in the menu.
		if (Menu.mMiniGame)
		{
			worldTriggers[1].GetComponent<WorldTriggers>().ConfigureSegment(true);
		}
		else
		{
			worldTriggers[Menu.startSegment].GetComponent<WorldTriggers>().ConfigureSegment(true);
		}
		UnloadAllPreviousTriggerPrefabs();
		menu = GameObject.FindGameObjectWithTag("menu").GetComponent<Menu>();
		menu.worldScript = this;
		restarting = false;
		menu.MenuAsGameMenu();
		menu.DefineGameMenuPoints();
		menu.EnableMusicAudioSources(true);
		StartCoroutine(menu.GetHintSystemvalues());
		wordCraftScript = GetComponent<WordCraft>();
		mainBrightness = 0.25f;
		GetLayerIndexs ();
		DefineTags ();
		DefineInactivePositions ();
		audioSwitcher = GetComponent<AmbientAudioTrigger>();
		heroIsIntoxicated = false;
		sceneLoaded = false;
		calculateLerpValue = false;
		// Clears the frame-time average so DeltaValue falls back to Time.deltaTime until a new
		// average is taken.
		lerpValueCalculated = false;
		lerpValueSteps = 0;
		fixedDeltaValue = 0;
	}

	/// <summary>
	/// Looked up by the "world" tag on each access rather than cached.
	/// </summary>
	public static World Instance
	{
		get {return GameObject.FindWithTag("world").GetComponent<World>();}
	}

	public static LevelBoundaries Boundaries
	{
		// Expects a child named "level boundaries" under the world object.
		get {return GameObject.FindWithTag("world").transform.Find("level boundaries").GetComponent<LevelBoundaries>();}
	}
		#region Resolution & GUI
		/// <summary>
		/// The fade advances only while a hero exists or the intro plays, and the black texture is
		/// drawn only once sceneLoaded is set.
		/// </summary>
		void OnGUI ()
		{
			if (DeveloperCfg.ShouldHideMouseCursor())
				Cursor.visible = false;
			if (hero || playingIntro)
			{
				GUIColor ();
			}
			if (guiColor.a != 0 && sceneLoaded)
			{
				GUI.DrawTexture (new Rect (0,0,Screen.width,Screen.height), blackFiller);
			}
		}
		#endregion

		#region Update
		void Update ()
		{
			if (!menu) {return;}

			// Exact comparison works because GUIColor clamps alpha to 1.
			if (guiColor.a == 1) 
			{
			// Destroy takes effect at the end of the frame, but hero is set to null at once, so
			// the spawn block below runs in this same frame.
			if (hero && !playingIntro)
			{
				Destroy (hero);
				ResetCameraFocusScripts();
				Camera.main.GetComponent<MainCamera>().AudioListenerActive(true);
				hero = null;
				myHeroController = null;
				myHeroEasterEggs = null;
				death = false;
				lerpCamera = true;
				CameraFollow.ResetCamera();
				ResetLightningMask();
					if (Menu.SpecialMusicIsPlaying())
					{
						Menu.StopSpecialMusic();
					}
			}
			// While the menu is open, the level stays black and heroless until it closes.
			if (!hero && !playingIntro && !Menu.menuActive)
			{
				lerpCamera = false;
				InstantiateHero ();
				Overlay.RandomizePOSpeeds();
				Camera.main.GetComponent<MainCamera>().AudioListenerActive(false);
				// Skipped on the scene's first spawn; later spawns follow a death and restore
				// resettable objects, sonars, word lists and easter eggs.
				if (!firstInstantiationLoop)
				{
					ResetObjects();
					wordCraftScript.ResetGoldenSonars();
					wordCraftScript.ResetWhiteBubbleSonars();
					wordCraftScript.ResetBubbleIndexes();
					WordCraft.ResetAllowedWords();
					wordCraftScript.ResetAllWcSonars();
					WordCraft.ResetEasterEggsActivationBools();
					WordCraft.worldEasterEggsScript.DestroyAllEasterEggs();
					DisplayCamera.displayCamera.enabled = false;
				}
			}
			// These run on every Update while the screen stays fully black, not once per respawn.
			Resources.UnloadUnusedAssets ();
			menu.SaveProgress();

			Menu.MusicVolumeUp (true, Menu.normalFadeSpeed);
			}
			else if (guiColor.a < 0.5f)
			{
				// Between 0.5 and 1 neither block runs. Below 0.5 the level counts as visible:
				// music starts if nothing plays and the segment is not 0, and the first-spawn flag
				// ends.
				if (!Menu.playingMusic && !Menu.menuActive && Menu.segmentNumber != 0)
				{
					PlayMusicDeaf();
				}
				firstInstantiationLoop = false;
				AllowMenu();
				// The frame-time average is sampled only while the screen is fully clear.
				if (guiColor.a == 0 && calculateLerpValue)
				{
					CalculateLerpValue();
				}
			}

			// Tells the menu once that loading is done, as soon as the fade-in passes 0.9;
			// sceneLoaded also lets OnGUI start drawing the overlay.
			if (!sceneLoaded && guiColor.a < 0.9f && Menu.menuIsLoading)
			{
				sceneLoaded = true;
				menu.NotifyThatLoadingSceneIsDone();
			}

			if (!worldIsDemo)
			{CheckMusicLengthDependentAudioSwitches();}

			// In these builds T toggles 30x speed and Z toggles 0.1x. Either key returns to 1 when
			// the scale is not 1, so pressing Z during 30x resets to normal speed rather than
			// slowing.
			if (DeveloperCfg.mPlayerbuild)
			{
			AccelerateTime (30);
			SlowTime (.1f);
			}
		}

		/// <summary>
		/// Leaves Menu.menuNotAllowed false when it returns, which opens the menu once the fade is
		/// below 0.5.
		/// </summary>
		void AllowMenu ()
		{
			
			bool compareState = true;
			Menu.menuNotAllowed = compareState;
			if (compareState)
			{
				Menu.menuNotAllowed = false;
			}
		}
		/// <summary>
		/// Waits until the end of the current frame before asking the menu to load its main menu.
		/// </summary>
		IEnumerator ConfigureInstantiatedMenu (Menu myMenu)
		{
			yield return new WaitForEndOfFrame ();
			myMenu.LoadMainMenu ();
		}

		/// <summary>
		/// spatialBlend 0 makes every source on this object play as 2D sound, so its volume doesn't
		/// depend on the listener's position.
		/// </summary>
		void ConfigoreAudioSources ()
		{
			audioSources = GetComponents <AudioSource>();
			for (int i = 0; i < audioSources.Length; i++)
			{
				audioSources[i].spatialBlend = 0;
				audioSources[i].spread = 180;
			}
		}

		/// <summary>
		/// Rebuilt on each Start; callers index it by LayerNames instead of repeating layer
		/// numbers.
		/// </summary>
		void GetLayerIndexs ()
		{
			layerIndexes = new Dictionary<LayerNames, int>();
			layerIndexes.Add (LayerNames.main, 0);
			layerIndexes.Add (LayerNames.ground, 9);
			layerIndexes.Add (LayerNames.letter, 10);
			layerIndexes.Add (LayerNames.ignoreCollisions, 13);
		}

		void AccelerateTime (float timeIndex)
		{
			if (Input.GetKeyDown(KeyCode.T))
			{
				if (Time.timeScale == 1)
				{
					Time.timeScale = timeIndex;
				}
				else
				{
					Time.timeScale = 1;
				}
			}
		}

		void SlowTime (float timeIndex)
		{
			if (Input.GetKeyDown(KeyCode.Z))
			{
				if (Time.timeScale == 1)
				{
					Time.timeScale = timeIndex;
				}
				else
				{
					Time.timeScale = 1;
				}
			}
		}

		/// <summary>
		/// Same toggle as AccelerateTime and SlowTime, on the G key.
		/// </summary>
		void TriggerSlowMotion (float slowMotionIndex)
		{
			if (Input.GetKeyDown(KeyCode.G))
			{
				if (Time.timeScale == 1)
				{
					Time.timeScale = slowMotionIndex;
				}
				else
				{
					Time.timeScale = 1;
				}
			}
		}
		#endregion

		#region Static get Variables from Menu
		/// <summary>
		/// These static properties return the dictionaries and arrays held by Menu, so level
		/// scripts can read them through World.
		/// </summary>
		public static Dictionary <string,GameObject> letterPrefabs
		{
			get 
			{
				return Menu.letterPrefabs;
			}
		}

		public static Dictionary <string,Sprite> letterSprites
		{
			get 
			{
				return Menu.letterSprites;
			}
		}

		public static Dictionary <string,Sprite> georgiaLetterSprites
		{
			get 
			{
				return Menu.georgiaLetterSprites;
			}
		}

		public static string [] letterStrings
		{
			get 
			{
				return Menu.letterStrings;
			}
		}
		#endregion
		#region Segment Methodes
		//specific trigger unloading to free gpu for specific trigger actions
		void UnloadAllPreviousTriggerPrefabs ()
		{

			// Segment 0 has no earlier segments, and the mini game skips this step. Example:
			// segmentNumber 3 unloads triggers 0, 1 and 2, then frees unreferenced assets.
			if (Menu.segmentNumber > 0 && !Menu.mMiniGame)
			{
				for (int i = 0; i < Menu.segmentNumber; i++)
				{
					worldTriggers[i].GetComponent<WorldTriggers>().UnloadTriggerPrefabs(0);
				}
				Resources.UnloadUnusedAssets();
			}
		}

		void ChapeterOneSegmentOneBools ()
		{
			headBodyAndFeet = false;
			completeHero = false;
			bodyAndHead = false;
		}

		void CompleteHeroBools ()
		{
			headBodyAndFeet = false;
			completeHero = true;
			bodyAndHead = false;
		}



		
		/// <summary>
		/// In the full game, chapter 0 starts with all three hero-part flags false; any other
		/// chapter, or the demo, uses the complete hero. This method only ever sets playingIntro to
		/// true, never to false.
		/// </summary>
		void CheckChapterConditions ()
		{
			if (Menu.startSegment == 0 && !Menu.mMiniGame ) {playingIntro = true;} 

			if (chapterIndex == 0 && !worldIsDemo )
			{
				ChapeterOneSegmentOneBools();
			}
			else
			{
				CompleteHeroBools();
			}
		}

		/// <summary>
		/// Makes each lightning mask fully transparent while keeping a white tint, and skips masks
		/// that were destroyed; lightningMasks is null after Awake until something assigns it.
		/// </summary>
		void ResetLightningMask ()
		{
			if (lightningMasks != null)
			{
				foreach (GameObject mask in lightningMasks)
				{
					if (mask == null) { continue;}
					Color color = new Color();
					color = Color.white;
					color.a = 0;
					mask.GetComponent<SpriteRenderer>().color = color;
				}
			}
		}



		#endregion

		#region Initialisation

		public void PlayMusicDeaf ()
		{
			Menu.PlayMusicDeaf();
		}

		/// <summary>
		/// Copies the inspector references into statics so InstantiateHero and other scripts can
		/// use them without an instance.
		/// </summary>
		void InitializeStatics ()
		{
			staticHeroPrefab = heroPrefab;
			staticStartPoint = startPoint;
		}
		#endregion

		#region Instantiation
			#region Main instantiate Methodes
			/// <summary>
			/// Spawns the hero at the start point and points the camera, the hint system and the
			/// cached static references at it. The state recorded through SetFearEffectWasActive
			/// carries over: if it was active, the new hero starts intoxicated with the sting
			/// effects on.
			/// </summary>
			void InstantiateHero ()
			{
				hero = Instantiate(staticHeroPrefab, staticStartPoint.position , Quaternion.identity) as GameObject;
				myHeroController = hero.GetComponent<HeroController>();
				myHeroEasterEggs = hero.GetComponent<HeroEasterEggs>();
				CameraFollow.hero = hero.transform;
				// Clearing death here lets GUIColor start fading the screen back in on the next
				// OnGUI.
				death = false;

				MainCamera camScript = Camera.main.GetComponent<MainCamera>();

				if (HintSystem.Instance)
				{
					HintSystem.Instance.OnInstantiateHero();
				}
				if (fearEffectWasActive)
				{
					myHeroController.isIntoxicated = true;
					camScript.StartStingEffect();
					camScript.ActivateLettersStingEffect(true);
				}
				else
				{
					camScript.ResetStingEffect();
					camScript.ActivateLettersStingEffect(false);
				}
				camScript.ActivatePastEffect(false);
			}

			/// <summary>
			/// Uses unscaled time, so the T, Z and G speed toggles don't change how long a fade
			/// takes. With guiFadeSpeed 0.5, a death fades to black in about 1 second and the
			/// recovery fades out in about 2 seconds. Example: alpha 0.3 during death with a 0.02 s
			/// frame rises to 0.32.
			/// </summary>
			void GUIColor ()
			{
				if (!restarting)
				{
					if (death)
					{
						if (guiColor.a != 1)
						{
							guiColor.a = Mathf.Clamp(guiColor.a + Time.unscaledDeltaTime * guiFadeSpeed * 2,0,1);
							GUI.color = guiColor;
						}
						
					}
					else
					{
						if (guiColor.a != 0)
						{
							guiColor.a = Mathf.Clamp(guiColor.a - Time.unscaledDeltaTime * guiFadeSpeed,0,1);
							GUI.color = guiColor;
						}
					}
				}
			}
				#region Object Instantiation
						/// <summary>
						/// Rebuilds the level after a death: first the extra objects registered
						/// during play, then the resettable spawn slots, the WordCraft slots and,
						/// if enabled, the ambient audio.
						/// </summary>
						void ResetObjects ()
						{

							DestroyDeathResetAdditionalObjects(); //Must be in first because CheckChildrenLettersAndDestroy get called within 
							RespawnObjects ();
							RespwanWcObjects ();
							if (resetAmbientAudio)
							{
								RespawnAmbientAudio();
							}
						}

						/// <summary>
						/// RespawnObjects applies these positions on the next reset; null entries
						/// keep the current spawn position.
						/// </summary>
						public void SetResetSpawnPositions (Transform [] _positions)
						{
							mResetSpawnPositions = _positions;
						}

						/// <summary>
						/// Does nothing when the slot is empty or the object has no
						/// InstantiationValuesManager.
						/// </summary>
						public void SafeInstantiationBools (int spawnPrefabIndex, bool reset)
						{
							if (spawnObjects[spawnPrefabIndex] != null)
							{
								if (spawnObjects[spawnPrefabIndex].GetComponent<InstantiationValuesManager>())
								{
									spawnObjects[spawnPrefabIndex].GetComponent<InstantiationValuesManager>().resetOnDeath = reset;
								}
							}
						}

						void SafeInstantiationIndexes (int spawnPrefabIndex)
						{
							if (spawnObjects[spawnPrefabIndex] != null)
							{
								if (spawnObjects[spawnPrefabIndex].GetComponent<InstantiationValuesManager>())
								{
									spawnObjects[spawnPrefabIndex].GetComponent<InstantiationValuesManager>().instantiationIndex = spawnPrefabIndex;
								}
							}
						}

						/// <summary>
						/// Writes the slot index and reset flag into a newly spawned object's
						/// components, so the object carries its own slot index.
						/// </summary>
						public void SafeInstantiationValues (int spawnPrefabIndex, bool reset)
						{

							if (spawnObjects[spawnPrefabIndex].GetComponent<ActivationTrigger>())
							{
								spawnObjects[spawnPrefabIndex].GetComponent<ActivationTrigger>().spawnArrayIndex = spawnPrefabIndex;
							}
							SafeInstantiationBools (spawnPrefabIndex,reset);
							SafeInstantiationIndexes (spawnPrefabIndex);
						}

						/// <summary>
						/// Handles only enabled LetterBehaviours: each may leave a foreign parent,
						/// is moved back to its original parent and is removed from WordCraft for
						/// good.
						/// </summary>
						void DeparentLetters (LetterBehaviour [] thisLetterBehaviours)
						{
						for (int i = 0; i < thisLetterBehaviours.Length; i++)
						{
							if (thisLetterBehaviours [i].enabled)
							{
              		thisLetterBehaviours[i].keepAlienParenthood = false;
                  thisLetterBehaviours[i].ParentToOriginalParent(true);
									thisLetterBehaviours[i].letterScript.RemoveFromWCForEver();
							}
						}
						}

						void ParentToOriginalParent (LetterBehaviour letterBehaviour)
						{
							letterBehaviour.ParentToOriginalParent(true);
						}

						/// <summary>
						/// The routine used for every destroy during a reset; Unity's bool test
						/// also treats an already destroyed object as false.
						/// </summary>
						public void CheckChildrenLettersAndDestroy (GameObject myGameObject)
						{
							if (myGameObject)
							{
								LetterBehaviour[] letterBehaviours = myGameObject.GetComponentsInChildren<LetterBehaviour>();
                                LetterChilds myLetterChilds = myGameObject.GetComponent<LetterChilds>();
                                // A master letter recorded in LetterChilds is sent back to its
                                // original parent before the child letters are handled.
                                if (myLetterChilds != null && myLetterChilds.masterLetter != null)
                                {
                                    ParentToOriginalParent(myLetterChilds.masterLetter.GetComponent<LetterBehaviour>());
                                }
                                if (letterBehaviours.Length > 0)
								{
									DeparentLetters(letterBehaviours);
								}

								// Destroy only takes effect at the end of the frame, so the tag is
								// cleared first to keep tag searches made later in this frame from
								// finding the object.
								myGameObject.tag = "Untagged";
								Destroy (myGameObject);
							}
						}
						/// <summary>
						/// Assumes objectsReset, spawnObjects and spawnPositions are at least as
						/// long as spawnPrefabs.
						/// </summary>
						void RespawnObjects ()
						{
							for (int i = 0; i < spawnPrefabs.Length; i++)
							{
								if (objectsReset[i])
								{
									// Before its container is destroyed, a WordCraft letter has
									// its sonars reset, is removed from WordCraft and is returned
									// to its original parent.
									if (ObjectIsWCLetter(spawnObjects[i]))
									{
										Letter wcLetter = spawnObjects[i].GetComponentInChildren<Letter>();
										if (wcLetter.goldenSonar || wcLetter.whiteBubbleSonar)
										{
											wcLetter.letterBehaviour.ResetSonarsHWcI();
										}
										wcLetter.RemoveFromWCForEver();
										if (wcLetter.letterBehaviour.thisTransform.parent != wcLetter.letterBehaviour.originalParent)
										{
											wcLetter.letterBehaviour.thisTransform.parent = wcLetter.letterBehaviour.originalParent;
										}
									}

									// Overrides from SetResetSpawnPositions replace the matching
									// spawnPositions entries; for example, overrides [null, P]
									// change only spawnPositions[1]. The loop repeats for each
									// reset slot with the same result.
									if (mResetSpawnPositions != null)
									{
										for (int j = 0; j<mResetSpawnPositions.Length ; j++)
										{
											if (mResetSpawnPositions[j] != null)
											{
												spawnPositions[j] = mResetSpawnPositions[j]; 
											}
											
										}
									}
	                
									CheckChildrenLettersAndDestroy(spawnObjects[i]);
									// The new instance replaces the old one in the same slot and
									// is placed under spawnParent.
									spawnObjects [i] = Instantiate (spawnPrefabs[i], spawnPositions[i].position,spawnPositions[i].rotation) as GameObject;
									spawnObjects[i].transform.parent = spawnParent;
									SafeInstantiationValues (i,objectsReset[i]);

								}
							}
						}

						/// <summary>
						/// Recreates WordCraft assets whose slot has both a prefab and a reset
						/// flag. wcActivated is cleared for every slot, including slots that aren't
						/// rebuilt, and WordCraft.staticWCAssets is then pointed at this array.
						/// </summary>
						void RespwanWcObjects ()
						{
							for (int i = 0; i < spawnWcPrefabs.Length ; i++)
							{
								if (spawnWcPrefabs[i] && wcObjectsReset[i])
								{
									CheckChildrenLettersAndDestroy(spawnWcObjects[i]);
									spawnWcObjects [i] = Instantiate (spawnWcPrefabs[i],spawnWcPositions[i].position,spawnWcPositions[i].rotation) as GameObject;
									spawnWcObjects[i].transform.parent = spawnParent;

									WordCraft.ResetWCForObject (i);
								}
								WordCraft.wcActivated[i] = false;
							}
							WordCraft.staticWCAssets = spawnWcObjects;
						}

						/// <summary>
						/// Replaces the ambient audio object with a fresh instance parented to the
						/// world; without a prefab, the old one is only removed.
						/// </summary>
						void RespawnAmbientAudio ()
						{
							if (ambientAudio)
							{
								Destroy(ambientAudio);
							}
							if (ambientAudioPrefab)
							{
								GameObject newAmbientAudio = (GameObject) Instantiate (ambientAudioPrefab, Vector3.zero, Quaternion.identity);
								newAmbientAudio.transform.parent = transform;
								ambientAudio = newAmbientAudio;
							}
						}

					/// <summary>
					/// Destroys every object registered for removal on death, then starts a new
					/// empty list; an empty list is left as it is.
					/// </summary>
					void DestroyDeathResetAdditionalObjects ()
						{
							if (destroyOnDeathAdditionalGameObjects.Count > 0)
							{
								foreach (GameObject obj in destroyOnDeathAdditionalGameObjects)
								{
									if (ObjectIsWCLetter(obj))
									{
										obj.GetComponentInChildren<Letter>().RemoveFromWCForEver();
									}
									CheckChildrenLettersAndDestroy(obj);
								}
								destroyOnDeathAdditionalGameObjects = new List<GameObject>();
							}
						}
			#region Debug Methodes
				/// <summary>
				/// Forces the complete hero, skips the intro and raises the main camera's depth.
				/// </summary>
				public static void DebugHeroInstantiation ()
				{
					completeHero = true;
					debugHeroConfig = true;
					playingIntro = false;
					Camera.main.depth = 1;
				}
			#endregion
			#region Utility
				/// <summary>
				/// GetComponentInChildren also checks the object itself, so a Letter on the root
				/// counts. The result is true only for a present object whose first found Letter
				/// has addLetterToWc set.
				/// </summary>
				public static bool ObjectIsWCLetter (GameObject gameObject)
				{
					bool result = false;
					if (gameObject && gameObject.transform.GetComponentInChildren<Letter>())
					{
						Letter myLetter = gameObject.transform.GetComponentInChildren<Letter>();
						if (myLetter.addLetterToWc)
						{
							result = true;
						}
					}
					return result;
				}
			#endregion
			#endregion
			#endregion
			#endregion

		#region Tags
		void DefineTags ()
		{
			groundTag = "ground";
			movingGroundTag = "moving_ground";
			letterTag = "letter";
			movingLetterTag = "moving_letter";
			goldenSonarTag = "golden_sonar";
			whiteBubbleSonar = "white_bubble_sonar";
		}
		#endregion

		#region Inactive Prefab Positions
		void DefineInactivePositions ()
		{
			inactiveMonstersPosition = new Vector3 (-200, -500, 0);
			inactiveLettersPosition = new Vector3 (-200, -150, 0);
		}
		#endregion
		#region Layer

		void GetLayerNumbers ()
		{
			wcDistanceTriggerLayer = 29;
		}

		#endregion

		#region Fenrir - Lights2 memorization methodes
		/// <summary>
		/// The field is static and only Awake resets it to -1, so the stored phase survives hero
		/// respawns within the scene.
		/// </summary>
		public static void MemorizePhase (int phase)
		{
			fenrirFightPhase = phase;
		}

		public static int GetMemorizedPhase ()
		{
			return fenrirFightPhase;
		}
		#endregion

		/// <summary>
		/// Leaves the ambient color alone while the hero is intoxicated or the poison effect is
		/// active, but still applies the sunlight intensity.
		/// </summary>
		public static void ChangeRenderColor (Color newColor, float sunLightMultiplicator)
		{
			Debug.Log ("Change render Color "+newColor);
			if ( RenderSettings.ambientLight != newColor )
			{
				if (!heroIsIntoxicated && !poisonColorEffectActive)
				{
					RenderSettings.ambientLight = newColor;
					Debug.Log ("Setting custom Render Color for Chapter 3");
				}
			
				SunLight.ChangeLightIntensity (sunLightMultiplicator);
			}
			SunLight.ChangeLightIntensity (sunLightMultiplicator);
		}

		/// <summary>
		/// Recorded here and read by InstantiateHero on the next spawn.
		/// </summary>
		public void SetFearEffectWasActive (bool condition)
		{
			if (fearEffectWasActive != condition)
			{
				fearEffectWasActive = condition;
			}
		}

		#region Music Switches
		/// <summary>
		/// Does nothing when the world has no AmbientAudioTrigger; otherwise it hands the target
		/// clip index and fade time to it and starts the cross-fade.
		/// </summary>
		void SwitchMusicClip (int newMusicIndex,float crossFadeTimeInSeconds)
		{
			if (!audioSwitcher)
			{
				return;
			}
			audioSwitcher.newMusicIndex = newMusicIndex;
			audioSwitcher.crossFadeTimeInSeconds = crossFadeTimeInSeconds;
			audioSwitcher.CrossFadeMainAudio();
		}

		/// <summary>
		/// Called on each Update outside the demo. Only chapter 1, segment 0 has a rule: when the
		/// first base clip is playing and is within 5 seconds of its end, the music cross-fades to
		/// clip 1 over 3 seconds. For a 120 s clip, a play time of 116 s passes the 115 s
		/// threshold.
		/// </summary>
		public void CheckMusicLengthDependentAudioSwitches ()
		{
			switch (chapterIndex)
			{
				case 1:
				switch (Menu.segmentNumber)
				{
					case 0:
					if (Menu.MusicIsPlaying(baseMusicAudio.audioClips[0]) && Menu.MusicPlayTime() > baseMusicAudio.audioClips[0].length -5)
					{
						SwitchMusicClip(1, 3);
					}
					break;
				}
				break;
			}
		}
		#endregion

		/// <summary>
		/// The ChangeCameraFocus scripts are found once and cached; FindObjectsOfType returns only
		/// active objects, so scripts activated later are not included.
		/// </summary>
		void ResetCameraFocusScripts ()
		{
			if (cameraFocusScripts == null)
			{
				cameraFocusScripts = FindObjectsOfType<ChangeCameraFocus>();
			}
			foreach (var changeCam in cameraFocusScripts)
			{
				changeCam.ResetTrigger();
			}

		}
		#region Calculation Delta Value
		void StartLerpValueCalculation ()
		{
			calculateLerpValue = true;
		}

		/// <summary>
		/// Averages Time.deltaTime over 60 frames and truncates the result to four decimals.
		/// Example: 60 frames summing to 1.0036 s give 0.016727, and (int)(167.27)/10000 gives
		/// 0.0167.
		/// </summary>
		void CalculateLerpValue ()
		{
			fixedDeltaValue += Time.deltaTime;
			lerpValueSteps++;
			if (lerpValueSteps == 60)
			{
				fixedDeltaValue/= 60;
				fixedDeltaValue = (int)(fixedDeltaValue*10000)/(float)10000;
				calculateLerpValue = false;
				lerpValueCalculated = true;
			}
		}

		/// <summary>
		/// Returns the live frame time until the average exists, and the fixed average after that.
		/// </summary>
		public static float DeltaValue ()
		{
			float value = Time.deltaTime;
			if (lerpValueCalculated)
			{
				value = fixedDeltaValue;
			}
			return value;
		}

		/// <summary>
		/// Returns the object currently in a spawn slot, which may be null.
		/// </summary>
		public GameObject GetAssetFromActualTrigger (int assetIndex)
		{
			return spawnObjects[assetIndex];
		}
		#endregion
	}
