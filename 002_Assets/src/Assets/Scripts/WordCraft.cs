/*
 * Detects words formed from physical letters and drives the reactions to them. Every 0.3 seconds
 * CheckWordCrafts does three things in order. It sorts the letters by x, groups them into rows,
 * and chains touching neighbours into words. It then matches those words against the allowed,
 * just, golden, white bubble, monster and easter egg lists. Matches light letters, switch assets
 * by sonar range, take pooled sonars, build monsters, record new dictionary words and fill
 * allowedWordsList. Update reads that list each frame to pull matched letters together and toggle
 * their physics. Most state is static and kept in parallel collections, and -1 in a letter's index
 * fields means the letter is unbound.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using myClasses;

// This script is attached to each scene which uses the wordcraft mechanic
// This script is for checking and comparing craftable words with the "hitList" of this scene
// Moreover this script decides which letters get involved as well as calls the words special functions (if it has any) by calling their seperate functions

public class WordCraft : MonoBehaviour
{
    // all of the letters of a scene are beeing put into this list ("LetterBehaviour.cs" for collection technique)
    private World worldScript;
    /// <summary>
    /// Stays null until World.hero exists; GetHeroController fills it lazily from Update, and
    /// LetterLifted treats a null controller as a lifted letter.
    /// </summary>
    private HeroController myHeroController;
    /// <summary>
    /// Rebuilt on every check in the order SortLettersHorizontaly produces: row by row, each row
    /// ordered by x. Its indexes always match segmentLetters, and the letters' word indexes are
    /// cleared and reassigned against this order on each pass.
    /// </summary>
    public static List<Letter> letterScripts;

    // CheckWordCraft - list for seperating the letter stacked on to eachother. A word is identified to be crafted if there are 2 letters in x-Position standing besides (or 3 if one is a "u") and no letter is on top.
    public static List<List<Letter>> horizontalWordsLetters;

    // Final worlds which are craftable in the scene your in. Only allowed words are craftable. Active variants
    public static List<string> horizontalWordCrafts;

    // hit List and in this case "allowed words are crafted words" are the one to check with them and vice versa
    public static List<string> allowedWords;
    /// <summary>
    /// Read by ResetWCForObject to restore one entry of allowedWords at the same index, so its
    /// positions must stay aligned with allowedWords.
    /// </summary>
    public static string[] allowedWordsBackup; // original , defined circumstances
    /// <summary>
    /// Copied back into allowedWords by ResetAllowedWords; the two Switch methods write into it
    /// only when keepSwitchAfterDeath is true.
    /// </summary>
    public static string[] savedAllowedWords; // works after King Pig , require death 

    // used when a word is being torn apart and put back togeather at its latest position letterwise
    public static List<Letter[]> allowedWordsList;

    // static Wc Assets
    public static GameObject[] staticWCAssets;

    // allowed words wordcrafted
    public static bool[] allowedWordsWordcrafted;

    // allowed words activated (first ever wordcraft)
    public static bool[] wcActivated;

    // wordcraft sonar scripts
    public static Sonar[] wcSonarScripts;

    // wordcraft sonar animators
    public static Animator[] wcSonarAnimators;

    // instantiate wordcraft sonar only in very first wordcraft case
    public static bool[] instantiateSonar;

    // just words
    public static List<string> justWords;
    /// <summary>
    /// Parallel to justWords: entry k records whether justWords[k] was found in the current check.
    /// Every add or remove on justWords is mirrored here and in justWordsActivated at the same
    /// index.
    /// </summary>
    public static List<bool> justWordsCrafted;
    /// <summary>
    /// True from the check that first finds a just word until the check where it is gone, so its
    /// lighting, sound and physics release fire once per appearance.
    /// </summary>
    public static List<bool> justWordsActivated;

    // offset time for light letters to indicate which way the letters are connected to each other
    private float lightLetterTimeOffset;
    // cache wordcrafts
    public static bool wordcraftCached;

    // at which distance will 2 WC letters keep followingt eachother
    public static float allowedWordsLetterDistance;
    // will define the trigger size of the wcTriggers
    public static float letterWcTriggerSizeDiference;
    /// <summary>
    /// Half of the tap enlargement: 0.35 / 2 = 0.175, which Awake adds to 0.3 to get
    /// allowedWordsLetterDistance = 0.475.
    /// </summary>
    public static float letterWcTriggerSizeDiferenceHalfDistance;
    /// <summary>
    /// Multiplied by Time.deltaTime to form the Lerp factor in KeepAllowedWordsLettersTogether; at
    /// 60 frames per second 10 * 0.0167 moves a letter about a sixth of its remaining gap per
    /// frame.
    /// </summary>
    public float distanceLerpSpeed;
    public GameObject wordcraftSonarPrefab;
    /// <summary>
    /// Radius given to the sonar collider and also the distance limit DoesSonarIntersectsAsset uses
    /// when an asset has no volume triggers; Awake sets it to 25 before InitializeSonarCollider
    /// copies it.
    /// </summary>
    private float sonarRadius;
    public LayerMask assetLayerMask; // mask for defining offness of certain assets
    /// <summary>
    /// Child collider that DoesSonarIntersectsAsset moves to a word's center before testing it
    /// against an asset's volume triggers.
    /// </summary>
    private Transform sonarColliderTransform;
    private CircleCollider2D sonarCollider;

    public bool debugWords = false;

    // white bubble words
    private static List<string> whiteBubbleWords;
    /// <summary>
    /// Pool of 10 white bubble sonars created in GetWhiteBubbleSonars; the parallel static arrays
    /// below hold their cached components at the same slot index.
    /// </summary>
    private GameObject[] whiteBubbleSonars;
    private static Sonar[] whiteBubbleSonarScripts;
    private static Transform[] whiteBubbleSonarTransforms;
    public static CircleCollider2D[] whiteBubbleSonarColliders;
    private static Animator[] whiteBubbleSonarAnimators;
    /// <summary>
    /// Slot of the white bubble pool tried first; it is kept after use and replaced by a scan only
    /// when that slot is already away from the parking position.
    /// </summary>
    private int whiteBubbleSonarIndex;

    // golden words for reviving
    public static List<string> goldenWords; // healing words (gameplaywise only one active during runtime)
    public static List<string> badWords; // things not to heal
    /// <summary>
    /// Pool of 10 golden sonars created in GetGoldenSonars; the arrays below cache each slot's
    /// Sonar, Transform, child collider, Animator and Audio at the same index.
    /// </summary>
    private GameObject[] goldenSonars; // prefab sonar wc golden
    private static Sonar[] goldenSonarScripts;
    private static Transform[] goldenSonarTransforms; // the transform of the gameobject prefabsonargolden 
    public static CircleCollider2D[] goldenSonarColliders;
    /// <summary>
    /// Only read by OtherGoldenLightIntersects; while null that check is always false.
    /// </summary>
    public static CircleCollider2D otherGoldenCollider;
    private static Animator[] goldenSonarAnimators;
    private Audio[] goldenSonarAudio;
    /// <summary>
    /// Golden pool slot tried first by ActivateGoldenSonar; GetInactiveGoldenSonar replaces it only
    /// when that slot is taken.
    /// </summary>
    private int goldenSonarIndex;

    // easter egg words
    public static List<string> heroEasterEggReactionsWords;
    /// <summary>
    /// Parallel to heroEasterEggReactionsWords: set when a reaction plays and cleared by
    /// CheckIfHeroEasterEggReactionWordStillCrafted once the word is gone, so each reaction plays
    /// once per appearance.
    /// </summary>
    private static bool[] heroEasterEggReactionsActivated;
    /// <summary>
    /// Set when any hero or world easter egg fires and cleared by EasterEggToJustWords 2.5 seconds
    /// later; while true, easter egg words are added to allowedWordsList and kept together.
    /// </summary>
    private static bool easterEggReactionsWordcrafting;
    public static List<string> heroEasterEggTransformWords;
    private static bool[] heroEasterEggTransformationActivated;
    /// <summary>
    /// Offset added to transform indexes before they are stored in a letter's easterEggIndex. With
    /// 20 here and 40 for world eggs, the three kinds stay distinct while each list has fewer than
    /// 20 entries.
    /// </summary>
    private static int easterEggsHeroTransformsStartIndex;
    public static WorldEasterEggs worldEasterEggsScript;
    public static List<string> worldEasterEggWords;
    /// <summary>
    /// Parallel to worldEasterEggWords; an entry stays true while its word is crafted and is
    /// cleared, together with ResetEasterEggs, once the word is gone.
    /// </summary>
    private static bool[] worldEasterEggsActive;
    private static int worldEasterEggsStartIndex;

    /// <summary>
    /// Checked by GoldenLightIntersectsWithPoint as one more area that counts as golden light
    /// besides the golden sonars.
    /// </summary>
    public static Collider2D healingFeather; // for healingwords activation child class

    // for special words (which hae to be defined for certain contents)
    public enum SpecialWcEnum { specialWcIndex, goldenJwIndex, heavyIndex };
    /// <summary>
    /// Filled by DefineSpecialIndexes with 100, 101 and 200. These codes are written into or
    /// compared with letter index fields in place of an asset or just word index.
    /// </summary>
    public Dictionary<SpecialWcEnum, int> specialIndexes;

    // for outdated (replaced) monster buils crafted words
    private string[] monsterWordcrafts;
    

    // only for debugwords if theres a bug in CheckHorizontalWords() function
    private string debugWord;

    // font height value to control the physic behavior when wordcrafting
    public static float letterHeight;

    // sound index for wordcraft symptoms
    private static int wcAudioIndex;

    // for Wordcrafted count Bug: Once wordcrafted and wordcraft changes worldwise the worldwise wordcount bug is reseted instead of increment
    private int[] wordcraftedCountForEveryAsset;

    /// <summary>
    /// When true, Update does not pull letters together, and MakeKinematic refreezes any body it
    /// has just released.
    /// </summary>
    public static bool usingScrambler;
    /// <summary>
    /// Second gate read by Update: letters of matched words are only pulled together while it is
    /// true.
    /// </summary>
    public static bool keepTogetherAllowed;

    /// <summary>
    /// Called from AddToCreatedWords with the word and whether it was new to the saved collection;
    /// repeats are reported too, with false.
    /// </summary>
    public delegate void WordFoundDelegate(string _word, bool _newWord);
    public WordFoundDelegate mWordFoundDelegate = null;

    public Lexicon mLexicon = null;
    /// <summary>
    /// Saved collection of every word the player has formed, loaded in Awake under the key
    /// FoundWords and written back each time it grows.
    /// </summary>
    private Dictionary<string, bool> mCreatedWords = null;
    // Stores words that shouldn't be counted when the player craft them because they already existed in the scene.
    private static Dictionary<string, bool> wordsAlreadyCraftedInScene = null;

    /// <summary>
    /// While true, AddToCreatedWords returns at once, so words that appear during that time are not
    /// recorded.
    /// </summary>
    public static bool WORLD_BUILDING_UP = false;

    void Awake()
    {
        // Looks up the scene object named World; AnimationContainer later parents its containers
        // under this component's spawnParent.
        worldScript = GameObject.Find("World").GetComponent<World>();

        // These fields are static, so fresh collections replace any left over from a previous
        // scene before the first check runs.
        segmentLetters = new List<Transform>();
        horizontalWordsLetters = new List<List<Letter>>();
        horizontalWordCrafts = new List<string>();
        allowedWordsList = new List<Letter[]>();

        // Delay step used for staggered lighting: letter i of a word starts after i * 0.1 seconds.
        lightLetterTimeOffset = 0.1f;

        // Resets allowedWords and the just word lists to empty and the per-asset arrays to length
        // 1, before the word lists below are loaded.
        InitializeWc();

        letterWcTriggerSizeDiference = 0.35f; // when you tap, the wctrigger of the letter gets bigger to tap all the letters togeather, if the trigger collides then the words gets crafted. This is here the sice difference
        letterWcTriggerSizeDiferenceHalfDistance = letterWcTriggerSizeDiference / 2;
        // Worked through: 0.35 / 2 = 0.175 and 0.3 + 0.175 = 0.475.
        // KeepAllowedWordsLettersTogether overlaps neighbouring triggers by this amount.
        allowedWordsLetterDistance = 0.3f + letterWcTriggerSizeDiferenceHalfDistance; // at which distance will 2 WC letters keep followingt eachother
        distanceLerpSpeed = 10; 

        // Called by method name: the first check runs after 1 second, then one every 0.3 seconds.
        // CheckWordCrafts itself returns early while Time.timeScale is 0.
        InvokeRepeating("CheckWordCrafts", 1, 0.3f); // Check every 0.3 seconds if crafting is done. This check functions until there are no left permanent assets to craft

        sonarRadius = 25.0f;

        // Must follow the sonarRadius assignment, because the child collider's radius is copied
        // from that field.
        InitializeSonarCollider();

        // Shared parking position for the pooled sonars. A pooled sonar at exactly this position
        // counts as free, so it must be set before the pools are instantiated there.
        World.inactiveSonarPositions = new Vector3(-200, -700, 0);

        // GolderWords
        GetWordsFromTxt("GoldenWords/goldenWords", ref goldenWords);
        // Each list is loaded before the code that needs it: the sonar pools here, and further
        // down the easter egg flag arrays, whose lengths come from the list counts.
        GetWordsFromTxt("BadWords/badWords", ref badWords);
        GetGoldenSonars();

        // WhiteBubbleWords
        GetWordsFromTxt("WhiteBubbleWords/whiteBubbleWords", ref whiteBubbleWords);
        GetWhiteBubbleSonars();

        // easter egg words
        GetWordsFromTxt("EasterEggs/EasterEggWords/heroReactions", ref heroEasterEggReactionsWords);
        GetWordsFromTxt("EasterEggs/EasterEggWords/heroTransforms", ref heroEasterEggTransformWords);
        // Adds the world easter egg handler to this object; CheckWorldEasterEggs and
        // CheckIfWorldEasterEggsStillCrafted call into it.
        worldEasterEggsScript = gameObject.AddComponent<WorldEasterEggs>();
        GetWordsFromTxt("EasterEggs/EasterEggWords/worldEasterEggs", ref worldEasterEggWords);
        // Must run after the three easter egg lists are loaded, since each flag array takes its
        // length from its list.
        InitializeHeroEasterEggActivationBools();
        InitializeHeroTransformationActivationBools();
        InitializeWorldEasterEggActivationBools();
        easterEggReactionsWordcrafting = false;
        easterEggsHeroTransformsStartIndex = 20;
        worldEasterEggsStartIndex = 40;

        // special indexes
        DefineSpecialIndexes();

        // outdated monster words
        monsterWordcrafts = new string[] {"lie" };

        letterHeight = 1.57f;

        usingScrambler = false;

        // security
        debugWords = false;
        keepTogetherAllowed = true;

        // Loads the saved set of found words; AddToCreatedWords adds to it and saves it back when
        // it grows.
        mCreatedWords = SaveGameWrapper.getInstance().GetDictionary("FoundWords");

        // Testing local instance of Lexicon class instead of the one from World to reduce memory
        if (Menu.mLexicon == null)
        {
            // A private Lexicon is built from the two dictionary files only when the menu has
            // none; otherwise the menu's instance is shared.
            mLexicon = new Lexicon("Dictionary/en-ralsano.dict", "Dictionary/en-US-antonyms.dic");
        }
        else
        {
            mLexicon = Menu.mLexicon;
        }

        // Static and shared across instances, so it is only created when nothing has set it yet. A
        // set passed in earlier through SetWordsAlreadyCraftedInScene therefore survives this
        // Awake.
        if (wordsAlreadyCraftedInScene == null)
        {
            wordsAlreadyCraftedInScene = new Dictionary<string, bool>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame: it looks for the hero until found, then pulls the letters of queued
        // words together while nothing blocks it. allowedWordsList is rebuilt only by the 0.3
        // second check, so between checks the same groups are reused.
        GetHeroController();

        if (allowedWordsList.Count > 0 && !usingScrambler && keepTogetherAllowed)
        {
            KeepAllowedWordsLettersTogether();
        }
    }

    private void InitializeWc()
    {
        // allowedWords and the just word lists start empty and every per-asset array starts with
        // length 1. CompareAllowedHorizontalWords indexes these arrays by aI, so they must be at
        // least as long as allowedWords when it runs.
        allowedWords = new List<string>();
        allowedWordsWordcrafted = new bool[1];
        wcActivated = new bool[1];
        staticWCAssets = new GameObject[1];
        wcSonarScripts = new Sonar[1];
        wcSonarAnimators = new Animator[1];
        instantiateSonar = new bool[1];
        justWords = new List<string>();
        justWordsActivated = new List<bool>(1);
        justWordsCrafted = new List<bool>(1);
        wordcraftCached = false;
    }

    public static void ResetWCForObject(int _index)
    {
        // An index beyond the backup array is ignored.
        if(allowedWordsBackup.Length <= _index)
        {
            return;
        }

        // Nothing changes if the backup word is already anywhere in allowedWords. Otherwise entry
        // _index is restored, and each hyphen part of it is removed from justWords with its two
        // flag entries. Example: restoring solid-heavy removes solid and heavy if they are just
        // words.
        if (allowedWords.Contains(allowedWordsBackup[_index]))
        {
            return;
        }
        else
        {
            allowedWords[_index] = allowedWordsBackup[_index];
            string[] _subWords = allowedWordsBackup[_index].Split('-');
            for (int i = 0; i < _subWords.Length; i++)
            {
                int justWordIndex = justWords.IndexOf(_subWords[i]);
                if (justWordIndex != -1)
                {
                    WordCraft.justWords.RemoveAt(justWordIndex);
                    WordCraft.justWordsCrafted.RemoveAt(justWordIndex);
                    WordCraft.justWordsActivated.RemoveAt(justWordIndex);
                }
            }
        }
    }

    public static void SetWordsAlreadyCraftedInScene(string[] words)
    {
        // Replaces the shared set instead of adding to it, so only the latest call counts.
        wordsAlreadyCraftedInScene = new Dictionary<string, bool>();

        for (int i = 0; i < words.Length; i++)
        {
            // Dictionary.Add throws on a duplicate key, so the passed words must be distinct.
            wordsAlreadyCraftedInScene.Add(words[i], true);
        }
    }

    public static bool isGoldenWord(string word)
    {
        return goldenWords.Contains(word);
    }

    public static bool isWhiteBubbleWord(string word)
    {
        return whiteBubbleWords.Contains(word);
    }

    public static void GetWordsFromTxt(string path, ref List<string> wordList)
    {
        // Resources.Load returns null for a missing asset, and the .text access on the next line
        // would then throw.
        TextAsset infoList = Resources.Load<TextAsset>(path);
        // Split on '\n' only: a '\r' from Windows line endings stays on each entry and a final
        // newline adds an empty entry. The entries are later compared exactly with crafted words.
        string[] lineList = infoList.text.Split('\n');
        // The ref list is replaced rather than appended to, so each Awake rebuilds the static
        // lists from the files.
        wordList = new List<string>();
        for (int i = 0; i < lineList.Length; i++)
        {
            wordList.Add(lineList[i]);
        }
    }

    #region Easter Egg functions
    private static void InitializeHeroEasterEggActivationBools()
    {
        // The array length follows the loaded list; a new bool array already starts all false, and
        // the loop writes false again.
        heroEasterEggReactionsActivated = new bool[heroEasterEggReactionsWords.Count];
        for (int i = 0; i < heroEasterEggReactionsActivated.Length; i++)
        {
            heroEasterEggReactionsActivated[i] = false;
        }
    }

    private static void InitializeHeroTransformationActivationBools()
    {
        heroEasterEggTransformationActivated = new bool[heroEasterEggTransformWords.Count];
        for (int i = 0; i < heroEasterEggTransformationActivated.Length; i++)
        {
            heroEasterEggTransformationActivated[i] = false;
        }
    }

    private static void InitializeWorldEasterEggActivationBools()
    {
        worldEasterEggsActive = new bool[worldEasterEggWords.Count];
        for (int i = 0; i < worldEasterEggsActive.Length; i++)
        {
            worldEasterEggsActive[i] = false;
        }
    }

    /// <summary>
    /// Clears all three easter egg flag arrays by reallocating them from the current list counts.
    /// </summary>
    public static void ResetEasterEggsActivationBools()
    {
        InitializeHeroEasterEggActivationBools();
        InitializeHeroTransformationActivationBools();
        InitializeWorldEasterEggActivationBools();
    }
    #endregion
    #region GoldenLight

    private void GetGoldenSonars()
    {
        // Pre-instantiates a fixed pool of 10 golden sonars at the parking position under a new
        // Golden_Sonars object below the object tagged world. Each one's components are cached so
        // activation needs no lookups.
        int sonarAmount = 10;
        GameObject goldenSonarPrefab = Resources.Load("GoldenWords/Wordcraft_Sonar_Gold") as GameObject;
        Transform worldTransform = GameObject.FindGameObjectWithTag("world").transform;
        GameObject sonarParent = new GameObject();
        sonarParent.name = "Golden_Sonars";
        Transform sonarParentTransform = sonarParent.transform;
        sonarParentTransform.parent = worldTransform;

        goldenSonars = new GameObject[sonarAmount];
        goldenSonarScripts = new Sonar[sonarAmount];
        goldenSonarTransforms = new Transform[sonarAmount];
        goldenSonarAnimators = new Animator[sonarAmount];
        goldenSonarAudio = new Audio[sonarAmount];
        goldenSonarColliders = new CircleCollider2D[sonarAmount];

        for (int i = 0; i < sonarAmount; i++)
        {
            goldenSonars[i] = Instantiate(goldenSonarPrefab, World.inactiveSonarPositions, Quaternion.identity) as GameObject;

            goldenSonarScripts[i] = goldenSonars[i].GetComponent<Sonar>();
            goldenSonarTransforms[i] = goldenSonars[i].transform;
            // The collider used for overlap tests sits on the prefab's first child, not on its
            // root.
            goldenSonarColliders[i] = goldenSonarTransforms[i].GetChild(0).GetComponent<CircleCollider2D>();
            goldenSonarTransforms[i].parent = sonarParentTransform;
            goldenSonarAnimators[i] = goldenSonars[i].GetComponent<Animator>();
            goldenSonarAudio[i] = goldenSonars[i].GetComponent<Audio>();
        }

        // The search for a free slot starts at slot 0.
        goldenSonarIndex = 0;
    }

    private void GetWhiteBubbleSonars()
    {
        // Same pool scheme as the golden sonars: 10 instances under WhiteBubble_Sonars, without an
        // audio component.
        int sonarAmount = 10;
        GameObject whiteBubbleSonarPrefab = Resources.Load("WhiteBubbleWords/Wordcraft_Sonar_White") as GameObject;
        Transform worldTransform = GameObject.FindGameObjectWithTag("world").transform;
        GameObject sonarParent = new GameObject();
        sonarParent.name = "WhiteBubble_Sonars";
        Transform sonarParentTransform = sonarParent.transform;
        sonarParentTransform.parent = worldTransform;

        whiteBubbleSonars = new GameObject[sonarAmount];
        whiteBubbleSonarScripts = new Sonar[sonarAmount];
        whiteBubbleSonarTransforms = new Transform[sonarAmount];
        whiteBubbleSonarAnimators = new Animator[sonarAmount];
        whiteBubbleSonarColliders = new CircleCollider2D[sonarAmount];

        for (int i = 0; i < sonarAmount; i++)
        {
            whiteBubbleSonars[i] = Instantiate(whiteBubbleSonarPrefab, World.inactiveSonarPositions, Quaternion.identity) as GameObject;

            whiteBubbleSonarScripts[i] = whiteBubbleSonars[i].GetComponent<Sonar>();
            whiteBubbleSonarTransforms[i] = whiteBubbleSonars[i].transform;
            whiteBubbleSonarColliders[i] = whiteBubbleSonarTransforms[i].GetChild(0).GetComponent<CircleCollider2D>();
            whiteBubbleSonarTransforms[i].parent = sonarParentTransform;
            whiteBubbleSonarAnimators[i] = whiteBubbleSonars[i].GetComponent<Animator>();
        }

        whiteBubbleSonarIndex = 0;
    }
    #endregion
    private void DefineSpecialIndexes()
    {
        // Fixed codes are defined here. specialWcIndex 100 is written into horizontalWCIndex by
        // PassWcIndexToLetter and WordcraftMonsterLetters. goldenJwIndex 200 is compared with
        // justWordsHorizontalIndex in the reset passes, and heavyIndex 101 is defined alongside
        // them.
        specialIndexes = new Dictionary<SpecialWcEnum, int>();
        specialIndexes.Add(SpecialWcEnum.specialWcIndex, 100);
        specialIndexes.Add(SpecialWcEnum.heavyIndex, 101);
        specialIndexes.Add(SpecialWcEnum.goldenJwIndex, 200);
    }

    private void InitializeSonarCollider()
    {
        // Transform.FindChild returns null when no child has this name, and the next line would
        // then throw.
        sonarColliderTransform = transform.FindChild("WordCraft_Sonar_Collider");
        sonarCollider = sonarColliderTransform.GetComponent<CircleCollider2D>();
        sonarCollider.radius = sonarRadius;
    }

    //####################################################################
    // First Checks all letters and their set and finds words which might has been crafted -> stores them in horizontalLetters and horizontalCrafted Words
    //####################################################################

    #region HORIZONTAL WC

    private void GetHeroController()
    {
        // Fetched only once: after the controller is found this check does nothing.
        if (myHeroController == null && World.hero)
        {
            myHeroController = World.hero.GetComponent<HeroController>();
        }
    }

    private bool LetterLifted(Transform letter)
    {
        bool liftedLetter = false;
        if (myHeroController == null || (myHeroController && myHeroController.liftedLetter == letter))
        {
            liftedLetter = true;
        }

        return liftedLetter;
    }

    private bool LettersAtSameHeight(Letter letterScript1, Letter letterScript2)
    {
        // Two letters count as level when letter1's trigger spans letter2's top edge or spans
        // letter2's bottom edge.
        bool sameHeight = false;

        // Example: letter1 from y 0 to 2 and letter2 from 1 to 3. Letter1 spans 1, letter2's
        // bottom, so they are level.
        if ((letterScript1.TriggerBound(0, "top") >= letterScript2.TriggerBound(0, "top") && letterScript1.TriggerBound(0, "bottom") <= letterScript2.TriggerBound(0, "top")) ||
            (letterScript1.TriggerBound(0, "bottom") <= letterScript2.TriggerBound(0, "bottom") && letterScript1.TriggerBound(0, "top") >= letterScript2.TriggerBound(0, "bottom")))
        {
            sameHeight = true;
        }

        return sameHeight;
    }

    private bool SameHeightAsAnyIn(List<List<Transform>> myLetters, Transform myLetter)
    {
        // Adds myLetter to the first row it is level with and returns true. It returns false
        // without adding anything when no row matches, which leaves the caller to open a new row.
        // myLetters must hold at least one non-empty row.
        bool sameHeightAsAny = false;

        // first compare to last letter added
        if (LettersAtSameHeight(myLetters[myLetters.Count - 1][myLetters[myLetters.Count - 1].Count - 1].GetComponent<Letter>(), myLetter.GetComponent<Letter>()))
        {
            // The newest row is tried first; other rows are then compared only through their last
            // letter.
            myLetters[myLetters.Count - 1].Add(myLetter);
            sameHeightAsAny = true;
        }
        else
        {
            // then go over all added letters and compare to those if they are on the same height as the letter given
            for(int i = 0; i < myLetters.Count; i++)
            {
                if (LettersAtSameHeight(myLetters[i][myLetters[i].Count - 1].GetComponent<Letter>(), myLetter.GetComponent<Letter>()))
                {
                    myLetters[i].Add(myLetter);
                    sameHeightAsAny = true;
                    break;
                }
            }
        }

        return sameHeightAsAny;
    }

    private void ReorganizeAccordingToVerticalPosition()
    {
        // Partitions the x-sorted letters into rows: each letter joins a row whose last letter it
        // is level with, or starts a new row.
        List<List<Transform>> VC_List = new List<List<Transform>>();

        // create list for every appearing vertical height
        for (int i = 0; i < segmentLetters.Count; i++)
        {
            // first letter, by default no other letter has a height
            if (i == 0)
            {
                // The first letter always opens row 0.
                VC_List.Add(new List<Transform>());
                VC_List[0].Add(segmentLetters[i]);
            } 
            else
            {
                if(!SameHeightAsAnyIn(VC_List, segmentLetters[i]))
                {
                    // no letter on same height add new in new list
                    VC_List.Add(new List<Transform>());
                    VC_List[VC_List.Count - 1].Add(segmentLetters[i]);
                }
            }
        }

        // clear up both letter list and letter script list and go over all lists added sorted by their vertical height
        segmentLetters = new List<Transform>();
        // Rows are concatenated in creation order, so the result is row by row with each row still
        // sorted by x. letterScripts is rebuilt to match segmentLetters index for index.
        letterScripts = new List<Letter>();

        for(int i = 0; i < VC_List.Count; i++)
        {
            segmentLetters.AddRange(VC_List[i]);
        }

        for (int i = 0; i < segmentLetters.Count; i++)
        {
            letterScripts.Add(segmentLetters[i].GetComponent<Letter>());
        }
    }

    // sorts letters horicaontally (array index basis)
    private void SortLettersHorizontaly()
    {
        // Insertion sort by x into new lists, followed by the row grouping in
        // ReorganizeAccordingToVerticalPosition.
        segmentLetters.Remove(null);

        // Works from a snapshot array while segmentLetters is rebuilt from empty.
        Transform[] letterArray = segmentLetters.ToArray();
        segmentLetters = new List<Transform>();
        letterScripts = new List<Letter>();

        for (int i = 0; i < letterArray.Length; i++)
        {
            // first letter
            if (i == 0)
            {
                segmentLetters.Add(letterArray[i]);
                letterScripts.Add(letterArray[i].GetComponent<Letter>());
            }
            else
            {
                // following letter -> will be compared to preceding letter(s) before decide to slot it in between
                if (letterArray[i].position.x <= segmentLetters[0].transform.position.x)
                {
                    // A letter at or left of the current first letter goes to the front.
                    segmentLetters.Insert(0, letterArray[i]);
                    letterScripts.Insert(0, letterArray[i].GetComponent<Letter>());
                }
                else
                {
                    // Otherwise the sorted part is scanned from its right end, starting with j = 1
                    // at the last element. The letter goes right after the first element whose x
                    // it is not below. The scan always ends by j = i at the front element, which
                    // is already known to be on its left.
                    for (int j = 1; j < i + 1; j++)
                    {
                        // if letter is next to first letter the compare to last letter had a problem cause this happens after the first if and before the for so ignore
                        if (j == 1)
                        {
                            // check if following letter is bigger than last letter      
                            if (letterArray[i].position.x >= segmentLetters[i - j].transform.position.x)
                            {
                                segmentLetters.Add(letterArray[i]);
                                letterScripts.Add(letterArray[i].GetComponent<Letter>());
                                break;
                            }
                        }

                        if (letterArray[i].position.x >= segmentLetters[i - j].transform.position.x)
                        {
                            // Example: sorted x 1, 4, 6 and a new letter at x 5 with i = 3. j = 1
                            // tests 6 and fails, j = 2 tests 4 and inserts at 3 - 2 + 1 = 2,
                            // giving 1, 4, 5, 6.
                            int index = i - j + 1;
                            segmentLetters.Insert(index, letterArray[i]);
                            letterScripts.Insert(index, letterArray[i].GetComponent<Letter>());
                            break;
                        }
                    }
                }
            }
        }

        // now sorted by their horizontal position, order according to their vertical position
        ReorganizeAccordingToVerticalPosition();
    }

    private void ResetWordIndexes()
    {
        // Marks every letter as in no word, because CheckHorizontalWords starts a new word only
        // for a letter whose index is -1.
        foreach (Letter thisLetterScript in letterScripts)
        {
            thisLetterScript.horizontalListIndex = -1;
        }
    }

    private bool LettersTogether(Letter[] thisLetterScript, int i, int nextI)
    {
        bool lettersTogether = false;

        // Returns false when i + nextI is past the end of the array.
        if (i + nextI < thisLetterScript.Length)
        {
            // Two letters touch when their triggers meet or overlap on x and their vertical ranges
            // overlap. Example: a first right edge of 3.2 and a second left edge of 3.0 give 0.2
            // >= 0, so they touch; a gap giving -0.1 splits the word.
            if (thisLetterScript[i].TriggerBound(0,"right") - thisLetterScript[i + nextI].TriggerBound(0,"left") >= 0 &&
                thisLetterScript[i].TriggerBound(0, "top") - thisLetterScript[i + nextI].TriggerBound(0, "bottom") >= 0 &&
                thisLetterScript[i].TriggerBound(0, "bottom") - thisLetterScript[i + nextI].TriggerBound(0, "top") <= 0)
            {
                lettersTogether = true;
            }
        }

        return lettersTogether;
    }

    private void AddLetterToWord(Letter thisLetterScript, int wordCount)
    {
        // Inactive letters are skipped entirely: they join no word and keep horizontalListIndex at
        // -1.
        if (thisLetterScript.letterActive)
        {
            horizontalWordsLetters[wordCount].Add(thisLetterScript);
            thisLetterScript.horizontalListIndex = wordCount;
            // Letters are appended in sorted order, so the string is read left to right.
            horizontalWordCrafts[wordCount] += thisLetterScript.thisLetter;
        }
    }

    private void startNewWord(Letter[] thisLetterScripts, int i, int nextI, ref int wordCount)
    {
        // A word starts only when both letters are active. wordCount is advanced first, so the
        // first word of a pass gets index 0, and the string list and the letter list grow
        // together.
        if (thisLetterScripts[i].letterActive && thisLetterScripts[i + nextI].letterActive)
        {
            wordCount += 1;
            horizontalWordsLetters.Add(new List<Letter>());
            horizontalWordCrafts.Add(string.Empty);
            AddLetterToWord(thisLetterScripts[i], wordCount);
            AddLetterToWord(thisLetterScripts[i + nextI], wordCount);
        }
    }

    private void CheckHorizontalWords(ref int wordCount)
    {
        // check in horizontal order
        for (int i = 0; i < letterScripts.Count - 1; i++)
        {
            // Each letter is compared with the letters after it in row-major order.
            LetterBehaviour thisLetterBehaviour = letterScripts[i].letterBehaviour;
            LetterBehaviour nextLetterBehaviour = letterScripts[i + 1].letterBehaviour;

            // Letter i and its immediate successor must both have a LetterBehaviour, even when the
            // touching partner lies further ahead.
            if (thisLetterBehaviour && nextLetterBehaviour)
            {
                // nextI runs from 1 up to at most 3, fewer near the end. With 5 letters and i = 3,
                // Clamp(2, 1, 4) = 2 allows only nextI = 1. A letter may therefore link to one up
                // to three places ahead when the nearer ones do not touch it.
                for (int nextI = 1; nextI < Mathf.Clamp(letterScripts.Count - i, 1, 4); nextI++)
                {
                    // only check if the next letters are on the same height, if bounds of one letters right is smaller than lefts of next or if bounds of lefts is bigger than rights of next
                    if (LettersTogether(letterScripts.ToArray(), i, nextI))
                    {
                        // letters togeather check if thisLetterScripts already used in a word, if not start new word
                        if (letterScripts[i].horizontalListIndex == -1)
                        {
                            // Only the first touching partner is used, so each letter links
                            // forward once.
                            startNewWord(letterScripts.ToArray(), i, nextI, ref wordCount);
                            break;
                        }
                        else
                        {
                            // otherwise add only next letter to existent word
                            AddLetterToWord(letterScripts[i + nextI], letterScripts[i].horizontalListIndex);
                            // A letter that is already in a word extends that word with its
                            // partner, so a chain builds up left to right over successive values
                            // of i.
                            break;
                        }
                    }
                }
            }
        }
    }
    #endregion
    //------------------------------------------------------------
    // GetWords() is executed with every wordcraft check and works through all process until letters are craftet and saved in horCraftedWords
    //------------------------------------------------------------

    //------------------------------------------------------------
    // Debugger
    //------------------------------------------------------------

    private void DebugWords()
    {
        // Clears the debug console and prints each word found; it runs only while debugWords is
        // set, which Awake forces to false.
        DebugConsole.Clear();
        for (int i = 0; i < horizontalWordCrafts.Count; i++)
        {
            DebugConsole.Log(horizontalWordCrafts[i]);
        }
    }

    //------------------------------------------------------------
    // Check horizontal is needed vertical will never come alone 
    //------------------------------------------------------------

    private void GetWords()
    {
        // Starts at -1 so that startNewWord's increment gives the first word index 0.
        int wordCount = -1;

        // Both lists are replaced on every pass, so a word index (hWcI) is only valid until the
        // next check. This is why golden and white bubble sonars receive PassHWcI again on every
        // check.
        horizontalWordCrafts = new List<string>(); // will be filled in CheckHorizontalWords
        horizontalWordsLetters = new List<List<Letter>>(); // will also be filled in CheckHorizontalWords

        // The order matters: letters are sorted into rows first, their word indexes are cleared,
        // and only then are words chained.
        SortLettersHorizontaly();
        ResetWordIndexes();
        CheckHorizontalWords(ref wordCount);

        if (debugWords)
        {
            DebugWords();
        }
    }

    #region Works for LIGHT CANDLE
    //------------------------------------------------------------
    // Letter animations
    //------------------------------------------------------------

    IEnumerator LetterIgnoreAllUpdates(LetterBehaviour letterBehaviour)
    {
        // After one second, sets ignoreAllUpdates on the behaviour.
        // WordCraftAndParentToAnimationContainers starts this for each letter it parents into a
        // container.
        yield return new WaitForSeconds(1.0f);
        letterBehaviour.ignoreAllUpdates = true;
    }

    void LightLetter(Letter letterScript, string stateName, float waitTime, float colorIndex)
    {
        // A null letter is logged and skipped, so a staggered lighting loop still reaches the rest
        // of the word.
        if (letterScript != null)
        {
            letterScript.LightLetter(waitTime, stateName, colorIndex);
        }
        else
        {
            Debug.Log("Calling LightLetter in WordCraft.cs FAILED. Letterscript is null");
        }
    }

    void DeactivateLights(Letter thisLetter, int i)
    {
        // Turns the letter's light object on for an even i and off for an odd i. Letters without a
        // LetterBehaviour or a light object are left as they are.
        LetterBehaviour letterBehaviour = thisLetter.letterBehaviour;
        GameObject letterLight = null;

        if (letterBehaviour)
        {
            letterLight = thisLetter.letterBehaviour.lightObject;
        }

        if (letterLight)
        {
            if ((i % 2) == 0)
            {
                letterLight.SetActive(true);
            }
            else
            {
                letterLight.SetActive(false);
            }
        }
    }

    //------------------------------------------------------------
    // Activate Asset
    //------------------------------------------------------------
    
    public void KeepJustWordsEffectLooping(Letter letterScript, bool condition)
    {
        // Writes the to_far animator bool only when the letter has an animator and the value
        // differs.
        if (letterScript.animator && letterScript.animator.GetBool("to_far") != condition)
        {
            letterScript.animator.SetBool("to_far", condition);
        }
    }

    public void AnimateLetters(Letter[] wordLetters, string stateName, float wcColorIndex, bool letterToFar)
    {
        Debug.Log("Animate Letters");
        // Letter i lights after i * 0.1 seconds, so a four-letter word lights at 0, 0.1, 0.2 and
        // 0.3. letterToFar sets or clears every letter's looping to_far flag in the same pass.
        for (int i = 0; i < wordLetters.Length; i++)
        {
            LightLetter(wordLetters[i], stateName, i * lightLetterTimeOffset, wcColorIndex);

            if (letterToFar)
            {
                KeepJustWordsEffectLooping(wordLetters[i], true);
            }
            else
            {
                KeepJustWordsEffectLooping(wordLetters[i], false);
            }
        }
    }

    private void PassWcIndex(Letter[] wordLetters, int aIndex)
    {
        // Binding letters to asset aI clears their too-far index; SwitchWcIndexes and
        // SwitchJustWordIndexes later swap between these two fields.
        foreach(Letter l in wordLetters)
        {
            l.horizontalWCIndex = aIndex;
            l.horizontalWCToFarIndex = -1;
        }
    }

    private void PassWcToFarIndex(Letter[] wordLetters, int aIndex)
    {
        // Marks the word as matched but out of sonar range for asset aI; horizontalWCIndex is left
        // as it was.
        foreach (Letter l in wordLetters)
        {
            l.horizontalWCToFarIndex = aIndex;
        }
    }

    private void PassJustWordsHorizontalIndex(Letter[] wordLetters, int jwIndex)
    {
        // Binds letters to a just word, or to an easter egg code, and clears any too-far binding.
        foreach (Letter l in wordLetters)
        {
            l.justWordsHorizontalIndex = jwIndex;
            l.horizontalWCToFarIndex = -1;
        }
    }

    public void PlayWordCraftSound(int soudIndex, Vector3 wcPosition)
    {
        // Silent on the first check after load, because wordcraftCached is still false then, so
        // words already lying in the scene make no sound. After that it plays only when the
        // position is on screen, through World.audioSources[1].
        if (wordcraftCached && CameraManager.ObjectsInView(wcPosition))
        {
            Sound.ReplaceClipAndPlayAudio((AudioSource)World.audioSources[1], (AudioClip)AudioMixer.staticWordCraftSound[soudIndex], AudioMixer.staticWordcraftVolume[soudIndex], false, 0.0f, true);
        }
    }

    public void ResetLetter(Letter letter, string stateName)
    {
        // Clears the animator bool, and for activate and justWord also the index fields tied to
        // that state; any other state name only clears the bool.
        letter.animator.SetBool(stateName, false);
        switch (stateName)
        {
            case "activate":
                letter.horizontalWCIndex = -1;
                letter.horizontalWCToFarIndex = -1;
                break;
            case "justWord":
                letter.justWordsHorizontalIndex = -1;
                letter.horizontalWCToFarIndex = -1;
                break;
        }

        // Physics come back only for letters that are not absoluteFixed, so letters locked by
        // special wordcrafts stay kinematic.
        if (letter.letterBehaviour.thisRigisbody2D && !letter.letterBehaviour.absoluteFixed)
        {
            letter.letterBehaviour.thisRigisbody2D.isKinematic = false;
        }
    }

    public IEnumerator ResetAllAnimations(Letter letterScript, float waitTime)
    {
        // Waits, then clears both the activate and the justWord state of the letter.
        yield return new WaitForSeconds(waitTime);
        LetterBehaviour letterBehaviour = letterScript.letterBehaviour;

        ResetLetter(letterScript, "activate");
        ResetLetter(letterScript, "justWord");
    }

    public void ResetLettersInHorizontalWordsList(string stateName, int hWci)
    {
        // Resets only the letters of word hWci that still carry a binding for the given state,
        // whatever index value that binding holds.
        for (int i = 0; i < horizontalWordsLetters[hWci].Count; i++)
        {
            if(horizontalWordsLetters[hWci][i].horizontalWCIndex != -1 && stateName == "activate" ||
                    horizontalWordsLetters[hWci][i].horizontalWCToFarIndex != -1 && stateName == "justWord" ||
                    horizontalWordsLetters[hWci][i].justWordsHorizontalIndex != -1 && stateName == "justWord")
            {
                ResetLetter(horizontalWordsLetters[hWci][i], stateName);
            }
        }
    }

    public void ResetLetters(int aIndex, string stateName)
    {
        // A letter is reset when its asset index equals aIndex for activate, or its too-far or
        // just word index equals aIndex for justWord. ResetWordCraft passes asset indexes and
        // CompareHorizontalJustWords passes just word indexes.
        for (int i = 0; i < letterScripts.Count; i++)
        {
            if (letterScripts[i].horizontalWCIndex == aIndex && stateName == "activate" ||
                    letterScripts[i].horizontalWCToFarIndex == aIndex && stateName == "justWord"||
                    letterScripts[i].justWordsHorizontalIndex == aIndex && stateName == "justWord")
            {
                ResetLetter(letterScripts[i], stateName);
            }
        }
    }

    IEnumerator LetterActivationState(bool condition, Animator letterAnimator, int letterIndex)
    {
        // The delay grows with the letter's position in letterScripts, not in its word: the letter
        // at index 12 waits 1.2 seconds.
        yield return new WaitForSeconds(letterIndex * lightLetterTimeOffset);
        letterAnimator.SetBool("activate", condition);
    }
    #endregion

    private void SwitchWcIndexes(int aI)
    {
        // Moves every letter bound to asset aI into the too-far state and switches its activate
        // bool off with that staggered delay.
        for (int i = 0; i < letterScripts.Count; i++)
        {
            if (letterScripts[i].horizontalWCIndex == aI)
            {
                letterScripts[i].horizontalWCIndex = -1;
                letterScripts[i].horizontalWCToFarIndex = aI;
                StartCoroutine(LetterActivationState(false, letterScripts[i].animator, i));
            }
        }
    }

    private void SwitchJustWordIndexes(int aI)
    {
        // Reverse of SwitchWcIndexes: too-far letters of asset aI become active again and their
        // justWord bool goes off at once.
        for (int i = 0; i < letterScripts.Count; i++)
        {
            if (letterScripts[i].horizontalWCToFarIndex == aI)
            {
                letterScripts[i].horizontalWCToFarIndex = -1;
                letterScripts[i].horizontalWCIndex = aI;
                letterScripts[i].animator.SetBool("justWord", false);
            }
        }
    }

    static Assets AssetScript(GameObject asset)
    {
        // Looks for Assets on the object itself first and then in its children. It returns null
        // for a missing object or component.
        Assets assetScript = null;

        if (asset)
        {
            if (asset.GetComponent<Assets>())
            {
                assetScript = asset.GetComponent<Assets>();
            }
            else
            {
                assetScript = asset.GetComponentInChildren<Assets>();
            }
        }

        return assetScript;
    }

    public void ActivateAsset(GameObject asset, bool condition, string wordCraft, Transform centerLetter)
    {
        Assets assetScript = AssetScript(asset);

        // An empty word comes from ResetWordCraft. The word stored when the asset was last
        // activated is used instead and then cleared, so the asset is deactivated with the word
        // that activated it.
        if (wordCraft == string.Empty)
        {
            wordCraft = assetScript.activationWordCraft;
            assetScript.activationWordCraft = string.Empty;
        }

        assetScript.ActivateAsset(condition, wordCraft, centerLetter);
    }

    private void InstantiateWcSonar(Vector3 wordCenter, int aI)
    {
        // Creates a new sonar at the word center and overwrites slot aI of both sonar arrays.
        GameObject wcSonarBuffer = Instantiate((GameObject)wordcraftSonarPrefab, wordCenter, Quaternion.identity) as GameObject;
        wcSonarAnimators[aI] = wcSonarBuffer.GetComponent<Animator>();
        wcSonarScripts[aI] = wcSonarBuffer.GetComponent<Sonar>();
        wcSonarScripts[aI].thisisWcSonar = true;
    }

    #region ASSET EVENTS KINEMATICS
    // Determines the middle of the word from wordcraft and gives back the middle as a Vector
    public static Vector3 WordCenter(int hWcI)
    {
        // An index past the end of the word list gives the origin.
        if (horizontalWordsLetters.Count <= hWcI)
        {
            return new Vector3(0, 0, 0);
        }

        Vector3 wordCenter = Vector3.zero;
        Transform firstLetter = horizontalWordsLetters[hWcI][0].thisTransform;
        Transform lastLetter = horizontalWordsLetters[hWcI][horizontalWordsLetters[hWcI].Count - 1].thisTransform;

        if (firstLetter && lastLetter)
        {
            // The half-length is the straight-line distance between the first and last letter,
            // added to the first letter's x; y is the first letter's y. Example: letters at (2, 1)
            // and (6, 1) give distance 4 and center (4, 1, 0).
            float wordLength = Vector3.Distance(firstLetter.position, lastLetter.position);
            wordCenter = new Vector3(firstLetter.position.x + wordLength * 0.5f, firstLetter.position.y, 0);
        }

        return wordCenter;
    }

    private float DistanceToAsset(int hWcI, int aI)
    {
        // Returns 0 when the asset slot is empty; DoesSonarIntersectsAsset checks the slot before
        // calling it.
        float distance = 0;

        if (staticWCAssets[aI])
        {
            distance = Vector3.Distance(WordCenter(hWcI), staticWCAssets[aI].transform.position);
        }

        return distance;
    }

    private bool KeepWordCraftAnimation(string wordCraft)
    {
        bool keepAnimation = false;

        // Only escape qualifies. CheckSonarRadiusBounds then runs its special handling and takes
        // its letters out of wordcrafting.
        switch (wordCraft)
        {
            case "escape":
                keepAnimation = true;
                break;
        }

        return keepAnimation;
    }

    private void ParentLetterToContainer(LetterBehaviour myLetterBehaviour, Transform container, bool lerpToContainerCenter, bool disableColliders = false)
    {
        // Freezes the letter completely: kinematic, no velocity, rotation or gravity, and flagged
        // absoluteFixed and forceKinematic. Colliders stay on unless disableColliders is set.
        myLetterBehaviour.letterIsInAnimationContainer = true;
        myLetterBehaviour.keepOriginalParent = true;
        myLetterBehaviour.absoluteFixed = true;
        myLetterBehaviour.thisRigisbody2D.isKinematic = true;
        myLetterBehaviour.thisRigisbody2D.velocity = Vector2.zero;
        myLetterBehaviour.thisRigisbody2D.angularVelocity = 0;
        myLetterBehaviour.thisRigisbody2D.gravityScale = 0;
        myLetterBehaviour.forceKinematic = true;
        myLetterBehaviour.enableColliders = !disableColliders;
        // In the resulting parent chain, the master transform sits under originalParent and
        // originalParent sits under the container, so the container carries the whole letter.
        myLetterBehaviour.letterScript.masterTransform.parent = myLetterBehaviour.originalParent;
        myLetterBehaviour.originalParent.parent = container;

        // A letter the player is touching is released from the hero first.
        if (myLetterBehaviour.thisTransform == World.letterBeingTouched)
        {
            myHeroController.ClearLetter();
        }

        // lerp it to the containers center if needed
        if (lerpToContainerCenter)
        {
            // When requested, the letter lerps to the container slot at speed 2 through
            // ConfigureLetterLerp.
            ConfigureLetterLerp(myLetterBehaviour, container, 2.0f);
        }
    }

    private void ParentLettersToAnimationContainers(int hWcI, Transform floatingContainer, bool lerpToAnimationContainer, bool disableColliders = false)
    {
        // Letter i goes to GetChild(0).GetChild(i).GetChild(0) of the container, so the prefab
        // needs at least one slot per letter.
        for (int i = 0; i < horizontalWordsLetters[hWcI].Count; i++)
        {
            ParentLetterToContainer(horizontalWordsLetters[hWcI][i].letterBehaviour, floatingContainer.GetChild(0).GetChild(i).GetChild(0), lerpToAnimationContainer, disableColliders);
        }
    }

    private void FloatingLoopHole(int hWcI)
    {
        // Spawns the escape container at the word center and registers it in
        // World.additionalGameObjects. The letters are parented into it with colliders disabled
        // and no lerp, then its activate animation is triggered.
        GameObject containerTemp = Instantiate(SpecialPrefabs.staticSpecialPrefabs["Escape_Float_Container"], WordCenter(hWcI), Quaternion.identity) as GameObject;
        World.additionalGameObjects.Add(containerTemp);
        ParentLettersToAnimationContainers(hWcI, containerTemp.transform, false, true);
        Animator containerAnimator = containerTemp.GetComponentInChildren<Animator>();
        containerAnimator.SetTrigger("activate");
    }

    public void FixLetters(Letter[] letters)
    {
        // Marks each letter as fixed, both on the Letter and on its behaviour, before special
        // handling moves it.
        foreach (Letter letter in letters)
        {
            letter.fixedLetter = true;
            letter.letterBehaviour.absoluteFixed = true;
        }
    }

    public void DefineSpecialLetterWordCraftIndex(Letter[] letters, int thisSpecialWcIndex, bool buildingMonster)
    {
        // Writes the same special index to every letter; with buildingMonster set, each behaviour
        // is flagged as well.
        foreach (Letter letter in letters)
        {
            letter.horizontalWCIndex = thisSpecialWcIndex;
            if (buildingMonster)
            {
                letter.letterBehaviour.buildingMonster = true;
            }
        }
    }

    private IEnumerator PositionToZero(Letter letter, float waitTime)
    {
        // After the delay, moves the hidden letter to the world origin and freezes it, unless its
        // lie build was marked failed in the meantime. ActivateLie sets that mark when a letter
        // was destroyed.
        yield return new WaitForSeconds(waitTime);

        LetterBehaviour letterBehaviour = letter.letterBehaviour;
        if (!letterBehaviour.GetBuildingLieFailed())
        {
            letter.masterTransform.position = Vector3.zero;
            letter.letterBehaviour.thisRigisbody2D.isKinematic = true;
            letter.letterBehaviour.thisRigisbody2D.velocity = Vector2.zero;
            letter.letterBehaviour.thisRigisbody2D.angularVelocity = 0;
        }
    }

    private void ConfigureLetterLerp(LetterBehaviour myLetterBehaviour, Transform lerpToTransform, float speed)
    {
        // Passes the lerp to LetterBehaviour through these four fields: start point, target, speed
        // and the enabling flag.
        myLetterBehaviour.startPosition = myLetterBehaviour.thisTransform.position;
        myLetterBehaviour.definedPositionTransform = lerpToTransform;
        myLetterBehaviour.lerpToDefinedPositionSpeed = speed;
        myLetterBehaviour.lerpToDefinedPosition = true;
    }

    private void ConfigureLieLetters(Letter[] letters, Transform[] lerpToPositions)
    {
        // Timeline per letter: the lerp starts now, animations reset and the sprite hides at 1.4
        // seconds, then colliders go off and the letter moves to the origin at 1.8 seconds.
        for (int i = 0; i < letters.Length; i++)
        {
            LetterBehaviour myLetterBehaviour = letters[i].letterBehaviour;
            ConfigureLetterLerp(myLetterBehaviour, lerpToPositions[i], 2.0f);
            StartCoroutine(ResetAllAnimations(letters[i], 1.4f));
            StartCoroutine(myLetterBehaviour.EnableLetterSprite(false, 1.4f));
            StartCoroutine(EnableLetterColliders(myLetterBehaviour, false, 1.8f));
            StartCoroutine(PositionToZero(letters[i], 1.8f));
        }
    }

    private void ConfigureLettersLerp(Letter[] letters, Transform[] lerpToPositions, float lerpSpeed)
    {
        // Starts a lerp for letter i toward target i at the given speed; both arrays must be at
        // least as long as letters.
        for (int i = 0; i < letters.Length; i++)
        {
            LetterBehaviour myLetterBehaviour = letters[i].letterBehaviour;
            ConfigureLetterLerp(myLetterBehaviour, lerpToPositions[i], lerpSpeed);
        }
    }

    private bool MonsterCraftingLocked(Letter[] monsterLetters)
    {
        bool monsterCraftingLocked = false;

        // A single locked letter locks the whole word.
        for (int i = 0; i < monsterLetters.Length; i++)
        {
            if (monsterLetters[i].letterBehaviour.monsterCraftingLocked)
            {
                monsterCraftingLocked = true;
                break;
            }
        }

        return monsterCraftingLocked;
    }

    private void WordcraftMonsterLetters(Letter[] monsterLetters, int hWcI)
    {
        // Binds the letters to the special index with the buildingMonster flag and clears any just
        // word state of word hWcI. It then lights them with color index 0.5 and plays sound 0 at
        // the word center.
        DefineSpecialLetterWordCraftIndex(monsterLetters, specialIndexes[SpecialWcEnum.specialWcIndex], true);
        ResetLettersInHorizontalWordsList("justWord", hWcI);
        AnimateLetters(monsterLetters, "activate", 0.5f, false);
        PlayWordCraftSound(0, WordCenter(hWcI));
    }

    Vector3 SetMonsterPosition(Vector3 position, Vector2 offset)
    {
        // Adds only x and y of the offset; z stays as it was.
        position.x += offset.x;
        position.y += offset.y;
        return position;
    }

    #region PSATEL

    // Instantiate in place, activate in letter conditions met

    GameObject InstantiateInactiveMonsterBuildUp(UnityEngine.Object prefab, Vector3 position)
    {
        // The build up is spawned inactive and registered in
        // World.destroyOnDeathAdditionalGameObjects.
        GameObject buildUp = Instantiate(prefab, position, Quaternion.identity) as GameObject;
        World.destroyOnDeathAdditionalGameObjects.Add(buildUp);
        buildUp.SetActive(false);

        // A MovingPlatformParenting component, if present, is initialised before the object is
        // ever activated.
        if (buildUp.GetComponent<MovingPlatformParenting>())
        {
            buildUp.GetComponent<MovingPlatformParenting>().IniTialize();
        }

        return buildUp;
    }

    void InstantiateLie(Letter[] lieLetters)
    {
        // Flags any HateMonster that a lie is being built and spawns the inactive lie under letter
        // 1, offset down by that letter's half scale.
        HateMonster hate = SearchForHate();
        GameObject lieMonster = InstantiateInactiveMonsterBuildUp(SpecialPrefabs.staticSpecialPrefabs["Lie_Monster_WC"], SetMonsterPosition(lieLetters[1].masterTransform.position, new Vector2(0, -lieLetters[1].letterBehaviour.halfscale.y)));

        if (hate != null)
        {
            hate.BuildingLieEvent(lieMonster);
        }

        Lie lieScript = lieMonster.GetComponent<Lie>();
        lieScript.justMonsterSprites.SetActive(false);

        // Each letter is marked as part of a lie that has not failed, which PositionToZero and
        // EnableLetterColliders check later.
        for (int i = 0; i < lieLetters.Length; i++)
        {
            LetterBehaviour thisLetterBehaviour = lieLetters[i].letterBehaviour;
            thisLetterBehaviour.SetBuildingLieFailed(false);
            thisLetterBehaviour.SetShouldBePartOfLie(true);
        }

        ConfigureLettersLerp(lieLetters, lieScript.lieAnimatedLetters, 2.0f);
        // The letters lerp to the lie's letter slots, and ActivateLie takes over after 1.4
        // seconds.
        StartCoroutine(ActivateLie(lieMonster, lieScript, 1.4f, hate, lieLetters));
    }

    void ActivateMonster(float waitTime, GameObject monster, Letter[] wsletters)
    {
        // Shows the monster and hides its letters at once: animations reset and sprite and
        // colliders go off. After waitTime + 0.4 seconds, which is 1.8 for the 1.4 used by build
        // ups, the letters move to the origin.
        monster.SetActive(true);

        for (int i = 0; i < wsletters.Length; i++)
        {
            LetterBehaviour myLetterBehaviour = wsletters[i].letterBehaviour;
            StartCoroutine(ResetAllAnimations(wsletters[i], 0.0f));
            StartCoroutine(myLetterBehaviour.EnableLetterSprite(false, 0.0f));
            StartCoroutine(EnableLetterColliders(myLetterBehaviour, false, 0.0f));
            StartCoroutine(PositionToZero(wsletters[i], waitTime + 0.4f));
        }
    }

    
   // - properly for monsters -> mirrowed as well as lerped to parent container of the Build Up's

    IEnumerator ActivateBuildUpinSeconds(float seconds, GameObject monsterBuildUp, Letter[] wsletters, float instantiationPosition, bool hasMirrowedBuildUp)
    {
        // The letters start lerping to the build up's letter slots at once; the build up itself is
        // shown after the given seconds.
        ConfigureLettersLerp(wsletters, monsterBuildUp.GetComponent<MonsterBuildUp>().buildUpLetters, 2.0f);
        yield return new WaitForSeconds(seconds);
        ActivateMonster(seconds, monsterBuildUp, wsletters);
        SimpleAnimationEvents myAnimationEvents = monsterBuildUp.GetComponentInChildren<SimpleAnimationEvents>();
        // Marks the instance so its animation events do not replace it.
        myAnimationEvents.doNotReplaceInstantiationAsset = true;

        if (hasMirrowedBuildUp)
        {
            // A mirrored build up flips when the hero is left of the spawn x. Every Animator in
            // its hierarchy gets mirrowed, so child animations match.
            if (myHeroController.thisTransform.position.x < instantiationPosition)
            {
                // it checks for animators child as well
                Animator[] BuildUpAndChildren = monsterBuildUp.GetComponentsInChildren<Animator>();
                for (int i = 0; i < BuildUpAndChildren.Length; i++)
                {
                    BuildUpAndChildren[i].SetBool("mirrowed", true);
                }
                myAnimationEvents.mirrowedInstantiation = true;
            }
        }
    }

    void InstantiateMonsterBuildUp(string prefabName, Vector3 position, Letter[] monsterLetters, bool hasMirrowedBuildup)
    {
        // Spawns the named build up inactive and activates it 1.4 seconds later, passing its x for
        // the mirroring test.
        GameObject monsterBuildUp = InstantiateInactiveMonsterBuildUp(SpecialPrefabs.staticSpecialPrefabs[prefabName], position);
        StartCoroutine(ActivateBuildUpinSeconds(1.4f, monsterBuildUp, monsterLetters, position.x, hasMirrowedBuildup));
    }

    #region MONSTERS

    // Build Monster letterwise, let letters go to pre defined targets, to form an under animationlayer body + instantiates prefab not maintained by wordcraft to literally "pop"
    // such monsters or structures that are build up a lying being, hateob monster to search lie and when found lerps it to pre-defined hate monster positions.
    // After having been reached all letters are parented to the lie monster + its collider is used for hero collision detection until destroyed by doom

    private void BuildMonster(string wordCraft, int hWcI)
    {
        // Does nothing in minigame scene 1.
        if (Menu.mMiniGameSceneIndex == 1 && Menu.mMiniGame)
            return;

        Letter[] monsterLetters = horizontalWordsLetters[hWcI].ToArray();

        // A locked letter stops the whole build. Otherwise the letters are bound and lit, the
        // monster for the word is spawned, and the letters leave wordcrafting.
        if (!MonsterCraftingLocked(monsterLetters))
        {
            WordcraftMonsterLetters(monsterLetters, hWcI);

            switch (wordCraft)
            {
                case "lie":
                    InstantiateLie(monsterLetters);
                    break;
                case "hate":
                    // Anchors per monster: hate sits above letter 2 by half a letter; doom sits at
                    // letter 1 shifted 1 right and half a letter down; fear sits at letter 1
                    // shifted 1 right. Doom and fear may mirror.
                    InstantiateMonsterBuildUp("HATE_BUILDUP", SetMonsterPosition(monsterLetters[2].masterTransform.position, new Vector2(0, monsterLetters[2].letterBehaviour.halfscale.y)), monsterLetters, false);
                    break;
                case "doom":
                    InstantiateMonsterBuildUp("DOOM_BUILDUP", SetMonsterPosition(monsterLetters[1].masterTransform.position, new Vector2(1, -monsterLetters[1].letterBehaviour.halfscale.y)), monsterLetters, true);
                    break;
                case "fear":
                    InstantiateMonsterBuildUp("FEAR_BUILDUP", SetMonsterPosition(monsterLetters[1].masterTransform.position, new Vector2(1, 0)), monsterLetters, true);
                    break;
            }

            // Colliders are kept and the letters move to layer 9.
            RemoveLettersFromWordCraft(hWcI, false, 0, true);
        }
    }

    #endregion

    // activates lie after the timeperiod of building (1.4f)
    IEnumerator ActivateLie(GameObject lieMonster, Lie lieScript, float waitTime, HateMonster hateMonsterScript, Letter[] lieLetters)
    {
        // Runs 1.4 seconds after InstantiateLie, then waits one more frame before checking the
        // letters.
        yield return new WaitForSeconds(waitTime);
        lieMonster.SetActive(true);
        yield return new WaitForEndOfFrame();
        bool toLate = false;

        // check if lie letters where destroyed till instantiation
        for (int i = 0; i < lieLetters.Length; i++)
        {
            LetterBehaviour thisLetterBehaviour = lieLetters[i].letterBehaviour;

            // If any letter was destroyed during the build, the lie is hidden again and every
            // letter is returned to wordcrafting in the else branch below.
            if (thisLetterBehaviour.letterDestroyed)
            {
                lieMonster.SetActive(false);
                toLate = true;
                break;
            }
        }

        // not destroyed
        if (!toLate)
        {
            for (int i = 0; i < lieLetters.Length; i++)
            {
                LetterBehaviour thisLetterBehaviour = lieLetters[i].letterBehaviour;
                // Success: the letters hide now and move to the origin after 1.8 seconds.
                StartCoroutine(ResetAllAnimations(lieLetters[i], 0.0f));
                StartCoroutine(thisLetterBehaviour.EnableLetterSprite(false, 0.0f));
                StartCoroutine(EnableLetterColliders(thisLetterBehaviour, false, 0.0f));
                StartCoroutine(PositionToZero(lieLetters[i], waitTime + 0.4f));
            }

            // The lie's colliders go off and its body freezes before GoToBuildUp;
            // EnableAllColliders turns the colliders back on after 0.62 seconds.
            lieScript.enableColliders = false;
            lieMonster.GetComponent<Rigidbody2D>().isKinematic = true;
            lieMonster.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            lieMonster.GetComponent<Rigidbody2D>().angularVelocity = 0;

            lieScript.GoToBuildUp();

            if (!lieScript.lieDied)
            {
                // The monster sprites are only shown if the lie has not already died.
                lieScript.justMonsterSprites.SetActive(true);
            }

            StartCoroutine(lieScript.EnableAllColliders(true, 0.62f, false));

            // The tag lie_monster is applied 1.6 seconds later (waitTime + 0.2), then a further
            // 3.2 seconds pass before the hate flag is released.
            yield return new WaitForSeconds(waitTime + 0.2f);
            if (lieMonster)
            {
                lieMonster.tag = "lie_monster";
            }

            yield return new WaitForSeconds(waitTime + 1.8f);
        }
        else
        {
            // Failure: every fixed flag, lerp target and monster or lie flag is undone, the letter
            // is added back to wordcrafting, and it is put on layer 10.
            for (int i = 0; i < lieLetters.Length; i++)
            {
                LetterBehaviour thisLetterBehaviour = lieLetters[i].letterBehaviour;
                StartCoroutine(ResetAllAnimations(lieLetters[i], 0.0f));
                thisLetterBehaviour.SetBuildingLieFailed(true);
                thisLetterBehaviour.letterScript.fixedLetter = false;
                thisLetterBehaviour.letterScript.letterBehaviour.absoluteFixed = false;
                thisLetterBehaviour.definedPositionTransform = null;
                thisLetterBehaviour.buildingMonster = false;
                thisLetterBehaviour.SetShouldBePartOfLie(false);
                thisLetterBehaviour.forceKinematic = false;
                thisLetterBehaviour.letterScript.addLetterToWc = true;
                thisLetterBehaviour.letterScript.AddLetterToWC();
                thisLetterBehaviour.letterScript.masterTransform.gameObject.layer = 10;
            }
        }

        // Reached on both paths: right away on failure, and about 4.8 seconds after activation on
        // success.
        if (hateMonsterScript)
        {
            hateMonsterScript.buildingLie = false;
        }
    }

    
    // searches for hatemonster when lie was build and gives it the information of a lie building

    private HateMonster SearchForHate()
    {
        HateMonster hateScript = null;
        // Flags every HateMonster among the objects tagged monster and returns the last one found,
        // or null if there is none.
        GameObject[] monsterlist = GameObject.FindGameObjectsWithTag("monster");

        if (monsterlist != null)
        {
            for (int i = 0; i < monsterlist.Length; i++)
            {
                if (monsterlist[i].GetComponent<HateMonster>())
                {
                    hateScript = monsterlist[i].GetComponent<HateMonster>();
                    hateScript.buildingLie = true;
                }
            }
        }

        return hateScript;
    }

    #endregion

    #endregion
    private bool LettersIntersectGoldenWordCraft(int hWcI)
    {
        // True when the first wc trigger of any letter in word hWcI overlaps an enabled golden
        // sonar collider.
        bool intersects = false;

        for (int i = 0; i < goldenSonars.Length; i++)
        {
            if (goldenSonarColliders[i].enabled)
            {
                for (int j = 0; j < horizontalWordsLetters[hWcI].Count; j++)
                {
                    if (goldenSonarColliders[i].bounds.Intersects(horizontalWordsLetters[hWcI][j].wcTriggers[0].bounds))
                    {
                        intersects = true;
                        break;
                    }
                }
            }
        }

        return intersects;
    }

    private void PassWcIndexToLetter(Letter letter)
    {
        // Binds a letter to the special code 100 and clears its too-far index.
        letter.horizontalWCIndex = specialIndexes[SpecialWcEnum.specialWcIndex];
        letter.horizontalWCToFarIndex = -1;
    }

    // parents all letters to an animationcontainer (mostly instantiated right before) and animates them accordingly
    public void WordCraftAndParentToAnimationContainers(GameObject animationContainer, int hWcI, float removeFromWCTimeOffset, bool lerpToAnimationContainers, bool disableColliders, bool removeFromWC = true)
    {
        // Triggers the container's activate animation first. Then, per letter, it sets the special
        // index, lights the letter with the stagger, parents it into slot i, optionally removes it
        // from wordcrafting, and sets ignoreAllUpdates after one second.
        Animator containerAnim = animationContainer.GetComponentInChildren<Animator>();
        containerAnim.SetTrigger("activate");

        for (int i = 0; i < horizontalWordsLetters[hWcI].Count; i++)
        {
            PassWcIndexToLetter(horizontalWordsLetters[hWcI][i]);
            LightLetter(horizontalWordsLetters[hWcI][i], "activate", (i * lightLetterTimeOffset), 0.0f);
            ParentLetterToContainer(horizontalWordsLetters[hWcI][i].letterBehaviour, animationContainer.transform.GetChild(0).GetChild(i).GetChild(0), lerpToAnimationContainers);

            if (removeFromWC)
            {
                // removeFromWCTimeOffset only delays the collider switch; the letter is frozen and
                // taken out of wordcrafting at once.
                RemoveLetterFromWordCraft(horizontalWordsLetters[hWcI][i], disableColliders, removeFromWCTimeOffset, false);
            }

            StartCoroutine(LetterIgnoreAllUpdates(horizontalWordsLetters[hWcI][i].letterBehaviour));
        }
    }

    // instantiate special wc animation container
    private GameObject AnimationContainer(int hWcI, string specialAssetsDictionaryString)
    {
        // instantiate container
        GameObject container = Instantiate(SpecialPrefabs.staticSpecialPrefabs[specialAssetsDictionaryString], WordCenter(hWcI), Quaternion.identity) as GameObject;
        // The container is spawned at the word center, placed under the world's spawn parent and
        // registered in World.additionalGameObjects.
        container.transform.parent = worldScript.spawnParent;
        World.additionalGameObjects.Add(container);
        return container;
    }

    private void AvoidResetOnDeath(int hWcI)
    {
        // Detaches the letters from death handling. Each letter's parent gets instantiationIndex
        // -1 and resetOnDeath false and is removed from World.destroyOnDeathAdditionalGameObjects.
        for (int i = 0; i < horizontalWordsLetters[hWcI].Count; i++)
        {
            InstantiationValuesManager letterInstantionValues = horizontalWordsLetters[hWcI][i].letterBehaviour.originalParent.GetComponent<InstantiationValuesManager>();
            letterInstantionValues.instantiationIndex = -1;
            letterInstantionValues.resetOnDeath = false;
            World.destroyOnDeathAdditionalGameObjects.Remove(horizontalWordsLetters[hWcI][i].letterBehaviour.originalParent.gameObject);
        }
    }

    private void SwitchSpecialWordCrafts(string wordCraft, int hWcI)
    {
        // escape and rain act only in one segment each (chapter 1 segment 8, chapter 2 segment
        // 10); the monster words act anywhere. Each case fixes the letters before handing them on.
        switch (wordCraft)
        {
            case "escape":
                if (Menu.chapterNumber == 1 && Menu.segmentNumber == 8)
                {
                    FixLetters(horizontalWordsLetters[hWcI].ToArray());
                    FloatingLoopHole(hWcI);
                }
                break;
            case "rain":
                if (Menu.chapterNumber == 2 && Menu.segmentNumber == 10)
                {
                    FixLetters(horizontalWordsLetters[hWcI].ToArray());
                    GameObject container = AnimationContainer(hWcI, "Rain_Cloud_CH_2");
                    AvoidResetOnDeath(hWcI);
                    // Rain letters lerp into the cloud's slots, and their colliders go off 0.3
                    // seconds later.
                    WordCraftAndParentToAnimationContainers(container, hWcI, 0.3f, true, true);
                }
                break;
            case "lie":
                FixLetters(horizontalWordsLetters[hWcI].ToArray());
                BuildMonster(wordCraft, hWcI);
                break;
            case "hate":
            case "doom":
            case "fear":
                FixLetters(horizontalWordsLetters[hWcI].ToArray());
                BuildMonster(wordCraft, hWcI);
                break;
        }
    }

    private IEnumerator EnableLetterColliders(LetterBehaviour thisLetterBehaviour, bool condition, float waitTime)
    {
        // The collider change is skipped for a letter whose lie build failed, so a restored letter
        // keeps its colliders.
        yield return new WaitForSeconds(waitTime);

        if (!thisLetterBehaviour.GetBuildingLieFailed())
        {
            thisLetterBehaviour.enableColliders = condition;
        }
    }

    private void RemoveLetterFromWordCraft(Letter letter, bool disableColliders, float disbleColliderTimeOffset, bool changeLayerToGround)
    {
        // Freezes a letter and takes it out of wordcrafting for good: kinematic with zero
        // velocity, its wc triggers disabled and its word index cleared. If requested, its
        // colliders follow after the given delay.
        LetterBehaviour thisLetterBehaviour = letter.letterBehaviour;
        thisLetterBehaviour.absoluteFixed = true;

        if (disableColliders)
        {
            StartCoroutine(EnableLetterColliders(thisLetterBehaviour, false, disbleColliderTimeOffset));
        }

        if (changeLayerToGround)
        {
            // Moves the letter to layer 9 when changeLayerToGround is set.
            letter.masterTransform.gameObject.layer = 9;
        }

        thisLetterBehaviour.thisRigisbody2D.isKinematic = true;
        thisLetterBehaviour.thisRigisbody2D.velocity = Vector2.zero;
        thisLetterBehaviour.thisRigisbody2D.angularVelocity = 0;
        thisLetterBehaviour.forceKinematic = true;
        letter.RemoveFromWCForEver();
        // disable triggers
        foreach (Collider2D trigger in letter.wcTriggers)
        {
            trigger.enabled = false;
        }
        letter.horizontalListIndex = -1; // forget val = mathf.abs val for compare collided letters
    }

    public void ResetHorizontalListIndexes(int hwci)
    {
        // Clears the word index of each letter in word hwci.
        for (int i = 0; i < horizontalWordsLetters[hwci].Count; i++)
        {
            horizontalWordsLetters[hwci][i].horizontalListIndex = -1;
        }
    }

    public void RemoveLettersFromWordCraft(int hwcI, bool disableColliders, float disbleColliderTimeOffset, bool changeLayerToGround)
    {
        // Applies RemoveLetterFromWordCraft with the same settings to every letter of the word.
        foreach(Letter l in horizontalWordsLetters[hwcI])
        {
            RemoveLetterFromWordCraft(l, disableColliders, disbleColliderTimeOffset, changeLayerToGround);
        }
    }
    #region ASSET OFFNESS & FEAT
    //------------------------------------------------------------
    // Asset off settings
    //------------------------------------------------------------
    // receives a wordcraft as a string checks if it was crafted, if yes return true

    private bool SonarIntersectsObject()
    {
        bool intersects = false;

        return intersects;
    }

    private bool SonarColliderIntersects (Collider2D[] assetVolumeTriggers)
    {
        // A bounding box test: the circle collider's bounds against each trigger's bounds,
        // stopping at the first hit.
        bool intersects = false;
        foreach(Collider2D trigger in assetVolumeTriggers)
        { 
            if (sonarCollider.bounds.Intersects(trigger.bounds))
            {
                intersects = true;
                break;
            }
        }

        return intersects;
    }

    private bool DoesSonarIntersectsAsset(int hWcI, int aI)
    {
        bool intersects = false;

        // The sonar collider is parked on the word center before its bounds are read.
        if (sonarColliderTransform.position != WordCenter(hWcI))
        {
            sonarColliderTransform.position = WordCenter(hWcI);
        }

        // An empty asset slot is never in range. An asset with a WCDistanceTrigger that lists
        // volume triggers uses the overlap test; otherwise the word center must be within 25 of
        // the asset, so an asset 20 away is in range and one 30 away is not.
        if (staticWCAssets[aI])
        {
            WCDistanceTrigger distanceScript = staticWCAssets[aI].GetComponent<WCDistanceTrigger>();
            // if the distance Script is existing and its cheching a threashold by collision
            if (distanceScript)
            {

                Collider2D[] assetVolumeTriggers = distanceScript.volumeTriggers;
                if (assetVolumeTriggers.Length > 0)
                {

                    if (SonarColliderIntersects(assetVolumeTriggers))
                    {
                        intersects = true;
                    }
                }
                else
                {

                    if (DistanceToAsset(hWcI, aI) <= sonarRadius)
                    {
                        intersects = true;
                    }
                }
            }
            else
            {

                if (DistanceToAsset(hWcI, aI) <= sonarRadius)
                {
                    intersects = true;
                }
            }
        }

        return intersects;
    }

    private void PlayWordToFarSound(Vector3 wcPosition)
    {

        // Always uses sound 3, played whenever the word is on screen, without the first-check
        // guard of PlayWordCraftSound.
        if (CameraManager.ObjectsInView(wcPosition))
        {
            Sound.ReplaceClipAndPlayAudio((AudioSource)World.audioSources[1], (AudioClip)AudioMixer.staticWordCraftSound[3], AudioMixer.staticWordcraftVolume[3], false, 0.0f, true);
        }
    }

    private void CheckSonarRadiusBounds(bool doesSonarIntersectAsset, int hWcI, int aI, string wordCraft)
    {
        // First activation of a matched word. In range, the asset is activated with the word and
        // its middle letter (Count / 2, index 2 of 5), the letters light, sound wcAudioIndex
        // plays, and the letters are bound to aI. Out of range, they get the looping justWord
        // state and are marked too far.
        if (staticWCAssets[aI])
        {
            if (doesSonarIntersectAsset)
            {
                ActivateAsset(staticWCAssets[aI], true, horizontalWordCrafts[hWcI], horizontalWordsLetters[hWcI][horizontalWordsLetters[hWcI].Count / 2].masterTransform);
                AnimateLetters(horizontalWordsLetters[hWcI].ToArray(), "activate", 0, false);
                PlayWordCraftSound(wcAudioIndex, WordCenter(hWcI));
                PassWcIndex(horizontalWordsLetters[hWcI].ToArray(), aI);

                // SPECIAL WORDCRAFTS (you have certain crafting order) ###########################
                // this shall keep circumstances and animations such as escape in motion and lie lerp to destination
                // has been crafted so execute the wordcrafts individual performance with wordcraft position, for instance use the words position and not a letters
                if (KeepWordCraftAnimation(wordCraft))
                {
                    SwitchSpecialWordCrafts(wordCraft, hWcI);
                    RemoveLettersFromWordCraft(hWcI, true, 1, false);
                }
            }
            else
            {
                AnimateLetters(horizontalWordsLetters[hWcI].ToArray(), "justWord", 0, true);
                PassWcToFarIndex(horizontalWordsLetters[hWcI].ToArray(), aI);
                PlayWordToFarSound(WordCenter(hWcI));
            }
        }
    }

    private void GotoJustWords(int hWcI, int aI)
    {
        // Runs when a bound word leaves range: its letters switch to the too-far index, the asset
        // is deactivated, a new sonar shows to_far, and the far sound plays.
        SwitchWcIndexes(aI);
        AnimateLetters(horizontalWordsLetters[hWcI].ToArray(), "justWord", 0, true);
        ActivateAsset(staticWCAssets[aI], false, horizontalWordCrafts[hWcI], horizontalWordsLetters[hWcI][horizontalWordsLetters[hWcI].Count / 2].masterTransform);

        // Neues Wordcraft Sonar Script
        InstantiateWcSonar(WordCenter(hWcI), aI);
        wcSonarAnimators[aI].SetBool("to_far", true);

        PlayWordToFarSound(WordCenter(hWcI));


    }

    private void GotoWordCraft(int hWcI, int aI)
    {
        // Runs when a too-far word comes back into range: its letters are bound again, the asset
        // is activated, and the existing sonar in slot aI leaves to_far.
        SwitchJustWordIndexes(aI);
        AnimateLetters(horizontalWordsLetters[hWcI].ToArray(), "activate", 0, false);
        ActivateAsset(staticWCAssets[aI], true, horizontalWordCrafts[hWcI], horizontalWordsLetters[hWcI][horizontalWordsLetters[hWcI].Count / 2].masterTransform);
        wcSonarAnimators[aI].SetBool("to_far", false);

        PlayWordCraftSound(wcAudioIndex, WordCenter(hWcI));
    }
    #endregion
    //------------------------------------------------------------
    // Preped to activate script on assets via AWC.cs
    //------------------------------------------------------------

    // wc conditions reset -> however animations have to be played before ...

    public void ResetWordCraft(int aI)
    {
        // Only acts on an activated asset. It deactivates the asset with its stored word, clears
        // the asset's match bookkeeping so the next match starts fresh, resets letters in both
        // states, and sets no_wc on its sonar.
        if (wcActivated[aI])
        {
            wcActivated[aI] = false;

            if (staticWCAssets[aI])
            {
                ActivateAsset(staticWCAssets[aI], false, string.Empty, null);
                Assets assetscript = AssetScript(staticWCAssets[aI]);
                assetscript.usedWcWord = string.Empty;
                assetscript.hWcI = -1;
                assetscript.firstWCLetter = null;
                assetscript.wordcraftedWordsCount = -1;
            }

            ResetLetters(aI, "activate");
            ResetLetters(aI, "justWord");

            if (wcSonarAnimators[aI])
            {
                wcSonarAnimators[aI].SetBool("no_wc", true);
            }

            if (wcSonarScripts[aI])
            {
                wcSonarScripts[aI].ResetHWcI();
            }
        }
    }

    public void ResetAllWcSonars()
    {
        // Only slots that hold a sonar animator are reset.
        for (int i = 0; i < wcSonarAnimators.Length; i++)
        {
            if (wcSonarAnimators[i])
            {
                wcSonarAnimators[i].SetBool("no_wc", true);
                wcSonarScripts[i].ResetHWcI();
            }
        }
    }

    private bool WordCraftIsMonster(string myWordcraft)
    {
        // monsterWordcrafts holds only lie, so this is true for that word alone.
        bool isMonster = false;

        for (int i = 0; i < monsterWordcrafts.Length; i++)
        {
            if (myWordcraft == monsterWordcrafts[i])
            {
                isMonster = true;
                break;
            }
        }

        return isMonster;
    }

    private void ResetGoldenJwIndexes()
    {
        // Clears the justWord state of letters carrying the golden just word code 200. Letters in
        // a word listed in monsterWordcrafts are the exception.
        for (int i = 0; i < letterScripts.Count; i++)
        {
            if(letterScripts[i].horizontalListIndex == -1)
            {
                if (letterScripts[i].justWordsHorizontalIndex == specialIndexes[SpecialWcEnum.goldenJwIndex])
                {
                    ResetLetter(letterScripts[i], "justWord");
                }
            }
            else if (letterScripts[i].horizontalListIndex != -1 && !WordCraftIsMonster(horizontalWordCrafts[letterScripts[i].horizontalListIndex]))
            {
                if (letterScripts[i].justWordsHorizontalIndex == specialIndexes[SpecialWcEnum.goldenJwIndex])
                {
                    ResetLetter(letterScripts[i], "justWord");
                }
            }
        }
    }

    private void ResetWhiteBubbleJwIndexes()
    {
        for (int i = 0; i < letterScripts.Count; i++)
        {
            if (letterScripts[i].horizontalListIndex == -1)
            {
                if (letterScripts[i].justWordsHorizontalIndex == specialIndexes[SpecialWcEnum.goldenJwIndex])
                {
                    ResetLetter(letterScripts[i], "justWord");
                }
            }
            else if (letterScripts[i].horizontalListIndex != -1 && !WordCraftIsMonster(horizontalWordCrafts[letterScripts[i].horizontalListIndex]))
            {
                if (letterScripts[i].justWordsHorizontalIndex == specialIndexes[SpecialWcEnum.goldenJwIndex])
                {
                    ResetLetter(letterScripts[i], "justWord");
                }
            }
        }
    }

    #region Wordcraft is Closer
    // bool condition -> determining which word is closer and should wb used in the warpsystem
    private bool WordIsCloser(int hWcI, Assets assetScript)
    {
        bool wordIsCloser = false;

        // Only applies when the asset already stores a word index other than hWcI. It is true when
        // this word's center is closer on x than the stored distance: stored 6 and this word 4
        // away means closer.
        if (assetScript.hWcI != -1)
        {
            float assetPosX = assetScript.thisTransform.position.x;

            if (assetScript.hWcI != hWcI)
            {
                if (Mathf.Abs(assetPosX - WordCenter(hWcI).x) < assetScript.distanceToWcWord)
                {
                    wordIsCloser = true;
                }
            }
        }

        return wordIsCloser;
    }

    private void SetWordCountForAsset(Assets assetScript, int aI)
    {
        // Adds to wordcraftedCountForEveryAsset[aI] one for each current word equal to the asset's
        // primary variant, entry 0.
        for (int i = 0; i < horizontalWordCrafts.Count; i++)
        {
            if (horizontalWordCrafts[i] == assetScript.wordCraftWords[0])
            {
                wordcraftedCountForEveryAsset[aI]++;
            }
        }
    }
    #endregion
    // Same Word Twice
    private bool SameWordTwice(Assets assetScript, int hWcI)
    {
        // A second copy has the same primary word as the asset but a different first letter from
        // the one the asset stored.
        return horizontalWordCrafts[hWcI] == assetScript.wordCraftWords[0] && horizontalWordsLetters[hWcI][0] != assetScript.firstWCLetter;
    }

    private void DestroySecondWordLetters(int hWcI)
    {
        // Destroys the copy's letters after 2 seconds and removes them from wordcrafting
        // permanently.
        for (int i = 0; i < horizontalWordsLetters[hWcI].Count; i++)
        {
            horizontalWordsLetters[hWcI][i].letterBehaviour.DestroyLetter(2.0f, "destroy", null, 0.0f);
            horizontalWordsLetters[hWcI][i].RemoveFromWCForEver();
        }
    }

    private bool IsHeavySolidSegment()
    {
        return Menu.chapterNumber == 3 && Menu.segmentNumber == 3;
    }

    //------------------------------------------------------------
    // Comparing HorWc with AllowedW
    //------------------------------------------------------------

    private bool HorizontalWordCraftsMatchAllowedWords(int aI, int hWcI)
    {
        // Matches word hWcI against asset aI's variants and updates the asset's bookkeeping;
        // returns true on a match.
        bool hWCmatchAW = false;
        Assets assetScript = AssetScript(staticWCAssets[aI]);

        if (assetScript)
        {
            // Variants are filled lazily from allowedWords[aI] split on '-', so solid-heavy gives
            // solid and heavy. SwitchJustWordToAllowed sets the list to null to force a rebuild.
            if (assetScript.wordCraftWords == null || assetScript.wordCraftWords.Count == 0)
            {
                string[] splitWords = allowedWords[aI].Split('-');
                assetScript.wordCraftWords = new List<string>(splitWords);
            }

            for (int i = 0; i < assetScript.wordCraftWords.Count; i++)
            {
                if (horizontalWordCrafts[hWcI] == assetScript.wordCraftWords[i])
                {
                    // The asset is already bound to some word, so that binding is re-evaluated
                    // first.
                    if (assetScript.usedWcWord != string.Empty)
                    {
                        // Counted once per check for this asset, since CompareWords resets the
                        // array. If fewer copies exist now than at the last check, for example 2
                        // before and 1 now, the binding is reset.
                        if (wordcraftedCountForEveryAsset[aI] == 0)
                        {
                            SetWordCountForAsset(assetScript, aI);
                        }

                        if (wordcraftedCountForEveryAsset[aI] < assetScript.wordcraftedWordsCount)
                        {
                            ResetWordCraft(aI);
                        }

                        // A closer word that uses a different variant also takes over the binding.
                        if (WordIsCloser(hWcI, assetScript) && assetScript.wordCraftWords[i] != assetScript.usedWcWord)
                        {
                            ResetWordCraft(aI);
                        }

                        assetScript.wordcraftedWordsCount = wordcraftedCountForEveryAsset[aI];
                    }

                    // Unbound or just reset: bind to this word and record its first letter and x
                    // distance.
                    if (!wcActivated[aI])
                    {
                        assetScript.usedWcWord = assetScript.wordCraftWords[i];
                        assetScript.activationWordCraft = assetScript.wordCraftWords[i];
                        assetScript.hWcI = hWcI;
                        assetScript.firstWCLetter = horizontalWordsLetters[hWcI][0];
                        assetScript.distanceToWcWord = Mathf.Abs(WordCenter(hWcI).x - assetScript.thisTransform.position.x);

                        // The matched variant moves to the front, so entry 0 is always the active
                        // variant for SameWordTwice and SetWordCountForAsset.
                        if (assetScript.wordCraftWords.Count > 1)
                        {
                            string currentWordCraft = assetScript.wordCraftWords[i];
                            assetScript.wordCraftWords.Remove(currentWordCraft);
                            assetScript.wordCraftWords.Insert(0, currentWordCraft);
                        }
                    }
                    else
                    {
                        // Asset already active and a second copy appears: outside chapter 3
                        // segment 3 the copy's letters are destroyed, and the break skips the
                        // match flag, so the call returns false.
                        if (!IsHeavySolidSegment() && SameWordTwice(assetScript, hWcI))
                        {
                            DestroySecondWordLetters(hWcI);
                            break;
                        }
                    }

                    hWCmatchAW = true;
                    break;
                }
            }
        }

        return hWCmatchAW;
    }

    private bool AllowedIsCacheWord(int aI)
    {
        // An allowed entry equal to this literal is never compared with crafted words in
        // CompareAllowedHorizontalWords.
        bool allowedContainsCacheWord = false;

        if (allowedWords[aI] == "bb")
        {
            allowedContainsCacheWord = true;
        }

        return allowedContainsCacheWord;
    }

    private void CheckKinematics(int hWcI)
    {
    }

    private bool IsSonarWord(string wordCraft)
    {
        // A word gets a normal sonar unless one of its hyphen parts is solid, steel or heavy,
        // which also sets wcAudioIndex to 2, or is ongine while World.GetMemorizedPhase() is above
        // -1. The loop stops at the first part that rules it out.
        bool sonarWord = true;

        foreach (string wordSymptom in wordCraft.Split('-'))
        {
            switch (wordSymptom)
            {
                case "solid":
                case "steel":
                case "heavy":
                    sonarWord = false;
                    wcAudioIndex = 2;
                    break;
                case "ongine":
                    if (World.GetMemorizedPhase() > -1)
                    {
                        sonarWord = false;
                    }
                    break;
            }

            if (!sonarWord)
            {
                break;
            }
        }

        return sonarWord;
    }

    public void AddToCreatedWords(string _name)
    {
        if (WORLD_BUILDING_UP)
            return;
        
        // With Asian translations enabled, a word with no translation is not recorded.
        if (LanguageManager.GetInstance().IsAsianLanguage() && DeveloperCfg.ShouldUseAsiaTranslations())
        {
            string wordTranslation = LanguageManager.GetInstance().GetAllWordTranslation(_name);

            if (wordTranslation == string.Empty)
                return;
        }

        // Growth of the dictionary tells whether the word is new: a repeated word only rewrites
        // true and leaves the count unchanged.
        int oldEntriesCount = mCreatedWords.Count;
        mCreatedWords[_name] = true;

        bool newWord = false;
        if (oldEntriesCount < mCreatedWords.Count)
        {
            // Only a new word updates the achievement count and saves the collection.
            TypomanAchievement.SetNumberOfCraftedWords(mCreatedWords.Count);
            SaveGameWrapper.getInstance().SetDictionary("FoundWords", mCreatedWords);

            newWord = true;
        }

        // The delegate is called for repeats too, with newWord false.
        if (mWordFoundDelegate != null)
        {
            mWordFoundDelegate(_name, newWord);
        }
    }

    public bool IsWordCrafted(string _word)
    {
        // True only for a word present in this check, listed in the lexicon and not marked as
        // already in the scene.
        for (int i = 0; i < horizontalWordCrafts.Count; i++)
        {
            if (_word == horizontalWordCrafts[i] && mLexicon.Contains(horizontalWordCrafts[i]) &&
                        !wordsAlreadyCraftedInScene.ContainsKey(horizontalWordCrafts[i]))
            {
                return true;
            }
        }

        return false;
    }

    public int GetHWCI (string _word)
    {
        // Returns the first index of the word in this check's list, or -1.
        for (int i = 0; i < horizontalWordCrafts.Count; i++)
        {
            if (_word == horizontalWordCrafts[i])
            {
                return i;
            }
        }
        return -1;
    }

    private void ResetEasterEggsIndexes(int hWcI)
    {
        // Cleared when the word turns out golden, white bubble or asset-matched, so a pending
        // EasterEggToJustWords leaves these letters alone.
        for (int i = 0; i < horizontalWordsLetters[hWcI].Count; i++)
        {
            if (horizontalWordsLetters[hWcI][i].easterEggIndex != -1)
            {
                horizontalWordsLetters[hWcI][i].easterEggIndex = -1;
            }
        }
    }

    /// <summary>
    /// Compares every word of this check with allowed entry aI, records dictionary words, and moves
    /// the asset between inactive, active and too-far. Paused time skips the whole comparison.
    /// </summary>
    private void CompareAllowedHorizontalWords(int aI)
    {
        // change here how wcs increment progress etc

        // ensures game is running
        if (Time.timeScale == 0)
            return;

        // Reset at the start and set again by any word that matches this asset during the loop.
        allowedWordsWordcrafted[aI] = false;
        bool intersects = false;

        for (int i = 0; i < horizontalWordCrafts.Count; i++)
        {
            // Dictionary words are recorded here once per allowed entry; AddToCreatedWords ignores
            // repeats, so only the first call for a word counts as new. ongine is recorded as on.
            if (mLexicon.Contains(horizontalWordCrafts[i]) && !wordsAlreadyCraftedInScene.ContainsKey(horizontalWordCrafts[i]))
            {
                AddToCreatedWords(horizontalWordCrafts[i]);
            }
            else if (horizontalWordCrafts[i] == "ongine")
            {
                AddToCreatedWords("on");
            }

            if (!AllowedIsCacheWord(aI))
            {
                if (HorizontalWordCraftsMatchAllowedWords(aI, i))
                {
                    ResetEasterEggsIndexes(i);

                    // check if sonar Hits asset -> if yes -> aI = position in assetlist

                    intersects = DoesSonarIntersectsAsset(i, aI);
                    // Set after the range test: the word matched, so the reset at the end is
                    // skipped.
                    allowedWordsWordcrafted[aI] = true;

                    // Matched words join the keep-together list, except for the ongine entry.
                    if (allowedWords[aI] != "ongine")
                    {
                        allowedWordsList.Add(horizontalWordsLetters[i].ToArray());
                    }

                    // wordcraft condition offness (indication for wordcrafts) -> first time wordcraft? values create and return
                    if (!wcActivated[aI])
                    {

                        // First activation: sound 0 by default, which IsSonarWord may change to 2.
                        wcAudioIndex = 0;

                        // A sonar is queued unless the word is a no-sonar word or a golden sonar
                        // already serves this word index.
                        if (IsSonarWord(allowedWords[aI]) && !IsGoldenSonarAssigned(i))
                        {
                            instantiateSonar[aI] = true;
                        }

                        CheckSonarRadiusBounds(intersects, i, aI, allowedWords[aI]);
                        wcActivated[aI] = true;
                        
                        // The sonar is created after activation at the word center, showing to_far
                        // when out of range, and is told its word index.
                        if (instantiateSonar[aI])
                        {
                            InstantiateWcSonar(WordCenter(i), aI);
                            wcSonarAnimators[aI].SetBool("to_far", !intersects);
                            instantiateSonar[aI] = false;
                            wcSonarScripts[aI].PassHWcI(i);
                        }
                    }
                    else
                    {
                        //asset is no more in sonar range -> change to keepwords
                        if (!intersects && horizontalWordsLetters[i][0].horizontalWCIndex != -1)
                        {
                            // Already active: the word switches to the too-far state when range is
                            // lost and back when it is regained. The first letter's index fields
                            // show which state the word is currently in.
                            GotoJustWords(i, aI);
                        }
                        else if (intersects && horizontalWordsLetters[i][0].horizontalWCToFarIndex != -1)
                        {
                            GotoWordCraft(i, aI);
                        }
                    }
                }
                else
                {
                    CheckKinematics(i);
                }
            }
        }

        // considered to early maybe in the loop horWc was activated but after that not anymore so thats why: deactive every frame before returnig true
        if (!allowedWordsWordcrafted[aI])
        {
            // No word matched this asset in this check, so its activation is undone.
            ResetWordCraft(aI);
        }
    }

    public static bool DoesIndexStillExist(int _index)
    {
        // True while the index is within this check's word list.
        if (horizontalWordCrafts.Count > _index)
        {
            return true;
        }
        return false;
    }

    public static bool IsGoldenSonarAssigned(int _hWcI)
    {
        // Scans the golden pool for a sonar tied to this word index. A match only holds within one
        // check, since word indexes are reassigned on every pass.
        for (int i = 0; i < goldenSonarTransforms.Length; i++)
        {
            Sonar sonarScript = goldenSonarTransforms[i].gameObject.GetComponent<Sonar>();
            if (sonarScript != null && sonarScript.hWcI == _hWcI)
            {
                return true;
            }
        }
        return false;
    }
    #region Just Words
    //------------------------------------------------------------
    // Just wordcraft sound
    //------------------------------------------------------------

    void PlayJustWordsSound(Vector3 wcPosition)
    {
        if (CameraManager.ObjectsInView(wcPosition))
        {
            // Random.Range with ints excludes its maximum, so one of sounds 4, 5 or 6 plays.
            int rand = UnityEngine.Random.Range(4, 7);
            Sound.ReplaceClipAndPlayAudio((AudioSource)World.audioSources[1], (AudioClip)AudioMixer.staticWordCraftSound[rand], AudioMixer.staticWordcraftVolume[rand], false, 0.0f, true);
        }
    }

    //------------------------------------------------------------
    // Don't activtate just words
    //------------------------------------------------------------

    private void CompareHorizontalJustWords(int jwI)
    {
        // Recomputed on every check from the current word list.
        justWordsCrafted[jwI] = false;

        for (int i = 0; i < horizontalWordCrafts.Count; i++)
        {

            if (horizontalWordCrafts[i] == justWords[jwI])
            {
                justWordsCrafted[jwI] = true;

                // Only on the check that first finds the word: the letters are bound to the just
                // word index and lit in the justWord state, a sound plays, and the letters are
                // made dynamic.
                if (!justWordsActivated[jwI])
                {
                    PassJustWordsHorizontalIndex(horizontalWordsLetters[i].ToArray(), jwI);
                    AnimateLetters(horizontalWordsLetters[i].ToArray(), "justWord", 0, false);
                    justWordsActivated[jwI] = true;
                    PlayJustWordsSound(WordCenter(i));
                    KillKinematics(horizontalWordsLetters[i].ToArray());
                }
            }
        }

        // Gone in this check after being active: the flag clears and letters still bound to this
        // index are reset.
        if (!justWordsCrafted[jwI] && justWordsActivated[jwI])
        {
            justWordsActivated[jwI] = false;
            ResetLetters(jwI, "justWord");
        }
    }
    #endregion
    private bool TransformerWordcraft(string wordCraft)
    {
        bool isTransformer = false;

        // The words that get their special handling in CheckAssetlessWordcraft without any asset.
        switch (wordCraft)
        {
            case "lie":
            case "rain":
            case "hate":
            case "doom":
            case "fear":
                isTransformer = true;
                break;

        }

        return isTransformer;
    }

    private void PassGoldenIndex(Letter[] wordLetters, int goldenIndex)
    {
        // Writes the encoded golden code onto each letter that does not already hold it.
        foreach (Letter l in wordLetters)
        {
            if (l.goldenIndex != goldenIndex)
            {
                l.goldenIndex = goldenIndex;
            }
        }
    }

    private void PassWhiteBubbleIndex(Letter[] wordLetters, int whiteBubbleIndex)
    {
        foreach (Letter l in wordLetters)
        {
            if (l.whiteBubbleIndex != whiteBubbleIndex)
            {
                l.whiteBubbleIndex = whiteBubbleIndex;
            }
        }
    }

    public static void ResetGoldenSonar(int index)
    {
        // Returns the slot to the pool at once: animation off, reset trigger, collider off, word
        // index cleared, and parked back at the inactive position.
        goldenSonarAnimators[index].SetBool("activate", false);
        goldenSonarAnimators[index].SetTrigger("reset");
        goldenSonarColliders[index].enabled = false;
        goldenSonarScripts[index].ResetHWcI();
        goldenSonarTransforms[index].position = World.inactiveSonarPositions;
    }

    public void ResetGoldenSonars()
    {
        for (int i = 0; i < goldenSonars.Length; i++)
        {
            ResetGoldenSonar(i);
        }
    }

    public void ResetBubbleIndexes()
    {
        // Clears the golden and white bubble codes on every letter without touching the sonars.
        foreach (Letter l in letterScripts)
        {
            l.goldenIndex = -1;
            l.whiteBubbleIndex = -1;
        }
    }

    public static void ResetWhiteBubbleSonar(int index)
    {
        whiteBubbleSonarAnimators[index].SetBool("activate", false);
        whiteBubbleSonarAnimators[index].SetTrigger("reset");
        whiteBubbleSonarColliders[index].enabled = false;
        whiteBubbleSonarScripts[index].ResetHWcI();
        whiteBubbleSonarTransforms[index].position = World.inactiveSonarPositions;
    }

    public void ResetWhiteBubbleSonars()
    {
        for (int i = 0; i < whiteBubbleSonars.Length; i++)
        {
            ResetWhiteBubbleSonar(i);
        }
    }

    private void GetInactiveGoldenSonar()
    {
        // Picks the first pooled sonar at the parking position; if all 10 are in use,
        // goldenSonarIndex keeps its value.
        for (int i = 0; i < goldenSonarTransforms.Length; i++)
        {
            if (goldenSonarTransforms[i].position == World.inactiveSonarPositions)
            {
                goldenSonarIndex = i;
                break;
            }
        }
    }

    private Vector3 SonarPseudoActivationPosition(Vector3 sonarPosition)
    {
        // Shifting x by 1 is enough to mark a sonar as taken, since the free test compares with
        // the parking position exactly: (-200, -700, 0) becomes (-199, -700, 0).
        sonarPosition.x += 1;
        return sonarPosition;
    }

    private void ActivateGoldenSonar(int hWcI, Letter[] wordLetters, ref int goldenIndex)
    {
        // Skipped when the first letter already carries this word's code, so an active golden word
        // keeps its sonar across checks.
        if (wordLetters[0].goldenIndex != (wordLetters[0].goldenSonarIndex * 100 + goldenIndex))
        {
            if (goldenSonarTransforms[goldenSonarIndex].position != World.inactiveSonarPositions)
            {
                GetInactiveGoldenSonar();
            }

            goldenSonarAnimators[goldenSonarIndex].SetBool("activate", true);
            goldenSonarAudio[goldenSonarIndex].PlayAudio_Source_Audio("0-0");
            goldenSonarColliders[goldenSonarIndex].enabled = true;
            goldenSonarTransforms[goldenSonarIndex].position = SonarPseudoActivationPosition(goldenSonarTransforms[goldenSonarIndex].position);

            // The chosen sonar is stored on the first letter together with this script;
            // ResetGoldenSonarWithLetter later finds the slot from that field.
            wordLetters[0].goldenSonar = goldenSonarTransforms[goldenSonarIndex];
            wordLetters[0].wordcraftScript = this;
            wordLetters[0].goldenSonarIndex = goldenSonarIndex;
        }

        // goldenIndex becomes sonar slot * 100 + the word's position in goldenWords, so slot 3 and
        // word 2 give 302. Letters are compared with this code on the next check.
        int indexOffsetValue = (wordLetters[0].goldenSonarIndex * 100) + goldenIndex;
        if (goldenIndex != indexOffsetValue)
        {
            goldenIndex = indexOffsetValue;
        }

        // Called on every check because word indexes are renumbered on each pass.
        wordLetters[0].goldenSonar.GetComponent<Sonar>().PassHWcI(hWcI);
    }

    private void GetInactiveWhiteSonar()
    {
        for (int i = 0; i < whiteBubbleSonarTransforms.Length; i++)
        {
            if (whiteBubbleSonarTransforms[i].position == World.inactiveSonarPositions)
            {
                whiteBubbleSonarIndex = i;
                break;
            }
        }
    }

    private void ActivateWhiteBubbleSonar(int hWcI, Letter[] wordLetters, ref int thisWhiteBubbleIndex)
    {
        // Same scheme as the golden sonar, using whiteSonarIndex and no audio; the code is slot *
        // 100 + the word's position in whiteBubbleWords.
        if (wordLetters[0].whiteBubbleIndex != (wordLetters[0].whiteSonarIndex * 100 + thisWhiteBubbleIndex))
        {
            if (whiteBubbleSonarTransforms[whiteBubbleSonarIndex].position != World.inactiveSonarPositions)
            {
                GetInactiveWhiteSonar();
            }

            whiteBubbleSonarAnimators[whiteBubbleSonarIndex].SetBool("activate", true);
            whiteBubbleSonarColliders[whiteBubbleSonarIndex].enabled = true;
            whiteBubbleSonarTransforms[whiteBubbleSonarIndex].position = SonarPseudoActivationPosition(whiteBubbleSonarTransforms[whiteBubbleSonarIndex].position);

            wordLetters[0].whiteBubbleSonar = whiteBubbleSonarTransforms[whiteBubbleSonarIndex];
            wordLetters[0].wordcraftScript = this;
            wordLetters[0].whiteSonarIndex = whiteBubbleSonarIndex;
        }

        int indexOffsetValue = (wordLetters[0].whiteSonarIndex * 100) + thisWhiteBubbleIndex;
        if (thisWhiteBubbleIndex != indexOffsetValue)
        {
            thisWhiteBubbleIndex = indexOffsetValue;
        }

        wordLetters[0].whiteBubbleSonar.GetComponent<Sonar>().PassHWcI(hWcI);
    }

    private void CheckGoldenWordcrafts(string word, int hWcI, List<int> usedGoldenIndexes)
    {
        if (goldenWords.Contains(word))
        {
            ResetEasterEggsIndexes(hWcI);
            int goldenIndex = goldenWords.IndexOf(word);
            Letter[] wordLetters = horizontalWordsLetters[hWcI].ToArray();

            // A new or re-formed golden word is lit with color index 1, takes a sonar and has the
            // code stamped on all its letters. Otherwise only the sonar's word index is refreshed.
            if (wordLetters[0].goldenIndex != (wordLetters[0].goldenSonarIndex * 100 + goldenIndex))
            {
                AnimateLetters(wordLetters, "activate", 1, false);
                ActivateGoldenSonar(hWcI, wordLetters, ref goldenIndex);
                PassGoldenIndex(wordLetters, goldenIndex);
                allowedWordsList.Add(wordLetters);
                // The code is recorded as in use so CheckIfGoldenWordStillCrafted keeps it.
                usedGoldenIndexes.Add(goldenIndex);
            }
            else
            {
                ActivateGoldenSonar(hWcI, wordLetters, ref goldenIndex);
                usedGoldenIndexes.Add(goldenIndex);
                allowedWordsList.Add(wordLetters);
            }
        }
    }

    private void CheckWhiteBubbleWordcrafts(string word, int hWcI, List<int> usedWhiteBubbleIndexes)
    {
        if (whiteBubbleWords.Contains(word))
        {
            ResetEasterEggsIndexes(hWcI);
            int whiteBubbleIndex = whiteBubbleWords.IndexOf(word);
            Letter[] wordLetters = horizontalWordsLetters[hWcI].ToArray();

            // Unlike golden words, white bubble words are lit again on every check in which they
            // are found.
            AnimateLetters(wordLetters, "activate", 0, false);
            ActivateWhiteBubbleSonar(hWcI, wordLetters, ref whiteBubbleIndex);
            PassWhiteBubbleIndex(wordLetters, whiteBubbleIndex);

            allowedWordsList.Add(wordLetters);
            usedWhiteBubbleIndexes.Add(whiteBubbleIndex);
        }
    }

    private bool UsedGoldenWordIndexesContains(int letterGoldenIndex, int[] usedGoldenIndexes)
    {
        bool contains = false;

        // Linear search through the codes recorded in this check.
        for (int j = 0; j < usedGoldenIndexes.Length; j++)
        {
            if (letterGoldenIndex == usedGoldenIndexes[j])
            {
                contains = true;
                break;
            }
        }

        return contains;
    }

    private bool UsedWhiteBubbleWordIndexesContains(int letterWhiteBubbleIndex, int[] usedWhiteBubbleIndexes)
    {
        bool contains = false;

        for (int j = 0; j < usedWhiteBubbleIndexes.Length; j++)
        {
            if (letterWhiteBubbleIndex == usedWhiteBubbleIndexes[j])
            {
                contains = true;
                break;
            }
        }

        return contains;
    }

    private IEnumerator ResetGoldenSonarPosition(int sonarIndex)
    {
        // The slot stays off the parking position for 2 seconds after release, so
        // GetInactiveGoldenSonar does not hand it out during that time.
        yield return new WaitForSeconds(2.0f);
        goldenSonarTransforms[sonarIndex].position = World.inactiveSonarPositions;
    }
    private IEnumerator ResetWhiteBubbleSonarPosition(int sonarIndex)
    {
        yield return new WaitForSeconds(2.0f);
        whiteBubbleSonarTransforms[sonarIndex].position = World.inactiveSonarPositions;
    }

    public void ResetGoldenSonarWithLetter(Letter thisLetter)
    {
        // Finds the slot by the transform stored on the letter; Array.IndexOf gives -1 when that
        // transform is not in the pool.
        int thisSonarIndex = System.Array.IndexOf(goldenSonarTransforms, thisLetter.goldenSonar);
        goldenSonarAnimators[thisSonarIndex].SetBool("activate", false);
        goldenSonarColliders[thisSonarIndex].enabled = false;
        goldenSonarScripts[thisSonarIndex].ResetHWcI();
        StartCoroutine(ResetGoldenSonarPosition(thisSonarIndex));
        thisLetter.goldenSonar = null;
    }

    public void ResetWhiteBubbleSonarWithLetter(Letter thisLetter)
    {
        int thisSonarIndex = System.Array.IndexOf(whiteBubbleSonarTransforms, thisLetter.whiteBubbleSonar);
        whiteBubbleSonarAnimators[thisSonarIndex].SetBool("activate", false);
        whiteBubbleSonarColliders[thisSonarIndex].enabled = false;
        whiteBubbleSonarScripts[thisSonarIndex].ResetHWcI();
        StartCoroutine(ResetWhiteBubbleSonarPosition(thisSonarIndex));
        thisLetter.whiteBubbleSonar = null;
    }

    private void ResetGoldenLetter(Letter thisLetter)
    {
        // Releases the sonar if the letter holds one, then clears the letter's codes and activate
        // bool.
        if (thisLetter.goldenSonar)
        {
            ResetGoldenSonarWithLetter(thisLetter);
        }
        thisLetter.goldenIndex = -1;
        thisLetter.goldenSonarIndex = -1;
        thisLetter.animator.SetBool("activate", false);
    }

    private void ResetWhiteBubbleLetter(Letter thisLetter)
    {
        if (thisLetter.whiteBubbleSonar)
        {
            ResetWhiteBubbleSonarWithLetter(thisLetter);
        }
        thisLetter.whiteBubbleIndex = -1;
        thisLetter.whiteSonarIndex = -1;
        thisLetter.animator.SetBool("activate", false);
    }

    private void CheckIfGoldenWordStillCrafted(int[] usedGoldenIndexes)
    {
        // A letter with a golden code not used in this check is reset, which releases its sonar;
        // with no codes used at all, every golden letter is reset.
        for (int i = 0; i < letterScripts.Count; i++)
        {
            if (usedGoldenIndexes.Length > 0)
            {
                if (!UsedGoldenWordIndexesContains(letterScripts[i].goldenIndex, usedGoldenIndexes) && letterScripts[i].goldenIndex != -1)
                {
                    ResetGoldenLetter(letterScripts[i]);
                }
            }
            else if (letterScripts[i].goldenIndex != -1)
            {
                ResetGoldenLetter(letterScripts[i]);
            }
        }
    }

    private void CheckIfWhiteBubbleWordStillCrafted(int[] usedWhiteBubbleIndexes)
    {
        // Same rule for white bubble codes and sonars.
        for (int i = 0; i < letterScripts.Count; i++)
        {
            if (usedWhiteBubbleIndexes.Length > 0)
            {
                if (letterScripts[i].whiteBubbleIndex != -1 && !UsedWhiteBubbleWordIndexesContains(letterScripts[i].whiteBubbleIndex, usedWhiteBubbleIndexes))
                {
                    ResetWhiteBubbleLetter(letterScripts[i]);
                }
            }
            else if (letterScripts[i].whiteBubbleIndex != -1)
            {
                ResetWhiteBubbleLetter(letterScripts[i]);
            }
        }
    }

    #region EASTER EGGS
    private void PassEasterEggIndex(Letter[] wordLetters, int easterEggIndex)
    {
        // Stamps the easter egg code, already offset by kind, onto each letter.
        foreach (Letter l in wordLetters)
        {
            if (l.easterEggIndex != easterEggIndex)
            {
                l.easterEggIndex = easterEggIndex;
            }
        }
    }

    private IEnumerator EasterEggToJustWords(Letter[] wordLetters, int easterEggIndex)
    {
        // After 1.5 seconds, letters still carrying this easter egg code switch to the justWord
        // light. Letters whose code was cleared or replaced meanwhile are skipped, and every
        // letter's code is then cleared.
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < wordLetters.Length; i++)
        {
            if (wordLetters[i].easterEggIndex == easterEggIndex)
            {
                LightLetter(wordLetters[i], "justWord", i * lightLetterTimeOffset, 0);
                wordLetters[i].justWordsHorizontalIndex = easterEggIndex;
                wordLetters[i].letterBehaviour.GoToWordCraft(false);
            }

            wordLetters[i].easterEggIndex = -1;
            KeepJustWordsEffectLooping(wordLetters[i], false);
        }

        // One second later the shared flag drops and the letters leave the just word state.
        yield return new WaitForSeconds(1.0f);
        easterEggReactionsWordcrafting = false;
        for (int i = 0; i < wordLetters.Length; i++)
        {
            wordLetters[i].justWordsHorizontalIndex = -1;
            wordLetters[i].letterBehaviour.GoToJustWord(false);
        }
    }

    private float WordWidth(Letter[] letters)
    {
        // Width is the x gap between the end letters plus both end letters' half trigger widths: x
        // 2 and 5 with half sizes 0.5 give 3 + 0.5 + 0.5 = 4.
        float wordWidth = 0;
        Transform firstLetterTransform = letters[0].letterBehaviour.thisTransform;
        Transform lastLetterTransform = letters[letters.Length - 1].letterBehaviour.thisTransform;
        wordWidth = Mathf.Abs(lastLetterTransform.position.x - firstLetterTransform.position.x) + letters[0].triggersHalfSize[0].x + letters[letters.Length - 1].triggersHalfSize[0].x;
        return wordWidth;
    }

    private float WordHalfWidth(Letter[] letters)
    {
        return WordWidth(letters) / 2.0f;
    }

    private bool HeroIsBesidesWord(int hWcI)
    {
        // The hero must be within half the word width plus 5.5 of the center on x. For a word 4
        // wide centered at 3.5, that means hero x strictly between -4 and 11.
        return Mathf.Abs(myHeroController.thisTransform.position.x - WordCenter(hWcI).x) < (WordHalfWidth(horizontalWordsLetters[hWcI].ToArray()) + 5.5f);
    }

    private void EasterEggIsInAllowedWords(int hWcI)
    {
        // The flag is read before the caller may set it, so on the check where an egg first fires,
        // its letters join allowedWordsList only if another egg had already set the flag.
        if (easterEggReactionsWordcrafting)
        {
            allowedWordsList.Add(horizontalWordsLetters[hWcI].ToArray());
        }
    }

    private void CheckHeroEasterEggReactions(string word, int hWcI)
    {
        // Needs the word in the reaction list, the hero beside it, and the word not being run.
        if (heroEasterEggReactionsWords.Contains(word) && HeroIsBesidesWord(hWcI) && word != "run")
        {
            int easterEggIndex = heroEasterEggReactionsWords.IndexOf(word);

            EasterEggIsInAllowedWords(hWcI);

            // Plays once until the word disappears. It returns without flagging anything when no
            // hero easter egg handler exists.
            if (!heroEasterEggReactionsActivated[easterEggIndex])
            {
                if (World.myHeroEasterEggs == null)
                {
                    return;
                }
                World.myHeroEasterEggs.PlayReaction(easterEggIndex);
                heroEasterEggReactionsActivated[easterEggIndex] = true;
                easterEggReactionsWordcrafting = true;
                // The code on the letters is the plain reaction index.
                PassEasterEggIndex(horizontalWordsLetters[hWcI].ToArray(), easterEggIndex);
                AnimateLetters(horizontalWordsLetters[hWcI].ToArray(), "activate", 0, false);
                StartCoroutine(EasterEggToJustWords(horizontalWordsLetters[hWcI].ToArray(), easterEggIndex));
            }
        }
    }

    private void CheckHeroEasterEggTransforms(string word, int hWcI)
    {
        if (heroEasterEggTransformWords.Contains(word) && HeroIsBesidesWord(hWcI))
        {
            // Crafting hat beside the hero unlocks an achievement before any transform check.
            if (word == "hat")
            {
                TypomanAchievement.UnlockSuitUp();
            }

            int easterEggIndex = heroEasterEggTransformWords.IndexOf(word);

            EasterEggIsInAllowedWords(hWcI);

            // The stored word position is refreshed on every check when the handler tracks this
            // index.
            if (World.myHeroEasterEggs.wordPosition.ContainsKey(easterEggIndex))
            {
                World.myHeroEasterEggs.wordPosition[easterEggIndex] = WordCenter(hWcI);
            }

            // The hero transforms only when not already in this form; the letters get index + 20
            // as their code.
            if (World.myHeroEasterEggs.heroTransformsIndex != easterEggIndex)
            {
                heroEasterEggTransformationActivated[easterEggIndex] = true;
                World.myHeroEasterEggs.TransformHero(easterEggIndex);
                easterEggReactionsWordcrafting = true;
                PassEasterEggIndex(horizontalWordsLetters[hWcI].ToArray(), easterEggIndex + easterEggsHeroTransformsStartIndex);
                AnimateLetters(horizontalWordsLetters[hWcI].ToArray(), "activate", 0, false);
                StartCoroutine(EasterEggToJustWords(horizontalWordsLetters[hWcI].ToArray(), easterEggIndex + easterEggsHeroTransformsStartIndex));
            }
        }
    }

    private bool HeroHasToBeBesidesWord(string wordCraft)
    {
        bool nearHeroOnly = false;

        // Only urn requires the hero to be nearby.
        switch (wordCraft)
        {
            case "urn":
                nearHeroOnly = true;
                break;
        }

        return nearHeroOnly;
    }

    private bool InLieTutorialSegment()
    {
        return (Menu.chapterNumber == 2 && Menu.segmentNumber == 8);
    }

    private bool CheckEasterEggExceptions(string wordcraft)
    {
        // pen is ignored in chapter 2 segment 8; every other word passes.
        if(wordcraft == "pen" && InLieTutorialSegment())
        {
            return false;
        }
        return true;
    }

    

    private void CheckWorldEasterEggs(string wordcraft, int hWcI)
    {
        if (worldEasterEggWords.Contains(wordcraft) && CheckEasterEggExceptions(wordcraft))
        {
            // Proximity is only required for the words HeroHasToBeBesidesWord lists.
            if ((HeroHasToBeBesidesWord(wordcraft) && HeroIsBesidesWord(hWcI)) || !HeroHasToBeBesidesWord(wordcraft))
            {
                int easterEggIndex = worldEasterEggWords.IndexOf(wordcraft);

                EasterEggIsInAllowedWords(hWcI);

                if (worldEasterEggsScript.wordPosition.ContainsKey(easterEggIndex))
                {
                    worldEasterEggsScript.wordPosition[easterEggIndex] = WordCenter(hWcI);
                }

                // Fires once until the word is gone, with index + 40 as the letter code.
                if (!worldEasterEggsActive[easterEggIndex])
                {
                    worldEasterEggsScript.SwitchEasterEggs(easterEggIndex, horizontalWordsLetters[hWcI].ToArray());
                    worldEasterEggsActive[easterEggIndex] = true;
                    easterEggReactionsWordcrafting = true;
                    PassEasterEggIndex(horizontalWordsLetters[hWcI].ToArray(), easterEggIndex + worldEasterEggsStartIndex);
                    AnimateLetters(horizontalWordsLetters[hWcI].ToArray(), "activate", 0, false);
                    StartCoroutine(EasterEggToJustWords(horizontalWordsLetters[hWcI].ToArray(), easterEggIndex + worldEasterEggsStartIndex));
                }
            }
        }
    }

    private void CheckIfHeroEasterEggReactionWordStillCrafted()
    {
        // Clears a reaction's flag once its word is absent, so it can play again the next time the
        // word is formed.
        for (int i = 0; i < heroEasterEggReactionsActivated.Length; i++)
        {
            if (heroEasterEggReactionsActivated[i] && !horizontalWordCrafts.Contains(heroEasterEggReactionsWords[i]))
            {
                heroEasterEggReactionsActivated[i] = false;
            }
        }
    }

    private void CheckIfWorldEasterEggsStillCrafted()
    {
        // Clears a world egg once its word is absent and calls ResetEasterEggs for it.
        for (int i = 0; i < worldEasterEggsActive.Length; i++)
        {
            if (worldEasterEggsActive[i] && !horizontalWordCrafts.Contains(worldEasterEggWords[i]))
            {
                worldEasterEggsActive[i] = false;
                worldEasterEggsScript.ResetEasterEggs(i);
            }
        }
    }
    #endregion

    private bool NoLetterInWordIsLifted(int hWcI)
    {
        bool noLetterInWordIsLifted = true;

        for (int i = 0; i < horizontalWordsLetters[hWcI].Count; i++)
        {
            if (myHeroController && myHeroController.liftedLetter && World.letterLifted == myHeroController.liftedLetter.GetChild(0))
            {
                noLetterInWordIsLifted = false;
                break;
            }
        }

        return noLetterInWordIsLifted;
    }

    private void CheckAssetlessWordcraft()
    {
        // Per-check lists of the golden and white bubble codes in use; anything not listed is
        // released after the loop.
        List<int> usedGoldenIndexes = new List<int>();
        List<int> usedWhiteBubbleIndexes = new List<int>();

        for (int i = 0; i < horizontalWordCrafts.Count; i++)
        {
            // Transformer words (lie, rain, hate, doom, fear) go through their special handling on
            // every check while present.
            if (NoLetterInWordIsLifted(i) && TransformerWordcraft(horizontalWordCrafts[i]))
            {
                SwitchSpecialWordCrafts(horizontalWordCrafts[i], i);
            }

            CheckGoldenWordcrafts(horizontalWordCrafts[i], i, usedGoldenIndexes);
            CheckWhiteBubbleWordcrafts(horizontalWordCrafts[i], i, usedWhiteBubbleIndexes);

            CheckWorldEasterEggs(horizontalWordCrafts[i], i);

            // Hero easter eggs only fire while the hero is grounded.
            if (myHeroController && myHeroController.heroIsgrounded)
            {
                CheckHeroEasterEggReactions(horizontalWordCrafts[i], i);
                CheckHeroEasterEggTransforms(horizontalWordCrafts[i], i);
            }
        }

        // The releases run after all words are checked, so a code used by any word is kept.
        CheckIfGoldenWordStillCrafted(usedGoldenIndexes.ToArray());
        CheckIfWhiteBubbleWordStillCrafted(usedWhiteBubbleIndexes.ToArray());
        CheckIfHeroEasterEggReactionWordStillCrafted();
        CheckIfWorldEasterEggsStillCrafted();
    }

    //------------------------------------------------------------
    // Compares found Words with hitlist in scene
    //------------------------------------------------------------

    private void CompareWords()
    {
        // Fresh zero counts per asset on every check, read by
        // HorizontalWordCraftsMatchAllowedWords.
        wordcraftedCountForEveryAsset = new int[allowedWords.Count];

        // Asset-less word types are handled before the asset comparisons.
        CheckAssetlessWordcraft();

        // With no allowed words, every dictionary word is simply recorded; otherwise recording
        // happens inside the per-asset comparison.
        if (allowedWords.Count == 0)
        {
            for (int i = 0; i < horizontalWordCrafts.Count; i++)
            {
                if (mLexicon.Contains(horizontalWordCrafts[i]) && !wordsAlreadyCraftedInScene.ContainsKey(horizontalWordCrafts[i]))
                {
                    AddToCreatedWords(horizontalWordCrafts[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < allowedWords.Count; i++)
            {
                CompareAllowedHorizontalWords(i);
            }
        }

        // Just words are compared on every check, whether or not allowed words exist.
        for (int i = 0; i < justWords.Count; i++)
        {
            CompareHorizontalJustWords(i);
        }

        // Golden just word codes are cleared after all comparisons, apart from letters in monster
        // words.
        ResetGoldenJwIndexes();
        ResetWhiteBubbleJwIndexes();
    }

    //------------------------------------------------------------
    // Wordcraft Check triggered cyclic every 0.x seconds
    //------------------------------------------------------------    

    public void CheckWordCrafts()
    {
        // ensures game is running
        if (Time.timeScale == 0)
            return;

        // The keep-together list is rebuilt from scratch on each check, so a word stops being
        // pulled together as soon as it is no longer found.
        allowedWordsList = new List<Letter[]>();

        GetWords();
        CompareWords();

        // After the first full check, PlayWordCraftSound is allowed to play.
        if (!wordcraftCached)
        {
            wordcraftCached = true;
        }
    }

    private bool AllLettersConditionsApply(Letter[] letters)
    {
        // Letters are only pulled together when none is absoluteFixed, ungrounded, on crush ground
        // or parented away from its originalParent. Null letters are skipped.
        bool conditionsApply = true;

        foreach (Letter l in letters)
        {
            if (l && l.letterBehaviour)
            {
                if (l.letterBehaviour.absoluteFixed || !l.letterBehaviour.letterIsGrounded || l.letterBehaviour.groundType == "crush" ||
                    l.letterBehaviour.thisTransform.parent != l.letterBehaviour.originalParent)
                {
                    conditionsApply = false;
                    break;
                }
            }
        }

        return conditionsApply;
    }

    private void ActivateWCCollider(bool condition, Letter[] letters, int l)
    {

        if (condition)
        {
            // Enabling applies to inner letters always and to end letters only when they are
            // flagged activateWcCollider; in a 4-letter word, indexes 1 and 2 qualify. Disabling
            // applies to every letter.
            if(letters[l].letterBehaviour.activateWcCollider || (l != 0 && l != letters.Length - 1))
            {

                letters[l].letterBehaviour.ActivateWcCollider(true);
            }
        }
        else
        {
            letters[l].letterBehaviour.ActivateWcCollider(false);
        }
    }

    private void MakeKinematic(bool condition, Letter[] letters, int l)
    {
        // Never acts in chapter 3 segment 3.
        if (Menu.chapterNumber != 3 || (Menu.chapterNumber == 3 && Menu.segmentNumber != 3))
        {
            if (letters[l] && ((Rigidbody2D)letters[l].masterTransform.GetComponent<Rigidbody2D>()))
            {
                // Freezing is allowed only for letters bound to an asset or too far, or carrying a
                // golden or white bubble code; releasing only for letters without forceKinematic.
                if (condition && letters[l].horizontalWCToFarIndex != -1 ||
                    condition && letters[l].horizontalWCIndex != -1 ||
                    condition && letters[l].goldenIndex != -1 ||
                    condition && letters[l].whiteBubbleIndex != -1 ||
                    (!condition && !letters[l].letterBehaviour.forceKinematic))
                {
                    // On crush_ground, or when parented away from originalParent, a freeze request
                    // turns into a release.
                    if ((condition && letters[l].letterBehaviour.groundType == "crush_ground") ||
                        condition && letters[l].letterBehaviour.thisTransform.parent != letters[l].letterBehaviour.originalParent)
                    {
                        condition = !condition;
                    }

                    // Letters described as absolute_fixed are never switched here.
                    if (letters[l].specialDescription != "absolute_fixed")
                    {
                        Rigidbody2D body = letters[l].masterTransform.GetComponent<Rigidbody2D>();

                        // The body is only changed when its state differs, so the collider toggle
                        // happens once per switch.
                        if (body.isKinematic != condition)
                        {
                            body.isKinematic = condition;

                            if (condition)
                            {
                                body.velocity = Vector2.zero;
                                body.angularVelocity = 0;
                            }

                            ActivateWCCollider(condition, letters, l);

                            // Under the scrambler, a body just released is frozen again at once.
                            if ((!condition) && usingScrambler)
                            {
                                body.isKinematic = true;
                                body.velocity = Vector2.zero;
                                body.angularVelocity = 0;
                            }
                        }
                    }
                }
            }
        }
    }

    private IEnumerator MakeKinematicWithDelay(bool condition, Letter[] letters, int l, float waitTime)
    {
        // Waits, then applies MakeKinematic to letter l.
        yield return new WaitForSeconds(waitTime);
        MakeKinematic(condition, letters, l);
    }

    // kills physic stuff when a wordcraft activates
    private void KillKinematics(Letter[] letters)
    {
        // Makes every letter that has a body, apart from absolute_fixed ones, dynamic again.
        for (int l = 0; l < letters.Length; l++)
        {
            if (letters[l].specialDescription != "absolute_fixed" && (Rigidbody2D)letters[l].masterTransform.GetComponent<Rigidbody2D>())
            {
                letters[l].masterTransform.GetComponent<Rigidbody2D>().isKinematic = false;
            }
        }
    }

    private bool LetterHitWall(Letter letter, int rayDirection)
    {
        // Casts from the letter's position along +x (rayDirection 1) or -x (-1) against
        // World.staticWCGround. The length is half the first trigger's width minus its x offset,
        // so width 1.2 and offset 0.1 give 0.5.
        Vector2 origin = new Vector2(letter.thisTransform.position.x, letter.thisTransform.position.y);
        float collisionScope = letter.wcTriggers[0].size.x / 2.0f - letter.wcTriggers[0].offset.x;

        var leftCollider = Rays.CastRay(origin, origin + Vector2.right * (float)rayDirection, collisionScope, World.staticWCGround, true);

        if (leftCollider)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private float VerticalMiddle(Letter[] letters)
    {
        // Average y of the letters' master transforms.
        float vMiddle = 0;

        int maxLetters = letters.Length;

        for (int i = 0; i < maxLetters; i++)
        {
            if (letters[i].masterTransform)
            {
                vMiddle = vMiddle + letters[i].masterTransform.position.y;
            }
        }

        return vMiddle / maxLetters;
    }

    private bool HeroIsOnTopOfWc(Letter[] letters, Transform firstLetter, Transform lastLetter)
    {
        bool intersectsWC = false;

        // The rect runs from 0.2 inside the first letter's left trigger edge to 0.2 inside the
        // last letter's right edge, and from the letters' mean y up 1.6. Example: letters at x 2
        // and 5 with half size 0.5 give x from 1.7 to 5.3.
        float yOffset = 1.6f;
        float vMiddle = VerticalMiddle(letters);
        float xOffset = 0.2f;
        Rect onTopOfWCRect = new Rect(firstLetter.position.x - letters[0].triggersHalfSize[0].x + xOffset, vMiddle,
            Mathf.Abs(lastLetter.position.x - firstLetter.position.x) + letters[0].triggersHalfSize[0].x + letters[letters.Length - 1].triggersHalfSize[0].x - 2 * xOffset, yOffset);

        Vector3 heroPosition = new Vector2(World.hero.transform.position.x, World.hero.transform.position.y);
        if (onTopOfWCRect.Contains(heroPosition))
        {
            intersectsWC = true;
        }
        return intersectsWC;
    }

    //------------------------------------------------------------
    // Allowed words lerping
    //------------------------------------------------------------

    private void KeepAllowedWordsLettersTogether()
    {
        // loop all allowed words which are applied (allowedWordsList contais all arrays of wordcraftedAllowedWords
        for (int i = 0; i < allowedWordsList.Count; i++)
        {
            // Letters of each queued word are eased back into a touching chain every frame. This
            // is skipped when the conditions fail or an end letter is being touched or lifted.
            Letter[] letters = allowedWordsList[i];
            Transform firstLetter = letters[0].masterTransform;
            Transform lastLetter = letters[letters.Length - 1].masterTransform;

            if (AllLettersConditionsApply(letters) && firstLetter != World.letterBeingTouched && firstLetter != World.letterLifted && lastLetter != World.letterBeingTouched && lastLetter != World.letterLifted)
            {
                if (!World.playingIntro)
                {
                    if (World.hero)
                    {
                        // True when the hero stands in the band just above the word; in that case
                        // letters are frozen as they are pulled.
                        bool intersectsWC = HeroIsOnTopOfWc(letters, firstLetter, lastLetter);

                        // move left when hero is not on letter
                        if (((World.hero.transform.position.x < firstLetter.position.x || intersectsWC) && !LetterHitWall(letters[letters.Length - 1], 1)) ||
                            ((World.hero.transform.position.x > lastLetter.transform.position.x || intersectsWC) && LetterHitWall(letters[0], -1)))
                        {
                            // Chain anchored on the first letter. It is chosen when the hero is
                            // left of or on the word and the last letter has room on its right, or
                            // when the hero is right of or on it and the first letter is against a
                            // left wall.
                            for (int j = 0; j < letters.Length - 1; j++)
                            {
                                float previousLetterRight = letters[j].TriggerBound(0, "right");
                                float thisLetterLeft = letters[j + 1].TriggerBound(0, "left");
                                Vector3 nextLetterPosition = letters[j + 1].masterTransform.position;
                                // Example: previous right edge 5.0, this left edge 5.6 and x 6.0
                                // give x = 5.0 + 6.0 - 5.6 - 0.475 = 4.925, putting the left edge
                                // at 4.525, which is 0.475 inside the previous letter.
                                nextLetterPosition.x = previousLetterRight + nextLetterPosition.x - thisLetterLeft - allowedWordsLetterDistance;
                                letters[j + 1].masterTransform.position = Vector3.Lerp(letters[j + 1].masterTransform.position, nextLetterPosition, Time.deltaTime * distanceLerpSpeed);

                                if (intersectsWC)
                                {
                                    // scaleLetter letters are not frozen here. The last letter is
                                    // frozen when j reaches Length - 2, because the loop stops
                                    // before it.
                                    if (!letters[j].letterBehaviour.scaleLetter)
                                    {
                                        StartCoroutine(MakeKinematicWithDelay(true, letters, j, 0.1f));
                                    }

                                    if (j == letters.Length - 2)
                                    {
                                        StartCoroutine(MakeKinematicWithDelay(true, letters, j + 1, 0.1f));
                                    }
                                }
                                else
                                {
                                    // Without the hero on top, letter j is released at once.
                                    StartCoroutine(MakeKinematicWithDelay(false, letters, j, 0));
                                }
                            }
                        }
                        // move right when hero is not on letter
                        else if (((World.hero.transform.position.x > lastLetter.transform.position.x || intersectsWC) && !LetterHitWall(letters[0], -1)) ||
                            ((World.hero.transform.position.x < firstLetter.position.x || intersectsWC) && LetterHitWall(letters[letters.Length - 1], 1)))
                        {
                            // Mirror case anchored on the last letter: each earlier letter is
                            // pulled toward the one after it.
                            for (int j = letters.Length - 1; j > 0; j--)
                            {
                                float thisLetterLeft = letters[j].TriggerBound(0, "left");
                                float previousLetterRight = letters[j - 1].TriggerBound(0, "right");
                                Vector3 previousLetterPosition = letters[j - 1].masterTransform.position;
                                // Example: this left edge 5.0, previous right edge 4.2 and
                                // previous x 3.8 give 5.0 - 4.2 + 3.8 + 0.475 = 5.075, moving the
                                // right edge to 5.475, which is 0.475 past this letter's left
                                // edge.
                                previousLetterPosition.x = thisLetterLeft - previousLetterRight + previousLetterPosition.x + allowedWordsLetterDistance;
                                letters[j - 1].masterTransform.position = Vector3.Lerp(letters[j - 1].masterTransform.position, previousLetterPosition, Time.deltaTime * distanceLerpSpeed);

                                if (intersectsWC)
                                {
                                    if (!letters[j].letterBehaviour.scaleLetter)
                                    {
                                        StartCoroutine(MakeKinematicWithDelay(true, letters, j, 0.1f));
                                    }

                                    // Letter 0 is frozen when j reaches 1, because the loop stops
                                    // before it.
                                    if (j == 1)
                                    {
                                        StartCoroutine(MakeKinematicWithDelay(true, letters, j - 1, 0.1f));
                                    }
                                }
                                else
                                {
                                    StartCoroutine(MakeKinematicWithDelay(false, letters, j, 0));
                                }
                            }
                        }
                    }
                }
            }
            // if not all conditions apply reset wc letters
            else
            {
                // Conditions failed: every letter is released unless the hero is scrambling or the
                // scramble tutorial is showing.
                if (!HeroController.heroIsScrambling && !HeroController.showingScrambleTutorial)
                {
                    for (int j = 0; j < letters.Length; j++)
                    {
                        StartCoroutine(MakeKinematicWithDelay(false, letters, j, 0));
                    }
                }
            }
        }
    }

    //------------------------------------------------------------
    // Just words
    //------------------------------------------------------------

    public static void SwitchAllowedToJustWord(string word, string toWord, bool keepSwitchAfterDeath)
    {
        // word must be in allowedWords, because IndexOf returns -1 otherwise and the assignment
        // then throws.
        int index_jw = allowedWords.IndexOf(word);
        allowedWords[index_jw] = toWord;
        if (keepSwitchAfterDeath)
        {
            savedAllowedWords[index_jw] = toWord;
        }

        // Every hyphen part other than toWord becomes a just word with fresh flags, so switching
        // solid-heavy to solid adds heavy.
        string[] sub_words = word.Split('-');

        for (int i = 0; i < sub_words.Length; i++)
        {
            if (toWord != sub_words[i])
            {
                justWords.Add(sub_words[i]);
                justWordsCrafted.Add(false);
                justWordsActivated.Add(false);
            }
        }
    }

    public static void SwitchJustWordToAllowed(string word, string toWord, bool keepSwitchAfterDeath)
    {

        // Same precondition: word must be in allowedWords.
        int index_jw = allowedWords.IndexOf(word);
        allowedWords[index_jw] = toWord;
        // The asset is deactivated and its variant list cleared, so the next match rebinds from
        // the new allowed string.
        wcActivated[index_jw] = false;
        WordCraft.AssetScript(staticWCAssets[index_jw]).wordCraftWords = null;

        if (keepSwitchAfterDeath)
        {
            savedAllowedWords[index_jw] = toWord;
        }

        // Parts of the new word that were just words are removed together with their flags.
        string[] sub_words = toWord.Split('-');

        for (int i = 0; i < sub_words.Length; i++)
        {
            int justWordIndex = justWords.IndexOf(sub_words[i]);
            if (justWordIndex != -1)
            {
                justWords.RemoveAt(justWordIndex);
                justWordsCrafted.RemoveAt(justWordIndex);
                justWordsActivated.RemoveAt(justWordIndex);
            }
        }
    }

    public static void RemoveWcWordFromWc(string word)
    {
        // Moves the word from allowedWords into justWords with fresh false flags.
        justWords.Add(word);
        allowedWords.Remove(word);
        justWordsCrafted.Add(false);
        justWordsActivated.Add(false);
    }

    public static void RemoveFromJustWords(string word)
    {
        // word must be a just word, because IndexOf returns -1 otherwise and RemoveAt throws.
        int jwI = justWords.IndexOf(word);
        justWords.RemoveAt(jwI);
        justWordsCrafted.RemoveAt(jwI);
        justWordsActivated.RemoveAt(jwI);
    }

    public static void ResetAllowedWords()
    {
        // Rebuilds allowedWords entry by entry from savedAllowedWords.
        allowedWords = new List<string>();
        for (int i = 0; i < savedAllowedWords.Length; i++)
        {

            allowedWords.Add(savedAllowedWords[i]);
            if (justWords.Contains(savedAllowedWords[i]))
            {
                justWords.Remove(savedAllowedWords[i]);
            }
        }
    }

    public static bool OtherGoldenLightIntersects(Vector2 point)
    {
        // False while no other golden collider is set.
        return otherGoldenCollider != null && otherGoldenCollider.OverlapPoint(point);
    }

    public static bool GoldenLightIntersectsWithPoint(Vector2 point)
    {
        // check for golden colliders
        bool goldenLightIntersects = goldenSonarColliders.Any(goldenSonarCollider => goldenSonarCollider.enabled && goldenSonarCollider.OverlapPoint(point));
        // Any enabled pooled golden collider counts, as does the healing feather when one is set.
        return goldenLightIntersects || healingFeather != null && healingFeather.OverlapPoint(point);
    }

    public static bool GoldenLightIntersectsWithCollider(Collider2D collider)
    {
        // Tests only the center of the collider's bounds, not its whole area.
        return GoldenLightIntersectsWithPoint(collider.bounds.center);
    }

    public static bool WhiteBubblesIntersectWithCollider(Collider2D collider)
    {
        // Any enabled white bubble collider containing the center of the given collider's bounds
        // counts.
        bool isInBubble = whiteBubbleSonarColliders.Any(bubbleSonarCollider => bubbleSonarCollider.enabled && bubbleSonarCollider.OverlapPoint(collider.bounds.center));
        return isInBubble;
    }

    /// <summary>
    /// Raw letter transforms of the scene; Awake creates it empty, and each check re-sorts it into
    /// row order.
    /// </summary>
    public static List<Transform> segmentLetters = null;

    public static void BrakePushedWord()
    {
        // The word is found through the Letter among the children of the touched letter's parent.
        if (World.letterBeingTouched != null && World.letterBeingTouched.parent != null && World.letterBeingTouched.parent.GetComponentInChildren<Letter>() != null)
        {
            var hWci = World.letterBeingTouched.parent.GetComponentInChildren<Letter>().horizontalListIndex;

            // a letter that is not part of any word has no word to brake
            if (hWci < 0 || hWci >= horizontalWordsLetters.Count)
            {
                return;
            }

            // Stops horizontal motion for every letter in that word while keeping its vertical
            // velocity.
            for (int i = 0; i < horizontalWordsLetters[hWci].Count; i++)
            {
                Rigidbody2D myLetterBody = horizontalWordsLetters[hWci][i].letterBehaviour.thisRigisbody2D;
                myLetterBody.velocity = new Vector3(0, myLetterBody.velocity.y, 0);
            }
        }
    }
}
