/*
 * Coordinates the mobile touch layer of a scene: on-screen buttons call its public methods, which
 * set input flags such as the arrow states, open and close the main menu, hint menu, segment
 * selector, journal and reset menu, and drive the word scrambler tutorial. Start must run first,
 * because it caches the menu and d-pad children that most menu methods use; outside the credits
 * scene those lookups are required. Showing or hiding the play controls always goes through
 * SetUIVisible, which records a static visibility flag and then updates the buttons in the
 * SetPlayButtonsActive coroutine. Pausing is nested through a counter, and a shared isWaiting flag
 * debounces taps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Works as a scene singleton through the static Instance, which several methods use instead of
/// this.
/// </summary>
public class MobileManager : MonoBehaviour
{

    public QuotePanelManager quotePanelManager;
    public ChapterResultPanel chapterresult;

    public GameObject dPadButtons;
    public GameObject fixedJoysticks;
    public GameObject touchJoystick;


    public GameObject demoEndPanel;
    /// <summary>
    /// Forced to false in Awake and flipped by SetDemoVersion; when it is true together with
    /// demoEndReached, DeactivateMainmenu returns early and leaves the menu open.
    /// </summary>
    private bool isDemoVersion = false;
    public bool demoEndReached = false;
    public bool useDpad;

    /// <summary>
    /// Lets ConfirmWSTutorial treat its first press as a page turn and its second press as the end
    /// of the tutorial; Start sets it back to true.
    /// </summary>
    bool wsTutorialFirstScreen = true;

    public static MobileManager Instance;

    public bool isInCreditsScene;

    private Button soundButton;
    private Animator shareButtonAnimator;

    [Space(30)]
    public GameObject mainMenu;

    public Sprite chineseTitle;

    public Sprite soundOffSprite;
    public Sprite soundOnSprite;

    public Sprite liftSprite;
    public Sprite discardSprite;
    public Sprite actionSprite;
    public Sprite throwSprite;

    /// <summary>
    /// Start sets this to false; the setter is protected, so other classes can only read it.
    /// </summary>
    public bool actionButtonPressed { get; protected set; }
    /// <summary>
    /// True means the action button is drawn at 0.3 alpha and ToggleActionButton ignores presses;
    /// FadetoggleActionButton flips it.
    /// </summary>
    public bool actionButtonfaded = true;
    public bool actionButtonfadeAllowed = true;
    public bool scrambleButtonfaded = true;
    public bool isInWSTutorial;
    public GameObject shareButtonContainer;
    public GameObject wsTutorialSwipe;
    public GameObject secondWsTutorialText;
    public GameObject firstWsTutorialText;
    public GameObject loadingScreen;

    /// <summary>
    /// Only ResetShareButton reads this; when it is true, that method clears it and turns off the
    /// "Share_Active" animator bool.
    /// </summary>
    bool shareButtonActivated = false;

    public bool resetHintMenuAfterNextClose;

    public GameObject hintFinger;
    public WordScramblerUI wsUI;
    public GameObject allPlayButtons;

    public GameObject fpsCounter;

    public Game_Stats_Manager gameStatsManager;

    /// <summary>
    /// The first instance claims Instance; any later one destroys its whole GameObject, so the
    /// first instance keeps control.
    /// </summary>
    private void Awake()
    {

        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        // Set on every Awake, so a demo state turned on earlier through SetDemoVersion does not
        // carry over to a newly created manager.
        isDemoVersion = false;

    }

    public bool IsDemoVersion()
    {

        return isDemoVersion;

    }


    /// <summary>
    /// Sends a synthetic pointer-up event to the Joystick_Touchspace child so a virtual stick held
    /// during a pause or cinematic lets go; ResumeGameFromPause, ResetPause and
    /// SetPlayButtonsActiveFromCinematic all call it.
    /// </summary>
    public void ResetJoystickTouch()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        if (eventData != null && fixedJoysticks.transform.Find("Joystick_Touchspace").gameObject != null)
        {
            ExecuteEvents.Execute(fixedJoysticks.transform.Find("Joystick_Touchspace").gameObject, eventData, ExecuteEvents.pointerUpHandler);
        }
    }

    /// <summary>
    /// Recenters the TouchJoystick by clearing its action state and origin. When resetMoveButtons
    /// is true it also clears the four d-pad flags, so no direction stays latched after a menu or
    /// mode change.
    /// </summary>
    public void AllowTouchControl(bool condition, bool resetMoveButtons)
    {
        touchJoystick.GetComponent<TouchJoystick>().ResetActionVar();
        touchJoystick.GetComponent<TouchJoystick>().ResetOrigin();
        if (resetMoveButtons)
        {
            leftArrow = false;
            rightArrow = false;
            upArrow = false;
            downArrow = false;
        }
    }

    /// <summary>
    /// Runs after every Update, so rightArrowHit and leftArrowHit stay true only until the end of
    /// the frame in which they were set, which makes them one-frame press events.
    /// </summary>
    private void LateUpdate()
    {
        rightArrowHit = false;
        leftArrowHit = false;
    }

    /// <summary>
    /// Resets the input and tutorial flags, then fetches the sibling components before anything
    /// uses them.
    /// </summary>
    void Start()
    {

        isInDebugMode = false;
        demoEndReached = false;
        debugTouchCounter = 0;
        ResetValues();
        isWaiting = false;
        wsTutorialFirstScreen = true;
        actionButtonPressed = false;

        // The saved volume is read here so the sound button sprite below can match it; a value of
        // 0 means muted.
        float soundValue = SaveGameWrapper.getInstance().GetFloat("volume");

        chapterresult = GetComponent<ChapterResultPanel>();
        quotePanelManager = GetComponent<QuotePanelManager>();
        gameStatsManager = GetComponent<Game_Stats_Manager>();
        if (useDpad)
            AllowTouchControl(false, true);

        // The credits scene has no menu or d-pad hierarchy, so these Find lookups are skipped
        // there and the cached fields stay unassigned.
        if (!isInCreditsScene)
        {
            upArrowImg = dPadButtons.transform.Find("Up").gameObject.GetComponent<Image>();
            downArrowImg = dPadButtons.transform.Find("Down").gameObject.GetComponent<Image>();
            resetMenu = mainMenu.transform.Find("ResetMenu").gameObject;
            mainmenuButtons = mainMenu.transform.Find("MainMenuButtons").gameObject;
            soundButton = mainmenuButtons.transform.Find("Sound").GetComponent<Button>();
            shareButtonAnimator = mainmenuButtons.transform.Find("Share").GetComponentInChildren<Animator>();
            segmentSelector = mainMenu.transform.Find("SegmentSelector").gameObject;
            segmentName = segmentSelector.transform.Find("SegmentChapter").GetComponent<Text>();
            segmentText = segmentSelector.transform.Find("SegmentCounter").GetComponent<Text>();
            foundQuotations = segmentSelector.transform.Find("FoundQuotations").GetComponent<Text>();
            segmentSelector.SetActive(false);

            soundButton.image.sprite = (soundValue == 0f) ? soundOffSprite : soundOnSprite;
        }

        // The prologue's first segment starts with the fixed joysticks hidden;
        // SetPlayButtonsActive also leaves them alone at segment index 0.
        if (Menu.chapterNumber == (int) Menu.ChapterIndex.Prologue && Menu.segmentNumber == 0)
            fixedJoysticks.SetActive(false);

        // Below segment index 6 the scramble button starts hidden and the scrambler tutorial
        // counts as not yet done; SetPlayButtonsActive later marks it done once the index is above
        // 5.
        if (!isInCreditsScene && Menu.Instance && Menu.Instance.ActualSegmentIndex() < 6)
        {
            SetButtonActive(scrambleButton, false);
            wsTutorialDone = false;
        }

        if (!isInCreditsScene && LanguageManager.GetInstance().isChinese())
        {
            SwitchToChineseGraphics();
        }
    }

    /// <summary>
    /// Freezes time by setting Time.timeScale directly, without touching pauseIndex, and disables
    /// the menu button so the player cannot leave the demo-end panel through the menu.
    /// </summary>
    public void ActivateDemoEndPanel()
    {
        Time.timeScale = 0f;
        demoEndPanel.SetActive(true);
        menuButton.enabled = false;
    }

    public void EndDemoPanelButton()
    {
        ActivateMainMenu();
    }


    /// <summary>
    /// If a scramble is running, it is cancelled on the hero and the touch controls are recentered.
    /// Then the scrambler object is deactivated and reactivated in every case, which runs the
    /// disable and enable callbacks of its components.
    /// </summary>
    private void ResetWordscramblerIfActive()
    {
        if (WordScrambler.mScramblerActive)
        {
            Debug.Log("Resetting Wordscrambler");
            World.hero.GetComponent<HeroController>().CancelScramble();
            Instance.AllowTouchControl(false, true);
        }

        WordScrambler.mInstanceMe.gameObject.SetActive(false);
        WordScrambler.mInstanceMe.gameObject.SetActive(true);
    }

    /// <summary>
    /// Toggles the flag rather than setting it, so two calls return it to its previous value.
    /// </summary>
    public void SetDemoVersion()
    {

        isDemoVersion = !isDemoVersion;

    }

    /// <summary>
    /// Flips children 1 through 6 of the object named Debug_Button_Activator, leaving child 0 as it
    /// is. GameObject.Find only returns active objects, so that parent must be active.
    /// </summary>
    public void ToggleDebugButtons()
    {
        var touchButtons = GameObject.Find("Debug_Button_Activator");
        touchButtons.transform.GetChild(1).gameObject.SetActive(!touchButtons.transform.GetChild(1).gameObject.activeInHierarchy);
        touchButtons.transform.GetChild(2).gameObject.SetActive(!touchButtons.transform.GetChild(2).gameObject.activeInHierarchy);
        touchButtons.transform.GetChild(3).gameObject.SetActive(!touchButtons.transform.GetChild(3).gameObject.activeInHierarchy);
        touchButtons.transform.GetChild(4).gameObject.SetActive(!touchButtons.transform.GetChild(4).gameObject.activeInHierarchy);
        touchButtons.transform.GetChild(5).gameObject.SetActive(!touchButtons.transform.GetChild(5).gameObject.activeInHierarchy);
        touchButtons.transform.GetChild(6).gameObject.SetActive(!touchButtons.transform.GetChild(6).gameObject.activeInHierarchy);
    }

    /// <summary>
    /// Returns true only while the up arrow flag is set and the second action button shows the
    /// throw sprite. UpArrowDown clears the flag 0.2 s after a press, so this window is short.
    /// </summary>
    public bool ThrowAllowed()
    {
        var throwAllowed = false;
        if (upArrow && actionButton2.sprite == throwSprite)
            throwAllowed = true;
        else
            throwAllowed = false;
        Debug.Log("Allowed: " + throwAllowed);
        return throwAllowed;
    }

    /// <summary>
    /// Sets the alpha to 1 or 0.3 and sets the sibling TouchArea's raycastTarget to match, so a
    /// dimmed button also stops receiving touches.
    /// </summary>
    public void ActivateAction2Button(bool condition)
    {
        var color = actionButton2.color;

        Debug.Log("Activate Action 2: " + condition);

        if (condition)
            color.a = 1f;
        else
            color.a = 0.3f;

        actionButton2.color = color;
        actionButton2.transform.parent.Find("TouchArea").GetComponent<Image>().raycastTarget = condition;
    }
    #region ControllerInputUpDown

    /// <summary>
    /// The plain arrow flags mean "held", while the Hit flags mean "pressed this frame". A Hit flag
    /// is only set when the matching WasReleased flag shows the button was up before the press.
    /// </summary>
    public bool rightArrow;
    [HideInInspector]
    public bool rightArrowHit;
    private bool rightWasReleased = true;
    public bool leftArrow;
    [HideInInspector]
    public bool leftArrowHit;
    private bool leftWasreleased = true;
    public bool upArrow;
    public bool downArrow;
    private Image upArrowImg;
    private Image downArrowImg;

    /// <summary>
    /// Example: Down, Down, Up, Down sets rightArrowHit on the first and third Down only, because
    /// the second Down arrives while rightWasReleased is still false.
    /// </summary>
    public void RightArrowDown()
    {
        rightArrow = true;
        if (rightWasReleased)
            rightArrowHit = true;
        rightWasReleased = false;
    }

    public void RightArrowUp()
    {
        rightArrow = false;
        rightWasReleased = true;
    }

    public void LeftArrowDown()
    {
        leftArrow = true;
        if (leftWasreleased)
            leftArrowHit = true;
        leftWasreleased = false;
    }

    public void LeftArrowUp()
    {
        leftArrow = false;
        leftWasreleased = true;
    }

    /// <summary>
    /// Starts a throw when the second action button shows the throw sprite. The up flag then clears
    /// itself after a delay, so up works as a short pulse even if the button is held.
    /// </summary>
    public void UpArrowDown()
    {
        upArrow = true;
        if (actionButton2.sprite == throwSprite)
        {
            World.myHeroController.StartThrowLetter(false);
        }
        StartCoroutine(UpArrowUpAtEndOfFrame());
    }

    /// <summary>
    /// Waits 0.2 s of scaled time, so while Time.timeScale is 0 the up flag stays set until the
    /// game resumes.
    /// </summary>
    IEnumerator UpArrowUpAtEndOfFrame()
    {
        yield return new WaitForSeconds(.2f);
        upArrow = false;
    }

    public void UpArrowUp()
    {
        upArrow = false;
    }

    public void DownArrowDown()
    {
        downArrow = true;
    }

    public void DownArrowUp()
    {
        downArrow = false;
    }

    /// <summary>
    /// Flips the counter based on activeInHierarchy; if a parent is inactive, that value reads
    /// false and every call sets the counter active.
    /// </summary>
    public void ShowFPSToggle()
    {
       
        fpsCounter.SetActive(!fpsCounter.activeInHierarchy);
    }

    #endregion

    #region HintMenu

    /// <summary>
    /// Set while the hint menu is open; ActivateScrambleButton refuses to start the scrambler while
    /// it is true.
    /// </summary>
    private bool hintMenuIsActive = false;

    private bool wordScramblerIsActive = false;

    public GameObject hintMenu;

    /// <summary>
    /// Ignored while the word scrambler is running. Otherwise it opens the menu, hides the play
    /// controls and adds one pause level, which ConfirmHintTutorial, DeactivateHintMenu or
    /// DeactivateHintTutorial must later undo.
    /// </summary>
    public void ActivateHintMenu()
    {
        Debug.Log("Segment: " + Menu.Instance.ActualSegmentIndex());
        if (WordScrambler.mScramblerActive)
        {
            Debug.Log("Scrambler active");
            return;
        }

        // At segment index 2 the menu opens in its tutorial state, and the hint finger animation
        // and object are stopped so they do not stay over the menu.
        if (Menu.Instance.ActualSegmentIndex() == 2)
        {
            Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.tutorial);
            GetComponent<Animator>().SetTrigger("Stop_HintFinger");
            var fingerShow = GameObject.Find("Tutorial_Hint_Finger");
            // GameObject.Find returns null when the finger object is already inactive, so the null
            // check covers a repeat visit.
            if (fingerShow != null)
                fingerShow.SetActive(false);
        }
        hintMenu.SetActive(true);
        SetUIVisible(false);
        hintMenuIsActive = true;
        PauseGame();
    }

    /// <summary>
    /// Clears the timed watch-ad screen flag. When the saved "purchased" value is 0, hint menu
    /// child 2 is shown and child 3 hidden.
    /// </summary>
    public void ResetHintMenu()
    {
        Hint_Menu.Instance.isInTimedWatchAdScreen = false;

        if (SaveGameWrapper.getInstance().GetInt("purchased") == 0)
        {
            Instance.hintMenu.transform.GetChild(2).gameObject.SetActive(true);
            Instance.hintMenu.transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restores child 0 and hides child 2 for the next opening, then closes the menu and removes
    /// one pause level.
    /// </summary>
    public void ConfirmHintTutorial()
    {
        hintMenu.transform.GetChild(0).gameObject.SetActive(true);
        hintMenu.transform.GetChild(2).gameObject.SetActive(false);
        hintMenu.SetActive(false);
        hintMenuIsActive = false;
        SetUIVisible(true);
        ResumeGameFromPause();
    }

    /// <summary>
    /// Both branches close the menu, return it to the AdQuestion state and remove one pause level.
    /// Coming from the timed ad screen also records adWatched and hides the hint button. The
    /// death-ad flag is cleared in every case.
    /// </summary>
    public void DeactivateHintMenu()
    {
        if (Hint_Menu.Instance.isInTimedWatchAdScreen)
        {
            Hint_Menu.Instance.isInTimedWatchAdScreen = false;
            SetUIVisible(true);
            hintMenu.SetActive(false);
            hintMenuIsActive = false;
            Hint_Menu.Instance.adWatched = true;
            Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.AdQuestion);
            HideHintButtonAnim();
            ResumeGameFromPause();
        }
        else
        {
            SetUIVisible(true);
            hintMenu.SetActive(false);
            hintMenuIsActive = false;
            Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.AdQuestion);
            ResumeGameFromPause();
        }
        Hint_Menu.Instance.isInDeathWatchAdScreen = false;
    }

    /// <summary>
    /// Unlike DeactivateHintMenu, this uses ResetPause, which zeroes the pause counter no matter
    /// how many other pauses are still open.
    /// </summary>
    public void DeactivateHintTutorial()
    {

        SetUIVisible(true);
        hintMenu.SetActive(false);
        hintMenuIsActive = false;
        Hint_Menu.Instance.SetHintMenu(Hint_Menu.HintState.AdQuestion);
        ResetPause();

    }

    /// <summary>
    /// The state names these triggers enter are the ones SetPlayButtonsActive checks before it
    /// toggles the hint button.
    /// </summary>
    public void ShowHintButtonAnim()
    {
        this.transform.FindDeepChild("Hint_Button").GetComponent<Animator>().SetTrigger("Show_Hint_Button");
    }

    /// <summary>
    /// Adds one pause level while the finger animation plays; the segment-2 branch of
    /// ActivateHintMenu stops it again.
    /// </summary>
    public void ShowHintTutorialAnim()
    {
        Debug.Log("Show Hint tutorial anim");
        PauseGame();
        GetComponent<Animator>().SetTrigger("Start_HintFinger");
    }

    public void HideHintButtonAnim()
    {
        this.transform.FindDeepChild("Hint_Button").GetComponent<Animator>().SetTrigger("Hide_Hint_Button");
    }
    #endregion

    #region Sound

    /// <summary>
    /// Flips the saved volume between 0 and 1, treating any nonzero value as on (0.5 becomes 0),
    /// applies it to AudioListener.volume, and blocks repeat taps for 0.5 s.
    /// </summary>
    public void SoundToggle()
    {
        if (!isWaiting)
        {
            float soundValue = (SaveGameWrapper.getInstance().GetFloat("volume") == 0f) ? 1f : 0f;
            SaveGameWrapper.getInstance().SetFloat("volume", soundValue);
            soundButton.image.sprite = (soundValue == 0f) ? soundOffSprite : soundOnSprite;
            AudioListener.volume = soundValue;

            StartCoroutine(InputDelay());
        }
    }

    /// <summary>
    /// A missing "volume" key shows the on sprite, as does any positive value. ActivateMainMenu
    /// calls this so the icon matches the saved setting.
    /// </summary>
    public void UpdateSoundButton()
    {
        if (SaveGameWrapper.getInstance().HasKey("volume") == true)
        {
            if (SaveGameWrapper.getInstance().GetFloat("volume") > 0f)
            {
                soundButton.image.sprite = soundOnSprite;
            }
            else
            {
                soundButton.image.sprite = soundOffSprite;
            }
        }
        else
        {
            soundButton.image.sprite = soundOnSprite;
        }
    }
    #endregion

    #region Share
    /// <summary>
    /// Hands a Facebook share request to SDKBridge, wrapped in an AndroidJavaRunnable passed under
    /// the name runOnUiThread; the result callback only logs.
    /// </summary>
    public void Share()
    {
        Debug.Log("Share Button pressed");
        Debug.Log("call on runOnUiThread");
        SDKBridge.jo.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            SDKBridge.ShareWithFb("http://wwww.baidu.com", null, result =>
            {
                Debug.Log("Shared with Facebook: " + result);

            });

        }));
    }

    public void RateUs()
    {
        Debug.Log("Rate Us called");
        SDKBridge.RateUs();
    }

    #endregion

    #region WSTutorial

    /// <summary>
    /// The first press swaps the tutorial text. The second press ends the scrambler tutorial: it
    /// stops the overlay animation, lets the joystick use the full screen, frees the hero's
    /// movement and physics, forces idle, clears the static tutorial flags and re-enables the up
    /// arrow.
    /// </summary>
    public void ConfirmWSTutorial()
    {
        if (wsTutorialFirstScreen)
        {
            wsTutorialFirstScreen = false;
            secondWsTutorialText.SetActive(true);
            firstWsTutorialText.SetActive(false);
        }
        else
        {
            Debug.Log("Confirm WS Tutorial");
            GetComponent<Animator>().SetBool("Start_WS_Swipe_and_Overlay", false);
            TouchJoystick.m_CheckOnlyLeftSide = false;
            isInWSTutorial = false;
            wsTutorialDone = true;
            useDpad = false;
            HeroController hero = World.myHeroController;
            hero.blockMovent = false;
            hero.brakeHeroSpeed = false;
            hero.GetComponent<Rigidbody2D>().isKinematic = false;
            hero.animator.SetTrigger("forceIdle");

            hero.heroEvents.ResetAllEasterEggBlocks();
            HeroController.inScrambleTutorialCinematic = false;
            Menu.wordScramblerTutButtonTextShownDone = true;
            World.myHeroController.isInWordScramblerTutorial = false;
            Instance.SetUpArrorActive(true);
            // Re-enables the camera-focus trigger that stays disabled during the tutorial. The
            // lookup is by exact name and only finds the object while it is active.
            GameObject.Find("Trigger_5_ChangeCameraFocusToHero_ActivateLater").GetComponent<BoxCollider2D>().enabled = true;
            Debug.Log("scrambler tutorial ended");
        }
    }

    #endregion

    #region Script

    /// <summary>
    /// Starting the coroutine by its string name works because InputDelay is declared in this
    /// class; during the 0.5 s delay, further share taps are dropped.
    /// </summary>
    public void ShareButtonPress()
    {
        if (!isWaiting)
        {
            Share();
            StartCoroutine("InputDelay");
        }
    }

    #region InputDelay

    /// <summary>
    /// Shared debounce flag, set by InputDelay and CustomInputDelay and checked by the sound,
    /// share, jump and action handlers. If the two delays overlap, whichever ends first clears it
    /// for both.
    /// </summary>
    bool isWaiting = false;


    /// <summary>
    /// Uses real time, so the delay still ends while menus have Time.timeScale at 0.
    /// </summary>
    IEnumerator InputDelay()
    {
        isWaiting = true;
        yield return new WaitForSecondsRealtime(.5f);
        isWaiting = false;
    }
    #endregion

    #region Credits

    public void LoginToUBee()
    {

    }

    public void ShareOnFacebook()
    {

    }

    public void ShareOnTwitter()
    {

    }

    /// <summary>
    /// Delegates the restart to the HoperEvents component on the named cinematic object, which must
    /// exist and be active.
    /// </summary>
    public void RestartGameAftercredits()
    {
        Debug.Log("Credits Restart");
        GameObject.Find("fenrir_showdown_cinematic_animation").GetComponent<HoperEvents>().RestartDuringCredits();
    }

    #endregion

    #region Main
    /// <summary>
    /// Start fills resetMenu and mainmenuButtons from children of mainMenu.
    /// </summary>
    public GameObject resetMenu;
    private GameObject mainmenuButtons;
    #endregion

    #region SegmentSelector

    private GameObject segmentSelector;
    private Text segmentName;
    private Text foundQuotations;
    private Text segmentText;
    [SerializeField]
    public GameObject journal;

    /// <summary>
    /// Shows the chapter name and a "found / total" quotation count, for example "3 / 10", both
    /// taken from QuotationManager for chapterIndex.
    /// </summary>
    public void SetChapterText(string name, int chapterIndex)
    {
        segmentName.text = "" + name;
        foundQuotations.text = "" + QuotationManager.GetNumberOfQuotationsFoundForChapter(chapterIndex) + " / " + QuotationManager.GetNumberOfQuotationsForChapter(chapterIndex);
    }

    /// <summary>
    /// Only the index is shown, for example segmentIndex 4 gives "Level: 4".
    /// </summary>
    public void SetSegmentText(string name, int segmentIndex)
    {
        segmentText.text = "Level: " + segmentIndex;
    }

    public void SwitchToChineseGraphics()
    {
        mainmenuButtons.transform.Find("Title_Image").GetComponent<Image>().sprite = chineseTitle;
    }
    #endregion

    /// <summary>
    /// Swaps the main menu buttons for the selector, clears any active share state and tells Menu
    /// to open its chapter view. ExitSegmentSelector undoes these UI changes.
    /// </summary>
    public void ActivateSegmentSelector()
    {
        ResetShareButton();
        backImg.enabled = false;
        isInSegmentSelector = true;
        Menu.Instance.ActivateMenu(true, false);
        mainmenuButtons.SetActive(false);
        segmentSelector.SetActive(true);
        Debug.Log("Menu segmentsAchieved: " + Menu.Instance.segmentsAchieved + " SegmentnUmber: " + Menu.Instance.ActualSegmentIndex());
        Menu.Instance.TouchChapterButtonClicked();
        Menu.Instance.segmentPositionSet = false;
    }

    /// <summary>
    /// The journal is activated before RefreshJournalText runs, so its text is filled in once it is
    /// on screen.
    /// </summary>
    public void ActivateJournal()
    {
        ResetShareButton();
        backImg.enabled = false;
        Menu.Instance.ActivateMenu(false, true);
        mainmenuButtons.SetActive(false);
        journal.SetActive(true);
        journal.GetComponent<JournalManagerNew>().RefreshJournalText();

    }

    /// <summary>
    /// Clears the scrambler and display camera, closes the selector without resetting Menu and
    /// closes the main menu, then loads the chosen segment. ResetPause at the end zeroes any pause
    /// levels still open.
    /// </summary>
    public void SelectSegment()
    {
        ResetWordscramblerIfActive();
        if (HeroController.heroIsUsingDisplay)
            DisplayCamera.EnableCamera(false, 0, true);
        ExitSegmentSelector(false, false);
        DeactivateMainmenu();

        Menu.Instance.TouchMiddleButtonClicked();

        ResetHintMenu();
        SetUIVisible(true);
        ResetPause();
    }

    #region DPadButtons
    /// <summary>
    /// Child 1 of the up arrow image is its touch target. Active means alpha 0.8 with touches
    /// accepted; inactive means alpha 0.2 with touches ignored.
    /// </summary>
    public void SetUpArrorActive(bool condition)
    {
        upArrowImg.transform.GetChild(1).GetComponent<Image>().raycastTarget = condition;
        if (condition)
        {
            var upColor = upArrowImg.color;
            upColor.a = (0.8f);
            upArrowImg.color = upColor;
        }
        else
        {
            var upColor1 = upArrowImg.color;
            upColor1.a = (0.2f);
            upArrowImg.color = upColor1;
        }
    }

    /// <summary>
    /// Completes the quote's text display first so the screenshot shows the whole quote, then
    /// starts the ScreenshotNow coroutine, which needs that component on this object.
    /// </summary>
    public void ShareQuoteScreenshot()
    {
        if (!isWaiting)
        {
            if (quotePanelManager != null)
            {

                quotePanelManager.CompleteTextImmediately();
            }

            StartCoroutine(GetComponent<ScreenshotNow>().ShareQuoteScreenshot());

            StartCoroutine("InputDelay");
        }
    }

    /// <summary>
    /// Same screenshot coroutine as ShareQuoteScreenshot, but without completing any quote text
    /// first.
    /// </summary>
    public void ShareEndOfChapterScreenshot()
    {
        if (!isWaiting)
        {
            StartCoroutine(GetComponent<ScreenshotNow>().ShareQuoteScreenshot());
            StartCoroutine("InputDelay");
        }
    }

    public void SetDownArrorActive(bool condition)
    {
        Debug.Log("Setting down Arrow: " + condition);
        downArrowImg.transform.GetChild(1).GetComponent<Image>().raycastTarget = condition;
        if (condition)
        {
            var downColor = downArrowImg.color;
            downColor.a = (0.8f);
            downArrowImg.color = downColor;
        }
        else
        {
            var downColor = downArrowImg.color;
            downColor.a = (0.2f);
            downArrowImg.color = downColor;
        }
    }
    #endregion

    [Space(30)]
    public bool jumpButtonfaded;
    public bool isInSegmentSelector;
    public bool blockedInTutorial;
    /// <summary>
    /// Once true, SetPlayButtonsActive lets the scramble button follow the visibility request
    /// instead of keeping it hidden.
    /// </summary>
    public bool wsTutorialDone;

    /// <summary>
    /// Each button Image's parent has a "TouchArea" child whose raycastTarget decides whether that
    /// button receives touches.
    /// </summary>
    [Space(30)]
    public Image actionButton;
    public Image actionButton2;
    public Image scrambleButton;
    public Image jumpButton;
    public Image menuButton;
    public Image backImg;
    public Image hintImg;

    bool joystickFaded = false;

    public void SetJumpButtonActive()
    {
        jumpButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Releases any held joystick at once, then updates the controls after timeToWait seconds of
    /// scaled time.
    /// </summary>
    public void SetPlayButtonsActiveFromCinematic(bool condition, float timeToWait)
    {
        Debug.Log("SetPlayActive triggered from Cinematic.");

        if (!Instance)
            return;
        Instance.ResetJoystickTouch();
        StartCoroutine(SetPlayButtonsActive(condition, timeToWait));
    }

    /// <summary>
    /// Applies a visibility request to every play control after the delay. It clears all arrow
    /// flags, limits the joystick to the left side unless the scrambler tutorial is running, gates
    /// each button on the hero's progress and defers the hint button while its animation is in
    /// progress.
    /// </summary>
    IEnumerator SetPlayButtonsActive(bool condition, float time)
    {
        yield return new WaitForSeconds(time);
        rightArrow = false;
        leftArrow = false;
        upArrow = false;
        downArrow = false;
        Debug.Log("Setting checkleft to: " + condition);

        if (Instance.isInWSTutorial) TouchJoystick.m_CheckOnlyLeftSide = true;
        else TouchJoystick.m_CheckOnlyLeftSide = condition;

        // The action buttons and the scramble button are only offered once the hero is complete;
        // otherwise all three stay hidden whatever the request.
        if (World.hero && World.hero.GetComponent<HeroController>() && World.hero.GetComponent<HeroController>().heroComplete)
        {
            actionButton.transform.parent.gameObject.SetActive(condition);
            actionButton2.transform.parent.gameObject.SetActive(condition);
            if (Menu.Instance.ActualSegmentIndex() > 5) wsTutorialDone = true;
            Debug.Log("Leva scramblerbutton off. Segment: " + Menu.Instance.ActualSegmentIndex() + " wsDone: " + wsTutorialDone + " condition: " + condition + " in WS Tut: " + isInWSTutorial);
            // Example: at segment 4 with the tutorial not done, the scramble button stays hidden
            // even when condition is true. At segment 6, the line above has already set
            // wsTutorialDone, so the button follows condition.
            if (Menu.Instance.ActualSegmentIndex() <= 6 && !isInWSTutorial && !wsTutorialDone)
            {
                Debug.Log("setting scramble button false. isInWSTutorial: " + isInWSTutorial + " wsTutorialDone: " + wsTutorialDone);
                SetButtonActive(scrambleButton, false);
            }
            else
            {
                Debug.Log("Setting scamble Button to: " + condition);
                SetButtonActive(scrambleButton, condition);
            }
        }
        else
        {
            actionButton.transform.parent.gameObject.SetActive(false);
            actionButton2.transform.parent.gameObject.SetActive(false);
            SetButtonActive(scrambleButton, false);
        }

        // The jump button appears once the hero has body, head and feet or is complete.
        if (World.hero && World.hero.GetComponent<HeroController>() &&
            ((World.hero && World.hero.GetComponent<HeroController>().bodyHeadAndFeet) || (World.hero && World.hero.GetComponent<HeroController>().heroComplete)))
            jumpButton.transform.parent.gameObject.SetActive(condition);
        else
            jumpButton.transform.parent.gameObject.SetActive(false);

        // At segment index 0 the fixed joysticks keep their current state, so the prologue start
        // stays without a d-pad.
        if (Menu.Instance.ActualSegmentIndex() == 0)
            Debug.Log("Leave dPad off. Actual Segment: " + Menu.Instance.ActualSegmentIndex());
        else
            fixedJoysticks.SetActive(condition);

        var hintAnimator = hintImg.GetComponent<Animator>();
        // When the hint animator's current state disagrees with the button's raycastTarget, the
        // active change waits 0.8 s so the running show or hide animation is not cut off.
        if (hintAnimator.GetCurrentAnimatorStateInfo(0).IsName("Show_Hint_Button") && hintImg.raycastTarget == false ||
           (hintAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hide_Hint_Button") && hintImg.raycastTarget))
        {
            StartCoroutine(DelayedHintButtonChanger(condition));
        }
        else
        {
            hintImg.gameObject.SetActive(condition);
        }
    }

    /// <summary>
    /// Waits in scaled time, so the change is held back while the game is paused.
    /// </summary>
    IEnumerator DelayedHintButtonChanger(bool condition)
    {
        Debug.Log("Delayed Hint Button");
        yield return new WaitForSeconds(.8f);
        hintImg.gameObject.SetActive(condition);
    }


    /// <summary>
    /// Hides the Image and disables touches on its sibling TouchArea, but the GameObject stays
    /// active.
    /// </summary>
    public void SetButtonActive(Image img, bool condition)
    {
        img.enabled = condition;
        img.transform.parent.Find("TouchArea").gameObject.GetComponent<Image>().raycastTarget = condition;
    }

    /// <summary>
    /// A one-argument call resolves to this overload under C# rules, so resetValue is always true
    /// here and Menu.ActivateMenu(false, true) runs.
    /// </summary>
    public void ExitSegmentSelector(bool resetSegmentIndex)
    {
        ExitSegmentSelector(resetSegmentIndex, true);
    }

    /// <summary>
    /// resetSegmentIndex only affects the log. Callers pass resetValue false to close the selector
    /// without resetting Menu, as SelectSegment and RetryPressed do before starting play.
    /// </summary>
    public void ExitSegmentSelector(bool resetSegmentIndex, bool resetValue = false)
    {
        if (resetSegmentIndex)
            Debug.Log("ExitSegmentSelector segmentNumber becomes: " + Menu.Instance.lastSavedSegmentNumber);
        isInSegmentSelector = false;
        backImg.enabled = true;

        if (resetValue)
            Menu.Instance.ActivateMenu(false, resetValue);

        mainmenuButtons.SetActive(true);
        segmentSelector.SetActive(false);
        journal.SetActive(false);
    }

    public void ResetValues()
    {
        upArrow = false;
        downArrow = false;
        leftArrow = false;
        rightArrow = false;
    }

    /// <summary>
    /// Same UI reset as leaving the segment selector with a menu reset, but isInSegmentSelector is
    /// left unchanged.
    /// </summary>
    public void ExitJournal()
    {
        backImg.enabled = true;
        Menu.Instance.ActivateMenu(false, true);
        mainmenuButtons.SetActive(true);
        segmentSelector.SetActive(false);
        journal.SetActive(false);
    }

    /// <summary>
    /// Shows the action button but marks it faded, so ToggleActionButton ignores presses until
    /// FadetoggleActionButton sets it back.
    /// </summary>
    public void ShowActionButton()
    {
        actionButton.transform.parent.gameObject.SetActive(true);
        actionButtonfaded = true;
    }

    /// <summary>
    /// Hides the play buttons, recenters touch input, adds one pause level and shows the menu. It
    /// disables the Camera on the menu's parent and lets the joystick use the full screen;
    /// DeactivateMainmenu reverses each step.
    /// </summary>
    public void ActivateMainMenu()
    {
        Debug.Log("Activate main menu");
        allPlayButtons.SetActive(false);
        Instance.AllowTouchControl(true, true);
        PauseGame();
        mainMenu.SetActive(true);
        backImg.enabled = true;
        mainMenu.transform.parent.GetComponent<Camera>().enabled = false;
        TouchJoystick.m_CheckOnlyLeftSide = false;
        UpdateSoundButton();
    }

    public bool isInDebugMode;

    /// <summary>
    /// The left-side restriction is set before the demo check, so it applies even when demo end
    /// keeps the menu open and the game paused.
    /// </summary>
    public void DeactivateMainmenu()
    {
        TouchJoystick.m_CheckOnlyLeftSide = true;
        if (isDemoVersion && demoEndReached)
            return;
        allPlayButtons.SetActive(true);

        // In normal play, touch control is recentered with the d-pad cleared. While the hero is
        // scrambling, the tutorial case also restricts the joystick to the left side again.
        if (!HeroController.heroIsScrambling)
        {
            Debug.Log("Exitting Main Menu while Hero in normal gameplay");

            Instance.AllowTouchControl(false, true);
        }
        else
        {
            if (isInWSTutorial)
            {
                Debug.Log("Exitting Main Menu while Hero is in WS Tutorial");
                Instance.AllowTouchControl(true, true);
                TouchJoystick.m_CheckOnlyLeftSide = true;
            }
            else
            {
                Debug.Log("Exitting Main Menu while Hero is Scrambler");

                Instance.AllowTouchControl(true, true);
            }
        }
        ResetShareButton();
        // Removes only one pause level; if the hint menu also paused the game, time stays frozen
        // until that pause is removed as well.
        ResumeGameFromPause();
        mainMenu.SetActive(false);
        mainMenu.transform.parent.GetComponent<Camera>().enabled = true;
    }

    private void ResetShareButton()
    {
        if (shareButtonActivated == true)
        {
            shareButtonActivated = false;
            GetComponent<Animator>().SetBool("Share_Active", false);
        }
    }


    /// <summary>
    /// Last value passed to SetUIVisible. It is set at once, before the delayed button update, and
    /// the jump, action, fade and scramble handlers do nothing while it is false. Being static, it
    /// is shared by all instances.
    /// </summary>
    static bool visible = true;

    /// <summary>
    /// Static entry point that does nothing without an Instance; the coroutine runs on the
    /// singleton, so callers need no reference to it.
    /// </summary>
    public static void SetUIVisible(bool _value, float timeToWait = 0f)
    {
        if (!Instance)
            return;
        Debug.Log("Set Ui visible: " + _value);
        visible = _value;
        IEnumerator setPlayButtonsActive = Instance.SetPlayButtonsActive(_value, timeToWait);
        Instance.StartCoroutine(setPlayButtonsActive);
    }

    public void ActivateResetMenu()
    {
        ResetShareButton();

        mainmenuButtons.SetActive(false);
        resetMenu.SetActive(true);
    }

    /// <summary>
    /// Clears the scrambler and ad state, closes the reset menu, wipes progress in Menu and then
    /// restarts through RetryPressed. When Menu grants access to all segments, the achieved count
    /// is then raised back to the total and saved.
    /// </summary>
    public void ResetProgress()
    {

        ResetWordscramblerIfActive();

        SaveGameWrapper.getInstance().SetInt("WatchAdAfterDeath", 0);
        Menu.Instance.ResetAdTimer();
        ResetShareButton();
        ExitResetMenu();

        Menu.Instance.ResetAllProgress();

        Hint_Menu.Instance.isInTimedWatchAdScreen = false;
        Debug.Log("After Reset all progress");

        RetryPressed();

        Debug.Log("After Retry Pressed");

        if (Menu.Instance.shouldHaveAccessToAllSegments)
        {
            Debug.Log("(Debug) setting access to all segments");
            Menu.Instance.segmentsAchieved = Menu.Instance.TotalSegmentCount();
            SaveGameWrapper.getInstance().SetInt("achievedSegments", Menu.Instance.segmentsAchieved);
        }
    }

    /// <summary>
    /// Removes one pause level and moves Menu to the prologue; RetryPressed then zeroes the pause
    /// counter anyway.
    /// </summary>
    public void ResetDemoEndButton()
    {
        ResumeGameFromPause();
        Menu.Instance.StartFromPrologue();
        RetryPressed();
    }

    public void ExitResetMenu()
    {
        mainmenuButtons.SetActive(true);
        resetMenu.SetActive(false);
    }

    /// <summary>
    /// Ignored while the UI is hidden or time is stopped. In the tutorial it starts the swipe
    /// overlay and moves the swipe hint by aspect: tablet y -148, 2:1 and 16:10 y -131, any other
    /// aspect keeps the current position.
    /// </summary>
    public void ActivateScrambleButton()
    {
        if ((!visible) || Time.timeScale == 0)
            return;
        if (isInWSTutorial)
        {
            GetComponent<Animator>().SetBool("Start_WS_Swipe_and_Overlay", true);
            if (AspectUtility.IsTabletAspect())
                wsTutorialSwipe.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -148);
            else if (AspectUtility.Is2to1Aspect())
                wsTutorialSwipe.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -131);
            else if (AspectUtility.IsAspect_16_10())
                wsTutorialSwipe.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -131);

            var fingerShow = GameObject.Find("Tutorial_Hint_Finger");
            if (fingerShow)
                fingerShow.SetActive(false);

        }
        Debug.Log("scramble button faded: " + scrambleButtonfaded + " HintMenu active: " + hintMenuIsActive);
        // The scrambler only starts when its button is not faded and the hint menu is closed;
        // touch input is recentered before it starts.
        if (!scrambleButtonfaded && !hintMenuIsActive)
        {
            Instance.AllowTouchControl(true, true);
            World.myHeroController.StartScrambler();
            WordScrambler.mInstanceMe.ResetLetterSpacing();
        }
    }

    /// <summary>
    /// Only sets a static flag on HeroController for it to read.
    /// </summary>
    public void AcceptScrambleButton()
    {
        HeroController.m_PassScrambleFromTouch = true;
    }


    /// <summary>
    /// Ignored while the UI is hidden or during an input delay; the jump itself is handled by the
    /// shared TouchJoystick.
    /// </summary>
    public void ActivateJumpButton()
    {
        if (!visible || isWaiting)
            return;
        Debug.Log("ToggleAction: pressed once: " + TouchJoystick.m_ActionUIButtonPressedOnce);
        Debug.Log("Push Begin: " + World.hero.GetComponent<HeroController>().pushBegin);
        var tj = MyInput.m_TouchJoyStick;
        tj.MobileJumpButton();
    }
    #endregion
    /// <summary>
    /// Clears the scrambler, hints and display camera. The menu close and segment restart only run
    /// when a Menu instance exists, while ResetPause at the end always zeroes the pause counter.
    /// </summary>
    public void RetryPressed()
    {
        ResetWordscramblerIfActive();
        ResetHintMenu();
        if (HeroController.heroIsUsingDisplay)
            DisplayCamera.EnableCamera(false, 0, true);
        if (Menu.Instance)
        {
            ResetShareButton();
            ExitSegmentSelector(false, false);
            DeactivateMainmenu();
            Menu.Instance.RestartMObile();
            ResetValues();
            SetUIVisible(true);
        }
        ResetPause();
    }
    #region ActionButton
    /// <summary>
    /// Ignored while hidden, faded or debouncing. Releasing a pushed letter disables the up arrow,
    /// restores the action sprite, dims the second button and restores the jump button. Touching a
    /// letter that has no Lever offers the second button unless a discard or throw sprite is
    /// showing.
    /// </summary>
    public void ToggleActionButton()
    {
        if (!visible || actionButtonfaded || isWaiting)
            return;

        Debug.Log("Push begin in toggleAction: " + World.hero.GetComponent<HeroController>().pushBegin);

        if (World.myHeroController.pushLetter)
        {
            SetUpArrorActive(false);
            actionButton.sprite = actionSprite;
            ActivateAction2Button(false);
            Instance.FadeJumpButton(false);
        }
        else
        {
            if (World.myHeroController.letterHit != null && World.myHeroController.letterHit.GetComponent<Lever>() == null && actionButton.sprite != discardSprite && actionButton.sprite != throwSprite)
                ActivateAction2Button(true);
        }
        if (World.myHeroController.letterLifted) World.myHeroController.StartThrowLetter(true);

        MyInput.m_TouchJoyStick.ToogleButtonState();

        // In the tutorial segment the first action press stops the tutorial animation and removes
        // the pause level it added.
        if (Menu.Instance.ActualSegmentIndex() == 2)
        {
            Tutorial_Mobile.Instance.StopActiveAnimation();
            Instance.ResumeGameFromPause();
        }

        StartCoroutine(CustomInputDelay(.2f));
    }

    /// <summary>
    /// Like InputDelay but with a caller-chosen length in real time; ToggleActionButton uses 0.2 s.
    /// </summary>
    IEnumerator CustomInputDelay(float waitTime)
    {
        isWaiting = true;
        yield return new WaitForSecondsRealtime(waitTime);
        isWaiting = false;
    }


    #endregion
    #region ShowDeathHints

    /// <summary>
    /// Flips the saved "ShowHintsAfterDeath" value; 0 becomes 1, and any other value becomes 0.
    /// </summary>
    public void ToggleNeverShowHint()
    {
        int showWhenDeathHint = (SaveGameWrapper.getInstance().GetInt("ShowHintsAfterDeath") == 0) ? 1 : 0;
        SaveGameWrapper.getInstance().SetInt("ShowHintsAfterDeath", showWhenDeathHint);
    }

    #endregion
    #region Faded
    /// <summary>
    /// Does nothing while the UI is hidden. Fading also disables the up arrow and tells the
    /// joystick its action is off, so a held action ends with the fade.
    /// </summary>
    public void FadetoggleActionButton()
    {
        if (!visible)
            return;

        var color = actionButton.color;

        if (actionButtonfaded)
        {
            color.a = 1f;
            actionButtonfaded = false;
        }
        else
        {
            SetUpArrorActive(false);
            color.a = 0.3f;
            if (MyInput.m_TouchJoyStick != null) MyInput.m_TouchJoyStick.SetActionButtonFalse();
            actionButtonfaded = true;
        }

        actionButton.color = color;
    }

    /// <summary>
    /// Only the alpha and the flag change; touches still reach the button, and
    /// ActivateScrambleButton checks scrambleButtonfaded to ignore them.
    /// </summary>
    public void FadetoggleScramblerButton()
    {
        if (!visible)
            return;

        var color = scrambleButton.color;

        if (scrambleButtonfaded)
        {
            color.a = 1f;
            scrambleButtonfaded = false;
        }
        else
        {
            color.a = 0.3f;
            scrambleButtonfaded = true;
        }

        scrambleButton.color = color;
    }

    /// <summary>
    /// true fades the button to 0.3 alpha and false restores it to 1; nothing changes while the UI
    /// is hidden.
    /// </summary>
    public void FadeJumpButton(bool condition)
    {
        if (!visible)
            return;

        var color = jumpButton.color;

        if (condition == true)
        {
            color.a = 0.3f;
            jumpButtonfaded = true;
        }
        else
        {
            color.a = 1f;
            jumpButtonfaded = false;
        }

        jumpButton.color = color;
    }
    #endregion

    #region Pausing
    /// <summary>
    /// Number of open pause requests. Time and audio only stop on the first one and only resume
    /// when the count returns to 0.
    /// </summary>
    private int pauseIndex;

    /// <summary>
    /// Example: ActivateMainMenu then ActivateHintMenu raises the index to 2, with time already
    /// stopped by the first call.
    /// </summary>
    public void PauseGame()
    {
        Debug.Log("Pause Index: " + pauseIndex);
        if (pauseIndex == 0)
        {
            Time.timeScale = 0;
            AudioListener.pause = true;
        }
        pauseIndex++;
    }

    /// <summary>
    /// Example: 2 becomes 1 and the game stays paused; 1 becomes 0 and time and audio resume. From
    /// 0 the count would go to -1 and is clamped to 0, so an unmatched resume still restarts time.
    /// </summary>
    public void ResumeGameFromPause()
    {
        pauseIndex--;
        pauseIndex = Mathf.Clamp(pauseIndex, 0, pauseIndex);
        Debug.Log("Resume from Pause");
        if (pauseIndex == 0)
        {
            Debug.Log("Timescale set to 1");
            Time.timeScale = 1;
            AudioListener.pause = false;
        }
        ResetJoystickTouch();
    }

    /// <summary>
    /// Clears every outstanding pause at once; used when play restarts and any open pause requests
    /// no longer apply.
    /// </summary>
    public void ResetPause()
    {
        pauseIndex = 0;
        Time.timeScale = 1;
        AudioListener.pause = false;
        ResetJoystickTouch();
    }
    #endregion

    int debugTouchCounter = 0;

    /// <summary>
    /// Sets the achieved segment count to the total and saves it, and marks isInDebugMode.
    /// </summary>
    public void UnlockAllSegmentsAndQuotes()
    {
        isInDebugMode = true;

        Menu.Instance.segmentsAchieved = Menu.Instance.TotalSegmentCount();
        SaveGameWrapper.getInstance().SetInt("achievedSegments", Menu.Instance.segmentsAchieved);

        Debug.Log("DebugMode activated. All Segments unlocked");
    }

    /// <summary>
    /// Sets the achieved count to the current segment index and saves it. Example: at index 3,
    /// segments achieved beyond 3 are no longer counted.
    /// </summary>
    public void RevertUnlockAllSegmentsAndQuotes()
    {
        isInDebugMode = false;

        Menu.Instance.segmentsAchieved = Menu.Instance.ActualSegmentIndex();
        SaveGameWrapper.getInstance().SetInt("achievedSegments", Menu.Instance.segmentsAchieved);
        Debug.Log("Debug deactivated. SegmentsAchieved set to current segment");
    }

    /// <summary>
    /// Flips Menu's showAdOnNextDeath flag on each call.
    /// </summary>
    public void ShowDeathAd()
    {
        if (Menu.Instance.showAdOnNextDeath == true)
        {
            Menu.Instance.showAdOnNextDeath = false;
        }
        else
        {
            Menu.Instance.showAdOnNextDeath = true;
        }
        Debug.Log("Show Ad on next death: " + Menu.Instance.showAdOnNextDeath);
    }
}
