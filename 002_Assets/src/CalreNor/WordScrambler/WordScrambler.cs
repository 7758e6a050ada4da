/*
 * Runs the letter-rearranging mode for a Unity word game. CheckIfScramblerIsPossible first
 * collects free letters touching the hero, sideways and then below and above, into
 * allowedAsWsLetters. GetScrambleLetters then spawns a tile for each one in up to three on-screen
 * rows: a scramble row capped at maxScrambleLetters, a remaining row that scrolls through
 * out-of-bounds markers when it overflows, and, in the mini game, a delete row. Update drives a
 * camera zoom: the first zoom-in step spreads the tiles and sets scramble, after which keyboard or
 * touch input moves tiles within and between rows. Each row is kept in four parallel static lists;
 * the selection lists alias whichever row is active, and scrambleIndex indexes into it. When the
 * zoom-out reaches zero, PassScramble places the real letters beside the hero and walls, or
 * CancelScramble destroys the tiles and gives the letters their physics back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using myClasses;
using MyObjectManager;

public class WordScrambler : MonoBehaviour 
{
	/// <summary>
	/// Set in Start to 1.5 times the wanted aspect ratio; subtracted from the gap between
	/// consecutive remaining letters when they are placed back in the world, so those letters sit
	/// closer together than their summed spacings.
	/// </summary>
	public static float remainingLetterValue;

	/// <summary>
	/// Per-tile spacing used as the half-footprint of each tile in the row layout; reset to 2 times
	/// the aspect ratio in Start, UpdateRamainingLettersSpawnDistance and ResetLetterSpacing, and
	/// set to 1.7 by PassScrambleToWc for world placement.
	/// </summary>
	static float m_HorizontalSpacing = 2f;

	public List<GameObject> letterPosis;
	public GameObject letterSpawnPointObject, remainingLetterSpawnPointObject;

	/// <summary>
	/// Static copies of the inspector spawn points, so that static methods such as WordCenter can
	/// read their positions.
	/// </summary>
	static GameObject letterSpawnPoint, remainingLetterSpawnPoint;
	static Transform thisTransform;
	static Camera mainCamera, scrambleCamera;
	static SpriteRenderer whiteBackground;
	
	WordCraft wordcraftScript;

	/// <summary>
	/// Keyed by the letter string; filled asynchronously by GetScrambleLetterPrefabs, and
	/// GetScrambleLetters indexes it directly with Letter.thisLetter, so every letter that can be
	/// scrambled needs an entry before a session starts.
	/// </summary>
	public static Dictionary<string , GameObject> scrambleLetterPrefabs;

	/// <summary>
	/// scaleIn picks the zoom direction each Update; targetScale is the orthographic size reached
	/// when scaleIndex is 1; scaleFactor (0.8) also sets the camera offset fraction, 1 - 0.8 = 0.2,
	/// in OffsetScrambleCameraLocalPosition.
	/// </summary>
	static bool scaleIn;
	static float targetScale, scaleFactor;

	/// <summary>
	/// Zoom progress clamped to 0..1; the step that leaves 0 on zoom-in starts the session, and the
	/// step that lands on 0 on zoom-out ends it.
	/// </summary>
	float scaleIndex;
	public float scaleSpeed;

	/// <summary>
	/// Point every row is centred on: x from the scrambler camera, y from the letter spawn point.
	/// </summary>
	static Vector2 wordCenter;
	/// <summary>
	/// wcLetters holds the Letter scripts of the scramble row in tile order, and after GetWcLetters
	/// it is the same list object as allowedAsWsLetters; allWcLetters is the pool of candidates
	/// that the Check searches take letters out of.
	/// </summary>
	static List<Letter> wcLetters, allWcLetters;
	public static List<Letter> allowedAsWsLetters;
	/// <summary>
	/// Probe rectangle that the Check searches move from letter to letter; its width or height is
	/// set negative to make it reach left of or below its anchor edge.
	/// </summary>
	static Vector2 distanceCheckerSize;
	static Rect distanceChecker;
	/// <summary>
	/// World positions of the collected letters, recorded by GetWcLetters when tiles are spawned.
	/// </summary>
	static Vector3[] originalpositions;

	/// <summary>
	/// Every spawned tile from any row, used to reset animators and to destroy tiles; the four
	/// lists below it form the scramble row and must stay index-aligned with wcLetters.
	/// </summary>
	static List<GameObject> scrambleLetters; 
	static List<GameObject> remainingLetters;
	static List<LetterBehaviour> letterBehavioursOnTop;
	static List<Transform> scrambleLettersTransforms;
	public static List<float> wcHorizontalSpacing;
	static List<float> wcCenters;
	/// <summary>
	/// World anchor for placing letters back; FirstLetterResetPosition is its unset value, and
	/// CheckBottomletters or GetFirstLetterPosition fill it.
	/// </summary>
	static Vector3 firstLetterPosition;

	/// <summary>
	/// Remaining row, kept as four index-aligned lists (Letter, Transform, spacing, centre) like
	/// the scramble row.
	/// </summary>
	static List<Letter> remainingWcLetters;
	static List<Transform> remainingLettersTransforms;
	static List<float> remainingLettersSpacing;
	static List<float> remainingLettersCenter;
	/// <summary>
	/// Vertical offset from the scramble row to the remaining row; the delete row sits at twice
	/// this offset. Start takes it from the spawn points, or uses -5.06 in the mini game.
	/// </summary>
	static float scrambleAndRemainingSeparation;
	static float scrambleLettersVerticalPosition;

	/// <summary>
	/// Aliases of one row's four lists rather than copies, so SwitchLetters reorders the active row
	/// itself; they are reassigned every time the selection changes row.
	/// </summary>
	static List<Transform> selectionArray;
	static List<Letter> selectionLettersArray;
	static List<float> selectionSpacingArray;
	static List<float> selectionCentersArray;

	/// <summary>
	/// Delete row, used only in the mini game; letters left here are destroyed by
	/// RemoveDeleteLettersFromWorld when the scramble is passed.
	/// </summary>
	static List<Transform> deleteArrayTransform;
	static List<Letter> deleteLettersArray;
	static List<float> deleteSpacingArray;
	static List<float> deleteCentersArray;

	/// <summary>
	/// scramble is true while tiles accept input; scrambleIndex indexes the tile in selectionArray
	/// that is selected or being moved.
	/// </summary>
	public static bool scramble;
	static int scrambleIndex;
	
	static Vector3 cursorLetterScale;
	/// <summary>
	/// lowerArray marks the remaining row as active and insideDeleteArray the delete row; both
	/// false means the scramble row. GotToSelected and GoToGrabbed pick animator keys from these
	/// flags.
	/// </summary>
	static bool lowerArray, insideDeleteArray;
	/// <summary>
	/// Outcome to apply when the zoom-out finishes: true passes the scramble, false cancels it.
	/// </summary>
	public static bool passScramble;
	/// <summary>
	/// Tile under the finger or pointer; SpaceOutArray leaves it in place so a drag is not
	/// overridden by the row layout.
	/// </summary>
	static Transform selectedLetter;

	Touch_Wii touch;
	static bool staticSimulatingNintedoPlatform;
	float touchVerticalOffset;
	
	static Transform buttonXMaster;
	static Transform originalButtonXMasterParent; 
	static Vector3 originalLocalPosition;
	static Animator buttonX;
	static Animator[] buttonsInstructions;

	static Audio audioScript;

	public static bool passingScramble;

	public LayerMask wallLayerMask;

	public static bool tearAnimationRunning;
	
	/// <summary>
	/// startScrambleWord and startRemainingWord are built while tiles spawn and compared with the
	/// current rows by ScramblerContentNotChanged.
	/// </summary>
	static string scrambleWord, startScrambleWord, startRemainingWord;

	public enum tutorialPhases{
		START,
		WS_HIGHLIGHT,
		LT_HIGHLIGHT,
		ACCEPT_HiGHLIGHT,
		TUTORIAL_DONE
	};
	/// <summary>
	/// Stored phase that GoThroughScramblerTutorial switches on.
	/// </summary>
	public static tutorialPhases tutorialPhase;

	public static bool lerpCameraForTutorial;
	public static bool checkingTutorialWord = false;

	static Animator wiiUGamePadIconAnimator;
	static Animator buttonXAnimator;
	static Animator scramblerTutorialAnimator;
	static Animator freezeAssetAnimator;

	static GameObject wsCanvas;

    static InputImageSwitcher myInputImageSwitcher;

    static Animator wsCanvasAnimator;

	static Transform wsCamera;

	static GameObject tutorialtext;

	static GameObject allWsInstructionButtons;

	static HeroController myHeroController;

	static GameObject mDummyForPause;

    public static WordScrambler mInstanceMe;

    /// <summary>
    /// Set by SetupScramble; UpdateOnPause keeps stepping animators until this goes false.
    /// </summary>
    public static bool mScramblerActive = false;

	/// <summary>
	/// Visible capacity of a row. The out-of-bounds lists hold the spacings of remaining or delete
	/// row tiles hidden past the left or right end once a row exceeds this cap, and their counts
	/// bound which indices can be selected or inserted.
	/// </summary>
	static int maxScrambleLetters;
	static List<float> rightOutOfBoundsSpacings, leftOutOfBoundsSpacings;
	static List<float> rightOutOfBoundsSpacingsDeleteArray, leftOutOfBoundsSpacingsDeleteArray;
	static GameObject outOfboundsArrows; 
	static Animator[] outOfboundsArrowsAnimators;

	static GameObject outOfboundsArrowsDeleteLetters; 
	static Animator[] outOfboundsArrowsAnimatorsDeleteLetters;
	static GameObject scramblerIsFullAlert; 
	static Animator[] scramblerIsFullAlertAnimators;

	/// <summary>
	/// Set when letters were taken from below or above the hero row, which makes
	/// ScramblerContentNotChanged report a change even if the words match.
	/// </summary>
	static bool mLettersAbove;
	static GameObject m_DraggingLetter;

	/// <summary>
	/// Step in seconds used both to advance animators and as the real-time wait in UpdateOnPause.
	/// </summary>
	public float mUpdateOnPauseSpeed = 0.02f;

    /// <summary>
    /// Keeps the static instance that the static touch callbacks use to reach instance methods.
    /// </summary>
    private void Awake()
    {
        if(mInstanceMe != null)
        {
            Destroy(this.gameObject);
        }
        mInstanceMe = this;
    }


    /// <summary>
    /// Resets every static field here because static state outlives the component and scene, then
    /// caches the cameras, canvas children and button animators that the static methods rely on.
    /// </summary>
    void Start () 
	{
        mScramblerActive = false;

		// Letter gaps scale with the screen aspect, so tile spacing matches how wide the scrambler
		// view is.
		remainingLetterValue = 1.5f * AspectUtility.wantedAspectRatio;
		letterSpawnPoint = letterSpawnPointObject;
		remainingLetterSpawnPoint = remainingLetterSpawnPointObject;
		m_HorizontalSpacing = 2f * AspectUtility.GetRatio();

		letterPosis = new List<GameObject>();

		mInstanceMe = this;

		thisTransform = transform;

		mainCamera = Camera.main;

		scrambleCamera = GetComponent<Camera>();
		whiteBackground = scrambleCamera.transform.GetChild(0).GetComponent<SpriteRenderer>();

		wordcraftScript = GameObject.FindGameObjectWithTag("world").GetComponent<WordCraft>();

		GetScrambleLetterPrefabs();

		// Row separation comes from the two inspector spawn points; the mini game overrides it
		// with a fixed value.
		scrambleAndRemainingSeparation = remainingLetterSpawnPointObject.transform.position.y - letterSpawnPointObject.transform.position.y;
		scrambleLettersVerticalPosition = 4f;

		if(Menu.mMiniGame)
		{
			scrambleLettersVerticalPosition = 5f;
			scrambleAndRemainingSeparation = -5.06f;
		}

		scaleIn = false;
		
		targetScale = 1.0f;
		
		scaleFactor = 0.8f;

		scaleIndex = 0;

		scaleSpeed = 10f;

		scramble = false;
		scrambleIndex = 0;
		
		cursorLetterScale = new Vector3(1.2f, 1.2f, 1.2f);
		
		lowerArray = false;
		insideDeleteArray = false;

		passScramble = false;

		selectedLetter = null;

		touch = GetComponent<Touch_Wii>();
		staticSimulatingNintedoPlatform = false;
		touchVerticalOffset = 1f;

		GetButtonAnimators();

		audioScript = GetComponent<Audio>();

		passingScramble= false;

		tearAnimationRunning = false;

		scrambleWord = string.Empty;

		lerpCameraForTutorial = false;
		checkingTutorialWord = false;

		TutorialPhaseAsSTart();

		SetScramblerTutorialAnimator();

		freezeAssetAnimator = null;

		allWcLetters = null;
		allowedAsWsLetters = null;

		distanceChecker = new Rect();
		distanceCheckerSize = new Vector2(1.5f, 0.8f);


		selectionArray = null;
		selectionLettersArray = null;
		selectionSpacingArray = null;
		selectionCentersArray = null;

		deleteArrayTransform = null;
		deleteLettersArray = null;
		deleteSpacingArray = null;
		deleteCentersArray = null;

		// Canvas children are fetched by index: child 2 is the tutorial text and child 5 the
		// instruction buttons; the arrow and alert objects are siblings of this canvas under its
		// parent.
		wsCanvas = GameObject.FindGameObjectWithTag("Ws_Canvas").transform.GetChild(0).gameObject;
		wsCanvasAnimator = wsCanvas.GetComponentInChildren<Animator>();
        myInputImageSwitcher = wsCanvas.GetComponent<InputImageSwitcher>();

		wsCamera = GameObject.FindGameObjectWithTag("Ws_Camera").transform;

		SetOutOfBoundsArrows();
		Debug.Log("Checking 2:1 and 16:9 WS Screen Adjustments");
		wsCamera.GetComponent<WordScramblerUI>().Check2to1and16to9AspectRatioAdjustments();

		tutorialtext = wsCanvas.transform.GetChild(2).gameObject;
		allWsInstructionButtons = wsCanvas.transform.GetChild(5).gameObject;

		// The scrambler camera object stays inactive until EnableScramblerCanvas(true) turns it
		// on.
		wsCamera.gameObject.SetActive(false);

		maxScrambleLetters = 8;
		rightOutOfBoundsSpacings = new List<float>();
		leftOutOfBoundsSpacings = new List<float>();

		rightOutOfBoundsSpacingsDeleteArray = new List<float>();
		leftOutOfBoundsSpacingsDeleteArray = new List<float>();
		SetOutOfBoundsArrowsDeleteArray();

		SetScramblerIsFullAlert();
	}

	/// <summary>
	/// Clears leftover animator flags on tiles other than the selected one after this frame's input
	/// handling in Update.
	/// </summary>
	void LateUpdate()
	{
		if(scramble) FixAnimatiorProblem();
	}

	// Update is called once per frame
	void Update () 
	{
		// Called every frame in one direction or the other; ZoomCameraIn does nothing once
		// scaleIndex has reached the end for that direction.
		if(scaleIn) ZoomCameraIn(1);
		else ZoomCameraIn(-1);

        if (scramble) {
            if (DeveloperCfg.IsMobile()) TouchScramble();
        else NormalScramble();
        }
	}

	/// <summary>
	/// Child 0 of the arrows object is the left arrow and child 1 the right arrow; the
	/// out-of-bounds methods address them as indices 0 and 1.
	/// </summary>
	void SetOutOfBoundsArrows()
	{
		Debug.Log("Set out of bounds arrows");
		outOfboundsArrows = wsCanvas.transform.parent.GetChild(1).gameObject;
		outOfboundsArrowsAnimators = new Animator[2];
		for(int i = 0; i < 2; i++)
		{
			outOfboundsArrowsAnimators[i] = outOfboundsArrows.transform.GetChild(i).GetChild(0).GetComponent<Animator>();
		}
	}

    /// <summary>
    /// Recomputes the row separation and spacing from the current spawn points and aspect, then
    /// re-lays the remaining row if a session exists; spacings already stored in the row lists keep
    /// their old values.
    /// </summary>
    public void UpdateRamainingLettersSpawnDistance()
    {
		Debug.Log("Update remaining letters spawn distance");
		scrambleAndRemainingSeparation = remainingLetterSpawnPointObject.transform.position.y - letterSpawnPointObject.transform.position.y;
		m_HorizontalSpacing = 2f * AspectUtility.GetRatio();

		if (remainingLettersTransforms != null)
            SpaceOutArray(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), remainingLettersCenter.ToArray(), wordCenter.y + scrambleAndRemainingSeparation, true);
    }

	/// <summary>
	/// Only the mini game has a delete row; elsewhere these animators stay unset and the
	/// delete-array arrow methods return early on the same mini game check.
	/// </summary>
	void SetOutOfBoundsArrowsDeleteArray()
	{
		if(!Menu.mMiniGame) return;

		outOfboundsArrowsDeleteLetters = wsCanvas.transform.parent.GetChild(2).gameObject;
		outOfboundsArrowsAnimatorsDeleteLetters = new Animator[2];
		for(int i = 0; i < 2; i++)
		{
			outOfboundsArrowsAnimatorsDeleteLetters[i] = outOfboundsArrowsDeleteLetters.transform.GetChild(i).GetChild(0).GetComponent<Animator>();
		}
	}

	void SetScramblerIsFullAlert()
	{
		scramblerIsFullAlert = wsCanvas.transform.parent.GetChild(2).gameObject;
		scramblerIsFullAlertAnimators = scramblerIsFullAlert.GetComponentsInChildren<Animator>();
	}

	/// <summary>
	/// Far off-screen sentinel meaning no anchor has been found; GetScrambleLetters compares
	/// firstLetterPosition against it to decide whether to fall back to the hero.
	/// </summary>
	static Vector3 FirstLetterResetPosition()
	{
		return new Vector3(-2000f, -2000f, 0f);
	}

	/// <summary>
	/// Walks the pool from its end and takes the first free letter whose first trigger box
	/// intersects the probe. It inserts that letter at firstLetterIndex, so the chain grows
	/// leftward while the list stays left-to-right, then moves the probe to that letter's left edge
	/// and recurses. The loop breaks after one match because the pool has just changed. Letters
	/// without a LetterBehaviour and absoluteFixed letters are skipped.
	/// </summary>
	static void CheckLeftLetters(int firstLetterIndex, bool justCheck)
	{
		for (int i = allWcLetters.Count - 1; i >= 0; i--)
		{
			if(allWcLetters[i].letterBehaviour)
			{
				if (!allWcLetters[i].letterBehaviour.absoluteFixed)
				{

					// The candidate box is built from the first trigger's lower-left corner and
					// size.
					Rect currentRect = new Rect(allWcLetters[i].wcTriggers[0].bounds.min.x, allWcLetters[i].wcTriggers[0].bounds.min.y, allWcLetters[i].wcTriggers[0].size.x, allWcLetters[i].wcTriggers[0].size.y);

					if(MyIntersections.RectanglesIntersect(distanceChecker, currentRect))
					{
					   //Change Letter

						allowedAsWsLetters.Insert(firstLetterIndex, allWcLetters[i]);
						allWcLetters.Remove(allWcLetters[i]);

						if(allWcLetters.Count != 0)
						{
							// In check-only mode the search stops once two letters are found,
							// enough for ScramblerConditionsMet; for example, after the first
							// match Count is 1 and the search continues, and after the second
							// match it is 2 and it stops.
							if(!justCheck || (justCheck && allowedAsWsLetters.Count < 2))
							{
								distanceChecker.x = allowedAsWsLetters[firstLetterIndex].wcTriggers[0].bounds.min.x;
								distanceChecker.y = allowedAsWsLetters[firstLetterIndex].wcTriggers[0].bounds.min.y;
								distanceChecker.width = -distanceCheckerSize.x;
								CheckLeftLetters(firstLetterIndex, justCheck);
							}
						}

						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirror of CheckLeftLetters: appends the matched letter, re-anchors the probe at that
	/// letter's right edge with a positive width, and recurses, one match per call.
	/// </summary>
	static void CheckRightLetters(bool justCheck)
	{
		for (int i = 0; i < allWcLetters.Count; i++) 
		{
			if(allWcLetters[i].letterBehaviour)
			{
				if (!allWcLetters[i].letterBehaviour.absoluteFixed)
				{
					Rect currentRect = new Rect(allWcLetters[i].wcTriggers[0].bounds.min.x, allWcLetters[i].wcTriggers[0].bounds.min.y, allWcLetters[i].wcTriggers[0].size.x, allWcLetters[i].wcTriggers[0].size.y);

					if(MyIntersections.RectanglesIntersect(distanceChecker, currentRect))
					{
						//Change Letter

						allowedAsWsLetters.Add(allWcLetters[i]);
						allWcLetters.Remove(allWcLetters[i]);

						if(allWcLetters.Count != 0)
						{
							if(!justCheck || (justCheck && allowedAsWsLetters.Count < 2))
							{
								distanceChecker.x = allowedAsWsLetters[allowedAsWsLetters.Count - 1].wcTriggers[0].bounds.max.x;
								distanceChecker.y = allowedAsWsLetters[allowedAsWsLetters.Count - 1].wcTriggers[0].bounds.min.y;
								distanceChecker.width = distanceCheckerSize.x;
								CheckRightLetters(justCheck);
							}
						}

						break;
					}
				}
			}
		}

	}

	/// <summary>
	/// Searches a band below the collected row. The band spans from the leftmost letter's left edge
	/// to the rightmost letter's right edge and starts at the leftmost letter's top, reaching down
	/// bottomCheckDistance. The first free letter found is appended, becomes the world anchor, and
	/// sets mLettersAbove; the left and right searches then run from the last collected letter.
	/// </summary>
	static void CheckBottomletters(ref int farMostLeftLetterIndexint, ref int farMostRightLetterIndex, float bottomCheckDistance, bool justCheck)
	{
		
		if(allWcLetters.Count != 0)
		{
			if(!justCheck || (justCheck && allowedAsWsLetters.Count < 2))
			{
				distanceChecker.x = allowedAsWsLetters[farMostLeftLetterIndexint].wcTriggers[0].bounds.min.x;
				distanceChecker.y = allowedAsWsLetters[farMostLeftLetterIndexint].wcTriggers[0].bounds.max.y;
				distanceChecker.width = Mathf.Abs(allowedAsWsLetters[farMostLeftLetterIndexint].wcTriggers[0].bounds.min.x - allowedAsWsLetters[farMostRightLetterIndex].wcTriggers[0].bounds.max.x);
				// Negative height makes the band reach downward from the top edge.
				distanceChecker.height = -bottomCheckDistance;

				bool changed = false;

				for(int i = 0; i < allWcLetters.Count; i++)
				{
					if(allWcLetters[i].letterBehaviour)
					{
					if(allWcLetters[i].letterBehaviour.absoluteFixed == false)
						{
							Rect currentRect = new Rect(allWcLetters[i].wcTriggers[0].bounds.min.x, allWcLetters[i].wcTriggers[0].bounds.min.y, allWcLetters[i].wcTriggers[0].size.x, allWcLetters[i].wcTriggers[0].size.y);

							if(MyIntersections.RectanglesIntersect(distanceChecker, currentRect))
							{
								//Change Letter
								changed = true;

								allowedAsWsLetters.Add(allWcLetters[i]);
								// The found letter's position becomes the anchor that
								// PassScrambleToWc places the word from.
								firstLetterPosition = allWcLetters[i].thisTransform.position;
								allWcLetters.Remove(allWcLetters[i]);
								mLettersAbove = true;

								// Only one letter is taken per pass, because the pool has been
								// modified.
								break;
							}
						}
					}
				}

				if(allWcLetters.Count != 0)
				{
					if(!justCheck || (justCheck && allowedAsWsLetters.Count < 2))
					{
						distanceChecker.x = allowedAsWsLetters[allowedAsWsLetters.Count - 1].wcTriggers[0].bounds.min.x;
						distanceChecker.y = allowedAsWsLetters[allowedAsWsLetters.Count - 1].wcTriggers[0].bounds.min.y;
						distanceChecker.width = -distanceCheckerSize.x;
                        // The band search left the height negative, so it is restored to the
                        // normal probe height before the sideways searches.
                        distanceChecker.height = distanceCheckerSize.y;

						// Passing Count inserts left neighbours in the slot after the letter just
						// found, each new one ahead of the previous.
						CheckLeftLetters(allowedAsWsLetters.Count, justCheck);

						if(allWcLetters.Count != 0)
						{
							distanceChecker.x = allowedAsWsLetters[allowedAsWsLetters.Count - 1].wcTriggers[0].bounds.max.x;
							distanceChecker.width = distanceCheckerSize.x;

							CheckRightLetters(justCheck);
						}
					}
				}

				if(changed)
				{
					// While letters keep turning up, the depth doubles on each call, for example
					// 2, then 4, then 8.
					bottomCheckDistance = bottomCheckDistance + bottomCheckDistance;
					CheckBottomletters(ref farMostLeftLetterIndexint, ref farMostRightLetterIndex, bottomCheckDistance, justCheck);
				}
			}

		}
	}

	/// <summary>
	/// Searches above the row with a probe over the same horizontal span, starting at the leftmost
	/// letter's bottom, whose height grows by 2 on each call from whatever height the probe was
	/// left with. Every intersecting free letter is inserted at the front in the order found.
	/// </summary>
	static void CheckUpperLetters(ref int farMostLeftLetterIndex, ref int farMostRightLetterIndex, bool justCheck)
	{
		if(allWcLetters.Count != 0)
		{
			if(!justCheck || (justCheck && allowedAsWsLetters.Count < 2))
			{
				distanceChecker.x = allowedAsWsLetters[farMostLeftLetterIndex].wcTriggers[0].bounds.min.x;
				distanceChecker.y = allowedAsWsLetters[farMostLeftLetterIndex].wcTriggers[0].bounds.min.y;
				distanceChecker.width = Mathf.Abs(allowedAsWsLetters[farMostLeftLetterIndex].wcTriggers[0].bounds.min.x - allowedAsWsLetters[farMostRightLetterIndex].wcTriggers[0].bounds.max.x);
				distanceChecker.height = distanceChecker.height + 2f;

				List<Letter> aboveLetters = new List<Letter>();

				int firstLetterIndex = 0;

				for(int i = 0; i < allWcLetters.Count; i++)
				{
					if(allWcLetters[i].letterBehaviour)
					{
					if (allWcLetters[i].letterBehaviour.absoluteFixed == false)
						{
							Rect currentRect = new Rect(allWcLetters[i].wcTriggers[0].bounds.min.x, allWcLetters[i].wcTriggers[0].bounds.min.y, allWcLetters[i].wcTriggers[0].size.x, allWcLetters[i].wcTriggers[0].size.y);

							if(MyIntersections.RectanglesIntersect(distanceChecker, currentRect))
							{
								//Change Letter

								allowedAsWsLetters.Insert(firstLetterIndex, allWcLetters[i]);
								aboveLetters.Add(allWcLetters[i]);
								firstLetterIndex ++;

								// Each front insert shifts the pivots one slot right, so farLeft
								// and farRight keep pointing at the same two letters.
								farMostRightLetterIndex = farMostRightLetterIndex + 1;
								farMostLeftLetterIndex = farMostLeftLetterIndex + 1;

								mLettersAbove = true;
							}
						}
					}
				}

				if(aboveLetters.Count != 0)
				{
					if(!justCheck || (justCheck && allowedAsWsLetters.Count < 2))
					{
						// Matches are removed from the pool only after the scan, because removing
						// inside the index loop would skip the next candidate.
						for(int j = 0; j < aboveLetters.Count; j++)
							allWcLetters.Remove(aboveLetters[j]);

						CheckUpperLetters(ref farMostLeftLetterIndex, ref farMostRightLetterIndex, justCheck);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Entry point of the search: it fills allowedAsWsLetters from a fresh copy of
	/// WordCraft.letterScripts, so the source list is not touched. It runs the left, right, below
	/// and above searches in that order. With justCheck it stops as soon as two letters are known,
	/// which is enough for ScramblerConditionsMet.
	/// </summary>
	public static void CheckIfScramblerIsPossible(Transform heroTransform, float heroHalfWidth, float heroHalfHeight, bool justCheck)
	{
		mLettersAbove = false;
		firstLetterPosition = FirstLetterResetPosition();

		allowedAsWsLetters = new List<Letter>();

		if(WordCraft.letterScripts != null)
			allWcLetters = new List<Letter>(WordCraft.letterScripts);

		if((allWcLetters != null) && (allWcLetters.Count > 1))
		{
			// The first probe sits at the hero's left edge, centred on the hero's top, and reaches
			// left; for example, with the hero at x 10 and half width 0.5 it covers x 8.0 to 9.5.
			distanceChecker = new Rect(heroTransform.position.x - heroHalfWidth,	heroTransform.position.y + (heroHalfHeight) - distanceCheckerSize.y / 2, -distanceCheckerSize.x, distanceCheckerSize.y);
			CheckLeftLetters(0, justCheck);

			if (allWcLetters.Count != 0)
			{
				if(!justCheck || (justCheck && allowedAsWsLetters.Count < 2))
				{
					// The same probe is moved to the hero's right edge and its width flipped to
					// positive, so with the numbers above it covers x 10.5 to 12.0; y stays at the
					// last left match, if any.
					distanceChecker.x = heroTransform.position.x + heroHalfWidth;
					distanceChecker.width = -distanceChecker.width;

					CheckRightLetters(justCheck);

					if(allowedAsWsLetters.Count > 0)
					{
						if(!justCheck || (justCheck && allowedAsWsLetters.Count < 2))
						{
							//Left most letter becomes the pivot
							int farLeft = 0;

							//Right most letter, place of conjugation with pivot
							int farRight = allowedAsWsLetters.Count - 1;

							// Height is zeroed so the following searches start from a known probe
							// height.
							distanceChecker.height = 0f;

							float bottomCheckerDistance = 2f;

							CheckBottomletters(ref farLeft, ref farRight, bottomCheckerDistance, justCheck);

							CheckUpperLetters(ref farLeft, ref farRight, justCheck);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A session needs at least two collected letters.
	/// </summary>
	public static bool ScramblerConditionsMet()
	{
		bool metHorizontalConditions = false;

		if((allowedAsWsLetters != null) && (allowedAsWsLetters.Count > 1))
		{
            metHorizontalConditions = true;
        }
        
		return metHorizontalConditions;
	}

	/// <summary>
	/// Waits in a coroutine until World.letterStrings exists, then loads one prefab per letter from
	/// Resources/Prefabs/Scramble_Letters/Scramble_&lt;letter&gt;. Dictionary.Add throws if a
	/// letter string repeats.
	/// </summary>
	void GetScrambleLetterPrefabs()
	{
		scrambleLetterPrefabs = new Dictionary<string, GameObject>();

		StartCoroutine(Wait.UntilCondition<string[]>(World.letterStrings, (string[] obj) => { return obj != null; }, () =>
		{
			for(int i = 0; i < World.letterStrings.Length; i++) 
			{
				scrambleLetterPrefabs.Add(World.letterStrings[i], Resources.Load("Prefabs/Scramble_Letters/Scramble_" + World.letterStrings[i]) as GameObject);
			}
		}));
	}

	void SetScramblerTutorialAnimator()
	{
	}

	/// <summary>
	/// Fallback anchor when no letter was found below: half a unit above the hero and half a unit
	/// toward the letters' side, so -0.5 in x when the hero is to the right of them.
	/// </summary>
	static void GetFirstLetterPosition()
	{
		firstLetterPosition = World.hero.transform.position;
		firstLetterPosition.y += 0.5f;

		if(!HeroIsOnRight())
			firstLetterPosition.x += 0.5f;
		else
			firstLetterPosition.x -= 0.5f;
    }

    /// <summary>
    /// Points wcLetters at the chosen horizontal word's list and freezes its non-fixed letters,
    /// with their colliders flagged off.
    /// </summary>
    public static void MakeWcLettersKinematic(int wordIndex)
    {
		wcLetters = WordCraft.horizontalWordsLetters[wordIndex];

		for(int i = 0; i < wcLetters.Count; i++)
		{
			Letter letter = wcLetters[i];
			if(!letter.letterBehaviour.absoluteFixed)
			{
				wcLetters[i].letterBehaviour.MakeKinematic();
				wcLetters[i].letterBehaviour.enableColliders = false;
			}
		}
    }

	/// <summary>
	/// After this, wcLetters is the same list object as allowedAsWsLetters, so later inserts and
	/// removals on either change both.
	/// </summary>
	static void GetWcLetters()
	{
		wcLetters = allowedAsWsLetters;
		
		int numberOfLetters = allowedAsWsLetters.Count;
		originalpositions = new Vector3[numberOfLetters];
		for(int i = 0; i < numberOfLetters; i++)
		{
			originalpositions[i] = wcLetters[i].letterBehaviour.thisTransform.position;
		}
	}

	/// <summary>
	/// The returned Vector2 drops the camera's z.
	/// </summary>
	static Vector2 WordCenter()
	{
		Vector3 tempPos = wsCamera.transform.position;
		tempPos.y = letterSpawnPoint.transform.position.y;
		return tempPos;
	}
	
	/// <summary>
	/// Appends a tile to the four scramble row lists, using the first trigger's x offset as its
	/// centre, and extends the starting word.
	/// </summary>
	static void AddLettersToScrambleArray(GameObject scrambleLetter, Letter letterScript, Vector3 letterPosition)
	{
		scrambleLetters.Add(scrambleLetter);
		scrambleLettersTransforms.Add(scrambleLetter.transform);
        if (letterScript.thisLetter == "o")
        {
			wcHorizontalSpacing.Add (m_HorizontalSpacing);
        }
        else
        {
			wcHorizontalSpacing.Add (m_HorizontalSpacing);
        }
		wcCenters.Add(letterScript.wcTriggers[0].offset.x);
		
		startScrambleWord += letterScript.thisLetter;
    }

	/// <summary>
	/// Overflow tiles go into scrambleLetters too, so they are animated and destroyed with the
	/// rest; they start faded and flagged as upper-array tiles on their animator.
	/// </summary>
	static void AddLettersToRemainingArray(GameObject scrambleLetter, Letter letterScript, Vector3 letterPosition)
	{
		scrambleLetters.Add(scrambleLetter);
		
		remainingLetters.Add(scrambleLetter);
		remainingLettersTransforms.Add(scrambleLetter.transform);
        if (letterScript.thisLetter == "o")
        {
			remainingLettersSpacing.Add(m_HorizontalSpacing);
        }
        else
        {
			remainingLettersSpacing.Add(m_HorizontalSpacing);
        }
		remainingLettersCenter.Add(letterScript.wcTriggers[0].offset.x);

		GotoFadeOut(remainingLettersTransforms[remainingLettersTransforms.Count - 1], true);
		GoToWsUpperArray(remainingLettersTransforms[remainingLettersTransforms.Count - 1], true);

		remainingWcLetters.Add(letterScript);
		
		startRemainingWord += letterScript.thisLetter;
    }

	/// <summary>
	/// Takes the overflow letters out of wcLetters, so wcLetters stays index-aligned with the
	/// scramble row tiles.
	/// </summary>
	static void RemoveRemainingLettersFromWsArray()
	{
		for(int i = 0; i < remainingWcLetters.Count; i ++)
		{
			wcLetters.Remove(remainingWcLetters[i]);
		}
	}

	/// <summary>
	/// Builds the tile session from the collected letters. It resets all row and out-of-bounds
	/// lists, spawns one tile per non-fixed letter at the word centre, and fills the scramble row
	/// up to the cap, with the rest going to the remaining row. It then lays out all three rows.
	/// For example, 11 letters give 8 scramble tiles and 3 remaining ones, while 20 letters give 8
	/// and 12, with 4 of the 12 hidden on the right.
	/// </summary>
	public static void GetScrambleLetters(bool selectFirstLetter)
	{
		scrambleLetters = new List<GameObject>();
		scrambleLettersTransforms = new List<Transform>();
		wcHorizontalSpacing = new List<float>();
		wcCenters = new List<float>();
		remainingLetters = new List<GameObject>();
		remainingWcLetters = new List<Letter>();
		remainingLettersTransforms = new List<Transform>();
		remainingLettersSpacing = new List<float>();
		remainingLettersCenter = new List<float>();
		deleteLettersArray = new List<Letter>();
		deleteArrayTransform = new List<Transform>();
		deleteSpacingArray = new List<float>();
		deleteCentersArray = new List<float>();

		rightOutOfBoundsSpacingsDeleteArray = new List<float>();
		leftOutOfBoundsSpacingsDeleteArray = new List<float>();
		rightOutOfBoundsSpacings = new List<float>();
		leftOutOfBoundsSpacings = new List<float>();

		GetWcLetters();
		wordCenter = WordCenter();
		
		startScrambleWord = string.Empty;
		startRemainingWord = string.Empty;
		
		// Local pool of the segment's letter transforms (it hides the static field of the same
		// name); every collected letter is removed from it, and whatever is left is frozen by
		// InitializeRemainingLetters.
		List<Transform> allWcLetters = new List<Transform>(WordCraft.segmentLetters);

        for (int i = 0; i < wcLetters.Count; i++)
        {
          	Letter letterScript = wcLetters[i];

                if (letterScript.letterBehaviour.absoluteFixed == false)
                {
                    // The world letter is frozen with colliders flagged off while its tile stands
                    // in for it.
                    wcLetters[i].letterBehaviour.MakeKinematic();
                    wcLetters[i].letterBehaviour.enableColliders = false;

                    GameObject scrambleLetter = Instantiate(scrambleLetterPrefabs[letterScript.thisLetter], letterScript.thisTransform.position, Quaternion.identity) as GameObject;

                    scrambleLetter.transform.localScale = new Vector3(2f, 2f, 2f) * AspectUtility.GetRatio();

                    // On mobile, each tile gets a world touch button wired to the drag callbacks
                    // and to the camera under the scrambler camera object.
                    if (DeveloperCfg.IsMobile())
                    {
                        TouchButtonWorld touchButton = scrambleLetter.GetComponentInChildren<SpriteRenderer>().gameObject.AddComponent<TouchButtonWorld>() as TouchButtonWorld;

                        BoxCollider2D newBounds = scrambleLetter.GetComponent<BoxCollider2D>();

                        touchButton.m_BoxCollider = newBounds;
                        touchButton.m_TouchDownDelegate = TouchDownOnLetter;
                        touchButton.m_TouchUpDelegate = TouchUpOnLetter;
                        touchButton.m_GameObjectKey = scrambleLetter;
                        touchButton.SetKey(letterScript.thisLetter);

                        touchButton.m_Camera = wsCamera.gameObject.GetComponentInChildren<Camera>();
                    }
                    

					// Every tile starts at the word centre at depth 0.5; SpaceOutArray then
					// spreads the tiles out with lerps.
					Vector3 letterPosition = wordCenter;
					letterPosition.z = 0.5f;
					scrambleLetter.transform.position = letterPosition;
					
					if(scrambleLetters.Count < maxScrambleLetters)
					{
						AddLettersToScrambleArray(scrambleLetter, letterScript, letterPosition);
					}
					else
					{
						AddLettersToRemainingArray(scrambleLetter, letterScript, letterPosition);

						// Beyond the cap, the newest remaining tile is hidden at once on the
						// right, using the forced trigger so that it skips the transition.
						if(remainingLetters.Count > maxScrambleLetters)
						{
							int lastIndex = remainingLettersSpacing.Count - 1;
							rightOutOfBoundsSpacings.Insert(0, remainingLettersSpacing[lastIndex]);
							GoToOutOfBounds(lastIndex, true, true);
						}
					}

					if(myClasses.PlatformIndependant.RunsOnNintendoPlatform() || staticSimulatingNintedoPlatform)
						SetupDragAnimations(scrambleLetter.transform);
                    
					// Remove the letter the tile is representing from the array of possible wc letters
					allWcLetters.Remove (letterScript.thisTransform);
				}
				else 
				{
					// If letter is fixed also remove it from possible wc array
					allWcLetters.Remove (letterScript.thisTransform);
				}
		}
		
		RemoveRemainingLettersFromWsArray();
		
		// The session starts with the scramble row active.
		selectionArray = scrambleLettersTransforms;
		selectionLettersArray = wcLetters;
		selectionCentersArray = wcCenters;
		selectionSpacingArray = wcHorizontalSpacing;
		
		
		// Keyboard and pad sessions highlight the tile at scrambleIndex at once; touch and
		// simulated Nintendo sessions do not.
		if(!(DeveloperCfg.IsMobile()) && !(staticSimulatingNintedoPlatform) && selectFirstLetter)
			GotToSelected(selectionArray[scrambleIndex], true);
		
		if(firstLetterPosition == FirstLetterResetPosition())
			GetFirstLetterPosition();

		InitializeRemainingLetters(allWcLetters);

		// Index 1 is the right arrow, lit when tiles were hidden on the right during spawning.
		if(rightOutOfBoundsSpacings.Count > 0)
			ActivateOutOfBoundArrow(1, true);
		
		SpaceOutArray(selectionArray.ToArray(), selectionSpacingArray.ToArray(), selectionCentersArray.ToArray(), wordCenter.y, false);
		SpaceOutArray(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), remainingLettersCenter.ToArray(), wordCenter.y + scrambleAndRemainingSeparation, true);
		// The delete row is empty at this point; the call keeps its layout path consistent with
		// later updates.
		SpaceOutArray(deleteArrayTransform.ToArray(), deleteSpacingArray.ToArray(), deleteCentersArray.ToArray(), wordCenter.y + scrambleAndRemainingSeparation * 2, true, true);
	}

	/// <summary>
	/// Touch callback: starts a drag on the touched tile and finds its row and index, with GetIndex
	/// also setting lowerArray.
	/// </summary>
	static void TouchDownOnLetter(TouchButtonWorld _but)
    {
        m_DraggingLetter = _but.m_GameObjectKey;
        selectedLetter = m_DraggingLetter.transform;
        scrambleIndex = mInstanceMe.GetIndex();
		mInstanceMe.PlayPickUpLetterSound ();
    }

	/// <summary>
	/// Ends the drag; ResetSelectedLetter re-lays both rows now that the tile is no longer held.
	/// </summary>
	static void TouchUpOnLetter(TouchButtonWorld _but)
    {
        m_DraggingLetter = null;
        mInstanceMe.ResetSelectedLetter();
    }

	/// <summary>
	/// Remembers the X button's parent and local position, so ResetButtonXMaster can put it back
	/// after it is moved under the camera.
	/// </summary>
	void SetButtonXMaster()
	{
		buttonXMaster = GameObject.FindGameObjectWithTag("button_x").transform;
		
		originalButtonXMasterParent = buttonXMaster.parent;
		originalLocalPosition = buttonXMaster.localPosition;
	}
	
	/// <summary>
	/// Instruction animators are stored A then B; ShowAcceptButton uses index 0.
	/// </summary>
	void GetButtonAnimators()
	{
		SetButtonXMaster();

		buttonX = buttonXMaster.GetChild(0).GetComponent<Animator>();

		GameObject[] foundButtons = new GameObject[2];
        foundButtons[0] = GameObject.FindGameObjectWithTag("button_instruction_a");
        foundButtons[1] = GameObject.FindGameObjectWithTag("button_instruction_b");

        buttonsInstructions = new Animator[foundButtons.Length];
		for(int i = 0; i < foundButtons.Length; i++) buttonsInstructions[i] = foundButtons[i].transform.GetChild(0).GetComponent<Animator>();
	}

	public static void ResetButtonXMaster()
	{
		// Reverses PutButtonXMasterAtCameraPosition.
		buttonXMaster.parent = originalButtonXMasterParent;
		buttonXMaster.localPosition = originalLocalPosition;
	}

	/// <summary>
	/// Parents the X button to this camera at a fixed local offset, so it follows the zoom, and
	/// shows keyboard or joystick sprites to match the input device in use.
	/// </summary>
	public static void PutButtonXMasterAtCameraPosition()
	{
		buttonXMaster.parent = thisTransform;
		
		GameObject buttonXImage = buttonXMaster.GetChild(0).gameObject;
		
		buttonXImage.SetActive(true);
		
		InputImageSwitcher imageSwitcher = buttonXImage.GetComponent<InputImageSwitcher>();
		imageSwitcher.enabled = true;
		
		

		if(MyInput.IsKeyboardInUse())
			imageSwitcher.SetKeyboardSprites();
		else
			imageSwitcher.SetJoystickSprites();
		
		buttonXMaster.localPosition = new Vector3(-9f, -2.27f, 3f);
	}

	/// <summary>
	/// Lays out the remaining row directly without lerps or the out-of-bounds shift: the first tile
	/// goes to wordCenter.x minus the summed spacings, and each next one sits the two touching
	/// spacings away, adjusted by the centres and minus 0.1.
	/// </summary>
	static void RepositionRemaining()
	{
		int size = remainingLettersTransforms.Count;

		float wordLength = 0;
		float extraSpace = 0.1f;
		float wordLenghOffeset = extraSpace / 2;

		for(int i = 0; i < size; i++)
		{
			float dubleExtraSpace = 0;

			if(i < 0)
			{
				dubleExtraSpace = extraSpace;
			}

			wordLength += remainingLettersSpacing[i] - dubleExtraSpace;
		}

		Vector3[] newPositions = new Vector3[size];		

		for(int i = 0; i < size; i++)
		{
			newPositions[i] = remainingLettersTransforms[i].position;

			if(i == 0)
			{
				newPositions[i].x = wordCenter.x - wordLength + remainingLettersSpacing[i] - remainingLettersCenter[i] + wordLenghOffeset;
			}
			else
			{
				newPositions[i].x = newPositions[i - 1].x + remainingLettersSpacing[i - 1] + remainingLettersCenter[i - 1] + remainingLettersSpacing[i] - remainingLettersCenter[i] - extraSpace;
			}

			remainingLettersTransforms[i].position = newPositions[i];
		}		     
	}

	/// <summary>
	/// Only letters with a Rigidbody2D are frozen and recorded in letterBehavioursOnTop; they are
	/// also stopped from repositioning on touch until EnableLettersOnTop releases them.
	/// </summary>
	static void MakeLetterKinematic(List<Transform> allWcLetters, int i, bool enableColliders)
	{
		LetterBehaviour letterBehaviour = allWcLetters[i].GetComponent<Letter>().letterBehaviour;
		if(letterBehaviour.thisRigisbody2D)
		{
			letterBehaviour.MakeKinematic();
			letterBehaviour.enableColliders = enableColliders;
			letterBehaviour.repositionOnTouch = false;
			letterBehavioursOnTop.Add(letterBehaviour);
		}
	}
	
	static void GetRemainingLetters(List<Transform> allWcLetters)
	{
		for(int i = 0; i < allWcLetters.Count; i++)
		{
			MakeLetterKinematic(allWcLetters, i, true);
        }
	}
	
	/// <summary>
	/// Freezes the segment letters that were not collected, for the length of the session.
	/// </summary>
	public static void InitializeRemainingLetters(List<Transform> allWcLetters)
	{
		letterBehavioursOnTop = new List<LetterBehaviour>();
		GetRemainingLetters(allWcLetters);
	}

	public static void EnableTutorialCanvasText(bool condition)
	{
		tutorialtext.SetActive(condition);
	}

	public static void EnableAllInstructionButtons(bool condition)
	{
		allWsInstructionButtons.SetActive(condition);
	}

	/// <summary>
	/// Turning the arrows off also clears both arrow flags, so they do not come back lit in the
	/// next session.
	/// </summary>
	static void ActivateOutOfBoundsArrows(bool condition)
	{
		outOfboundsArrows.SetActive(condition);

		if(!condition)
		{
			for(int i = 0; i < 2; i++) ActivateOutOfBoundArrow(i, condition);
		}
	}

	static void ActivateOutOfBoundsArrowsDeleteArray(bool condition)
	{
		if(!Menu.mMiniGame) return;
		outOfboundsArrowsDeleteLetters.SetActive(condition);

		if(!condition)
		{
			for(int i = 0; i < 2; i++) ActivateOutOfBoundArrowDeleteArray(i, condition);
		}
	}

	/// <summary>
	/// Writes the flag only when it differs from the current value.
	/// </summary>
	static void ActivateOutOfBoundArrow(int arrowIndex, bool condition)
	{
		if(outOfboundsArrowsAnimators[arrowIndex].GetBool("activate") != condition)
			outOfboundsArrowsAnimators[arrowIndex].SetBool("activate", condition);
	}

	static void ActivateOutOfBoundArrowDeleteArray(int arrowIndex, bool condition)
	{
		if(outOfboundsArrowsAnimatorsDeleteLetters[arrowIndex].GetBool("activate") != condition)
			outOfboundsArrowsAnimatorsDeleteLetters[arrowIndex].SetBool("activate", condition);
	}

	/// <summary>
	/// Canvas, camera, out-of-bounds arrows and full-row alert are shown and hidden together.
	/// </summary>
	public static void EnableScramblerCanvas(bool condition)
	{
		wsCanvas.SetActive(condition);
		wsCamera.gameObject.SetActive(condition);

		ActivateOutOfBoundsArrows(condition);
		ActivateOutOfBoundsArrowsDeleteArray(condition);
		scramblerIsFullAlert.SetActive(condition);
	}

	/// <summary>
	/// Public start of a session; the canvas and camera are enabled first, because
	/// GetScrambleLetters looks up the Camera under the scrambler camera object for touch buttons,
	/// and GetComponentInChildren skips inactive objects.
	/// </summary>
	public static void InitializeScramble(bool selectFirstLetter)
	{
		EnableScramblerCanvas(true);
		GetScrambleLetters(selectFirstLetter);

		MobileManager.SetUIVisible(false, 0f);
	}

	/// <summary>
	/// Animates tiles, arrows, alert and canvas by hand on real time, independent of
	/// Time.timeScale: each loop clears stale selection flags, advances every animator and tile
	/// lerp by mUpdateOnPauseSpeed, then waits that long in real time. The exit check comes after
	/// the wait, so at least one step runs.
	/// </summary>
	public IEnumerator UpdateOnPause()
	{
		for(int i = 0; i < scrambleLetters.Count; i++) {scrambleLetters[i].GetComponent<WsLetter>().MyStart(); }
		for(int i = 0; i < remainingLetters.Count; i++) remainingLetters[i].GetComponent<WsLetter>().MyStart();


		while(true)
		{
			if(selectionArray[scrambleIndex] != null)
			{
				for(int i = 0; i < scrambleLetters.Count; i ++)
				{
					Animator letterAnimator = scrambleLetters[i].GetComponentInChildren<Animator>();
					if(scrambleLetters[i].transform != selectionArray[scrambleIndex])
					{
						letterAnimator.SetBool("grabbed", false);
						letterAnimator.SetBool("remaining_grabbed", false);
						letterAnimator.SetBool("selected", false);
						letterAnimator.SetBool("remaining_selected", false);
					}
					letterAnimator.SetBool("fadeOut", false);
				}

				for(int i = 0; i < remainingLetters.Count; i ++)
				{
					if(remainingLetters[i].transform != selectionArray[scrambleIndex])
					{
						Animator remainingAnimator = remainingLetters[i].GetComponentInChildren<Animator>();
						remainingAnimator.SetBool("grabbed", false);
						remainingAnimator.SetBool("remaining_grabbed", false);
						remainingAnimator.SetBool("selected", false);
						remainingAnimator.SetBool("remaining_selected", false);
					}
				}
			}

			for(int i = 0; i < scrambleLetters.Count; i ++)
			{
				Animator animator = scrambleLetters[i].GetComponentInChildren<Animator>();
				animator.Update(mUpdateOnPauseSpeed);
				scrambleLetters[i].GetComponent<WsLetter>().LerpLetters(mUpdateOnPauseSpeed);
			}
			
			for(int i = 0; i < remainingLetters.Count; i ++)
			{
				Animator animator = remainingLetters[i].GetComponentInChildren<Animator>();
				animator.Update(mUpdateOnPauseSpeed);
				remainingLetters[i].GetComponent<WsLetter>().LerpLetters(mUpdateOnPauseSpeed);
			}

			for(int i = 0; i < 2; i++)
			{
				outOfboundsArrowsAnimators[i].Update(mUpdateOnPauseSpeed);
			}

			foreach(Animator anim in scramblerIsFullAlertAnimators)
			{
				anim.Update(mUpdateOnPauseSpeed);
			}

            if (CinematicOverlayCamera.GetInstance ())
            {
				CinematicOverlayCamera.GetInstance().UpdateAnimator(mUpdateOnPauseSpeed);
			}

            wsCanvasAnimator.Update(mUpdateOnPauseSpeed);

			yield return StartCoroutine(WaitForSecondsNew(mUpdateOnPauseSpeed));

			if(!mScramblerActive) break;
		}
    }

	/// <summary>
	/// Polls realtimeSinceStartup once per frame, so the wait runs on real time rather than on
	/// scaled time.
	/// </summary>
	public IEnumerator WaitForSecondsNew(float _time)
	{
		float start = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup < start + _time)
		{
			yield return null; 
		}
	}
	
	/// <summary>
	/// With false, the non-fixed letters of both rows become kinematic, stop moving and lose their
	/// colliders; with true, they get physics and colliders back. Fixed letters are skipped.
	/// </summary>
	void EnableWcLettersColliders(bool condition)
	{
		foreach(Letter letter in wcLetters)
		{
			if(!letter.letterBehaviour.absoluteFixed)
			{
				if(!letter.letterBehaviour.absoluteFixed)
				{
					letter.letterBehaviour.thisRigisbody2D.isKinematic = !condition;
				}
				
				letter.letterBehaviour.thisRigisbody2D.isKinematic = !condition;
				if(letter.letterBehaviour.thisRigisbody2D.isKinematic)
				{
					letter.letterBehaviour.thisRigisbody2D.velocity			 = Vector3.zero;
					letter.letterBehaviour.thisRigisbody2D.angularVelocity	 = 0f;
				}
				
				letter.letterBehaviour.CollidersEnabled(condition);
				letter.letterBehaviour.enableColliders = condition;
			}
		}

		foreach(Letter letter in remainingWcLetters)
		{
			if(!letter.letterBehaviour.absoluteFixed)
			{
				if(!letter.letterBehaviour.absoluteFixed)
				{
					letter.letterBehaviour.thisRigisbody2D.isKinematic = !condition;

					if(letter.letterBehaviour.thisRigisbody2D.isKinematic)
					{
						letter.letterBehaviour.thisRigisbody2D.velocity			 = Vector3.zero;
						letter.letterBehaviour.thisRigisbody2D.angularVelocity	 = 0f;
					}
				}

				letter.letterBehaviour.CollidersEnabled(condition);
				letter.letterBehaviour.enableColliders = condition;
			}
		}
	}
	
	/// <summary>
	/// Finds the height at which to rest a letter on ground below its target point. Starting 0 to 6
	/// units above the letter's bottom, it casts on the ground layer from the centre and then from
	/// the left and right edges, and takes the first hit plus half the letter's height plus 0.2.
	/// With no hit at all, the result is the target y plus 0.2.
	/// </summary>
	float VerticalPosition(Letter letter, Vector3 letterPosition)
	{
		Vector2 letterCenter = new Vector3(letterPosition.x, letterPosition.y - letter.letterBehaviour.halfscale.y);
		
		float[] xStartPositions = new float[3];
		
		xStartPositions[0] = letterPosition.x;
		xStartPositions[1] = letterPosition.x - letter.letterBehaviour.halfscale.x;
		xStartPositions[2] = letterPosition.x + letter.letterBehaviour.halfscale.x;
		
		float i = 0f;
		
		for(i = 0; i < 7; i++)
		{
			letterPosition.y = letterCenter.y + i;
			
			RaycastHit2D hit = myClasses.Rays.CastRay(new Vector2(xStartPositions[0], letterPosition.y), letterCenter, 11f, World.staticGroundLayer, false);
			
			if(!hit)
			{
				for(int j = 1; j < 3; j++)
				{
					hit = myClasses.Rays.CastRay(new Vector2(xStartPositions[j], letterPosition.y), new Vector2(xStartPositions[j], letterCenter.y), 11f, World.staticGroundLayer, false);
					
					if(hit) break;
				}
			}
			
			if(hit)
			{
				letterPosition.y = hit.point.y + letter.letterBehaviour.halfscale.y + 0.2f;
				break;
			}
			else
			{
				letterPosition.y = letterCenter.y + letter.letterBehaviour.halfscale.y + 0.2f;
			}
		}
		
		return letterPosition.y;
	}
	
	/// <summary>
	/// Snaps the target to the ground, adds any stacking offset, hands the position to the letter's
	/// behaviour and fires its pass_scramble trigger; the letter "o" also has its rotation reset.
	/// </summary>
	void PassScrambleToLetter(Letter letter, Vector3 letterPosition, float verticalCorrection)
	{
		letterPosition.y = VerticalPosition(letter, letterPosition) + verticalCorrection;
		
		letter.letterBehaviour.scramblerPosition = letterPosition;
		
		if(letter.thisLetter == "o") { letter.letterBehaviour.thisTransform.eulerAngles = Vector2.zero; }
		
		letter.animator.SetTrigger("pass_scramble");
	}

	/// <summary>
	/// Places the scramble row in the world going right: the first letter goes just right of the
	/// hero at the anchor height, and each next letter is one step further along. The step is
	/// spacing plus centre plus 0.2 minus WordCraft.allowedWordsLetterDistance; with spacing 1.7
	/// and centre 0 that is 1.9 minus that distance.
	/// </summary>
	void RepositionWcLettersToRight(Vector3[] scrambleLetterPositions, bool stackOnlast)
	{
		
		for(int i = 0; i < scrambleLettersTransforms.Count; i ++)
		{
			float verticalCorrection = 0f;
			float extraSpace = 0.2f;
			float wordLength = wcHorizontalSpacing[i] + wcCenters[i] + extraSpace;
			float variableMiddleDistance = 0f;
			
			if(i == 0)
			{
				scrambleLetterPositions[i] = firstLetterPosition;

				HeroController heroController = World.hero.GetComponent<HeroController>();
				scrambleLetterPositions[i].x = OnHerosRightHorizontalPosition(heroController, i);
				PassScrambleToLetter(wcLetters[i], scrambleLetterPositions[i], verticalCorrection);
			}
			if(i != scrambleLettersTransforms.Count - 1)
			{
				scrambleLetterPositions[i + 1] = scrambleLetterPositions[i];
				
				// When stacking, the last letter keeps the x of the letter before it and is raised
				// by one letter height.
				if(stackOnlast && i == scrambleLettersTransforms.Count - 2)
				{
					verticalCorrection = wcLetters[i].letterBehaviour.halfscale.y * 2f;
				}
				else
				{
					scrambleLetterPositions[i + 1].x = scrambleLetterPositions[i + 1].x + wordLength + variableMiddleDistance - WordCraft.allowedWordsLetterDistance;
				}
				
				PassScrambleToLetter(wcLetters[i + 1], scrambleLetterPositions[i + 1], verticalCorrection);
			}
		}
	}

	/// <summary>
	/// Continues the remaining letters right of the last scramble letter, with a gap of
	/// remainingLetterDistanceToWc. With stackOnLast they all keep the first remaining letter's x
	/// and rise one letter height each; otherwise each next letter is offset by both letters'
	/// spacing plus centre, minus remainingLetterValue.
	/// </summary>
	void RepositionRemainingWcLettersToRight(Vector3[] scrambleLetterPositions, Vector3[] remainingLetterPositions, float remainingLetterDistanceToWc, bool stackOnLast)
	{
		float stackOnLastVerticalCorrection = 0f;

		if(remainingLettersTransforms.Count == 1)
		{
			// With one remaining letter, only the gap applies.
			remainingLetterPositions[0] = scrambleLetterPositions[scrambleLetterPositions.Length - 1];
			remainingLetterPositions[0].x += remainingLetterDistanceToWc;
			
			PassScrambleToLetter(remainingWcLetters[0], remainingLetterPositions[0], stackOnLastVerticalCorrection);
		}
		else if(remainingLettersTransforms.Count > 1)
		{	
			for(int i = 0; i < remainingLettersTransforms.Count - 1; i ++)
			{
				float remainingLetterWordLength = remainingLettersSpacing[i] + remainingLettersCenter[i];
				float remainingLetterNextWordLenth = remainingLettersSpacing[i + 1] + remainingLettersCenter[i + 1];
			
				if(i == 0)
				{
					remainingLetterPositions[i] = scrambleLetterPositions[scrambleLetterPositions.Length - 1];
					remainingLetterPositions[i].x += remainingLetterDistanceToWc;
				
					PassScrambleToLetter(remainingWcLetters[i], remainingLetterPositions[i], stackOnLastVerticalCorrection);
				}
				
				if(stackOnLast)
				{
					remainingLetterPositions[i + 1] = scrambleLetterPositions[scrambleLetterPositions.Length - 1];
					
					remainingLetterPositions[i + 1].x = remainingLetterPositions[0].x;
					
					stackOnLastVerticalCorrection = wcLetters[0].letterBehaviour.halfscale.y * 2f * (i + 1);
				}
				else
				{
					remainingLetterPositions[i + 1] = remainingLetterPositions[i];
					
					remainingLetterPositions[i + 1].x = remainingLetterPositions[i + 1].x + remainingLetterWordLength + remainingLetterNextWordLenth - remainingLetterValue;
					Debug.Log ("WordCraft.allowedWordsLetterDistance: " + WordCraft.allowedWordsLetterDistance);
				}
				
				PassScrambleToLetter(remainingWcLetters[i + 1], remainingLetterPositions[i + 1], stackOnLastVerticalCorrection);
			}
		}
	}
	
	/// <summary>
	/// Left-side anchor: the hero's left edge minus the letter's trigger half-width, shifted by the
	/// trigger offset.
	/// </summary>
	float OnHerosLeftHorizontalPosition(HeroController heroController, int i)
	{
		return heroController.thisTransform.position.x - heroController.heroHalfWidth - wcLetters[i].triggersHalfSize[0].x + wcLetters[i].wcTriggers[0].offset.x;
	}
	
	float OnHerosRightHorizontalPosition(HeroController heroController, int i)
	{
		return heroController.thisTransform.position.x + heroController.heroHalfWidth + wcLetters[i].triggersHalfSize[0].x + wcLetters[i].wcTriggers[0].offset.x;
	}

	/// <summary>
	/// Mirror of RepositionWcLettersToRight: the last letter goes just left of the hero and the
	/// others are laid out leftward from it, with stackOnFirst raising the first letter onto the
	/// second.
	/// </summary>
	void RepositionWcLettersToLeft(Vector3[] scrambleLetterPositions, bool stackOnFirst)
	{
		for(int i = scrambleLettersTransforms.Count - 1; i >= 0; i --)
		{
			float verticalCorrection = 0f;
			float extraSpace = 0.2f;
			float wordLength = wcHorizontalSpacing[i] - wcCenters[i] - extraSpace;
			float variableMiddleDistance = 0f;
			
			if(i == scrambleLettersTransforms.Count - 1)
			{
				scrambleLetterPositions[i] = firstLetterPosition;
				
				HeroController heroController = World.hero.GetComponent<HeroController>();
				scrambleLetterPositions[i].x = OnHerosLeftHorizontalPosition(heroController, i);
				
				PassScrambleToLetter(wcLetters[i], scrambleLetterPositions[i], verticalCorrection);
			}
			if(i != 0)
			{
				scrambleLetterPositions[i - 1] = scrambleLetterPositions[i];
				
				if(stackOnFirst && i == 1)
				{
					verticalCorrection = wcLetters[i].letterBehaviour.halfscale.y * 2f;
				}
				else
				{
					scrambleLetterPositions[i - 1].x = scrambleLetterPositions[i - 1].x - wordLength - variableMiddleDistance + WordCraft.allowedWordsLetterDistance;
				}
				
				PassScrambleToLetter(wcLetters[i - 1], scrambleLetterPositions[i - 1], verticalCorrection);
			}
		}
	}
	
	/// <summary>
	/// Mirror of RepositionRemainingWcLettersToRight, laid out leftward from the first scramble
	/// letter; stacked letters keep the x of the last remaining letter.
	/// </summary>
	void RepositionRemainingWcLettersToLeft(Vector3[] scrambleLetterPositions, Vector3[] remainingLetterPositions, float remainingLetterDistanceToWc, bool stackOnFirst)
	{
		float stackOnLastVerticalCorrection = 0f;

		if(remainingLettersTransforms.Count == 1)
		{
			remainingLetterPositions[remainingLettersTransforms.Count - 1] = scrambleLetterPositions[0];
			remainingLetterPositions[remainingLettersTransforms.Count - 1].x -= remainingLetterDistanceToWc;
			
			PassScrambleToLetter(remainingWcLetters[remainingLettersTransforms.Count - 1], remainingLetterPositions[remainingLettersTransforms.Count - 1], stackOnLastVerticalCorrection);
		}
		else if(remainingLettersTransforms.Count > 1)
		{
			
			for(int i = remainingLettersTransforms.Count - 1; i > 0; i --)
			{
				float remainingLetterWordLength = remainingLettersSpacing[i] - remainingLettersCenter[i];
				float remainingLetterNextWordLenth = remainingLettersSpacing[i - 1] + remainingLettersCenter[i - 1];
			
				
				if(i == remainingLettersTransforms.Count - 1)
				{
					remainingLetterPositions[i] = scrambleLetterPositions[0];
					remainingLetterPositions[i].x -= remainingLetterDistanceToWc;
					
					PassScrambleToLetter(remainingWcLetters[i], remainingLetterPositions[i], stackOnLastVerticalCorrection);
				}
				
				if(stackOnFirst)
				{
					remainingLetterPositions[i - 1] = scrambleLetterPositions[0];
					remainingLetterPositions[i - 1].x = remainingLetterPositions[remainingLettersTransforms.Count - 1].x;
					stackOnLastVerticalCorrection = wcLetters[0].letterBehaviour.halfscale.y * 2f * i;
				}
				else
				{
					remainingLetterPositions[i - 1] = remainingLetterPositions[i];
					remainingLetterPositions[i - 1].x = remainingLetterPositions[i - 1].x - remainingLetterWordLength - remainingLetterNextWordLenth + remainingLetterValue;
				}
				
				PassScrambleToLetter(remainingWcLetters[i - 1], remainingLetterPositions[i - 1], stackOnLastVerticalCorrection);
			}
		}
	}

	/// <summary>
	/// Estimated room for the remaining letters: the last spacing plus 0.2, plus two spacings per
	/// remaining letter, plus 1; for example, 2.2 + 3 × 4 + 1 = 15.2 for three letters with spacing
	/// 2.
	/// </summary>
	float SpaceNeededForRemainingLetters(float lastLetterSpacing)
	{
		float space = lastLetterSpacing + 0.2f;

		for(int i = 0; i < remainingLettersSpacing.Count; i++)
		{
			space += remainingLettersSpacing[i] * 2f;
		}

		space += 1f;
		
		return space;
	}

	/// <summary>
	/// Casts from the last tile in the given direction for the word length plus the room the
	/// remaining letters need; true when a wall layer object is hit.
	/// </summary>
	bool WallHit(Vector3 lastScrambleLetterPosition, float lastLetterSpacing, int direction, float wordLength)
	{
		Vector3 directionPosition = new Vector3(lastScrambleLetterPosition.x + direction, lastScrambleLetterPosition.y, lastScrambleLetterPosition.z);
		
		Transform wallTransform = myClasses.Rays.RayHit(lastScrambleLetterPosition, directionPosition, (remainingLettersTransforms.Count > 0 ? SpaceNeededForRemainingLetters(lastLetterSpacing) : lastLetterSpacing) + wordLength, wallLayerMask, true);
		
		return wallTransform;
	}
	
	float ScramBleWordLength()
	{
		return scrambleLettersTransforms[scrambleLettersTransforms.Count - 1].position.x - scrambleLettersTransforms[0].position.x;
	}
	
	/// <summary>
	/// Estimated world width of the placed result. Each letter adds its trigger width, minus twice
	/// the allowed overlap after the first, and half the last letter's width is taken back.
	/// Remaining letters add half the first width, then full widths minus the overlap, and then the
	/// middle gap; 0.5 is always added. For example, three letters of width 1 with overlap 0.1 and
	/// no remaining letters give 1 + 0.8 + 0.8 - 0.5 + 0.5 = 2.6.
	/// </summary>
	float GetScrambledWidth(float middleDistance)
	{
		float scrambledWidth = 0f;
		
		for(int i = 0; i < wcLetters.Count; i ++)
		{
			scrambledWidth += wcLetters[i].wcTriggers[0].size.x - (i == 0 ? 0 : WordCraft.allowedWordsLetterDistance * 2f);
			if(i == wcLetters.Count - 1) scrambledWidth -= wcLetters[i].wcTriggers[0].size.x / 2f;
		}

		for(int j = 0; j < remainingWcLetters.Count; j ++)
		{
			scrambledWidth += j == 0 ? remainingWcLetters[j].wcTriggers[0].size.x / 2f : remainingWcLetters[j].wcTriggers[0].size.x - WordCraft.allowedWordsLetterDistance * 2f;
			
		}

		scrambledWidth += 0.5f + (remainingWcLetters.Count > 0f ? middleDistance : 0f);
		
		return scrambledWidth;
	}
	/// <summary>
	/// Horizontal distance from the anchor to the nearest wall in the ray direction, or 100 when
	/// nothing is hit within 100.
	/// </summary>
	float DistanceToNextWall(int rayDirection)
	{
		float wordLength = 100f;

		RaycastHit2D hit = myClasses.Rays.CastRay(firstLetterPosition, new Vector2(firstLetterPosition.x + rayDirection, firstLetterPosition.y), wordLength, wallLayerMask, false);
		
		if(hit) 
		{
			// A lie monster in the way is asked to rearrange itself, and the distance is measured
			// to the next hit beyond it.
			if(hit.collider.gameObject.tag == "lie_monster")
			{
				Lie lie = null;

				lie = hit.collider.gameObject.GetComponent<Lie>();

				lie.RearrangeLieDueToWordScrambler();

				hit = myClasses.Rays.GetSecondHit(firstLetterPosition, new Vector2(firstLetterPosition.x + rayDirection, firstLetterPosition.y), wordLength, wallLayerMask, false);
			} 
			
			wordLength = Mathf.Abs(firstLetterPosition.x - hit.point.x);
		}
		
		return wordLength;
	}

	float DistanceToRightWall()
	{
		return DistanceToNextWall(1);
	}

	float DistanceToLeftWall()
	{
		return DistanceToNextWall(-1);
	}
	
	/// <summary>
	/// Moves the hero half a unit past the anchor in the given direction, so the letters placed
	/// from the anchor clear the hero.
	/// </summary>
	void RepositionHero(float firstLetterPosition, int direction)
	{
		Vector3 heroPosition = myHeroController.transform.position;
		heroPosition.x = firstLetterPosition + (0.5f * direction);
		
		myHeroController.transform.position = heroPosition;
		
		heroPosition = myHeroController.transform.position;
	}

	/// <summary>
	/// True when a positioner exists in the scene and either ignores its bounding box or has the
	/// hero inside it.
	/// </summary>
	bool PositionerApplys()
	{
		bool value = false;

		WSPositionerConfigurator positioner = FindObjectOfType<WSPositionerConfigurator>();
		
		if(positioner != null)
		{
			if(!(positioner.useBoundingBox) || (positioner.useBoundingBox && positioner.HeroIsInBoundingBox()))
			{
				value = true;
			}
		}
		
		return value;
	}

	/// <summary>
	/// Moves the world letters into the arranged order. It tightens the spacing to 1.7, freezes the
	/// letters, and measures the needed width and the room to each wall. A positioner, if it
	/// applies, sets the anchor and direction; otherwise the side away from the hero is tried
	/// first, then the other side. When neither side fits, the anchor is shifted and clamped
	/// between the walls, and remaining letters are stacked if they still do not fit.
	/// </summary>
	void PassScrambleToWc()
	{
		m_HorizontalSpacing = 1.7f;

		for(int i = 0; i < wcHorizontalSpacing.Count; i++)
        {
			wcHorizontalSpacing[i] = m_HorizontalSpacing;
        }

		GetHeroController();
		
		Vector3[] positions = new Vector3[scrambleLettersTransforms.Count];
		Vector3[] remainingPositions = new Vector3[remainingLettersTransforms.Count];
		
		EnableWcLettersColliders(false);
		
		float middleDistance = 4;
		float scrambledWidth = GetScrambledWidth(middleDistance);
		
		float rightWallHit = DistanceToRightWall();
		float leftWallHit = DistanceToLeftWall();

		if(PositionerApplys())
		{
			WSPositionerConfigurator positioner = FindObjectOfType<WSPositionerConfigurator>();
			
		    firstLetterPosition.x = positioner.thisTransform.position.x;
		   	
		   	//If WS is positioned by positioner, naturally do stuff acording to positioner's direction
		    if(positioner.positioningDirection == WSPositionerConfigurator.PositioningDirections.RIGHT)
		    {
		    	RepositionHero(firstLetterPosition.x, -1);
				RepositionWcLettersToRight(positions, false);
				// Remaining letters stack on the last letter only when the width does not fit the
				// room measured again from the new anchor.
				RepositionRemainingWcLettersToRight(positions, remainingPositions, middleDistance, scrambledWidth < DistanceToRightWall() ? false : true);
		   	}
		   	else
		   	{
		   		RepositionHero(firstLetterPosition.x, 1);
		   		RepositionWcLettersToLeft(positions, false);
				RepositionRemainingWcLettersToLeft(positions, remainingPositions, middleDistance, scrambledWidth < DistanceToLeftWall() ? false : true);
		    }
		}
		else if(!HeroIsOnRight())
		{
			if(scrambledWidth < rightWallHit)
			{
				//Hero is left from WS, the most wall space it has is on the right
				RepositionWcLettersToRight(positions, false);
				RepositionRemainingWcLettersToRight(positions, remainingPositions, middleDistance, false);
			}
			else if(scrambledWidth < leftWallHit)
			{
				//Hero is left from WS, the least wall space it has is on the left
				RepositionWcLettersToLeft(positions, false);
				RepositionRemainingWcLettersToLeft(positions, remainingPositions, middleDistance, false);
			}
			else
			{
				//If not enough space move all the WS word to fit the level walls

				//Hero is left from WS, no space for WS on left or right
				firstLetterPosition.x = Mathf.Clamp(firstLetterPosition.x + rightWallHit - scrambledWidth - 1, firstLetterPosition.x - leftWallHit + 1, firstLetterPosition.x);
				RepositionHero(firstLetterPosition.x, -1);
				RepositionWcLettersToRight(positions, false);
				RepositionRemainingWcLettersToRight(positions, remainingPositions, middleDistance, scrambledWidth < DistanceToRightWall() ? false : true);
			}
			
		}
		else
		{
			if(scrambledWidth < leftWallHit)
			{
				//Hero is right from WS, the most wall space it has is on the left
				RepositionWcLettersToLeft(positions, false);
				RepositionRemainingWcLettersToLeft(positions, remainingPositions, middleDistance, false);
			}
			else if(scrambledWidth < rightWallHit)
			{
				//Hero is right from WS, the least wall space it has is on the right
				RepositionWcLettersToRight(positions, false);
				RepositionRemainingWcLettersToRight(positions, remainingPositions, middleDistance, false);
			}
			else
			{
				//If not enough space move all the WS word to fit the level walls

				//Hero is right from WS, no space for WS on left or right
				firstLetterPosition.x = Mathf.Clamp(firstLetterPosition.x - leftWallHit + scrambledWidth + 1, firstLetterPosition.x, firstLetterPosition.x + rightWallHit - 1);
				RepositionHero(firstLetterPosition.x, 1);
				RepositionWcLettersToLeft(positions, false);
				RepositionRemainingWcLettersToLeft(positions, remainingPositions, middleDistance, scrambledWidth < DistanceToLeftWall() ? false : true);
			}
		}
	}

	void VanishScrambleLetters()
	{
		// scrambleLetters includes the remaining row, so every tile gets the vanish trigger.
		foreach(GameObject letter in scrambleLetters)
		{
			letter.transform.GetChild(0).GetComponent<Animator>().SetTrigger("vanish");
		}
	}

	/// <summary>
	/// Releases the letters frozen by InitializeRemainingLetters; fixed ones stay kinematic but get
	/// colliders and touch repositioning back.
	/// </summary>
	static void EnableLettersOnTop()
	{
		passingScramble = false;

		if(letterBehavioursOnTop != null)
		{
			foreach(LetterBehaviour behaviour in letterBehavioursOnTop)
			{
				if(!behaviour.absoluteFixed) behaviour.MakeDynamic();
	            behaviour.enableColliders = true;
	            behaviour.repositionOnTouch = true;
			}	
		}
	}
	
	/// <summary>
	/// True only when both rows still spell their starting words and no letters were taken from
	/// below or above; scrambleWord is refreshed as a side effect.
	/// </summary>
	public static bool ScramblerContentNotChanged()
	{
		scrambleWord = GetWord(wcLetters);
		return (startScrambleWord == scrambleWord && startRemainingWord == GetWord(remainingWcLetters) && mLettersAbove == false);
	}

    /// <summary>
    /// With tiles in the scramble row, it destroys deleted letters, places the arranged letters,
    /// and releases the frozen letters after 1 second. The tiles vanish, and WaitAndCancelScramble
    /// hides the canvas after 0.2 s and tears down at 0.8 s. With an empty scramble row, it tears
    /// down at once and plays the cancel sound instead.
    /// </summary>
    public void PassScramble () 
	{
		if(scrambleLettersTransforms.Count != 0)
		{
			RemoveDeleteLettersFromWorld();

			PlayPassScrambleSound();
			PassScrambleToWc();
            
            StartCoroutine(myClasses.Wait.CallMethod(1f, () => { EnableLettersOnTop(); }));

			VanishScrambleLetters();
			StartCoroutine(WaitAndCancelScramble());
		}
		else 
        {
			RemoveDeleteLettersFromWorld();
			EnableScramblerCanvas(false);
            CancelScramble();
			PlayCancelScrambleSound();
		}
	}

	/// <summary>
	/// Each letter in the delete row is destroyed after 0.5 s through the LetterBehaviour found
	/// under its parent, marked fixed, and given a horizontal word index of -1, so it is not used
	/// as a word letter.
	/// </summary>
	void RemoveDeleteLettersFromWorld()
	{
		if(deleteLettersArray.Count > 0) audioScript.PlayAudio_Source_Audio("1-8");

		for(int i = 0; i < deleteLettersArray.Count; i++)
		{
			if(deleteLettersArray != null && deleteLettersArray[i].gameObject.transform.parent.gameObject.GetComponentInChildren<LetterBehaviour>() != null)
			{
				deleteLettersArray[i].gameObject.transform.parent.gameObject.GetComponentInChildren<LetterBehaviour>().DestroyLetterAfter(0.5f, "censor", null, 0f);
				deleteLettersArray[i].fixedLetter = true;
				deleteLettersArray[i].horizontalWCIndex = -1;
			}
		}
	}

	/// <summary>
	/// Tears down without the zoom-out, also removing the main camera blur.
	/// </summary>
	public void CancelScrambleImmediately()
	{  
        EnableScramblerCanvas(false);

		if(Camera.main.GetComponent<MainCamera>())Camera.main.GetComponent<MainCamera>().ToggleBlurMainCamera(- 1);

        CancelScramble();
	}  
    
	/// <summary>
	/// The tiles stay visible for 0.2 s after the vanish trigger before the canvas goes, and they
	/// are destroyed 0.6 s after that.
	/// </summary>
	IEnumerator WaitAndCancelScramble()
	{
		yield return new WaitForSeconds(0.2f);	
		EnableScramblerCanvas(false);

		yield return new WaitForSeconds(0.6f);
        CancelScramble();
	}

	public static void DisableHintSystem()
	{
		if (HintSystem.Instance)
			HintSystem.Instance.DisableHintSystem ();
	}

	/// <summary>
	/// Restores the on-screen tile spacing after PassScrambleToWc set it to 1.7.
	/// </summary>
	public void ResetLetterSpacing()
	{
        m_HorizontalSpacing = 2f * AspectUtility.GetRatio();

        if (wcHorizontalSpacing != null)
		{
            for (int i = 0; i < wcHorizontalSpacing.Count; i++)
            {
                wcHorizontalSpacing[i] = m_HorizontalSpacing;
            }
        }
    }

	void StartScramble()
	{
		scramble = true;

		DisableHintSystem();
	}

	/// <summary>
	/// Full teardown. It clears the session flags, destroys every tile, and gives all WordCraft
	/// letters outside animation containers their colliders and, unless fixed, dynamic bodies
	/// again. It turns off their wc colliders, then nulls every row list;
	/// UpdateRamainingLettersSpawnDistance and ResetLetterSpacing check for null to tell that no
	/// session is running.
	/// </summary>
	public static void CancelScramble()
	{
		WordCraft.usingScrambler = false;

		scramble = false;
		
		if (HintSystem.Instance)
			HintSystem.Instance.EnableHintSystem ();
		
        if (scrambleLetters != null)
            for (int i = 0; i < scrambleLetters.Count; i++)
            {
                Destroy(scrambleLetters[i]);
            }

        if (remainingLettersTransforms != null)
            for (int i = 0; i < remainingLettersTransforms.Count; i++)
            {
                Destroy(remainingLettersTransforms[i].gameObject);
            }
		
		for(int i = 0; i < WordCraft.letterScripts.Count; i++)
		{
			if (!WordCraft.letterScripts[i].letterBehaviour.letterIsInAnimationContainer)
			{
				WordCraft.letterScripts[i].letterBehaviour.enableColliders = true;
				if (WordCraft.letterScripts[i].letterBehaviour.thisRigisbody2D && !WordCraft.letterScripts[i].letterBehaviour.absoluteFixed)
					WordCraft.letterScripts[i].letterBehaviour.thisRigisbody2D.isKinematic = false;
			}
     
			WordCraft.letterScripts[i].letterBehaviour.ActivateWcCollider(false);
		}

		scrambleLetters = null;
		scrambleLettersTransforms = null;
		wcHorizontalSpacing = null;
		wcCenters = null;

		remainingWcLetters = null;
		remainingLettersTransforms = null;
		remainingLettersCenter = null;
		remainingLettersSpacing = null;

		scrambleCamera.enabled = false;

		selectionArray = null;
		selectionLettersArray = null;
		selectionSpacingArray = null;
		selectionCentersArray = null;

		deleteArrayTransform = null;
		deleteLettersArray = null;
		deleteSpacingArray = null;
		deleteCentersArray = null;

		scrambleIndex = 0;
		lowerArray = false;
		insideDeleteArray = false;
		
		passScramble = false;
		
		EnableLettersOnTop();
	}
	
	/// <summary>
	/// Compares the hero with the first collected letter; with no letters it reports true.
	/// </summary>
	static bool HeroIsOnRight()
	{
		bool isRight = true;
		
		if(allowedAsWsLetters.Count > 0)
		{
			if(World.hero.transform.position.x < allowedAsWsLetters[0].transform.position.x)
			{
				isRight = false;
			}
		}
		
		return isRight;
	}

	void GetHeroController()
	{
		if(myHeroController == null)
		{
			myHeroController = World.hero.GetComponent<HeroController>();
		}
	}
	
	/// <summary>
	/// Returns +scaleFactor when the hero is left of the letters and -scaleFactor when the hero is
	/// right of them.
	/// </summary>
	float NewCamHorizontalPosition()
	{
		float newCamHorizontalPosition = scaleFactor;
		
		if(HeroIsOnRight()) newCamHorizontalPosition = -scaleFactor;
		
		return newCamHorizontalPosition;
	}
	
	/// <summary>
	/// Slides the zoom camera toward the word centre by 0.2 of the main camera's offset, scaled by
	/// zoom progress; for example, a word 10 units right of the main camera gives a 2-unit shift at
	/// full zoom.
	/// </summary>
	void OffsetScrambleCameraLocalPosition(float lerpIndex)
	{
		Vector3 localPos = thisTransform.localPosition;
		
		float offsette = 1 - scaleFactor;
		
		Vector2 camRelocation = new Vector2((wordCenter.x - mainCamera.transform.position.x) * offsette, (wordCenter.y - mainCamera.transform.position.y) * offsette);
		
		localPos = Vector3.Lerp(new Vector3(0, 0, localPos.z), new Vector3(camRelocation.x, camRelocation.y, localPos.z), lerpIndex);
		thisTransform.localPosition = localPos;
	}

	/// <summary>
	/// The white backdrop fades from transparent to 0.1 alpha as the zoom goes in.
	/// </summary>
	void LightenUpBackground(float lerpIndex)
	{
		Color tempColor = whiteBackground.color;

		tempColor.a = Mathf.Lerp(0, 0.1f, lerpIndex);
		whiteBackground.color = tempColor;
	}

	/// <summary>
	/// Starts a tile lerp; the end depth is forced to 0.5 so every tile rests on the same plane.
	/// </summary>
	static void PassLerpValuesToLetter(WsLetter wsLetter, Vector3 startPosition, Vector3 endPosition, bool pseudoRotationScale, float scaleMagnitudeIndex)
	{
		wsLetter.startPosition = startPosition;
		endPosition.z = 0.5f;
		wsLetter.endPosition = endPosition;

		wsLetter.lerpingLetter = true;

		wsLetter.pseudoRotationScale = pseudoRotationScale;

		wsLetter.scaleMagnitudeIndex = scaleMagnitudeIndex;
	}

	/// <summary>
	/// Puts the neighbour at i + direction right next to tile i. The offset is both spacings plus
	/// the centre offsets, signed by direction, minus 0.1, so with spacing 2 and centres 0 the
	/// neighbour lands 3.9 away. Callers keep i + direction inside the row.
	/// </summary>
	void RepositionLetter(int i, int direction)
	{
		if(scrambleLettersTransforms.Count <= i) return;

		Vector3 movedLetterPositon	= scrambleLettersTransforms[i].transform.position;
		
		movedLetterPositon.x = movedLetterPositon.x + (wcHorizontalSpacing[i]) * direction + (wcCenters[i] * direction) + ((wcHorizontalSpacing[i + direction]) * direction) + (wcCenters[i + direction] * -direction) - 0.1f * direction;
		scrambleLettersTransforms[i + direction].position = movedLetterPositon;
	}
	
	/// <summary>
	/// Spreads the tiles out from the middle tile. For an odd count such as 5, tile 2 stays put,
	/// tiles 1 and 0 are placed leftward from it, and tiles 3 and 4 rightward. For an even count
	/// such as 4, tile 2 is placed right of tile 1, then tile 0 to the left, then tile 3 to the
	/// right. Two tiles spread away from the hero's side; 0 or 1 tiles are left as they are.
	/// </summary>
	void SpaceOutLetters()
	{
		int numLetters = scrambleLettersTransforms.Count;
		if(numLetters % 2 != 0)
		{	
			int halfNum = numLetters / 2;
			
			for(int i = halfNum; i > 0; i -= 1)
			{
				RepositionLetter(i, -1);
			}
			
			for(int i = halfNum; i < scrambleLettersTransforms.Count - 1; i ++)
			{
				RepositionLetter(i, 1);
			}
		}
		else if(numLetters > 2)
		{
			int halfNum = numLetters / 2 -1;
			RepositionLetter(halfNum, 1);
			
			for(int i = halfNum; i > 0; i -= 1)
			{
				RepositionLetter(i, -1);
			}
			
			for(int i = halfNum + 1; i < scrambleLettersTransforms.Count - 1; i ++)
			{
				RepositionLetter(i, 1);
			}
		}
		else if(HeroIsOnRight()) RepositionLetter(1, -1);
		else RepositionLetter(0, 1);
	}
	
	/// <summary>
	/// Advances the zoom one frame. The first zoom-in step from 0 spreads the tiles and starts
	/// input. scaleIndex changes by deltaTime times scaleSpeed (10), so at 60 fps a full zoom takes
	/// about 6 frames. The step that lands on 0 while zooming out passes or cancels the session and
	/// restarts any frozen asset animator, after 1 s on pass or at once on cancel.
	/// </summary>
	void ZoomCameraIn(int direction)
	{
		if(direction == 1 && scaleIndex != 1f || direction == -1 && scaleIndex != 0f)
		{
			if(direction == 1 && scaleIndex == 0f) 
			{   
				SpaceOutLetters();
                
				StartScramble();
			}
			
            if(mScramblerActive)
            {
            	scaleIndex = Mathf.Clamp(scaleIndex += Time.deltaTime * scaleSpeed * direction, 0f, 1f);
            }
            else
            {
				scaleIndex = Mathf.Clamp(scaleIndex += Time.deltaTime * scaleSpeed * direction, 0f, 1f);
            }
			

			// The zoom camera's size runs from the main camera's size to targetScale.
			float camSize = mainCamera.orthographicSize;

			scrambleCamera.orthographicSize = Mathf.Lerp(camSize, targetScale, scaleIndex);
			
			LightenUpBackground(scaleIndex);
			
			if(direction == -1 && scaleIndex == 0f)
			{
				if(passScramble) 
				{
					PassScramble();
					StartCoroutine(ActivateAssetAnimatorIn(1f, 1f));
				}
				else 
				{
					EnableScramblerCanvas(false);
					CancelScramble();
					StartCoroutine(ActivateAssetAnimatorIn(0f, 1f));
				}
			}
		}

		if(scramble || lerpCameraForTutorial) OffsetScrambleCameraLocalPosition(scaleIndex);
	}

	public static void EnableScrambleCamera(bool condition)
	{
		scrambleCamera.enabled = condition;
	}

	public static void EnableGamePadIcon(bool condition)
	{
		wiiUGamePadIconAnimator.SetBool("on", condition);
	}

	private static void SetInputSprites()
	{
		if(MyInput.IsKeyboardInUse())
			myInputImageSwitcher.SetKeyboardSprites();
		else
			myInputImageSwitcher.SetJoystickSprites();
	}

    /// <summary>
    /// Public switch for the mode: true plays the activation sound, enables the camera and starts
    /// zooming in toward an orthographic size of 4 on Nintendo or 0.8 of the main camera's size
    /// elsewhere; false starts zooming out. It can only raise passScramble; CancelScramble clears
    /// it.
    /// </summary>
    public static void SetupScramble (bool condition, bool thisPassScramble) 
	{
        mScramblerActive = condition;

        if(thisPassScramble)
        {
            passScramble = thisPassScramble;
        }
        
		if (condition) 
		{
			PlayActivateScramblerSound();
			EnableScrambleCamera(true);
			scaleIn = true;
			if(myClasses.PlatformIndependant.RunsOnNintendoPlatform() || staticSimulatingNintedoPlatform)
	        	targetScale = 4.0f;
			else
				targetScale = mainCamera.orthographicSize * scaleFactor;
			
			SetInputSprites();
		}
		else
        {
			scaleIn = false;
        }
	}

	/// <summary>
	/// Swaps the target x of two tiles, correcting for their widths by half the width difference,
	/// and lerps both; the moved tile uses the larger scale effect (1.5) and the displaced tile the
	/// smaller (0.3). Equal widths give an exact swap.
	/// </summary>
	void RepositionLetters(Transform movedLetter, Transform switchedLetter, float movedLetterWidth, float switchedLetterWidth, int moveDirection)
	{
		Vector3 movedLetterNewPosition	= movedLetter.transform.position;
		Vector3 switchedLetterNewPosition = switchedLetter.transform.position;
		
		movedLetterNewPosition .x = switchedLetterNewPosition.x + (switchedLetterWidth - movedLetterWidth) / (2 * moveDirection);
		switchedLetterNewPosition .x = movedLetter.transform.position.x - (switchedLetterWidth - movedLetterWidth) / (2 * -moveDirection);

		PassLerpValuesToLetter(movedLetter.GetComponent<WsLetter>(), movedLetter.position, movedLetterNewPosition, true, 1.5f);
		PassLerpValuesToLetter(switchedLetter.GetComponent<WsLetter>(), switchedLetter.position, switchedLetterNewPosition, true, .3f);
	}

	/// <summary>
	/// Concatenates the letters in order; a null list gives an empty string.
	/// </summary>
	static string GetWord(List<Letter> letterScripts)
	{
		string word = string.Empty;

		if(letterScripts != null)
		for (int i = 0; i < letterScripts.Count; i++) 
		{
			word += letterScripts[i].thisLetter;
		}

		return word;
	}

	/// <summary>
	/// Moves the selected entry one slot in all four selection lists, which alias the active row,
	/// then animates the swap; the selection follows the tile. For example, [a, b, c] at index 0
	/// with direction 1 becomes [b, a, c] at index 1.
	/// </summary>
	void SwitchLetters(int direction)
	{
		Letter switchedLetter = selectionLettersArray[scrambleIndex];
		Transform movedLetter = selectionArray[scrambleIndex];
		float changedWidth	= selectionSpacingArray[scrambleIndex];
		float changedCenter = selectionCentersArray[scrambleIndex];
		
		int switchedLetterArrayPosition	= scrambleIndex + direction;

		selectionLettersArray.RemoveAt(scrambleIndex);
		selectionLettersArray.Insert(switchedLetterArrayPosition, switchedLetter);

		selectionArray.RemoveAt(scrambleIndex);
		selectionArray.Insert(switchedLetterArrayPosition, movedLetter);

		selectionSpacingArray.RemoveAt(scrambleIndex);
		selectionSpacingArray.Insert(switchedLetterArrayPosition, changedWidth);

		selectionCentersArray.RemoveAt(scrambleIndex);
		selectionCentersArray.Insert(switchedLetterArrayPosition, changedCenter);
		
		RepositionLetters(movedLetter ,selectionArray[scrambleIndex], changedWidth * 2, selectionSpacingArray[scrambleIndex] * 2, direction);
		
		scrambleIndex += direction;
	}

	/// <summary>
	/// Sideways shift for an overflowing remaining row: the right hidden spacings are added and the
	/// left ones subtracted, then small per-count corrections are applied. For example, two hidden
	/// right tiles with spacing 2 give 4 - 2/30 ≈ 3.93, which moves the visible tiles back near the
	/// centre.
	/// </summary>
	static float AllOutOsMaskSpacings()
	{
		float spacingMask = 0;

		for(int i = 0; i < rightOutOfBoundsSpacings.Count; i++)
		{
			spacingMask += rightOutOfBoundsSpacings[i];
		}

		for(int i = 0; i < leftOutOfBoundsSpacings.Count; i++)
		{
			spacingMask -= leftOutOfBoundsSpacings[i];
		}

		spacingMask -= ((float)rightOutOfBoundsSpacings.Count) / 30;
		spacingMask += ((float)leftOutOfBoundsSpacings.Count) / 15;

		return spacingMask;
	}

	/// <summary>
	/// The same calculation for the delete row's hidden tiles.
	/// </summary>
	static float AllOutOsMaskSpacingsDeleteArray()
	{
		float spacingMask = 0;

		for(int i = 0; i < rightOutOfBoundsSpacingsDeleteArray.Count; i++)
		{
			spacingMask += rightOutOfBoundsSpacingsDeleteArray[i];
		}

		for(int i = 0; i < leftOutOfBoundsSpacingsDeleteArray.Count; i++)
		{
			spacingMask -= leftOutOfBoundsSpacingsDeleteArray[i];
		}

		spacingMask -= ((float)rightOutOfBoundsSpacingsDeleteArray.Count) / 30;
		spacingMask += ((float)leftOutOfBoundsSpacingsDeleteArray.Count) / 15;

		return spacingMask;
	}

	/// <summary>
	/// The shift applies only while the chosen row holds more tiles than the cap.
	/// </summary>
	static float MaskBorderCorrection(bool _deletedArray = false)
	{
		float spacingMask = 0;

		if(!_deletedArray && remainingLettersTransforms.Count > maxScrambleLetters) spacingMask = AllOutOsMaskSpacings();
		if(_deletedArray && deleteArrayTransform.Count > maxScrambleLetters) spacingMask = AllOutOsMaskSpacingsDeleteArray();

		return spacingMask;
	}
	
	/// <summary>
	/// Lays out a row centred on wordCenter.x. The first tile starts at the centre minus the summed
	/// spacings, plus its own spacing minus its centre, plus 0.05 and 0.45 and any out-of-bounds
	/// shift. Each next tile is placed two spacings on from the one before, adjusted by centres,
	/// minus 0.1. For example, three tiles with spacing 2 and centre 0 land at centre - 3.5, + 0.4
	/// and + 4.3. Tiles other than the held one get lerps to their new spots.
	/// </summary>
	static void SpaceOutArray(Transform[] transforms, float[] spacings, float[] centers, float yPosition, bool checkMaskBorders, bool deletedArray = false)
	{
		Debug.Log("Space out array");

        int numLetters = transforms.Length;

        float wordLength = 0;
        float extraSpace = 0.1f;
		float wordLenghOffeset = extraSpace / 2;
        
		for(int i = 0; i < numLetters; i ++)
        {
            float letterSpace = 0;
            if(i < 0)
            {
                letterSpace = extraSpace;
            }

            wordLength += spacings[i] - letterSpace;
        }

        Vector3[] newPositions = new Vector3[numLetters];
        
		for(int i = 0; i < numLetters; i ++)
        {
        	Vector3 tempi = Vector3.zero;

        	if(transforms[i] != null) tempi = transforms[i].position;

       		tempi.z = 0.5f;

        	newPositions[i] = tempi;

			if(i == 0)
			{
                newPositions[i].x = wordCenter.x - wordLength + spacings[i] - centers[i] + wordLenghOffeset + ((checkMaskBorders)? MaskBorderCorrection(deletedArray) : 0) + 0.45f;
			}
			else
			{
                newPositions[i].x = newPositions[i - 1].x + spacings[i - 1] + centers[i - 1] + spacings[i] - centers[i] - extraSpace;
            }

            // The tile being dragged keeps following the finger, so it is left out of the layout.
            if (transforms[i] != selectedLetter)
			{
            	newPositions[i].y = yPosition;

            	PassLerpValuesToLetter(transforms[i].GetComponent<WsLetter>(), transforms[i].position, newPositions[i], false, 1.0f);

				transforms[i].position = newPositions[i];
			}
		}
	}

	/// <summary>
	/// Half a tile's spacing when picking the nearest tile; zero when looking for an insertion
	/// slot.
	/// </summary>
	float Range(int i, float[] targetSpacing, bool justSelecting)
	{
		float range = targetSpacing[i] / 2;
		
		if(!justSelecting) range = 0; //so that when rearranging the selction jumps but keeps consistent
		
		return range;
	}

	float NextRange(int i, Transform[] targetLetterArray, float[] targetSpacing, bool justSelecting)
	{
		float range = 0;
		
		if(targetLetterArray.Length < 1)
		{
			range = targetSpacing[i + 1] / 2;
			if(!justSelecting) range = 0; //"If" so that when rearranging the selction jumps but keeps consistent
		}
		
		return range;
	}

	void DebugCase(bool debug, string caseString)
	{
	}

	/// <summary>
	/// Maps a tile's x onto a row. When selecting, it returns the tile whose half-spacing window
	/// contains x. When inserting, the ranges are zero, so it returns the slot between neighbouring
	/// tile centres, or the ends. For example, a row at x 0, 4, 8 and a letter at x 5 gives
	/// insertion slot 2. An empty row gives 0.
	/// </summary>
	int TargetIndex(Transform[] targetLetterArray, float[] targetSpacing, Transform letter, bool justSelecting)
	{
		int index = 0;
		bool debugMode = false;

		if(targetLetterArray.Length > 0)
		{
			for(int i = 0; i < targetLetterArray.Length; i++)
			{
				float currentRange = Range(i, targetSpacing, justSelecting);
				float nextRange = NextRange(i, targetLetterArray, targetSpacing, justSelecting);
				
				if(justSelecting && letter.position.x > targetLetterArray[i].position.x - currentRange && letter.position.x < targetLetterArray[i].position.x + currentRange)
				{
					DebugCase(debugMode, "index case 0");
					index = i;
					break;
				}
				else if(i == 0 && letter.position.x <= targetLetterArray[i].position.x - currentRange)
				{
					DebugCase(debugMode, "index case 1");
					break;
				}
				else if(i == 0 && targetLetterArray.Length == 1 && letter.position.x >= targetLetterArray[i].position.x + currentRange)
				{
					DebugCase(debugMode, "index case 3");
					if(!justSelecting) index = 1;
					break;
				} 
				else if(i == targetLetterArray.Length - 1 && letter.position.x >= targetLetterArray[i].position.x + currentRange)
				{
					DebugCase(debugMode, "index case 4");
					if(justSelecting) index = targetLetterArray.Length - 1; else index = targetLetterArray.Length;
					break;
				} 
				else if(i == targetLetterArray.Length - 1 && letter.position.x <= targetLetterArray[i].position.x + currentRange)
				{
					DebugCase(debugMode, "index case 5");
					if(justSelecting) index = targetLetterArray.Length - 2; else index = targetLetterArray.Length - 1;
					break;
				}
				else if(letter.position.x >= targetLetterArray[i].position.x + currentRange && letter.position.x < targetLetterArray[i + 1].position.x - nextRange)
				{
					DebugCase(debugMode, "index case 6");
					index = i + 1; 
					break;
				}
			}
		}
		
		return index;
	}
	
	/// <summary>
	/// Nudges only the end height of the tile's current lerp.
	/// </summary>
	static void RepositionLetterVertically(Transform letter, float value)
	{
		WsLetter wsLetter = letter.GetComponent<WsLetter>();
		wsLetter.endPosition.y += value;
	}

	/// <summary>
	/// The forced trigger makes the tile jump into the hidden state instead of animating there.
	/// </summary>
	static void GoToOutOfBounds(int letterIndex, bool condition, bool forceOutOfBounds)
	{
		Animator outOfBoundsAnimator = remainingLettersTransforms[letterIndex].GetChild(0).GetComponent<Animator>();
		outOfBoundsAnimator.SetBool("out_of_bounds", condition);
		if(forceOutOfBounds) outOfBoundsAnimator.SetTrigger("force_out_of_bounds");
	}

	static void GoToOutOfBoundsDeleteArray(int letterIndex, bool condition, bool forceOutOfBounds)
	{
		Animator outOfBoundsAnimator = deleteArrayTransform[letterIndex].GetChild(0).GetComponent<Animator>();
		outOfBoundsAnimator.SetBool("out_of_bounds", condition);
		if(forceOutOfBounds) outOfBoundsAnimator.SetTrigger("force_out_of_bounds");
	}

	/// <summary>
	/// Hides the leftmost visible tile, whose index equals the count of left-hidden tiles, and
	/// lights the left arrow when it is the first one.
	/// </summary>
	static void AddToLeftOutOfBounds()
	{
		int letterIndex = leftOutOfBoundsSpacings.Count;

		leftOutOfBoundsSpacings.Add(remainingLettersSpacing[letterIndex]);
		
		GoToOutOfBounds(letterIndex, true, false);

		if(leftOutOfBoundsSpacings.Count == 1) ActivateOutOfBoundArrow(0, true);
	}
	
	/// <summary>
	/// Hides the rightmost visible tile; for example, with 10 tiles and 1 already hidden on the
	/// right, that is index 8.
	/// </summary>
	static void AddToRightOutOfBounds()
	{
		int letterIndex = remainingLettersSpacing.Count - rightOutOfBoundsSpacings.Count - 1;

		rightOutOfBoundsSpacings.Insert(0, remainingLettersSpacing[letterIndex]);
		
		GoToOutOfBounds(letterIndex, true, false);

		if(rightOutOfBoundsSpacings.Count == 1) ActivateOutOfBoundArrow(1, true);
	}
	
	/// <summary>
	/// After a tile joins an overflowing remaining row, one tile is hidden on the side that the
	/// moved tile sits on relative to the camera centre, read from the tile's old row at
	/// scrambleIndex.
	/// </summary>
	static void AddToOutOfBoundsArrays(bool _fromDeleteArray = false)
	{
		if(remainingLettersTransforms.Count > maxScrambleLetters)
		{
			if(!_fromDeleteArray)
			{	
				if(scrambleLettersTransforms[scrambleIndex].position.x > wsCamera.transform.position.x)
				{
					AddToRightOutOfBounds();
				}
				else
				{
					AddToLeftOutOfBounds();
				}
			}
			else
			{
				if(deleteArrayTransform[scrambleIndex].position.x > wsCamera.transform.position.x)
				{
					AddToRightOutOfBounds();
				}
				else
				{
					AddToLeftOutOfBounds();
				}
			}
		}
	}

	static void AddToLeftOutOfBoundsDeleteLetters()
	{
		int letterIndex = leftOutOfBoundsSpacingsDeleteArray.Count;

		leftOutOfBoundsSpacingsDeleteArray.Add(deleteSpacingArray[letterIndex]);
		
		GoToOutOfBoundsDeleteArray(letterIndex, true, false);

		if(leftOutOfBoundsSpacingsDeleteArray.Count == 1) ActivateOutOfBoundArrowDeleteArray(0, true);
	}
	
	static void AddToRightOutOfBoundsDeleteLetters()
	{
		int letterIndex = deleteSpacingArray.Count - rightOutOfBoundsSpacingsDeleteArray.Count - 1;

		rightOutOfBoundsSpacingsDeleteArray.Insert(0, deleteSpacingArray[letterIndex]);
		
		GoToOutOfBoundsDeleteArray(letterIndex, true, false);

		if(rightOutOfBoundsSpacingsDeleteArray.Count == 1) ActivateOutOfBoundArrowDeleteArray(1, true);
	}

	/// <summary>
	/// Delete row version; it reads the moving tile from the remaining row at scrambleIndex before
	/// that row is shortened.
	/// </summary>
	static void AddToOutOfBoundsArraysDeleteLetters()
	{
		if(deleteArrayTransform.Count > maxScrambleLetters)
		{
			if(remainingLettersTransforms[scrambleIndex].position.x > wsCamera.transform.position.x)
			{
				AddToRightOutOfBoundsDeleteLetters();
			}
			else
			{
				AddToLeftOutOfBoundsDeleteLetters();
			}
		}
	}
	
	/// <summary>
	/// Moves the selected scramble tile into the remaining row at the slot under it, with its
	/// spacing, centre and Letter, and switches its animator to remaining-row states. It must run
	/// before RemoveLetterFromScrambleLayers, because it reads the scramble lists at scrambleIndex.
	/// </summary>
	void PutLetterIntoRemainingLettersArray()
    {
		int targetIndex = TargetIndex(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), scrambleLettersTransforms[scrambleIndex], false);

		//Clamp the target index between the left and right out of bounds markers
		if(scrambleLettersTransforms.Count == maxScrambleLetters && remainingLetters.Count >= maxScrambleLetters) targetIndex = Mathf.Clamp(targetIndex, leftOutOfBoundsSpacings.Count, remainingLetters.Count - rightOutOfBoundsSpacings.Count - 1);
		
		remainingLettersTransforms.Insert(targetIndex, scrambleLettersTransforms[scrambleIndex]);
		remainingLettersSpacing.Insert(targetIndex, wcHorizontalSpacing[scrambleIndex]);
		remainingLettersCenter.Insert(targetIndex, wcCenters[scrambleIndex]);
		remainingWcLetters.Insert(targetIndex, wcLetters[scrambleIndex]);

		AddToOutOfBoundsArrays(false);

		GotoFadeOut(remainingLettersTransforms[targetIndex], true);
		GoToGrabbed(remainingLettersTransforms[targetIndex], false);
		GotToSelected(remainingLettersTransforms[targetIndex], true);
		GoToWsUpperArray(remainingLettersTransforms[targetIndex], true);
		
		RepositionLetterVertically(scrambleLettersTransforms[scrambleIndex], scrambleAndRemainingSeparation);
		
		SpaceOutArray(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), remainingLettersCenter.ToArray(), wordCenter.y + scrambleAndRemainingSeparation, true);
    }

	/// <summary>
	/// Moves a delete row tile back to the remaining row: the tint returns to black and the tile
	/// leaves the delete row's hidden set first, using its index while it is still there.
	/// </summary>
	void PutLetterIntoRemainingLettersArrayFromDeleteLayer()
    {
		TintSpriteInColor(deleteArrayTransform[scrambleIndex].GetComponentInChildren<SpriteRenderer>(), new Color(0, 0, 0));
		RemoveFromOutOfBoundsArraysDeleteArray();

		int targetIndex = TargetIndex(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), deleteArrayTransform[scrambleIndex], false);

		//Clamp the target index between the left and right out of bounds markers
		if(deleteArrayTransform.Count == maxScrambleLetters && remainingLetters.Count >= maxScrambleLetters) targetIndex = Mathf.Clamp(targetIndex, leftOutOfBoundsSpacings.Count, remainingLetters.Count - rightOutOfBoundsSpacings.Count - 1);
		
		remainingLettersTransforms.Insert(targetIndex, deleteArrayTransform[scrambleIndex]);
		remainingLettersSpacing.Insert(targetIndex, deleteSpacingArray[scrambleIndex]);
		remainingLettersCenter.Insert(targetIndex, deleteCentersArray[scrambleIndex]);
		remainingWcLetters.Insert(targetIndex, deleteLettersArray[scrambleIndex]);

		AddToOutOfBoundsArrays(true);

		GotoFadeOut(remainingLettersTransforms[targetIndex], true);
		GoToGrabbed(remainingLettersTransforms[targetIndex], false);
		GotToSelected(remainingLettersTransforms[targetIndex], true);
		GoToWsUpperArray(remainingLettersTransforms[targetIndex], true);
		
		RepositionLetterVertically(deleteArrayTransform[scrambleIndex], scrambleAndRemainingSeparation * 2f);
		
		SpaceOutArray(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), remainingLettersCenter.ToArray(), wordCenter.y + scrambleAndRemainingSeparation, true);
    }

	void TintSpriteInColor(SpriteRenderer _sprite, Color _color)
	{
		_sprite.color = _color;
	}

	/// <summary>
	/// Moves a remaining tile into the delete row, tinted red. It leaves the remaining row's hidden
	/// set first, and when the rows are full it is clamped into the delete row's visible window.
	/// </summary>
	void PutLetterIntoDeleteLayer(int targetIndex)
    {
		RemoveFromOutOfBoundsArrays();
		TintSpriteInColor(remainingLettersTransforms[scrambleIndex].GetComponentInChildren<SpriteRenderer>(), new Color(1, 0, 0));

		if(remainingLetters.Count == maxScrambleLetters && deleteArrayTransform.Count >= maxScrambleLetters) targetIndex = Mathf.Clamp(targetIndex, leftOutOfBoundsSpacingsDeleteArray.Count, deleteArrayTransform.Count - rightOutOfBoundsSpacingsDeleteArray.Count - 1);

		deleteArrayTransform.Insert(targetIndex, remainingLettersTransforms[scrambleIndex]);
		deleteSpacingArray.Insert(targetIndex,	remainingLettersSpacing[scrambleIndex]);
		deleteCentersArray.Insert(targetIndex, remainingLettersCenter[scrambleIndex]);
		deleteLettersArray.Insert(targetIndex, remainingWcLetters[scrambleIndex]);

		AddToOutOfBoundsArraysDeleteLetters();

		GotoFadeOut(deleteArrayTransform[targetIndex], true);
		GoToGrabbed(deleteArrayTransform[targetIndex], false);
		GotToSelected(deleteArrayTransform[targetIndex], true);
		GoToWsUpperArray(deleteArrayTransform[targetIndex], true);

		RepositionLetterVertically(remainingLettersTransforms[scrambleIndex], scrambleAndRemainingSeparation);
		
		SpaceOutArray(deleteArrayTransform.ToArray(), deleteSpacingArray.ToArray(), deleteCentersArray.ToArray(), wordCenter.y + (scrambleAndRemainingSeparation * 2f), true, true);
	}

	/// <summary>
	/// Shows the innermost left-hidden tile again, the one at the new count, and turns the left
	/// arrow off once none are hidden.
	/// </summary>
	static void RemoveFromLeftOutOfBounds()
	{
		leftOutOfBoundsSpacings.RemoveAt(leftOutOfBoundsSpacings.Count - 1);

		GoToOutOfBounds(leftOutOfBoundsSpacings.Count, false, false);

		if(leftOutOfBoundsSpacings.Count == 0) ActivateOutOfBoundArrow(0, false);
	}

	/// <summary>
	/// Shows the innermost right-hidden tile again; for example, with 10 tiles and 2 hidden on the
	/// right, index 8 becomes visible.
	/// </summary>
	static void RemoveFromRightOutOfBounds()
	{
		rightOutOfBoundsSpacings.RemoveAt(0);
		
		GoToOutOfBounds(remainingLettersTransforms.Count - rightOutOfBoundsSpacings.Count - 1, false, false);

		if(rightOutOfBoundsSpacings.Count == 0) ActivateOutOfBoundArrow(1, false);
	}

	static void RemoveFromLeftOutOfBoundsDeleteArray()
	{
		leftOutOfBoundsSpacingsDeleteArray.RemoveAt(leftOutOfBoundsSpacingsDeleteArray.Count - 1);

		GoToOutOfBoundsDeleteArray(leftOutOfBoundsSpacingsDeleteArray.Count, false, false);

		if(leftOutOfBoundsSpacingsDeleteArray.Count == 0) ActivateOutOfBoundArrowDeleteArray(0, false);
	}

	static void RemoveFromRightOutOfBoundsDeleteArray()
	{
		rightOutOfBoundsSpacingsDeleteArray.RemoveAt(0);
		
		GoToOutOfBoundsDeleteArray(deleteArrayTransform.Count - rightOutOfBoundsSpacingsDeleteArray.Count - 1, false, false);

		if(rightOutOfBoundsSpacingsDeleteArray.Count == 0) ActivateOutOfBoundArrowDeleteArray(1, false);
	}

	/// <summary>
	/// Before an overflowing remaining row loses a tile, one hidden tile is shown again, preferably
	/// on the moving tile's side of the camera centre and otherwise on the other side.
	/// </summary>
	static void RemoveFromOutOfBoundsArrays()
	{
		if(remainingLettersTransforms.Count > maxScrambleLetters)
		{
			if(remainingLettersTransforms[scrambleIndex].position.x > wsCamera.transform.position.x)
			{
				if(rightOutOfBoundsSpacings.Count > 0)
				{
					RemoveFromRightOutOfBounds();
				}
				else
				{
					RemoveFromLeftOutOfBounds();
				}
			}
			else 
			{
				if(leftOutOfBoundsSpacings.Count > 0)
				{
					RemoveFromLeftOutOfBounds();
				}
				else
				{
					RemoveFromRightOutOfBounds();
				}
			}
		}
	}

	static void RemoveFromOutOfBoundsArraysDeleteArray()
	{
		if(deleteArrayTransform.Count > maxScrambleLetters)
		{
			if(deleteArrayTransform[scrambleIndex].position.x > wsCamera.transform.position.x)
			{
				if(rightOutOfBoundsSpacingsDeleteArray.Count > 0)
				{
					RemoveFromRightOutOfBoundsDeleteArray();
				}
				else
				{
					RemoveFromLeftOutOfBoundsDeleteArray();
				}
			}
			else 
			{
				if(leftOutOfBoundsSpacingsDeleteArray.Count > 0)
				{
					RemoveFromLeftOutOfBoundsDeleteArray();
				}
				else
				{
					RemoveFromRightOutOfBoundsDeleteArray();
				}
			}
		}
	}

	/// <summary>
	/// Inserts the selected remaining tile into the scramble row at targetIndex and restores its
	/// scramble-row animator states; the caller removes it from the remaining row afterwards.
	/// </summary>
	void PutLetterIntoScrambleArray(int targetIndex)
    {
		RemoveFromOutOfBoundsArrays();
        
		scrambleLettersTransforms.Insert(targetIndex, remainingLettersTransforms[scrambleIndex]);
		wcHorizontalSpacing.Insert(targetIndex, remainingLettersSpacing[scrambleIndex]);
		wcCenters.Insert(targetIndex, remainingLettersCenter[scrambleIndex]);
		wcLetters.Insert(targetIndex, remainingWcLetters[scrambleIndex]);
		
		GotoFadeOut(remainingLettersTransforms[scrambleIndex], false);
		GoToGrabbed(remainingLettersTransforms[scrambleIndex], false);
		GotToSelected(remainingLettersTransforms[scrambleIndex], true);
		
		RepositionLetterVertically(remainingLettersTransforms[scrambleIndex], -scrambleAndRemainingSeparation);
		
		SpaceOutArray(scrambleLettersTransforms.ToArray(), wcHorizontalSpacing.ToArray(), wcCenters.ToArray(), wordCenter.y, false);
    }

	/// <summary>
	/// Removes the selected entry from all four scramble lists and re-lays the row.
	/// </summary>
	void RemoveLetterFromScrambleLayers()
	{
		wcLetters.RemoveAt(scrambleIndex);
		
		scrambleLettersTransforms.RemoveAt(scrambleIndex);
		wcHorizontalSpacing.RemoveAt(scrambleIndex);
		wcCenters.RemoveAt(scrambleIndex);
		
		SpaceOutArray(scrambleLettersTransforms.ToArray(), wcHorizontalSpacing.ToArray(), wcCenters.ToArray(), wordCenter.y, false);
	}

	void RemoveLetterFromDeleteLayers()
	{
		deleteLettersArray.RemoveAt(scrambleIndex);
		
		deleteArrayTransform.RemoveAt(scrambleIndex);
		deleteSpacingArray.RemoveAt(scrambleIndex);
		deleteCentersArray.RemoveAt(scrambleIndex);
		
		SpaceOutArray(deleteArrayTransform.ToArray(), deleteSpacingArray.ToArray(), deleteCentersArray.ToArray(), wordCenter.y + (scrambleAndRemainingSeparation * 2f), true, true);
	}

	void RemoveLettersFromRemainingArrays()
	{
		remainingWcLetters.RemoveAt(scrambleIndex);
		
		remainingLettersTransforms.RemoveAt(scrambleIndex);
		remainingLettersSpacing.RemoveAt(scrambleIndex);
		remainingLettersCenter.RemoveAt(scrambleIndex);
		
		SpaceOutArray(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), remainingLettersCenter.ToArray(), wordCenter.y + scrambleAndRemainingSeparation, true);
	}

	static void GoToScramblerFullAlert()
	{
		foreach(Animator anim in scramblerIsFullAlertAnimators)
		{
			anim.SetTrigger("alert");
		}
	}

	/// <summary>
	/// Runs when an upward move overfills the scramble row: the neighbour of the tile just
	/// inserted, on its right at index 0 and otherwise on its left, is pushed down to the remaining
	/// row, and scrambleIndex ends on the inserted tile.
	/// </summary>
	void SwitchFromScrambleToRemaining()
	{
		int direction = scrambleIndex == 0 ? 1 : -1;
		scrambleIndex += direction;
		PutLetterIntoRemainingLettersArray();
		RemoveLetterFromScrambleLayers();
		int index = direction == 1 ? scrambleIndex-- : scrambleIndex;
		GoToGrabbed(scrambleLettersTransforms[index], true);
		GoToWsUpperArray(scrambleLettersTransforms[index], false);
	}
	
	/// <summary>
	/// Handles input while the action key is held. Left and right swap the tile within its row,
	/// limited to the visible window of an overflowing row. Down and up move the tile between rows.
	/// In the mini game the tile can also move between the remaining and delete rows.
	/// </summary>
	void SwitchLettersInArrays()
	{
		// For example, with the remaining row active, 10 tiles and 1 hidden on the right, the tile
		// can move right only while its index is below 8.
		if(MyInput.DiferentialRightKeyDown() && scrambleIndex < (lowerArray ? (selectionArray.Count - 1) - rightOutOfBoundsSpacings.Count : selectionArray.Count - 1) && scrambleIndex < (insideDeleteArray ? (selectionArray.Count - 1) - rightOutOfBoundsSpacingsDeleteArray.Count : selectionArray.Count - 1))
		{
			SwitchLetters(1);
		}
		else if(MyInput.DiferentialLeftKeyDown() && scrambleIndex > (lowerArray ? leftOutOfBoundsSpacings.Count : 0) && scrambleIndex > (insideDeleteArray ? leftOutOfBoundsSpacingsDeleteArray.Count : 0))
		{
			SwitchLetters(-1);
		}
		else if(MyInput.DiferentialDownKeyDown() && !lowerArray && !insideDeleteArray)
		{
			selectionArray		 = remainingLettersTransforms;
			selectionLettersArray = remainingWcLetters;
			selectionSpacingArray = remainingLettersSpacing;
			selectionCentersArray = remainingLettersCenter;

			int matchingIndex = TargetIndex(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), scrambleLettersTransforms[scrambleIndex], false);
			
			PutLetterIntoRemainingLettersArray();
			
			RemoveLetterFromScrambleLayers();

			//Limmit the insert spawn index of the selection according to the out of bounds markers
			if(scrambleLettersTransforms.Count == maxScrambleLetters - 1 && remainingLetters.Count >= maxScrambleLetters) matchingIndex = Mathf.Clamp(matchingIndex, leftOutOfBoundsSpacings.Count, remainingLetters.Count - rightOutOfBoundsSpacings.Count);

			scrambleIndex = matchingIndex;
			lowerArray = true;
		}
		else if(MyInput.DiferentialUpKeyDown() && lowerArray && !insideDeleteArray)
		{
			// The insertion slot is found before the move, because the tile's position is read
			// from the remaining row.
			int matchingIndex = TargetIndex(scrambleLettersTransforms.ToArray(), wcHorizontalSpacing.ToArray(), remainingLettersTransforms[scrambleIndex], false);
			
			PutLetterIntoScrambleArray(matchingIndex);
			
			RemoveLettersFromRemainingArrays();
			
			selectionArray		 = scrambleLettersTransforms;
			selectionLettersArray = wcLetters;
			selectionSpacingArray = wcHorizontalSpacing;
			selectionCentersArray = wcCenters;
			
			scrambleIndex = matchingIndex;
			lowerArray = false;

			if(scrambleLettersTransforms.Count > maxScrambleLetters)
			{
				SwitchFromScrambleToRemaining();
			}
			else
			{
				GoToGrabbed(scrambleLettersTransforms[scrambleIndex], true);
				GoToWsUpperArray(scrambleLettersTransforms[scrambleIndex], false);
			}
		}
		else if (Menu.mMiniGame)
		{
			if(MyInput.DiferentialUpKeyDown() && !lowerArray && insideDeleteArray)
			{
				selectionArray		 = remainingLettersTransforms;
				selectionLettersArray = remainingWcLetters;
				selectionSpacingArray = remainingLettersSpacing;
				selectionCentersArray = remainingLettersCenter;

				int matchingIndex = TargetIndex(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), deleteArrayTransform[scrambleIndex], false);
				
				PutLetterIntoRemainingLettersArrayFromDeleteLayer();
				
				RemoveLetterFromDeleteLayers();

				//Limmit the insert spawn index of the selection according to the out of bounds markers
				if(deleteArrayTransform.Count == maxScrambleLetters - 1 && remainingLetters.Count >= maxScrambleLetters) matchingIndex = Mathf.Clamp(matchingIndex, leftOutOfBoundsSpacings.Count, remainingLetters.Count - rightOutOfBoundsSpacings.Count);

				scrambleIndex = matchingIndex;
				lowerArray = true;
				insideDeleteArray = false;
			}
			else if(MyInput.DiferentialDownKeyDown() && lowerArray && !insideDeleteArray)
			{
				selectionArray		 = deleteArrayTransform;
				selectionLettersArray = deleteLettersArray;
				selectionSpacingArray = deleteSpacingArray;
				selectionCentersArray = deleteCentersArray;

				int matchingIndex = TargetIndex(deleteArrayTransform.ToArray(), deleteSpacingArray.ToArray(), remainingLettersTransforms[scrambleIndex], false);
				
				PutLetterIntoDeleteLayer(matchingIndex);
				
				RemoveLettersFromRemainingArrays();

				//Limmit the insert spawn index of the selection according to the out of bounds markers
				if(remainingLetters.Count == maxScrambleLetters - 1 && deleteArrayTransform.Count >= maxScrambleLetters) matchingIndex = Mathf.Clamp(matchingIndex, leftOutOfBoundsSpacingsDeleteArray.Count, deleteArrayTransform.Count - rightOutOfBoundsSpacingsDeleteArray.Count);

				scrambleIndex = matchingIndex;
				lowerArray = false;
				insideDeleteArray = true;
			}
		}
	}

	/// <summary>
	/// Scrolls the remaining row's window left: one hidden tile is shown on the left and one
	/// visible tile hidden on the right.
	/// </summary>
	public void MoveOutOfBoundsLeft()
	{
		if(leftOutOfBoundsSpacings == null || leftOutOfBoundsSpacings.Count <= 0) return;

		RemoveFromLeftOutOfBounds();
		AddToRightOutOfBounds();
		SpaceOutArray(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), remainingLettersCenter.ToArray(), wordCenter.y + scrambleAndRemainingSeparation, true);
	}

	public void MoveOutOfBoundsRight()
	{
		if(rightOutOfBoundsSpacings == null || rightOutOfBoundsSpacings.Count <= 0) return;

		RemoveFromRightOutOfBounds();
		AddToLeftOutOfBounds();
		SpaceOutArray(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), remainingLettersCenter.ToArray(), wordCenter.y + scrambleAndRemainingSeparation, true);
	}

	/// <summary>
	/// When the selection steps onto the last left-hidden tile or the first right-hidden tile, the
	/// window scrolls by one to bring it into view.
	/// </summary>
	void CheckOutOfBoundLetters()
	{
		if(leftOutOfBoundsSpacings.Count > 0 && scrambleIndex == leftOutOfBoundsSpacings.Count - 1)
		{
			RemoveFromLeftOutOfBounds();
			AddToRightOutOfBounds();
			SpaceOutArray(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), remainingLettersCenter.ToArray(), wordCenter.y + scrambleAndRemainingSeparation, true);
		}
		else if(rightOutOfBoundsSpacings.Count > 0 && scrambleIndex == remainingLettersSpacing.Count - rightOutOfBoundsSpacings.Count)
		{
			RemoveFromRightOutOfBounds();
			AddToLeftOutOfBounds();
			SpaceOutArray(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), remainingLettersCenter.ToArray(), wordCenter.y + scrambleAndRemainingSeparation, true);
		}
	}

	void CheckOutOfBoundLettersDeleteArray()
	{
		if(leftOutOfBoundsSpacingsDeleteArray.Count > 0 && scrambleIndex == leftOutOfBoundsSpacingsDeleteArray.Count - 1)
		{
			RemoveFromLeftOutOfBoundsDeleteArray();
			AddToRightOutOfBoundsDeleteLetters();
			SpaceOutArray(deleteArrayTransform.ToArray(), deleteSpacingArray.ToArray(), deleteCentersArray.ToArray(), wordCenter.y + scrambleAndRemainingSeparation * 2f, true, true);
		}
		else if(rightOutOfBoundsSpacingsDeleteArray.Count > 0 && scrambleIndex == deleteSpacingArray.Count - rightOutOfBoundsSpacingsDeleteArray.Count)
		{
			RemoveFromRightOutOfBoundsDeleteArray();
			AddToLeftOutOfBoundsDeleteLetters();
			SpaceOutArray(deleteArrayTransform.ToArray(), deleteSpacingArray.ToArray(), deleteCentersArray.ToArray(), wordCenter.y + scrambleAndRemainingSeparation * 2f, true, true);
		}
	}

	/// <summary>
	/// Moves the highlight within the active row, clamped to its ends, and scrolls an overflowing
	/// row so that the highlight stays visible.
	/// </summary>
	void SelectNextLetter(int direction)
	{
		GotToSelected(selectionArray[scrambleIndex], false);
		scrambleIndex = Mathf.Clamp(scrambleIndex + direction, 0, selectionArray.Count - 1);
		
		//Check for out of bounds correction to the left or right
		if(lowerArray && remainingLettersTransforms.Count > maxScrambleLetters) CheckOutOfBoundLetters();
		if(insideDeleteArray && deleteArrayTransform.Count > maxScrambleLetters) CheckOutOfBoundLettersDeleteArray();
		GotToSelected(selectionArray[scrambleIndex], true);
	}

	/// <summary>
	/// Handles input while the action key is not held: left and right move the highlight, and up
	/// and down move it to the nearest tile of an adjacent non-empty row.
	/// </summary>
	void SelectLetter()
	{
		if(MyInput.DiferentialRightKeyDown()) SelectNextLetter(1);
		else if(MyInput.DiferentialLeftKeyDown()) SelectNextLetter(-1);

		if(remainingLettersTransforms.Count > 0 || deleteArrayTransform.Count > 0)
		{
			if(MyInput.DiferentialDownKeyDown() && !lowerArray && !insideDeleteArray && remainingLettersTransforms.Count > 0)
			{
				selectionArray = remainingLettersTransforms;
				selectionLettersArray = remainingWcLetters;
				selectionSpacingArray = remainingLettersSpacing;
				selectionCentersArray = remainingLettersCenter;
				
				GotToSelected(scrambleLettersTransforms[scrambleIndex], false);
				scrambleIndex = TargetIndex(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), scrambleLettersTransforms[scrambleIndex], true);
				lowerArray = true;
				insideDeleteArray = false;
				GotToSelected(selectionArray[scrambleIndex], true);
			}
			else if(MyInput.DiferentialUpKeyDown() && lowerArray && wcCenters.Count > 0)
			{
				GotToSelected(remainingLettersTransforms[scrambleIndex], false);
				scrambleIndex = TargetIndex(scrambleLettersTransforms.ToArray(), wcHorizontalSpacing.ToArray(), remainingLettersTransforms[scrambleIndex], true);
				selectionArray		 = scrambleLettersTransforms;
				selectionLettersArray = wcLetters;
				selectionSpacingArray = wcHorizontalSpacing;
				selectionCentersArray = wcCenters;
				lowerArray = false;
				insideDeleteArray = false;
				GotToSelected(selectionArray[scrambleIndex], true);
			}
			else if(Menu.mMiniGame)
			{
				if(MyInput.DiferentialDownKeyDown() && lowerArray && !insideDeleteArray && deleteArrayTransform.Count > 0)
				{
					GotToSelected(remainingLettersTransforms[scrambleIndex], false);
					lowerArray = false;
					insideDeleteArray = true;

					selectionArray		 = deleteArrayTransform;
					selectionLettersArray = deleteLettersArray;
					selectionSpacingArray = deleteSpacingArray;
					selectionCentersArray = deleteCentersArray;
					scrambleIndex = TargetIndex(deleteArrayTransform.ToArray(), deleteSpacingArray.ToArray(), remainingLettersTransforms[scrambleIndex], true);
					GotToSelected(selectionArray[scrambleIndex], true);
				}
				else if(MyInput.DiferentialDownKeyDown() && !lowerArray && !insideDeleteArray && deleteArrayTransform.Count > 0)
				{
					GotToSelected(scrambleLettersTransforms[scrambleIndex], false);
					lowerArray = false;
					insideDeleteArray = true;

					selectionArray		 = deleteArrayTransform;
					selectionLettersArray = deleteLettersArray;
					selectionSpacingArray = deleteSpacingArray;
					selectionCentersArray = deleteCentersArray;

					scrambleIndex = TargetIndex(deleteArrayTransform.ToArray(), deleteSpacingArray.ToArray(), scrambleLettersTransforms[scrambleIndex], true);
					GotToSelected(selectionArray[scrambleIndex], true);
				}
				else if(MyInput.DiferentialUpKeyDown() && insideDeleteArray && !lowerArray && remainingLettersTransforms.Count > 0)
				{
					GotToSelected(deleteArrayTransform[scrambleIndex], false);
					lowerArray = true;
					insideDeleteArray = false;

					selectionArray		 = remainingLettersTransforms;
					selectionLettersArray = remainingWcLetters;
					selectionSpacingArray = remainingLettersSpacing;
					selectionCentersArray = remainingLettersCenter;
					scrambleIndex = TargetIndex(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), deleteArrayTransform[scrambleIndex], true);
					GotToSelected(selectionArray[scrambleIndex], true);
				}
				else if(MyInput.DiferentialUpKeyDown() && insideDeleteArray && !lowerArray && wcCenters.Count > 0 && remainingLettersTransforms.Count <= 0)
				{
					GotToSelected(deleteArrayTransform[scrambleIndex], false);
					lowerArray = false;
					insideDeleteArray = false;

					selectionArray		 = scrambleLettersTransforms;
					selectionLettersArray = wcLetters;
					selectionSpacingArray = wcHorizontalSpacing;
					selectionCentersArray = wcCenters;
					scrambleIndex = TargetIndex(scrambleLettersTransforms.ToArray(), wcHorizontalSpacing.ToArray(), deleteArrayTransform[scrambleIndex], true);
					GotToSelected(selectionArray[scrambleIndex], true);
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing on mobile. The key comes from the current row flags, so callers turn off the
	/// old highlight before they change lowerArray or insideDeleteArray.
	/// </summary>
	static void GotToSelected(Transform letter, bool condition) 
	{
		if(DeveloperCfg.IsMobile()) return;

		string key = "selected";

		if(lowerArray)
		{
			key = "remaining_selected";
			letter.GetChild(0).GetComponent<Animator>().SetBool("delete_selected", false);
		}
		else if(insideDeleteArray)
		{
			key = "delete_selected";
			letter.GetChild(0).GetComponent<Animator>().SetBool("remaining_selected", false);
		}

		letter.GetChild(0).GetComponent<Animator>().SetBool(key, condition); 
	}

	static void GoToWsUpperArray(Transform letter, bool condition) { letter.GetChild(0).GetComponent<Animator>().SetBool("wsUpperArray", condition); }
	
	static void SetupDragAnimations(Transform letter) { letter.GetChild(0).GetComponent<Animator>().SetBool("dragScramble", true); }
	
	/// <summary>
	/// Writes the grabbed flag for the current row only when it differs.
	/// </summary>
	void GoToGrabbed(Transform letter, bool condition) 
	{
		string key = "grabbed";

		Animator animator = letter.GetChild(0).GetComponent<Animator>();
		
		if(lowerArray)
		{
			key = "remaining_grabbed";
			animator.SetBool("delete_grabbed", false);
		}
		else if(insideDeleteArray)
		{
			key = "delete_grabbed";
			animator.SetBool("remaining_grabbed", false);
		}

		if(animator.GetBool(key) != condition)
		animator.SetBool(key, condition);
	}

	static void GotoFadeOut (Transform letter, bool condition) 
	{ 
		letter.GetChild(0).GetComponent<Animator>().SetBool("fade_out", condition); 

	}

	/// <summary>
	/// Input is read only once the selected tile has finished its lerp, so a move cannot start from
	/// a half-moved tile.
	/// </summary>
	void NormalScramble()
	{
		if(selectionArray == null || scrambleIndex >= selectionArray.Count) return;
		
		if(!selectionArray[scrambleIndex].GetComponent<WsLetter>().lerpingLetter)
		{
			if(MyInput.ActionKeyPressed()) 
			{
				SwitchLettersInArrays();
				GoToGrabbed(selectionArray[scrambleIndex], true);
				GotToSelected(selectionArray[scrambleIndex], true);
			}
			else 
			{
				SelectLetter();
				GoToGrabbed(selectionArray[scrambleIndex], false);
			}
		}
	}
	
	/// <summary>
	/// Runs each LateUpdate while scrambling: tiles other than the selected one lose every
	/// selection and grab flag, and the selected tile loses the flags for the rows it is not in.
	/// </summary>
	void FixAnimatiorProblem()
	{
		if(DeveloperCfg.IsMobile()) return;

		for(int i = 0; i < scrambleLetters.Count; i ++)
		{
			Animator letterAnimator = scrambleLetters[i].GetComponentInChildren<Animator>();
			if(scrambleLetters[i].transform != selectionArray[scrambleIndex])
			{
				letterAnimator.SetBool("grabbed", false);
				letterAnimator.SetBool("remaining_grabbed", false);
				letterAnimator.SetBool("delete_grabbed", false);
				letterAnimator.SetBool("selected", false);
				letterAnimator.SetBool("remaining_selected", false);
				letterAnimator.SetBool("delete_selected", false);
			}
			else if(lowerArray || insideDeleteArray)
			{
				letterAnimator.SetBool("selected", false);
				letterAnimator.SetBool("grabbed", false);
			}
			else
			{
				letterAnimator.SetBool("remaining_selected", false);
				letterAnimator.SetBool("remaining_grabbed", false);
			}
			letterAnimator.SetBool("fadeOut", false);
		}

		for(int i = 0; i < remainingLetters.Count; i ++)
		{
			Animator remainingLettersAnimator = remainingLetters[i].GetComponentInChildren<Animator>();

			if(remainingLetters[i].transform != selectionArray[scrambleIndex])
			{
				remainingLettersAnimator.SetBool("grabbed", false);
				remainingLettersAnimator.SetBool("remaining_grabbed", false);
				remainingLettersAnimator.SetBool("delete_grabbed", false);
				remainingLettersAnimator.SetBool("selected", false);
				remainingLettersAnimator.SetBool("remaining_selected", false);
				remainingLettersAnimator.SetBool("delete_selected", false);
			}
			else if(lowerArray || insideDeleteArray)
			{
				remainingLettersAnimator.SetBool("selected", false);
				remainingLettersAnimator.SetBool("grabbed", false);
			}
			else 
			{
				remainingLettersAnimator.SetBool("remaining_selected", false);
				remainingLettersAnimator.SetBool("remaining_grabbed", false);
			}
		}
	}
	
	/// <summary>
	/// Finds the held tile in the scramble or remaining row and sets lowerArray to match; 0 if it
	/// is in neither.
	/// </summary>
	int GetIndex()
	{
		int index = 0;
		
		if(scrambleLettersTransforms.Contains(selectedLetter))
		{
			index = scrambleLettersTransforms.IndexOf(selectedLetter);
			lowerArray = false;
		}
		else if(remainingLettersTransforms.Contains(selectedLetter))
		{
			index = remainingLettersTransforms.IndexOf(selectedLetter);
			lowerArray = true;
		}
		
		return index;
	}

	/// <summary>
	/// Point query under the touch on the reflection_letters layer; a tile tagged scramble_letter
	/// becomes the held tile.
	/// </summary>
	void CheckScrambleLetterHit(Vector2 touchPosition)
	{

        Transform hit = Physics2D.Raycast(scrambleCamera.ScreenToWorldPoint(touchPosition), Vector2.zero, 10f, (1 << LayerMask.NameToLayer("reflection_letters"))).transform;

		if(hit && hit.tag == "scramble_letter")
		{
			selectedLetter = hit;
			scrambleIndex = GetIndex();
			PlayPickUpLetterSound();
		}
	}

	/// <summary>
	/// Once the held tile is released, both rows are laid out again so it goes to its slot.
	/// </summary>
	void ResetSelectedLetter()
	{
		if(selectedLetter != null)
		{
			selectedLetter = null;
			
			SpaceOutArray(scrambleLettersTransforms.ToArray(), wcHorizontalSpacing.ToArray(), wcCenters.ToArray(), wordCenter.y, false);
			SpaceOutArray(remainingLettersTransforms.ToArray(), remainingLettersSpacing.ToArray(), remainingLettersCenter.ToArray(), wordCenter.y + scrambleAndRemainingSeparation, true);
		}
	}

	/// <summary>
	/// The held tile follows the finger one unit above it. Dropping its y below halfway between the
	/// rows moves it into the remaining row; raising it above that line moves it into the scramble
	/// row while that row is below the cap. For example, with a word centre y of 0 and a separation
	/// of -4, the line is at y -2.
	/// </summary>
	void DragLetters()
	{
		Vector3 tapPosition = wsCamera.gameObject.GetComponentInChildren<Camera>().ScreenToWorldPoint(MyInput.m_TouchJoyStick.GetTouchPosition(0, false));
        
		float fingerGap = 1f;
		
		tapPosition.z = 0.3f; //Bring letter on top on x axis
		tapPosition.y += fingerGap;
		selectedLetter.transform.position = tapPosition;
		
		if(tapPosition.y - fingerGap < wordCenter.y + scrambleAndRemainingSeparation / 2)
		{
			if(!remainingLettersTransforms.Contains(selectedLetter))
			{
				PutLetterIntoRemainingLettersArray();
				
				RemoveLetterFromScrambleLayers();
				
				if(scrambleIndex == scrambleLettersTransforms.Count) scrambleIndex--;
				scrambleIndex = GetIndex();
			}
		}
		else if(tapPosition.y - fingerGap >= wordCenter.y + scrambleAndRemainingSeparation / 2)
		{
			if(!scrambleLettersTransforms.Contains(selectedLetter) && scrambleLettersTransforms.Count < maxScrambleLetters)
			{
				selectionArray = scrambleLettersTransforms;
				
				int matchingIndex = TargetIndex(scrambleLettersTransforms.ToArray(), wcHorizontalSpacing.ToArray(), remainingLettersTransforms[scrambleIndex], false);
				
				PutLetterIntoScrambleArray(matchingIndex);
				
				RemoveLettersFromRemainingArrays();
				
				scrambleIndex = matchingIndex;
				scrambleIndex = GetIndex();
			}
		}
	}

	/// <summary>
	/// In the scramble row, dragging the tile past a neighbour's x swaps the two and re-lays the
	/// row.
	/// </summary>
	void ScrambleSelectedLetter()
	{
		if(!lowerArray)
		{
			if(scrambleIndex >= 0 && scrambleIndex < scrambleLettersTransforms.Count - 1 && selectedLetter.position.x >= scrambleLettersTransforms[scrambleIndex + 1].position.x)
			{
				SwitchLetters(1);
				SpaceOutArray(scrambleLettersTransforms.ToArray(), wcHorizontalSpacing.ToArray(), wcCenters.ToArray(), wordCenter.y, false);
			}
			else if(scrambleIndex <= scrambleLettersTransforms.Count - 1 && scrambleIndex > 0 && selectedLetter.position.x < scrambleLettersTransforms[scrambleIndex - 1].position.x)
			{
				SwitchLetters(-1);
				SpaceOutArray(scrambleLettersTransforms.ToArray(), wcHorizontalSpacing.ToArray(), wcCenters.ToArray(), wordCenter.y, false);
			}
		}
	}
	
	void TouchScramble()
	{
		if(m_DraggingLetter != null)
        {
			DragLetters();
			ScrambleSelectedLetter();
		}
	}

	public static void ShowInstructionButtons(bool condition)
	{
		for(int i = 0; i < buttonsInstructions.Length; i++) buttonsInstructions[i].SetBool("show", condition);
	}

	public static void ShowAcceptButton(bool condition)
	{
		if(buttonsInstructions[0].GetBool("show") != condition) 
			buttonsInstructions[0].SetBool("show", condition); 
	}

	public static void ShowButtonXTutorial(bool condition)
	{
		buttonX.SetBool("button_x_tutorial", condition);
	}
	
	public static void ActivateScramblerTutorial()
	{
		scramblerTutorialAnimator.gameObject.SetActive(true);
	}

	public static void DeactivateScramblerTutorialAnimation()
	{
		scramblerTutorialAnimator.SetBool("off", true);
	}

	public static void HideScramblerTutorialAnimation(bool condition)
	{
		scramblerTutorialAnimator.SetBool("hide", condition);
	}

	public static void RumbleGamePad()
	{
		byte[] rumbleData = new byte[12];
		
		for(int i = 0; i < rumbleData.Length; i++) rumbleData[i] = 0x00FF;
	}

	public static void ShowButtonX(bool condition, int scramblerUsedCount)
	{
		if(buttonX.GetBool("show") != condition)
		{
			buttonX.SetBool("show", condition);
		}
	}

	public static void TutorialPhaseAsSTart()
	{
		tutorialPhase = tutorialPhases.START;
	}

	public static bool TutorialPhaseIsSTart()
	{
		return tutorialPhase == tutorialPhases.START;
	}

	public static bool TutorialPhaseIsTutorialDone()
	{
		return tutorialPhase == tutorialPhases.TUTORIAL_DONE;
	}

	/// <summary>
	/// Sends the index to the canvas animator, then acts on the stored tutorialPhase rather than on
	/// the index passed in.
	/// </summary>
	public static void GoThroughScramblerTutorial(int tutorialIndex)
	{
		Debug.Log("tutPhase: " + tutorialIndex);
		wsCanvasAnimator.SetInteger("tutorialPhase", tutorialIndex);
		PlayToolTipSeenSound();

		switch (tutorialPhase)
		{
			case tutorialPhases.WS_HIGHLIGHT:
				buttonXMaster.GetChild(0).GetComponent<InputImageSwitcher>().enabled = false;
				SetInputSprites();
				Debug.Log("Use dPad");
				MobileManager.Instance.AllowTouchControl(true, true);

				EnableAllInstructionButtons(true);

				ShowButtonXTutorial(false);

				break;
			case tutorialPhases.LT_HIGHLIGHT:
				EnableAllInstructionButtons(true);
				break;
			case tutorialPhases.TUTORIAL_DONE:
				if (scrambleIndex < selectionArray.Count)
                {
					GotToSelected(selectionArray[scrambleIndex], true);
                }
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// The tutorial is solved when the scramble row spells "down" exactly, with four letters and
	/// case-sensitive.
	/// </summary>
	public static bool TutorialWordScrambled()
	{
		bool solutionAchieved = false;
		
		if(wcLetters.Count == 4) 
		{
			string scrambledWord = string.Empty;
			
			for(int i = 0; i < wcLetters.Count; i++) scrambledWord += wcLetters[i].thisLetter;
				
			if(scrambledWord.Equals("down"))
				solutionAchieved = true;
		}
		
		return solutionAchieved;
	}

	/// <summary>
	/// Starts the tooltip only if the canvas animator is not already playing the toolTip animation.
	/// </summary>
	public static void HighLightTutorialRegion()
	{
		SimpleAnimationEvents events = wsCanvasAnimator.gameObject.GetComponent<SimpleAnimationEvents>();
		
		if(events.GetAnimationName() != "toolTip")
		{
			wsCanvasAnimator.SetTrigger("ws_tooltip");
		}
	}

	/// <summary>
	/// The scrambler tutorial is reset only in chapter 0, outside the mini game, while a tutorial
	/// word is being checked.
	/// </summary>
	public static void ResetScramblerTutorial()
	{
		if((Menu.chapterNumber == 0) && (!Menu.mMiniGame) && checkingTutorialWord)
		{
			Menu.ScramblerTutorialDone(false);
		}
	}

	public static void SetFreezeAssetAnimator(Animator myAnimator)
	{
		if(freezeAssetAnimator != myAnimator)
		{
			freezeAssetAnimator = myAnimator;
		}
	}

	/// <summary>
	/// Sets the registered asset animator's speed after the delay; with none registered it does
	/// nothing.
	/// </summary>
	public static IEnumerator ActivateAssetAnimatorIn(float seconds, float speed)
	{
		yield return new WaitForSeconds(seconds);
		if(freezeAssetAnimator)
			freezeAssetAnimator.speed = speed;
	}

	/// <summary>
	/// Each sound helper plays the clip stored under its key on the cached Audio component.
	/// </summary>
	public static void PlayScrambleTutorialSound()
	{
		audioScript.PlayAudio_Source_Audio("0-0");
	}

	static void PlayActivateScramblerSound()
	{
		audioScript.PlayAudio_Source_Audio("0-1");
	}

	public static void PlayPassScrambleSound()
	{
		audioScript.PlayAudio_Source_Audio("0-2");
	}

	public static void PlayCancelScrambleSound()
	{
		audioScript.PlayAudio_Source_Audio("0-5");
	}

	void PlayPickUpLetterSound()
	{
		audioScript.PlayAudio_Source_Audio("0-3");
	}

	public void PlayDropLetterSound()
	{
		audioScript.PlayAudio_Source_Audio("0-4");
	}

	static void PlayToolTipSeenSound()
	{
		audioScript.PlayAudio_Source_Audio("0-6");
	}

	static void PlayMoveLetterSound()
	{
		audioScript.PlayAudio_Source_Audio("0-7");
	}
}
