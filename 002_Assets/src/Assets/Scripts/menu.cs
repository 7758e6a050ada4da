/*
 * Runs the game's menu as one Unity component that is kept alive across scene loads by
 * DontDestroyOnLoad. It shows two start logos, then draws an immediate-mode GUI main menu or
 * in-game pause menu with sub screens (settings, brightness, chapter selection, scrapbook, stats,
 * mini games, credits), and it starts chapters by loading an intermediate scene. Update reads
 * input and switches the private subMenuType through the SubMenuAs* setters, while OnGUI draws
 * whatever that state selects, using rectangles precomputed by DefineAllSizes. Progress lives in
 * static chapterNumber and segmentNumber plus segmentsAchieved, and SaveProgress and LoadProgress
 * mirror it to SaveGameWrapper. The static audioSources slots 0 to 3 hold menu music, menu sounds,
 * game music and special music, and static helpers share them with other scripts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Found by other scripts through the "menu" tag. Most state is static, so later scenes can read
/// chapter, segment and audio state without holding a reference.
/// </summary>
public class Menu : MonoBehaviour {
    /// <summary>
    /// True while a chapter or mini game is running. RestartGame and LoadSceneFromEmptyManager set
    /// it, and Start and LoadMainMenu clear it. MenuIsGameMenu also requires it, so a GAME_MENU
    /// menuType alone does not give pause-menu behaviour.
    /// </summary>
    static public bool gameStarted = false;

    /// <summary>
    /// Seconds of unscaled time after which Update marks an ad as due for the next death.
    /// adTimeCounter accumulates toward it, and ResetAdTimer restarts the count.
    /// </summary>
    public float adTimeInterval;
    public float adTimeCounter;
    /// <summary>
    /// Persisted under the WatchAdAfterDeath key. Start restores it from that key only while the
    /// purchased key holds 0.
    /// </summary>
    public bool showAdOnNextDeath = false;

    public bool isLoggedIn = false;
    /// <summary>
    /// When set, InitMenu raises segmentsAchieved to TotalSegmentCount, unlocks the mini games and
    /// stores that count.
    /// </summary>
    public bool shouldHaveAccessToAllSegments = false;
    /// <summary>
    /// While a Chinese language is active, DrawLogosFor ignores key input until this turns true. On
    /// mobile, touches count as input only once it is true.
    /// </summary>
    public bool chineseHealthNoticeOver = false;
    public bool hideExitButton = true;
    public bool scramblerTutorialDone = false;

    public float chapterMenuSpeed = 1.0f;
    public enum SpecialThemes { NONE, HALLOWEEN };
    public SpecialThemes specialTheme;

    /// <summary>
    /// Scrapbook font size found by CalculateQuotationPages. The value -1 marks it stale, so
    /// DrawMenu lays the pages out again before the next scrapbook draw; OnChangeResolution resets
    /// it to -1.
    /// </summary>
    int mScrapBookFontSize = -1;
    /// <summary>
    /// Content height of the stats word list measured in the previous DrawStats call. It bounds the
    /// scroll position and is 1000 until the first measurement.
    /// </summary>
    float mStatScrollHeight = 1000.0f;
    public enum MenuType { MAIN_MENU, GAME_MENU };
    public enum ChapterIndex { Prologue };
    public MenuType menuType;
    /// <summary>
    /// Current sub screen. Update and OnGUI dispatch on it through the SubMenuIs* predicates and
    /// change it only through the SubMenuAs* setters.
    /// </summary>
    SubMenuType subMenuType;

    /// <summary>
    /// The ordinals index activeMenupoints, menuPoints and mMenuPointElements, so createMenuPoints
    /// must add its elements in exactly this order. NOTHING (-1) pads unused slots and is filtered
    /// out before any array lookup.
    /// </summary>
    public enum MenuPointIndex
    {
        START, CONTINUE, CONTROLS, RESTART, SETTINGS, MAIN_MENU, CHAPTER_SELECTION, CREDITS, SCRAPBOOK, EXIT, RESUME, BRIGHTNESS, RESETPROGRESS,
        WORLDSCRAMBLER_ON_OFF, STATS, GRAPHICS_SETTINGS, DISPLAY_SETTINGS, VOLUME_SETTINGS, VSYNC_ON_OFF, MINI_GAMES, HELP, ACCOUNTPICKER, NOTHING = -1
    };
    float mImageScaling = 1.0f;
    /// <summary>
    /// Gamma is kept within mBrightnessMiddle plus or minus mBrightnessRange, here 0.9 to 1.6. The
    /// gamma slider maps that interval linearly onto 0 to 1.
    /// </summary>
    float mBrightnessMiddle = 1.25f;
    float mBrightnessRange = 0.35f;
    bool mSegmentSelectionPressAllowed = true;
    Transform myTransform;

    public World worldScript;

    Vector2 acceptSize;
    /// <summary>
    /// Logo texture slots: 0 is the main logo, 1 sets the first start logo's proportions and is
    /// drawn square in credits, 2 sets the second start logo's proportions, 3 is the demo logo and
    /// 4 the Halloween logo.
    /// </summary>
    public Texture2D[] logos;
    public Texture2D allOtherLogos;
    Vector2 allOtherLogosSize;
    int allOtherLogosVerticalPosition;

    /// <summary>
    /// Number of visible entries in the current list. Callers set it before DefineUsedMenuPoints,
    /// which sizes the parallel arrays below from it, and GoThroughIndexes stops the selection at
    /// menuPointsCount - 1.
    /// </summary>
    int menuPointsCount;
    /// <summary>
    /// usedMenuPoints, usedActiveMenuPoints, usedInactiveMenuPoints, menuIndexes, textSize and
    /// menuPointHorizontalPosition are parallel arrays. Slot i describes the i-th visible entry:
    /// its shown, highlighted and plain sprite, its MenuPointIndex, its size and its x position.
    /// </summary>
    Texture2D[] usedMenuPoints;
    Texture2D[] usedActiveMenuPoints;
    Texture2D[] usedInactiveMenuPoints;
    public Texture2D[] activeMenupoints;
    public Texture2D[] menuPoints;
    public Texture2D spiderWeb;
    public Texture2D[] controls;
    public Rect[] controlsRect;
    /// <summary>
    /// Index 0 holds the keyboard sprites and index 1 the controller sprites, here and in
    /// backButtons.
    /// </summary>
    public Texture2D[] acceptButtons;
    public Texture2D[] backButtons;
    /// <summary>
    /// The three slider parts passed to SliderGUI. Their width and height also set the size factor
    /// that DefineAllSizes computes.
    /// </summary>
    public Texture2D[] sliderSprites;
    public Texture2D[] sliderSpritesVertical;
    Vector3[] sliderSpritesSizes;
    public Texture2D volumeSliderSprite;
    public Texture2D volumeSliderSpriteInactive;
    Vector2[] settingsSpritesPositions;

    public Texture2D backGroundTexture;

    public MenuSegmentCuts menuSegmentCuts;

    Vector2 screenSize;
    Vector2[] textSize;
    Vector2[] controlsSize;
    Vector2[] controlsPosition;
    Vector2[] backSizes;
    /// <summary>
    /// The first menu point sits at menuSize - menuSize / 1.9. Each next one moves down by the text
    /// height minus this negative spacing, which means plus 7 pixels.
    /// </summary>
    const float firstMenuPointPosition = 1.9f;
    const int menuPointsVerticalDistance = -7;

    int menuSize;
    int[] menuPointHorizontalPosition;
    int[] menuPointVerticalPosition;
    int[] menuIndexes;
    Vector2 normalLogoSize;
    Rect normalLogo;
    Rect demoSize;

    Vector2 smallLogoSize;
    Rect smallLogo;

    int cyviRixLogoSize;
    int cyviRixLogoHalfSize;

    Rect menuRectangle;
    Rect settingsGroup;
    Rect creditsRectangle;
    int creditsStartPosition;
    int horizontalMenuCenter;
    int creditsEndLogoVerticalPosition;
    int tradeMarksVerticalPosition;

    /// <summary>
    /// Thirteen animated ink lines drawn over the logo. Each field below holds one value per line:
    /// frame array, frame count, size, position, current frame and elapsed time. GetInkLineSprites
    /// allocates them all together.
    /// </summary>
    List<Texture2D[]> inkLineSprites;
    int[] inkLineSpritesCount;
    Vector2[] inkLinesSizes;
    Vector2[] inkLinePositions;
    int[] inkLineAnimationIndexes;

    float[] inkLineAnimationTime;
    /// <summary>
    /// startInkTimer and inkTimer gate the splatters. InkTimer counts up to 1 second, and
    /// DrawInkSplatters draws only once the timer equals exactly 1.
    /// </summary>
    bool startInkTimer;
    float inkTimer;
    /// <summary>
    /// While this is false, GoThroughSegmentIndexes records the current chapter and segment as the
    /// drag origin and then sets it to true.
    /// </summary>
    public bool segmentPositionSet;

    /// <summary>
    /// Index into the visible entries. It is kept in step with mMenuSelection through
    /// SetSelectionIndex, SelectNext and SelectPrevious.
    /// </summary>
    int selectionIndex = 0;
    /// <summary>
    /// menuActive says whether the menu is shown. menuWasActive takes the same value at the end of
    /// the frame through the MenuWasActive coroutine, so code running later in the same frame still
    /// sees the old value.
    /// </summary>
    public static bool menuActive = false;
    public static bool menuWasActive = false;

    public bool drawBackground = false;
    public bool drawMenuPoints = false;

    /// <summary>
    /// True before and between logos, so OnGUI paints the black background instead of a logo.
    /// </summary>
    bool drawNothing;
    /// <summary>
    /// One flag per start logo. DrawLogosFor clears them in order, and BothLogosDrawnAtStart checks
    /// only the last one.
    /// </summary>
    bool[] drawLogos;
    /// <summary>
    /// Screen-centred rectangles for the two start logos, sized in DefineLogoSizes.
    /// </summary>
    Rect[] startLogoRectangles;
    bool drawInkSplatters;

    // temp
    public float tempSizeDivider;
    public Vector2 tempPositionDevider;

    // audio stuff
    public static AudioSource[] audioSources;
    /// <summary>
    /// restartmenu, guiColor and menuFadeSpeed drive the fade that GoToRestartMenu starts and that
    /// OnGUI advances while the menu is closed.
    /// </summary>
    private static bool restartmenu = false;
    private static Color guiColor;
    private static float menuFadeSpeed = 0.0f;
    /// <summary>
    /// Segment that the next chapter load begins at. Each menu path that calls LoadEmptyScene sets
    /// it first.
    /// </summary>
    public static int startSegment = 0;

    public GameObject letterBCachePrefab;
    public Transform[] letterCachePositions;

    public string version;

    // Seperate Contrast Sprites
    public GameObject contrastSpritesPrefab;
    GameObject contrastSprites;
    public static bool contrastSpritesActive;

    /// <summary>
    /// brightness is stored as the slider value minus 0.5, giving -0.5 to 0.5. gamma is the
    /// committed value; tmpGamma is the preview edited on the brightness screen until the action
    /// key copies it into gamma.
    /// </summary>
    public static float brightness = 0.0f;
    public static float gamma = 0.0f;

    // tmp variable for gamma
    public static float tmpGamma = 0.0f;

    /// <summary>
    /// Master volume from 0 to 1. It is applied to AudioListener.volume and persisted under the
    /// volume key.
    /// </summary>
    public static float mVolume = 1.0f;

    // chapter choice mode
    string[] chapterName;

    /// <summary>
    /// Current chapter and segment, shared statically. segmentNumberInterpolation is reset to
    /// segmentNumber wherever either of them changes.
    /// </summary>
    public static int chapterNumber = 0;
    public static int segmentNumber = 0;
    public static float segmentNumberInterpolation;

    public static int scramblerUsedCount = 0;

    // SAVE
    public int lastSavedChapterNumber = 0;
    /// <summary>
    /// The lastSaved* fields hold what SaveProgress last wrote. SaveProgress touches storage only
    /// when the current chapter, segment or segmentsAchieved differs from them.
    /// </summary>
    public int lastSavedSegmentNumber = 0;
    int lastSavedSegmentsAchieved = 0;
    bool drawVersion = false;
    bool sizesDefined = false;

    // Debug
    public Texture2D debugDot;

    // settings like sound of volume
    public GUISkin settingsStyle;
    /// <summary>
    /// musicVolumeDown and musicVolumeUp request a fade of audioSources[2]. Update applies it each
    /// frame while the pause menu is active, and MusicVolumeUp sets the two flags as an exclusive
    /// pair.
    /// </summary>
    public static bool musicVolumeDown = false;
    public static bool musicVolumeUp = false;
    public static float normalFadeSpeed = 1.5f;
    public static float volumeChangeSpeed = 1.5f;
    public static bool playingMusic = false;
    /// <summary>
    /// The special* fields do the same for audioSources[3]. Their target volume is
    /// AudioMixer.staticMusicVolume at specialMusicVolumeIndex.
    /// </summary>
    private static bool specialMusicVolumeDown = false;
    private static bool specialMusicVolumeUp = false;
    private static int specialMusicVolumeIndex = 0;
    private static float specialMusicVolumeChangeSpeed = 1.5f;

    // Menu loading screen object
    public GameObject loadingObject;
    /// <summary>
    /// True from LoadEmptyScene until NotifyThatLoadingSceneIsDone.
    /// </summary>
    public static bool menuIsLoading = false;

    /// <summary>
    /// Highest segment index per chapter: {8, 9, 15, 12} outside demo mode. The chapters therefore
    /// hold 9, 10, 16 and 13 segments, and TotalSegmentCount is 48.
    /// </summary>
    int[] chapterSegmentMaxIndex;
    /// <summary>
    /// Linear index of the furthest segment reached (see ActualSegmentIndex). Zero means a fresh
    /// save, which shrinks the main menu to START and SETTINGS plus platform entries.
    /// </summary>
    public int segmentsAchieved;

    /// <summary>
    /// Blocks PlayerRequestedMenuActivation while scenes change. LoadEmptyScene and LoadMainMenu
    /// set it; NotifyThatLoadingSceneIsDone and ShowLogo clear it.
    /// </summary>
    public static bool menuNotAllowed = false;


    // credits
    public GameObject creditsTranslationsPrefab;
	/// <summary>
	/// Shared style reused by credits lines, quotation page layout and the scrapbook. Each user
	/// sets the font properties it needs before drawing.
	/// </summary>
	GUIStyle myStyle;
    int creditsBigTextSize;
    int creditsNormalTextSize;
    int creditsBigSpacing;
    int creditsNormalSpacing;
    int creditsBrakeLineSpacing;
    float creditsAnimationTimer;
    string[] creditsTranslations;

    // letters
    public static string[] letterStrings;
    /// <summary>
    /// Filled by GetLetterPrefabs and GetLetterSprites. Keys are the lowercase letter, or
    /// "georgia_" plus the letter for the second sprite set.
    /// </summary>
    public static Dictionary<string, GameObject> letterPrefabs;
    public static Dictionary<string, Sprite> letterSprites;
    public static Dictionary<string, Sprite> georgiaLetterSprites;

    public static DateTime timeAtStart;

    public static float screenRatio = 1.0f;

    private static Menu instance;

    public Menu()
    {
    }

    /// <summary>
    /// Resolves the component on the object tagged "menu" when it is first asked for and caches it.
    /// It returns null while no such object exists and looks again on the next access.
    /// </summary>
    public static Menu Instance
    {
        get
        {
            if (!instance)
            {
                // Try to find the menu
                GameObject menuObj = GameObject.FindWithTag("menu");
                if (menuObj)
                {
                    instance = menuObj.GetComponent<Menu>();
                }
            }

            return instance;
        }
    }

    // Backgrounds
    public Texture2D[] backgrounds;

    SliderGUI mBrightnessSlider;

    SliderGUI mGammaSlider;
    SliderGUI mWordsSlider;
    ProgressbarGUI mVolumeSlider;
    float mMyTimeSinceLastFrame = 0.0f;
    float mMyTimeLastFrame = 0.0f;
    public static bool wordScramblerTutButtonTextShownDone = false;

    // Demo Menu
    public bool isDemoMenu = false;
    /// <summary>
    /// Build indices of the intermediate scene that LoadEmptyScene opens: 6 for the main game and 2
    /// for the demo.
    /// </summary>
    int mainEmptySceneManagerIndex;
    int demoEmptySceneManagerIndex;

    public static bool loadingMainMenu = false;

    private HintSystem myHintSystem;
    private Camera hintSystemCamera;
    private float hintSystemCameraDepth, hintSystemCameraSize, hintSystemMenuWiiUCameraDepth, hintSystemMenuWiiUCameraSize;
    /// <summary>
    /// Remembers whether the hint camera was on before ShowHint forced it on, so HideHint can
    /// restore that state.
    /// </summary>
    private bool hintSystemCameraWasEnabled = false;
    private int numberOfFixedUpdatesPassed = 0;

    bool demoInstallationExpired = false;

    /// <summary>
    /// Aspect-corrected screen area used as the outermost GUI group. All OnGUI coordinates are
    /// relative to it.
    /// </summary>
    Rect mMenuRectAspect = new Rect();

    // konami code
    int konamiCurrentIndex = 0;
    float konamiCodeTimer = 0.0f;

    // debug
    public Vector2 debugPositionDevider, debugSizeDevider;

    /// <summary>
    /// Segment where the word scrambler tutorial happens: 5 in the main game and 4 in the demo.
    /// SetTutorialSegmentNumber copies the matching one into the static field that the ScrambleTut*
    /// checks read.
    /// </summary>
    int mainWSTutorialSegmentNumber;
    int demoWSTutorialSegmentNumber;
    public static int wSTutorialSegmentNumber = 0;

    float mTextHeight;
    /// <summary>
    /// Selections to restore when GoBackToSettings or GoBackToMainMenu rebuild those lists.
    /// GoThroughIndexes records them every frame, and ActivateMenu and ContinueGame reset them to
    /// 0.
    /// </summary>
    int mLastSelectedSettings;
    int mLastSelectedMainMenu;
    /// <summary>
    /// Whether the world scrambler icon is shown. LoadProgress reads it from the worldScramblerIcon
    /// key, defaulting to true, and SwitchMenuActions toggles it.
    /// </summary>
    private static bool WorldScramblerIcon;

    /// <summary>
    /// In each sprite pair, index 0 is the highlighted version and index 1 the plain one. The
    /// Switch* methods copy them into activeMenupoints and menuPoints at the matching enum slot.
    /// </summary>
    public Texture2D[] mWorldScramblerOn;
    public Texture2D[] mWorldScramblerOff;
    public Texture2D[] mVsyncOn;
    public Texture2D[] mVsyncOff;
    public Texture2D[] mGraphicsLow;
    public Texture2D[] mGraphicsMed;
    public Texture2D[] mGraphicsHigh;
    public Texture2D[] mBrightnessCompare;
    /// <summary>
    /// Material whose _Gamma property previews gamma on the brightness screen.
    /// </summary>
    public Material mBrightnessShaderEffekt;
    Rect mBrightnessCompareRect;
    public Texture2D[] mHeadlineChapters;
    public Texture2D mHeadlineControles;
    public Texture2D mHeadlineMiniGames;
    public Texture2D mHeadlineScrapbook;
    public Texture2D mHeadlineStats;
    public Texture2D mHeadlineBrightness;
    public Texture2D mTextBrightness;
    public Texture2D mScrapbookPageborder;
    public Texture2D mPageborderHorizontal;
    public Texture2D mCreditsTex;
    public Rect mCreditsRect;
    public Texture2D mResetAllProgressQuestion;
    public GameObject mScrollView;
    /// <summary>
    /// Quotation indices for each scrapbook page, at most two pages. CalculateQuotationPages builds
    /// it and DrawScrapbook reads it.
    /// </summary>
    public List<List<int>> mQuotationPages;
    float mSelectionBounce;
    Rect mScrabBookRect;
    Rect mScrabBookFristPageRect;
    Rect mScrabBookSecondPageRect;
    Rect mScrabBookRectMiddle;
    Rect mHeadlineScrapbookRect;
    Rect mHeadlineMiniGamesRect;
    Rect mScrabBookBorderRect;
    Rect mHeadlineStatsRect;
    Rect mHeadlineControlesRect;
    Rect mHeadlineBrightnessRect;
    Rect mTextBrightnessRect;
    Rect mResetAllProgressQuestionRect;
    Vector2 mStatsScrollPosition;
    public Texture2D[] mQuoteSymboleTex;
    /// <summary>
    /// Set on a desktop first launch when no gamma is stored. While it is true, back cannot leave
    /// the brightness screen, and confirming leads on to the main menu or the low-system notice.
    /// </summary>
    bool mFirstStartup;
    /// <summary>
    /// Set by GoBackToSettings and GoBackToMainMenu so that the next Update of the open menu
    /// returns before it handles any input.
    /// </summary>
    bool mSkipUpdate;
    /// <summary>
    /// Sorted found words that the lexicon recognises. SubMenuAsStats rebuilds the array and
    /// DrawStats lists it.
    /// </summary>
    string[] mFoundWords;
    int mNumberOfCraftedWords;
    long mNumberOfCraftedWordsGlobalMax;
    public Font mStandardFont;
    public Font mStandardAsianFont;
    public GameObject[] mLogos;
    public int mLogoIndex;
    int[] mQuoatesFoundPerChapter;
    public bool mDrawPressAnyKey;
    Color mDarkGreyColor;
    Color mAnyKeyColor;
    /// <summary>
    /// Progress through the input sequence in CheckKonamiCode, from 0 to 10.
    /// </summary>
    int mKonamiCodeStage;
    /// <summary>
    /// Non-null while a DelaySwitchGraphics coroutine is pending. Further presses of the graphics
    /// entry do nothing during that time.
    /// </summary>
    Coroutine mChangeGraphicsCoRoutine;
    public static Lexicon mLexicon;
    bool mSetNumberOfCraftedWordsOnce;
    int mSegCutMovement;
    /// <summary>
    /// False until InitMenu completes. While it is false and the logos are done, OnGUI and Update
    /// only show the loading object.
    /// </summary>
    public static bool mMenuIsInitialized;
    /// <summary>
    /// True while a mini game is loaded instead of a chapter. mMiniGameSceneIndex holds the active
    /// cell value chosen in the mini game list.
    /// </summary>
    public static bool mMiniGame;
    public TableSelectionView mMiniGameView;
    public static int mMiniGameSceneIndex;
    Rect mMiniGameExplanationRect;
    Rect mMiniGameHeadlineRect;
    public MenuSelection mMenuSelection;
    /// <summary>
    /// Indexed by MenuPointIndex ordinal. The settings rows wrap toggles and the volume bar, so
    /// their state shows inline.
    /// </summary>
    public List<SelectionElement> mMenuPointElements;
    HorizontalFocusToggle mWSIconFocusToogle;
    HorizontalFocusToggle mResFocusToogle;
    HorizontalFocusToggle mVsyncFocusToogle;
    GUIStyle mHeadlineFontStyle;
    GUIStyle mAdjustBrightnessFontStyle;
    GUIStyle mResetProgressFontStyle;
    HorizontalGrouper mAbortButtonKeyboard;
    HorizontalGrouper mAcceptButtonKeyboard;
    HorizontalGrouper mAbortButtonController;
    HorizontalGrouper mAcceptButtonController;
    public GameObject mControlsView;
    public GameObject mHelpView;
    public GameObject mCanvasBackground;
    /// <summary>
    /// The running ResetMenuCoroutine, or null when no reset is in progress.
    /// </summary>
    Coroutine mMenuResetCoroutine;
    public GameObject m_RestartMessage;
    public Text m_RestartMessageLabel;
    public TouchButton m_BackTouchButton;
    public TouchButton m_ChapterTouchButton;
    public TouchButton m_QuoteTouchButton;
    public TouchButton m_MiddleTouchButton;

    /// <summary>
    /// Each of the four branches yields Color.black, so the result is the same for every
    /// chapterNumber.
    /// </summary>
    public static Color GetDefaultChaptersBrightness()
    {
        Color chapterBrightness;
        if (chapterNumber == 2)
        {
            chapterBrightness = Color.black;
        }
        else if (chapterNumber == 3)
        {
            chapterBrightness = Color.black;
        }
        else if (chapterNumber == 1)
        {
            chapterBrightness = Color.black;
        }
        else
        {
            chapterBrightness = Color.black;
        }
        return chapterBrightness;
    }

    /// <summary>
    /// Mobile back button. It closes the open menu; otherwise it opens the menu with the first
    /// entry selected and flushes save storage, like the keyboard path in Update.
    /// </summary>
    public void TouchBackButtonClicked()
    {
        if(menuActive)
        {
            ContinueGame();
        }
        else
        {
            ActivateMenu(true);
            ResetSelection();
            SaveGameWrapper.getInstance().SaveGameStorage();
        }
    }

    /// <summary>
    /// Builds the stage id passed to SDKBridge: the chapter digit followed by a two-digit segment.
    /// Outside the prologue the segment is 1-based, so chapter 2 segment 4 gives "205" and segment
    /// 12 gives "213". Prologue segments above 0 keep their 0-based number, so segment 0 gives
    /// "001" and segment 2 gives "002", keeping ids consecutive across the skipped prologue segment
    /// 1.
    /// </summary>
    public string GetSDKSegment()
    {
        string segmentInt = string.Empty + chapterNumber;
        if(segmentNumber + 1 < 10)
        {
            if (chapterNumber == 0 && segmentNumber > 0)
            {
                Debug.Log("Chapter is : " + chapterNumber);
                segmentInt = segmentInt + "0" + segmentNumber;
            }
            else
            {
                segmentInt = segmentInt + "0" + (segmentNumber + 1);
            }
        }
        else
        {
            if (chapterNumber == 0 && segmentNumber > 0)
            {
                Debug.Log("Chapter is : " + chapterNumber);
                segmentInt = segmentInt + string.Empty + (segmentNumber);
            }
            else
            {
                segmentInt = segmentInt + string.Empty + (segmentNumber + 1);
            }
        }
        return segmentInt;
    }

    /// <summary>
    /// In the editor it only logs the id and returns. In a player build it forwards the id to
    /// SDKBridge.TrackStage.
    /// </summary>
    public void CallSDKTrackStage()
    {
        if (Application.isEditor)
        {
            Debug.Log("Call Track Stage here. Segmentstring: " + GetSDKSegment());
            return;
        }
        Debug.Log("segmentInt: " + GetSDKSegment());
        if (!Application.isEditor)SDKBridge.TrackStage(GetSDKSegment());
    }

    /// <summary>
    /// Mobile chapter button. From an open menu that is not already in chapter selection, it
    /// switches there and prepares the segment cuts view for the current position.
    /// </summary>
    public void TouchChapterButtonClicked()
    {
        if(!SubMenuIsChapterSelection() && menuActive)
        {
            SubMenuAsChapterSelection();

            menuSegmentCuts.StartSetup();
            menuSegmentCuts.EnableCuts(true);
            PassSegmentSelectionIndexToSegmentCuts();
        }
    }

    /// <summary>
    /// Mobile quote button. It first rebuilds the top list through GoBackToMainMenu, so that
    /// leaving the scrapbook later returns to a valid list, then opens the scrapbook.
    /// </summary>
    public void TouchQuoteButtonClicked()
    {
        if (!SubMenuIsScrapbook() && menuActive)
        {
            GoBackToMainMenu();
            SubMenuAsScrapbook();
        }
    }

    /// <summary>
    /// Mobile start button. It releases the touch action button, clears the hero death flag and
    /// loads the selected segment through the intermediate scene.
    /// </summary>
    public void TouchMiddleButtonClicked()
    {
        if (MyInput.m_TouchJoyStick != null)
        {
            MyInput.m_TouchJoyStick.SetActionButtonFalse();
        }
        HeroController.heroDied = false;
        startSegment = segmentNumber;
        PlayMenuSound(2);
        LoadEmptyScene();
        SubMenuAsNone();
    }

    /// <summary>
    /// Mobile restart. It resets the scrambler tutorial and maps prologue segment 1 to 0, as
    /// RestartScene does, before reloading the current segment.
    /// </summary>
    public void RestartMObile()
    {
        if (MyInput.m_TouchJoyStick != null)
        {
            MyInput.m_TouchJoyStick.SetActionButtonFalse();
        }
        HeroController.heroDied = false;
        WordScrambler.ResetScramblerTutorial();

        if (chapterNumber == 0 && segmentNumber == 1)
        {
            segmentNumber = 0;
            segmentNumberInterpolation = segmentNumber;
        }

        startSegment = segmentNumber;
        LoadEmptyScene();
        SubMenuAsNone();
    }

    /// <summary>
    /// Builds the accept and abort hints as rows of an icon and a label: sprite index 1 for
    /// controller and index 0 for keyboard. DrawAcceptButton and DrawBackButton choose between them
    /// each frame. The rows read mImageScaling and screenSize, so DefineAllSizes must run first.
    /// </summary>
    void createMenuButtons()
    {
        // Scales with width relative to 1600 px and clamps to 12 to 26. For example, a 1280 px
        // wide screen gives 20.8, truncated to 20.
        int menubuttonFontSize = (int)Mathf.Clamp(26 * screenSize.x / 1600, 12, 26);
        var myBackButtonFont = new GUIStyle();
        myBackButtonFont.normal.textColor = Color.white;
        myBackButtonFont.font = mStandardFont;
        myBackButtonFont.fontSize = menubuttonFontSize;
        myBackButtonFont.alignment = TextAnchor.MiddleCenter;
        
        mAbortButtonController = new HorizontalGrouper(new List<SelectionElement>() {
            new SelectionImage(backButtons[1], null, mImageScaling),
            new SelectionLabel(" " + LanguageManager.TRANS("menu.abort"), myBackButtonFont)
        });
        mAcceptButtonController = new HorizontalGrouper(new List<SelectionElement>() {
            new SelectionImage(acceptButtons[1], null, mImageScaling),
            new SelectionLabel(" " + LanguageManager.TRANS("menu.commit"), myBackButtonFont)
        });

        mAbortButtonKeyboard = new HorizontalGrouper(new List<SelectionElement>() {
            new SelectionImage(backButtons[0], null, mImageScaling),
            new SelectionLabel(" " + LanguageManager.TRANS("menu.abort"), myBackButtonFont)
        });
        mAcceptButtonKeyboard = new HorizontalGrouper(new List<SelectionElement>() {
            new SelectionImage(acceptButtons[0], null, mImageScaling),
            new SelectionLabel(" " + LanguageManager.TRANS("menu.commit"), myBackButtonFont)
        });
    }

    /// <summary>
    /// Creates the text styles and one selectable element per MenuPointIndex.
    /// DefineUsedMenuPointSelection later picks the elements by enum ordinal. mVolumeSlider must
    /// already exist, because DefineAllSizes creates it and it is embedded in the volume row.
    /// </summary>
    void createMenuPoints() {
        // For example, 1280 px width gives headlines of 35 and small text of 17; from 1600 px up
        // they stay at 44 and 22.
        int Fonts = (int)Mathf.Clamp(44 * screenSize.x / 1600, 12, 44);
        int Fonts2 = (int)Mathf.Clamp(22 * screenSize.x / 1600, 8, 22);
        mHeadlineFontStyle = new GUIStyle();
        mHeadlineFontStyle.normal.textColor = mDarkGreyColor;
        mHeadlineFontStyle.font = mStandardFont;
        mHeadlineFontStyle.fontSize = Fonts;
        mHeadlineFontStyle.alignment = TextAnchor.MiddleCenter;

        mAdjustBrightnessFontStyle = new GUIStyle();
        mAdjustBrightnessFontStyle.normal.textColor = mDarkGreyColor;
        mAdjustBrightnessFontStyle.font = mStandardFont;
        mAdjustBrightnessFontStyle.fontSize = Fonts2;
        mAdjustBrightnessFontStyle.alignment = TextAnchor.MiddleCenter;

        mResetProgressFontStyle = new GUIStyle();
        mResetProgressFontStyle.normal.textColor = Color.white;
        mResetProgressFontStyle.font = mStandardFont;
        mResetProgressFontStyle.fontSize = Fonts;
        mResetProgressFontStyle.alignment = TextAnchor.MiddleCenter;
        mResetProgressFontStyle.wordWrap = false;

        // Defines Vertical start of menu input
        float menuStart = menuSize - (menuSize / firstMenuPointPosition) + menuRectangle.y;

        // The clickable area starts at menuSize - menuSize / 1.9 + menuRectangle.y and runs to the
        // bottom of the aspect rectangle. For a 1080 px tall screen, menuSize is 1296,
        // menuRectangle.y is -216 and the area starts at about 398.
        mMenuSelection.SetActive(true);

        // Sets Clickabe area based off start and aspect ratio for vertical drawing
        mMenuSelection.mRect = new Rect(0, menuStart, mMenuRectAspect.width, mMenuRectAspect.height - menuStart);

        // The Add calls below must follow MenuPointIndex order exactly, from START at 0 to
        // ACCOUNTPICKER at 21. The toggles created in between are embedded in rows rather than
        // added, so they do not shift the indices.
        mMenuPointElements = new List<SelectionElement>();

        var myMenuFont = new GUIStyle();
        myMenuFont.normal.textColor = mDarkGreyColor;
        myMenuFont.font = mStandardFont;
        myMenuFont.fontSize = (int)Mathf.Clamp(36 * screenSize.x / 1920, 12, 36);
        myMenuFont.alignment = TextAnchor.MiddleCenter; ;

        var myExtraMenuFont = new GUIStyle();
        // Colour for the unfocused options inside a toggle: half the normal grey.
        myExtraMenuFont.normal.textColor = mDarkGreyColor * 0.5f;
        myExtraMenuFont.font = mStandardFont;
        myExtraMenuFont.fontSize = (int)Mathf.Clamp(36 * screenSize.x / 1920, 12, 36);
        myExtraMenuFont.alignment = TextAnchor.MiddleCenter; ;

        var myHighlightedMenupoint = new GUIStyle();
        myHighlightedMenupoint.normal.textColor = Color.white;
        myHighlightedMenupoint.font = mStandardFont;
        myHighlightedMenupoint.fontSize = myMenuFont.fontSize + 2;
        myHighlightedMenupoint.alignment = TextAnchor.MiddleCenter; ;

        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.startnewgame"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.continue"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.showcontrols"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.retry"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.settings"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.mainmenu"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.selectchapter"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.showcredits"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.scrapbook"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.exitgame"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.resume"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.adjustbrightness"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.resetallprogress"), myMenuFont, myHighlightedMenupoint));
        // Option 0 is "on" and option 1 is "off". SwitchWorldScramblerOnOff and SwitchVSyncOnOff
        // rely on this order when they set the focus index.
        mWSIconFocusToogle = new HorizontalFocusToggle(new List<SelectionElement>() {
            new SelectionLabel(LanguageManager.TRANS("menu.on"), myMenuFont, myHighlightedMenupoint, myExtraMenuFont),
            new SelectionLabel(LanguageManager.TRANS("menu.off"), myMenuFont, myHighlightedMenupoint, myExtraMenuFont),
        }, "/", myMenuFont);
        mMenuPointElements.Add(new HorizontalGrouper(new List<SelectionElement>() {
            new SelectionLabel(LanguageManager.TRANS("menu.wordscramblericon") + ": ", myMenuFont, myHighlightedMenupoint),
            mWSIconFocusToogle,
        }));
        // Options 0, 1 and 2 match the graphicSettings values that SetGraphicSettingsImage reads.
        mResFocusToogle = new HorizontalFocusToggle(new List<SelectionElement>() {
            new SelectionLabel(LanguageManager.TRANS("menu.low.short"), myMenuFont, myHighlightedMenupoint, myExtraMenuFont),
            new SelectionLabel(LanguageManager.TRANS("menu.medium.short"), myMenuFont, myHighlightedMenupoint, myExtraMenuFont),
            new SelectionLabel(LanguageManager.TRANS("menu.high.short"), myMenuFont, myHighlightedMenupoint, myExtraMenuFont),
        }, "/", myMenuFont);
        // STATS is added before the resolution row so that it lands on its ordinal 14.
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.stats"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new HorizontalGrouper(new List<SelectionElement>() {
            new SelectionLabel(LanguageManager.TRANS("menu.resolution") + ": ", myMenuFont, myHighlightedMenupoint),
            mResFocusToogle,
        }));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.toggledisplay"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new HorizontalGrouper(new List<SelectionElement>() {
            new SelectionLabel(LanguageManager.TRANS("menu.volume") + ": - ", myMenuFont, myHighlightedMenupoint),
            mVolumeSlider,
            new SelectionLabel(" +", myMenuFont, myHighlightedMenupoint)
        }));
        mVsyncFocusToogle = new HorizontalFocusToggle(new List<SelectionElement>() {
            new SelectionLabel(LanguageManager.TRANS("menu.on"), myMenuFont, myHighlightedMenupoint, myExtraMenuFont),
            new SelectionLabel(LanguageManager.TRANS("menu.off"), myMenuFont, myHighlightedMenupoint, myExtraMenuFont),
        }, "/", myMenuFont);
        mMenuPointElements.Add(new HorizontalGrouper(new List<SelectionElement>() {
            new SelectionLabel(LanguageManager.TRANS("menu.vsync") + ": ", myMenuFont, myHighlightedMenupoint),
            mVsyncFocusToogle,
        }));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.minigames"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel(LanguageManager.TRANS("menu.help"), myMenuFont, myHighlightedMenupoint));
        mMenuPointElements.Add(new SelectionLabel("ACCOUNTPICKER", myMenuFont, myHighlightedMenupoint));

    }
    /// <summary>
    /// Runs before Start. It wires the mobile touch buttons, sets the aspect-corrected drawing
    /// area, starts in the main menu with no sub screen and fills the 26-letter table used to load
    /// letter assets. It also sets gamma to the 1.25 centre, loads the word lexicon and hides the
    /// controls and help views.
    /// </summary>
    void Awake()
    {
        if(DeveloperCfg.IsMobile())
        {
            m_BackTouchButton.m_ClickDelegate = TouchBackButtonClicked;
            m_ChapterTouchButton.m_ClickDelegate = TouchChapterButtonClicked;
            m_QuoteTouchButton.m_ClickDelegate = TouchQuoteButtonClicked;
            m_MiddleTouchButton.m_ClickDelegate = TouchMiddleButtonClicked;
        }

        mMenuRectAspect = new Rect(AspectUtility.xOffset, AspectUtility.yOffset, AspectUtility.screenWidth, AspectUtility.screenHeight);
        MenuAsMainMenu();
        SubMenuAsNone();

        myTransform = transform;
        startSegment = 0;
        menuNotAllowed = false;
        myStyle = new GUIStyle();
        creditsAnimationTimer = 0.0f;
        letterStrings = new string[] { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z" };
        segmentNumberInterpolation = segmentNumber;
        // Default gamma until LoadProgress reads a stored value.
        gamma = mBrightnessMiddle;
        mStatsScrollPosition = new Vector2(0.0f, 0.0f);
        mLogos = new GameObject[2];
        mQuoatesFoundPerChapter = new int[4];
        mDarkGreyColor = new Color(0.27f, 0.27f, 0.27f);
        mAnyKeyColor = new Color(0.0f, 0.0f, 0.0f);
        mLexicon = new Lexicon("Dictionary/en-bilals.dict", "Dictionary/en-US-antonyms.dic");
        mControlsView.SetActive(false);
        mHelpView.SetActive(false);
    }

    /// <summary>
    /// The order of calls matters. DefineAllSizes must run before GetInkLineSprites, which needs
    /// normalLogoSize, and before InitMenu, because it creates mVolumeSlider. drawLogos must exist
    /// before the DrawLogosFor coroutine reads it.
    /// </summary>
    void Start()
    {
        adTimeCounter = 0.0f;

        // An ad owed from an earlier session is kept only while nothing has been purchased.
        if (SaveGameWrapper.getInstance().GetInt("WatchAdAfterDeath") == 1 && SaveGameWrapper.getInstance().GetInt("purchased") == 0)
        {
            showAdOnNextDeath = true;
        }
        else
        {
            showAdOnNextDeath = false;
        }

        // Asian languages switch the shared font before any style is built from it.
        if (LanguageManager.GetInstance().IsAsianLanguage())
        {
            mStandardFont = mStandardAsianFont;
        }

        // When the screen manager reports a new resolution, OnChangeResolution rebuilds all
        // layout.
        ScreenManager.GetInstance().RegisterCallback(OnChangeResolution);
        Debug.Log("Setting Purchase int variable");
        // Writes the defaults purchased = 0 and ShowHintsAfterDeath = 1 into a save that lacks
        // them.
        if (!SaveGameWrapper.getInstance().HasKey("purchased"))
        {
            SaveGameWrapper.getInstance().SetInt("purchased", 0);
        }
        if (!SaveGameWrapper.getInstance().HasKey("ShowHintsAfterDeath"))
        {
            SaveGameWrapper.getInstance().SetInt("ShowHintsAfterDeath", 1);
        }

        if (!MenuIsDemoMenu())
        {
            chapterSegmentMaxIndex = new int[]{ 8, 9, 15, 12 };
        }
        else
        {
            chapterSegmentMaxIndex = new int[] { 9 };
        }

        drawNothing = true;
        startLogoRectangles = new Rect[2];

        screenSize = new Vector2(AspectUtility.screenWidth, AspectUtility.screenHeight);

        DefineAllSizes();
        drawBackground = true;

        InitializeDrawLogosBools();
        // The coroutine waits a second before it plays anything, so audioSources, assigned a few
        // lines below, is ready by the time it is used.
        StartCoroutine(DrawLogosFor(4.0f));

        SetStartParameters();
        audioSources = GetComponents<AudioSource>();

        // A world object in the scene means gameplay is loaded, so the menu takes the pause-menu
        // role.
        GameObject world = GameObject.FindGameObjectWithTag("world");
        if (world)
        {
            worldScript = world.GetComponent<World>();
            MenuAsGameMenu();
        }

        selectionIndex = 0;

        gameStarted = false;
        // The menu starts open, but while the logos run, OnGUI and Update do not draw or handle
        // it.
        menuActive = true;
        menuWasActive = true;

        GetInkLineSprites(true);
        inkTimer = 0.0f;

        restartmenu = false;
        guiColor = Color.black;
        menuFadeSpeed = 0.0f;

        // getting correct values for chapters
        string proloque = "Prologue";
        chapterName = new string[]{
            proloque,
            "Chapter 1",
            "Chapter 2",
            "Chapter 3"};
        SetInitialChapterAndSegment();

        drawVersion = true;
        sizesDefined = false;

        // The fade is requested at speed 1.0, but volumeChangeSpeed is set to 0.3 straight after,
        // so ChangeVolume actually fades at 0.3 per second.
        MusicVolumeUp(true, 1.0f);
        volumeChangeSpeed = 0.3f;
        normalFadeSpeed = 0.3f;

        wordScramblerTutButtonTextShownDone = false;

        creditsTranslations = GetCreditsTranslations();

        mainEmptySceneManagerIndex = 6;
        demoEmptySceneManagerIndex = 2;
        numberOfFixedUpdatesPassed = 0;

        mainWSTutorialSegmentNumber = 5;
        demoWSTutorialSegmentNumber = 4;

        // Called by name at the end of the frame, so the tutorial segment is chosen from
        // isDemoMenu as it stands by then.
        StartCoroutine(myClasses.Wait.CallMethodAtEndFrame("SetTutorialSegmentNumber", gameObject));
        // If the save is not initialized yet, InitMenu returns at once and leaves
        // mMenuIsInitialized false, so the loading object stays up after the logos.
        InitMenu();
    }

    /// <summary>
    /// Loads progress, builds the menu elements and restores segmentsAchieved. It then applies the
    /// volume, vsync, world scrambler and graphics states to their toggles and marks the menu
    /// initialized. While SaveGameWrapper is not initialized it returns without doing anything.
    /// </summary>
    public void InitMenu()
    {
        if (!SaveGameWrapper.getInstance().IsInitialized())
        {
            return;
        }

        LoadProgress();

        createMenuPoints();
        createMenuButtons();

        // Debug switch that grants all segments (48 outside demo) and saves that count.
        if (shouldHaveAccessToAllSegments)
        {
            Debug.Log("(Debug) setting access to all segments");
            segmentsAchieved = TotalSegmentCount();
            unlockMiniGames();
            SaveGameWrapper.getInstance().SetInt("achievedSegments", segmentsAchieved);
        }
        else if (SaveGameWrapper.getInstance().HasKey("achievedSegments"))
        {
            segmentsAchieved = SaveGameWrapper.getInstance().GetInt("achievedSegments");
        }

        // Built only after segmentsAchieved is known, because a zero count gives the short
        // first-launch list.
        DefineUsedMainMenuPoints();

        mVolumeSlider.SetValue(mVolume);
        AudioListener.volume = mVolume;

        PassSegmentSelectionIndexToSegmentCuts();

        loadingMainMenu = false;

        mMenuIsInitialized = true;

        // The toggles were just recreated, so their focus indexes are synced again with the
        // current vsync, scrambler and graphics state.
        SwitchVSyncOnOff();
        SwitchWorldScramblerOnOff();
        SetGraphicSettingsImage();

        // On mobile, once the logos are done and no prompt is waiting, this runs the current
        // entry's action directly. With selectionIndex at 0 that is START on a fresh save,
        // otherwise RESUME.
        if (DeveloperCfg.IsMobile() && !mDrawPressAnyKey && BothLogosDrawnAtStart())
        {
            SwitchMenuActions();
        }
    }

    /// <summary>
    /// Called after an ad has been dealt with. It restarts the countdown and clears the pending
    /// flag in memory.
    /// </summary>
    public void ResetAdTimer()
    {
        adTimeCounter = 0.0f;
        showAdOnNextDeath = false;
    }

    /// <summary>
    /// Starts a new run at prologue segment 0 through the intermediate scene.
    /// </summary>
    public void StartFromPrologue()
    {
        startSegment = 0;
        segmentNumber = 0;
        chapterNumber = 0;
        segmentNumberInterpolation = segmentNumber;
        if (chapterNumber == 0 && segmentNumber == 1)
        {
            segmentNumber = 0;
            segmentNumberInterpolation = segmentNumber;
        }
        startSegment = segmentNumber;
        LoadEmptyScene();
        SubMenuAsNone();
    }

    /// <summary>
    /// Restarts initialization. It returns when nothing is initialized and no reset is running;
    /// otherwise it stops any running reset and starts a new ResetMenuCoroutine. Clearing
    /// mMenuIsInitialized makes OnGUI and Update show only the loading object until the coroutine
    /// finishes.
    /// </summary>
    public void ResetMenu()
    {
        if (!mMenuIsInitialized && mMenuResetCoroutine == null)
        {
            return;
        }

        mMenuIsInitialized = false;
        if (mMenuResetCoroutine != null)
        {
            StopCoroutine(mMenuResetCoroutine);
            mMenuResetCoroutine = null;
        }
        mMenuResetCoroutine = StartCoroutine(ResetMenuCoroutine());
    }

    /// <summary>
    /// Hides the menu behind the loading object and waits four frames. It then polls until the save
    /// is initialized, re-showing the loading object if something hid it, and waits four more
    /// frames. Finally it rebuilds through InitMenu and OnChangeResolution, marks the found
    /// quotations and loads the main menu scene.
    /// </summary>
    private IEnumerator ResetMenuCoroutine()
    {
        // Start out with black screen so we dont see the garbled menu with letters, while the data is loading.
        loadingObject.SetActive(true);
        drawMenuPoints = false;
        drawBackground = false;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        while (!SaveGameWrapper.getInstance().IsInitialized())
        {
            yield return new WaitForEndOfFrame();
            if (!loadingObject.activeSelf)
            {
                loadingObject.SetActive(true);
            }
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        InitMenu();
        OnChangeResolution();
        QuotationManager.SetFoundQuotations();
        mMenuIsInitialized = true;

        // Remove "Loading Screen"
        loadingObject.SetActive(false);

        // Load to Main menu
        LoadMainMenu();

        mMenuResetCoroutine = null;
    }

    /// <summary>
    /// Rebuilds all layout for the new aspect rectangle, and setting mScrapBookFontSize to -1 makes
    /// the scrapbook pages be measured again. Sizes come first because the menu elements and
    /// buttons read screenSize, mImageScaling and mVolumeSlider. The visible list is then rebuilt
    /// for whichever screen is open.
    /// </summary>
    private void OnChangeResolution()
    {
        mMenuRectAspect = new Rect(AspectUtility.xOffset, AspectUtility.yOffset, AspectUtility.screenWidth, AspectUtility.screenHeight);
        screenSize = new Vector2(AspectUtility.screenWidth, AspectUtility.screenHeight);
        mScrapBookFontSize = -1;
        DefineAllSizes();
        createMenuPoints();
        createMenuButtons();
        SwitchVSyncOnOff();
        SwitchWorldScramblerOnOff();
        SetGraphicSettingsImage();
        mVolumeSlider.SetValue(mVolume);

        if (SubMenuIsSettings())
        {
            GoBackToSettings();
        }
        else if (MenuIsGameMenu())
        {
            DefineGameMenuPoints();
        }
        else
        {
            DefineUsedMainMenuPoints();
        }
    }

    /// <summary>
    /// Draws every frame inside the aspect-corrected group. During the start sequence it shows a
    /// logo or a black screen with a pulsing prompt; afterwards it shows the open menu or, while
    /// the menu is closed, the restart fade.
    /// </summary>
    private void OnGUI()
    {
        if (DeveloperCfg.ShouldHideMouseCursor())
        {
            Cursor.visible = false;
        }

        // Once the logos are done but initialization is still pending, only the loading object
        // shows.
        if (!mMenuIsInitialized && BothLogosDrawnAtStart())
        {
            loadingObject.SetActive(true);
            return;
        }
        GUI.BeginGroup(mMenuRectAspect);

        // A negative depth draws this GUI above components that use a higher depth.
        GUI.depth = -1;
        if (!BothLogosDrawnAtStart())
        {
            if (!drawNothing)
            {
                DrawLogos();
            }
            else
            {
                DrawBackGroundBlack();
            }
            if (mDrawPressAnyKey)
            {
                GUIStyle style = new GUIStyle();
                style.fontSize = 20;
                style.font = mStandardFont;
                style.normal.textColor = mAnyKeyColor;
                style.alignment = TextAnchor.MiddleCenter;
                // The prompt is centred, 200 px wide, and placed 200 × mImageScaling above the
                // screen bottom.
                GUI.Label(new Rect(screenSize.x / 2 - 100, screenSize.y - (200 * mImageScaling), 200, 50), LanguageManager.TRANS("menu.presskey"), style);
            }
        }
        else
        {
            if (menuActive)
            {
                // The canvas background is enabled only for the pause menu. The hint screen draws
                // its own full-screen texture instead.
                if (MenuIsGameMenu() && drawBackground && !SubMenuIsHint())
                {
                    DrawBackGround();
                }
                else if (SubMenuIsHint())
                {
                    DrawWiiUHintBackground ();
                }

                DrawMenu();

                if(ThemeIsHalloween() && !loadingObject.activeSelf)
                {
                    DrawSpiderWeb();
                }
            }
            else if (restartmenu)
            {
                DrawBackGround();
                // Alpha rises by deltaTime × menuFadeSpeed / 2, so a fade speed of 1 reaches full
                // opacity after two seconds.
                guiColor.a = Mathf.Clamp(guiColor.a + (Time.deltaTime * (menuFadeSpeed / 2.0f)), 0f, 1f);
                GUI.color = guiColor;
                // menuPointsCount is set to 2 as a latch, so the two delayed calls are scheduled
                // only once.
                if (guiColor.a == 1f && menuPointsCount != 2)
                {
                    gameStarted = false;
                    menuPointsCount = 2;

                    drawMenuPoints = false;
                    // ShowLogo and ActivateMenuPoints are invoked by name after 3.5 and 12
                    // seconds.
                    StartCoroutine(myClasses.Wait.CallMethod(3.5f, "ShowLogo", gameObject));
                    StartCoroutine(myClasses.Wait.CallMethod(12f, "ActivateMenuPoints", gameObject));
                }
            }
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Wipes progress and statistics. Normally play restarts at chapter 0. From the timed watch-ad
    /// screen it keeps the current chapter and sets segmentsAchieved to that chapter's first
    /// segment, for example 19 for chapter 2. The stored volume is read before ResetEverything and
    /// written back after it, so the player's volume is kept.
    /// </summary>
    public void ResetAllProgress() {
        int chapter = 0;
        if (Hint_Menu.Instance.isInTimedWatchAdScreen) { 
               chapter = chapterNumber;
            Debug.Log("Reset from last Chapter: " + chapter);
        }
        lastSavedSegmentsAchieved = 0;
        lastSavedChapterNumber = chapter;
        segmentNumber = 0;
        chapterNumber = chapter;
        // The segment is 0 here, so this is the number of segments before the chapter: 0, 9, 19 or
        // 35.
        segmentsAchieved = ActualSegmentIndex();
        mLastSelectedMainMenu = 0;
        mLastSelectedSettings = 0;
        startSegment = 0;
        SaveGameWrapper.getInstance().SetInt("segment", 0);
        SaveGameWrapper.getInstance().SetInt("chapter", chapter);
        SaveGameWrapper.getInstance().SetInt("achievedSegments", segmentsAchieved);
        SaveGameWrapper.getInstance().SetInt("worldScramblerIcon", 1);
        // foundwords in minigame
        SaveGameWrapper.getInstance().SetDictionary("mg01_foundwords", new Dictionary<string, bool>());
        // crafted easteregg words in minigame
        SaveGameWrapper.getInstance().SetInt("MINIGAME_EASTEREGG_STAT", 0);
        // The sequential-progression marker restarts from the same index.
        SaveGameWrapper.getInstance().SetInt("sequentiellProgression", segmentsAchieved);
        // Reset Show Skip option
        SaveGameWrapper.getInstance().SetInt("ShowHintsAfterDeath", 1);

        // foundquotations
        QuotationManager.ResetFoundQuotations();
        TypomanAchievement.ResetProgress();
        TypomanAchievement.ResetWords();
        float tVolume = 1.0f;
        if(SaveGameWrapper.getInstance().HasKey("volume"))
        {
            tVolume = SaveGameWrapper.getInstance().GetFloat("volume");
        }
        SaveGameWrapper.getInstance().ResetEverything();
        if (DeveloperCfg.ShouldResetEverything())
        {
            TypomanAchievement.ResetEverything();
            QuotationManager.ResetFoundQuotations();
        }
        SaveGameWrapper.getInstance().SetFloat("volume", tVolume);
        MobileManager.Instance.gameStatsManager.ResetDeathValues();
    }

	public static float GetBrightness ()
	{
		return brightness;
	}
	
	public static float GetGamma ()
	{
		return gamma;
	}

    /// <summary>
    /// Chooses the tutorial segment for the demo or the main build.
    /// </summary>
    void SetTutorialSegmentNumber()
    {
        wSTutorialSegmentNumber = isDemoMenu ? demoWSTutorialSegmentNumber : mainWSTutorialSegmentNumber;
    }

    /// <summary>
    /// Each frame this advances the ad timer. Once the logos and initialization are done, it either
    /// watches for the menu being opened (menu closed) or routes input to the open screen. Finally
    /// it steps any requested music fades in the pause menu.
    /// </summary>
    void Update()
    {
        // Unscaled time keeps the countdown running while the game is paused.
        adTimeCounter += Time.unscaledDeltaTime;

        // The countdown sets the flag at most once until ResetAdTimer clears it, and it never sets
        // it in demo versions. The flag is also persisted.
        if(adTimeCounter >= adTimeInterval && showAdOnNextDeath == false && !MobileManager.Instance.IsDemoVersion())
        {
            if (FindObjectOfType<WordScrambler>() != null)
            {
                // If a word scrambler exists, its cancel sound plays when the ad becomes due.
                WordScrambler.PlayCancelScrambleSound();
            }
            Debug.Log("TIME EXPIRED. Showing Video on next death");
            showAdOnNextDeath = true;
            SaveGameWrapper.getInstance().SetInt("WatchAdAfterDeath", 1);
        }

        if (demoInstallationExpired)
        {
            return;
        }

        if (!BothLogosDrawnAtStart())
        {
            return;
        }

        if (!mMenuIsInitialized)
        {
            loadingObject.SetActive(true);
            return;
        }

        // if menu is off, activate with key
        // don't open if restart is activated at the moment
        if (!menuActive)
        {
            // The pause background canvas is hidden during play.
            if(mCanvasBackground.activeSelf)
            {
                mCanvasBackground.SetActive(false);
            }
            // Opening is refused while the loading object is up, and the save is flushed each time
            // the menu opens.
            if (PlayerRequestedMenuActivation() && !loadingObject.activeSelf)
            {
                ActivateMenu(true);
                ResetSelection();
                SaveGameWrapper.getInstance().SaveGameStorage();
            }
            // Main-menu music fades out during play.
            if (gameStarted)
            {
                StopMenuMusic();
            }
        }
        else
        {
            // One Update is dropped after a screen switch; see GoBackToSettings and
            // GoBackToMainMenu.
            if (mSkipUpdate)
            {
                mSkipUpdate = false;
                return;
            }

            if (MenuIsMainMenu())
            {
                CheckKonamiCode();
            }

            InkTimer();

            if (MenuIsGameMenu())
            {
                // Back closes the pause menu from its top level. On mobile it closes the menu from
                // any sub screen.
                if (MyInput.MenuBackKeyDown() && (SubMenuIsNone() || DeveloperCfg.IsMobile()))
                {
                    ContinueGame();
                    return;
                }
            }

            if (drawMenuPoints)
            {
                // Segment dragging is skipped while contrast sprites are shown.
                if (!contrastSpritesActive && SubMenuIsChapterSelection())
                {
                    GoThroughSegmentIndexes();
                }

                if (gameStarted)
                {
                    // The activation key closes the pause menu only from its top level, and never
                    // during the restart fade.
                    if (MyInput.MenuActivationKeyDown() && !restartmenu && SubMenuIsNone())
                    {
                        ActivateMenu(false);
                        if (SubMenuIsHint())
                        {
                            HideHint();
                        }
                        SubMenuAsNone();

                        if (contrastSpritesActive)
                        {
                            ContrastSpritesActive(false);
                        }
                    }
                }
                else
                {
                    // Before a game has started, back leaves most sub screens straight to the top
                    // list. The brightness, credits, controls, reset and restart screens are
                    // excluded here and handled further down, where they return to settings
                    // instead.
                    if (!SubMenuIsNone() && MyInput.MenuBackKeyDown())
                    {
                        // Close mini game
                        if (SubMenuIsMiniGames())
                        {
                            mMiniGameView.SetActive(false);
                        }
                        else if (SubMenuIsRestartMessage())
                        {
                            m_RestartMessage.SetActive(false);
                        }
                        if (!SubMenuIsBrightness() && !SubMenuIsCredits() && !SubMenuIsControls() && !SubMenuIsResetAllProgress() && !SubMenuIsRestartMessage()) {
                            GoBackToMainMenu();
                        }
                    }
                }

                if (SubMenuIsNone())
                {
                    GoThroughIndexes();
                }
                else if (SubMenuIsChapterSelection())
                {
                    if (MyInput.MenuBackKeyDown())
                    {
                        GoBackToMainMenu();
                    }
                    else if ( MyInput.MenuActionKeyDown())
                    {
                        // Starts the segment currently shown in the selector.
                        startSegment = segmentNumber;
                        PlayMenuSound(2);
                        LoadEmptyScene();
                        SubMenuAsNone();
                    }
                }
                else if ( SubMenuIsMiniGames() && MyInput.MenuActionKeyDown())
                {
                    // Save the active scene
                    mMiniGameSceneIndex = mMiniGameView.GetValueOfActiveCell();
                    // The chosen cell is stored first, but the mini game loads only when
                    // MinigamesUnlocked holds 111.
                    if (SaveGameWrapper.getInstance().HasKey("MinigamesUnlocked") && SaveGameWrapper.getInstance().GetInt("MinigamesUnlocked") == 111)
                    {
                        loadMiniGame();
                    }
                    return;
                }
                else if (SubMenuIsHint())
                {
                    if (MyInput.MenuBackKeyDown())
                    {
                        GoBackToMainMenu();
                        HideHint();
                    }
                    else if (MyInput.MenuActionKeyDown())
                    {
                        // Action advances the hint only when the hero stands in a hint area.
                        if (myHintSystem.HeroIsInHintArea() == true)
                        {
                            myHintSystem.SwitchHintPhases (false);
                        }
                    }
                }
                else if (SubMenuIsSettings())
                {
                    GoThroughIndexes();

                    if (MyInput.MenuBackKeyDown())
                    {
                        GoBackToMainMenu();
                    }
                }
                else
                {
                    if (MyInput.MenuBackKeyDown())
                    {
                        // Close mini game
                        if (SubMenuIsMiniGames())
                        {
                            mMiniGameView.SetActive(false);
                        }

                        // back is not allowed while adjusting brightness at first startup
                        if (mFirstStartup && SubMenuIsBrightness())
                        {
                        }
                        else if (SubMenuIsBrightness() || SubMenuIsCredits() || SubMenuIsControls() || SubMenuIsResetAllProgress() || SubMenuIsRestartMessage())
                        {
                            // Leaving these screens flushes storage, so changes made there are
                            // kept.
                            SaveGameWrapper.getInstance().SaveGameStorage();
                            GoBackToSettings();
                        }
                        else
                        {
                            GoBackToMainMenu();
                        }
                    }
                    else if (MyInput.MenuActionKeyDown())
                    {
                        if (SubMenuIsBrightness())
                        {
                            // Commits the previewed gamma and persists it.
                            gamma = tmpGamma;
                            SaveGameWrapper.getInstance().SetFloat("gamma", gamma);
                            SaveGameWrapper.getInstance().SaveGameStorage();
                            if (mFirstStartup)
                            {
                                // A first launch goes on to the low-system notice if quality was
                                // set to low at first init; otherwise it goes to the main menu and
                                // ends first-launch mode.
                                if (ScreenManager.qualitiyFirstInitToLow)
                                {
                                    SubMenuAsLowSystemMessage();
                                }
                                else
                                {
                                    mFirstStartup = false;
                                    GoBackToMainMenu();
                                }
                            }
                            else
                            {
                                GoBackToSettings();
                            }
                        }
                        else if (SubMenuIsLowSystemMessage())
                        {
                            mFirstStartup = false;
                            GoBackToMainMenu();
                            ScreenManager.qualitiyFirstInitToLow = false;
                        }
                        else if (SubMenuIsResetAllProgress())
                        {
                            ResetAllProgress();
                        }
                        else if ( SubMenuIsControls())
                        {
                            // On the controls screen, the action key switches the keyboard
                            // mapping.
                            MyInput.GetInstance().ToogleAlternativeKeyboardMapping();
                        }
                        else if (SubMenuIsRestartMessage())
                        {
                            m_RestartMessage.SetActive(false);
                            GoBackToSettings();
                        }
                    }
                }
            }
        }

        // Fades run only in the pause menu. Game music moves toward 0 or toward
        // AudioMixer.staticMusicVolume[0] at volumeChangeSpeed per second, and special music does
        // the same on slot 3.
        if (MenuIsGameMenu())
        {
            if (musicVolumeDown == true)
            {
                if (audioSources[2].volume != 0f)
                {
                    ChangeVolume(-1);
                }
            }
            else if (musicVolumeUp == true)
            {
                if (audioSources[2].volume != AudioMixer.staticMusicVolume[0])
                {
                    ChangeVolume(+1);
                }
            }

            if (specialMusicVolumeDown == true)
            {
                if (audioSources[3].volume != 0f)
                {
                    ChangeSpecialMusicVolume(-1, specialMusicVolumeIndex);
                }
            }
            else if (specialMusicVolumeUp == true)
            {
                if (audioSources[3].volume != AudioMixer.staticMusicVolume[specialMusicVolumeIndex])
                {
                    ChangeSpecialMusicVolume(+1, specialMusicVolumeIndex);
                }
            }
        }
    }

    public static void ScramblerTutorialDone(bool condition)
    {
        if (wordScramblerTutButtonTextShownDone != condition)
        {
            wordScramblerTutButtonTextShownDone = condition;
        }
    }

    /// <summary>
    /// Awards chapter achievements by target scene. Chapters load at chapterNumber + 1, so starting
    /// chapter 1 (scene 2) awards the prologue one, scene 3 chapter 1 and scene 4 chapter 2. It
    /// then frees assets, saves progress and after a frame loads the scene: asynchronously for
    /// chapters, synchronously for scene 0, which also clears mMiniGame.
    /// </summary>
    IEnumerator WaitAndLoadScene(int index)
    {
        TypomanAchievement.ResetHeroDiedInFireRun();
        if (index - 1 == 1)
        {
            TypomanAchievement.UnlockProloge();
        }
        else if (index - 1 == 2)
        {
            TypomanAchievement.UnlockChapter1();
        }
        else if (index - 1 == 3)
        {
            TypomanAchievement.UnlockChapter2();
        }

        float start_time = Time.realtimeSinceStartup;
        UnloadAndFreeMemory();
        SaveProgress();

        yield return new WaitForEndOfFrame();
        float unload_time = Time.realtimeSinceStartup;

        float load_time = Time.realtimeSinceStartup;

        if (index != 0)
        {
            // The async load is not awaited; the tutorial flag below is set one frame after the
            // load starts.
            SceneManager.LoadSceneAsync(index, LoadSceneMode.Single);
        }
        else
        {
            if (mMiniGame)
            {
                mMiniGame = false;
            }

            SceneManager.LoadScene(index, LoadSceneMode.Single);
        }

        yield return new WaitForEndOfFrame();
        float load_time_end = Time.realtimeSinceStartup;

        // Any position not past the tutorial segment falls into the second branch, so the flag
        // ends up true exactly when the tutorial segment has been passed.
        if(ScrambleTutSegmentPassed())
        {
            ScramblerTutorialDone( true );
        }
        else if((InScrambleTutSegment()) || !ScrambleTutSegmentReached())
        {
            ScramblerTutorialDone( false );
        }
    }

    /// <summary>
    /// Disables the audio, animators and hero of the current scene first, so nothing keeps playing
    /// while the new scene loads.
    /// </summary>
    public void LoadScene(int index)
    {
        DisableActiveObjectsInActualScene();
        StartCoroutine(WaitAndLoadScene(index));
    }

    /// <summary>
    /// Chapter scenes sit at build index chapterNumber + 1. The menu object survives the load, and
    /// gameStarted switches it to pause-menu behaviour.
    /// </summary>
    void RestartGame(int thisChapterIndex)
    {
        DontDestroyOnLoad(gameObject);
        LoadScene( chapterNumber + 1 );
        gameStarted = true;
    }

    /// <summary>
    /// Target of the intermediate scene: mini games load scene 7, and anything else loads the
    /// current chapter.
    /// </summary>
    public void LoadSceneFromEmptyManager()
    {
        if (mMiniGame)
        {
            DontDestroyOnLoad(gameObject);
            LoadScene(7);
            gameStarted = true;
        }
        else
        {
            RestartGame(chapterNumber);
        }
    }

    /// <summary>
    /// Except on Linux and iOS, unloads the sprites of every spawned segment, drops the world's
    /// spawn lists and destroys the parallax object with its textures so the memory can be
    /// reclaimed. The letter prefabs and sprites are then reloaded into fresh dictionaries for the
    /// next scene.
    /// </summary>
    void UnloadAndFreeMemory()
    {
        if (!DeveloperCfg.IsLinux() && !DeveloperCfg.IsIOS() && worldScript != null)
        {
            // Go over all game segments and unload all sprites (recursive on all childs)
            foreach (GameObject spawnObject in worldScript.spawnObjects)
            {
                if (spawnObject != null)
                {
                    myClasses.ResourceManager.UnloadSpriteRecursive(spawnObject.transform);
                }
            }

            foreach (GameObject wiiSpawnObject in worldScript.spawnWcObjects)
            {
                if (wiiSpawnObject != null)
                {
                    myClasses.ResourceManager.UnloadSpriteRecursive(wiiSpawnObject.transform);
                }
            }

            // Clear out all references so they can and must be GC'ed
            worldScript.spawnObjects = null;
            worldScript.spawnWcObjects = null;
            worldScript.spawnPrefabs = null;
            worldScript.spawnWcPrefabs = null;

            if (worldScript.backgroundParallax != null)
            {
                worldScript.backgroundParallax.isUnloading = true;
                Transform parallaxObj = worldScript.transform.FindChild("Parallax");
                if (parallaxObj != null)
                {
                    Destroy(parallaxObj.gameObject);
                }
                worldScript.backgroundParallax.UnloadBackgrounds();
                worldScript.backgroundParallax.UnloadForegrounds();
            }
        }

        GetLetterPrefabs();
        GetLetterSprites();
    }

    /// <summary>
    /// Matches every sprite in Sprites/letterset against letter_&lt;x&gt; and
    /// letterset_Georgia_&lt;x&gt;. The first match fills letterSprites[x] or
    /// georgiaLetterSprites["georgia_" + x], and sprites that match neither name are ignored.
    /// Dictionary.Add throws if two sprites carry the same name.
    /// </summary>
    void GetLetterSprites()
    {
        letterSprites = new Dictionary<string, Sprite>();
        georgiaLetterSprites = new Dictionary<string, Sprite>();
        Sprite[] x = Resources.LoadAll<Sprite>("Sprites/letterset");
        for (int i = 0; i < x.Length; i++)
        {
            for (int j = 0; j < letterStrings.Length; j++)
            {
                string name = "letter_" + letterStrings[j];
                string nameGeorgia = "letterset_Georgia_" + letterStrings[j];
                if (x[i].name == name)
                {
                    letterSprites.Add(letterStrings[j], x[i]);
                    break;
                }
                else if (x[i].name == nameGeorgia)
                {
                    georgiaLetterSprites.Add("georgia_" + letterStrings[j], x[i]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Loads one prefab per letter a to z from Prefabs/Letters/letter_&lt;x&gt;. Resources.Load
    /// gives null for a missing prefab, and that null is stored under the letter.
    /// </summary>
    void GetLetterPrefabs()
    {
        letterPrefabs = new Dictionary<string, GameObject>();
        for (int i = 0; i < letterStrings.Length; i++)
        {
            letterPrefabs.Add(letterStrings[i], Resources.Load("Prefabs/Letters/letter_" + letterStrings[i]) as GameObject);
        }
    }

    /// <summary>
    /// Resets to an empty, undrawn menu before the logo sequence starts.
    /// </summary>
    void SetStartParameters()
    {
        menuPointsCount = 0;
        SubMenuAsNone();
        drawMenuPoints = false;
        drawInkSplatters = false;
    }

    /// <summary>
    /// Starts looping menu music on slot 0 only if nothing is playing there, using the main-menu or
    /// in-game mixer tables.
    /// </summary>
    void PlayMenuAudio()
    {
        if (audioSources[0].isPlaying == false)
        {
            if (MenuIsMainMenu())
            {
                myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[0], AudioMixerMenu.staticMenuAudio[0], AudioMixerMenu.staticMenuVolume[0], true, 0f, true);
                audioSources[0].volume = (AudioMixerMenu.staticMenuVolume[0] * AudioMixerMenu.staticMasterVolume);
            }
            else if (MenuIsGameMenu())
            {
                myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[0], AudioMixer.staticMenuAudio[0], AudioMixer.staticMenuVolume[0], true, 0f, true);
            }
        }
    }

    /// <summary>
    /// Returns the current entry to its plain sprite, moves the selection to 0 and highlights that
    /// entry. The used* arrays must already be built.
    /// </summary>
    public void ResetSelection()
    {
        if (selectionIndex != 0)
        {
            usedMenuPoints[selectionIndex] = usedInactiveMenuPoints[selectionIndex];
        }
        selectionIndex = 0;
        mMenuSelection.SetSelectionIndex(selectionIndex);
        usedMenuPoints[0] = usedActiveMenuPoints[0];
    }

    IEnumerator MenuWasActive(bool condition)
    {
        yield return new WaitForEndOfFrame();
        menuWasActive = condition;
    }

    /// <summary>
    /// Opens or closes the menu, always starting from the top list. On mobile, opening jumps
    /// straight into chapter selection and remembers the current chapter and segment. Closing with
    /// isClosedByUser restores them, so browsing the selector without starting a segment leaves the
    /// position unchanged.
    /// </summary>
    public void ActivateMenu(bool condition, bool isClosedByUser = false)
    {
        mLastSelectedMainMenu = 0;
        mLastSelectedSettings = 0;
        GoBackToMainMenu();
        menuActive = condition;
        StartCoroutine(MenuWasActive(condition));

        if(DeveloperCfg.IsMobile() && condition)
        {
            hasBeenSaved = true;
            savedSegmentNumber = segmentNumber;
            savedChapterNumber = chapterNumber;
            startSegment = segmentNumber;
            menuSegmentCuts.EnableCamera();
            drawMenuPoints = true;
            contrastSpritesActive = false;
            SubMenuAsChapterSelection();
            menuSegmentCuts.StartSetup();
            menuSegmentCuts.EnableCuts(true);
            PassSegmentSelectionIndexToSegmentCuts();
        }
        else if(DeveloperCfg.IsMobile() && !condition)
        {
            menuSegmentCuts.DisableCamera();
            if(hasBeenSaved && isClosedByUser)
            {
                segmentNumber = savedSegmentNumber;
                chapterNumber = savedChapterNumber;
                startSegment = segmentNumber;
                hasBeenSaved = false;
            }
        }
    }
    
    /// <summary>
    /// Draws the chapter name and the segment number in the lower third of the screen for non-demo
    /// builds.
    /// </summary>
    void DrawChapterSelection()
    {
        if (MenuIsDemoMenu() == false)
        {
            Rect rect = new Rect(0, screenSize.y / 1.5f, screenSize.x, screenSize.y / 4);
            GUI.BeginGroup(rect);
			GUIStyle labelStyle = new GUIStyle();
			labelStyle.normal.textColor = new Color (0.42f, 0.42f, 0.42f, 1.0f);
			labelStyle.fontSize = (int)(screenSize.y / 20.0f);
            labelStyle.alignment = TextAnchor.MiddleCenter;
			labelStyle.fontStyle = FontStyle.Bold;

			GUI.Label(new Rect(0, 0, rect.width, rect.height), chapterName[chapterNumber], labelStyle);

            GUI.Label(new Rect(0, labelStyle.fontSize * 1.4f, rect.width, rect.height), "- " + segmentNumber + " -", labelStyle);
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Mobile drag selection. A touch start records the chapter and segment as the origin. While
    /// the touch lasts, GetXWide × 4 splits into a whole-segment jump and a fractional offset for
    /// the cut view: GetXWide -0.6 gives -2.4, a jump of +2 and an offset of 0.4 × 4 = 1.6. Jumps
    /// past a chapter's end carry into the neighbouring chapter.
    /// </summary>
    void GoThroughSegmentIndexes()
    {
        int leftMaxIndex = 0, rightMaxIndex = chapterSegmentMaxIndex.Length - 1;
        float deltaTime = Time.unscaledDeltaTime;
        float speed = chapterMenuSpeed;
        // The first call records an origin even when there is no touch.
        if (!segmentPositionSet)
        {
            m_SegmentOrigin = segmentNumber;
            m_ChapterOrigin = chapterNumber;
            segmentPositionSet = true;
        }
        if (DeveloperCfg.IsMobile())
        {
            if (MyInput.m_TouchJoyStick != null)
            {
                if (MyInput.m_TouchJoyStick.DoesTouchBegin(0, false) && !touchNeedToEnd)
                {
                    m_SegmentOrigin = segmentNumber;
                    m_ChapterOrigin = chapterNumber;
                    menuSegmentCuts.m_Offset = Vector3.zero;
                    // set that touch needs to end
                    touchNeedToEnd = true;
                }
                else if (MyInput.m_TouchJoyStick.DoesTouchEnd(0) && touchNeedToEnd)
                {
                    m_SegmentOrigin = segmentNumber;
                    m_ChapterOrigin = chapterNumber;
                    touchNeedToEnd = false;
                    menuSegmentCuts.m_Offset = Vector3.zero;
                }
            }

            if (touchNeedToEnd)
            {
                // scroll logic
                int jumpMovement = -(int)(MyInput.m_TouchJoyStick.GetXWide() * 4);
                float movement = -(MyInput.m_TouchJoyStick.GetXWide() * 4) - jumpMovement;
                // Forward drags stop at the furthest segment reached and leave the position
                // unchanged.
                if ((ActualSegmentIndex() >= segmentsAchieved) && jumpMovement > 0)
                {
                    return;
                }
                menuSegmentCuts.m_Offset = new Vector3(movement * 4.0f, 0f, 0f);
                m_SegmentFromOrigin = m_SegmentOrigin + jumpMovement;
                segmentNumberInterpolation = segmentNumber;
                mSegmentSelectionPressAllowed = false;
                mSelectionBounce = 0f;

                segmentNumber = m_SegmentFromOrigin;
                chapterNumber = m_ChapterOrigin;
                // segment 1 of the prologue is skipped
                if (segmentNumber == 1 && chapterNumber == 0)
                {
                    if (jumpMovement < 0)
                    {
                        segmentNumber = 0;
                    }
                    else
                    {
                        segmentNumber = 2;
                    }
                }
                // Carry backward: from chapter 1 segment 0, a jump of -2 gives chapter 0 segment 8
                // + 1 - 2 = 7.
                if ((chapterNumber > leftMaxIndex) && m_SegmentFromOrigin < 0)
                {
                    chapterNumber = m_ChapterOrigin - 1;
                    segmentNumber = chapterSegmentMaxIndex[chapterNumber] + 1 + m_SegmentFromOrigin;
                }
                else if ((chapterNumber < rightMaxIndex) && (m_SegmentFromOrigin > chapterSegmentMaxIndex[m_ChapterOrigin]))
                {
                    // Carry forward: from chapter 0 segment 7, a jump of +3 reaches 10, past the
                    // maximum of 8, so the result is chapter 1 segment 10 - 8 - 1 = 1.
                    chapterNumber = m_ChapterOrigin + 1;
                    segmentNumber = m_SegmentFromOrigin - chapterSegmentMaxIndex[m_ChapterOrigin] - 1;
                }
                else if (chapterNumber == leftMaxIndex)
                {
                    // In the first or last chapter the segment is clamped to that chapter's range
                    // instead of carrying.
                    segmentNumber = Mathf.Clamp(segmentNumber, 0, chapterSegmentMaxIndex[leftMaxIndex]);
                }
                else if (chapterNumber == rightMaxIndex)
                {
                    segmentNumber = Mathf.Clamp(segmentNumber, 0, chapterSegmentMaxIndex[rightMaxIndex]);
                }
                PassSegmentSelectionIndexToSegmentCuts();
            }
        }
        else if (!DeveloperCfg.IsMobile())
        {
            // Without touch input, only the selector's animation state is reset here.
            Debug.Log("Stuff");
            mSegCutMovement = 0;
            chapterMenuSpeed = 4f;
            mSelectionBounce = mSelectionBounce;
            segmentNumberInterpolation = segmentNumber;
            mSegmentSelectionPressAllowed = true;
        }
    }

    /// <summary>
    /// Each ink line is one height tall and 1, 2 or 4 heights wide, depending on its index. Indices
    /// outside 0 to 12 keep their previous size.
    /// </summary>
    void GetInkLineSizes(int inkLineIndex, int inkLineHeight)
    {
        switch (inkLineIndex)
        {
            case 1:
            case 2:
            case 5:
            case 8:
            case 11:
                inkLinesSizes[inkLineIndex] = new Vector2(inkLineHeight, inkLineHeight);
                break;
            case 4:
            case 7:
            case 9:
            case 10:
            case 12:
                inkLinesSizes[inkLineIndex] = new Vector2(inkLineHeight * 2, inkLineHeight);
                break;
            case 0:
            case 3:
            case 6:
                inkLinesSizes[inkLineIndex] = new Vector2(inkLineHeight * 4, inkLineHeight);
                break;
            default:
                break;
        }
    }

    private void SetInitialChapterAndSegment()
    {
    }

    /// <summary>
    /// After three seconds, removes both cache letters from WordCraft.segmentLetters and destroys
    /// them together with their anchor objects. letterCachePositions is then null, so
    /// CacheWordCraftScript can run only once.
    /// </summary>
    IEnumerator DestroyCacheLetters(GameObject[] cacheLetters)
    {
        yield return new WaitForSeconds(3);

        for (int i = 0; i < 2; i++)
        {
            Transform done = cacheLetters[i].GetComponent<LetterChilds>().triggerLetter;
            WordCraft.segmentLetters.Remove(done);
            Destroy(cacheLetters[i]);
            Destroy(letterCachePositions[i].gameObject);
        }
        letterCachePositions = null;
    }

    /// <summary>
    /// Spawns two letter-b objects at the cache anchors under the menu, with "bb" as the only
    /// allowed word, and schedules their removal.
    /// </summary>
    void CacheWordCraftScript()
    {
        GameObject[] cacheLetters = new GameObject[2];
        WordCraft.allowedWords = new List<string>();
        WordCraft.allowedWords.Add("bb");
        for (int i = 0; i < 2; i++)
        {
            cacheLetters[i] = Instantiate(letterBCachePrefab, letterCachePositions[i].position, Quaternion.identity) as GameObject;
            cacheLetters[i].transform.parent = myTransform;
        }
        StartCoroutine(DestroyCacheLetters(cacheLetters));
    }

    /// <summary>
    /// Places the 13 ink lines at fixed fractions of the logo rectangle, so they follow normalLogo
    /// when it is resized.
    /// </summary>
    void GetInkLinePositions()
    {
        inkLinePositions[0] = new Vector2(normalLogo.x + normalLogo.width / 3.95f, normalLogo.y + normalLogo.height / 5.35f);
        inkLinePositions[1] = new Vector2(normalLogo.x + normalLogo.width / 3.8f, normalLogo.y + normalLogo.height / 2.25f);
        inkLinePositions[2] = new Vector2(normalLogo.x + normalLogo.width / 4.55f, normalLogo.y + normalLogo.height / 1.635f);
        inkLinePositions[3] = new Vector2(normalLogo.x + normalLogo.width / 3.185f, normalLogo.y + normalLogo.height / 1.336f);
        inkLinePositions[4] = new Vector2(normalLogo.x + normalLogo.width / 2.55f, normalLogo.y + normalLogo.height / 1.635f);

        inkLinePositions[5] = new Vector2(normalLogo.x + normalLogo.width / 1.07f, normalLogo.y + normalLogo.height / 3.48f);
        inkLinePositions[6] = new Vector2(normalLogo.x + normalLogo.width / 1.94f, normalLogo.y + normalLogo.height / 1.505f);
        inkLinePositions[7] = new Vector2(normalLogo.x + normalLogo.width / 1.62f, normalLogo.y + normalLogo.height / 3.15f);
        inkLinePositions[8] = new Vector2(normalLogo.x + normalLogo.width / 1.276f, normalLogo.y + normalLogo.height / 2.46f);
        inkLinePositions[9] = new Vector2(normalLogo.x + normalLogo.width / 1.25f, normalLogo.y + normalLogo.height / 1.77f);
        inkLinePositions[10] = new Vector2(normalLogo.x + normalLogo.width / 1.19f, normalLogo.y + normalLogo.height / 3.4f);
        inkLinePositions[11] = new Vector2(normalLogo.x + normalLogo.width / 1.095f, normalLogo.y + normalLogo.height / 1.88f);
        inkLinePositions[12] = new Vector2(normalLogo.x + normalLogo.width / 2.36f, normalLogo.y + normalLogo.height / 2.86f);
    }

    /// <summary>
    /// Puts every line back at frame 0 and restarts the one-second delay.
    /// </summary>
    void ResetInkAnimations()
    {
        for (int i = 0; i < inkLineAnimationIndexes.Length; ++i)
        {
            inkLineAnimationIndexes[i] = 0;
            inkLineAnimationTime[i] = 0;
        }
        ResetInkTimer();
    }

    void GetInkLineSprites(bool getSprites)
    {
        if (getSprites)
        {
            inkLineSpritesCount = new int[] { 116, 49, 61, 161, 101, 162, 96, 161, 99, 119, 150, 80, 138 };
            inkLineSprites = new List<Texture2D[]>();
            inkLinesSizes = new Vector2[inkLineSpritesCount.Length];
            inkLinePositions = new Vector2[inkLineSpritesCount.Length];
            inkLineAnimationIndexes = new int[inkLineSpritesCount.Length];
            inkLineAnimationTime = new float[inkLineSpritesCount.Length];
        }

        int inkLineHeight = (int)(normalLogoSize.y / 15);
        for (int i = 0; i < inkLineSpritesCount.Length; ++i)
        {
            if (getSprites)
            {
                inkLineSprites.Add(new Texture2D[inkLineSpritesCount[i]]);
                for (int j = 0; j < inkLineSpritesCount[i]; ++j)
                {
                    inkLineSprites[i][j] = Resources.Load<Texture2D>("inklines/inkline_" + (i + 1) + "/inkline_" + (i + 1) + "_" + j);
                }
            }
            GetInkLineSizes(i, inkLineHeight);
        }
    }

    /// <summary>
    /// Logo rectangles for the current menuSize. The main logo is half its texture size ×
    /// mImageScaling, centred horizontally one fifth of the way down. The two start logos are
    /// menuSize / 3 tall with their aspect kept and centred on screen; menuSize 1296 and an 800 ×
    /// 400 texture give 864 × 432.
    /// </summary>
    void DefineLogoSizes()
    {
        int logoSizeDiv = menuSize / 4;
        normalLogoSize = new Vector2((((Texture2D)logos[0]).width * mImageScaling) / 2,
            (((Texture2D)logos[0]).height * mImageScaling) / 2);
        normalLogo = new Rect((menuSize - normalLogoSize.x) / 2, menuSize / 5, (int)normalLogoSize.x, (int)normalLogoSize.y);

        demoSize = new Rect(0, 0, ((Texture2D)logos[3]).width * mImageScaling, ((Texture2D)logos[3]).height * mImageScaling);

        int smallLogoSizeDivider = menuSize / 8;
        smallLogoSize = new Vector2(smallLogoSizeDivider * 2, smallLogoSizeDivider);
        smallLogo = new Rect((menuSize - smallLogoSize.x) / 2, menuSize / 5, (int)smallLogoSize.x, (int)smallLogoSize.y);

        int allOtherSizeDivider = menuSize / 8;
        allOtherLogosSize = new Vector2(allOtherSizeDivider * 4, allOtherSizeDivider);

        cyviRixLogoSize = menuSize / 12;
        cyviRixLogoHalfSize = cyviRixLogoSize / 2;

        int[] logoAspectHeights = new int[] { menuSize / 3, menuSize / 3 };
        int[] logoAspectWidths = new int[] { ((Texture2D)logos[1]).width * logoAspectHeights[0] / ((Texture2D)logos[1]).height, ((Texture2D)logos[2]).width * logoAspectHeights[1] / ((Texture2D)logos[2]).height };
        Vector2[] logoSize = new Vector2[] { new Vector2(logoAspectWidths[0], logoAspectHeights[0]), new Vector2(logoAspectWidths[1], logoAspectHeights[1]) };

        for (int i = 0; i < logoSize.Length; ++i)
        {
            startLogoRectangles[i] = new Rect(screenSize.x / 2 - logoSize[i].x / 2, screenSize.y / 2 - logoSize[i].y / 2, logoSize[i].x, logoSize[i].y);
        }
    }

    /// <summary>
    /// Credits metrics from screen height. For 1080 px, big text is 27 and normal text 21, with
    /// spacings of 13, 14 and 42.
    /// </summary>
    void DefineCreditsSizes()
    {
        creditsStartPosition = (int)screenSize.y;

        creditsRectangle = new Rect(0, creditsStartPosition, menuRectangle.width, screenSize.y * 4.2f);
        creditsBigTextSize = (int)(screenSize.y / 40f);
        creditsNormalTextSize = (int)(creditsBigTextSize * 0.8f);
        creditsBigSpacing = creditsBigTextSize / 2;
        creditsNormalSpacing = (int)(creditsNormalTextSize / 1.5f);
        creditsBrakeLineSpacing = creditsNormalTextSize * 2;
        horizontalMenuCenter = (int)(menuRectangle.width / 2);

        creditsEndLogoVerticalPosition = (int)(screenSize.y / 1.4f);

        allOtherLogosVerticalPosition = (int)(screenSize.y / 2.7f);
        tradeMarksVerticalPosition = (int)(creditsBrakeLineSpacing * 3.2f);
    }

    /// <summary>
    /// Recomputes all layout from screenSize. mImageScaling makes the brightness comparison image
    /// 1/3.6 of the screen height and scales every other texture by the same factor. menuSize is
    /// 1.2 × screen height, so menuRectangle is shifted up by the excess: 1080 px gives menuSize
    /// 1296 and y = -216.
    /// </summary>
    void DefineAllSizes()
    {
        float imageScaling = screenSize.y / (((Texture2D)mBrightnessCompare[0]).height) / 3.6f;
        mImageScaling = imageScaling;

        screenRatio = screenSize.x / screenSize.y;
        
        menuSize = (int)(screenSize.y * 1.2f);
        menuRectangle = new Rect((screenSize.x - menuSize) / 2, (screenSize.y - menuSize) / 1f, menuSize, menuSize);

        mTextHeight = menuSize / 30f;

        // Needs mTextHeight, which is set just above.
        AsignMenuPointVerticalPositions();

        backSizes = new Vector2[2];
        backSizes[0].y = mTextHeight * 1.5f;
        backSizes[0].x = backSizes[0].y * 6.15f;

        backSizes[1].y = ((Texture2D)backButtons[0]).height * mImageScaling;
        backSizes[1].x = backSizes[1].y * 6.15f;

        controlsSize = new Vector2[3];
        controlsSize[0].x = menuRectangle.width / 1.5f;
        controlsSize[0].y = controlsSize[0].x / 2.06f;

        controlsSize[1].x = menuRectangle.width / 4;
        controlsSize[1].y = controlsSize[1].x * 1.34f;

        controlsSize[2].x = menuRectangle.width * 0.84f;
        controlsSize[2].y = controlsSize[2].x / 3.86f;

        controlsPosition = new Vector2[3];
        controlsPosition[0] = new Vector2((int)(controlsSize[0].x / 4), normalLogo.y);
        controlsPosition[1] = new Vector2((int)(controlsPosition[0].x + controlsSize[0].x - controlsSize[1].x * 1.0f), normalLogo.y + controlsPosition[0].y * 1.5f);
        controlsPosition[2] = new Vector2((int)(screenSize.x / 2 - controlsSize[2].x * 1.0f / 1.28f), (int)(controlsSize[2].y * 2.7f));
        
        acceptSize.y = backSizes[1].y;
        acceptSize.x = acceptSize.y * 6.127f; ;

        sliderSpritesSizes = new Vector3[sliderSprites.Length];
        int sliderSize0 = (int)(screenSize.x / 2.5f);
        sliderSpritesSizes[0] = new Vector2(sliderSize0, sliderSize0 / 26.9f);

        int sliderSize1 = (int)(screenSize.x / 50f);
        sliderSpritesSizes[1] = new Vector2(sliderSize1, sliderSize1 / 0.678f);
        sliderSpritesSizes[2] = sliderSpritesSizes[0];

        float standardSliderSpriteFactor = Mathf.Clamp((sliderSprites[0].height * sliderSprites[0].width) / screenSize.x, 4, 16) / (float)sliderSprites[0].height;
        // The volume bar is created once and keeps its state across resolution changes. The other
        // sliders are rebuilt on every call.
        if (mVolumeSlider == null)
        {
            mVolumeSlider = new ProgressbarGUI(volumeSliderSprite, mImageScaling * 0.9f, volumeSliderSpriteInactive);
        }
        mVolumeSlider.SetFocus(false);
        mVolumeSlider.SetValue(mVolume);

        mBrightnessSlider = new SliderGUI(sliderSprites[0], sliderSprites[1], sliderSprites[2], standardSliderSpriteFactor, false);
        mBrightnessSlider.SetPosition(screenSize.x / 2 - (mBrightnessSlider.GetWidth() / 2), (screenSize.y * 2.2f) / 3);
        mBrightnessSlider.SetActive(true);
        // The slider value is brightness + 0.5, mapping -0.5 to 0.5 onto 0 to 1.
        mBrightnessSlider.SetValue(brightness + 0.5f);

        mGammaSlider = new SliderGUI(sliderSprites[0], sliderSprites[1], sliderSprites[2], standardSliderSpriteFactor, false);
        mGammaSlider.SetPosition(screenSize.x / 2 - (mBrightnessSlider.GetWidth() / 2),
                                 ((screenSize.y * (2.2f) / 3) + mBrightnessSlider.GetHeight() * 2));
        // The preview starts from the committed value. Gamma 1.25 maps to (1.25 - 0.9) / 0.7 =
        // 0.5, the slider centre.
        tmpGamma = gamma;
        float gammaSliderTmp = ((gamma - (mBrightnessMiddle - mBrightnessRange)) /
                                ((mBrightnessMiddle + mBrightnessRange) - (mBrightnessMiddle - mBrightnessRange)));
        mGammaSlider.SetValue(gammaSliderTmp);

        mWordsSlider = new SliderGUI(sliderSpritesVertical[0], sliderSpritesVertical[1], sliderSpritesVertical[2], standardSliderSpriteFactor, true);
        mWordsSlider.SetValue(0f);
        mWordsSlider.SetActive(true);

        mBrightnessCompareRect = new Rect(screenSize.x / 2 - (((Texture2D)mBrightnessCompare[0]).width * imageScaling / 2),
                                          mGammaSlider.GetPositionY() - ((Texture2D)mBrightnessCompare[0]).height * imageScaling - mGammaSlider.GetHeight(),
                                          ((Texture2D)mBrightnessCompare[0]).width * imageScaling,
                                          ((Texture2D)mBrightnessCompare[0]).height * imageScaling);

        // Scrap Books
        mScrabBookRect = new Rect(0.0f, 0.0f, screenSize.x * 4.0f / 5.0f, screenSize.y * 1.1f / 2.0f); // total with both books
        // The scrapbook is centred, and the two pages split the width left after an 80 px middle
        // strip. A 1920 px wide screen gives 1536 in total and pages 728 wide.
        mScrabBookRect.x = screenSize.x / 2 - (mScrabBookRect.width / 2);
        mScrabBookRect.y = screenSize.y / 2 - (mScrabBookRect.height / 2);
        mScrabBookRectMiddle = new Rect((screenSize.x / 2) - (40.0f), mScrabBookRect.y, 80.0f, mScrabBookRect.height);
        mScrabBookFristPageRect = new Rect(mScrabBookRect.x, mScrabBookRect.y, (mScrabBookRect.width - mScrabBookRectMiddle.width) / 2, mScrabBookRect.height);
        mScrabBookSecondPageRect = new Rect
            (mScrabBookRect.x + mScrabBookRect.width - mScrabBookFristPageRect.width, mScrabBookRect.y, mScrabBookFristPageRect.width, mScrabBookRect.height);
        mScrabBookBorderRect = mScrabBookRectMiddle;
        // The page border is drawn at its texture width, centred on screen.
        mScrabBookBorderRect.width = ((Texture2D)mScrapbookPageborder).width;
        mScrabBookBorderRect.x = (screenSize.x / 2) - (((Texture2D)mScrapbookPageborder).width / 2f);

        // Headlines
        mHeadlineScrapbookRect = new Rect(0, 0, ((Texture2D)mHeadlineScrapbook).width * imageScaling, ((Texture2D)mHeadlineScrapbook).height * imageScaling);
        mHeadlineScrapbookRect.x = screenSize.x / 2 - (mHeadlineScrapbookRect.width / 2);
        // Headlines sit 2.5 unscaled texture heights above the scrapbook.
        mHeadlineScrapbookRect.y = mScrabBookRect.y - (((Texture2D)mHeadlineScrapbook).height) * 2.5f;
        mHeadlineStatsRect = new Rect(0, 0, ((Texture2D)mHeadlineStats).width * imageScaling, ((Texture2D)mHeadlineStats).height * imageScaling);
        mHeadlineStatsRect.x = (screenSize.x / 2) - (mHeadlineStatsRect.width / 2);
        mHeadlineStatsRect.y = mScrabBookRect.y - ((Texture2D)mHeadlineStats).height * 2.5f;
        mHeadlineControlesRect = new Rect(0, 0, ((Texture2D)mHeadlineControles).width * imageScaling, ((Texture2D)mHeadlineControles).height * imageScaling);
        mHeadlineControlesRect.x = (screenSize.x / 2) - (mHeadlineControlesRect.width / 2);
        mHeadlineControlesRect.y = mBrightnessCompareRect.y - mBrightnessCompareRect.height * 2 / 3;
        mHeadlineBrightnessRect = new Rect(0, 0, ((Texture2D)mHeadlineBrightness).width * imageScaling, ((Texture2D)mHeadlineBrightness).height * imageScaling);
        mHeadlineBrightnessRect.x = (screenSize.x / 2) - (mHeadlineBrightnessRect.width / 2);
        mHeadlineBrightnessRect.y = mBrightnessCompareRect.y - mBrightnessCompareRect.height * 2 / 3;
        mHeadlineMiniGamesRect = new Rect(0, 0, ((Texture2D)mHeadlineMiniGames).width * imageScaling, ((Texture2D)mHeadlineMiniGames).height * imageScaling);
        mHeadlineMiniGamesRect.x = (screenSize.x / 2) - (mHeadlineMiniGamesRect.width / 2);
        mHeadlineMiniGamesRect.y = mBrightnessCompareRect.y - mBrightnessCompareRect.height * 2 / 3;

        mTextBrightnessRect = new Rect(0, 0, ((Texture2D)mTextBrightness).width * imageScaling, ((Texture2D)mTextBrightness).height * imageScaling);
        mTextBrightnessRect.x = (screenSize.x / 2) - (mTextBrightnessRect.width / 2);
        mTextBrightnessRect.y = mHeadlineBrightnessRect.y + (mTextBrightnessRect.height * 2);

        mResetAllProgressQuestionRect = new Rect(0, 0, ((Texture2D)mResetAllProgressQuestion).width * imageScaling, ((Texture2D)mResetAllProgressQuestion).height * imageScaling);
        mResetAllProgressQuestionRect.x = (screenSize.x / 2) - (mResetAllProgressQuestionRect.width / 2);
        mResetAllProgressQuestionRect.y = (screenSize.y / 2) - (mResetAllProgressQuestionRect.height / 1);

        backSizes[0].x = ((Texture2D)backButtons[0]).width * imageScaling;
        backSizes[0].y = ((Texture2D)backButtons[0]).height * imageScaling;
        backSizes[1].x = ((Texture2D)backButtons[1]).width * imageScaling;
        backSizes[1].y = ((Texture2D)backButtons[1]).height * imageScaling;

        acceptSize.x = acceptSize.x * imageScaling;
        acceptSize.y = acceptSize.y * imageScaling;

        // Credits
        float creditsRectSize = screenSize.y * 0.85f;
        // Credits take 85% of the smaller screen dimension as height with a 16:9 width; 1080 px
        // tall gives 918 × 1632.
        if (screenSize.y > screenSize.x)
        {
            creditsRectSize = screenSize.x * 0.85f;
        }

        mCreditsRect = new Rect(0, 0, 1920f * creditsRectSize / 1080f, creditsRectSize);
        mCreditsRect.x = (screenSize.x / 2) - (mCreditsRect.width / 2);
        mCreditsRect.y = (screenSize.y / 2) - (mCreditsRect.height / 2);
         
        DefineCreditsSizes();
        DefineLogoSizes();

        float controlsHeight = screenSize.y * (1.0f / 3.0f);
        controlsRect = new Rect[2];
        // The controls images are a third of the screen height tall, with widths from their
        // aspect, placed 50 px left and right of the centre.
        controlsRect[0] = new Rect(0, 0, (controlsHeight / ((Texture2D)controls[0]).height) * ((Texture2D)controls[0]).width, controlsHeight);
        controlsRect[0].x = (screenSize.x / 2) - controlsRect[0].width - 50;
        controlsRect[0].y = (screenSize.y / 2) - (controlsRect[0].height * 1.0f / 4.0f);
        controlsRect[1] = new Rect(0, 0, (controlsHeight / ((Texture2D)controls[0]).height) * ((Texture2D)controls[1]).width, controlsHeight);
        controlsRect[1].x = (screenSize.x / 2) + 50;
        controlsRect[1].y = (screenSize.y / 2) - (controlsRect[0].height * 1.0f / 4.0f);

        // The mini game list covers half the screen, centred, starting at the mini game headline.
        // The explanation and headline labels are placed below it.
        Rect miniGameViewRect = new Rect(0, 0, (screenSize.x / 2), (screenSize.y / 2));
        miniGameViewRect.x = (screenSize.x / 2) - (miniGameViewRect.width / 2);
        miniGameViewRect.y = mHeadlineMiniGamesRect.y;
        mMiniGameView.SetRect(miniGameViewRect);
        
        mMiniGameExplanationRect = new Rect(0, 0, miniGameViewRect.width, 200);
        mMiniGameExplanationRect.y = miniGameViewRect.y + miniGameViewRect.height - (mMiniGameExplanationRect.height / 2) + (miniGameViewRect.height * 0.2f);
        mMiniGameExplanationRect.x = (screenSize.x / 2) - (mMiniGameExplanationRect.width / 2);

        mMiniGameHeadlineRect = new Rect(0, 0, miniGameViewRect.width, 60);
        mMiniGameHeadlineRect.y = mMiniGameExplanationRect.y - (mMiniGameHeadlineRect.height / 2);
        mMiniGameHeadlineRect.x = (screenSize.x / 2) - (mMiniGameExplanationRect.width / 2);
    }

    /// <summary>
    /// Frame index for an ink line at 10 frames per second of elapsed time; 2.35 s gives frame 23.
    /// Time stops accumulating once the index reaches the last frame.
    /// </summary>
    int AnimationIndex(int inkIndex, int spritesCount)
    {
        if (inkLineAnimationIndexes[inkIndex] < spritesCount - 1)
        {
            inkLineAnimationTime[inkIndex] += Time.deltaTime;
            float newAnimationTime = inkLineAnimationTime[inkIndex] * 10;
            inkLineAnimationIndexes[inkIndex] = (int)newAnimationTime;
        }

        return inkLineAnimationIndexes[inkIndex];
    }

    void ResetInkTimer()
    {
        startInkTimer = true;
        inkTimer = 0.0f;
    }

    /// <summary>
    /// Counts up to 1 second while startInkTimer is set. The clamp pins the value at exactly 1.0,
    /// which DrawInkSplatters tests for.
    /// </summary>
    void InkTimer()
    {
        if (startInkTimer)
        {
            inkTimer = Mathf.Clamp(inkTimer += Time.deltaTime, 0.0f, 1.0f);
        }
    }

    /// <summary>
    /// Draws nothing until the timer reaches 1. Then it stops the timer and draws each line's
    /// current frame.
    /// </summary>
    void DrawInkSplatters()
    {
        if (inkTimer == 1.0f)
        {
            startInkTimer = false;
            for (int i = 0; i < inkLineSpritesCount.Length; ++i)
            {
                Texture2D drawInkLineTexture = inkLineSprites[i][AnimationIndex(i, inkLineSpritesCount[i])];
                GUI.DrawTexture(new Rect(inkLinePositions[i].x, inkLinePositions[i].y, inkLinesSizes[i].x, inkLinesSizes[i].y), drawInkLineTexture);
            }
        }
    }
    
    /// <summary>
    /// Draws one credits line and returns the next y, half a font size lower.
    /// </summary>
    int DrawNextLine(string text, int fontSize, FontStyle style, int yPosition)
    {
        myStyle.fontSize = fontSize;
        myStyle.fontStyle = style;
        GUI.Label(new Rect(0, yPosition, creditsRectangle.width, fontSize), text, myStyle);

        return yPosition + fontSize / 2;
    }

    /// <summary>
    /// Draws logos[1] as a square centred on the menu and returns the y below it.
    /// </summary>
    int DrawBravolixLogo(int verticalPosition)
    {
        GUI.DrawTexture(new Rect(horizontalMenuCenter - cyviRixLogoHalfSize, verticalPosition, cyviRixLogoSize, cyviRixLogoSize), logos[1]);

        return verticalPosition + cyviRixLogoSize;
    }

    /// <summary>
    /// Rewinds the credits scroll only if it has started.
    /// </summary>
    void ResetCreditsPosition()
    {
        if (creditsAnimationTimer != 0.0f)
        {
            creditsRectangle.y = creditsStartPosition;
            creditsAnimationTimer = 0.0f;
        }
    }

    float CreditsAnimationtimer(float time)
    {
        return Mathf.Clamp(creditsAnimationTimer += Time.deltaTime, 0.0f, time);
    }

    /// <summary>
    /// Scrolls the credits up 25 px per second until the offset reaches the credits height minus
    /// the visible height, then pins it there.
    /// </summary>
    void AnimateCredits()
    {
        if (Mathf.Abs(creditsRectangle.y) < creditsRectangle.height - screenSize.y + menuRectangle.y)
        {
            creditsRectangle.y -= Time.deltaTime * 25;
        }
        else if (creditsRectangle.y != -creditsRectangle.height + screenSize.y - menuRectangle.y)
        {
            creditsRectangle.y = -creditsRectangle.height + screenSize.y - menuRectangle.y;
        }
    }

    /// <summary>
    /// Reads the translated role titles from a spawned prefab whose children are named by index and
    /// English title. The array is sized by the child count, so the prefab needs at least 26
    /// children with these names; a missing name makes FindChild yield null and GetComponent throw.
    /// </summary>
    string[] GetCreditsTranslations()
    {
        GameObject creditsTranslationObject = Instantiate(creditsTranslationsPrefab);
        string[] tmpTranslations = new string[creditsTranslationObject.transform.childCount];
        tmpTranslations[0] = GetCreditTranslation(creditsTranslationObject, "0 a game by");
        tmpTranslations[1] = GetCreditTranslation(creditsTranslationObject, "1 executive producer");
        tmpTranslations[2] = GetCreditTranslation(creditsTranslationObject, "2 written and directed by");
        tmpTranslations[3] = GetCreditTranslation(creditsTranslationObject, "3 art director");
        tmpTranslations[4] = GetCreditTranslation(creditsTranslationObject, "4 technical director");
        tmpTranslations[5] = GetCreditTranslation(creditsTranslationObject, "5 project management");
        tmpTranslations[6] = GetCreditTranslation(creditsTranslationObject, "6 game design");
        tmpTranslations[7] = GetCreditTranslation(creditsTranslationObject, "7 programming");
        tmpTranslations[8] = GetCreditTranslation(creditsTranslationObject, "8 environment artists");
        tmpTranslations[9] = GetCreditTranslation(creditsTranslationObject, "9 character design");
        tmpTranslations[10] = GetCreditTranslation(creditsTranslationObject, "10 technical artist");
        tmpTranslations[11] = GetCreditTranslation(creditsTranslationObject, "11 level design");
        tmpTranslations[12] = GetCreditTranslation(creditsTranslationObject, "12 animation");
        tmpTranslations[13] = GetCreditTranslation(creditsTranslationObject, "13 visual effects");
        tmpTranslations[14] = GetCreditTranslation(creditsTranslationObject, "14 assistant artist");
        tmpTranslations[15] = GetCreditTranslation(creditsTranslationObject, "15 music & sound design");
        tmpTranslations[16] = GetCreditTranslation(creditsTranslationObject, "16 music");
        tmpTranslations[17] = GetCreditTranslation(creditsTranslationObject, "17 sound");
        tmpTranslations[18] = GetCreditTranslation(creditsTranslationObject, "18 published by");
        tmpTranslations[19] = GetCreditTranslation(creditsTranslationObject, "19 managing director");
        tmpTranslations[20] = GetCreditTranslation(creditsTranslationObject, "20 executive producer");
        tmpTranslations[21] = GetCreditTranslation(creditsTranslationObject, "21 pr & marketing");
        tmpTranslations[22] = GetCreditTranslation(creditsTranslationObject, "22 sales and distribution");
        tmpTranslations[23] = GetCreditTranslation(creditsTranslationObject, "23 development");
        tmpTranslations[24] = GetCreditTranslation(creditsTranslationObject, "24 office administration");
        tmpTranslations[25] = GetCreditTranslation(creditsTranslationObject, "25 special thanks to");
        return tmpTranslations;
    }

    string GetCreditTranslation(GameObject creditsTranslationObject, string name)
    {
        return creditsTranslationObject.transform.FindChild(name).GetComponent<TranslatableString>().Translation;
    }

    /// <summary>
    /// One-time cleanup of mg01_foundwords. It keeps only the words listed in the three easter-egg
    /// text resources; if any were dropped, it saves the reduced dictionary and updates the
    /// easter-egg count. It then stores 111 under checkMG01RemovedWords so the cleanup does not run
    /// again.
    /// </summary>
    void checkForRemovedWords()
    {
        if(SaveGameWrapper.getInstance().GetInt("checkMG01RemovedWords") == 111)
        {
            return;
        }
        Dictionary<string, bool> assambledWords = SaveGameWrapper.getInstance().GetDictionary("mg01_foundwords");
        Dictionary<string, bool> assambledWordsChanged = new Dictionary<string, bool>();

        List<string> heroTransformWords = new List<string>();
        List<string> heroReactionWords = new List<string>();
        List<string> worldEEWords = new List<string>();

        WordCraft.GetWordsFromTxt("EasterEggs/EasterEggWords/heroReactions",ref heroReactionWords);
        WordCraft.GetWordsFromTxt("EasterEggs/EasterEggWords/heroTransforms", ref heroTransformWords);
        WordCraft.GetWordsFromTxt("EasterEggs/EasterEggWords/worldEasterEggs", ref worldEEWords);

        foreach(string key in assambledWords.Keys)
        {
            if(heroTransformWords.Contains(key) || worldEEWords.Contains(key) || heroReactionWords.Contains(key))
            {
                assambledWordsChanged.Add(key, true);
            }
        }
        if (assambledWords.Count != assambledWordsChanged.Count)
        {
            SaveGameWrapper.getInstance().SetDictionary("mg01_foundwords", assambledWordsChanged);
            TypomanAchievement.SetNumberOfCraftedEasterEggsMG01(assambledWordsChanged.Count);
        }
        SaveGameWrapper.getInstance().SetInt("checkMG01RemovedWords", 111);

    }

    /// <summary>
    /// Shows the mini game table with a headline and a description for the selected cell. Cell 0 is
    /// the antonymizer, with its found count shown as stored stat / NUMBER_OF_EASTEREGGS; cell 1 is
    /// the word hunter. Both show the locked text until MinigamesUnlocked holds 111.
    /// </summary>
    void DrawMiniGames()
    {
        GUI.Label(mHeadlineMiniGamesRect, LanguageManager.TRANS("menu.minigames"), mHeadlineFontStyle);
        mMiniGameView.DrawView();
        string myText = string.Empty;
        string headlineText = string.Empty;
        if(mMiniGameView.GetValueOfActiveCell() == 0)
        {
            if (SaveGameWrapper.getInstance().HasKey("MinigamesUnlocked") && SaveGameWrapper.getInstance().GetInt("MinigamesUnlocked") == 111)
            {
                myText = LanguageManager.TRANS("menu.minigame.antonymizer.description");
                headlineText = LanguageManager.TRANS("menu.minigame.antonymizer") + " (" + SaveGameWrapper.getInstance().GetInt("MINIGAME_EASTEREGG_STAT") + "/" + TypomanAchievement.NUMBER_OF_EASTEREGGS + ")";
            }
            else
            {
                myText = LanguageManager.TRANS("menu.minigame.locked.description");
                headlineText = LanguageManager.TRANS("menu.minigame.antonymizer") + " (" + LanguageManager.TRANS("menu.minigame.locked") + ")";
            }
        }
        else if (mMiniGameView.GetValueOfActiveCell() == 1)
        {
            if (SaveGameWrapper.getInstance().HasKey("MinigamesUnlocked") && SaveGameWrapper.getInstance().GetInt("MinigamesUnlocked") == 111)
            {
                myText = LanguageManager.TRANS("menu.minigame.wordhunter.description");
                headlineText = LanguageManager.TRANS("menu.minigame.wordhunter");
            }
            else
            {
                myText = LanguageManager.TRANS("menu.minigame.locked.description");
                headlineText = LanguageManager.TRANS("menu.minigame.wordhunter") + " (" + LanguageManager.TRANS("menu.minigame.locked") + ")";
            }
        }
        GUIStyle scrapBookFontStyle = new GUIStyle();
        scrapBookFontStyle.wordWrap = true;
        scrapBookFontStyle.alignment = TextAnchor.UpperCenter;
        scrapBookFontStyle.font = mStandardFont;
        scrapBookFontStyle.fontSize = (int)Mathf.Clamp(18 * screenSize.x / 1600, 12, 18);
        scrapBookFontStyle.fontStyle = FontStyle.Normal;
        scrapBookFontStyle.normal.textColor = Color.white;
        GUI.Label(mMiniGameExplanationRect, myText, scrapBookFontStyle);
        GUI.Label(mMiniGameHeadlineRect, headlineText, scrapBookFontStyle);
    }

    void DrawCredits()
    {
        GUI.DrawTexture(mCreditsRect, mCreditsTex);
    }
    
    int GetCharacterWidth(char _c, int _fontSize, Font _font, FontStyle _style)
    {
        int width = 0;
        return width;
    }

    /// <summary>
    /// Measures a string with the shared GUI.skin.label, overwriting its font, size and style as a
    /// side effect, and truncates the width to whole pixels.
    /// </summary>
    float GetWidthOfWord(string _c, int _fontSize, Font _font, FontStyle _style)
    {
        float width = 0;
        
        GUI.skin.label.fontSize = _fontSize;
        GUI.skin.label.font = _font;
        GUI.skin.label.fontStyle = _style;
        width = (int)GUI.skin.label.CalcSize(new GUIContent(_c)).x;

        return width;
    }
    /// <summary>
    /// Finds the largest font size, counting down from 25, at which all quotations fit on two
    /// scrapbook pages, and records which quotation indices go on which page. Each size is tried by
    /// laying out every quotation word by word, or character by character for Japanese with Asian
    /// translations. Each quote first reserves 2 × padding of width for its symbol, words wrap when
    /// they would overflow the page width, and a page holds pageHeight / padding lines.
    /// </summary>
    int CalculateQuotationPages(Font _font, FontStyle _style, float _pageWidth, float _pageHeight)
    {
        const int NUM_PAGES = 2;

        myStyle.font = _font;
        myStyle.fontStyle = _style;
        myStyle.fontSize = 25;

        bool calcComplete = false;
        int numQuotes = QuotationManager.GetQuotationsCount();
        mScrapBookFontSize = myStyle.fontSize;
        while(!calcComplete)
        {
            mQuotationPages = null;
            mQuotationPages = new List<List<int>>();
            myStyle.fontSize = mScrapBookFontSize;
            Vector2 fontSizeInPixel = myStyle.CalcSize(new GUIContent("ABCDEFGHIJKLMNOPQRSTUVWXYZ"));
            // The line pitch is 1.5 text heights. With 30 px text that is 45 px, so a 594 px page
            // holds 13 lines.
            float padding = fontSizeInPixel.y * 1.5f;
            float pageHeight = _pageHeight;
            int fontResponseWidthToithpercent = (int)(pageHeight / padding);
            int lineCount = 1;
            int pageCount = 0;
            float currentWidth = 0;
            float spaceWidth = GetWidthOfWord(" ", mScrapBookFontSize, myStyle.font, myStyle.fontStyle);
            for (int i = 0; i < numQuotes; i++)
            {
                // Line breaks inside a quote are treated as spaces.
                string myText = QuotationManager.GetQuotation(i);
                myText = myText.Replace('\n', ' ');
                string[] words;
                if (LanguageManager.GetInstance().IsJapanese() && DeveloperCfg.ShouldUseAsiaTranslations()) {
                    char[] characters = myText.ToCharArray();
                    words = new string[characters.Length];
                    for (int j = 0; j < characters.Length; j++) {
                        words[j] = string.Empty;
                        words[j] += characters[j];
                    }
                } else {
                    words = myText.Split(' ');
                }
                currentWidth += padding * 2;
                for (int j = 0; j < words.Length; j++)
                {
                    float width = GetWidthOfWord(words[j], mScrapBookFontSize, myStyle.font, myStyle.fontStyle);
                    width += spaceWidth;
                    // A wrap before a quote's first word retries that word on the fresh line.
                    if ((currentWidth + width) > _pageWidth)
                    {
                        lineCount++;
                        currentWidth = 0;
                        if (j == 0)
                        {
                            j--;
                            continue;
                        }
                    }
                    currentWidth += width;
                }

                // Page full: the same quotation is tried again on the next page with the line
                // count reset.
                if (lineCount > fontResponseWidthToithpercent)
                {
                    lineCount = 0;
                    pageCount++;
                    currentWidth = 0;

                    i--;
                    if (pageCount >= NUM_PAGES)
                    {
                        break;
                    }
                }
                else
                {
                    if (mQuotationPages.Count <= pageCount)
                    {
                        mQuotationPages.Add(new List<int>());
                    }
                    mQuotationPages[pageCount].Add(i);
                }
            }
            // Too many pages at this size, so the font shrinks by one and everything is laid out
            // again.
            if(pageCount >= NUM_PAGES)
            {
                mScrapBookFontSize -= 1;
            }
            else
            {
                calcComplete = true;
            }
        }
        myStyle.fontSize = mScrapBookFontSize;
        return mScrapBookFontSize;
    }

    /// <summary>
    /// Draws the two pages from mQuotationPages with the same metrics as CalculateQuotationPages,
    /// which must have run for the current font size. Quotes flow inline, each with a quote symbol:
    /// the filled one when the quote is found, the other one otherwise. Found quotes show their
    /// text; unfound ones show a row of dots about as wide as the text.
    /// </summary>
    void DrawScrapbook()
    {
        GUI.Label(mHeadlineScrapbookRect, LanguageManager.TRANS("menu.scrapbook"), mHeadlineFontStyle);
        GUI.DrawTexture(mScrabBookBorderRect, mScrapbookPageborder);
        int numQuotes = QuotationManager.GetQuotationsCount();

        float spaceWidth = GetWidthOfWord(" ", mScrapBookFontSize, mStandardFont, FontStyle.Normal);

        myStyle.font = mStandardFont;
        myStyle.fontSize = mScrapBookFontSize;
        myStyle.fontStyle = FontStyle.Normal;
        myStyle.alignment = TextAnchor.UpperLeft;
        Vector2 fontSizeInPixel = myStyle.CalcSize(new GUIContent("ABCDEFGHIJKLMNOPQRSTUVWXYZ"));
        
        float padding = fontSizeInPixel.y * 1.5f;
        myStyle.normal.textColor = mDarkGreyColor;

        for (int i = 0; i < mQuotationPages.Count; ++i)
        {
            float currentWidth = 0;
            int lineCount = 0;
            float lineStartX = 0.0f;

            Rect currentScrapRect = mScrabBookFristPageRect;
            if (i == 1)
            {
                currentScrapRect = mScrabBookSecondPageRect;
            }

            for (int j = 0; j < mQuotationPages[i].Count; ++j)
            {
                string myText = QuotationManager.GetQuotation(mQuotationPages[i][j]);
                Rect quoteSymbolePosition;
                // When a quote begins a line, its symbol sits half a padding left of the line
                // start; otherwise it sits at the current x.
                if (lineStartX == 0.0f)
                {
                    quoteSymbolePosition = new Rect(currentScrapRect.x + lineStartX - padding / 2.0f, currentScrapRect.y + padding * lineCount - (padding * 1.5f) / 2 + fontSizeInPixel.y / 2, padding * 1.5f, padding * 1.5f);
                }
                else
                {
                    quoteSymbolePosition = new Rect(currentScrapRect.x + lineStartX, currentScrapRect.y + padding * lineCount - (padding * 1.5f) / 2 + fontSizeInPixel.y / 2, padding * 1.5f, padding * 1.5f);
                }

                // No room left on this line for another symbol, so the quote moves to the next
                // line and is retried.
                if (currentWidth + padding * 2 > currentScrapRect.width)
                {
                    lineCount++;
                    --j;
                    currentWidth = 0.0f;
                    lineStartX = 0.0f;
                }
                else
                {
                    if (lineStartX == 0.0f)
                    {
                        currentWidth += padding / 2.0f;
                        lineStartX += padding / 2.0f;
                    }
                    else
                    {
                        currentWidth += padding;
                        lineStartX += padding;
                    }
                    bool quoteFound = QuotationManager.IsQuoteFound(mQuotationPages[i][j]);

                    myText = myText.Replace('\n', ' ');
                    string[] words;
                    if (LanguageManager.GetInstance().IsJapanese() && DeveloperCfg.ShouldUseAsiaTranslations()) {
                        char[] characters = myText.ToCharArray();
                        words = new string[characters.Length];
                        for (int k = 0; k < characters.Length; k++) {
                            words[k] = string.Empty;
                            words[k] += characters[k];
                        }
                    } else {
                        words = myText.Split(' ');
                    }
                    string line = string.Empty;
                    bool continueForBreak = false;
                    for (int k = 0; k < words.Length; k++)
                    {
                        float width = GetWidthOfWord(words[k], myStyle.fontSize, myStyle.font, myStyle.fontStyle) + spaceWidth;
                        if (currentWidth + width > currentScrapRect.width)
                        {
                            // The first word does not fit, so the whole quote restarts on a new
                            // line, and its symbol is not drawn at this position.
                            if (k == 0)
                            {
                                --j;
                                lineCount++;
                                currentWidth = 0;
                                lineStartX = 0.0f;
                                continueForBreak = true;
                                break;
                            }
                            // Dots stand in for the hidden text: one ". " per two characters, then
                            // more until the row is within one dot of the text width. An
                            // 11-character line starts with 5.
                            if (!quoteFound)
                            {
                                // hide the text of quotes not found yet behind dots
                                float textWidth = GetWidthOfWord(line, myStyle.fontSize, myStyle.font, myStyle.fontStyle);
                                float dotWidth = GetWidthOfWord(". ", myStyle.fontSize, myStyle.font, myStyle.fontStyle);
                                string tmpLine = " ";
                                if (lineStartX == 0.0f)
                                {
                                    tmpLine = string.Empty;
                                }
                                for (int tmpI = 0; tmpI < line.Length / 2; ++tmpI)
                                {
                                    tmpLine += ". ";
                                }
                                float currentTmpWidth = GetWidthOfWord(tmpLine, myStyle.fontSize, myStyle.font, myStyle.fontStyle);
                                while (textWidth > currentTmpWidth + dotWidth)
                                {
                                    tmpLine += ". ";
                                    currentTmpWidth += dotWidth;
                                }
                                line = tmpLine;
                                currentWidth = lineStartX + currentTmpWidth;
                            }
                            // Draws the full line, then retries the overflowing word on the next
                            // line.
                            GUI.Label(new Rect(currentScrapRect.x + lineStartX, currentScrapRect.y + padding * lineCount, currentScrapRect.width + 100.0f, fontSizeInPixel.y * 1.2f), line, myStyle);
                            line = string.Empty;
                            lineCount++;
                            --k;
                            currentWidth = 0f;
                            lineStartX = 0.0f;
                        }
                        else
                        {
                            if (currentWidth == 0f)
                            {
                                line = line + words[k];
                            }
                            else
                            {
                                line = line + " " + words[k];
                            }

                            currentWidth += width;
                            if (!quoteFound)
                            {
                                float textWidth = GetWidthOfWord(line, myStyle.fontSize, myStyle.font, myStyle.fontStyle);
                                float dotWidth = GetWidthOfWord(". ", myStyle.fontSize, myStyle.font, myStyle.fontStyle);
                                string tmpLine = " ";
                                if (lineStartX == 0.0f)
                                {
                                    tmpLine = string.Empty;
                                }
                                for (int tmpI = 0; tmpI < line.Length / 2; ++tmpI)
                                {
                                    tmpLine += ". ";
                                }
                                float currentWidthTmp = GetWidthOfWord(tmpLine, myStyle.fontSize, myStyle.font, myStyle.fontStyle);
                                while (textWidth > currentWidthTmp + dotWidth)
                                {
                                    tmpLine += ". ";
                                    currentWidthTmp += dotWidth;
                                }
                                line = tmpLine;
                                currentWidth = lineStartX + currentWidthTmp;
                            }
                            // Last word of the quote: draws what remains, and the next quote
                            // continues on the same line after it.
                            if (k + 1 >= words.Length)
                            {
                                GUI.Label(new Rect(currentScrapRect.x + lineStartX, currentScrapRect.y + padding * lineCount, currentScrapRect.width + 100.0f, fontSizeInPixel.y * 1.2f), line, myStyle);
                                line = string.Empty;
                                lineStartX = currentWidth;
                            }
                        }
                    }
                    if (!continueForBreak)
                    {
                        if (quoteFound)
                        {
                            GUI.DrawTexture(quoteSymbolePosition, mQuoteSymboleTex[0]);
                        }
                        else
                        {
                            GUI.DrawTexture(quoteSymbolePosition, mQuoteSymboleTex[1]);
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Shown only while quality was forced to low at first init.
    /// </summary>
    void DrawLowSystemMessage()
    {
        if(ScreenManager.qualitiyFirstInitToLow)
        {
            GUIStyle myLabelFont = new GUIStyle();
            myLabelFont.fontSize = 30;
            myLabelFont.font = mStandardFont;
            myLabelFont.normal.textColor = Color.white;
            myLabelFont.alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect((screenSize.x * (1f / 2f)) - 100, (screenSize.y * (1f / 2f)) - 50, 200, 50), LanguageManager.TRANS("menu.weaksystem"), myLabelFont);
        }
    }
    
    /// <summary>
    /// Chapter selection header. It shows the chapter title and, below it, found and total
    /// quotations for that chapter with a filled quote symbol to the left. The found counts come
    /// from mQuoatesFoundPerChapter, which SubMenuAsChapterSelection fills.
    /// </summary>
    void DrawChapterHeader()
    {
        if (MenuIsDemoMenu() == false)
        {
            Rect headlineSize = new Rect(0, 0, ((Texture2D)mHeadlineChapters[chapterNumber]).width * mImageScaling, ((Texture2D)mHeadlineChapters[chapterNumber]).height * mImageScaling);
            headlineSize.x = menuRectangle.width / 2 - headlineSize.width / 2;
            headlineSize.y = screenSize.y / 2;

            string chapter = "";
            if (chapterNumber == 0)
            {
                chapter = LanguageManager.TRANS("menu.prologue");
            }
            else
            {
                chapter = LanguageManager.TRANS("menu.chapter") + " " + chapterNumber.ToString();
            }
            GUI.Label(headlineSize, chapter, mHeadlineFontStyle);

            GUIStyle myLabelFont = new GUIStyle();
            myLabelFont.alignment = TextAnchor.UpperCenter;
            myLabelFont.font = mStandardFont;
            myLabelFont.fontSize = (int)Mathf.Clamp(22 * screenSize.x / 1600, 12, 26);
            myLabelFont.fontStyle = FontStyle.Normal;
            myLabelFont.normal.textColor = mDarkGreyColor;
            myLabelFont.alignment = TextAnchor.MiddleCenter;

            string someData = mQuoatesFoundPerChapter[chapterNumber] + "/" + QuotationManager.GetNumberOfQuotationsForChapter(chapterNumber);
            Rect quoteCompletitionSize = new Rect(0, 0, 100, 50);
            quoteCompletitionSize.x = menuRectangle.width / 2 - quoteCompletitionSize.width / 2;
            quoteCompletitionSize.y = screenSize.y / 2 + headlineSize.height;

            GUI.Label(quoteCompletitionSize, someData, myLabelFont);

            Vector2 someSize = myLabelFont.CalcSize(new GUIContent(someData));
            Rect someImageTest = new Rect(0, 0, ((Texture2D)mQuoteSymboleTex[0]).width * mImageScaling, ((Texture2D)mQuoteSymboleTex[0]).height * mImageScaling);
            someImageTest.x = menuRectangle.width / 2 - someSize.x - someImageTest.width / 2;
            someImageTest.y = quoteCompletitionSize.y + quoteCompletitionSize.height / 2 - someImageTest.height / 2; 

            // 0 is quote filled. 1 is quote not filled
            GUI.DrawTexture(someImageTest, mQuoteSymboleTex[0]);
        }
    }

    /// <summary>
    /// Draws the current sub screen: list screens and the logo inside menuRectangle, full-screen
    /// screens outside it. On non-mobile builds it then draws the accept and back hints. No back
    /// hint appears on the first-launch brightness and low-system screens, matching the disabled
    /// back key there.
    /// </summary>
    void DrawMenu()
    {
        if (isDemoMenu)
        {
            DrawDemoLogo();
        }

        GUI.BeginGroup(menuRectangle);
        if (SubMenuIsNone())
        {
            if (drawMenuPoints)
            {
                DrawLogo(normalLogo, isDemoMenu);
                DrawMenuPoints();
            }
        }
        else if (SubMenuIsSettings())
        {
            DrawSettings();
        }
        else if (SubMenuIsChapterSelection() && !DeveloperCfg.IsMobile())
        {
            DrawLogo(normalLogo, isDemoMenu);
            DrawChapterHeader();
        }
        GUI.EndGroup();

        if (SubMenuIsLowSystemMessage())
        {
            DrawLowSystemMessage();
        }
        else if (SubMenuIsBrightness())
        {
            GUI.BeginGroup(menuRectangle);
            DrawLogo(normalLogo, isDemoMenu);
            GUI.EndGroup();
            DrawBrightnessSliders();
        }
        else if (SubMenuIsHelp())
        {
            DrawHelp();
        }
        else if (SubMenuIsControls())
        {
            GUI.BeginGroup(menuRectangle);
            DrawLogo(normalLogo, isDemoMenu);
            GUI.EndGroup();
        }
        else if (SubMenuIsScrapbook())
        {
            // Lays out the pages only when the font size is stale.
            if (mScrapBookFontSize == -1)
            {
                mScrapBookFontSize = CalculateQuotationPages(mStandardFont, FontStyle.Normal, mScrabBookFristPageRect.width, mScrabBookFristPageRect.height);
            }
            DrawScrapbook();
        }
        else if (SubMenuIsResetAllProgress())
        {
            GUI.BeginGroup(menuRectangle);
            DrawLogo(normalLogo, isDemoMenu);
            GUI.EndGroup();
            DrawResetAllProgress();
        }
        else if (SubMenuIsRestartMessage())
        {
            GUI.BeginGroup(menuRectangle);
            DrawLogo(normalLogo, isDemoMenu);
            GUI.EndGroup();
        }
        else if (SubMenuIsStats())
        {
            DrawStats();
        }
        else if (SubMenuIsNone())
        {
            if (drawMenuPoints)
            {
                DrawBuildVersion();
            }
        }
        else if (SubMenuIsMiniGames())
        {
            GUI.BeginGroup(menuRectangle);
            DrawLogo(normalLogo, isDemoMenu);
            GUI.EndGroup();
            DrawMiniGames();
        }
        else if (SubMenuIsCredits())
        {
            DrawCredits();
        }

        if(!DeveloperCfg.IsMobile())
        {
            if (SubMenuIsNone() || SubMenuIsChapterSelection() || SubMenuIsBrightness() || SubMenuIsLowSystemMessage() || SubMenuIsResetAllProgress() || SubMenuIsRestartMessage())
            {
                if (!drawNothing || (drawNothing && drawMenuPoints))
                {
                    if (SubMenuIsNone() || (SubMenuIsBrightness() && mFirstStartup) || (SubMenuIsLowSystemMessage() && mFirstStartup))
                    {
                        DrawAcceptButtonAtBottom();
                    }
                    else
                    {
                        DrawAcceptButtonAboveBackButton();
                    }
                }
            }
            if (!SubMenuIsNone())
            {
                if (!(SubMenuIsBrightness() && mFirstStartup) && !(SubMenuIsLowSystemMessage() && mFirstStartup))
                {
                    DrawBackButton();
                }
            }

        }

        // Resets the shared label alignment and sets its font size to height / 60 after drawing,
        // because GetWidthOfWord and other calls change the shared skin.
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        GUI.skin.label.fontSize = (int)(screenSize.y / 60);
    }

    /// <summary>
    /// Draws the build version at the bottom right, tagged by the first matching build flag in the
    /// order shown. DRM-free builds get no tag.
    /// </summary>
    void DrawBuildVersion()
    {
        if (!DeveloperCfg.ShouldDrawBuildVersion())
        {
            return;
        }
        string buildType = string.Empty;
        if (DeveloperCfg.mPlayerbuild)
        {
            buildType = "(Player)";
        }
        else if (DeveloperCfg.mBetaMode)
        {
            buildType = "(Beta)";
        }
        else if (DeveloperCfg.mEventMode)
        {
            buildType = "(Eventbuild)";
        }
        else if (DeveloperCfg.mTestMode)
        {
            buildType = "(Testbuild)";
        }
        else if (DeveloperCfg.mDRMFree)
        {
            buildType = string.Empty;
        }
        else if (DeveloperCfg.mUT)
        {
            buildType = "(UT)";
        }
        GUIStyle versionStyle = new GUIStyle();
        versionStyle.fontSize = 16;
        versionStyle.normal.textColor = mDarkGreyColor;
        versionStyle.alignment = TextAnchor.LowerRight;
        GUI.Label(new Rect(screenSize.x - 200, screenSize.y - 100, 200, 100), DeveloperCfg.GetBuildVersion() + " " + buildType, versionStyle);
    }

    // sets the coplete menuPointsVertical defining variable
    void AsignMenuPointVerticalPositions()
    {
        // Ten slots. The first sits at menuSize - menuSize / 1.9, and each following one is a text
        // height plus 7 px lower. menuSize 1296 with a text height of 43 gives 614, 664, 714 and
        // so on.
        menuPointVerticalPosition = new int[10];
        for (int i = 0; i < menuPointVerticalPosition.Length; i++)
        {
            if (i == 0)
            {
                menuPointVerticalPosition[i] = menuSize - (int)(menuSize / firstMenuPointPosition);
            }
            else
            {
                menuPointVerticalPosition[i] = menuPointVerticalPosition[i - 1] + (int)mTextHeight - menuPointsVerticalDistance;
            }
        }
    }
    
    // uses imageIndex to sort textures into usedTextures
    void DefineMenupoint(int menuPointIndex, MenuPointIndex imageIndex) {
        // Slot menuPointIndex gets the highlighted or plain sprite, depending on whether it is
        // selected, and remembers both sprites and the enum value. It is sized mTextHeight tall
        // with its width from the sprite aspect, and centred within menuSize.
        if (menuPointIndex == selectionIndex)
        {
            usedMenuPoints[menuPointIndex] = activeMenupoints[(int)imageIndex];
        }
        else
        {
            usedMenuPoints[menuPointIndex] = menuPoints[(int)imageIndex];
        }
        usedActiveMenuPoints[menuPointIndex] = activeMenupoints[(int)imageIndex];
        usedInactiveMenuPoints[menuPointIndex] = menuPoints[(int)imageIndex];
        menuIndexes[menuPointIndex] = (int)imageIndex;
        textSize[menuPointIndex].y = (int)mTextHeight;
        textSize[menuPointIndex].x = (int)((float)usedMenuPoints[menuPointIndex].width / (float)usedMenuPoints[menuPointIndex].height * textSize[menuPointIndex].y);
        menuPointHorizontalPosition[menuPointIndex] = (int)((menuSize - textSize[menuPointIndex].x) / 2);
    }

    /// <summary>
    /// Builds the main menu list from progress and platform. A fresh save gets START, SETTINGS, and
    /// HELP when the language is not English; otherwise RESUME, CHAPTER_SELECTION, MINI_GAMES,
    /// SETTINGS, HELP, STATS and SCRAPBOOK. ACCOUNTPICKER is added under IsXBoxOne, and EXIT when
    /// neither IsXBoxOne nor IsPS4 holds. A fresh English save on desktop gives START, SETTINGS,
    /// EXIT and a count of 3.
    /// </summary>
    void DefineUsedMainMenuPoints()
    {
        menuPointsCount = 0;

        List<MenuPointIndex> usedMenuPoints = new List<MenuPointIndex>();
        if(segmentsAchieved == 0) {
            usedMenuPoints.Add(MenuPointIndex.START);
            usedMenuPoints.Add(MenuPointIndex.SETTINGS);
            if(!LanguageManager.GetInstance().IsEnglish())
            {
                usedMenuPoints.Add(MenuPointIndex.HELP);
            }
        }
        else
        {
            usedMenuPoints.Add(MenuPointIndex.RESUME);
            usedMenuPoints.Add(MenuPointIndex.CHAPTER_SELECTION);
            if (!MenuIsDemoMenu())
            {
                usedMenuPoints.Add(MenuPointIndex.MINI_GAMES);
            }
            usedMenuPoints.Add(MenuPointIndex.SETTINGS);
            if (!LanguageManager.GetInstance().IsEnglish())
            {
                usedMenuPoints.Add(MenuPointIndex.HELP);
            }
            usedMenuPoints.Add(MenuPointIndex.STATS);
            if (!MenuIsDemoMenu())
            {
                usedMenuPoints.Add(MenuPointIndex.SCRAPBOOK);
            }
        }


        if (DeveloperCfg.IsXBoxOne())
        {
            usedMenuPoints.Add(MenuPointIndex.ACCOUNTPICKER);
        }
        if (!DeveloperCfg.IsXBoxOne() && !DeveloperCfg.IsPS4())
        {
            usedMenuPoints.Add(MenuPointIndex.EXIT);
        }
        // The count is taken before padding, so it includes only real entries.
        menuPointsCount = usedMenuPoints.Count;

        // Fill all unused menupoints with MenuPointIndex.NOTHING
        for (int i = usedMenuPoints.Count; i < 9; ++i)
        {
            usedMenuPoints.Add(MenuPointIndex.NOTHING);
        }

        DefineUsedMenuPoints(
            usedMenuPoints[0], usedMenuPoints[1], usedMenuPoints[2], usedMenuPoints[3],
            usedMenuPoints[4], usedMenuPoints[5], usedMenuPoints[6], usedMenuPoints[7],
            usedMenuPoints[8]);
    }

    /// <summary>
    /// Passes only the real entries to mMenuSelection, each looked up by enum ordinal in
    /// mMenuPointElements.
    /// </summary>
    void DefineUsedMenuPointSelection(List<MenuPointIndex> _menuPoints)
    {
        List<SelectionElement> selection = new List<SelectionElement>();
        for (int ii = 0; ii < _menuPoints.Count; ++ii)
        {
            if (_menuPoints[ii] != MenuPointIndex.NOTHING)
            {
                selection.Add(mMenuPointElements[(int)_menuPoints[ii]]);
            }
        }
        mMenuSelection.SetElements(selection);
    }

    // uses arbitrary variables to assign all variables
    void DefineUsedMenuPoints(MenuPointIndex imageIndex0, MenuPointIndex imageIndex1, MenuPointIndex imageIndex2,
                                    MenuPointIndex imageIndex3 = MenuPointIndex.NOTHING, MenuPointIndex imageIndex4 = MenuPointIndex.NOTHING,
                                    MenuPointIndex imageIndex5 = MenuPointIndex.NOTHING, MenuPointIndex imageIndex6 = MenuPointIndex.NOTHING,
                                    MenuPointIndex imageIndex7 = MenuPointIndex.NOTHING, MenuPointIndex imageIndex8 = MenuPointIndex.NOTHING)
    {
        // The caller must first set menuPointsCount to the number of non-NOTHING arguments. The
        // selection receives the real entries while the sprite arrays are sized by the count, so a
        // mismatch would misalign the two. Slots 0 and 1 are always filled, so the count must be
        // at least 2.
        List<MenuPointIndex> imageIndexList = new List<MenuPointIndex>();
        imageIndexList.Add(imageIndex0);
        imageIndexList.Add(imageIndex1);
        imageIndexList.Add(imageIndex2);
        imageIndexList.Add(imageIndex3);
        imageIndexList.Add(imageIndex4);
        imageIndexList.Add(imageIndex5);
        imageIndexList.Add(imageIndex6);
        imageIndexList.Add(imageIndex7);
        imageIndexList.Add(imageIndex8);

        DefineUsedMenuPointSelection(imageIndexList);

        usedMenuPoints = new Texture2D[menuPointsCount];                // sprites assigned by menu variable
        usedActiveMenuPoints = new Texture2D[menuPointsCount];          // sprites assigned by menu variable written in capital by ingame
        usedInactiveMenuPoints = new Texture2D[menuPointsCount];        // sprites assigned by menu variable written in low by ingame
        menuIndexes = new int[menuPointsCount];                         // identifiers to actual menu variables
        menuPointHorizontalPosition = new int[menuPointsCount];         // defines menu spritesize horizontally
        textSize = new Vector2[menuPointsCount];                        // defines actual menu spritesize

        // A selection past the end of the new list falls back to 0.
        if (menuPointsCount <= selectionIndex)
        {
            selectionIndex = 0;
            mMenuSelection.SetSelectionIndex(selectionIndex);
        }
        DefineMenupoint(0, imageIndex0);
        DefineMenupoint(1, imageIndex1);
        if (menuPointsCount == 3)
        {
            DefineMenupoint(2, imageIndex2);
        }
        else if (menuPointsCount == 4)
        {
            DefineMenupoint(2, imageIndex2);
            DefineMenupoint(3, imageIndex3);
        }
        else if (menuPointsCount == 5)
        {
            DefineMenupoint(2, imageIndex2);
            DefineMenupoint(3, imageIndex3);
            DefineMenupoint(4, imageIndex4);
        }
        else if (menuPointsCount == 6)
        {
            DefineMenupoint(2, imageIndex2);
            DefineMenupoint(3, imageIndex3);
            DefineMenupoint(4, imageIndex4);
            DefineMenupoint(5, imageIndex5);
        }
        else if (menuPointsCount == 7)
        {
            DefineMenupoint(2, imageIndex2);
            DefineMenupoint(3, imageIndex3);
            DefineMenupoint(4, imageIndex4);
            DefineMenupoint(5, imageIndex5);
            DefineMenupoint(6, imageIndex6);
        }
        else if (menuPointsCount == 8)
        {
            DefineMenupoint(2, imageIndex2);
            DefineMenupoint(3, imageIndex3);
            DefineMenupoint(4, imageIndex4);
            DefineMenupoint(5, imageIndex5);
            DefineMenupoint(6, imageIndex6);
            DefineMenupoint(7, imageIndex7);
        }
        else if (menuPointsCount == 9)
        {
            DefineMenupoint(2, imageIndex2);
            DefineMenupoint(3, imageIndex3);
            DefineMenupoint(4, imageIndex4);
            DefineMenupoint(5, imageIndex5);
            DefineMenupoint(6, imageIndex6);
            DefineMenupoint(7, imageIndex7);
            DefineMenupoint(8, imageIndex8);
        }
    }

    /// <summary>
    /// Pause menu list: RESUME, RESTART, SETTINGS, STATS, SCRAPBOOK and MAIN_MENU. The demo branch
    /// leaves out SCRAPBOOK.
    /// </summary>
    public void DefineGameMenuPoints()
    {
        menuPointsCount = 6;
        if (!MenuIsDemoMenu())
        {
            DefineUsedMenuPoints(MenuPointIndex.RESUME, MenuPointIndex.RESTART, MenuPointIndex.SETTINGS,
                MenuPointIndex.STATS, MenuPointIndex.SCRAPBOOK, MenuPointIndex.MAIN_MENU, MenuPointIndex.NOTHING,
                MenuPointIndex.NOTHING, MenuPointIndex.NOTHING);
        }
        else
        {
            // remove the Scrapbook for demo
            menuPointsCount = 5;
            DefineUsedMenuPoints(MenuPointIndex.RESUME, MenuPointIndex.RESTART, MenuPointIndex.SETTINGS,
                                 MenuPointIndex.STATS, MenuPointIndex.MAIN_MENU, MenuPointIndex.NOTHING,
                                 MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING);
        }
    }

    /// <summary>
    /// mMenuSelection draws in screen space, so the enclosing menuRectangle group is closed around
    /// it and reopened. Callers must already be inside that group.
    /// </summary>
    void DrawMenuPoints()
    {
        GUI.EndGroup();
        mMenuSelection.DrawView();
        GUI.BeginGroup(menuRectangle);
    }

    void DrawHelp()
    {
        GUI.Label(mHeadlineStatsRect, LanguageManager.TRANS("menu.help"), mHeadlineFontStyle);
    }

    /// <summary>
    /// Statistics screen. On non-DRM-free builds it shows two columns of player and global figures
    /// for crafted words and the word hunter game, with dotted leaders. Below that is a scrollable,
    /// alphabetised list of found words in three columns, with a letter heading each time the first
    /// letter changes.
    /// </summary>
    void DrawStats()
    {
        Color textCol = mDarkGreyColor;
        GUI.Label(mHeadlineStatsRect, LanguageManager.TRANS("menu.stats"), mHeadlineFontStyle);
        float backButtonStart = screenSize.y - backSizes[0].y * 2.0f;

        GUIStyle myStatFont = new GUIStyle();
        myStatFont.alignment = TextAnchor.UpperCenter;
        myStatFont.font = mStandardFont;
        myStatFont.fontSize = (int)Mathf.Clamp(26 * screenSize.x / 1600, 12, 26);
        myStatFont.fontStyle = FontStyle.Normal;
        myStatFont.normal.textColor = Color.white;
        Rect statAreaSize = new Rect(0, 0, mScrabBookRect.width, screenSize.y * 1.0f / 3.0f);
        statAreaSize.x = (screenSize.x / 2) - (statAreaSize.width / 2);
        Vector2 barSize = myStatFont.CalcSize(new GUIContent("|\n|\n|"));
        Vector2 dotSize = myStatFont.CalcSize(new GUIContent("   "));
        if(!DeveloperCfg.IsDRMFree())
        {
            statAreaSize.y = mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f + barSize.y * 2f;
        }
        else
        {
            statAreaSize.y = mHeadlineStatsRect.y + mHeadlineStatsRect.height * 2f;
        }
        statAreaSize.height = (backButtonStart - statAreaSize.y) * 0.9f;

        if (!DeveloperCfg.IsDRMFree())
        {
            myStatFont.normal.textColor = textCol;
            GUI.Label(new Rect((screenSize.x / 2) - 100, mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f, 200, 100),
                      "|\n|\n|\n|\n|", myStatFont);
            int numberCraftedWords = TypomanAchievement.GetPlayerNumberCraftedWords();
            int numberNumberCraftedWords = TypomanAchievement.GetNumberOfEntitiesForNumberCraftedWords();
            int rankNumberNumberCraftedWords = TypomanAchievement.GetPlayerRankForNumberCraftedWords();
            int maxNumberNumberCraftedWords = TypomanAchievement.GetMaxForNumberCraftedWords();

            int numbermg02WordHunter = TypomanAchievement.GetPlayerNumberMg02WordHunter();
            int maxmg02WordHunter = TypomanAchievement.GetMaxForNumberMg02WordHunter();
            int numberNumbermg02WordHunter = TypomanAchievement.GetNumberOfEntitiesMg02WordHunter();
            int rankNumbermg02WordHunter = TypomanAchievement.GetPlayerRankingMg02WordHunter();

            // Pushes the local found-word count when the leaderboard reports fewer.
            if (numberCraftedWords < mFoundWords.Length)
            {
                AchievementWrapper.getInstance().UpdateLeaderboard(TypomanAchievement.GetCraftWordsLeaderboardName(), mFoundWords.Length);
            }

            string numberVal = numberCraftedWords.ToString();
            string numberNumberVal = numberNumberCraftedWords.ToString();
            string rankNumberNumberVal = rankNumberNumberCraftedWords.ToString();
            string maxNumberVal = maxNumberNumberCraftedWords.ToString();

            string numbermg02WordHunterVal = numbermg02WordHunter.ToString();
            string maxmg02WordHunterVal = maxmg02WordHunter.ToString();
            string numberNumbermg02WordHunterVal = numberNumbermg02WordHunter.ToString();
            string rankNumberNumbermg02WordHunterVal = rankNumbermg02WordHunter.ToString();

            // A value of -1 from the leaderboard means unknown and is shown as a dash.
            if (numberCraftedWords == -1 || rankNumberNumberCraftedWords == -1)
            {
                numberVal = "-";
                rankNumberNumberVal = "-";
            }
            if (numberNumberCraftedWords == -1 || maxNumberNumberCraftedWords == -1)
            {
                numberNumberVal = "-";
                maxNumberVal = "-";
            }

            if (numbermg02WordHunter == -1)
            {
                numbermg02WordHunterVal = "-";
            }
            if (maxmg02WordHunter == -1)
            {
                maxmg02WordHunterVal = "-";
            }
            if (numberNumbermg02WordHunter == -1)
            {
                numberNumbermg02WordHunterVal = "-";
            }
            if (rankNumbermg02WordHunter == -1)
            {
                rankNumberNumbermg02WordHunterVal = "-";
            }

            myStatFont.alignment = TextAnchor.UpperRight;
            myStatFont.normal.textColor = Color.white;
            Rect mistWordsRect = new Rect((screenSize.x / 2) - 200 - barSize.x - dotSize.x, mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f, 200, 100);
            float firstColumn = mistWordsRect.x + mistWordsRect.width - myStatFont.CalcSize(new GUIContent(numberVal)).x;
            float secondColumn = mistWordsRect.x + mistWordsRect.width - myStatFont.CalcSize(new GUIContent(rankNumberNumberVal)).x;
            // Left column, right-aligned: the player's crafted words, rank, word hunter score and
            // rank.
            GUI.Label(mistWordsRect, LanguageManager.TRANS("menu.stats.me") + "\n" + numberVal + "\n" + rankNumberNumberVal + "\n" + numbermg02WordHunterVal + "\n" + rankNumberNumbermg02WordHunterVal, myStatFont);
            myStatFont.alignment = TextAnchor.UpperLeft;
            myStatFont.normal.textColor = textCol;
            // Right column: the matching global values.
            GUI.Label(new Rect((screenSize.x / 2) + barSize.x + dotSize.x, mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f, 200, 100), 
                      LanguageManager.TRANS("menu.stats.global") + "\n" + maxNumberVal + "\n" + numberNumberVal + "\n" + maxmg02WordHunterVal + "\n" + numberNumbermg02WordHunterVal, myStatFont);
            myStatFont.alignment = TextAnchor.UpperLeft;
            myStatFont.normal.textColor = Color.white;
            Vector2 startString = myStatFont.CalcSize(new GUIContent(LanguageManager.TRANS("menu.stats.wordsfound") + " "));
            GUI.Label(new Rect(statAreaSize.x, mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f, 200, 100), "\n" + LanguageManager.TRANS("menu.stats.wordsfound"), myStatFont);
            myStatFont.normal.textColor = textCol;
            // The dot leader fills the gap from the label to the first value column. A 300 px gap
            // with 15 px per dot gives 19 dots.
            float dotWidth = firstColumn - statAreaSize.x - startString.x;
            float oneDotWidtSize = myStatFont.CalcSize(new GUIContent(" .")).x;
            int numberOfDots = (int)(dotWidth / oneDotWidtSize) - 1;
            string dotString = string.Empty;
            for (int i = 0; i < numberOfDots; ++i)
            {
                dotString += " .";
            }
            GUI.Label(new Rect(statAreaSize.x + startString.x, mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f, 200, 100), "\n" + dotString, myStatFont);

            myStatFont.normal.textColor = Color.white;
            GUI.Label(new Rect(statAreaSize.x, mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f, 200, 200), "\n\n -" + LanguageManager.TRANS("menu.stats.ranking"), myStatFont);
            startString = myStatFont.CalcSize(new GUIContent(" -" + LanguageManager.TRANS("menu.stats.ranking") + " "));
            dotWidth = secondColumn - statAreaSize.x - startString.x;
            numberOfDots = (int)(dotWidth / oneDotWidtSize) - 1;
            dotString = string.Empty;
            for (int i = 0; i < numberOfDots; ++i)
            {
                dotString += " .";
            }
            myStatFont.normal.textColor = textCol;
            GUI.Label(new Rect(statAreaSize.x + startString.x, mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f, 200, 100), "\n\n" + dotString, myStatFont);

            myStatFont.normal.textColor = Color.white;
            GUI.Label(new Rect(statAreaSize.x, mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f, 200, 200), "\n\n\n" + LanguageManager.TRANS("menu.stats.wordhunter") + " (" + LanguageManager.TRANS("menu.stats.minigame") + ")", myStatFont);
            startString = myStatFont.CalcSize(new GUIContent(LanguageManager.TRANS("menu.stats.wordhunter") + " (" + LanguageManager.TRANS("menu.stats.minigame") + ")"));
            dotWidth = secondColumn - statAreaSize.x - startString.x ;
            numberOfDots = (int)(dotWidth / oneDotWidtSize) - 1;
            dotString = string.Empty;
            for (int i = 0; i < numberOfDots; ++i)
            {
                dotString += ". ";
            }
            myStatFont.normal.textColor = textCol;
            GUI.Label(new Rect(statAreaSize.x + startString.x, mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f, 200, 100), "\n\n\n" + dotString, myStatFont);

            myStatFont.normal.textColor = Color.white;
            GUI.Label(new Rect(statAreaSize.x, mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f, 200, 200), "\n\n\n\n -" + LanguageManager.TRANS("menu.stats.ranking"), myStatFont);
            startString = myStatFont.CalcSize(new GUIContent(" -" + LanguageManager.TRANS("menu.stats.ranking") + " "));
            dotWidth = secondColumn - statAreaSize.x -  startString.x;
            numberOfDots = (int)(dotWidth / oneDotWidtSize) - 1;
            dotString = string.Empty;
            for (int i = 0; i < numberOfDots; ++i)
            {
                dotString += " .";
            }
            myStatFont.normal.textColor = textCol;
            GUI.Label(new Rect(statAreaSize.x + startString.x, mHeadlineStatsRect.y + mHeadlineStatsRect.height * 1.5f, 200, 100), "\n\n\n\n" + dotString, myStatFont);
        }

        float scrollSize = statAreaSize.width - 50.0f;

        Vector2 letterSize = myStatFont.CalcSize(new GUIContent("W"));
        float stringSpace = scrollSize - letterSize.x;
        float oneColumnWidth = stringSpace / 3;

        Rect stringArea = new Rect(0, 0, 200, 100);
        Rect[] vectorColumnnArea = new Rect[3];
        vectorColumnnArea[0] = new Rect(letterSize.x, 0, oneColumnWidth, 100);
        vectorColumnnArea[1] = new Rect(letterSize.x + oneColumnWidth, 0, oneColumnWidth, 100);
        vectorColumnnArea[2] = new Rect(letterSize.x + oneColumnWidth * 2, 0, oneColumnWidth, 100);
        float deltaTime = Time.unscaledDeltaTime;
        // At full deflection, the vertical axis or d-pad scrolls 20% of the content height per
        // second, clamped to the content. A 1000 px list scrolls at 200 px/s.
        mStatsScrollPosition.y = Mathf.Clamp(mStatsScrollPosition.y + (Input.GetAxisRaw(MyInput.verticalAxe) * deltaTime * -2.0f * (mStatScrollHeight / 10)) + 
            (Input.GetAxisRaw(MyInput.m_DPadAxis_Y) * deltaTime * -2.0f * (mStatScrollHeight / 10)), 0.0f, mStatScrollHeight);

        Rect pageBorderHorizontalHotifix = new Rect(statAreaSize.x, statAreaSize.y, statAreaSize.width, 2.0f);
        GUI.DrawTexture(pageBorderHorizontalHotifix, mPageborderHorizontal);
        mStatsScrollPosition = GUI.BeginScrollView(statAreaSize, mStatsScrollPosition, 
            new Rect(0.0f, 0.0f, scrollSize, mStatScrollHeight),
            GUIStyle.none,
            GUIStyle.none);
        
        char currentChar = '-';
        float scrolldistance = 0;
        int vectorColumnnIndex = 0;
        myStatFont.fontSize = (int)Mathf.Clamp(28 * screenSize.x / 1600, 14, 28);
        float letterHeight = myStatFont.CalcSize(new GUIContent("W")).y;
        // A change in the uppercased first letter starts a heading, and every third word starts a
        // new row 1.25 letter heights lower.
        for (int i = 0; i < mFoundWords.Length; ++i)
        {
            if (currentChar.ToString().ToUpper() != mFoundWords[i].Trim()[0].ToString().ToUpper())
            {
                currentChar = mFoundWords[i][0];
                scrolldistance +=  letterHeight * 1.25f;
                myStatFont.alignment = TextAnchor.UpperLeft;
                myStatFont.normal.textColor = Color.white;
                stringArea.y = scrolldistance;
                GUI.Label(stringArea, currentChar.ToString().ToUpper(), myStatFont);
                scrolldistance += letterHeight;
                vectorColumnnIndex = 0;
            }
            myStatFont.alignment = TextAnchor.UpperCenter;
            myStatFont.normal.textColor = textCol;
            Rect textArea = vectorColumnnArea[vectorColumnnIndex];
            textArea.y = scrolldistance;
            GUI.Label(textArea, mFoundWords[i].ToUpper(), myStatFont);
            vectorColumnnIndex++;
            if (vectorColumnnIndex >= vectorColumnnArea.Length)
            {
                vectorColumnnIndex = 0;
                scrolldistance += letterHeight * 1.25f;
            }
        }

        GUI.EndScrollView();
        scrolldistance += letterHeight * 2.0f;
        // The content height is measured while drawing and limits scrolling in the next frame.
        mStatScrollHeight = scrolldistance;

        Rect pageBorderHorizontal = new Rect(statAreaSize.x, statAreaSize.y + statAreaSize.height, statAreaSize.width, 2.0f);
        GUI.DrawTexture(pageBorderHorizontal, mPageborderHorizontal);
        // The vertical slider mirrors the scroll fraction; 300 px scrolled of a 600 px overflow
        // gives 0.5.
        mWordsSlider.SetPosition(statAreaSize.x + statAreaSize.width + 50, statAreaSize.y + (statAreaSize.height - mWordsSlider.GetHeight()) / 2);
        mWordsSlider.SetValue(mStatsScrollPosition.y / (mStatScrollHeight - statAreaSize.height));
        
        // The scrollbar appears only when the content is taller than the visible area.
        if (mStatScrollHeight - statAreaSize.height > 0)
        {
            mWordsSlider.Draw();
        }
    }
    
    void DrawResetAllProgress()
    {
        string text = LanguageManager.TRANS("menu.resetallprogress.question");
        GUI.Label(mResetAllProgressQuestionRect, text, mResetProgressFontStyle);
    }

    /// <summary>
    /// Only the gamma slider is active. Full horizontal input moves it 0.2 per second, and tmpGamma
    /// = 0.9 + 0.7 × value, so 0.5 gives 1.25. The comparison image is drawn through the brightness
    /// material at that gamma and overlaid with the second image, so the change previews live.
    /// </summary>
    void DrawBrightnessSliders()
    {
        GUI.Label(mHeadlineBrightnessRect, LanguageManager.TRANS("menu.adjustbrightness"), mHeadlineFontStyle);
        GUI.Label(mTextBrightnessRect, LanguageManager.TRANS("menu.adjustbrightness.description"), mAdjustBrightnessFontStyle);

        mGammaSlider.SetActive(true);
        mBrightnessSlider.SetActive(false);
        float deltaTime = Time.unscaledDeltaTime;
        // A zero frame delta falls back to 0.02 s so input still moves the slider.
        if (deltaTime == 0.0f)
        {
            deltaTime = 0.02f;
        }
        if (mBrightnessSlider.IsActive())
        {
            float newSliderValue = Mathf.Clamp(mBrightnessSlider.GetValue() + Input.GetAxisRaw(MyInput.horizontalAxe) * deltaTime * 0.2f + 
                Input.GetAxisRaw(MyInput.m_DPadAxis_X) * deltaTime * 0.2f, 0.0f, 1.0f);
            mBrightnessSlider.SetValue(newSliderValue);
            brightness = (newSliderValue - 0.5f);
        }
        else
        {
            float newSliderValue = Mathf.Clamp(mGammaSlider.GetValue() + Input.GetAxisRaw(MyInput.horizontalAxe) * deltaTime * 0.2f + 
                Input.GetAxisRaw(MyInput.m_DPadAxis_X) * deltaTime * 0.2f, 0.0f, 1.0f);
            mGammaSlider.SetValue(newSliderValue);
            tmpGamma = (mBrightnessMiddle - mBrightnessRange + ((mBrightnessMiddle + mBrightnessRange) - (mBrightnessMiddle - mBrightnessRange)) * 
                (newSliderValue));
        }

        mBrightnessShaderEffekt.SetFloat("_Gamma", tmpGamma);
        Graphics.DrawTexture(mBrightnessCompareRect, mBrightnessCompare[0], mBrightnessShaderEffekt);
        Graphics.DrawTexture(mBrightnessCompareRect, mBrightnessCompare[1]);
        mGammaSlider.Draw();
    }

    /// <summary>
    /// Draws the settings list and handles live volume editing. While the volume row has focus,
    /// horizontal input changes the volume by 0.2 per second; each frame the new value is applied
    /// to AudioListener and written to the save.
    /// </summary>
    void DrawSettings()
    {
        DrawLogo(normalLogo, isDemoMenu);
        DrawMenuPoints();
        if (mVolumeSlider.HasFocus())
        {
            float newVolume = Mathf.Clamp(mVolumeSlider.GetValue() + Input.GetAxisRaw(MyInput.horizontalAxe) * Time.unscaledDeltaTime * 0.2f +
                Input.GetAxisRaw(MyInput.m_DPadAxis_X) * Time.unscaledDeltaTime * 0.2f, 0.0f, 1.0f);
            mVolumeSlider.SetValue(newVolume);
            mVolume = (newVolume);
            SaveGameWrapper.getInstance().SetFloat("volume", mVolume);
            AudioListener.volume = mVolume;
        }
        mVolumeSlider.Draw();
    }

    void DrawDemoLogo()
    {
        GUI.DrawTexture(demoSize, logos[3]);
    }

    /// <summary>
    /// The Halloween theme swaps in logos[4].
    /// </summary>
    void DrawLogo(Rect size, bool drawDemo)
    {
        GUI.DrawTexture(size, logos[ThemeIsHalloween() ? 4 : 0]);
    }

    void DrawAllOtherLogos(Rect size)
    {
        GUI.DrawTexture(size, allOtherLogos);
    }

    void DrawControls()
    {
        GUI.DrawTexture(mHeadlineControlesRect, mHeadlineControles);
        GUI.DrawTexture(controlsRect[0], controls[0]);
        GUI.DrawTexture(controlsRect[1], controls[1]);
    }

    /// <summary>
    /// Enables the UI canvas background in the pause menu; the canvas does the drawing itself.
    /// </summary>
    void DrawBackGround()
    {
        if (!mCanvasBackground.activeSelf && MenuIsGameMenu())
        {
            mCanvasBackground.SetActive(true);
        }
    }
    void DrawBackGroundBlack()
    {
        GUI.DrawTexture(new Rect(0, 0, screenSize.x, screenSize.y), backgrounds[2]);
    }

    void DrawWiiUHintBackground()
    {
        GUI.DrawTexture(
            new Rect(0, 0, screenSize.x, screenSize.y),
            backgrounds[1]
        );
    }

    /// <summary>
    /// Places the accept hint 10% of the screen width from the left, either level with the back
    /// button or one accept-sprite height above it. Controller sprites (index 1) are used unless
    /// the keyboard is in use.
    /// </summary>
    void DrawAcceptButton(bool drawAboveBackButton)
    {
        float startHeight = 0.0f;
        Rect backButtonSize;
        if (!MyInput.IsKeyboardInUse())
        {
            backButtonSize = new Rect((screenSize.x - screenSize.x * 4.0f / 5.0f) / 2.0f, screenSize.y - backSizes[1].y * 2.0f,
            ((Texture2D)backButtons[1]).width * mImageScaling, ((Texture2D)backButtons[1]).height * mImageScaling);
        }
        else 
        {
            backButtonSize = new Rect((screenSize.x - screenSize.x * 4.0f / 5.0f) / 2.0f, screenSize.y - backSizes[0].y * 2.0f,
            ((Texture2D)backButtons[0]).width * mImageScaling, ((Texture2D)backButtons[0]).height * mImageScaling);
        }
        
        if (drawAboveBackButton)
        {
            if (!MyInput.IsKeyboardInUse())
            {
                startHeight = backButtonSize.y - ((Texture2D)acceptButtons[1]).height * mImageScaling;
            }
            else
            {
                startHeight = backButtonSize.y - ((Texture2D)acceptButtons[0]).height * mImageScaling;
            }
        }
        else
        {
            startHeight = backButtonSize.y;
        }
        
        float startWidth = (screenSize.x - screenSize.x * 4.0f / 5.0f) / 2.0f;
        if (!MyInput.IsKeyboardInUse())
        {
            mAcceptButtonController.SetPosition(new Vector2(startWidth, startHeight));
            mAcceptButtonController.Draw();
        }
        else
        {
            mAcceptButtonKeyboard.SetPosition(new Vector2(startWidth, startHeight));
            mAcceptButtonKeyboard.Draw();
        }
    }

    void DrawAcceptButtonAtBottom()
    {
        DrawAcceptButton(false);
    }

    void DrawAcceptButtonAboveBackButton()
    {
        DrawAcceptButton(true);
    }

    /// <summary>
    /// Places the abort hint at the bottom left, two button heights above the screen bottom, as
    /// keyboard or controller art.
    /// </summary>
    void DrawBackButton()
    {
        if (!MyInput.IsKeyboardInUse())
        {
            Rect backButtonSize = new Rect((screenSize.x - screenSize.x * 4.0f / 5.0f) / 2.0f, screenSize.y - backSizes[1].y * 2.0f,
                                           ((Texture2D)backButtons[1]).width * mImageScaling, ((Texture2D)backButtons[1]).height * mImageScaling);
            mAbortButtonController.SetRect(backButtonSize);
            mAbortButtonController.Draw();
        }
        else
        {
            Rect backButtonSize = new Rect((screenSize.x - screenSize.x * 4.0f / 5.0f) / 2.0f, screenSize.y - backSizes[0].y * 2.0f,
                           ((Texture2D)backButtons[0]).width * mImageScaling, ((Texture2D)backButtons[0]).height * mImageScaling);
            mAbortButtonKeyboard.SetRect(backButtonSize);
            mAbortButtonKeyboard.Draw();
        }
    }

    void ContinueGame()
    {
        mLastSelectedMainMenu = 0;
        mLastSelectedSettings = 0;
        ActivateMenu(false);
    }

    // Switch to Menu Point
    public void DeactivateLogo()
    {
        ActivateMenu(false);
        drawMenuPoints = true;
        drawInkSplatters = false;
    }

    /// <summary>
    /// Deactivates the object first, then destroys its children depth-first and finally the object
    /// itself with DestroyImmediate, which is allowed to destroy assets.
    /// </summary>
    void DestroyRecursive(GameObject obj)
    {
        obj.SetActive(false);
        for (int i = 0; i < obj.transform.childCount; ++i)
        {
            Transform child = obj.transform.GetChild(i);
            DestroyRecursive(child.gameObject);
        }
        DestroyImmediate(obj, true);
    }

    /// <summary>
    /// Silences the outgoing scene. It disables audio sources except on the menu object and
    /// animators except on loading_lie objects, and hides the hero. If the hero carried an enabled
    /// AudioListener, a bare object with a new listener is created first so the scene still has
    /// one.
    /// </summary>
    void DisableActiveObjectsInActualScene()
    {
        AudioSource[] objects = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audio in objects)
        {
            if (audio.gameObject.tag.Equals("menu") == false)
            {
                audio.enabled = false;
            }
        }
        Animator[] objectsAnimator = FindObjectsOfType<Animator>();
        foreach (Animator animator in objectsAnimator)
        {
            if (animator.gameObject.tag.Equals("loading_lie") == false)
            {
                animator.enabled = false;
            }
        }
        if (World.hero)
        {
            if(World.hero.GetComponent<AudioListener>() != null && World.hero.GetComponent<AudioListener>().enabled)
            {
                GameObject someMusicListener = new GameObject();
                someMusicListener.AddComponent<AudioListener>();
            }
            World.hero.SetActive(false);
        }
	}

    /// <summary>
    /// hasBeenSaved, savedSegmentNumber and savedChapterNumber remember the position when the
    /// mobile menu opens, so that closing it by the user restores that position. The m_* origins
    /// and touchNeedToEnd track one drag in GoThroughSegmentIndexes.
    /// </summary>
    bool hasBeenSaved;
    int m_SegmentOrigin;
    int m_SegmentFromOrigin;
    int m_ChapterOrigin;
    bool touchNeedToEnd;
    int savedSegmentNumber;
    int savedChapterNumber;

    /// <summary>
    /// Holding action, or menuNotAllowed, blocks opening. Start always opens. Escape opens unless
    /// the word scrambler is in use, or the hero is using a display outside the mini game at index
    /// 1. It still opens while the scrambler tutorial text has not been shown, or while a tutorial
    /// word is being checked.
    /// </summary>
    private bool PlayerRequestedMenuActivation()
    {
        if (MyInput.MenuActionKeyPressed() || menuNotAllowed)
        {
            return false;
        }
        if (MyInput.StartButtonDown())
        {
            return true;
        }
        bool escapeBlocked = WordCraft.usingScrambler || (HeroController.heroIsUsingDisplay && (mMiniGame == false || mMiniGameSceneIndex != 1));
        if (MyInput.EscKeyDown() && !escapeBlocked)
        {
            return true;
        }
        return MyInput.EscKeyDown() && (wordScramblerTutButtonTextShownDone == false || WordScrambler.checkingTutorialWord);
    }
    /// <summary>
    /// True on the frame action is pressed, unless the activation key is held as well.
    /// </summary>
    bool PlayerRequestedMenuDeactivation()
    {
        bool pause =  ( MyInput.MenuActionKeyDown() && !MyInput.MenuActivationKeyPressed());
        return pause;
    }

    void SkipLogosDeBug(ref float timeBetweenLogos, ref float seconds)
    {
        timeBetweenLogos = 0.0f;
        seconds = 0.0f;
    }

    public void InitializeDrawLogosBools()
    {
        if (drawLogos == null)
        {
            drawLogos = new bool[]{ true, true };
        }
    }
    /// <summary>
    /// Activates the scene object of the first logo still flagged; DrawLogosFor deactivates it
    /// again.
    /// </summary>
    void DrawLogos()
    {
        for (int i = 0; i < mLogos.Length; ++i)
        {
            if (drawLogos[i])
            {
                if (mLogos.Length <= i)
                {
                    return;
                }
                if (mLogos[i] != null && !mLogos[i].activeSelf)
                {
                    mLogos[i].SetActive(true);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Logos are cleared in order, so a false last flag means the whole sequence is over.
    /// </summary>
    public bool BothLogosDrawnAtStart()
    {
        return !drawLogos[drawLogos.Length - 1];
    }

    /// <summary>
    /// Ten-step input sequence on the main menu: vertical +1 twice, vertical -1 twice, left, right,
    /// left, right, back, then action. At stage 10 the reward runs while not all segments are
    /// achieved. Any other key or axis press resets the stage to 0, because that branch is reached
    /// only when the expected input was not seen.
    /// </summary>
    void CheckKonamiCode()
    {
        if ((mKonamiCodeStage == 0 || mKonamiCodeStage == 1) && MyInput.VerticalAxeDown(1, 0.7f))
        {
            ++mKonamiCodeStage;
        }
        else if ((mKonamiCodeStage == 2 || mKonamiCodeStage == 3) && MyInput.VerticalAxeDown(-1, 0.7f))
        {
            ++mKonamiCodeStage;
        }
        else if ((mKonamiCodeStage == 4 || mKonamiCodeStage == 6) && MyInput.HorizontalAxeDown("left", 0.7f))
        {
            ++mKonamiCodeStage;
        }
        else if ((mKonamiCodeStage == 5 || mKonamiCodeStage == 7) && MyInput.HorizontalAxeDown("right", 0.7f))
        {
            ++mKonamiCodeStage;
        }
        else if (mKonamiCodeStage == 8 && MyInput.MenuBackKeyDown())
        {
            ++mKonamiCodeStage;
        }
        else if (mKonamiCodeStage == 9 && MyInput.MenuActionKeyPressed())
        {
            ++mKonamiCodeStage;
        }
        else if (mKonamiCodeStage == 10 && segmentsAchieved != TotalSegmentCount())
        {
            KonamiEasterEgg();
        }
        else if (Input.anyKeyDown ||  
            MyInput.HorizontalAxeDown("right", 0.7f) || MyInput.HorizontalAxeDown("left", 0.7f) || MyInput.VerticalAxeDown(-1, 0.7f) || MyInput.VerticalAxeDown(1, 0.7f))
        {
            mKonamiCodeStage = 0;
        }
    }
    void KonamiEasterEgg()
    {
        unlockMiniGames();
        SaveProgress();
    }

    /// <summary>
    /// Waits a frame so the hint system and the gamepad camera exist, then caches the camera's
    /// depth and size so they can be restored. The hint view uses depth 10 and size 9.
    /// </summary>
    public IEnumerator GetHintSystemvalues ()
    {
        yield return new WaitForEndOfFrame ();

        myHintSystem = HintSystem.Instance;
        hintSystemCamera = GameObject.FindGameObjectWithTag("gamePad_camera").GetComponent<Camera>();
        hintSystemCameraDepth = hintSystemCamera.depth;
        hintSystemCameraSize = hintSystemCamera.orthographicSize;
        hintSystemMenuWiiUCameraDepth = 10.0f;
        hintSystemMenuWiiUCameraSize = 9.0f;
    }

    /// <summary>
    /// Switches to the hint screen and forces the gamepad camera on with the hint depth and size.
    /// It then shows the hint for the hero's area, or a fallback text when the hero is outside
    /// every hint area.
    /// </summary>
    void ShowHint ()
    {
        SubMenuAsHint();
        myHintSystem.DisableAnimators();
        myHintSystem.ShowWordsOfWisdom(1.0f);
        hintSystemCameraWasEnabled = hintSystemCamera.enabled;
        if (hintSystemCamera.enabled == false)
        {
            hintSystemCamera.enabled = true;
        }
        hintSystemCamera.depth = hintSystemMenuWiiUCameraDepth;
        hintSystemCamera.orthographicSize = hintSystemMenuWiiUCameraSize;
        if (myHintSystem.HeroIsInHintArea() == true)
        {
            myHintSystem.SwitchHintPhases(false);
        }
        else
        {
            myHintSystem.SetWordsOfWisdom("No Hint Available");
        }
    }

    /// <summary>
    /// Restores the camera's size and enabled state and then sets its depth to -2. It also returns
    /// the hint system to its asking phase with the text hidden.
    /// </summary>
    void HideHint ()
    {
        hintSystemCamera.depth = hintSystemCameraDepth;
        hintSystemCamera.orthographicSize = hintSystemCameraSize;
        hintSystemCamera.enabled = hintSystemCameraWasEnabled;
        hintSystemCamera.depth = -2.0f;
        myHintSystem.HintPhaseAsAskForHint();
        myHintSystem.ShowWordsOfWisdom(0.0f);
        
    }

    /// <summary>
    /// Used after the game ends: resets to prologue segment 0 and stores that. lastSaved* are
    /// zeroed first, so SaveProgress writes again only if segmentsAchieved changed.
    /// </summary>
    public void ResetCurrentChapterAfterGameEnded()
    {
        chapterNumber = 0;
        segmentNumber = 0;
        segmentNumberInterpolation = segmentNumber;
        lastSavedChapterNumber = 0;
        lastSavedSegmentNumber = 0;
        SaveGameWrapper.getInstance().SetInt("chapter", 0);
        SaveGameWrapper.getInstance().SetInt("segment", 0);
        SaveProgress();
    }

    /// <summary>
    /// With tutorial segment 5, this holds from prologue segment 5 onward, in any later chapter, or
    /// in a mini game.
    /// </summary>
    public static bool ScrambleTutSegmentReached()
    {
        return mMiniGame || (chapterNumber == 0 && segmentNumber > wSTutorialSegmentNumber - 1 || chapterNumber > 0);
    }

    /// <summary>
    /// True exactly at the tutorial segment of the prologue, and never in a mini game.
    /// </summary>
    public static bool InScrambleTutSegment()
    {
        return !mMiniGame && (chapterNumber == 0 && segmentNumber == wSTutorialSegmentNumber);
    }

    /// <summary>
    /// True past the tutorial segment, for example prologue segment 6, any later chapter or a mini
    /// game.
    /// </summary>
    public static bool ScrambleTutSegmentPassed()
    {
        return mMiniGame || (chapterNumber == 0 && segmentNumber > wSTutorialSegmentNumber) || chapterNumber > 0;
    }

    public static bool InSolidSegment()
    {
        bool inSolidSegment = false;
        if (chapterNumber == 2 && segmentNumber == 12)
        {
            inSolidSegment = true;
        }
        return inSolidSegment;
    }

    /// <summary>
    /// Resets stats unless cloud storage is available and holds progress outside demo mode.
    /// </summary>
    void CheckToResetStats()
    {
        if (SaveGameWrapper.getInstance().IsCloudStorageAvailable() && SaveGameWrapper.getInstance().HasKey("achievedSegments") && !MenuIsDemoMenu())
        {
            return;
        }
        AchievementWrapper.getInstance().ResetOnlyStats();
    }

    /// <summary>
    /// While the prompt shows, pulses it between 20% and 100% of the grey, one cycle every 1.6 s.
    /// </summary>
    IEnumerator FadeInAnyKey()
    {
        Color fadeTo = new Color(0.27f, 0.27f, 0.27f);
        while (mDrawPressAnyKey)
        {
            yield return new WaitForEndOfFrame();
            float value = Mathf.PingPong(Time.time, 0.8f) + 0.2f;
            mAnyKeyColor.r = fadeTo.r * value;
            mAnyKeyColor.g = fadeTo.g * value;
            mAnyKeyColor.b = fadeTo.b * value;
        }
    }

    /// <summary>
    /// Start sequence after a one-second pause: logo 0 shows for 3 s, logo 1 for 10.5 s, or 0.5 s
    /// each when logos are skipped on desktop. A press-any-key prompt appears 3 s into a logo.
    /// Input ends only logo 1; for Chinese, key input counts only after the health notice, and on
    /// mobile a touch counts once it is over. After each logo its object is hidden, menu music
    /// starts after the first, and 0.1 s later its flag clears.
    /// </summary>
    IEnumerator DrawLogosFor(float seconds)
    {
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < drawLogos.Length; ++i)
        {
            float timeBetweenLogos = 0.1f;
            drawNothing = false;
            if (i == 0)
            {
                seconds = 3.0f;
            }
            else if (i == 1)
            {
                seconds = 10.5f;
            }
            if (DeveloperCfg.ShouldSkipLogos() && !DeveloperCfg.IsMobile())
            {
                seconds = 0.5f;
            }

            float timeRealtime = Time.realtimeSinceStartup;
            bool isLastLogo = i == drawLogos.Length - 1;
            // Loops until time runs out, except for the last logo outside player builds or on
            // mobile, which waits for input.
            while (timeRealtime + seconds > Time.realtimeSinceStartup || (isLastLogo && (!DeveloperCfg.mPlayerbuild || DeveloperCfg.IsMobile())))
            {
                if (Time.realtimeSinceStartup - timeRealtime > 3.0f && !mDrawPressAnyKey)
                {
                    mDrawPressAnyKey = true;
                    StartCoroutine(FadeInAnyKey());
                }
                bool anyKey = Input.anyKey;
                if (LanguageManager.GetInstance().isChinese() && !chineseHealthNoticeOver)
                {
                    anyKey = false;
                }
                if (DeveloperCfg.IsMobile() && Input.touchCount > 0 && chineseHealthNoticeOver)
                {
                    anyKey = true;
                }
                if (anyKey && i != 0)
                {
                    // On mobile, a tap on the last logo also runs the first menu action once the
                    // menu is initialized.
                    if (DeveloperCfg.IsMobile() && mMenuIsInitialized)
                    {
                        SwitchMenuActions();
                    }
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            mDrawPressAnyKey = false;
            drawNothing = true;
            if (mLogos[i] != null)
            {
                mLogos[i].SetActive(false);
            }
            if (i == 0)
            {
                PlayMenuAudio();
            }
            yield return new WaitForSeconds(timeBetweenLogos);
            drawLogos[i] = false;
            if (isLastLogo)
            {
                // Waits behind the loading object for initialization, then shows the menu. A first
                // desktop launch with no stored gamma opens the brightness screen.
                if (!mMenuIsInitialized)
                {
                    loadingObject.SetActive(true);
                    while (!mMenuIsInitialized)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    loadingObject.SetActive(false);
                }
                drawMenuPoints = true;
                if (!SaveGameWrapper.getInstance().HasKey("gamma") && !DeveloperCfg.IsMobile())
                {
                    mFirstStartup = true;
                    CheckToResetStats();
                    SubMenuAsBrightness();
                }
            }
        }
    }

    /// <summary>
    /// Flushes the save storage when the application quits.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveGameWrapper.getInstance().SaveGameStorage();
    }

    /// <summary>
    /// Set only through the SubMenuAs* methods, some of which also prepare their screen, and tested
    /// through the SubMenuIs* predicates.
    /// </summary>
    public enum SubMenuType
    {
        NONE,
        CONTROLS,
        CHAPTER_SELECTION,
        CREDITS,
        HINT,
        SETTINGS,
        BRIGHTNESS,
        SCRAPBOOK,
        RESET_ALL_PROGRESS,
        STATS,
        LOW_SYSTEM_MESSAGE,
        MINI_GAMES,
        HELP,
        RESTART_MESSAGE
    };
    public SubMenuType GetCurrentSubMenuType()
    {
        return subMenuType;
    }
    public void MenuAsGameMenu ()
    {
        menuType = MenuType.GAME_MENU;
    }
    public void MenuAsMainMenu()
    {
        menuType = MenuType.MAIN_MENU;
    }
    private void SubMenuAsNone ()
    {
        subMenuType = SubMenuType.NONE;
    }
    private void SubMenuAsScrapbook()
    {
        subMenuType = SubMenuType.SCRAPBOOK;
    }
    private void SubMenuAsHelp()
    {
        subMenuType = SubMenuType.HELP;
    }
    /// <summary>
    /// Besides switching the screen, builds mFoundWords: the stored found words reduced with
    /// Lexicon.ABCOnly, kept only if the lexicon has them, trimmed and sorted. Ten stored words of
    /// which eight are known give an array of eight.
    /// </summary>
    private void SubMenuAsStats()
    {
        subMenuType = SubMenuType.STATS;
        Dictionary<string, bool> foundWords = SaveGameWrapper.getInstance().GetDictionary("FoundWords");

        mFoundWords = new string[foundWords.Count];
        int tmpIndex = 0;
        foreach (KeyValuePair<string, bool> entry in foundWords)
        {
            if (mLexicon.Contains(Lexicon.ABCOnly(entry.Key)))
            {
                mFoundWords[tmpIndex] = Lexicon.ABCOnly(entry.Key);
                ++tmpIndex;
            }
        }
        if (foundWords.Count != tmpIndex)
        {
            Array.Resize(ref mFoundWords, tmpIndex);
        }
        Array.Sort(mFoundWords);
    }
    private void SubMenuAsControls()
    {
        subMenuType = SubMenuType.CONTROLS;
    }
    private void SubMenuAsBrightness()
    {
        subMenuType = SubMenuType.BRIGHTNESS;
    }
    private void SubMenuAsLowSystemMessage()
    {
        subMenuType = SubMenuType.LOW_SYSTEM_MESSAGE;
    }
    /// <summary>
    /// Shows the restart notice using the reset-progress font and colour.
    /// </summary>
    private void SubMenuAsRestartMessage()
    {
        subMenuType = SubMenuType.RESTART_MESSAGE;
        int displayIndex = ScreenManager.GetInstance().GetActiveDisplayIndex();

        m_RestartMessage.SetActive(true);
        m_RestartMessageLabel.text = LanguageManager.TRANS("menu.displaytoggle.message");
        m_RestartMessageLabel.font = mResetProgressFontStyle.font;
        m_RestartMessageLabel.color = mResetProgressFontStyle.normal.textColor;
    }
    /// <summary>
    /// Chooses the settings list by menu and platform, setting menuPointsCount to the number of
    /// real entries before each call. The pause menu has 5 entries, or 4 without vsync under
    /// IsXBoxOne/IsPS4. The main menu adds graphics and credits, plus reset progress once anything
    /// has been achieved. Non-OSX desktop builds also add a display toggle when more than one
    /// display exists.
    /// </summary>
    private void SubMenuAsSettings()
    {
        if (MenuIsGameMenu())
        {
            menuPointsCount = 5;
            if (DeveloperCfg.IsXBoxOne() || DeveloperCfg.IsPS4())
            {
                menuPointsCount = 4;
                DefineUsedMenuPoints(MenuPointIndex.CONTROLS, MenuPointIndex.BRIGHTNESS,
                                     MenuPointIndex.VOLUME_SETTINGS, MenuPointIndex.WORLDSCRAMBLER_ON_OFF,
                                     MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING,
                                     MenuPointIndex.NOTHING, MenuPointIndex.NOTHING);
            }
            else
            {
                DefineUsedMenuPoints(MenuPointIndex.CONTROLS, MenuPointIndex.BRIGHTNESS,
                                     MenuPointIndex.VSYNC_ON_OFF, MenuPointIndex.VOLUME_SETTINGS,
                                     MenuPointIndex.WORLDSCRAMBLER_ON_OFF, MenuPointIndex.NOTHING,
                                     MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING);
            }
        }
        else if (DeveloperCfg.IsOSX())
        {
            menuPointsCount = 8;

            if (segmentsAchieved == 0)
            {
                menuPointsCount = 7;
                DefineUsedMenuPoints(MenuPointIndex.CONTROLS, MenuPointIndex.BRIGHTNESS, MenuPointIndex.VSYNC_ON_OFF, MenuPointIndex.VOLUME_SETTINGS,
                    MenuPointIndex.GRAPHICS_SETTINGS, MenuPointIndex.WORLDSCRAMBLER_ON_OFF, MenuPointIndex.CREDITS, MenuPointIndex.NOTHING,
                    MenuPointIndex.NOTHING);
            }
            else
            {
                DefineUsedMenuPoints(MenuPointIndex.CONTROLS, MenuPointIndex.BRIGHTNESS, MenuPointIndex.VSYNC_ON_OFF, MenuPointIndex.VOLUME_SETTINGS,
                    MenuPointIndex.GRAPHICS_SETTINGS, MenuPointIndex.WORLDSCRAMBLER_ON_OFF, MenuPointIndex.RESETPROGRESS,
                    MenuPointIndex.CREDITS, MenuPointIndex.NOTHING);
            }
        }
        else if (DeveloperCfg.IsXBoxOne() || DeveloperCfg.IsPS4())
        {
            menuPointsCount = 6;
            if(segmentsAchieved == 0)
            {
            menuPointsCount = 5;
            DefineUsedMenuPoints(MenuPointIndex.CONTROLS, MenuPointIndex.BRIGHTNESS, MenuPointIndex.VOLUME_SETTINGS,
                    MenuPointIndex.WORLDSCRAMBLER_ON_OFF, MenuPointIndex.CREDITS,
                    MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING);
            }
            else
            {
                DefineUsedMenuPoints(MenuPointIndex.CONTROLS, MenuPointIndex.BRIGHTNESS, MenuPointIndex.VOLUME_SETTINGS,
                    MenuPointIndex.WORLDSCRAMBLER_ON_OFF, MenuPointIndex.RESETPROGRESS,
                    MenuPointIndex.CREDITS, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING);
            }
        }
        else
        {
            menuPointsCount = 9;

            if (segmentsAchieved == 0)
            {
                if (ScreenManager.GetInstance().GetNumberOfDisplays() > 1)
                {
                    menuPointsCount = 8;
                    DefineUsedMenuPoints(MenuPointIndex.CONTROLS, MenuPointIndex.BRIGHTNESS, MenuPointIndex.VSYNC_ON_OFF, MenuPointIndex.DISPLAY_SETTINGS, 
                                         MenuPointIndex.VOLUME_SETTINGS, MenuPointIndex.GRAPHICS_SETTINGS, MenuPointIndex.WORLDSCRAMBLER_ON_OFF, MenuPointIndex.CREDITS, 
                                         MenuPointIndex.NOTHING);
                }
                else
                {
                    menuPointsCount = 7;
                    DefineUsedMenuPoints(MenuPointIndex.CONTROLS, MenuPointIndex.BRIGHTNESS, MenuPointIndex.VSYNC_ON_OFF, MenuPointIndex.VOLUME_SETTINGS, 
                                         MenuPointIndex.GRAPHICS_SETTINGS, MenuPointIndex.WORLDSCRAMBLER_ON_OFF, MenuPointIndex.CREDITS, MenuPointIndex.NOTHING, 
                                         MenuPointIndex.NOTHING);
                }
            }
            else
            {

                if (ScreenManager.GetInstance().GetNumberOfDisplays() > 1)
                {
                    DefineUsedMenuPoints(MenuPointIndex.CONTROLS, MenuPointIndex.BRIGHTNESS, MenuPointIndex.VSYNC_ON_OFF, MenuPointIndex.DISPLAY_SETTINGS,
                                         MenuPointIndex.VOLUME_SETTINGS, MenuPointIndex.GRAPHICS_SETTINGS, MenuPointIndex.WORLDSCRAMBLER_ON_OFF, 
                                         MenuPointIndex.RESETPROGRESS, MenuPointIndex.CREDITS);
                }
                else
                {
                    menuPointsCount = 8;
                    DefineUsedMenuPoints(MenuPointIndex.CONTROLS, MenuPointIndex.BRIGHTNESS, MenuPointIndex.VSYNC_ON_OFF, MenuPointIndex.VOLUME_SETTINGS,
                                         MenuPointIndex.GRAPHICS_SETTINGS, MenuPointIndex.WORLDSCRAMBLER_ON_OFF, MenuPointIndex.RESETPROGRESS,
                                         MenuPointIndex.CREDITS, MenuPointIndex.NOTHING);
                }
            }
        }

        mVolumeSlider.SetFocus(false);

        subMenuType = SubMenuType.SETTINGS;
    }
    /// <summary>
    /// Caches the found-quote counts for the four chapters, which DrawChapterHeader shows.
    /// </summary>
    private void SubMenuAsChapterSelection()
    {
        subMenuType = SubMenuType.CHAPTER_SELECTION;
        for(int i = 0; i < 4; i++)
        {
            mQuoatesFoundPerChapter[i] = QuotationManager.GetNumberOfQuotationsFoundForChapter(i);
        }
    }
    private void SubMenuAsCredits()
    {
        subMenuType = SubMenuType.CREDITS;
    }
    private void SubMenuAsHint()
    {
        subMenuType = SubMenuType.HINT;
    }
    /// <summary>
    /// Shows the mini game table and runs the one-time found-word cleanup.
    /// </summary>
    private void SubMenuAsMiniGames()
    {
        subMenuType = SubMenuType.MINI_GAMES;
        mMiniGameView.SetActive(true);
        checkForRemovedWords();
    }
    private void SubMenuAsResetAllProgress()
    {
        subMenuType = SubMenuType.RESET_ALL_PROGRESS;
    }
    bool SubMenuIsResetAllProgress()
    {
        return subMenuType == SubMenuType.RESET_ALL_PROGRESS;
    }
    bool SubMenuIsRestartMessage()
    {
        return subMenuType == SubMenuType.RESTART_MESSAGE;
    }
    bool SubMenuIsStats()
    {
        return subMenuType == SubMenuType.STATS;
    }
    bool SubMenuIsScrapbook()
    {
        return subMenuType == SubMenuType.SCRAPBOOK;
    }
    bool SubMenuIsHelp()
    {
        return subMenuType == SubMenuType.HELP;
    }
    public bool MenuIsMainMenu()
    {
        return menuType == MenuType.MAIN_MENU;
    }
    /// <summary>
    /// Pause-menu mode requires gameStarted as well as the menuType.
    /// </summary>
    bool MenuIsGameMenu()
    {
        return gameStarted == true && menuType == MenuType.GAME_MENU;
    }
    bool SubMenuIsNone()
    {
        return subMenuType == SubMenuType.NONE;
    }
    bool SubMenuIsControls()
    {
        return subMenuType == SubMenuType.CONTROLS;
    }
    bool SubMenuIsSettings()
    {
        return subMenuType == SubMenuType.SETTINGS;
    }
    bool SubMenuIsMiniGames()
    {
        return subMenuType == SubMenuType.MINI_GAMES;
    }
    bool SubMenuIsBrightness()
    {
        return subMenuType == SubMenuType.BRIGHTNESS;
    }
    bool SubMenuIsLowSystemMessage()
    {
        return subMenuType == SubMenuType.LOW_SYSTEM_MESSAGE;
    }
    bool SubMenuIsChapterSelection()
    {
        return subMenuType == SubMenuType.CHAPTER_SELECTION;
    }
    bool SubMenuIsCredits()
    {
        return subMenuType == SubMenuType.CREDITS;
    }
    bool SubMenuIsHint ()
    {
        return subMenuType == SubMenuType.HINT;
    }
    bool MenuIsDemoMenu()
    {
        return false;
    }

    /// <summary>
    /// Sum of the segments per chapter, max index + 1 each: 9 + 10 + 16 + 13 = 48 outside demo.
    /// </summary>
    public int TotalSegmentCount()
    {
        int countSegments = 0;
        for (int i = 0; i < chapterSegmentMaxIndex.Length; i++)
        {
            countSegments += (chapterSegmentMaxIndex[i] + 1);
        }
        return countSegments;
    }

    /// <summary>
    /// Segments before a chapter: chapter 1 gives 9, chapter 2 gives 19 and chapter 3 gives 35;
    /// chapter 0 and any other value give 0.
    /// </summary>
    int SegmentInChapterCount(int actualChapter)
    {
        int chapterSegmentCount = 0;
        switch (actualChapter)
        {
            case 1:
                chapterSegmentCount = chapterSegmentMaxIndex[0] + 1;
                break;
            case 2:
                chapterSegmentCount = chapterSegmentMaxIndex[0] + chapterSegmentMaxIndex[1] + 2;
                break;
            case 3:
                chapterSegmentCount = chapterSegmentMaxIndex[0] + chapterSegmentMaxIndex[1] + chapterSegmentMaxIndex[2] + 3;
                break;
            default:
                break;
        }
        return chapterSegmentCount;
    }

    /// <summary>
    /// Linear segment index; chapter 2 segment 4 gives 19 + 4 = 23.
    /// </summary>
    public int ActualSegmentIndex()
    {
        int segmentCount;
        segmentCount = SegmentInChapterCount(chapterNumber) + segmentNumber;
        return segmentCount;
    }

    public int ActualCustomSegmentIndex(int chapter, int segment)
    {
        int segmentCount;
        segmentCount = SegmentInChapterCount(chapter) + segment;
        return segmentCount;
    }

    /// <summary>
    /// Sends the linear index to the segment cuts view, mapping the skipped prologue segment 1 to
    /// 0. In the mobile selector it also updates the chapter text and the segment number, showing 0
    /// as 1.
    /// </summary>
    public void PassSegmentSelectionIndexToSegmentCuts()
    {
        if (menuSegmentCuts)
        {
            menuSegmentCuts.achievedSegmentsIndex = ActualSegmentIndex();
            if (menuSegmentCuts.achievedSegmentsIndex == 1)
            {
                menuSegmentCuts.achievedSegmentsIndex = 0;
            }
            if (MobileManager.Instance && MobileManager.Instance.isInSegmentSelector)
            {
                string chapter = string.Empty;
                if (chapterNumber == 0)
                {
                    chapter = LanguageManager.TRANS("menu.prologue");
                }
                else
                {
                    chapter = LanguageManager.TRANS("menu.chapter") + " " + chapterNumber.ToString();
                }
                MobileManager.Instance.SetChapterText(chapter, chapterNumber);
                int segmentInt = ActualSegmentIndex();
                if (segmentInt == 0)
                {
                    segmentInt = 1;
                }
                MobileManager.Instance.SetSegmentText(string.Empty, segmentInt);
            }
        }
    }

    /// <summary>
    /// Leaves the menu for a chapter or mini game. It stops menu and game music, blocks menu
    /// opening, shows the loading object, keeps this object alive and loads the intermediate scene.
    /// Starting from prologue segment 0 also clears sequential progression and achievement
    /// progress.
    /// </summary>
    public void LoadEmptyScene()
    {
        EnableMusicAudioSources(false);
        audioSources[0].Stop();
        menuNotAllowed = true;
        ActivateMenu(false);
        loadingObject.SetActive(true);
        menuIsLoading = true;
        DontDestroyOnLoad(gameObject);
        
        if(startSegment == 0 && chapterNumber == 0) {
            SaveGameWrapper.getInstance().SetInt("sequentiellProgression", 0);
            TypomanAchievement.ResetProgress();
        }
        
        LoadScene(isDemoMenu ? demoEmptySceneManagerIndex : mainEmptySceneManagerIndex);
        if(DeveloperCfg.IsMobile() && menuSegmentCuts != null)menuSegmentCuts.GoToInGameMobileSetting();
    }

    // load main menu including setting menu
    public void LoadMainMenu()
    {
        // Returns to the main menu scene. It hides game visuals, shows the loading object, starts
        // menu music, rebuilds the main list, silences the current scene and opens the menu before
        // loading scene 0. NotifyThatLoadingSceneIsDone later clears the loading flags.
        mCanvasBackground.SetActive(false);
        EnableMusicAudioSources(false);
        loadingObject.SetActive(true);
        drawMenuPoints = false;
        drawBackground = false;
        PlayMenuAudio();
        drawMenuPoints = false;
        menuNotAllowed = true;
        DontDestroyOnLoad(gameObject);
        
        gameStarted = false;
        StopMusic();
        DefineUsedMainMenuPoints();
        selectionIndex = 0;
        mMenuSelection.SetSelectionIndex(selectionIndex);
        DisableActiveObjectsInActualScene();
        loadingMainMenu = true;

        mLastSelectedMainMenu = 0;
        ActivateMenu(true);
        ResetSelection();
        StartCoroutine( WaitAndLoadScene(0));
    }

    /// <summary>
    /// Ends a load started by LoadEmptyScene or LoadMainMenu: drawing resumes, the menu may open
    /// again and music is unmuted.
    /// </summary>
    public void NotifyThatLoadingSceneIsDone()
    {
        drawMenuPoints = true;
        drawBackground = true;
        loadingMainMenu = false;
        menuNotAllowed = false;
        menuIsLoading = false;
        EnableMusicAudioSources(true);
        loadingObject.SetActive(false);
    }




    // ------------------------------------GRAPHIC SETTINGS ------------------------

    public static bool IsWorldScramblerIcon() {
        return WorldScramblerIcon;
    }

    /// <summary>
    /// Matches the graphics entry sprites and the toggle focus to the stored graphicSettings value
    /// 0, 1 or 2. Any other value leaves them unchanged.
    /// </summary>
    private void SetGraphicSettingsImage()
    {
        if(SaveGameWrapper.getInstance().GetInt("graphicSettings") == 0)
        {
            activeMenupoints[(int)MenuPointIndex.GRAPHICS_SETTINGS] = mGraphicsLow[0];
            menuPoints[(int)MenuPointIndex.GRAPHICS_SETTINGS] = mGraphicsLow[1];
            mResFocusToogle.SetFocusIndex(0);
        }
        else if(SaveGameWrapper.getInstance().GetInt("graphicSettings") == 1)
        {
            activeMenupoints[(int)MenuPointIndex.GRAPHICS_SETTINGS] = mGraphicsMed[0];
            menuPoints[(int)MenuPointIndex.GRAPHICS_SETTINGS] = mGraphicsMed[1];
            mResFocusToogle.SetFocusIndex(1);
        }
        else if (SaveGameWrapper.getInstance().GetInt("graphicSettings") == 2)
        {
            activeMenupoints[(int)MenuPointIndex.GRAPHICS_SETTINGS] = mGraphicsHigh[0];
            menuPoints[(int)MenuPointIndex.GRAPHICS_SETTINGS] = mGraphicsHigh[1];
            mResFocusToogle.SetFocusIndex(2);
        }
    }

    /// <summary>
    /// Runs the switch one frame later, then clears the handle so the next press can start another
    /// switch.
    /// </summary>
    IEnumerator DelaySwitchGraphics()
    {
        yield return new WaitForEndOfFrame();
        SwitchGraphicSettings();
        mChangeGraphicsCoRoutine = null;
    }

    /// <summary>
    /// Cycles graphicSettings 0 → 1 → 2 → 0, applies the matching quality, saves and refreshes the
    /// sprite. Reopening settings rebuilds the list, which copies in the new sprite.
    /// </summary>
    void SwitchGraphicSettings()
    {
        if(SaveGameWrapper.getInstance().GetInt("graphicSettings") == 0)
        {
            SaveGameWrapper.getInstance().SetInt("graphicSettings", 1);
            ScreenManager.GetInstance().SetToMed();
        }
        else if (SaveGameWrapper.getInstance().GetInt("graphicSettings") == 1)
        {
            SaveGameWrapper.getInstance().SetInt("graphicSettings", 2);
            ScreenManager.GetInstance().SetToHigh();
        }
        else if (SaveGameWrapper.getInstance().GetInt("graphicSettings") == 2)
        {
            SaveGameWrapper.getInstance().SetInt("graphicSettings", 0);
            ScreenManager.GetInstance().SetToLow();
        }
        SaveGameWrapper.getInstance().SaveGameStorage();
        SetGraphicSettingsImage();
        if(SubMenuIsSettings())
        {
            GoBackToSettings();
        }
    }

    /// <summary>
    /// Picks the sprite pair and toggle focus (0 on, 1 off) for the current icon setting.
    /// GoBackToSettings then rebuilds the list, which copies the swapped sprites into the used
    /// arrays.
    /// </summary>
    void SwitchWorldScramblerOnOff()
    {
        if (!WorldScramblerIcon)
        {
            activeMenupoints[(int)MenuPointIndex.WORLDSCRAMBLER_ON_OFF] = mWorldScramblerOff[0];
            menuPoints[(int)MenuPointIndex.WORLDSCRAMBLER_ON_OFF] = mWorldScramblerOff[1];
            mWSIconFocusToogle.SetFocusIndex(1);
            if (SubMenuIsSettings())
            {
                GoBackToSettings();
            }
        }
        else
        {
            activeMenupoints[(int)MenuPointIndex.WORLDSCRAMBLER_ON_OFF] = mWorldScramblerOn[0];
            menuPoints[(int)MenuPointIndex.WORLDSCRAMBLER_ON_OFF] = mWorldScramblerOn[1];
            mWSIconFocusToogle.SetFocusIndex(0);
            if (SubMenuIsSettings())
            {
                GoBackToSettings();
            }
        }
    }

    /// <summary>
    /// Same pattern for vsync: the sprite pair and focus follow ScreenManager.IsVSync, and the list
    /// is rebuilt while settings are open.
    /// </summary>
    void SwitchVSyncOnOff()
    {
        if(ScreenManager.GetInstance().IsVSync())
        {
            mVsyncFocusToogle.SetFocusIndex(0);
            activeMenupoints[(int)MenuPointIndex.VSYNC_ON_OFF] = mVsyncOn[0];
            menuPoints[(int)MenuPointIndex.VSYNC_ON_OFF] = mVsyncOn[1];
            if (SubMenuIsSettings())
            {
                GoBackToSettings();
            }
        }
        else
        {
            mVsyncFocusToogle.SetFocusIndex(1);
            activeMenupoints[(int)MenuPointIndex.VSYNC_ON_OFF] = mVsyncOff[0];
            menuPoints[(int)MenuPointIndex.VSYNC_ON_OFF] = mVsyncOff[1];
            if (SubMenuIsSettings())
            {
                GoBackToSettings();
            }
        }
    }

    /// <summary>
    /// Reloads the current segment; prologue segment 1 maps to 0, as elsewhere.
    /// </summary>
    public void RestartScene()
    {
        WordScrambler.ResetScramblerTutorial();

        if (chapterNumber == 0 && segmentNumber == 1)
        {
            segmentNumber = 0;
            segmentNumberInterpolation = segmentNumber;
        }

        startSegment = segmentNumber;
        LoadEmptyScene();
    }

    // ---------------------------------------------------------

    void SwitchMenuActions()
    {
        // Runs the selected entry, identified by the enum stored in menuIndexes for the current
        // slot. It first plays the confirm sound, stops game and special music and hides the
        // restart, controls and help views.
        PlayMenuSound(2);
        StopMusic();

        if (audioSources[3].isPlaying == true)
        {
            audioSources[3].Stop();
        }

        m_RestartMessage.SetActive(false);
        mControlsView.SetActive(false);
        mHelpView.SetActive(false);
        // The same slot runs different actions in different lists, because menuIndexes maps it to
        // its MenuPointIndex.
        switch (menuIndexes[selectionIndex])
        {
            case (int)MenuPointIndex.START:
                // Starting or resuming ends the first-init low-quality state.
                ScreenManager.qualitiyFirstInitToLow = false;
                startSegment = 0;
                chapterNumber = 0;
                LoadEmptyScene();
                
                if (restartmenu) { restartmenu = false; }
                menuPointsCount = 3;
                break;
            case (int)MenuPointIndex.CONTINUE:
                // CONTINUE and RESUME load the saved position when used from the main menu. In the
                // pause menu they close it only if PlayerRequestedMenuDeactivation holds.
                if (menuType == MenuType.MAIN_MENU)
                {
                    ScreenManager.qualitiyFirstInitToLow = false;
                    LoadProgress();
                    if (chapterNumber == 0 && segmentNumber == 1)
                    {
                        segmentNumber = 0;
                        segmentNumberInterpolation = segmentNumber;
                    }

                    startSegment = segmentNumber;
                    LoadEmptyScene();
                }
                if (MenuIsGameMenu() && SubMenuIsNone() && PlayerRequestedMenuDeactivation())
                {
                    ContinueGame();
                }
                break;
            case (int)MenuPointIndex.RESUME:
                if (menuType == MenuType.MAIN_MENU)
                {
                    ScreenManager.qualitiyFirstInitToLow = false;
                    LoadProgress();
                    if (chapterNumber == 0 && segmentNumber == 1)
                    {
                        segmentNumber = 0;
                        segmentNumberInterpolation = segmentNumber;
                    }

                    startSegment = segmentNumber;
                    LoadEmptyScene();
                }
                if (MenuIsGameMenu() && SubMenuIsNone() && PlayerRequestedMenuDeactivation())
                {
                    ContinueGame();
                }
                break;
            case (int)MenuPointIndex.CONTROLS:
                SubMenuAsControls();
                mControlsView.SetActive(true);
                break;
            case (int)MenuPointIndex.MINI_GAMES:
                // open minigame
                checkToUnlockMiniGames();
                SubMenuAsMiniGames();
                break;
            case (int)MenuPointIndex.SCRAPBOOK:
                // scrapbook
                SubMenuAsScrapbook();
                break;
            case (int)MenuPointIndex.STATS:
                TypomanAchievement.RefreshFoundWordsLeaderboard();
                TypomanAchievement.RefreshWordHunterLeaderboard();
                SubMenuAsStats();
                break;
            case (int)MenuPointIndex.HELP:
                SubMenuAsHelp();
                mHelpView.SetActive(true);
                break;
            case (int)MenuPointIndex.RESETPROGRESS:
                SubMenuAsResetAllProgress();
                break;
            case (int)MenuPointIndex.RESTART:
                if (MyInput.m_TouchJoyStick != null) // sets the touchbutton to the un-used state
                {
                    MyInput.m_TouchJoyStick.SetActionButtonFalse();
                }
                RestartScene();
                break;
            case (int)MenuPointIndex.SETTINGS:
                // Settings always open on their first entry.
                selectionIndex = 0;
                mMenuSelection.SetSelectionIndex(selectionIndex);
                SubMenuAsSettings();
                break;
            case (int)MenuPointIndex.DISPLAY_SETTINGS:
                // display toggle
                ScreenManager.GetInstance().ToogleDisplay();
                // On Linux, a restart notice follows the display switch.
                if(DeveloperCfg.IsLinux())
                {
                    SubMenuAsRestartMessage();
                }
                break;
            case (int)MenuPointIndex.CHAPTER_SELECTION:
                // chapter selection
                SubMenuAsChapterSelection();

                menuSegmentCuts.StartSetup();
                menuSegmentCuts.EnableCuts(true);
                PassSegmentSelectionIndexToSegmentCuts();
                break;
            case (int)MenuPointIndex.CREDITS:
                SubMenuAsCredits();
                break;
            case (int)MenuPointIndex.ACCOUNTPICKER:
                break;
            case (int)MenuPointIndex.WORLDSCRAMBLER_ON_OFF:
                // switch t_word icon onscreen off and on
                WorldScramblerIcon = !WorldScramblerIcon;
                if (!WorldScramblerIcon)
                {
                    SaveGameWrapper.getInstance().SetInt("worldScramblerIcon", 0);
                }
                else
                {
                    SaveGameWrapper.getInstance().SetInt("worldScramblerIcon", 1);
                }
                SaveGameWrapper.getInstance().SaveGameStorage();
                SwitchWorldScramblerOnOff();
                break;
            case (int)MenuPointIndex.VSYNC_ON_OFF:
                // VSYNC YES OR NO
                ScreenManager.GetInstance().ToogleVSync();
                SwitchVSyncOnOff();
                break;
            case (int)MenuPointIndex.GRAPHICS_SETTINGS:
                // Change Graphic Settings
                if(mChangeGraphicsCoRoutine == null)
                {
                    mChangeGraphicsCoRoutine = StartCoroutine(DelaySwitchGraphics());
                }
                break;
            case (int)MenuPointIndex.MAIN_MENU:
                WordScrambler.ResetScramblerTutorial();
                LoadMainMenu();
                break;
            case (int)MenuPointIndex.EXIT: // exit game
                Application.Quit();
                break;
            case (int)MenuPointIndex.BRIGHTNESS: // brightness slider
                tmpGamma = gamma;
                // Maps the committed gamma onto the slider, for example 1.25 to 0.5.
                float gammaSliderTmp = ((gamma - (mBrightnessMiddle - mBrightnessRange)) /
                                ((mBrightnessMiddle + mBrightnessRange) - (mBrightnessMiddle - mBrightnessRange)));
                mGammaSlider.SetValue(gammaSliderTmp);
                SubMenuAsBrightness();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves the highlight from the current slot to its neighbour in switchDirection, so it must
    /// run before selectionIndex changes. The volume bar gets focus exactly when the new slot is
    /// the volume row.
    /// </summary>
    void SwitchMenuPointSprite(int switchDirection)
    {
        usedMenuPoints[selectionIndex] = usedInactiveMenuPoints[selectionIndex];
        usedMenuPoints[selectionIndex + switchDirection] = usedActiveMenuPoints[selectionIndex + switchDirection];

        if (menuIndexes[selectionIndex + switchDirection] == (int)MenuPointIndex.VOLUME_SETTINGS)
        {
            mVolumeSlider.SetFocus(true);
        }
        else
        {
            mVolumeSlider.SetFocus(false);
        }
    }
    
    /// <summary>
    /// Moves the selection within 0 to menuPointsCount - 1 with a move sound and runs the entry on
    /// action. It records the selection for the current list so that returning to the list restores
    /// it.
    /// </summary>
    void GoThroughIndexes()
    {
        if (MyInput.DiferentialDownKeyDown())
        {
            if (selectionIndex < menuPointsCount - 1)
            {
                // scrolling text animation
                SwitchMenuPointSprite(1);
                selectionIndex++;
                mMenuSelection.SelectNext();
                PlayMenuSound(1);
            }
        }
        else if (MyInput.DiferentialUpKeyDown())
        {
            if (selectionIndex > 0)
            {
                SwitchMenuPointSprite(-1);
                selectionIndex--;
                mMenuSelection.SelectPrevious();
                PlayMenuSound(1);
            }
        }

        // activation of menu
        if (MyInput.MenuActionKeyDown())
        {
            SwitchMenuActions();
        }
        if (SubMenuIsNone())
        {
            mLastSelectedMainMenu = selectionIndex;
        }
        else if (SubMenuIsSettings())
        {
            mLastSelectedSettings = selectionIndex;
        }
    }

    void DebugMenu(int menuNumber)
    {
        // replacing initiating function for debug

        GetInkLineSprites(false);

        if (menuNumber == 1)
        {
            menuPointsCount = 4;
            DefineUsedMenuPoints(MenuPointIndex.START, MenuPointIndex.CONTROLS, MenuPointIndex.SETTINGS, MenuPointIndex.MAIN_MENU, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING);
        }
        else if (menuNumber == 2)
        {
            menuPointsCount = 4;
            DefineUsedMenuPoints(MenuPointIndex.CONTINUE, MenuPointIndex.CONTROLS, MenuPointIndex.SETTINGS, MenuPointIndex.RESTART, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING, MenuPointIndex.NOTHING);
        }
    }

    // fades out the main menu music
    void StopMenuMusic()
    {
        // Lowers the volume by 0.3 per second; from 1.0 the music stops after about 3.3 s.
        if (audioSources[0].isPlaying)
        {
            audioSources[0].volume -= Time.deltaTime * 0.3f;
            if (audioSources[0].volume <= 0.0f)
            {
                audioSources[0].Stop();
            }
        }
    }

    /// <summary>
    /// Plays one-shot menu sounds on slot 1 from the main-menu or in-game mixer. Callers use index
    /// 1 for moving, 2 for confirming and 3 for going back.
    /// </summary>
    void PlayMenuSound(int index)
    {
        if (MenuIsMainMenu())
        {
            myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[1], AudioMixerMenu.staticMenuAudio[index], AudioMixerMenu.staticMenuVolume[index], false, 0f, true);
            audioSources[1].volume = (AudioMixerMenu.staticMenuVolume[index] * AudioMixerMenu.staticMasterVolume);
        }
        else if (MenuIsGameMenu())
        {
            myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[1], AudioMixer.staticMenuAudio[index], AudioMixer.staticMenuVolume[index], false, 0f, true);
        }
    }

    /// <summary>
    /// Scheduled by name from the restart fade in OnGUI. It restarts menu music, allows the menu
    /// again and opens it.
    /// </summary>
    void ShowLogo()
    {
        // sets audio back again
        myClasses.Sound.ReplaceClipAndPlayAudio(audioSources[0], AudioMixer.staticMenuAudio[0], AudioMixer.staticMenuVolume[0], true, 0f, true);

        // Deactivate Setting
        menuNotAllowed = false;

        ActivateMenu(true);
    }
    
    void PlayDeathAudio()
    {
        worldScript.bomberAmbient.volume = 0;
        World.hero.GetComponent<HeroController>().PlayDeathChord(0);
    }
    
    /// <summary>
    /// Returns to the settings list at its last selection, rebuilding the list, and skips the next
    /// Update.
    /// </summary>
    void GoBackToSettings()
    {
        selectionIndex = mLastSelectedSettings;
        startInkTimer = true;
        PlayMenuSound(3);
        ResetCreditsPosition();

        SubMenuAsSettings();
        mSkipUpdate = true;
        mHelpView.SetActive(false);
        mControlsView.SetActive(false);
        mMenuSelection.SetSelectionIndex(selectionIndex);
        m_RestartMessage.SetActive(false);
    }

    /// <summary>
    /// Returns to the top list at its last selection, rebuilt for the pause menu or the main menu.
    /// It also turns off the segment cuts and any active contrast sprites.
    /// </summary>
    void GoBackToMainMenu()
    {
        selectionIndex = mLastSelectedMainMenu;
        if (MenuIsGameMenu())
        {
            DefineGameMenuPoints();
        }
        else
        {
            DefineUsedMainMenuPoints();
        }
        startInkTimer = true;
        PlayMenuSound(3);

        if (SubMenuIsChapterSelection())
        {
            menuSegmentCuts.EnableCuts(false);
        }

        ResetCreditsPosition();

        SubMenuAsNone();

        // seperate contrast sprite are deactivated when going back to the main menu. 
        if (contrastSpritesActive)
        {
            ContrastSpritesActive(false);
        }
        mSkipUpdate = true;
        mHelpView.SetActive(false);
        mControlsView.SetActive(false);
        mMenuSelection.SetSelectionIndex(selectionIndex);
        m_RestartMessage.SetActive(false);
    }

    /// <summary>
    /// Spawns the contrast sprites far off screen under the menu, hidden, and makes the world's GUI
    /// colour transparent.
    /// </summary>
    void InstantiateContrastSprites()
    {
        contrastSprites = Instantiate(contrastSpritesPrefab, new Vector3(-500, 500), Quaternion.identity) as GameObject;
        
        contrastSprites.transform.parent = myTransform;
        contrastSpritesActive = false;

        if (worldScript)
        {
            worldScript.guiColor.a = 0.0f;
        }

        // Deactivates instantiated contrastsprites
        ContrastSpritesActive(false);
    }

    void DrawLigtSliderLabels(string myText, Rect sliderSize, float verticalPosition, int fontSize, FontStyle fontStyle)
    {
        GUIStyle labelFont = new GUIStyle();
        labelFont.fontSize = fontSize;
        labelFont.alignment = TextAnchor.MiddleCenter;
        labelFont.fontStyle = fontStyle;
        GUI.Label(new Rect(sliderSize.x, verticalPosition, 0, 30), myText, labelFont);
    }

    void ContrastSpritesActive(bool condition)
    {
        contrastSprites.SetActive(condition);
        contrastSpritesActive = condition;
    }

    // used by Game_Over to activate menu
    public static void GoToRestartMenu(float thisFadeSpeed)
    {
        // Restarts the fade from transparent; OnGUI advances it while the menu is closed.
        guiColor.a = 0.0f;
        restartmenu = true;
        menuFadeSpeed = thisFadeSpeed;
    }

    /// <summary>
    /// Steps game music volume by deltaTime × volumeChangeSpeed toward 0 or the mixer volume,
    /// starting silent playback first when fading up. At 0.3 per second it reaches 0.8 in about 2.7
    /// s.
    /// </summary>
    void ChangeVolume(int direction)
    {
        if (direction == 1)
        {
            if (audioSources[2].isPlaying == false)
            {
                PlayMusicDeaf();
            }
        }
        audioSources[2].volume = Mathf.Clamp(audioSources[2].volume + (Time.deltaTime * volumeChangeSpeed * direction), 0.0f, AudioMixer.staticMusicVolume[0]);
    }

    void ChangeSpecialMusicVolume(int direction, int specialVolumeIndex)
    {
        if (direction == 1)
        {
            if (audioSources[3].isPlaying == false)
            {
                PlaySpecialMusicDeaf();
            }
        }
        audioSources[3].volume = Mathf.Clamp(audioSources[3].volume + (Time.deltaTime * specialMusicVolumeChangeSpeed * direction), 0.0f, AudioMixer.staticMusicVolume[specialVolumeIndex]);
    }

    /// <summary>
    /// Sets exactly one of the two fade flags. Update keeps fading until the target volume is
    /// reached.
    /// </summary>
    public static void MusicVolumeUp(bool condition, float speed)
    {
        musicVolumeUp = condition;
        musicVolumeDown = !condition;
        volumeChangeSpeed = speed;
    }

    public static void SpecialMusicVolumeUp(bool condition, int volumeIndex, float speed)
    {
        specialMusicVolumeUp = condition;
        specialMusicVolumeDown = !condition;
        specialMusicVolumeChangeSpeed = speed;
        specialMusicVolumeIndex = volumeIndex;
    }

    /// <summary>
    /// Mutes or unmutes game and special music. Muting also stops game music, and unmuting restarts
    /// it outside the main menu. It does nothing before Start assigns audioSources.
    /// </summary>
    public void EnableMusicAudioSources(bool condition)
    {
        if (audioSources != null)
        {
            audioSources[2].mute = !condition;
            audioSources[3].mute = !condition;

            if (condition == false)
            {
                audioSources[2].Stop();
            }
            else
            {
                if (menuType != MenuType.MAIN_MENU)
                {
                    audioSources[2].Play();
                }
            }
        }
    } 
    
    /// <summary>
    /// Stops game music and sets its volume to 0, but only if it is playing.
    /// </summary>
    public static void StopMusic()
    {
        if (audioSources[2].isPlaying)
        {
            audioSources[2].Stop();
            audioSources[2].volume = 0.0f;
            playingMusic = false;
        }
    }

    public static void PauseMusic()
    {
        audioSources[2].Pause();
        playingMusic = false;
    }

    /// <summary>
    /// Plays at the mixer volume, or at 0 so a later fade can bring it in.
    /// </summary>
    public static void PlayMusic(bool setVolumneToCero = false)
    {
        myClasses.Sound.PlayAudio(audioSources[2], setVolumneToCero ? 0 : AudioMixer.staticMusicVolume[0]);
        playingMusic = true;
    }

    public static void PlayMusicDeaf()
    {
        myClasses.Sound.PlayAudio(audioSources[2], 0.0F);
        playingMusic = true;
    }

    public static void PlaySpecialMusicDeaf()
    {
        myClasses.Sound.PlayAudio(audioSources[3], 0.0F);
    }

    /// <summary>
    /// Called with the segment just entered. The sequentiellProgression marker, stored as chapter ×
    /// 100 + segment, advances only by one exact step: the next segment in the chapter, or segment
    /// 0 of the next chapter. So 108 can become 109 or 200 but never 111. The method then stores
    /// the position (prologue segment 1 as 0), raises segmentsAchieved, saves and reports the
    /// stage.
    /// </summary>
    public void UpdateMenu(int chapter, int segment)
    {
        if (mMiniGame)
        {
            return;
        }
        int seqChapter = 0, segChapter = 0;
        if (SaveGameWrapper.getInstance().HasKey("sequentiellProgression"))
        {
            int seqProg = SaveGameWrapper.getInstance().GetInt("sequentiellProgression");
            // Splits the marker; 205 becomes chapter 2, segment 5.
            segChapter = seqProg % 100;
            seqChapter = (seqProg - segChapter) / 100;
        } else if (chapter == 3 && segment == 12) 
        {
            // With no marker stored, reaching chapter 3 segment 12 writes 312 directly.
            SaveGameWrapper.getInstance().SetInt("sequentiellProgression", chapter * 100 + segment);
        }

        bool updateSave = false;
        if(chapter != seqChapter)
        {
            if(chapter == seqChapter+1 && segment == 0)
            {
                updateSave = true;
            }
        }
        else if(segment == segChapter+1)
        {
            updateSave = true;
        }

        if(updateSave)
        {
            SaveGameWrapper.getInstance().SetInt("sequentiellProgression", chapter * 100 + segment);
        }
        if (chapter == 0 && segment == 1)
        {
            segment = 0;
        }

        chapterNumber = chapter;
        segmentNumber = segment;
        segmentNumberInterpolation = segmentNumber;

        // segmentsAchieved only ever grows here.
        if (ActualSegmentIndex() > segmentsAchieved)
        {
            segmentsAchieved = ActualSegmentIndex();
        }

        SaveProgress();
        CallSDKTrackStage();
    }

    // save Chapter and Segment; is always called when new chapter and segment is entered
    public void SaveProgress()
    {
        Debug.Log("Saving progress");
        Debug.Log("segment: " + segmentNumber + "lastSavedSeg:  " + lastSavedSegmentNumber + " chapter: " + chapterNumber + " last saved chapter: " + lastSavedChapterNumber +
                  "achievedSegments: " + segmentsAchieved);
        // Writes and flushes only when the chapter, segment or segmentsAchieved changed since the
        // last call, then records them as saved either way.
        bool saveProgressConditino = false;

        if (lastSavedSegmentNumber != segmentNumber)
        {
            saveProgressConditino = true;
        }
        if (lastSavedChapterNumber != chapterNumber)
        {
            saveProgressConditino = true;
        }
        if (lastSavedSegmentsAchieved != segmentsAchieved)
        {
            saveProgressConditino = true;
        }

        if (saveProgressConditino)
        {
            Debug.Log("Actually saved!");
            SaveGameWrapper.getInstance().SetInt("segment", segmentNumber);
            SaveGameWrapper.getInstance().SetInt("chapter", chapterNumber);
            SaveGameWrapper.getInstance().SetInt("achievedSegments", segmentsAchieved);
            SaveGameWrapper.getInstance().SaveGameStorage();
            Debug.Log("New Segment. Check Death Counter.");
        }

        lastSavedSegmentNumber = segmentNumber;
        lastSavedChapterNumber = chapterNumber;
        lastSavedSegmentsAchieved = segmentsAchieved;
    }

    // loads Chapter and Segment;
    public void LoadProgress()
    {
        // The position is restored only when all three progress keys exist. Defaults are volume
        // 1.0, which is also stored, and the scrambler icon on.
        if (SaveGameWrapper.getInstance().HasKey("segment") && SaveGameWrapper.getInstance().HasKey("chapter") &&
            SaveGameWrapper.getInstance().HasKey("achievedSegments"))
        {
            segmentNumber = SaveGameWrapper.getInstance().GetInt("segment");
            segmentNumberInterpolation = segmentNumber;
            lastSavedSegmentNumber = segmentNumber;
            chapterNumber = SaveGameWrapper.getInstance().GetInt("chapter");
            lastSavedChapterNumber = chapterNumber;
            lastSavedSegmentsAchieved = segmentsAchieved;
        }
        else
        {
            SetInitialChapterAndSegment();
        }
        if (SaveGameWrapper.getInstance().HasKey("gamma"))
        {
            gamma = SaveGameWrapper.getInstance().GetFloat("gamma");
        }

        if (SaveGameWrapper.getInstance().HasKey("volume"))
        {
            mVolume = SaveGameWrapper.getInstance().GetFloat("volume");
        }
        else
        {
            mVolume = 1.0f;
            SaveGameWrapper.getInstance().SetFloat("volume", mVolume);
        }

        if (SaveGameWrapper.getInstance().HasKey("worldScramblerIcon"))
        {
            if (SaveGameWrapper.getInstance().GetInt("worldScramblerIcon") == 0)
            {
                WorldScramblerIcon = false;
            }
            else
            {
                WorldScramblerIcon = true;
            }
        }
        else
        {
            WorldScramblerIcon = true;
        }

        // Also reports the loaded stage and checks the mini game unlock again.
        CallSDKTrackStage();
        checkToUnlockMiniGames();
    }

    /// <summary>
    /// Loads the main game clip into slot 2 only when a different clip is there, optionally
    /// starting it silent so it can fade in.
    /// </summary>
    public static void LoadMainMusicAudio(bool play)
    {
        if (audioSources[2].clip != AudioMixer.staticGameMusic[0])
        {
            myClasses.Sound.LoadAudioClip(audioSources[2], AudioMixer.staticGameMusic[0]);

            if (play)
            {
                PlayMusicDeaf();
            }
        }
    }

    public static void LoadSpecialMusicAudio(AudioClip myAudioClip, float myVolume, bool loop)
    {
        if (audioSources[3].clip != myAudioClip)
        {
            audioSources[3].clip = myAudioClip;
        }
        if (audioSources[3].volume != myVolume)
        {
            audioSources[3].volume = myVolume;
        }
        audioSources[3].loop = loop;
    }

    public static void PlaySpecialMusic()
    {
        audioSources[3].Play();
    }

    public static AudioClip MusicAudioClip()
    {
        return audioSources[2].clip;
    }

    public static float MusicPlayTime()
    {
        return audioSources[2].time;
    }

    public static float MusicVolume()
    {
        return audioSources[2].volume;
    }

    /// <summary>
    /// Compares only the loaded clip, so a stopped or paused clip still counts.
    /// </summary>
    public static bool MusicIsPlaying(AudioClip myAudioClip)
    {
        return audioSources[2].clip == myAudioClip;
    }

    public static bool SpecialMusicIsPlaying()
    {
        return audioSources[3].isPlaying;
    }

    public static void StopSpecialMusic()
    {
        audioSources[3].Stop();
    }

    /// <summary>
    /// Overwrites the mixer's shared first music entry, so later fades and PlayMusic use the new
    /// clip and volume.
    /// </summary>
    public static void PassNewMusicClip(AudioClip newAudioClip, float volume)
    {
        AudioMixer.staticGameMusic[0] = newAudioClip;
        AudioMixer.staticMusicVolume[0] = volume;
        audioSources[2].clip = newAudioClip;
        audioSources[2].volume = volume;
    }

    public void SetAnimatedBravoLixLogo (GameObject _logo)
    {
        mLogos[0] = _logo;
    }

    public void SetAnimatedTypomanLogo (GameObject _logo)
    {
        mLogos[1] = _logo;
    }

    /// <summary>
    /// Marks mini game mode, hides the list, treats the tutorial as done and loads through the
    /// intermediate scene. LoadSceneFromEmptyManager then picks scene 7.
    /// </summary>
    void loadMiniGame()
    {
        mMiniGame = true;
        mMiniGameView.SetActive(false);
        ScramblerTutorialDone(true);
        LoadEmptyScene();
    }

    /// <summary>
    /// Stores 111 under MinigamesUnlocked, enables the list and flushes the save.
    /// </summary>
    public void unlockMiniGames()
    {
        SaveGameWrapper.getInstance().SetInt("MinigamesUnlocked", 111);
        mMiniGameView.SetDisable(false);
        SaveGameWrapper.getInstance().SaveGameStorage();
    }
    /// <summary>
    /// Unlocks when the flag is already stored, when all segments are achieved or when chapter 3 is
    /// unlocked; otherwise it disables the list.
    /// </summary>
    void checkToUnlockMiniGames()
    {
        if (SaveGameWrapper.getInstance().HasKey("MinigamesUnlocked") &&
            SaveGameWrapper.getInstance().GetInt("MinigamesUnlocked") == 111 || 
            segmentsAchieved == TotalSegmentCount() || TypomanAchievement.IsChapter3Unlocked())
        {
            unlockMiniGames();
        }
        else
        {
            mMiniGameView.SetDisable(true);
        }
    }

    public bool ThemeIsHalloween()
    {
        return specialTheme == SpecialThemes.HALLOWEEN;
    }
    /// <summary>
    /// Draws the web as a square as tall as the screen in the top-right corner, sized from Screen
    /// rather than from the aspect rectangle.
    /// </summary>
    void DrawSpiderWeb()
    {
        GUI.DrawTexture(
            new Rect(Screen.width-Screen.height, 0,Screen.height, Screen.height),
            spiderWeb
        ); 
    }
}
