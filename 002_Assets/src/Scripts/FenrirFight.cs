/*
 * Runs the Fenrir boss fight. On load it restores the memorized phase and either plays the intro
 * or goes straight to Begin, then drives Fenrir's animator, the gates, Garmr, the teleporters and
 * the recurring attack objects. Crafted words arrive through EnqueueWordType, and Update takes one
 * at a time and waits for OpenTubes before taking the next. GoToLetterAnimation then reacts to the
 * current word's type. Assigning Phase applies a phase's attacks, craft time, health bar and
 * animator state and memorizes it, and phase 4 ends the fight. The spawnsor's letters come from
 * three random golden words that avoid spelling an already used one.
 */
using System.Collections;
using myClasses;
using System.Collections.Generic;
using System.Linq;
using System;

using UnityEngine;

using UnityEngine.UI;

public class FenrirFight : MonoBehaviour, ReactToCinematic
{
    /// <summary>
    /// A crafted word and its category, queued by EnqueueWordType and read back through
    /// CurrentCraftedTeleportWord.
    /// </summary>
    public class CraftedTeleportWord
    {
        public string text;
        public WordType type;
    }
    /// <summary>
    /// GOLDEN and BAD get their own reactions in GoToLetterAnimation, while MONSTER and WRONG both
    /// take its default branch.
    /// </summary>
    public enum WordType { GOLDEN, BAD, MONSTER, WRONG }

	/// <summary>
	/// Overwritten in Awake by the latest instance, so other scripts reach the fight through
	/// PreviouslyCreatedInstance.
	/// </summary>
	private static FenrirFight previouslyCreatedInstance;

	/// <summary>
	/// Enables the debug keys in Update and the phase label in OnGUI.
	/// </summary>
	public bool testing = false;

    public HeroCinematicReactions startCinematicReactions;

    public FenrirPlatformLightningAttack fenrirPlatformLightningAttack;
    public FenrirSmashOrUndergroundAttack fenrirSmashOrUndergroundAttack;
    public TriggerFenrirAnimationAndNextEvent fenrirAgroAttack;
    public Animator fenrirCinematicAnimator;

    public MonsterAttacks monsterAttacks;
    public PlayerCreatesWord playerCreatesWord;

    public TriggerFenrirAnimationAndNextEvent fenrirDeactivateSpawnsorAttack;

    public TeleporterConfiguratorFenrir teleporterConfiguratorFenrirScript;

    public PlayShowdownCinematic playShowdownCinematic;

    public FenrirFightPhase phase1;
    public FenrirFightPhase phase2;
    public FenrirFightPhase phase3;

    public HealthBarController healthBar;

    public GameObject fenrir;
    public GarmrController myGarmrController;

    public GameObject gates;

    public EndFightMonster monster;

    /// <summary>
    /// Orthographic size chosen per aspect ratio in Begin, reapplied in OnHeroDied and used for the
    /// final zoom on 16:10 screens.
    /// </summary>
    public int cameraZoom;

    /// <summary>
    /// Filled in Awake with the four-character lines of the golden words resource, and used to
    /// refill World.bossFightGoldenWords.
    /// </summary>
    public string[] goldenWords; 

    public Intervall platformIntervall;
    
    /// <summary>
    /// Words waiting for the teleporter. Update removes at most one per frame, and only while
    /// teleportBlocked is false.
    /// </summary>
    private Queue<CraftedTeleportWord> detectedWordsQueue; 
    /// <summary>
    /// Set when Update takes a word and cleared only by OpenTubes, so each word's teleport sequence
    /// finishes before the next begins.
    /// </summary>
    private bool teleportBlocked;
    private CraftedTeleportWord currentCraftedTeleportWord;

    public UseMachine useMachine;
    private UseMachineConfiguration useMachineConfigurator;

    private Lever[] levers; 

    private Animator fenrirAnimator, gatesAnimator;
    public Animator ongineGate;

    public HeroController heroController;
    /// <summary>
    /// Previous-frame and current-frame alive states, so OnHeroDied fires once, on the frame
    /// HeroController.heroDied turns true.
    /// </summary>
    private bool heroWasAlive;
    private bool heroIsAlive;

    void Awake() 
	{ 
		previouslyCreatedInstance = this;
		
        goldenWords = GetWordsWithFourLettersFrom("GoldenWords/goldenWords");

        detectedWordsQueue = new Queue<CraftedTeleportWord>();

        // A memorized phase above 0 skips the intro and starts the fight at once. Phase 0 opens
        // the gates and freezes the fight objects for the cinematic.
        int phase = World.GetMemorizedPhase();
        if (phase > 0)
        {
            fenrirCinematicAnimator.SetTrigger("skip_intro");
            Begin();
        }

        else
        {
            // Begin has not run on this path yet, so the gates animator is fetched here for
            // OpenGates.
            gatesAnimator = gates.GetComponentInChildren<Animator>();
            OpenGates();
            FreezeUntilEndOfCinematic();
        }

        lastPhase = phase;
        // The setter does the phase setup. A memorized 0 makes it call Begin itself and continue
        // as phase 1.
        Phase = phase;
    }

    void Start()
    {
        GetUseMachine();
        StartCoroutine(SetSpawnsorAtStart());
        // The spawnsor's letters are configured only on the first Start that reaches the boss
        // fight. The World flag stops later Starts from repeating it.
        if (!World.bossFightReached)
        {
            ReconfigureUseMachine();
            World.bossFightReached = true;
        }
    }

    /// <summary>
    /// After a 0.05 s delay, the hero spawnsor is switched off from phase 2 on. Before that it is
    /// switched on and its timer is reset.
    /// </summary>
    private IEnumerator SetSpawnsorAtStart()
    {
        yield return new WaitForSeconds(0.05f);
        if(World.GetMemorizedPhase() > 1)
        {
            DeactivateSpawnsor();
        }
        else
        {
            useMachine.ActivateSpawnsor(true, false);
            useMachine.ResetTimer();
        }
    }

    public IEnumerator ActivateStartCinematicInSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        startCinematicReactions.Execute();
    }

    public static FenrirFight PreviouslyCreatedInstance
    {
        get
        {
            return previouslyCreatedInstance;
        }
    }

    void Update() 
    {
        // Debug keys: Y and X step the phase, and M, B, W and L enqueue a sample word of each
        // type. V marks a random golden word as used and rebuilds the spawnsor letters.
        if (testing)
        {
            if (Input.GetKeyDown(KeyCode.Y))
                Phase++;
            if (Input.GetKeyDown(KeyCode.X))
                Phase--;

            if (Input.GetKeyDown(KeyCode.M))
            {
                CraftedTeleportWord nextType = new CraftedTeleportWord();
                nextType.text = "doom";
                nextType.type = WordType.MONSTER;
                EnqueueWordType(nextType);
            }
            if (Input.GetKeyDown(KeyCode.B))
            {
                CraftedTeleportWord nextType = new CraftedTeleportWord();
                nextType.text = "dark";
                nextType.type = WordType.BAD;
                EnqueueWordType(nextType);
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                CraftedTeleportWord nextType = new CraftedTeleportWord();
                nextType.text = "fart";
                nextType.type = WordType.WRONG;
                EnqueueWordType(nextType);
            }
            if (Input.GetKeyDown(KeyCode.L))
            {
                CraftedTeleportWord nextType = new CraftedTeleportWord();
                nextType.text = "love";
                nextType.type = WordType.GOLDEN;
                EnqueueWordType(nextType);
            }
            if (Input.GetKeyDown(KeyCode.V))
            {
                string word = World.bossFightGoldenWords.RandomElement();
                World.bossFightGoldenWords.Remove(word);
                World.bossFightUsedGoldenWords.Add(word);
                ReconfigureUseMachine();
            }

        }
        
		// Taking a word blocks further ones until OpenTubes, and Fenrir's teleportStarted trigger
		// follows one second later.
		if(detectedWordsQueue.Count() != 0 && !teleportBlocked)
		{
            StartCoroutine(SetFenrirTriggerInSeconds(1f, "teleportStarted"));

            currentCraftedTeleportWord = DequeueWordType();
            teleporterConfiguratorFenrirScript.SetWordColor(currentCraftedTeleportWord.type);

            teleportBlocked = true;
        }

        // Both flags start false, so a hero already dead on the first frame does not trigger
        // OnHeroDied.
        heroWasAlive = heroIsAlive;
        heroIsAlive = !HeroController.heroDied;
        if (heroWasAlive && !heroIsAlive)
            OnHeroDied();
    }

    public string[] GoldenWords
    {
        get
        {
            // Each call copies WordCraft's list into a new array.
            return WordCraft.goldenWords.ToArray();
        }
    }

    public string[] BadWords
    {
        get
        {
            return WordCraft.badWords.ToArray();
        }
    }

    public bool SpawnsorIsActivated
    {
        get
        {
            return useMachine.IsActivated;
        }
    }

    public void EnqueueWordType(CraftedTeleportWord wordType)
	{
		detectedWordsQueue.Enqueue(wordType);
	}
	
	public CraftedTeleportWord DequeueWordType()
	{
		return detectedWordsQueue.Dequeue();
	}

    public CraftedTeleportWord CurrentCraftedTeleportWord
    {
        get
        {
            return currentCraftedTeleportWord;
        }
    }

    public int phase;
    public int lastPhase;
    public int Phase
    {
        get
        {
            return phase;
        }
        // Example: setting 2 applies phase2's attack flags, sets the animator's fightPhase to 2,
        // memorizes 2, takes timeToCraftWordInPhase[1] and shows health 2. Setting 4 calls
        // OnPlayerWon and skips the craft time.
        set
        {
            phase = value;
            if(phase == 0)
            {
              // Begin also fetches fenrirAnimator, which SetFightPhase below needs.
              Begin();
              phase = 1;
            }
            if (phase == 1)
                OnPhase(phase1);
            if (phase == 2)
                OnPhase(phase2);
            if (phase == 3)
                OnPhase(phase3);
            if (phase == 4)
                OnPlayerWon();
            if (phase > 0)
                SetFightPhase(phase);

            displayPhase = "Phase: " + phase;

            World.MemorizePhase(phase);
            if (phase > 0 && phase < 4)
                playerCreatesWord.timeToCreateWord = playerCreatesWord.timeToCraftWordInPhase[phase - 1];

            healthBar.SetHealth(phase);
        }
    }

    private void OnPhase(FenrirFightPhase myPhase)
    {
        // Copies the phase's three monster attack flags, then makes sure the spawnsor machine is
        // known.
        monsterAttacks.doomEnabled = myPhase.doomEnabled;
        monsterAttacks.hateEnabled = myPhase.hateEnabled;
        monsterAttacks.fearEnabled = myPhase.fearEnabled;

        GetUseMachine();
    }

    /// <summary>
    /// Marks the fight as won, raises the music and unlocks the mini games when a Menu exists, plus
    /// the chapter achievement. It zooms the camera only on 16:10 screens and starts the showdown
    /// cinematic 0.5 s later.
    /// </summary>
    private void OnPlayerWon()
    {
        World.bossFightWon = true;

        Menu.MusicVolumeUp(false, 10f);
        var menu = Menu.Instance;
        if (menu != null)
        {
            menu.unlockMiniGames();
        }

        TypomanAchievement.UnlockChapter3();


        Debug.Log("Adjusting final Camera Zoom to aspect ratio");

        if (AspectUtility.IsAspect_16_10())
        {
            CameraFollow.GetInstance().ZoomToInTime(cameraZoom, 0.5f);
        }

        playShowdownCinematic.AdjustIntimeZoomToAspectRatio();

        StartCoroutine(Wait.CallMethod(0.5f, () => playShowdownCinematic.ExecuteAfterFight()));

    }

    /// <summary>
    /// Switches off the recurring attacks, the teleporter configurator with its four teleporters,
    /// and Garmr. Begin switches them all back on.
    /// </summary>
    private void FreezeUntilEndOfCinematic()
    {
        DeactivateRecurringEvents();

        teleporterConfiguratorFenrirScript.gameObject.SetActive(false);
        teleporterConfiguratorFenrirScript.firstTeleporter.gameObject.SetActive(false);
        teleporterConfiguratorFenrirScript.secondTeleporter.gameObject.SetActive(false);
        teleporterConfiguratorFenrirScript.thirdTeleporter.gameObject.SetActive(false);
        teleporterConfiguratorFenrirScript.forthTeleporter.gameObject.SetActive(false);

        myGarmrController.GarmrActive(false);
    }

    /// <summary>
    /// The six recurring attack and word-crafting objects are always enabled or disabled together.
    /// </summary>
    private void SetActiveRecurringEvents(bool condition)
    {
        fenrirPlatformLightningAttack.gameObject.SetActive(condition);
        fenrirSmashOrUndergroundAttack.gameObject.SetActive(condition);
        fenrirAgroAttack.gameObject.SetActive(condition);
        monsterAttacks.gameObject.SetActive(condition);
        playerCreatesWord.gameObject.SetActive(condition);
        fenrirDeactivateSpawnsorAttack.gameObject.SetActive(condition);
    }
    public void ActivateRecurringEvents()
    {
        SetActiveRecurringEvents(true);
    }

    public void DeactivateRecurringEvents()
    {
        SetActiveRecurringEvents(false);
    }

    /// <summary>
    /// Stops boss-fight letter spawning, hands the configurator a new letter set and lets its
    /// coroutine rebuild the machine. useMachineConfigurator is only set by GetUseMachine's lookup
    /// branch.
    /// </summary>
    public void ReconfigureUseMachine()
    {
        useMachine.SetBossFightSpawningLetters(false);
        useMachineConfigurator.allowedWords = GetLettersForSpawnsor();
        StartCoroutine(useMachineConfigurator.ReconfigureUseMachine(useMachine));
    }

    public void GetUseMachine()
    {
        // The machine is found by tag and linked back to this fight only when none is assigned,
        // and the configurator is fetched in the same branch.
        if (useMachine == null)
        {
            useMachine = GameObject.FindGameObjectWithTag("boss_fight_spawnsor_hero").GetComponent<UseMachine>();
            useMachine.fenrirFightScript = this;
            useMachineConfigurator = FindObjectOfType<UseMachineConfiguration>();
        }
    }

    public void Begin()
    {
        // Zoom is 20 on 2:1 screens and 30 on every other aspect.
        if (AspectUtility.IsAspect_16_10())
        {
            cameraZoom = 30;

        }
        else if (AspectUtility.Is2to1Aspect())
        {
            cameraZoom = 20;

        }
        else if (AspectUtility.IsTabletAspect())
        {
            cameraZoom = 30;

        }
        else
        {
            cameraZoom = 30;

        }

        Camera.main.orthographicSize = cameraZoom;
        heroController = World.myHeroController;
        heroController.BlockHorizontalMovement(false, false, false);

        fenrirAnimator = fenrir.GetComponentInChildren<Animator>();
        gatesAnimator = gates.GetComponentInChildren<Animator>();    
        
        // In phases 0 and 1, Fenrir starts active with the gates open. From phase 2 on he starts
        // inactive, the engine gate and gates close, and Garmr throws bombs at once.
        if(World.GetMemorizedPhase() < 2)
        {   
            fenrirAnimator.SetTrigger("start");
            OpenGates();
        }
        else 
        {
            fenrirAnimator.SetTrigger("start_inactive");
            ongineGate.SetTrigger("closed");
            StartCoroutine(myGarmrController.ThrowBombs(seconds:0));
            CloseGates();
        }

        healthBar.EnableHealthBar(true);

        myGarmrController.GarmrActive(true);
        ActivateRecurringEvents();
        teleporterConfiguratorFenrirScript.gameObject.SetActive(true);
        // The four teleporters are activated at the end of this frame, and EnableTeleporters waits
        // for a further end of frame. This makes the configurator and its teleporter objects
        // active before they are enabled.
        StartCoroutine(Wait.CallMethodAtEndFrame(() =>
        {
                teleporterConfiguratorFenrirScript.firstTeleporter.gameObject.SetActive(true);
                teleporterConfiguratorFenrirScript.secondTeleporter.gameObject.SetActive(true);
                teleporterConfiguratorFenrirScript.thirdTeleporter.gameObject.SetActive(true);
                teleporterConfiguratorFenrirScript.forthTeleporter.gameObject.SetActive(true);

                StartCoroutine(Wait.CallMethodAtEndFrame(() =>
                    teleporterConfiguratorFenrirScript.EnableTeleporters(true)));
            }));
    }

    string displayPhase;
    void OnGUI() 
    { 
        if(testing)
            GUI.Label(new Rect(10, 10, 100, 100), displayPhase);
    }

    /// <summary>
    /// Splits the resource text on newline characters and keeps only entries exactly four
    /// characters long.
    /// </summary>
    private string[] GetWordsWithFourLettersFrom(string path)
    {
        TextAsset badWordsFile = Resources.Load<TextAsset>(path);
        return badWordsFile.text.Split('\n').Where(word => word.Length == 4).ToArray();
    }

    /// <summary>
    /// Restores the camera zoom and reapplies the memorized phase through the setter, which resets
    /// that phase's attacks, craft time and health bar.
    /// </summary>
    private void OnHeroDied() 
    {
        Camera.main.orthographicSize = cameraZoom;
        Phase = World.GetMemorizedPhase();
    }
    /// <summary>
    /// Releases the block set in Update so the next queued word can be taken.
    /// </summary>
    public void OpenTubes()
    {
        teleportBlocked = false;
    }

    public void DeactivateSpawnsor()
    {
        StartCoroutine(useMachine.display.CancelDisplayUse(false));
        useMachine.ActivateSpawnsor(false, true);
    }

    /// <summary>
    /// True if any used golden word has at least four letter positions found among the unique
    /// letters of the given words. Example: used word love against lava and over gives letters
    /// lavoer, and l, o, v and e each count, reaching 4. The break leaves only the inner loop, and
    /// result stays true.
    /// </summary>
    private bool CandidateLettersFormUsedWords(string[] actualWords)
    {
        bool result = false;

		if (World.bossFightUsedGoldenWords.Count > 0)
        {
            string lettersString = StringManager.GetWord(actualWords);
            lettersString = StringManager.GetUniqueLettersFromWords(lettersString);

            for (int i = 0; i < World.bossFightUsedGoldenWords.Count; i++)
            {
                string usedWord = World.bossFightUsedGoldenWords[i];

                int lettersOfusedWordInLettersString = 0;

                for (int j = 0; j < usedWord.Length; j++)
                {
                    if (lettersString.Contains(usedWord[j]))
                    {
                        lettersOfusedWordInLettersString += 1;
                        if (lettersOfusedWordInLettersString == 4)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
        }

        return result;
    }

    private string GetLettersForSpawnsor()
    {
        List<string> candidateGoldenWords = new List<string>();

        // Refills the pool from goldenWords and clears the used list when there is no pool or
        // fewer than 8 words remain.
        if (World.bossFightGoldenWords == null || (World.bossFightGoldenWords != null && World.bossFightGoldenWords.Count < 8))
        {
            candidateGoldenWords = new List<string>(goldenWords.ToList());
            World.bossFightUsedGoldenWords = new List<string>();
            World.bossFightGoldenWords = new List<string>(candidateGoldenWords);
        }
        else
        {
            candidateGoldenWords = new List<string>(World.bossFightGoldenWords);
        }

        List<string> firstCandidateWords = new List<string>();

        // Draws three words, removing each from the local pool while more than one remains. If the
        // words so far could spell a used golden word and the draw left the pool, that word is
        // dropped and redrawn. When only one word is left, it is kept.
        for (int i = 0; i < 3; i++)
        {
            string wordInFirstPos = candidateGoldenWords.RandomElement();
            firstCandidateWords.Add(wordInFirstPos);

            if (candidateGoldenWords.Count > 1)
            {
                candidateGoldenWords.Remove(wordInFirstPos);
            }

            if (CandidateLettersFormUsedWords(firstCandidateWords.ToArray()) && !candidateGoldenWords.Contains(wordInFirstPos))
            {
                firstCandidateWords.Remove(wordInFirstPos);
                i -= 1;
            }
        }
        // The spawnsor receives the unique letters of the three chosen words.
        string actualLetters = StringManager.GetUniqueLettersFromWords(firstCandidateWords[0] + firstCandidateWords[1] + firstCandidateWords[2]);
        
        return actualLetters;
    }

    public void GoToLetterAnimation()
    {
        // Clears any pending agro trigger and cancels the automatic phase advance before reacting
        // to the word taken in Update.
        fenrirAnimator.ResetTrigger("agroAttack");
        playerCreatesWord.CancelGoToNextPhaseAutomatically();
        switch (currentCraftedTeleportWord.type)
        {
            // Golden words appear on the teleporter with the gold absorption, and letters are
            // thrown after 7 s. Bad words go to the monster attacks with bombs after 4 s, and the
            // achievement unlocks when the hero's spawnsor produced them. Other types use the
            // wrong animation, with letters after 3 s.
            case WordType.GOLDEN:
                teleporterConfiguratorFenrirScript.SetWordText(currentCraftedTeleportWord.text);
                SetFenrirTrigger("letter_absorbtion_gold");
                monsterAttacks.ThrowLettersInSeconds(7.0f);
                break;

            case WordType.BAD:
                monsterAttacks.SetWordText(currentCraftedTeleportWord.text);
                SetFenrirTrigger("letter_absorbtion_monster");
                StartCoroutine(myGarmrController.ThrowBombs(seconds: 4));

                if (activeSpawnsorType == activeSpawnsorTypes.HERO)
                    TypomanAchievement.UnlockHypocrite();

                break;

            default:
                teleporterConfiguratorFenrirScript.SetWordText(currentCraftedTeleportWord.text);
                SetFenrirTrigger("letter_absorbtion_wrong");
                monsterAttacks.ThrowLettersInSeconds(3.0f);
                break;
        }
    }

    /// <summary>
    /// Shakes the camera but kills the hero only if grounded at that moment, so a hero in the air
    /// survives the wave.
    /// </summary>
    public void StartDeathWave()
    {
        MainCamera.ShakeCamera(0.05f, 0.001f);
        if (heroController.heroIsgrounded)
        {
            HeroController.heroDied = true;
            StartCoroutine(heroController.KillHero("spikes_death", 5, 1f, 0, 0, 1.4f, true));
        }
    }

    /// <summary>
    /// Copies the sprite of each of the three named child renderers, and each child must exist on
    /// both letter objects.
    /// </summary>
    public void CopyLetterSprites(GameObject from, GameObject to)
    {
        SpriteRenderer originalSR = GetLetterSpriteRenderer(from, "letter_sprite");
        SpriteRenderer targetSR = GetLetterSpriteRenderer(to, "letter_sprite");
        targetSR.sprite = originalSR.sprite;

        originalSR = GetLetterSpriteRenderer(from, "letter_glow");
        targetSR = GetLetterSpriteRenderer(to, "letter_glow");
        targetSR.sprite = originalSR.sprite;
        
        originalSR = GetLetterSpriteRenderer(from, "letter_blur");
        targetSR = GetLetterSpriteRenderer(to, "letter_blur");
        targetSR.sprite = originalSR.sprite;
    }

    private SpriteRenderer GetLetterSpriteRenderer(GameObject letterObject, string name)
    {
        return letterObject.transform.FindChild(name).GetComponent<SpriteRenderer>();
    }

    private IEnumerator SetFenrirTriggerInSeconds(float seconds, string trigger)
     {
         yield return new WaitForSeconds (seconds);         
         SetFenrirTrigger(trigger);
     }

    public void SetFenrirTrigger(string trigger)
    {
        fenrirAnimator.SetTrigger(trigger);
    }

    public void SetFenrirBoolTrue(string boolean)
    {
        fenrirAnimator.SetBool(boolean, true);
    }

    public void SetFenrirBoolFalse(string boolean)
    {
        fenrirAnimator.SetBool(boolean, false);
    }

    public void SetFenrirPower(int power)
    {
        fenrirAnimator.SetInteger("fenrirPower", power);
    }

    public void SetFightPhase(int phaseNumber)
    {
        fenrirAnimator.SetInteger("fightPhase", phaseNumber);
    }

    public void ActivateRightHandForLightAttack()
    {
        SetFenrirBoolTrue("attackLight");
    }

    public void DeactivateRightHandForLightAttack()
    {
        SetFenrirBoolFalse("attackLight");
    }

    /// <summary>
    /// Records whose spawnsor produced the current letters. GarmrController sets GARMR, and
    /// GoToLetterAnimation checks for HERO.
    /// </summary>
    public enum activeSpawnsorTypes { HERO, GARMR }
    public activeSpawnsorTypes activeSpawnsorType;

    public void SetFenrirSpawnsorActive(bool condition)
    {
        fenrirAnimator.SetBool("spawnsor_active", condition);
    }

    public void ActivateHeroSpawnsor()
    {
        useMachine.ActivateSpawnsor(true, true);
    }

    /// <summary>
    /// Closes the gates and also sets keep_closed_forever on their animator.
    /// </summary>
    public void CloseGatesForever()
    {
        CloseGates();
        gatesAnimator.SetBool("keep_closed_forever", true);
    }

    public void OpenGates()
    {
        gatesAnimator.SetBool("open", true);
    }

    public void CloseGates()
    {
        gatesAnimator.SetBool("open", false);
    }

    /// <summary>
    /// Hides Garmr when a cinematic starts.
    /// </summary>
    public void OnStartCinematic()
    {
        myGarmrController.GarmrActive(false);
    }
}
