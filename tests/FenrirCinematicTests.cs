/*
 * Builds small Unity scenes in code and drives them through the test engine to check the Fenrir
 * boss fight, its word tubes and attack chain, and the cinematics that end a chapter. The helpers
 * build on each other. Make, Child and Part create named objects with components, MakeMenu saves a
 * game and builds the menu and HUD, and EnterBossFight registers the letter prefabs and a scene
 * whose load callback runs BuildArena. Tests then send the messages the animations would send,
 * advance time with Engine.RunFrames or Engine.RunSeconds, and assert on animator parameters,
 * World statics and the saved game. Most tests end by checking that Engine.Exceptions is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static LevelScene;

// The Fenrir boss fight and its word tubes; cinematics and chapter end.
public class FenrirCinematicTests : GameTest
{
    /// <summary>
    /// EnterBossFight registers the arena under this index and asserts that loading through the
    /// menu lands on it.
    /// </summary>
    const int BossFightScene = 4; // chapter 3 is scene chapter + 1

    // ---- scene building ----

    static Transform Child(GameObject parent, string name, params Type[] types)
    {
        // Creates the object through Make with the given component types and hangs it under the
        // parent. The transform is returned so calls can be nested, as in Child(Child(go,
        // "a").gameObject, "b").
        var go = Make(name, types);
        // Passing false keeps the local values Make gave, so the child sits at the parent's origin
        // instead of keeping a world position of its own.
        go.transform.SetParent(parent.transform, false);
        return go.transform;
    }

    static T Part<T>(Transform parent, string name, params Type[] more) where T : Component
    {
        // Like Child, but it returns a component of type T. If T is among the extra types, Make
        // has already added it and it is fetched rather than added a second time. Otherwise it is
        // added here, as for Part<UseMachine>(parent, name, typeof(Animator)).
        var go = Make(name, more);
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static T Area<T>(string name, Vector3 position) where T : Component
    {
        // A 2 by 2 trigger box centred on the position, so it reaches one unit each way. A hero
        // built at the same point starts inside it, and moving him to x 10 takes him out, which
        // the trigger tests use to enter and leave.
        var go = Make(name, typeof(BoxCollider2D), typeof(T));
        go.transform.position = position;
        var box = go.GetComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(2, 2);
        return go.GetComponent<T>();
    }

    // The hero as World spawns it (and a main camera if the scene has none), with what HeroController wakes with.
    // Its own control loop (Start/Update: input, grounding, death) stays off: that is the hero's job, not these.
    static HeroController MakeHero(Vector3 position)
    {
        // A camera is made only when no camera tagged MainCamera exists yet, so scenes that build
        // their own follow camera keep it.
        if (Camera.main == null) Make("main_camera", typeof(Camera), typeof(AudioListener)).tag = "MainCamera";
        var hero = new GameObject("hero");
        // The hero stays inactive while his children and fields are wired. His components wake
        // only at SetActive(true) below, with every reference already set.
        hero.SetActive(false);
        hero.tag = "Player";
        hero.transform.position = position;
        // With gravity off and the control loop disabled, the hero stays exactly where a test puts
        // him.
        hero.AddComponent<Rigidbody2D>().gravityScale = 0;
        hero.AddComponent<CircleCollider2D>();
        hero.AddComponent<CircleCollider2D>();
        hero.AddComponent<BoxCollider2D>();
        var hc = hero.AddComponent<HeroController>();
        hc.enabled = false;
        hc.heroTop = Child(hero, "top");
        hc.heroBottom = Child(hero, "bottom");
        hc.heroHead = Child(hero, "head", typeof(CircleCollider2D));
        hc.headSprite = Child(hero, "head_sprite");
        hc.animator = Child(hero, "hero_sprites", typeof(Animator)).GetComponent<Animator>();
        hc.allGroundChecks = new[] { Child(hero, "g0"), Child(hero, "g1"), Child(hero, "g2") };
        hc.buttonXTransform = Child(hero, "buttonX");
        // The buttonX marker gets a sprite renderer child of its own.
        Child(hc.buttonXTransform.gameObject, "sprite", typeof(SpriteRenderer));
        hc.footprintsLeft = Make("footprints_left", typeof(ParticleSystem));
        hc.footprintsRight = Make("footprints_right", typeof(ParticleSystem));
        hero.SetActive(true);
        // Both World statics point at this hero, so the level's components that look him up find
        // him, and a later MakeHero call replaces them.
        World.hero = hero;
        World.myHeroController = hc;
        return hc;
    }

    // The menu scene with the HUD's chapter result panel and demo end panel, on a saved game in the given chapter.
    static Menu MakeMenu(int savedChapter)
    {
        // The saved game is written before the menu is built, so the menu starts from it. For a
        // saved chapter of 3, achievedSegments becomes 30.
        PlayerPrefs.SetInt("chapter", savedChapter);
        PlayerPrefs.SetInt("segment", 3);
        PlayerPrefs.SetInt("achievedSegments", 10 * savedChapter);
        PlayerPrefs.Save();
        Menu menu = MenuScene.Build();
        ChapterResultPanel result = MobileManager.Instance.GetComponent<ChapterResultPanel>();
        // The result panel and its three texts are built inactive; tests read activeSelf and
        // chapterText to see whether the chapter's result was shown.
        result.resultPanel = Child(result.gameObject, "ResultPanel").gameObject;
        result.resultPanel.SetActive(false);
        result.chapterText = Child(result.resultPanel, "Chapter", typeof(Text)).GetComponent<Text>();
        result.quotationsText = Child(result.resultPanel, "Quotations", typeof(Text)).GetComponent<Text>();
        result.deathsText = Child(result.resultPanel, "Deaths", typeof(Text)).GetComponent<Text>();
        // The demo end panel also starts hidden; the demo test expects it to show only in the demo
        // version.
        MobileManager.Instance.demoEndPanel = Child(MobileManager.Instance.gameObject, "DemoEndPanel").gameObject;
        MobileManager.Instance.demoEndPanel.SetActive(false);
        MobileManager.Instance.menuButton = Child(MobileManager.Instance.gameObject, "MenuButton", typeof(Image)).GetComponent<Image>();
        UnityEngine.Object.DontDestroyOnLoad(MobileManager.Instance.gameObject); // the HUD lives on into the chapter
        // A few frames let the menu and the HUD run before the test acts on them.
        Engine.RunFrames(3);
        return menu;
    }

    // A letter as its prefab is built: the master letter (body, animator, behaviour, sprites) and its word-craft trigger.
    static void RegisterLetterPrefab(char letter)
    {
        // The prefab root carries a LetterChilds component that points at two children: the master
        // letter, which has a body and is tagged "letter", and the trigger, whose Letter component
        // holds the character. Tests read that character back through triggerLetter.
        GameObject root = HostAssets.NewPrefab("letter_" + letter);
        root.AddComponent<InstantiationValuesManager>();
        LetterChilds childs = root.AddComponent<LetterChilds>();
        GameObject master = new GameObject("01_letter_" + letter, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(OriginalValues));
        master.tag = "letter";
        master.transform.SetParent(root.transform);
        // The box is 1.2 by 1.5 and shifted up by 0.75, half its height, so it spans y 0 to 1.5
        // above the pivot. The letter stands on its origin, and the trigger below uses the same
        // shape.
        master.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.5f);
        master.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0.75f);
        foreach (string sprite in new[] { "letter_sprite", "letter_glow", "letter_blur" })
            Child(master, sprite, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Sprite.Create(null, new Rect(), Vector2.zero);
        master.AddComponent<LetterBehaviour>();
        Transform trigger = Child(root, "02_letterTrigger", typeof(BoxCollider2D));
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        trigger.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.5f);
        trigger.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0.75f);
        // The character is stored as a one-character string, the same form World.letterPrefabs is
        // indexed by in DropIntoTubes.
        Letter letterScript = trigger.gameObject.AddComponent<Letter>();
        letterScript.thisLetter = letter.ToString();
        letterScript.masterTransform = master.transform;
        childs.masterLetter = master.transform;
        childs.triggerLetter = trigger;
        // The path ends in the letter, so each of the 26 calls from EnterBossFight registers under
        // its own key.
        HostAssets.Register("Prefabs/Letters/letter_" + letter, root);

        // the display's letter plate (word-scrambler letter) and the sign's Georgia letter
        HostAssets.Register("Prefabs/Scramble_Letters/Scramble_" + letter, ScrambleLetterPrefab(letter.ToString()));
        // Each letter's sprite goes under the shared "Sprites/letterset" path and differs from the
        // others only by its name, "letterset_Georgia_" plus the letter.
        Sprite georgia = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        georgia.name = "letterset_Georgia_" + letter;
        HostAssets.Register("Sprites/letterset", georgia);
    }

    /// <summary>
    /// Layer 8 is named "ground" in LevelWorld, and its mask is 1 &lt;&lt; 8, which is 256.
    /// </summary>
    const int GroundLayer = 8;

    // What the level's World holds for these jobs: World (its segment loop not run), word craft, the level's bounds,
    // the audio mixer, the input reader and the ground under the tubes.
    static void LevelWorld(params GameObject[] spawnObjects)
    {
        // The sonars, the mixer and the input reader are made before World wakes, so they already
        // exist when it does.
        RegisterSonars();
        LevelAudioMixer();
        Make("input", typeof(MyInput));
        Layers.Define(GroundLayer, "ground");
        GameObject go = new GameObject("World");
        // World is built inactive and then disabled, so its own update never runs. Its Awake still
        // runs when the object is activated below.
        go.SetActive(false);
        go.tag = "world";
        World world = go.AddComponent<World>();
        world.enabled = false;
        world.groundLayer = 1 << GroundLayer;
        world.justGround = 1 << GroundLayer;
        world.spawnObjects = spawnObjects;
        // One empty prefab slot for each spawn object, so both arrays have the same length.
        world.spawnPrefabs = new GameObject[spawnObjects.Length];
        world.spawnParent = go.transform;
        Child(go, "WordCraft_Sonar_Collider", typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().isTrigger = true;
        Transform bounds = Child(go, "level boundaries");
        // The level bounds run from -100 to 100 on both axes. Everything the tests place, such as
        // the hero at (-20, 10) and the phase spawn point at (40, 5), lies inside them.
        Intervall area = Span(bounds, "area", -100, 100, -100, 100);
        bounds.gameObject.AddComponent<LevelBoundaries>().area = area;
        go.AddComponent<WordCraft>();
        go.SetActive(true);
        GameObject ground = Make("ground", typeof(BoxCollider2D));
        ground.tag = "ground";
        ground.layer = GroundLayer;
        // The ground is 60 wide and 1 high, centred at (5, -0.5). It spans x -25 to 35 with its
        // top at y 0, which is the floor the tubes at x 0 to 9 stand on.
        ground.GetComponent<BoxCollider2D>().size = new Vector2(60, 1);
        ground.transform.position = new Vector3(5, -0.5f, 0);
    }

    static UseMachine Spawnsor(Transform parent, string name, string tag, UseMachine.MachineType type)
    {
        // Builds a use machine with its timer and teleporter animators, a touch area, a nested
        // display animation and four teleport positions. Callers pick its tag and machine type,
        // and the Garmr test later finds its spawnsor by that tag.
        UseMachine machine = Part<UseMachine>(parent, name, typeof(Animator));
        machine.tag = tag;
        machine.machineType = type;
        machine.instantiationStrings = new List<string>();
        machine.timer = Part<Animator>(machine.transform, "timer_animation");
        machine.teleporterSpawnsor = Part<Animator>(machine.transform, "teleporter_spawnsor");
        Part<TouchButtonWorld>(machine.transform, "TouchArea");
        Child(Child(machine.gameObject, "spawnsor_animation").gameObject, "display_animation");
        machine.teleportPositions = new Transform[4];
        // The positions are named teleport_position_0 to 3; the Garmr test adds a CurvePositions
        // component to each one.
        for (int i = 0; i < 4; i++) machine.teleportPositions[i] = Child(machine.gameObject, "teleport_position_" + i);
        return machine;
    }

    // The display camera's screen, as DisplayCamera reads its children (the timer is child 7).
    static void DisplayCameraObject()
    {
        var go = Make("display_camera", typeof(Camera), typeof(DisplayCamera));
        // This loop must run before ui_timer is added. The seven parts take child indices 0 to 6,
        // which leaves the timer at the index the overview comment names.
        for (int i = 0; i < 7; i++) Child(go, "part_" + i, typeof(SpriteRenderer));
        Transform timer = Child(go, "ui_timer", typeof(Animator));
        Child(timer.gameObject, "timer_0");
        Transform pair = Child(timer.gameObject, "timer_1");
        Child(pair.gameObject, "timer_1_0");
        Child(pair.gameObject, "timer_1_1");
    }

    static Intervall Span(Transform parent, string name, float minX, float maxX, float minY, float maxY)
    {
        // Builds an Intervall whose min and max children are placed at world positions. For
        // example, Span(root, "left", -12, -6, -2, 20) covers x from -12 to -6 and y from -2 to
        // 20.
        Intervall span = Part<Intervall>(parent, name);
        span.min = Child(span.gameObject, "min");
        span.min.position = new Vector3(minX, minY, 0);
        span.max = Child(span.gameObject, "max");
        span.max.position = new Vector3(maxX, maxY, 0);
        return span;
    }

    class Arena
    {
        public FenrirFight fight;
        public FenrirEvents events;
        public Animator fenrir, gates, health, garmr, showdown;
        public TeleporterFenrir[] tubes;
        public RecurringEvent first;
        public Transform startPoint, phaseSpawnPoint;
        public HeroController hero;
    }

    /// <summary>
    /// Filled by the scene callback in EnterBossFight, because the arena is built during the menu's
    /// scene load and not by a direct call.
    /// </summary>
    Arena arena;

    // The boss fight's level (built asleep, then woken as a scene load wakes it).
    Arena BuildArena()
    {
        var a = new Arena();
        // The start point is made outside the sleeping root and tagged. The first fight test
        // expects it to move to the phase spawn point when a new phase begins.
        a.startPoint = Make("start_point").transform;
        a.startPoint.tag = "start_point";
        Transform root = new GameObject("fenrir_arena").transform;
        // The root stays inactive until every component below is wired; activating it at the end
        // wakes all of them together, as a scene load does.
        root.gameObject.SetActive(false);
        Transform rig = Child(Child(root.gameObject, "camera_rig").gameObject, "rotation_parent");
        CameraFollow follow = Part<CameraFollow>(rig, "main_camera", typeof(Camera), typeof(AudioListener), typeof(MainCamera));
        follow.tag = "MainCamera";
        follow.startZoomPositionA = Child(root.gameObject, "zoom_a");
        follow.startZoomPositionB = Child(root.gameObject, "zoom_b");
        follow.mChapter = new int[0];
        DisplayCameraObject();

        // The hero's spawnsor and Garmr's spawnsor are told apart only by tag and machine type;
        // the Garmr test looks up "boss_fight_spawnsor_garmr" by its tag.
        UseMachine heroSpawnsor = Spawnsor(root, "spawnsor_hero", "boss_fight_spawnsor_hero", UseMachine.MachineType.BossfightSpawnsor);
        Transform plates = Part<UseMachineQueuePlatesManager>(heroSpawnsor.transform, "queue_plates").transform;
        // Eight queue plates, each with a letter sprite, and below them thirteen sign slots, each
        // with a letter sprite.
        for (int i = 0; i < 8; i++) Child(Child(plates.gameObject, "plate_" + i).gameObject, "letter", typeof(SpriteRenderer));
        heroSpawnsor.signLettersParent = Child(heroSpawnsor.gameObject, "sign_letters");
        for (int i = 0; i < 13; i++) Child(Child(heroSpawnsor.signLettersParent.gameObject, "sign_" + i).gameObject, "sign_letter", typeof(SpriteRenderer));
        Display display = heroSpawnsor.display = Part<Display>(heroSpawnsor.transform, "display", typeof(Touch_Wii), typeof(Audio));
        display.audioScript = display.GetComponent<Audio>();
        display.gamePadAnimator = Part<Animator>(heroSpawnsor.transform, "gamepad_display");
        display.platePrefabs = new GameObject[3];
        // The display gets three plate prefabs, each carrying only a sprite renderer.
        for (int i = 0; i < 3; i++) (display.platePrefabs[i] = HostAssets.NewPrefab("plate_" + i)).AddComponent<SpriteRenderer>();
        Spawnsor(root, "spawnsor_garmr", "boss_fight_spawnsor_garmr", UseMachine.MachineType.GarmrSpawnsor);
        // the level's trigger that configures the spawnsor, as it configures any use machine
        ActivationTrigger configuration = Part<ActivationTrigger>(root, "spawnsor_configuration");
        configuration.assetType = ActivationTrigger.AssetType.UseMachine;
        configuration.justConfiguration = true;
        configuration.spawnArrayIndex = 1;
        configuration.gameObject.AddComponent<UseMachineConfiguration>().allowedWords = ""; // the fight chooses its letters
        WordScramblerRig();

        FenrirFight fight = a.fight = Part<FenrirFight>(root, "fenrir_fight");
        fight.fenrir = Part<Animator>(root, "fenrir").gameObject;
        a.fenrir = fight.fenrir.GetComponent<Animator>();
        fight.gates = Part<Animator>(root, "gates").gameObject;
        a.gates = fight.gates.GetComponent<Animator>();
        fight.ongineGate = Part<Animator>(root, "ongine_gate");
        fight.fenrirCinematicAnimator = Part<Animator>(root, "fenrir_cinematic");
        fight.healthBar = Part<HealthBarController>(root, "health_bar", typeof(Animator));
        fight.healthBar.myAnimator = a.health = fight.healthBar.GetComponent<Animator>();
        fight.phase1 = Part<FenrirFightPhase>(root, "phase1");
        fight.phase2 = Part<FenrirFightPhase>(root, "phase2");
        fight.phase3 = Part<FenrirFightPhase>(root, "phase3");
        // The phases enable the monsters step by step: phase 1 has Hate; phase 2 has Hate and
        // Doom; phase 3 has Hate, Doom and Fear.
        fight.phase1.hateEnabled = true;
        fight.phase2.hateEnabled = fight.phase2.doomEnabled = true;
        fight.phase3.hateEnabled = fight.phase3.doomEnabled = fight.phase3.fearEnabled = true;
        fight.playShowdownCinematic = Part<PlayShowdownCinematic>(root, "showdown", typeof(Animator));
        fight.playShowdownCinematic.showdownAnimator = a.showdown = fight.playShowdownCinematic.GetComponent<Animator>();
        // The showdown's close zoom is set to 10 and reached in 0.5 seconds.
        fight.playShowdownCinematic.intimeZoom = 10;
        fight.playShowdownCinematic.intimeZoomTime = 0.5f;

        fight.myGarmrController = Part<GarmrController>(root, "garmr", typeof(Animator));
        fight.myGarmrController.fenrirFight = fight;
        a.garmr = fight.myGarmrController.GetComponent<Animator>();
        BombController bombs = fight.myGarmrController.myBombController = Part<BombController>(root, "bombs", typeof(Audio));
        // The bombs start from height 20, and the bomb test checks that every bomb's first child
        // ends below that height.
        bombs.transform.position = new Vector3(0, 20, 0);
        Audio bombAudio = bombs.GetComponent<Audio>();
        // The bomb audio has two sources, one short clip and one volume.
        bombAudio.audioSources = new[] { bombs.gameObject.AddComponent<AudioSource>(), bombs.gameObject.AddComponent<AudioSource>() };
        bombAudio.audioClips = new[] { AudioClip.Create("bomb", 1, 1, 44100, false) };
        bombAudio.volumes = new[] { 1f };
        bombs.bombPrefab = HostAssets.NewPrefab("bomb");
        // The bomb prefab's first child carries SimpleMovement; the bomb test reads that child's
        // position.
        Child(bombs.bombPrefab, "bomb_body", typeof(SimpleMovement));

        TeleporterConfiguratorFenrir tubes = fight.teleporterConfiguratorFenrirScript = Part<TeleporterConfiguratorFenrir>(root, "tubes");
        tubes.fenrirFight = fight;
        tubes.teleportPositions = new Transform[4];
        a.tubes = new TeleporterFenrir[4];
        for (int i = 0; i < 4; i++)
        {
            TeleporterFenrir tube = a.tubes[i] = Part<TeleporterFenrir>(tubes.transform, "tube_" + i, typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D));
            // The tubes stand 3 apart at x 0, 3, 6 and 9. Their kinematic bodies keep them from
            // falling.
            tube.transform.position = new Vector3(i * 3, 0, 0);
            tube.GetComponent<Rigidbody2D>().isKinematic = true;
            BoxCollider2D pad = tube.GetComponent<BoxCollider2D>();
            pad.isTrigger = true;
            pad.size = new Vector2(2, 2);
            // Each pad is 2 by 2, raised by 1, so it covers y 0 to 2 and one unit either side of
            // the tube. A letter dropped 0.4 to the right, with its box from y 0 to 1.5, overlaps
            // it.
            pad.offset = new Vector2(0, 1);
            tube.teleporterRadius = 1.5f;
            tube.teleportDuration = 0.5f;
            Part<Audio_Teleporter>(tube.transform, "audio");
            tube.teleportWatcher = tubes;
            // Each tube's letter has the same three sprite children as a master letter. The
            // golden-word test compares tube 2's letter_sprite with the prefab's sprite.
            tube.tubeLetter = Part<Animator>(Child(tube.gameObject, "tube_letter_holder"), "tube_letter").gameObject;
            foreach (string sprite in new[] { "letter_sprite", "letter_glow", "letter_blur" })
                Child(tube.tubeLetter, sprite, typeof(SpriteRenderer));
            // target_0 to target_3 are where the tubes send their letters.
            tubes.teleportPositions[i] = Child(tubes.gameObject, "target_" + i);
        }
        // The tubes are handed over in order, so tube i holds the i-th letter of a word dropped by
        // DropIntoTubes. With "love", tube 2 holds 'v'.
        tubes.firstTeleporter = a.tubes[0];
        tubes.secondTeleporter = a.tubes[1];
        tubes.thirdTeleporter = a.tubes[2];
        tubes.forthTeleporter = a.tubes[3];

        var lightning = fight.fenrirPlatformLightningAttack = Part<FenrirPlatformLightningAttack>(root, "lightning_attack");
        lightning.fenrirFight = fight;
        // Of all the chain's attacks only the lightning is marked first, so it starts the chain.
        // The first test waits 1.2 seconds to get past its 1-second initial delay.
        lightning.first = true;
        lightning.initialDelay = 1f;
        a.first = lightning;
        var smash = fight.fenrirSmashOrUndergroundAttack = Part<FenrirSmashOrUndergroundAttack>(root, "smash_attack");
        smash.fenrirFight = fight;
        // Five slices above ground cover x -12 to 12 and y -2 to 20. The underground spans cover y
        // -10 to -3, as one whole and as halves split at x 0. A hero at y -6, as in the smash
        // test, lies only in the underground spans.
        smash.left = Span(root, "left", -12, -6, -2, 20);
        smash.middleLeft = Span(root, "middle_left", -6, -2, -2, 20);
        smash.middle = Span(root, "middle", -2, 2, -2, 20);
        smash.middleRight = Span(root, "middle_right", 2, 6, -2, 20);
        smash.right = Span(root, "right", 6, 12, -2, 20);
        smash.underground = Span(root, "underground", -12, 12, -10, -3);
        smash.undergroundLeft = Span(root, "underground_left", -12, 0, -10, -3);
        smash.undergroundRight = Span(root, "underground_right", 0, 12, -10, -3);
        // The smash test expects the successor's delay to be 2 after a smash and 3 after a tunnel
        // shock.
        smash.delayForSuccessorIfSmash = 2;
        smash.delayForSuccessorIfUndergroundAttack = 3;
        var agro = fight.fenrirAgroAttack = Part<TriggerFenrirAnimationAndNextEvent>(root, "agro_attack");
        agro.fenrirFight = fight;
        agro.triggerName = "agroAttack";
        var deactivate = fight.fenrirDeactivateSpawnsorAttack = Part<TriggerFenrirAnimationAndNextEvent>(root, "deactivate_spawnsor_attack");
        deactivate.fenrirFight = fight;
        deactivate.triggerName = "deactivateSpawnsor";
        var monsters = fight.monsterAttacks = Part<MonsterAttacks>(root, "monster_attacks");
        monsters.fenrirFight = fight;
        monsters.hateMonster = Make("hate");
        monsters.doomMonster = Make("doom");
        monsters.fearMonster = Make("fear");
        var words = fight.playerCreatesWord = Part<PlayerCreatesWord>(root, "player_creates_word");
        words.fenrirFight = fight;
        words.firstMonsterLetter = Make("m1", typeof(SpriteRenderer));
        words.secondMonsterLetter = Make("m2", typeof(SpriteRenderer));
        words.thirdMonsterLetter = Make("m3", typeof(SpriteRenderer));
        words.forthMonsterLetter = Make("m4", typeof(SpriteRenderer));
        // One crafting time for each phase. The death test expects 25 in phase 2, the second
        // entry, so the phase number counts from 1 into this array.
        words.timeToCraftWordInPhase = new[] { 30f, 25f, 20f };
        // The successors close a loop: lightning, smash, agro, word crafting, monsters,
        // deactivating the spawnsor, then lightning again. Only the lightning waits 0.5 seconds
        // here, and the smash test waits 0.6 seconds for it.
        lightning.successor = smash;
        lightning.delay = 0.5f;
        smash.successor = agro;
        agro.successor = words;
        words.successor = monsters;
        monsters.successor = deactivate;
        deactivate.successor = lightning;

        HeroCinematicReactions intro = fight.startCinematicReactions = Part<HeroCinematicReactions>(root, "boss_intro");
        intro.reactions = HeroCinematicReactions.Reactions.SwitchToBossIntroCinematic;
        intro.objectsReactingOnCinematic = new[] { fight.gameObject };
        intro.cinematicAnimator = fight.fenrirCinematicAnimator;
        // The cinematic camera sits disabled at (30, 10). The intro test expects the follow camera
        // to track this camera's transform once the cinematic starts.
        intro.cinematicCamera = Part<Camera>(root, "cinematic_camera");
        intro.cinematicCamera.transform.position = new Vector3(30, 10, 0);
        intro.cinematicCamera.enabled = false;

        // FenrirEvents sits under Fenrir and receives the named messages the tests send in place
        // of Fenrir's animation events, such as StartBossFight, BeginNextPhase and OpenTubes.
        a.events = Part<FenrirEvents>(fight.fenrir.transform, "fenrir_events");
        a.events.fenrirFight = fight;
        a.events.fenrirAnimator = a.fenrir;
        a.events.ongineGate = fight.ongineGate;
        // The phase spawn point is at (40, 5). After BeginNextPhase the first test expects the
        // start point to stand there.
        a.phaseSpawnPoint = a.events.newHeroSpawnPoint = Child(root.gameObject, "phase_spawn_point");
        a.phaseSpawnPoint.position = new Vector3(40, 5, 0);
        // The spawn objects are the hero's spawnsor first and then the configuration trigger.
        LevelWorld(heroSpawnsor.gameObject, configuration.gameObject);
        root.gameObject.SetActive(true);
        // At (-20, 10) the hero is well left of the tubes' pads at x -1 to 10, so none of their
        // triggers see him.
        a.hero = MakeHero(new Vector3(-20, 10, 0));
        a.hero.GetComponent<Rigidbody2D>().isKinematic = true; // the hero stands by, off the tubes
        return a;
    }

    // The menu's start loads the empty-scene manager, which loads the chapter's scene (chapter + 1) through the menu.
    static void LoadChapterThroughMenu(Menu menu)
    {
        // The empty scene is registered just before the menu asks for it.
        MenuScene.RegisterEmptyScene();
        menu.LoadEmptyScene();
        // The frames after the call let the loads finish before the caller asserts which scene is
        // active.
        Engine.RunFrames(8);
    }

    // The boss fight's chapter, reached from a saved game in chapter 3.
    Arena EnterBossFight()
    {
        // All 26 letter prefabs are registered before the scene is built, so they exist when the
        // arena wakes and when DropIntoTubes or the fight instantiates them.
        for (char letter = 'a'; letter <= 'z'; letter++) RegisterLetterPrefab(letter);
        // The callback stores the built arena in the field; the menu's load, not this method, is
        // what runs it.
        Engine.RegisterScene(BossFightScene, "Chapter3", () => arena = BuildArena());
        LoadChapterThroughMenu(MakeMenu(3));
        // Fails here if the menu's loading from a saved chapter 3 does not reach the boss fight's
        // scene.
        Assert.Equal(BossFightScene, Engine.ActiveSceneIndex);
        return arena;
    }

    // ---- the Fenrir fight and the word tubes ----

    [Fact]
    public void BossFightBeginsPhasesAdvanceOnGoldenWordsAndWinUnlocksChapter3()
    {
        // Resetting the achievements makes the last assert show an unlock made in this test.
        PlatformAchievements.Reset();
        Arena a = EnterBossFight();
        Assert.False(a.first.gameObject.activeSelf); // frozen until the intro cinematic ends

        a.events.SendMessage("StartBossFight"); // intro cinematic's animation event: Phase = 0 → Begin
        Engine.RunSeconds(1.2f);
        Assert.Equal(1, a.fight.phase);
        Assert.True(a.fight.healthBar.gameObject.activeSelf);
        // The health bar's damage counter is 1 in phase 1; it rises with each phase, up to 4 at
        // the win.
        Assert.Equal(1, a.health.GetInteger("damage"));
        Assert.True(a.gates.GetBool("open"));
        Assert.True(a.fenrir.GetBool("attackLightning")); // the event marked first, after its initial delay

        DropIntoTubes(a, "love"); // centred, teleported and judged golden against the golden-words list
        // 2.5 seconds covers judging the word and starting its teleport.
        Engine.RunSeconds(2.5f);
        Assert.Equal(FenrirFight.WordType.GOLDEN, a.fight.CurrentCraftedTeleportWord.type);
        Assert.Contains("love", World.bossFightUsedGoldenWords);
        Assert.True(a.fenrir.GetBool("teleportStarted"));
        // The golden colour index is 1; the theory below expects 0.5 for a bad word and 0 for a
        // wrong one.
        Assert.Equal(1f, a.tubes[0].tubeLetter.GetComponent<Animator>().GetFloat("wc_color_index"));
        a.events.SendMessage("GoToLetterAnimation");
        Assert.True(a.fenrir.GetBool("letter_absorbtion_gold"));
        // Tube 2's letter shows the same sprite object as the 'v' prefab's master letter, since
        // "love" has 'v' at index 2.
        Assert.Same(World.letterPrefabs["v"].GetComponent<LetterChilds>().masterLetter.FindChild("letter_sprite").GetComponent<SpriteRenderer>().sprite,
            a.tubes[2].tubeLetter.transform.FindChild("letter_sprite").GetComponent<SpriteRenderer>().sprite);

        a.events.SendMessage("BeginNextPhase"); // end of the golden absorption
        Assert.Equal(2, a.fight.phase);
        Assert.Equal(2, a.health.GetInteger("damage"));
        Assert.Equal(a.phaseSpawnPoint.position, a.startPoint.position);
        // Two more phase changes take the fight from phase 2 to its end. The second second of
        // running lets the win's effects happen.
        a.events.SendMessage("BeginNextPhase");
        a.events.SendMessage("BeginNextPhase");
        Engine.RunSeconds(1f);

        Assert.Equal(4, a.health.GetInteger("damage"));
        Assert.True(World.bossFightWon);
        // A win unlocks the mini-games in the saved game, unlocks the chapter 3 achievement, moves
        // the showdown to after_fight and blocks the hero's horizontal movement.
        Assert.Equal(111, SaveGameWrapper.getInstance().GetInt("MinigamesUnlocked"));
        Assert.True(PlatformAchievements.IsUnlocked("ACH_CHAPTER_3"));
        Assert.True(a.showdown.GetBool("after_fight"));
        Assert.True(a.hero.blockHorizontalMovement);
        Assert.Empty(Engine.Exceptions);
    }

    // The level starts the intro cinematic: the camera follows the cinematic camera, Fenrir's cinematic plays, the
    // showdown blocks the hero until the intro's end starts the fight.
    [Fact]
    public void BossIntroCinematicHoldsTheHeroUntilTheFightStarts()
    {
        Arena a = EnterBossFight();
        // 0.5 seconds of delay; the 0.6 seconds run next carry the test past it.
        a.fight.StartCoroutine(a.fight.ActivateStartCinematicInSeconds(0.5f)); // as the level's ActivateBossFight does
        Engine.RunSeconds(0.6f);
        Assert.Same(a.fight.startCinematicReactions.cinematicCamera.transform, CameraFollow.hero);
        Assert.False(CameraFollow.dynamicZoom);
        Assert.True(a.fight.fenrirCinematicAnimator.GetBool("activate"));
        // Garmr stays inactive through the intro and is expected active only after StartBossFight.
        Assert.False(a.fight.myGarmrController.gameObject.activeSelf);

        a.events.SendMessage("PlayBossFightIntro");
        Assert.True(a.showdown.GetBool("before_fight"));
        // The hero is blocked from PlayBossFightIntro until StartBossFight releases him.
        Assert.True(a.hero.blockHorizontalMovement);
        a.events.SendMessage("StartBossFight");
        Engine.RunFrames(2);
        Assert.True(a.showdown.GetBool("finish_intro"));
        Assert.False(a.hero.blockHorizontalMovement);
        Assert.True(a.fight.myGarmrController.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    // Letters dropped into the four tubes, left to right.
    static void DropIntoTubes(Arena a, string word)
    {
        // The word needs at least four lowercase letters a to z, the only prefabs registered. Each
        // letter lands 0.4 right of its tube's centre, inside the pad that reaches one unit either
        // side.
        for (int i = 0; i < 4; i++)
            UnityEngine.Object.Instantiate(World.letterPrefabs[word[i].ToString()], a.tubes[i].transform.position + new Vector3(0.4f, 0, 0), Quaternion.identity);
    }

    Arena BeginFight()
    {
        Arena a = EnterBossFight();
        a.events.SendMessage("StartBossFight");
        Engine.RunFrames(2);
        return a;
    }

    // The tubes' word is judged against the golden and the bad words; its kind decides Fenrir's absorption and the
    // tube letters' colour.
    [Theory]
    [InlineData("love", FenrirFight.WordType.GOLDEN, "letter_absorbtion_gold", 1f)]
    [InlineData("evil", FenrirFight.WordType.BAD, "letter_absorbtion_monster", 0.5f)]
    [InlineData("vole", FenrirFight.WordType.WRONG, "letter_absorbtion_wrong", 0f)]
    public void TubeWordIsJudgedAndItsKindChoosesAbsorptionAndColour(string word, FenrirFight.WordType kind, string absorption, float colour)
    {
        Arena a = BeginFight();
        DropIntoTubes(a, word);
        // 1.5 seconds is enough for the four letters to be seen and the word judged, before
        // Fenrir's absorption event is sent.
        Engine.RunSeconds(1.5f);
        Assert.Equal(word, a.fight.CurrentCraftedTeleportWord.text);
        Assert.Equal(kind, a.fight.CurrentCraftedTeleportWord.type);
        a.events.SendMessage("GoToLetterAnimation");
        Assert.True(a.fenrir.GetBool(absorption));
        foreach (TeleporterFenrir tube in a.tubes)
            Assert.Equal(colour, tube.tubeLetter.GetComponent<Animator>().GetFloat("wc_color_index"));
        Assert.Empty(Engine.Exceptions);
    }

    // A bad word feeds Garmr: he throws rows of bombs that fall around the hero.
    [Fact]
    public void BadWordMakesGarmrThrowBombs()
    {
        Arena a = BeginFight();
        DropIntoTubes(a, "evil");
        Engine.RunSeconds(1.5f);
        a.events.SendMessage("GoToLetterAnimation");
        // By 4.1 seconds after the absorption, Garmr is expected to have started throwing.
        Engine.RunSeconds(4.1f);
        Assert.True(a.garmr.GetBool("throw_bombs"));
        Assert.True(a.garmr.GetBool("throwing_bombs"));
        // A further 3.7 seconds lets all the bombs be spawned and fall.
        Engine.RunSeconds(3.7f);
        var bombs = World.destroyOnDeathAdditionalGameObjects.FindAll(b => b != null && b.name.StartsWith("bomb"));
        Assert.Equal(12, bombs.Count); // three rows of four
        // Each bomb's moving child has dropped below y 20, the height the bombs start from.
        Assert.All(bombs, b => Assert.True(b.transform.GetChild(0).position.y < 20f));
        Engine.RunSeconds(1f);
        // One more second later the throwing is expected to be over.
        Assert.False(a.garmr.GetBool("throwing_bombs"));
        Assert.Empty(Engine.Exceptions);
    }

    // A wrong word sends Garmr in: he throws a bad word's letters along his spawnsor's curves into the tubes, where
    // it is judged bad once Fenrir opens the tubes.
    [Fact]
    public void WrongWordMakesGarmrThrowABadWordIntoTheTubes()
    {
        Arena a = BeginFight();
        UseMachine garmrSpawnsor = GameObject.FindWithTag("boss_fight_spawnsor_garmr").GetComponent<UseMachine>();
        for (int i = 0; i < 4; i++) // the scene's curves from Garmr over each tube
            garmrSpawnsor.teleportPositions[i].gameObject.AddComponent<CurvePositions>().curvePositions =
                new[] { new Vector2(20, 12), new Vector2(i * 3 + 0.4f, 3) };
        DropIntoTubes(a, "vole");
        Engine.RunSeconds(1.5f);
        a.events.SendMessage("GoToLetterAnimation");
        Engine.RunSeconds(3.1f);
        Assert.True(a.garmr.GetBool("throw_letters"));
        Engine.RunSeconds(3f);

        // After Garmr's throw the fight's active spawnsor is Garmr's.
        Assert.Equal(FenrirFight.activeSpawnsorTypes.GARMR, a.fight.activeSpawnsorType);
        // The thrown word waits until OpenTubes and is judged one frame later.
        a.events.SendMessage("OpenTubes");
        Engine.RunFrames(1);
        Assert.Equal(FenrirFight.WordType.BAD, a.fight.CurrentCraftedTeleportWord.type);
        // Whatever letters Garmr picked, the judged word is expected to be one of the bad words.
        Assert.Contains(a.fight.CurrentCraftedTeleportWord.text, WordCraft.badWords);
        Assert.Empty(Engine.Exceptions);
    }

    // After the lightning the chain hands on to the smash: Fenrir strikes where the hero stands, or shocks the tunnel.
    [Theory]
    [InlineData(-8f, 0f, "attackLeft", 2f)]
    [InlineData(0f, 0f, "attackMiddle", 2f)]
    [InlineData(4f, 0f, "attackRight", 2f)]
    [InlineData(-5f, -6f, "tunnelshockLeft", 3f)]
    [InlineData(5f, -6f, "tunnelshockRight", 3f)]
    public void SmashAttackAimsAtTheHerosPlace(float x, float y, string attack, float nextDelay)
    {
        Arena a = BeginFight();
        a.hero.transform.position = new Vector3(x, y, 0);
        a.first.SendMessage("TriggerNextRecurringEvent"); // the lightning's animation hands on
        // 0.6 seconds is past the lightning's 0.5-second delay before the smash.
        Engine.RunSeconds(0.6f);
        Assert.True(a.fenrir.GetBool(attack));
        Assert.Equal(nextDelay, a.fight.fenrirSmashOrUndergroundAttack.successor.delay);
        // In the test data, only the underground cases (y -6, below -3) expect the gates to open.
        Assert.Equal(y < -3, a.gates.GetBool("open"));
        Assert.Empty(Engine.Exceptions);
    }

    // The older attack kind, marked first in a chain: it strikes where the hero stands and hands on after its delay.
    [Fact]
    public void OlderFenrirAttacksStrikeAndHandOnInTheChain()
    {
        Arena a = BeginFight();
        FenrirSmashOrUndergroundAttack smash = a.fight.fenrirSmashOrUndergroundAttack;
        // The older attack is built inactive and wired with the smash's spans. Activating it at
        // the end starts its own chain as a first event.
        var older = new GameObject("older_attacks");
        older.SetActive(false);
        FenrirAttacks attacks = older.AddComponent<FenrirAttacks>();
        attacks.fenrirFight = a.fight;
        attacks.left = smash.left;
        attacks.middleLeft = smash.middleLeft;
        attacks.middle = smash.middle;
        attacks.middleRight = smash.middleRight;
        attacks.right = smash.right;
        attacks.first = true;
        attacks.initialDelay = 0.2f;
        attacks.successor = a.fight.fenrirAgroAttack;
        attacks.delay = 0.5f;
        a.hero.transform.position = new Vector3(-4, 0, 0);
        older.SetActive(true);

        // At 0.3 seconds it is past the 0.2-second initial delay but short of the 0.5-second delay
        // that follows. At 0.8 seconds the agro attack has been handed on.
        Engine.RunSeconds(0.3f);
        Assert.True(a.fenrir.GetBool("attackLeft"));
        Assert.False(a.fenrir.GetBool("agroAttack"));
        Engine.RunSeconds(0.5f);
        Assert.True(a.fenrir.GetBool("agroAttack"));
        Assert.Empty(Engine.Exceptions);
    }

    // The older letter rain, marked first in a chain: a golden word's four letters, shuffled, fall one in each of its
    // spans and stay where they land; then it hands on.
    [Fact]
    public void LettersFallDropsAGoldenWordsLettersAndHandsOn()
    {
        Arena a = BeginFight();
        var rain = new GameObject("letters_fall");
        rain.SetActive(false);
        LettersFall fall = rain.AddComponent<LettersFall>();
        fall.fenrirFight = a.fight;
        Intervall[] spans = new Intervall[4];
        // Span i covers x i * 3 to i * 3 + 1 and y 8 to 9, above tube i's column; the loop below
        // checks that letter i lands within span i's x range.
        for (int i = 0; i < 4; i++) spans[i] = Span(rain.transform, "span_" + i, i * 3, i * 3 + 1, 8, 9);
        fall.letter1FallIntervall = spans[0];
        fall.letter2FallIntervall = spans[1];
        fall.letter3FallIntervall = spans[2];
        fall.letter4FallIntervall = spans[3];
        fall.shuffleParameters = new[] { new Vector2(0, 3), new Vector2(1, 2) };
        fall.first = true;
        fall.initialDelay = 0.2f;
        fall.successor = a.fight.fenrirAgroAttack;
        fall.delay = 0.5f;
        rain.SetActive(true);

        // The timing is the same as the older attack's: the letters fall after 0.2 seconds, and
        // the agro attack follows 0.5 seconds later.
        Engine.RunSeconds(0.3f);
        List<GameObject> letters = fall.LetterObjects;
        Assert.Equal(4, letters.Count);
        string word = "";
        for (int i = 0; i < 4; i++)
        {
            Transform master = letters[i].GetComponent<LetterChilds>().masterLetter;
            Assert.InRange(master.position.x, i * 3f, i * 3f + 1f);
            // Each fallen letter is marked doNotRespawn.
            Assert.True(master.GetComponent<LetterBehaviour>().doNotRespawn);
            word += letters[i].GetComponent<LetterChilds>().triggerLetter.GetComponent<Letter>().thisLetter;
        }
        // The letters are shuffled, so each golden word is compared with the letters in sorted
        // order. The letters 'e', 'v', 'o' and 'l' in any order sort to "elov", the same as
        // "love".
        Assert.Contains(WordCraft.goldenWords, g => string.Concat(g.OrderBy(c => c)) == string.Concat(word.OrderBy(c => c)));
        Assert.False(a.fenrir.GetBool("agroAttack"));
        Engine.RunSeconds(0.5f);
        Assert.True(a.fenrir.GetBool("agroAttack"));
        Assert.Empty(Engine.Exceptions);
    }

    // A monster prefab as its build-up spawns it: the Hate (body, sprites' animator, reaction triggers).
    static GameObject HatePrefab()
    {
        GameObject hate = HostAssets.NewPrefab("Hate");
        hate.tag = "monster";
        hate.AddComponent<Rigidbody2D>();
        hate.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2);
        hate.AddComponent<HateMonster>();
        // The sprites child carries the animator and HateMonsterEvents, which is pointed back at
        // the monster's HateMonster script.
        Child(hate, "sprites", typeof(Animator), typeof(HateMonsterEvents)).GetComponent<HateMonsterEvents>().hateMonsterScript = hate.GetComponent<HateMonster>();
        Child(hate, "animation hero");
        // The crush reaction is a trigger box under Reaction_Triggers.
        Child(Child(hate, "Reaction_Triggers").gameObject, "crush", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().isTrigger = true;
        return hate;
    }

    // The older monster summoning, marked first in a chain: Garmr summons a monster, its name shown in letters; the
    // build-up's animation event brings the monster, which the nearest tubes absorb; enough monsters power Fenrir up
    // and hand on.
    [Fact]
    public void SpawnMonstersBossFightSummonsAMonsterTheTubesAbsorb()
    {
        // One sprite named "letter_" plus the letter for each distinct letter of hate, doom and
        // fear, all under the shared letterset path.
        foreach (char letter in "hatedoomfr".Distinct())
        {
            Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            sprite.name = "letter_" + letter;
            HostAssets.Register("Sprites/letterset", sprite);
        }
        Arena a = BeginFight();
        var go = new GameObject("spawn_monsters");
        go.SetActive(false);
        SpawnMonstersBossFight spawner = go.AddComponent<SpawnMonstersBossFight>();
        spawner.fenrirFight = a.fight;
        GameObject[] buildups = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Three build-up prefabs, each with an animated child whose SimpleAnimationEvents
            // spawns a Hate at the monster_position child.
            buildups[i] = HostAssets.NewPrefab("buildup_" + i);
            SimpleAnimationEvents events = Child(buildups[i], "buildup_animation", typeof(Animator)).gameObject.AddComponent<SimpleAnimationEvents>();
            events.instantiationPrefab = HatePrefab();
            events.instantiationPosition = Child(buildups[i], "monster_position");
        }
        spawner.hateBuildup = buildups[0];
        spawner.doomBuildup = buildups[1];
        spawner.fearBuildup = buildups[2];
        spawner.hateEnabled = true; // what the fight's phase enabled
        spawner.firstMonsterLetter = Make("l1", typeof(SpriteRenderer));
        spawner.secondMonsterLetter = Make("l2", typeof(SpriteRenderer));
        spawner.thirdMonsterLetter = Make("l3", typeof(SpriteRenderer));
        spawner.forthMonsterLetter = Make("l4", typeof(SpriteRenderer));
        spawner.spawnPositionRight = Child(go, "spawn_right");
        // The right spawn point is at (4.5, 0, 0), and the build-up is expected at exactly that
        // position.
        spawner.spawnPositionRight.position = new Vector3(4.5f, 0, 0);
        spawner.timeBetweenSpawns = 10;
        // With one monster required, a single absorbed monster powers Fenrir up to 1, as asserted
        // below.
        spawner.numberOfMonstersRequiredForAttack = 1;
        spawner.first = true;
        spawner.initialDelay = 0.1f;
        spawner.successor = a.fight.fenrirAgroAttack;
        spawner.delay = 0.5f;
        go.SetActive(true);

        // 0.2 seconds is past the 0.1-second initial delay.
        Engine.RunSeconds(0.2f);
        Assert.False(a.gates.GetBool("open"));
        Assert.True(a.garmr.GetBool("summonMonster"));
        Assert.True(spawner.firstMonsterLetter.activeSelf);
        // The first and fourth letters, 'h' and 'e', show that the summoned monster's name "hate"
        // is spelled out.
        Assert.Equal("letter_h", spawner.firstMonsterLetter.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("letter_e", spawner.forthMonsterLetter.GetComponent<SpriteRenderer>().sprite.name);
        spawner.SendMessage("TriggerMonsterCreation"); // Garmr's summoning animation event
        Engine.RunFrames(3);
        // The build-up is found by its name prefix among the objects World destroys on the hero's
        // death.
        GameObject buildup = World.destroyOnDeathAdditionalGameObjects.Find(o => o != null && o.name.StartsWith("buildup_0"));
        Assert.Equal(new Vector3(4.5f, 0, 0), buildup.transform.position);
        buildup.GetComponentInChildren<SimpleAnimationEvents>().SendMessage("InstantiateNewObject"); // the build-up's end
        Engine.RunFrames(3);
        // The monster's arrival makes the fight's current word a monster word.
        Assert.Equal(FenrirFight.WordType.MONSTER, a.fight.CurrentCraftedTeleportWord.type);
        Engine.RunSeconds(1.1f);

        Assert.Equal(1, a.fenrir.GetInteger("fenrirPower"));
        Assert.False(spawner.firstMonsterLetter.activeSelf);
        // 0.5 seconds is the spawner's delay before it hands on to the agro attack.
        Engine.RunSeconds(0.5f);
        Assert.True(a.fenrir.GetBool("agroAttack"));
        Assert.Empty(Engine.Exceptions);
    }

    // A word waits in the fight's queue while the tubes are busy; Fenrir's OpenTubes event lets the next one in.
    [Fact]
    public void NextWordWaitsUntilFenrirOpensTheTubes()
    {
        Arena a = BeginFight();
        DropIntoTubes(a, "love");
        Engine.RunSeconds(2.5f); // judged, then the letters are teleported away
        DropIntoTubes(a, "vole");
        // While the tubes stay closed, the second word waits and the current word remains "love".
        Engine.RunSeconds(2f);
        Assert.Equal("love", a.fight.CurrentCraftedTeleportWord.text);
        a.events.SendMessage("OpenTubes");
        Engine.RunFrames(1);
        Assert.Equal("vole", a.fight.CurrentCraftedTeleportWord.text);
        Assert.Equal(FenrirFight.WordType.WRONG, a.fight.CurrentCraftedTeleportWord.type);
        Assert.Empty(Engine.Exceptions);
    }

    // With "life", "live", "care" and "pure" used, some draws of the spawnsor's letters find no third word that keeps
    // clear of a used word; the last candidate is then taken instead of drawing for ever.
    [Fact]
    public void SpawnsorLettersAreChosenWhenFewGoldenWordsAreLeft()
    {
        Arena a = BeginFight();
        // A fixed seed makes the twenty draws repeat from run to run.
        UnityEngine.Random.seed = 7;
        for (int i = 0; i < 20; i++)
        {
            // Both lists are rebuilt before each draw, so all twenty draws start from the same
            // eight remaining words and four used words.
            World.bossFightGoldenWords = new List<string> { "hope", "love", "save", "safe", "heal", "cure", "calm", "kind" };
            World.bossFightUsedGoldenWords = new List<string> { "life", "live", "care", "pure" };
            // The draw runs on a background thread joined with a 2-second limit. A draw that never
            // ends fails the assert instead of hanging the run, and a background thread does not
            // keep the process alive.
            var draw = new System.Threading.Thread(() => a.events.SendMessage("ReconfigureUseMachine")) { IsBackground = true };
            draw.Start();
            Assert.True(draw.Join(2000), "draw " + i + " ended");
        }
        Assert.Empty(Engine.Exceptions);
    }

    // When the hero dies the fight goes back to the memorized phase, and a phase change arriving meanwhile is ignored.
    [Fact]
    public void PhaseIsKeptAcrossTheHerosDeath()
    {
        Arena a = BeginFight();
        // Moves the fight to phase 2 before the death.
        a.events.SendMessage("BeginNextPhase");
        // The zoom is set by hand first, so the later assert shows the value the fight put back
        // after the death.
        Camera.main.orthographicSize = 8;
        a.hero.heroIsgrounded = true;               // what his own loop finds: he stands on the floor
        a.events.SendMessage("ExecuteDeathWave");   // kills the grounded hero
        a.events.SendMessage("BeginNextPhase");
        Engine.RunFrames(2);
        Assert.Equal(2, a.fight.phase);
        Assert.Equal(2, World.GetMemorizedPhase());
        Assert.Equal(a.fight.cameraZoom, Camera.main.orthographicSize);
        // 25 seconds is the phase 2 entry of timeToCraftWordInPhase.
        Assert.Equal(25f, a.fight.playerCreatesWord.timeToCreateWord);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- cinematics and chapter end ----

    [Fact]
    public void CinematicTriggerBlocksHeroAndChapterEndLoadsNextChapter()
    {
        MakeMenu(1);
        PlatformAchievements.Reset();
        Transform target = Make("camera_target").transform;
        // The trigger is at the origin where the hero is built, so the hero is inside it from his
        // first frame.
        CinematicTrigger cinematic = Area<CinematicTrigger>("cinematic_trigger", Vector3.zero);
        cinematic.cinematicCamera = true;
        cinematic.cameraOrthographicSize = 12;
        cinematic.cameraLerpToTransform = target;
        cinematic.blockHeroMovement = true;
        HeroCinematicReactions end = Area<HeroCinematicReactions>("chapter_end", new Vector3(10, 0, 0));
        end.reactions = HeroCinematicReactions.Reactions.LoadChapter;
        end.chapterToLoad = 3;
        // After two frames the result panel shows but the scene is still 0. One second later, past
        // the 0.5-second wait, the empty-scene manager's index is active.
        end.waitForLoad = 0.5f;
        HeroController hero = MakeHero(Vector3.zero);
        Engine.RunFrames(2);

        Assert.True(CameraFollow.cinematicCamera);
        Assert.Same(target, CameraFollow.cameraLerpToPosition);
        Assert.Equal(12f, CameraFollow.cameraZoom.y);
        Assert.True(hero.blockMovent);

        // Moves the hero into the chapter end's box at (10, 0).
        hero.transform.position = new Vector3(10, 0, 0);
        Engine.RunFrames(2);
        ChapterResultPanel result = MobileManager.Instance.chapterresult;
        Assert.True(result.resultPanel.activeSelf);
        Assert.Equal("Chapter 1", result.chapterText.text);
        Assert.Equal(0, Engine.ActiveSceneIndex);
        Assert.Empty(Engine.Exceptions);

        Engine.RunSeconds(1f);
        Assert.Equal(6, Engine.ActiveSceneIndex); // the empty-scene manager, which loads chapter + 1
        Assert.Equal(2, Menu.chapterNumber);
        Assert.True(PlatformAchievements.IsUnlocked("ACH_CHAPTER_1"));
    }

    // Where the chapter's last cinematic calls CheckDemo: the demo ends on its end screen, the full game shows the
    // result and goes on through the menu's scene loading.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ChapterEndShowsResultThenNextChapterOrDemoEndScreen(bool demo)
    {
        MakeMenu(1);
        var cinematic = Make("chapter_end_cinematic", typeof(Animator), typeof(FenrirAnimationEvents));
        if (demo) MobileManager.Instance.SetDemoVersion(); // the HUD's demo switch
        // CheckDemo is sent as the cinematic's animation event would send it.
        cinematic.SendMessage("CheckDemo");
        Engine.RunSeconds(1f);

        Assert.Equal(demo, MobileManager.Instance.demoEndPanel.activeSelf);
        Assert.Equal(!demo, MobileManager.Instance.chapterresult.resultPanel.activeSelf);
        Assert.Equal(demo ? 0 : 6, Engine.ActiveSceneIndex);
        Assert.Equal(demo ? 1 : 2, Menu.chapterNumber);
        // The demo's end screen leaves time stopped at 0; the full game keeps it at 1.
        Assert.Equal(demo ? 0f : 1f, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    // After the won fight's end cinematic: the chapter's result, then the epilogue's scene.
    [Fact]
    public void WonFightsCinematicLoadsTheEpilogueAfterTheResult()
    {
        MakeMenu(3);
        var fenrir = Make("fenrir_cinematic", typeof(Animator), typeof(FenrirEvents));
        // LoadEpilogue is sent as the won fight's cinematic would send it.
        fenrir.SendMessage("LoadEpilogue");
        Engine.RunFrames(2);
        Assert.True(MobileManager.Instance.chapterresult.resultPanel.activeSelf);
        Assert.Equal("Chapter 3", MobileManager.Instance.chapterresult.chapterText.text);
        Assert.Equal(0, Engine.ActiveSceneIndex);
        Assert.Empty(Engine.Exceptions);
        // After 0.6 seconds the epilogue's scene, index 5, is expected active.
        Engine.RunSeconds(0.6f);
        Assert.Equal(5, Engine.ActiveSceneIndex);
    }

    // The credits unlock the mini-games, allow the epilogue's achievement and fade back to a new game's start.
    [Fact]
    public void CreditsUnlockMiniGamesAndReturnToTheStart()
    {
        MakeMenu(3);
        PlatformAchievements.Reset();
        HoperEvents credits = Make("credits", typeof(HoperEvents)).GetComponent<HoperEvents>();
        credits.mBlackOverlay = Make("black_overlay", typeof(SpriteRenderer));
        credits.mBlackOverlay.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        // Two frames are enough for the credits to have set the mini-game unlock in the saved
        // game.
        Engine.RunFrames(2);
        Assert.Equal(111, SaveGameWrapper.getInstance().GetInt("MinigamesUnlocked"));

        // AllowAbort is also what unlocks the epilogue's achievement.
        credits.SendMessage("AllowAbort");
        Assert.True(PlatformAchievements.IsUnlocked("ACH_EPILOGUE"));
        credits.RestartDuringCredits();
        Engine.RunSeconds(1f);
        // One second into the restart the black overlay is partway faded in, between 0.4 and 0.6
        // alpha, and the scene is unchanged.
        Assert.InRange(credits.mBlackOverlay.GetComponent<SpriteRenderer>().color.a, 0.4f, 0.6f);
        Assert.Equal(0, Engine.ActiveSceneIndex);
        Engine.RunSeconds(1.5f);

        // 1.5 seconds later the empty-scene manager is loaded, with the menu's chapter and the
        // saved chapter both reset to 0.
        Assert.Equal(6, Engine.ActiveSceneIndex);
        Assert.Equal(0, Menu.chapterNumber);
        Assert.Equal(0, SaveGameWrapper.getInstance().GetInt("chapter"));
        Assert.Empty(Engine.Exceptions);
    }

    // A cinematic trigger fires once, unless it is set to always trigger: then leaving it re-arms it.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CinematicTriggerFiresAgainOnlyWhenSetToAlwaysTrigger(bool alwaysTrigger)
    {
        CinematicTrigger cinematic = Area<CinematicTrigger>("cinematic_trigger", Vector3.zero);
        cinematic.blockHeroMovement = true;
        cinematic.alwaysTrigger = alwaysTrigger;
        HeroController hero = MakeHero(Vector3.zero);
        Engine.RunFrames(2);
        Assert.True(hero.blockMovent);

        // Releasing the block first means the last assert shows only whether walking back in
        // blocked the hero again.
        cinematic.ReleaseHeroBlock(); // the cinematic's end
        // At x 10 the hero is outside the 2 by 2 box, then returns to the origin.
        hero.transform.position = new Vector3(10, 0, 0);
        Engine.RunFrames(2);
        hero.transform.position = Vector3.zero;
        Engine.RunFrames(2);
        Assert.Equal(alwaysTrigger, hero.blockMovent);
        Assert.Empty(Engine.Exceptions);
    }

    // A hero reaction stops the hero; its animation event releases him; walking in again is ignored.
    [Fact]
    public void HeroReactionStopsHeroOnceAndItsAnimationEventReleasesHim()
    {
        HeroCinematicReactions reaction = Area<HeroCinematicReactions>("stop_reaction", Vector3.zero);
        reaction.reactions = HeroCinematicReactions.Reactions.Stop;
        reaction.isKinematic = true;
        // The x value is the ground brake speed; the test expects 3 there.
        reaction.brakeSpeeds = new Vector2(3, 4);
        HeroController hero = MakeHero(Vector3.zero);
        Engine.RunFrames(2);
        Assert.True(hero.blockMovent);
        Assert.True(hero.brakeHeroSpeed);
        Assert.Equal(3f, hero.groundbrakeSpeed);
        Assert.True(hero.GetComponent<Rigidbody2D>().isKinematic);

        // ReleaseBlockMovement also gives the hero a non-kinematic body again.
        reaction.SendMessage("ReleaseBlockMovement");
        Assert.False(hero.blockMovent);
        Assert.False(hero.GetComponent<Rigidbody2D>().isKinematic);
        hero.transform.position = new Vector3(10, 0, 0);
        Engine.RunFrames(2);
        hero.transform.position = Vector3.zero;
        Engine.RunFrames(2);
        Assert.False(hero.blockMovent);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ColorCorrectionControlSwitchesTheCameraEffect()
    {
        // The camera carries both the colour-correction effect and its control; the control
        // switches the effect's enabled flag on the two messages.
        var camera = Make("camera", typeof(Camera), typeof(ColorCorrectionCurves), typeof(ColorCorrectionControl));
        Engine.RunFrames(1);
        camera.SendMessage("DeactivateColorCorrection");
        Assert.False(camera.GetComponent<ColorCorrectionCurves>().enabled);
        camera.SendMessage("ActivateColorCorrection");
        Assert.True(camera.GetComponent<ColorCorrectionCurves>().enabled);
    }

    // The level's follow camera (CameraFollow reads its zoom marks when it wakes).
    static CameraFollow FollowCamera()
    {
        // The rig stays inactive until its zoom marks are set, so CameraFollow reads them when the
        // rig wakes; the tagged start point is also made before that.
        var rig = new GameObject("camera_rig");
        rig.SetActive(false);
        CameraFollow follow = Part<CameraFollow>(Child(rig, "rotation_parent"), "main_camera", typeof(Camera), typeof(AudioListener));
        follow.tag = "MainCamera";
        follow.startZoomPositionA = Child(rig, "zoom_a");
        follow.startZoomPositionB = Child(rig, "zoom_b");
        follow.mChapter = new int[0];
        Make("start_point").tag = "start_point";
        rig.SetActive(true);
        return follow;
    }

    // A camera focus trigger hands the camera to a dummy that glides to the scene; the next one gives it back to the hero.
    [Fact]
    public void CameraFocusGoesToTheSceneAndBackToTheHero()
    {
        FollowCamera();
        ChangeCameraFocus toScene = Area<ChangeCameraFocus>("focus_scene", Vector3.zero);
        // The dummy is what the camera follows while the focus is on the scene. It glides toward
        // scene_view at (20, 4) at a linear speed of 2.
        toScene.dummyHero = Make("dummy_hero").transform;
        toScene.lerpToPosition = Make("scene_view").transform;
        toScene.lerpToPosition.position = new Vector3(20, 4, 0);
        toScene.lerpSpeed = 2;
        toScene.lerpSpeedLinear = true;
        ChangeCameraFocus toHero = Area<ChangeCameraFocus>("focus_hero", new Vector3(10, 0, 0));
        toHero.changeFocusToHero = true;
        // The hero trigger points back at the scene trigger; after it fires, the dummy's local
        // position is expected back at zero.
        toHero.focusToSceneResetTrigger = toScene;
        HeroController hero = MakeHero(Vector3.zero);
        Engine.RunFrames(2);
        Assert.Same(toScene.dummyHero, CameraFollow.hero);
        // By 0.6 seconds the dummy is expected to have reached (20, 4).
        Engine.RunSeconds(0.6f);
        Assert.Equal(new Vector3(20, 4, 0), toScene.dummyHero.position);

        hero.transform.position = new Vector3(10, 0, 0);
        Engine.RunFrames(2);
        Assert.Same(hero.transform, CameraFollow.hero);
        Assert.Equal(Vector3.zero, toScene.dummyHero.localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    // The level's audio mixer; each of its clip and volume lists holds sixteen entries.
    static void LevelAudioMixer()
    {
        var go = new GameObject("audio_mixer");
        go.SetActive(false);
        AudioMixer mixer = go.AddComponent<AudioMixer>();
        mixer.masterVolume = 1;
        // Reflection fills every public float array on the mixer with sixteen zeros, and every
        // public clip array with sixteen clips named after the field and index. Each clip is one
        // sample, mono, at 44100 Hz and not streamed.
        foreach (var field in typeof(AudioMixer).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
        {
            if (field.FieldType == typeof(float[])) field.SetValue(mixer, new float[16]);
            if (field.FieldType == typeof(AudioClip[]))
            {
                var clips = new AudioClip[16];
                for (int i = 0; i < clips.Length; i++) clips[i] = AudioClip.Create(field.Name + "_" + i, 1, 1, 44100, false);
                field.SetValue(mixer, clips);
            }
        }
        go.SetActive(true);
    }

    // The leap of faith: once the cinematic allows the jump, the jump key makes the hero jump, the fall's music
    // crosses in and the black overlay comes.
    [Fact]
    public void LeapOfFaithJumpsOnTheJumpKey()
    {
        MakeMenu(1);
        LevelAudioMixer();
        Audio baseMusic = Make("base_music", typeof(Audio)).GetComponent<Audio>();
        baseMusic.tag = "base_music";
        baseMusic.audioClips = new AudioClip[5];
        for (int i = 0; i < 5; i++) baseMusic.audioClips[i] = AudioClip.Create("music_" + i, 1, 1, 44100, false);
        // The fifth clip, index 4, has volume 0.8. The test expects that clip to become the menu's
        // music after the jump.
        baseMusic.volumes = new[] { 1f, 1f, 1f, 1f, 0.8f };
        baseMusic.audioSources = new[] { baseMusic.gameObject.AddComponent<AudioSource>() };
        var overlay = new GameObject("overlay_camera");
        overlay.SetActive(false);
        // The overlay camera starts disabled; the jump is expected to enable it and set its
        // animator's "active".
        overlay.AddComponent<Camera>().enabled = false;
        Animator overlayAnimator = overlay.AddComponent<Animator>();
        overlay.AddComponent<CinematicOverlayCamera>();
        overlay.SetActive(true);
        CinematicInputs leap = Make("leap_of_faith", typeof(Animator), typeof(CinematicInputs)).GetComponent<CinematicInputs>();
        leap.myAnimator = leap.GetComponent<Animator>();
        leap.enableInputs = true;
        leap.enableJump = true;
        Engine.RunFrames(2);
        Assert.False(leap.myAnimator.GetBool("jump"));

        // W is the jump key; 0.6 seconds later the jump, the disabled inputs, the music change and
        // the overlay are all expected.
        Press(KeyCode.W);
        Engine.RunSeconds(0.6f);
        Assert.True(leap.myAnimator.GetBool("jump"));
        Assert.False(leap.enableInputs);
        Assert.Same(baseMusic.audioClips[4], Menu.MusicAudioClip());
        Assert.True(overlay.GetComponent<Camera>().enabled);
        Assert.True(overlayAnimator.GetBool("active"));
        Assert.Empty(Engine.Exceptions);
    }

    // The head finds its body: the hero takes the body on, the body outside glides to the torso and goes away.
    [Fact]
    public void HeadTakesTheBodyOn()
    {
        HeroController hero = MakeHero(Vector3.zero);
        hero.heroTorso = Child(hero.gameObject, "torso");
        // The torso sits one unit above the hero; after the glide the body is expected exactly at
        // the torso's world position.
        hero.heroTorso.localPosition = new Vector3(0, 1, 0);
        HeroHead head = Make("hero_head").AddComponent<HeroHead>();
        head.hero = hero.transform;
        head.heroController = hero;
        // The hero starts at x 0 and the body at x 4. After 0.5 seconds the hero is expected at x
        // 2, halfway, the share this index names.
        head.heroLerpIndex = 0.5f;
        GameObject body = Make("body", typeof(SpriteRenderer), typeof(BoxCollider2D));
        body.transform.position = new Vector3(4, 0, 0);
        Engine.RunFrames(1);

        head.SendMessage("GetBody", body.transform); // the body's pick-up event
        Assert.True(hero.blockMovent);
        Assert.True(hero.animator.GetBool("oe_fusion"));
        Engine.RunSeconds(0.5f);
        Assert.Equal(hero.heroTorso.position, body.transform.position);
        Assert.False(body.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(2f, hero.transform.position.x, 3);
        Engine.RunSeconds(2f);
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // checks that the body was destroyed within the two seconds.
        Assert.True(body == null);
        Assert.Empty(Engine.Exceptions);
    }

    // The hero finds his arm: its music plays and the arm's zoom cinematic starts, kept among the level's objects.
    [Fact]
    public void FindingTheArmPlaysItsMusicAndZoomCinematic()
    {
        MakeMenu(1);
        LevelWorld();
        // The arm's trigger is at (-20, 10), where the hero is built below, so he overlaps it at
        // once.
        hero_Arm arm = Area<hero_Arm>("hero_arm", new Vector3(-20, 10, 0));
        Audio armAudio = arm.gameObject.AddComponent<Audio>();
        armAudio.audioClips = new[] { AudioClip.Create("finding_arm", 1, 1, 44100, false) };
        armAudio.volumes = new[] { 0.7f };
        arm.cinematicArmZoom = Make("cinematic_arm_zoom");
        Animator zoom = Part<Animator>(arm.cinematicArmZoom.transform, "zoom_animation");
        MakeHero(new Vector3(-20, 10, 0));
        Engine.RunFrames(2);

        // The arm's clip is expected on the menu's fourth audio source, at index 3.
        Assert.Same(armAudio.audioClips[0], Menu.audioSources[3].clip);
        Assert.True(zoom.GetBool("activate"));
        // The zoom cinematic is expected to be moved under the object tagged "world" and listed
        // among the objects destroyed on the hero's death.
        Assert.Same(GameObject.FindWithTag("world").transform, arm.cinematicArmZoom.transform.parent);
        Assert.Contains(arm.cinematicArmZoom, World.destroyOnDeathAdditionalGameObjects);
        Assert.Empty(Engine.Exceptions);
    }

    // An activation trigger configured for hero cinematics starts the spawned cinematic's animation at its index.
    [Fact]
    public void ActivationTriggerStartsTheHeroCinematic()
    {
        MakeMenu(1);
        GameObject cinematic = Make("hero_cinematic");
        Animator animation = Part<Animator>(cinematic.transform, "cinematic_animation");
        // The cinematic object is the World's only spawn object.
        LevelWorld(cinematic);
        ActivationTrigger trigger = Area<ActivationTrigger>("cinematic_activation", new Vector3(-20, 10, 0));
        trigger.assetType = ActivationTrigger.AssetType.HeroCinematics;
        trigger.spawnArrayIndex = 1;
        // The index 2 set here is the value expected in the animator's "cinematic_index".
        trigger.gameObject.AddComponent<HeroCinematics>().cinematicIndex = 2;
        MakeHero(new Vector3(-20, 10, 0));
        Engine.RunFrames(2);

        Assert.Equal(2, animation.GetInteger("cinematic_index"));
        Assert.True(animation.GetBool("activate"));
        Assert.True(trigger.triggerActivated);
        Assert.Empty(Engine.Exceptions);
    }

    // Past the word-scrambler tutorial the craft platform's scene uses its other camera focus and no dynamic zoom;
    // after its cinematic it opens the trigger that follows.
    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void CraftPlatformSetupFollowsTheScramblerTutorial(int savedChapter, bool tutorialPassed)
    {
        CraftPlatformTriggerSetup setup = null;
        // The scene is registered at the saved chapter plus one, the index a load through the menu
        // reaches. Saved chapter 0 counts as before the tutorial, and 1 as past it.
        Engine.RegisterScene(savedChapter + 1, "Chapter", () =>
        {
            var go = new GameObject("craft_platform");
            go.SetActive(false);
            setup = go.AddComponent<CraftPlatformTriggerSetup>();
            setup.changeCameraFocusScripts = new[] { Part<ChangeCameraFocus>(go.transform, "focus_a"), Part<ChangeCameraFocus>(go.transform, "focus_b") };
            // Focus A starts disabled, so its enabled state after the load shows which setup ran.
            // The dynamic zoom stays enabled only before the tutorial is passed.
            setup.changeCameraFocusScripts[0].enabled = false;
            setup.dynamicZoomTriggerScript = Part<DynamicZoomTrigger>(go.transform, "dynamic_zoom");
            setup.triggerAfterCinematic = Make("trigger_after_cinematic");
            setup.triggerAfterCinematic.SetActive(false);
            go.SetActive(true);
        });
        LoadChapterThroughMenu(MakeMenu(savedChapter));

        Assert.Equal(tutorialPassed, setup.changeCameraFocusScripts[0].enabled);
        Assert.Equal(!tutorialPassed, setup.changeCameraFocusScripts[1].enabled);
        Assert.Equal(!tutorialPassed, setup.dynamicZoomTriggerScript.enabled);
        // ActivateTriggersAfterCinematic is sent as the cinematic's end would send it, and it
        // activates the inactive trigger that follows.
        setup.SendMessage("ActivateTriggersAfterCinematic");
        Assert.True(setup.triggerAfterCinematic.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }
}
