/*
 * Builds Unity scene objects for tests out of plain GameObjects, with all positions, layers, tags
 * and collider sizes set in code. ChapterWorld ties the chapter pieces together: it calls
 * ChapterSonar for the three sonar prefabs, Child for its placed transforms and Segment for its
 * two segments, and it takes the hero prefab that HeroPrefab returns. Layers 9 and 10, declared by
 * ChapterLayers, reappear as the masks 1 << 9 and 1 << 10 in the World and the hero, and as the
 * layers of the ground and the master letter. Several rigs are built while inactive, then filled
 * and switched on, so their components start up only after their fields are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;

// The scene-building pieces that several test files share: the chapter level (layers, camera, overlay, music, mixer,
// ground, World with its segments), the hero, letter and sonar prefabs, the display and word-scrambler rigs.
public static class LevelScene
{
    // ---------------------------------------------------------------- children

    // A child of <parent> placed at its parent's origin.
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name, components);
        // Passing false keeps the child's local transform, so the new object, created at the world
        // origin, ends up at the parent's origin.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // A child of <parent> at <localPosition>.
    public static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // This call keeps world position, but the local position set next overrides it, so the
        // result depends only on localPosition.
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = localPosition;
        return go;
    }

    // An Audio with one source and three silent clips.
    public static Audio SilentAudio(GameObject go)
    {
        // An existing Audio is reused. A second AudioSource is still added on every call, so
        // calling this twice on one object leaves two sources there.
        Audio audio = go.GetComponent<Audio>() ?? go.AddComponent<Audio>();
        audio.audioSources = new[] { go.AddComponent<AudioSource>() };
        // Clips and volumes are parallel arrays of length 3, and each slot has a null clip at
        // volume 1.
        audio.audioClips = new AudioClip[] { null, null, null };
        audio.volumes = new[] { 1f, 1f, 1f };
        return audio;
    }

    // ---------------------------------------------------------------- the chapter level

    // The chapter level's layers: 9 ground, 10 letter.
    public static void ChapterLayers()
    {
        // These numbers must stay in step with the masks 1 << 9 (512) and 1 << 10 (1024) and the
        // layer assignments in ChapterGround, ChapterWorld, HeroPrefab and LetterPrefab.
        Layers.Define(9, "ground");
        Layers.Define(10, "letter");
    }

    // The main camera (with its effects) on its holder, and the hint camera; returns the main camera.
    public static GameObject ChapterCamera()
    {
        GameObject holder = new GameObject("camera holder");
        GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener), typeof(Fisheye_C), typeof(FastBloom_C), typeof(MotionBlur), typeof(VortexEffect), typeof(NoiseEffect), typeof(MainCamera));
        cam.transform.SetParent(holder.transform);
        cam.tag = "MainCamera";
        cam.GetComponent<Camera>().orthographicSize = 10;
        // The letter list starts empty rather than null.
        cam.GetComponent<MainCamera>().letterBehaviours = new List<LetterBehaviour>();
        // The hint camera is neither parented nor returned, so it can only be reached through its
        // tag.
        new GameObject("hint camera", typeof(Camera)).tag = "gamePad_camera";
        return cam;
    }

    // The paper overlay under the main camera.
    public static void PaperOverlay(GameObject cam)
    {
        GameObject paper = new GameObject("paper overlay");
        // The overlay is built while inactive and switched on only after its camera, renderer and
        // colors are set.
        paper.SetActive(false);
        paper.tag = "paper_overlay";
        paper.transform.SetParent(cam.transform);
        Overlay overlay = paper.AddComponent<Overlay>();
        overlay.myCamera = cam.GetComponent<Camera>();
        overlay.effectSpriteRenderer = paper.AddComponent<SpriteRenderer>();
        // Each of the four colors is the default (0, 0, 0, 0).
        overlay.predefinedColors = new Color[4];
        paper.SetActive(true);
    }

    // The base music (silent), tagged "base_music".
    public static Audio BaseMusic()
    {
        GameObject music = new GameObject("base music");
        music.tag = "base_music";
        return SilentAudio(music);
    }

    // The audio mixer: every clip list <entries> empty clips, every volume list <entries> times 1.
    public static void ChapterMixer(int entries)
    {
        GameObject mixer = new GameObject("audio mixer");
        mixer.SetActive(false);
        AudioMixer audioMixer = mixer.AddComponent<AudioMixer>();
        // Reflection fills every public instance field by type: AudioClip[] fields get <entries>
        // nulls and float[] fields get <entries> ones. For example, entries = 3 gives {null, null,
        // null} and {1, 1, 1}, and fields of other types are left untouched.
        foreach (var f in typeof(AudioMixer).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
        {
            if (f.FieldType == typeof(AudioClip[])) f.SetValue(audioMixer, new AudioClip[entries]);
            else if (f.FieldType == typeof(float[])) f.SetValue(audioMixer, Enumerable.Repeat(1f, entries).ToArray());
        }
        mixer.SetActive(true);
    }

    // The ground (layer 9), 200 wide, its top at y = 0.
    public static void ChapterGround()
    {
        GameObject ground = new GameObject("ground", typeof(BoxCollider2D));
        ground.layer = 9;
        ground.tag = "ground";
        // The box is 1 high and centered at y = -0.5, so it spans y = -1 to 0 and x = -100 to 100.
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.GetComponent<BoxCollider2D>().size = new Vector2(200, 1);
    }

    // The level's World (inactive): its hero prefab spawned at x = heroX, word craft, bounds and segments 0 and 1;
    // registers the golden and white sonars first (<lit>: see ChapterSonar).
    public static World ChapterWorld(Audio baseMusic, GameObject heroPrefab, float heroX, Vector3 boundsMin, Vector3 boundsMax, bool lit)
    {
        // Both sonars are registered under their load paths before the World object is created.
        // The same <lit> flag governs these two and the word-craft sonar.
        HostAssets.Register("GoldenWords/Wordcraft_Sonar_Gold", ChapterSonar("Wordcraft_Sonar_Gold", "golden_sonar", lit));
        HostAssets.Register("WhiteBubbleWords/Wordcraft_Sonar_White", ChapterSonar("Wordcraft_Sonar_White", "white_bubble_sonar", lit));
        GameObject worldObject = new GameObject("World");
        // The World stays inactive here and is returned that way.
        worldObject.SetActive(false);
        worldObject.tag = "world";
        // Three AudioSources sit beside the World component.
        for (int i = 0; i < 3; i++) worldObject.AddComponent<AudioSource>();
        World world = worldObject.AddComponent<World>();
        world.chapterIndex = 1;
        // All three ground masks hold only layer 9 (value 512).
        world.groundLayer = 1 << 9;
        world.justGround = 1 << 9;
        world.wCGround = 1 << 9;
        world.blackFiller = new Texture2D(4, 4);
        world.baseMusicAudio = baseMusic;
        world.heroPrefab = heroPrefab;
        // The start point sits at y = 0.05, just above the ground's top at y = 0.
        world.startPoint = Child(worldObject, "start point", new Vector3(heroX, 0.05f, 0)).transform;
        world.spawnParent = Child(worldObject, "spawn parent", Vector3.zero).transform;
        Child(worldObject, "WordCraft_Sonar_Collider", Vector3.zero, typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().isTrigger = true;
        GameObject bounds = Child(worldObject, "level boundaries", Vector3.zero, typeof(Intervall), typeof(LevelBoundaries));
        // The bounds object is at local zero, so min and max sit at boundsMin and boundsMax
        // relative to the World object.
        bounds.GetComponent<Intervall>().min = Child(bounds, "min", boundsMin).transform;
        bounds.GetComponent<Intervall>().max = Child(bounds, "max", boundsMax).transform;
        bounds.GetComponent<LevelBoundaries>().area = bounds.GetComponent<Intervall>();
        worldObject.AddComponent<WordCraft>().wordcraftSonarPrefab = ChapterSonar("Wordcraft_Sonar", "wc_sonar", lit);
        // Both segments are built from the same start point and spawn parent as the World.
        world.worldTriggers = new[] { Segment(world, 0), Segment(world, 1) };
        return world;
    }

    // Segment <number> of the world: starting at the world's start point, zoom 10, nothing spawned or allowed.
    public static GameObject Segment(World world, int number)
    {
        GameObject segmentObject = Child(world.gameObject, "segment " + number, Vector3.zero);
        WorldTriggers segment = segmentObject.AddComponent<WorldTriggers>();
        segment.triggerNumber = number;
        segment.startPoint = world.startPoint;
        segment.newStartPoint = world.startPoint;
        segment.spawnParent = world.spawnParent;
        // The chained assignment points both zoom points at the world's start point.
        segment.zoomPointA = segment.zoomPointB = world.startPoint;
        // One chained assignment sets zoomA, zoomB and cameraStartZoom to 10.
        segment.zoomA = segment.zoomB = segment.cameraStartZoom = 10;
        // Every list and array below starts empty rather than null, with zero spawns and zero
        // allowed words.
        segment.allowedWords = new List<string>();
        segment.spawnPrefabs = new GameObject[0];
        segment.spawnPositions = new Transform[0];
        segment.objectsReset = new bool[0];
        segment.spawnWcPrefabs = new GameObject[0];
        segment.spawnWcPositions = new Transform[0];
        segment.wcObjectsReset = new bool[0];
        segment.objectsBeforeTriggerPrefabs = new GameObject[0];
        segment.objectsBeforeTriggerPrefabsPositions = new Transform[0];
        segment.wordsAlreadyCraftedinScene = new string[0];
        return segmentObject;
    }

    // A sonar prefab (silent audio) with its light tagged <tag>; unless <lit>, the light waits until its word is crafted.
    public static GameObject ChapterSonar(string name, string tag, bool lit)
    {
        GameObject sonar = HostAssets.NewPrefab(name);
        sonar.AddComponent<Sonar>();
        sonar.AddComponent<Animator>();
        SilentAudio(sonar);
        GameObject light = new GameObject("light", typeof(CircleCollider2D));
        light.tag = tag;
        light.GetComponent<CircleCollider2D>().isTrigger = true;
        // The light is a trigger circle of radius 4 on a child named "light".
        light.GetComponent<CircleCollider2D>().radius = 4;
        // A disabled collider raises no trigger events until it is enabled.
        if (!lit) light.GetComponent<CircleCollider2D>().enabled = false; // lit when its word is crafted
        light.transform.SetParent(sonar.transform);
        return sonar;
    }

    // The hero prefab, which the World instantiates at its start point: <audioSources> sources, ground checks at
    // y = groundCheckY, the distance trigger on layer <distanceLayer>.
    public static GameObject HeroPrefab(int audioSources, float groundCheckY, int distanceLayer)
    {
        GameObject hero = HostAssets.NewPrefab("hero");
        hero.tag = "Player";
        hero.AddComponent<Rigidbody2D>();
        // Adds <audioSources> sources, so 0 adds none.
        for (int i = 0; i < audioSources; i++) hero.AddComponent<AudioSource>();
        // Each of the two identical feet circles has radius 0.3 and its center at y = 0.3, so it
        // spans y = 0 to 0.6 and touches the hero's origin.
        var feet0 = hero.AddComponent<CircleCollider2D>(); feet0.radius = 0.3f; feet0.offset = new Vector2(0, 0.3f);
        var feet1 = hero.AddComponent<CircleCollider2D>(); feet1.radius = 0.3f; feet1.offset = new Vector2(0, 0.3f);
        // The body box is 1.6 high with its center at y = 1, so it spans y = 0.2 to 1.8.
        var body = hero.AddComponent<BoxCollider2D>(); body.size = new Vector2(0.8f, 1.6f); body.offset = new Vector2(0, 1f);
        HeroController hc = hero.AddComponent<HeroController>();
        GameObject sprites = Child(hero, "hero_sprites", Vector3.zero, typeof(Animator), typeof(HeroEvents));
        hc.heroSprites = sprites.transform;
        hc.heroEvents = sprites.GetComponent<HeroEvents>();
        hc.heroTop = Child(hero, "top", new Vector3(0, 2, 0)).transform;
        hc.heroBottom = Child(hero, "bottom", Vector3.zero).transform;
        hc.heroHead = Child(hero, "head", new Vector3(0, 1.7f, 0), typeof(CircleCollider2D)).transform;
        hc.heroBody = Child(hero, "body", new Vector3(0, 1f, 0)).transform;
        hc.headSprite = Child(sprites, "head sprite", new Vector3(0, 1.7f, 0)).transform;
        hc.headRayOrigin = Child(hero, "head ray", new Vector3(0, 1.7f, 0)).transform;
        hc.heroTorso = Child(hero, "torso", new Vector3(0, 1f, 0)).transform;
        hc.feetPosition = Child(hero, "feet", Vector3.zero).transform;
        hc.heroArm = Child(sprites, "arm", new Vector3(0, 1.2f, 0)).transform;
        // Three arm sprite objects, each with a SpriteRenderer, hang under the sprite holder.
        hc.armSprites = new[] { Child(sprites, "arm0", Vector3.zero, typeof(SpriteRenderer)).transform, Child(sprites, "arm1", Vector3.zero, typeof(SpriteRenderer)).transform, Child(sprites, "arm2", Vector3.zero, typeof(SpriteRenderer)).transform };
        GameObject distance = Child(hero, "distance trigger", new Vector3(0, 1, 0), typeof(BoxCollider2D));
        // The distance trigger goes on the caller's layer, which need not be 9 or 10.
        distance.layer = distanceLayer;
        distance.GetComponent<BoxCollider2D>().isTrigger = true;
        hc.distanceTrigger = distance.GetComponent<BoxCollider2D>();
        Vector3 groundCheck = new Vector3(0, groundCheckY, 0);
        // All three ground checks share the point (0, groundCheckY, 0).
        hc.allGroundChecks = new[] { Child(hero, "ground0", groundCheck).transform, Child(hero, "ground1", groundCheck).transform, Child(hero, "ground2", groundCheck).transform };
        // The two lift points both sit at y = 2.5, above the top marker at y = 2.
        hc.liftedLetterpositions = new[] { Child(hero, "lift0", new Vector3(0, 2.5f, 0)).transform, Child(hero, "lift1", new Vector3(0, 2.5f, 0)).transform };
        GameObject buttonX = Child(hero, "button x", new Vector3(0, 2.5f, 0), typeof(Animator));
        Child(buttonX, "sprite", Vector3.zero, typeof(SpriteRenderer));
        hc.buttonXTransform = buttonX.transform;
        hc.buttonXAnimator = buttonX.GetComponent<Animator>();
        hc.footprintsLeft = Child(hero, "footprints left", Vector3.zero, typeof(ParticleSystem));
        hc.footprintsRight = Child(hero, "footprints right", Vector3.zero, typeof(ParticleSystem));
        hc.footprintsLeftPos = Child(hero, "footprints left pos", Vector3.zero).transform;
        hc.footprintsRightPos = Child(hero, "footprints right pos", Vector3.zero).transform;
        // The environment mask holds layer 9 (the ground) and the letter mask holds layer 10 (the
        // master letters).
        hc.environmentLayer = 1 << 9;
        hc.letterLayer = 1 << 10;
        hero.AddComponent<HeroEasterEggs>().myHeroController = hc;
        // The words prefab list starts empty.
        hero.GetComponent<HeroEasterEggs>().justWordsPrefabs = new GameObject[0];
        return hero;
    }

    // A letter prefab: the root (LetterChilds), the master letter (layer 10) with its body and the word-craft trigger
    // beside it, both <width> wide.
    public static GameObject LetterPrefab(string letter, float width)
    {
        GameObject root = HostAssets.NewPrefab("letter_" + letter);
        root.tag = "letter_parent";
        root.AddComponent<InstantiationValuesManager>();
        LetterChilds childs = root.AddComponent<LetterChilds>();
        GameObject master = new GameObject("01_master_" + letter);
        master.transform.SetParent(root.transform);
        master.layer = 10;
        master.tag = "letter";
        // Gravity scale 3 here matches the letterGravityScale stored in OriginalValues on the next
        // lines.
        master.AddComponent<Rigidbody2D>().gravityScale = 3;
        // The box is <width> by 1.5 with its center at y = 0.75, so its bottom lies on the
        // master's origin. For example, width 2 spans x = -1 to 1 and y = 0 to 1.5.
        master.AddComponent<BoxCollider2D>().size = new Vector2(width, 1.5f);
        master.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.75f);
        master.AddComponent<Animator>();
        master.AddComponent<OriginalValues>().letterGravityScale = 3;
        master.AddComponent<LetterBehaviour>();
        Child(master, "letter_sprite", Vector3.zero, typeof(SpriteRenderer));
        GameObject trigger = new GameObject("02_letterTrigger");
        // The trigger is a sibling of the master under the root, not a child of the master.
        trigger.transform.SetParent(root.transform);
        trigger.AddComponent<BoxCollider2D>().isTrigger = true;
        // The trigger copies the master's size and offset, so both boxes cover the same area at
        // the root's origin.
        trigger.GetComponent<BoxCollider2D>().size = new Vector2(width, 1.5f);
        trigger.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.75f);
        Letter l = trigger.AddComponent<Letter>();
        l.thisLetter = letter;
        l.addLetterToWc = true;
        childs.masterLetter = master.transform;
        childs.triggerLetter = trigger.transform;
        return root;
    }

    // ---------------------------------------------------------------- word craft without the chapter level

    // A sonar prefab: animator, sonar and its trigger collider.
    public static GameObject SonarPrefab(string name)
    {
        GameObject sonar = HostAssets.NewPrefab(name);
        sonar.AddComponent<Animator>();
        sonar.AddComponent<Sonar>();
        // The trigger collider sits on a child at the sonar's origin, with the default radius.
        Child(sonar, "sonar_collider", typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().isTrigger = true;
        return sonar;
    }

    // The golden and the white sonar, registered where word craft loads them.
    public static void RegisterSonars()
    {
        HostAssets.Register("GoldenWords/Wordcraft_Sonar_Gold", SonarPrefab("Wordcraft_Sonar_Gold"));
        HostAssets.Register("WhiteBubbleWords/Wordcraft_Sonar_White", SonarPrefab("Wordcraft_Sonar_White"));
    }

    // The scramble letter a display shows: the letter (animator, sprite) over its plate holder.
    public static GameObject ScrambleLetterPrefab(string letter, Sprite sprite = null)
    {
        // The Sprite parameter defaults to null, and then the letter_sprite renderer shows
        // nothing.
        GameObject root = HostAssets.NewPrefab("Scramble_" + letter);
        root.AddComponent<WsLetter>();
        GameObject animated = Child(root, "letter_animation", typeof(Animator));
        GameObject image = Child(animated, "letter_sprite", typeof(SpriteRenderer));
        image.GetComponent<SpriteRenderer>().sprite = sprite;
        // The hierarchy nests four deep: root, letter_animation, letter_sprite, plate_holder.
        Child(image, "plate_holder");
        return root;
    }

    // The camera that films a display: backgrounds, button hints (child 5) and the timer (child 7), by child index.
    public static void DisplayCameraRig()
    {
        GameObject cam = new GameObject("display_camera");
        cam.SetActive(false);
        // The rig sits far from the level at (500, 500), 10 units toward the viewer.
        cam.transform.position = new Vector3(500f, 500f, -10f);
        // Eight empty children are created in order, so child_i is GetChild(i). Only children 0, 1
        // and 7 get content, and the rest stay empty.
        for (int i = 0; i < 8; i++) Child(cam, "child_" + i);
        cam.transform.GetChild(0).gameObject.AddComponent<SpriteRenderer>();
        cam.transform.GetChild(1).gameObject.AddComponent<SpriteRenderer>();
        GameObject timer = cam.transform.GetChild(7).gameObject;
        // Under child 7, the timer holds an animator child and a digits holder with two digit
        // slots.
        Child(timer, "timer_animation", typeof(Animator));
        GameObject digits = Child(timer, "digits");
        Child(digits, "digit_0");
        Child(digits, "digit_1");
        // The Camera is added but disabled, and the rig becomes active only after DisplayCamera is
        // attached.
        cam.AddComponent<Camera>().enabled = false;
        cam.AddComponent<DisplayCamera>();
        cam.SetActive(true);
    }

    // The word scrambler's camera and canvas, which hold the scramble letters a display shows.
    public static void WordScramblerRig()
    {
        GameObject buttonX = new GameObject("button_x");
        buttonX.tag = "button_x";
        Child(buttonX, "button_x_animation", typeof(Animator));
        // Each instruction object is named and tagged with the same string, and each has an
        // animated child.
        foreach (string tag in new[] { "button_instruction_a", "button_instruction_b" })
        {
            GameObject instruction = new GameObject(tag);
            instruction.tag = tag;
            Child(instruction, "animation", typeof(Animator));
        }
        GameObject canvasRoot = new GameObject("ws_canvas_root");
        canvasRoot.tag = "Ws_Canvas";
        GameObject canvas = Child(canvasRoot, "ws_canvas");
        // Six canvas elements are created, and only the first gets an Animator.
        for (int i = 0; i < 6; i++) Child(canvas, "element_" + i);
        canvas.transform.GetChild(0).gameObject.AddComponent<Animator>();
        GameObject arrows = Child(canvasRoot, "out_of_bounds_arrows");
        // The nested Child calls create arrow_0 and arrow_1, each with its own animated child.
        for (int i = 0; i < 2; i++) Child(Child(arrows, "arrow_" + i), "animation", typeof(Animator));
        Child(canvasRoot, "scrambler_full_alert");
        GameObject wsCamera = new GameObject("ws_camera");
        wsCamera.tag = "Ws_Camera";
        WordScramblerUI ui = wsCamera.AddComponent<WordScramblerUI>();
        // All three layout arrays start empty rather than null.
        ui.adjustedElements = new RectTransform[0];
        ui.positions2to1 = new Vector2[0];
        ui.positions16to9 = new Vector2[0];
        GameObject scrambler = new GameObject("word_scrambler", typeof(Camera), typeof(Touch_Wii), typeof(Audio));
        // The scrambler stays inactive until its WordScrambler has both spawn point objects and
        // its camera is disabled.
        scrambler.SetActive(false);
        Child(scrambler, "white_background", typeof(SpriteRenderer));
        WordScrambler ws = scrambler.AddComponent<WordScrambler>();
        ws.letterSpawnPointObject = Child(scrambler, "letter_spawn");
        ws.remainingLetterSpawnPointObject = Child(scrambler, "remaining_spawn");
        scrambler.GetComponent<Camera>().enabled = false;
        scrambler.SetActive(true);
    }
}
