/*
 * Drives level objects through the running engine and asserts what each one does to its scene.
 * Each test builds a scene from the helpers at the bottom, runs frames or seconds through Engine,
 * then checks animator flags, positions, bodies and static game state. The last check in each test
 * is that Engine.Exceptions is empty, so any exception in a component's update fails the test. The
 * helpers set up shared statics such as World.hero, MobileManager.Instance and registered
 * HostAssets paths. Tests that need a HUD or input object create it before the engine runs frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static LevelScene;

// Level objects: letter dispensers, teleporters, levers, triggers, hazards and background.
public class LevelObjectTests : GameTest
{
    // ---- letter dispensers ----

    [Fact]
    public void DispenserSpawnsTheLettersChosenOnItsDisplay()
    {
        // The loop runs once for each letter of the word the dispenser is configured to allow,
        // "cat". Each pass registers that letter's normal and scramble prefab under its own path
        // and a Georgia sprite for it. All three sprites go to the single path
        // "Sprites/letterset".
        foreach (string letter in new[] { "c", "a", "t" })
        {
            HostAssets.Register("Prefabs/Letters/letter_" + letter, LetterPrefab(letter));
            HostAssets.Register("Prefabs/Scramble_Letters/Scramble_" + letter, ScrambleLetterPrefab(letter));
            Sprite georgia = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
            georgia.name = "letterset_Georgia_" + letter;
            HostAssets.Register("Sprites/letterset", georgia);
        }
        // The scene factory assigns this variable when scene 1 loads, so the test can reach the
        // machine that scene builds.
        UseMachine machine = null;
        Engine.RegisterScene(1, "Chapter", () => machine = DispenserLevel());
        // The platform is set to Android before the menu is built, so the mobile HUD and touch
        // path are used rather than keyboard or gamepad input.
        HostApp.SetPlatform(RuntimePlatform.Android);
        Menu menu = MenuWithMobileHud();
        Engine.RunFrames(3);
        MenuScene.RegisterEmptyScene();
        menu.LoadEmptyScene();                       // the menu's start item: scene 6, whose manager loads the chapter
        Engine.RunFrames(8);                         // configured by its trigger; the display learns the allowed letters

        // The hero is placed on the display's trigger. This appears to be what allows the tap on
        // the machine's touch area to hand control to the display.
        World.hero.transform.position = machine.display.transform.position;
        Engine.RunFrames(2);
        // The tap goes to the machine's body collider named "TouchArea", which DispenserLevel
        // gives a TouchButtonWorld flagged as the use-machine trigger.
        Tap(machine.transform.Find("TouchArea").GetComponent<TouchButtonWorld>());
        Engine.RunSeconds(0.2f);                      // the HUD gives the right side to the display after 0.1 s
        Assert.True(HeroController.heroIsUsingDisplay);
        // Letter buttons are found by the name of their click handler and picked by their key. The
        // taps go in the order c, a, t.
        foreach (string letter in new[] { "c", "a", "t" }) Tap(Buttons("TouchOnCreate").First(b => b.m_Key == letter));
        // The queue holds the taps in reverse order: tapping c, a, t leaves ["t", "a", "c"].
        // Letters are then taken from its end, which gives c first.
        Assert.Equal(new[] { "t", "a", "c" }, machine.instantiationStrings);
        Tap(Buttons("TouchOnCommit").Single());
        Engine.RunSeconds(3f, 1f / 30f);             // each letter is moved out before the next comes

        Assert.Empty(machine.instantiationStrings);
        // The spawned letters are sorted by x and their characters joined. "cat" means the first
        // committed letter was moved furthest along before the next appeared.
        string spawned = string.Concat(UnityEngine.Object.FindObjectsOfType<Letter>().OrderBy(l => l.thisTransform.position.x).Select(l => l.thisLetter));
        Assert.Equal("cat", spawned);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- teleporters ----

    [Fact]
    public void LettersOnEveryPadAreCentredThenTeleportedToTheirTargets()
    {
        // The layout is a ground spanning x −5..55, pads at 10 and 14, targets at 30 and 33, the
        // configuring trigger at 50, and the hero far left at −20 so it touches nothing.
        Level();
        Ground(0f, 60f);
        GameObject padA = Pad("teleporter_a", 10f), padB = Pad("teleporter_b", 14f);
        Transform targetA = Point("target_a", 30f, 5f), targetB = Point("target_b", 33f, 5f);
        GameObject trigger = TriggerZone("teleporter_configuration", 50f);
        // This is a configuration-only trigger for more than one object. objectsCount 2 and
        // spawnArrayIndex 2 make it hand its settings to the two pads that GameWorld spawns before
        // it.
        var activation = trigger.AddComponent<ActivationTrigger>();
        activation.assetType = ActivationTrigger.AssetType.LetterTeleporter;
        activation.justConfiguration = true;
        activation.multipleConfiguration = true;
        activation.objectsCount = 2;
        activation.spawnArrayIndex = 2;                                   // the two pads spawned just before it
        var configurator = trigger.AddComponent<TeleporterConfigurator>();
        configurator.teleportPositions = new[] { targetB, targetA };      // in the order the trigger hands the pads on
        GameWorld(padA, padB, trigger);
        RealHero(-20f);
        // Both letters start off-centre on their pads, 0.4 right of pad A and 0.3 left of pad B.
        // The centring assertion therefore shows that each letter was moved.
        LetterBehaviour a = LetterAt("a", 10.4f), b = LetterAt("b", 13.7f);
        Engine.RunSeconds(1.5f);

        // The final argument 1 is the decimal precision, so x only has to match to one decimal
        // place.
        Assert.Equal(padA.transform.position.x, a.thisTransform.position.x, 1);      // centred on their pads
        Assert.Equal(padB.transform.position.x, b.thisTransform.position.x, 1);
        Engine.RunSeconds(1f);
        Assert.Equal(targetA.position.x, a.thisTransform.position.x, 1);             // then moved to their targets
        Assert.Equal(targetB.position.x, b.thisTransform.position.x, 1);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DoomTubeWaitsWhileTheTankAbsorbsThenSendsTheLettersIntoIt()
    {
        Level();
        Ground(0f, 60f);
        GameObject padA = Pad("teleporter_a", 10f), padB = Pad("teleporter_b", 14f);
        GameObject trigger = TriggerZone("doom_tube_configuration", 50f);
        // The tag selects the doom-tube variant of the configuration. The configurator added below
        // is TeleporterConfiguratorDoomTube rather than the plain TeleporterConfigurator.
        trigger.tag = "teleporter_doom_tube_new";
        var activation = trigger.AddComponent<ActivationTrigger>();
        activation.assetType = ActivationTrigger.AssetType.LetterTeleporter;
        activation.justConfiguration = true;
        activation.multipleConfiguration = true;
        activation.objectsCount = 2;
        activation.spawnArrayIndex = 2;
        var tube = trigger.AddComponent<TeleporterConfiguratorDoomTube>();
        // As in the plain teleporter test, the targets are listed B first and A second, matching
        // the order in which the trigger hands on the pads.
        tube.teleportPositions = new[] { Point("target_b", 33f, 5f), Point("target_a", 30f, 5f) };
        GameObject tankObject = new GameObject("absorption_tank");
        tankObject.transform.position = new Vector3(40f, 0f, 0f);
        // The tank's Animator sits on a child. The red_blinking assertion later finds it with
        // GetComponentInChildren.
        new GameObject("tank_animation", typeof(Animator)).transform.parent = tankObject.transform;
        TeleportIntoAbsorptionTank tank = tankObject.AddComponent<TeleportIntoAbsorptionTank>();
        // Each array has exactly one entry: one spawn point, one point inside the tank, and one
        // idle and one absorption monster prefab.
        tank.mMonsterSpawnPosition = new[] { Point("monster_spawn", 45f, 0f).gameObject };
        tank.mMonsterMoveToPosition = new[] { Point("monster_in_tank", 40f, 0f).gameObject };
        tank.mMonstersToSpawnIdle = new[] { MonsterPrefab("doom_idle") };
        tank.mMonstersToSpawnAbsoption = new[] { MonsterPrefab("doom_absorption") };
        tank.mMoveSpeed = 0.5f;
        var events = new GameObject("tank_events").AddComponent<TeleportIntoAbsorptionTankAnimationEvents>();
        events.teleportIntoAbsorptionTank = tank;
        GameWorld(padA, padB, trigger);
        RealHero(-20f);
        LetterBehaviour a = LetterAt("a", 10.4f), b = LetterAt("b", 13.7f);
        Engine.RunFrames(2);

        // SendMessage("Activate") reaches the tank the way its activation trigger would. The
        // assertion right after requires a monster to exist at once.
        tankObject.SendMessage("Activate");                                        // its activation trigger brings a monster
        Assert.NotNull(tank.mSpawnedMonster);
        // A second spawn request arrives while the first monster is still in play. The later
        // assertions only make sense if this call adds no new monster.
        events.CheckToSpawnMonster();                                              // its animation brings no second while busy
        Engine.RunSeconds(2.5f);
        Assert.True(tube.teleportIsBusy);                                          // a monster walks into the tank
        Assert.True(tankObject.GetComponentInChildren<Animator>().GetBool("red_blinking"));
        Assert.Equal(padA.transform.position.x, a.thisTransform.position.x, 1);   // letters wait, centred
        // The two animation-event calls run in order: StartAbsorption first, which must leave the
        // spawned monster active, then AbsorbtionFinished, which frees the tube.
        events.StartAbsorption();                                                  // the tank's animation events
        Assert.True(tank.mSpawnedMonster.activeSelf);
        events.AbsorbtionFinished();
        Engine.RunSeconds(1f);

        Assert.False(tube.teleportIsBusy);
        Assert.Same(tube.LettersEndPosition.transform, a.thisTransform.parent);    // the letters end in the tank
        Assert.Same(tube.LettersEndPosition.transform, b.thisTransform.parent);
        // A local position of zero means each letter is parented exactly at LettersEndPosition,
        // not merely near it.
        Assert.Equal(Vector3.zero, a.thisTransform.localPosition);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- levers, gates, platforms, timers ----

    [Fact]
    public void PulledLeverOpensItsGateStartsTheTimerAndResets()
    {
        Level();
        // WorldWith() with no objects gives a World tagged "world" but spawns nothing; the gate,
        // timer and lever are created loose in the scene.
        WorldWith();
        RealHero(0f);
        GameObject gate = new GameObject("gate", typeof(Animator));
        Assets gateAsset = gate.AddComponent<Assets>();
        gateAsset.assetType = "simple";
        // The gate's Assets is given empty trigger lists. The gate has nothing to pass activation
        // on to, so only its own "activate" bool changes.
        gateAsset.triggerObjects = new GameObject[0];
        gateAsset.activateTriggerObjectsJustOnce = new bool[0];
        GameObject timer = new GameObject("timer");
        new GameObject("timer_animation", typeof(Animator)).transform.parent = timer.transform;
        timer.AddComponent<TimerManager>();
        GameObject leverObject = new GameObject("lever", typeof(BoxCollider2D));
        leverObject.transform.position = new Vector3(1f, 0f, 0f);
        Lever lever = leverObject.AddComponent<Lever>();
        lever.gateType = "normal";
        // resetTime is 1 s. At 0.4 s the gate is open; by 1.6 s (0.4 + 1.2) it has closed; by 3.6
        // s the lever may be pulled again.
        lever.resetTime = 1f;
        lever.listLeverAssets = new[] { gate };
        lever.myTimeManager = timer.GetComponent<TimerManager>();
        Engine.RunFrames(2);

        lever.PullLeverIfPossible();
        Engine.RunSeconds(0.4f);
        Assert.True(lever.leverMadeKontakt);
        Assert.True(gate.GetComponent<Animator>().GetBool("activate"));                    // the gate opens
        Assert.True(timer.GetComponentInChildren<Animator>().GetBool("activate"));         // its timer runs
        // While the lever is in contact and its timer runs, IsPullingAllowed is false. This blocks
        // a second pull until the cycle ends.
        Assert.False(lever.IsPullingAllowed());
        Engine.RunSeconds(1.2f);
        Assert.False(gate.GetComponent<Animator>().GetBool("activate"));                   // closed after the reset time
        Engine.RunSeconds(2f);
        Assert.True(lever.IsPullingAllowed());                                             // and the lever can be pulled again
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlatformLeverRaisesItsPlatformWhileHeldAndTheResetTriggerLowersIt()
    {
        // The Android HUD is needed because the platform lever reads the mobile action button:
        // holding it raises the platform and releasing it brakes.
        HostApp.SetPlatform(RuntimePlatform.Android);
        MobileHud();
        Level();
        WorldWith();
        RealHero(0f);
        GameObject platformObject = new GameObject("lever_platform", typeof(Audio));
        Audio sound = platformObject.GetComponent<Audio>();
        // The platform's Audio gets three silent clips and three zero volumes, so its sounds can
        // play without audible output.
        sound.audioClips = Enumerable.Range(0, 3).Select(i => AudioClip.Create("platform_" + i, 0, 1, 44100, false)).ToArray();
        sound.volumes = new float[3];
        LeverPlarform platform = platformObject.AddComponent<LeverPlarform>();
        GameObject reset = TriggerZone("platform_reset", 0f);
        // The reset trigger is a child placed one unit below the platform's origin. Something
        // landing there is what lowers the platform.
        reset.transform.parent = platformObject.transform;
        reset.AddComponent<LeverPlatformReset>();
        reset.transform.localPosition = new Vector3(0f, -1f, 0f);
        GameObject leverObject = new GameObject("lever", typeof(BoxCollider2D));
        leverObject.transform.position = new Vector3(1f, 0f, 0f);
        Lever lever = leverObject.AddComponent<Lever>();
        lever.gateType = "lever_platform";
        lever.leverPlatform = platform;
        // forceDirection 1 is the direction used for this lever-platform pull. The test only
        // checks that the platform rises above y = 1.
        lever.forceDirection = 1;
        Engine.RunFrames(2);

        TouchJoystick actionButton = MobileManager.Instance.touchJoystick.GetComponent<TouchJoystick>();
        // ToogleButtonState flips the joystick's action button. The first call presses it and the
        // second at the next step releases it.
        actionButton.ToogleButtonState();                                 // the hero holds the action button and pulls
        lever.PullLeverIfPossible();
        Engine.RunSeconds(1.5f);
        float raised = platformObject.transform.position.y;
        Assert.True(raised > 1f, "raised to " + raised);
        actionButton.ToogleButtonState();                                 // lets go: the platform brakes and stays
        Engine.RunSeconds(1f);
        // After release, y must not drop below the height reached at 1.5 s. Braking may still
        // carry it a little higher.
        Assert.True(platformObject.transform.position.y >= raised);
        Assert.True(lever.IsPullingAllowed());

        // The kinematic body with a box collider stands in for a letter landing in the reset
        // trigger. Three seconds later the platform must be back at y = 0 to three decimal places.
        GameObject letter = new GameObject("letter", typeof(Rigidbody2D), typeof(BoxCollider2D));  // something lands in the reset trigger
        letter.GetComponent<Rigidbody2D>().isKinematic = true;
        letter.transform.position = reset.transform.position;
        Engine.RunSeconds(3f);
        Assert.Equal(0f, platformObject.transform.position.y, 3);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- level triggers and activations ----

    [Fact]
    public void ActivationTriggerConfiguresAndActivatesItsAsset()
    {
        // The gorge gets its own Gorge component and an Animator. The trigger passes the
        // configuration onto it because spawnArrayIndex 1 points at the object spawned just before
        // the trigger.
        GameObject gorge = new GameObject("gorge", typeof(Animator), typeof(Gorge));
        GameObject trigger = TriggerZone("activation_trigger", 5f);
        var activation = trigger.AddComponent<ActivationTrigger>();
        activation.assetType = ActivationTrigger.AssetType.Gorge;
        activation.spawnArrayIndex = 1;
        // GorgeConfiguration carries a 0.5 s wait. The assertions require the value to be copied
        // onto the Gorge and "activate" to stay false until that wait has passed: false at 3
        // frames, true at +0.6 s.
        trigger.AddComponent<GorgeConfiguration>().activationWaitTime = 0.5f;
        WorldWith(gorge, trigger);
        GameObject hero = Hero(0f);
        Engine.RunFrames(2);

        // The plain Hero body is moved into the 1×1 zone centred at x = 5, which fires the trigger
        // on the next physics pass.
        hero.transform.position = new Vector3(5f, 0f, 0f);
        Engine.RunFrames(3);
        Assert.True(activation.triggerActivated);
        Assert.Equal(0.5f, gorge.GetComponent<Gorge>().activationWaitTime);
        Assert.False(gorge.GetComponent<Animator>().GetBool("activate"));
        Engine.RunSeconds(0.6f);
        Assert.True(gorge.GetComponent<Animator>().GetBool("activate"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MultipleActivationTriggerStartsEachAssetAtItsOffsetAndSpeed()
    {
        GameObject first = new GameObject("pillar_1", typeof(Animator)), second = new GameObject("pillar_2", typeof(Animator));
        GameObject trigger = TriggerZone("multiple_activation", 50f);
        // The trigger is built inactive and switched on only after WorldWith has listed it, so its
        // start logic sees the World and the two pillars already spawned.
        trigger.SetActive(false);
        var activation = trigger.AddComponent<ActivationTrigger_Multiple_Generic>();
        activation.assetType = ActivationTrigger.AssetType.Multiple_Generic;
        activation.justConfiguration = true;
        activation.objectsCount = 2;
        activation.spawnArrayIndex = 2;                                   // hands on the objects spawned before it, last first
        // With the objects handed last first, the second pillar takes offset 0 and speed 1, and
        // the first takes offset 1 s and speed 0.5. So at 0.2 s only the second is active and the
        // first is already at 0.5 speed. By 1.2 s both are active.
        activation.activationOffsets = new[] { 0f, 1f };
        activation.animatorSpeeds = new[] { 1f, 0.5f };
        WorldWith(first, second, trigger);
        trigger.SetActive(true);                                          // spawned by the segment
        Engine.RunSeconds(0.2f);

        Assert.True(second.GetComponent<Animator>().GetBool("activate"));
        Assert.False(first.GetComponent<Animator>().GetBool("activate"));
        Assert.Equal(0.5f, first.GetComponent<Animator>().speed);
        Engine.RunSeconds(1f);
        Assert.True(first.GetComponent<Animator>().GetBool("activate"));
        Assert.True(activation.triggerActivated);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("pillar", "Player", "activate", true)]
    [InlineData("simple_hero_trigger", "Player", "activate_trigger", true)]
    [InlineData("simple_hero_trigger", "letter", "activate_trigger", false)]   // only the hero sets it off
    public void TriggerReactsByItsType(string type, string visitorTag, string parameter, bool fires)
    {
        // The zone gets an Animator so the trigger has somewhere to set the parameter named by the
        // theory row. Empty trigger-object and letter arrays keep it from touching anything else.
        GameObject zone = TriggerZone("trigger", 5f);
        zone.AddComponent<Animator>();
        Trigger trigger = zone.AddComponent<Trigger>();
        trigger.triggerType = type;
        trigger.triggerObjects = new GameObject[0];
        trigger.wordCraftLetters = new Letter[0];
        WorldWith();
        GameObject visitor = Hero(0f);
        // The visitor is re-tagged after Hero creates it. The third row tags it "letter", and a
        // "simple_hero_trigger" must then ignore it.
        visitor.tag = visitorTag;
        Engine.RunFrames(2);

        visitor.transform.position = new Vector3(5f, 0f, 0f);
        Engine.RunFrames(2);
        Assert.Equal(fires, zone.GetComponent<Animator>().GetBool(parameter));
        // triggerActive is expected to switch off exactly when the trigger fires and to stay on
        // when it ignores the visitor.
        Assert.Equal(fires, !trigger.triggerActive);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CraftPlatformTriggerOpensTheTutorialGateThroughItsAnimationTrigger()
    {
        GameObject gate = new GameObject("tutorial_gate", typeof(Animator));
        TriggerAnimation gateAnimation = gate.AddComponent<TriggerAnimation>();
        // The gate registers as the TUTORIAL_GATE entry of the additional objects to trigger, with
        // a boolean "open" set to true after a 0.5 s delay.
        gateAnimation.dictionaryType = AdditionalObjectsToTrigger.dictionaryTypes.TUTORIAL_GATE;
        gateAnimation.parfametertype = TriggerAnimation.parameterTypes.BOOLEAN;
        gateAnimation.animatorParameterName = "open";
        gateAnimation.booleanCondition = true;
        gateAnimation.timedelay = 0.5f;
        GameObject zone = TriggerZone("craft_platform_trigger", 5f);
        zone.AddComponent<Animator>();
        Audio sound = zone.AddComponent<Audio>();
        // Two sources and two clips are given. The assertion below checks the second source, so
        // the craft-platform trigger plays clip index 1.
        sound.audioSources = new[] { zone.AddComponent<AudioSource>(), zone.AddComponent<AudioSource>() };
        sound.audioClips = new[] { AudioClip.Create("clip_0", 0, 1, 44100, false), AudioClip.Create("clip_1", 0, 1, 44100, false) };
        sound.volumes = new[] { 1f, 1f };
        Trigger trigger = zone.AddComponent<Trigger>();
        trigger.triggerType = "craft_platform";
        trigger.triggerObjects = new GameObject[0];
        trigger.wordCraftLetters = new Letter[0];
        WorldWith();
        GameObject hero = Hero(0f);
        Engine.RunFrames(2);

        hero.transform.position = new Vector3(5f, 0f, 0f);
        Engine.RunFrames(2);
        // The trigger first starts the scramble tutorial cinematic. The gate opens at about 0.6 s,
        // while the zone's own "activate_trigger" stays false until after the further 4.6 s.
        Assert.True(HeroController.inScrambleTutorialCinematic);                      // the tutorial is first played
        Assert.True(sound.audioSources[1].isPlaying);
        Engine.RunSeconds(0.6f);
        Assert.True(gate.GetComponent<Animator>().GetBool("open"));                   // the gate, after its delay
        Assert.False(zone.GetComponent<Animator>().GetBool("activate_trigger"));
        Engine.RunSeconds(4.6f);
        Assert.True(zone.GetComponent<Animator>().GetBool("activate_trigger"));       // the platform after the tutorial
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RepositioningTriggerCarriesTheHeadToItsPointAndReleasesIt()
    {
        GameObject zone = TriggerZone("repositioning_trigger", 5f);
        Transform point = new GameObject("reposition_point").transform;
        // The reposition point is a child of the zone at world position (6, 2). The head ends
        // exactly there.
        point.parent = zone.transform;
        point.position = new Vector3(6f, 2f, 0f);
        zone.AddComponent<RepositioningTrigger>();
        GameObject head = new GameObject("hero_head", typeof(Rigidbody2D), typeof(CircleCollider2D));
        head.tag = "Player";
        // With gravity scale 0 the head stays where the test puts it, so its final position comes
        // only from the repositioning.
        head.GetComponent<Rigidbody2D>().gravityScale = 0f;
        JustHead justHead = head.AddComponent<JustHead>();
        // JustHead and the HUD are created before the first frames run. JustHead reads input, and
        // MyInput reads the mobile HUD's arrows.
        new GameObject("input", typeof(MyInput));
        MobileHud();
        WorldWith();
        Engine.RunFrames(2);

        // Placing the head at x = 4.6 puts its 0.5-radius circle inside the 1×1 zone around x = 5.
        head.transform.position = new Vector3(4.6f, 0f, 0f);
        Engine.RunFrames(2);
        Assert.True(justHead.blockMovement);                                           // carried: blocked and kinematic
        Assert.True(justHead.thisRigidBody.isKinematic);
        Engine.RunSeconds(0.2f);
        Assert.Equal(point.position, head.transform.position);
        Assert.False(justHead.blockMovement);
        Assert.False(justHead.thisRigidBody.isKinematic);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ElevatorTriggerStartsTheElevatorUnderTheHero()
    {
        Level();
        WorldWith();
        HeroController hero = RealHero(0f);
        GameObject zone = TriggerZone("elevator", 5f);
        // The elevator zone starts on the ground layer. The assertion that it ends on layer 0
        // requires the trigger to take it off the ground layer once the ride starts.
        zone.layer = GroundLayer;
        zone.AddComponent<Animator>();
        zone.AddComponent<Elevator>();
        Trigger trigger = zone.AddComponent<Trigger>();
        trigger.triggerType = "elevator_down";
        trigger.triggerObjects = new GameObject[0];
        trigger.wordCraftLetters = new Letter[0];
        Engine.RunFrames(2);

        hero.transform.position = new Vector3(5f, 0f, 0f);
        Engine.RunFrames(2);
        Assert.True(zone.GetComponent<Animator>().GetBool("activate"));
        Assert.True(hero.blockJump);                                                   // the hero rides it down
        Assert.Equal(0, zone.layer);
        Assert.False(trigger.triggerActive);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ControllTriggerBlocksTheHeroOrTheHead(bool justHead)
    {
        Level();
        WorldWith();
        GameObject zone = TriggerZone("controll_trigger", 5f);
        zone.AddComponent<ControllTrigger>().blockMovement = true;
        GameObject visitor;
        // The theory covers both player forms: a loose JustHead head with the mobile HUD, or the
        // full HeroController. blockMovement is read from whichever component the visitor carries.
        if (justHead)
        {
            visitor = new GameObject("hero_head", typeof(Rigidbody2D), typeof(CircleCollider2D));
            visitor.tag = "Player";
            visitor.GetComponent<Rigidbody2D>().isKinematic = true;
            visitor.AddComponent<JustHead>();
            MobileHud();
        }
        else visitor = RealHero(0f).gameObject;
        Engine.RunFrames(2);

        visitor.transform.position = new Vector3(5f, 0f, 0f);
        Engine.RunFrames(2);
        Assert.True(justHead ? visitor.GetComponent<JustHead>().blockMovement : visitor.GetComponent<HeroController>().blockMovent);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OehFusionGivesTheHeroItsFeetAndSetsItDownOnThem()
    {
        Level();
        WorldWith();
        HeroController hero = RealHero(0f);
        // HeroEvents goes on the hero_sprites child. Its heightAdjustmentIndex is what the test
        // later drives by hand in place of the fusion animation.
        HeroEvents events = hero.transform.Find("hero_sprites").gameObject.AddComponent<HeroEvents>();
        hero.thisRigidBody.isKinematic = false;                                        // standing free (no gravity here)
        hero.thisRigidBody.gravityScale = 0f;
        GameObject feet = TriggerZone("oeh_feet", 5f);
        // The feet stand at y 0.5, half a unit above the hero's start. With heightAdjustmentIndex
        // 0.5 the hero is expected at y 0.25, half that height, and with 1 it is on the feet.
        feet.transform.position = new Vector3(5f, 0.5f, 0f);
        new GameObject("foot_left", typeof(SpriteRenderer)).transform.parent = feet.transform;
        new GameObject("foot_right", typeof(SpriteRenderer)).transform.parent = feet.transform;
        feet.AddComponent<oehFusion>();
        // The feet use layer 12 and the hero's head layer 11. IgnoreLayerCollision between them
        // leaves only the body's colliders to meet the feet trigger.
        feet.layer = 12;
        hero.heroHead.gameObject.layer = 11;
        Physics2D.IgnoreLayerCollision(11, 12);                                        // the layer matrix: only the body takes the feet
        Engine.RunFrames(2);

        hero.transform.position = new Vector3(5f, 0f, 0f);
        Engine.RunFrames(2);
        Assert.True(hero.blockMovent);                                                 // the feet are fused on
        Assert.True(World.headBodyAndFeet);
        Assert.True(hero.animator.GetBool("hbf_fusion"));
        Assert.True(hero.thisRigidBody.isKinematic);
        events.heightAdjustmentIndex = 0.5f;                                           // its fusion animation lifts the hero
        Engine.RunFrames(1);
        Assert.Equal(0.25f, hero.transform.position.y, 3);
        events.heightAdjustmentIndex = 1f;
        Engine.RunFrames(1);
        Assert.Equal(feet.transform.position, hero.transform.position);                // set down on the feet, free again
        Assert.False(hero.thisRigidBody.isKinematic);
        Engine.RunSeconds(0.2f);
        // The feet object is expected to be destroyed. Unity's overloaded == makes a destroyed
        // object compare equal to null.
        Assert.True(feet == null);                                                     // the outside feet are gone
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GoTriggerCraftsGoAndHandsTheHeadItsControls()
    {
        Level();
        Ground(0f, 60f);
        GameWorld();
        HeroController hero = RealHero(-20f);
        // The hero is given a free body moving right at 3 units a second. The go trigger must then
        // make it kinematic and zero its velocity.
        hero.thisRigidBody.isKinematic = false;
        hero.thisRigidBody.gravityScale = 0f;
        hero.thisRigidBody.velocity = new Vector2(3f, 0f);
        // A full letter g is spawned at x = 4. The test reads its Letter from the word-craft
        // trigger child, which is the object stored in wordCraftLetters.
        Letter g = LetterAt("g", 4f).transform.parent.GetComponentInChildren<Letter>();
        // The head is hand-built with every component the go trigger and JustHead touch. The
        // 01_letter_o name matches the master-letter naming in LetterPrefab.
        GameObject head = new GameObject("01_letter_o", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BoxCollider2D), typeof(Animator), typeof(SpriteRenderer));
        head.tag = "Player";
        head.GetComponent<Rigidbody2D>().gravityScale = 0f;
        head.GetComponent<BoxCollider2D>().isTrigger = true;                          // its word-craft trigger
        head.GetComponent<Animator>().enabled = false;
        head.GetComponent<SpriteRenderer>().color = Color.clear;                       // its on-screen head, hidden in the intro
        head.transform.position = new Vector3(0f, 0.5f, 0f);
        new GameObject("head_sprite", typeof(SpriteRenderer)).transform.parent = head.transform;
        new GameObject("head_light", typeof(Light)).transform.parent = head.transform;
        JustHead justHead = head.AddComponent<JustHead>();
        // fallingOfDump starts true. The trigger must clear it once it hands the head its
        // controls, about 2.2 s after crafting.
        justHead.fallingOfDump = true;
        MobileHud();
        Letter o = head.AddComponent<Letter>();
        o.thisLetter = "o";
        o.masterTransform = head.transform;
        GameObject zone = TriggerZone("go_trigger", 5f);
        zone.AddComponent<Animator>();
        Trigger trigger = zone.AddComponent<Trigger>();
        trigger.triggerType = "go";
        trigger.triggerObjects = new GameObject[0];
        // The null slot is the O's place in "go". The trigger must fill it with the O that
        // arrives, as the Assert.Same below shows.
        trigger.wordCraftLetters = new[] { g, null };                                  // the G waits for its O
        Engine.RunSeconds(0.5f);

        head.transform.position = new Vector3(5f, 0.5f, 0f);                           // the head rolls in
        Engine.RunSeconds(0.2f);
        Assert.Same(o, trigger.wordCraftLetters[1]);
        Assert.True(g.animator.GetBool("activate") && o.animator.GetBool("activate"));  // "go" lights up, letter by letter
        Assert.Equal(5, o.horizontalWCIndex);
        Assert.True(hero.thisRigidBody.isKinematic);                                   // the hero is held
        Assert.Equal(Vector2.zero, hero.thisRigidBody.velocity);
        Assert.True(Menu.playingMusic);
        Engine.RunSeconds(2.2f);
        Assert.False(o.animator.enabled);                                              // then the head is the player's
        Assert.False(justHead.fallingOfDump);
        // Child 0 is head_sprite and child 1 is head_light, in the order they were parented above.
        // Their sprite is expected off and their light at intensity 0.
        Assert.False(head.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(0f, head.transform.GetChild(1).GetComponent<Light>().intensity);
        Assert.Equal(Color.white, head.GetComponent<SpriteRenderer>().color);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BendTriggerHoldsTheBOnTheHingeThenBendsAndLightsTheBeam()
    {
        Level();
        Ground(0f, 60f);
        GameWorld();
        RealHero(-20f);
        // The letters e, n, d are spawned at x 20, 21.2 and 22.4, each as the Letter on its
        // word-craft trigger, to fill slots 1–3 of "_end".
        Letter[] end = new[] { "e", "n", "d" }.Select((l, i) => LetterAt(l, 20f + 1.2f * i).transform.parent.GetComponentInChildren<Letter>()).ToArray();
        GameObject beam = new GameObject("beam", typeof(BoxCollider2D));
        // The beam starts with both collider and sprite disabled. The bend is expected to enable
        // both about 2 s after the B lands.
        beam.GetComponent<BoxCollider2D>().enabled = false;
        new GameObject("letter_b_sprite", typeof(SpriteRenderer)).transform.parent = beam.transform;
        beam.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        GameObject hinge = TriggerZone("bend_hinge", 10f);
        hinge.AddComponent<Animator>();
        Trigger trigger = hinge.AddComponent<Trigger>();
        trigger.triggerType = "bend";
        trigger.triggerObjects = new[] { beam };
        trigger.wordCraftLetters = new[] { null, end[0], end[1], end[2] };           // "_end" waits for its B
        Engine.RunSeconds(0.5f);

        LetterBehaviour b = LetterAt("b", 10f);                                        // the B lands on the hinge
        Engine.RunSeconds(0.5f);
        Assert.Same(b.transform.parent.GetComponentInChildren<Letter>(), trigger.wordCraftLetters[0]);
        Assert.True(b.GetComponent<Rigidbody2D>().isKinematic);
        // The B's master box is 1 wide in LetterPrefab. The assertion expects it widened to 3
        // while it hangs on the hinge.
        Assert.Equal(3f, b.GetComponent<BoxCollider2D>().size.x, 3);                  // widened to grab the hinge
        Assert.All(trigger.wordCraftLetters, l => Assert.True(l.animator.GetBool("activate")));
        Assert.False(trigger.triggerActive);
        Engine.RunSeconds(1.5f);
        Assert.True(hinge.GetComponent<Animator>().GetBool("activate"));               // it bends
        Assert.True(beam.GetComponent<BoxCollider2D>().enabled);                       // and the beam shines
        Assert.True(beam.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DrainTriggerTakesTheDFromItsRopeAndStopsTheRainForAWhile()
    {
        Level();
        Ground(0f, 60f);
        SoundedGameWorld();
        RealHero(-20f);
        // The rain letters are placed at x 12, 13.2, 14.4 and 15.6, to the right of the drain at
        // 10. They are already lit as "rain" before the D arrives.
        Letter[] rain = new[] { "r", "a", "i", "n" }.Select((l, i) => LetterAt(l, 12f + 1.2f * i).transform.parent.GetComponentInChildren<Letter>()).ToArray();
        GameObject clouds = new GameObject("grey_clouds", typeof(Animator));
        GameObject shower = new GameObject("rain", typeof(Animator), typeof(ParticleSystem), typeof(ParticleSystemRenderer));
        // The drain water is an Assets of type "drain" with its own AudioSource, referred to in
        // the comment as the rain's sound. It is reached later through myAnimator.
        Assets water = new GameObject("drain_water", typeof(Animator), typeof(AudioSource)).AddComponent<Assets>();   // with the rain's sound
        water.assetType = "drain";
        water.triggerObjects = new GameObject[0];
        water.activateTriggerObjectsJustOnce = new bool[0];
        Lightning lightning = new GameObject("lightning").AddComponent<Lightning>();
        GameObject splashes = new GameObject("rain_splashes");
        // Both splash animators start with "activate" true. The drain is expected to clear every
        // one of them.
        for (int i = 0; i < 2; i++) Child(splashes, "splash_" + i, typeof(Animator)).GetComponent<Animator>().SetBool("activate", true);
        GameObject zone = TriggerZone("drain_trigger", 10f);
        zone.transform.position = new Vector3(10f, 1.5f, 0f);
        zone.AddComponent<Rigidbody2D>().isKinematic = true;                           // the drain senses letters' word-craft
        zone.layer = 12;                                                               // triggers only (the layer matrix)
        // Ignoring collisions between layer 12 and the default layer 0 keeps the drain's kinematic
        // trigger from reporting ordinary bodies. Letters' word-craft triggers on layer 11 still
        // reach it.
        Physics2D.IgnoreLayerCollision(12, 0);
        zone.AddComponent<Animator>();
        SilentAudio(zone);
        Trigger trigger = zone.AddComponent<Trigger>();
        trigger.triggerType = "drain";
        trigger.triggerObjects = new[] { clouds, shower, water.gameObject, lightning.gameObject, splashes };
        trigger.wordCraftLetters = new[] { null, rain[0], rain[1], rain[2], rain[3] };  // "_rain" waits for its D
        GameObject hanging = new GameObject("rope_letter");                             // the D hangs on a rope
        GameObject rope = Child(hanging, "rope", typeof(LineRenderer));
        // Three rope joints hang at (4, 6), (4, 5) and (4, 4) with circle colliders. The drain is
        // expected to disable every one while it holds the D.
        for (int i = 0; i < 3; i++) Child(rope, "joint_" + i, new Vector3(4f, 6f - i, 0f), typeof(CircleCollider2D));
        rope.AddComponent<Rope>().doNotUseLimits = true;
        GameObject d = Child(hanging, "letter_d");
        // The D's master body starts kinematic at (4, 3), just under the lowest joint. The drain
        // must later make it non-kinematic again, with its collider enabled, once the rain
        // returns.
        GameObject master = Child(d, "01_letter", new Vector3(4f, 3f, 0f), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator));
        master.GetComponent<Rigidbody2D>().isKinematic = true;
        GameObject dTrigger = Child(d, "02_letterTrigger", typeof(BoxCollider2D));
        dTrigger.GetComponent<BoxCollider2D>().isTrigger = true;
        // The D's word-craft trigger goes on layer 11, the layer the drain's layer-12 trigger is
        // left to sense.
        dTrigger.layer = 11;
        Letter dLetter = dTrigger.AddComponent<Letter>();
        dLetter.thisLetter = "d";
        dLetter.masterTransform = master.transform;
        Engine.RunSeconds(1f);
        Assert.All(rain, l => Assert.True(l.animator.GetBool("activate")));             // "rain" is lit from the start

        master.transform.position = new Vector3(10f, 1.5f, 0f);                         // swung onto the drain
        Engine.RunSeconds(1f);
        Assert.Same(dLetter, trigger.wordCraftLetters[0]);
        Assert.All(trigger.wordCraftLetters, l => Assert.True(l.animator.GetBool("activate")));   // "drain"
        // Crafting "drain" must record "DRAIN" in the saved FoundWords dictionary. The key is
        // upper case.
        Assert.True(SaveGameWrapper.getInstance().GetDictionary("FoundWords").ContainsKey("DRAIN"));
        Assert.True(water.myAnimator.GetBool("activate"));                              // the water drains,
        // World.raining is static. Clearing it is part of stopping the rain, together with the
        // shower's "stopRain", the disabled clouds, the inactive lightning and the lowered
        // splashes.
        Assert.False(World.raining);
        Assert.True(shower.GetComponent<Animator>().GetBool("stopRain"));                // the rain stops,
        Assert.False(clouds.GetComponent<Animator>().enabled);
        Assert.False(lightning.lightningActive);
        Assert.All(splashes.GetComponentsInChildren<Animator>(), a => Assert.False(a.GetBool("activate")));
        Assert.False(master.GetComponent<BoxCollider2D>().enabled);                     // the D is held still
        Assert.All(rope.GetComponentsInChildren<CircleCollider2D>(), c => Assert.False(c.enabled));
        Engine.RunSeconds(7.5f);
        Assert.False(shower.GetComponent<Animator>().GetBool("stopRain"));               // eight seconds on, it rains again
        Assert.True(master.GetComponent<BoxCollider2D>().enabled);
        Assert.False(master.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GaspTriggerTakesInThePThenBlowsItOut()
    {
        Level();
        Ground(0f, 60f);
        SoundedGameWorld();
        HeroController hero = RealHero(-20f);
        // The letters g, a, s are placed at x 20, 21.2 and 22.4, far from the mouth, and fill
        // slots 0–2 of "gas_".
        Letter[] gas = new[] { "g", "a", "s" }.Select((l, i) => LetterAt(l, 20f + 1.2f * i).transform.parent.GetComponentInChildren<Letter>()).ToArray();
        GameObject bubble = new GameObject("gas_bubble", typeof(Animator));
        Child(bubble, "gas", new Vector3(10f, 4f, 0f));
        GameObject zone = TriggerZone("gasp_trigger", 10f);
        zone.transform.position = new Vector3(10f, 2.5f, 0f);                           // from above the ground up to the mouth
        // The 2×4 box centred at (10, 2.5) covers x 9..11 and y 0.5..4.5. A P dropped at y 0.8 is
        // inside it, and so is the mouth at (10, 3).
        zone.GetComponent<BoxCollider2D>().size = new Vector2(2f, 4f);
        zone.AddComponent<Rigidbody2D>().isKinematic = true;                           // the bubble's mouth senses letters' word-craft
        zone.layer = 12;                                                               // triggers only (the layer matrix)
        Physics2D.IgnoreLayerCollision(12, 0);
        zone.AddComponent<Animator>();
        Trigger trigger = zone.AddComponent<Trigger>();
        trigger.triggerType = "gasp";
        trigger.triggerObjects = new[] { bubble };
        trigger.wordCraftLetters = new[] { gas[0], gas[1], gas[2], null };             // "gas_" waits for its P
        trigger.lerpPosition = Point("gasp_mouth", 10f, 3f);
        Engine.RunSeconds(1f);
        Assert.All(gas, l => Assert.True(l.animator.GetBool("activate")));              // "gas" is lit from the start

        LetterBehaviour p = LetterAt("p", 10f);                                         // a P dropped into the mouth
        // The spawned P's trigger is moved to layer 11, since the zone on layer 12 ignores layer
        // 0.
        p.transform.parent.Find("02_letterTrigger").gameObject.layer = 11;             // its word-craft trigger's layer
        Engine.RunSeconds(0.5f);
        Assert.Same(p.letterScript, trigger.wordCraftLetters[3]);
        Assert.All(trigger.wordCraftLetters, l => Assert.True(l.animator.GetBool("activate")));   // "gasp"
        Assert.True(SaveGameWrapper.getInstance().GetDictionary("FoundWords").ContainsKey("GASP"));
        Assert.True(bubble.GetComponent<Animator>().GetBool("activate"));              // the bubble gasps,
        Assert.True(hero.gasp);                                                         // and so does the hero
        Assert.True(p.thisRigisbody2D.isKinematic);
        // The P is first drawn up to above y 1.5 towards the mouth at (10, 3). About 2.2 s later
        // it must be more than 2 units from that point.
        Assert.True(p.transform.position.y > 1.5f);                                     // the P is drawn up to the mouth
        Engine.RunSeconds(2.2f);
        Assert.False(bubble.GetComponent<Animator>().GetBool("activate"));             // then blown out
        Assert.True(Vector3.Distance(p.transform.position, trigger.lerpPosition.position) > 2f);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- hazards and set pieces ----

    [Fact]
    public void CrusherConfiguredByItsTriggerGoesDownAndUpInTurn()
    {
        GameObject crusher = new GameObject("crusher");
        GameObject press = new GameObject("crush_animation", typeof(Animator));
        press.transform.parent = crusher.transform;
        Crush crush = press.AddComponent<Crush>();
        // waitTimes and animationSpeeds get two slots each, matching the two animation indices 0
        // (down) and 1 (up) that the test observes.
        crush.waitTimes = new float[2];
        crush.animationSpeeds = new float[2];
        GameObject trigger = TriggerZone("crush_configuration", 50f);
        var activation = trigger.AddComponent<ActivationTrigger>();
        activation.assetType = ActivationTrigger.AssetType.Crush;
        activation.justConfiguration = true;
        activation.spawnArrayIndex = 1;
        var config = trigger.AddComponent<CrushConfiguration>();
        // Trace: the first drop waits 0.5 s at down speed 3, so speed is 3 at 0.3 s. By 0.7 s the
        // index is 1 at up speed 0.5. Up takes the 2 s wait plus a one-second state, which ends at
        // 3.5 s. The index is still 1 at 2.8 s and 0 again, at speed 3, at 3.7 s.
        config.startWaitTime = 0.5f; config.downWaitTime = 1f; config.upWaitTime = 2f; config.downSpeed = 3f; config.upSpeed = 0.5f;
        WorldWith(crusher, trigger);

        Engine.RunSeconds(0.3f);
        Animator animator = press.GetComponent<Animator>();
        Assert.Equal(3f, animator.speed);              // waiting to come down
        Engine.RunSeconds(0.4f);
        Assert.Equal(1, crush.animationIndex);         // down, now rising slowly
        Assert.Equal(0.5f, animator.speed);
        Engine.RunSeconds(2.1f);
        Assert.Equal(1, crush.animationIndex);         // the up wait plus the one-second state
        Engine.RunSeconds(0.9f);
        Assert.Equal(0, crush.animationIndex);         // comes down again
        Assert.Equal(3f, animator.speed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PressWallsDestroyALetterBetweenThem()
    {
        Level();
        Ground(0f, 60f);
        // The walls are centred at 18.95 and 21.05 and are 1 wide, so their inner faces are at
        // 19.45 and 20.55. A letter body at x = 20 spans 19.5..20.5, leaving 0.05 on each side,
        // while its 1.2-wide trigger reaches into both walls.
        PressWalls(18.95f, 21.05f);
        GameWorld();
        RealHero(-20f);
        LetterBehaviour letter = LetterAt("o", 20f);
        Engine.RunSeconds(1.5f);

        Assert.True(letter.letterDestroyed);
        Assert.True(letter.doNotRespawn);                                             // pressed letters are gone for good
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PressWallsKillTheHeroBetweenThem()
    {
        HostApp.SetPlatform(RuntimePlatform.Android);
        MobileHud();
        Level();
        Ground(0f, 60f);
        // These walls sit further apart than in the letter test: inner faces at 19.3 and 20.7. The
        // hero moved to x = 20 is expected to die within three frames.
        PressWalls(18.8f, 21.2f);
        GameWorld();
        HeroController hero = RealHero(-20f);
        // The hero's PressWallsCheck is marked as the hero kind. After the death its
        // transformIsInWallPress is expected to be false again.
        hero.gameObject.AddComponent<PressWallsCheck>().assetType = PressWallsCheck.AssetType.hero;   // on the hero prefab
        Engine.RunFrames(2);

        hero.transform.position = new Vector3(20f, 0f, 0f);                                            // he walks in
        Engine.RunFrames(3);
        Assert.True(HeroController.heroDied);
        Assert.False(hero.GetComponent<PressWallsCheck>().transformIsInWallPress);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("solid", false)]   // the word the press allows, crafted: its letters hold the walls apart
    [InlineData("sloid", true)]    // no word: the letters pass the walls' push on and are pressed
    public void PressWallsSpareTheLettersOfACraftedSolidWord(string letters, bool pressed)
    {
        HostApp.SetPlatform(RuntimePlatform.Android);
        Menu menu = MenuScene.Build();
        Engine.RunFrames(3);
        // PressLevel builds the chapter level on top of the menu scene. Two seconds of running
        // lets the segment spawn the press and the letters and lets word craft pass over them.
        World world = PressLevel(menu, letters);
        Engine.RunSeconds(2f);                                                           // word craft has run
        GameObject press = world.spawnWcObjects[0];
        // SolidWalls lists the letters found between its walls. Its count must equal the string
        // length, five for both theory rows.
        LetterBehaviour[] between = press.GetComponent<SolidWalls>().letterBehaviourScripts.ToArray();
        Assert.Equal(letters.Length, between.Length);
        // solidWordCrafted must be true on every letter for "solid" and false for "sloid". Only
        // the allowed word is crafted.
        Assert.All(between, l => Assert.Equal(!pressed, l.pressWallsCheckScript.solidWordCrafted));   // "Solid" sent with the word
        Transform left = press.transform.Find("press_wall_left"), right = press.transform.Find("press_wall_right");
        // Each wall moves one unit inward, which closes the one-unit gap PressLevel leaves between
        // each wall and the outermost letter.
        left.localPosition += Vector3.right; right.localPosition += Vector3.left;        // the press closes in
        Engine.RunSeconds(1f);

        Assert.Equal(pressed, between.Any(l => l.letterDestroyed));
        // For the crafted word, each letter must end up parented under an object tagged
        // "wall_press", so the word is held by a wall rather than destroyed.
        if (!pressed) Assert.All(between, l => Assert.Equal("wall_press", l.transform.parent.tag));   // the word is held by a wall
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HeavyReadsItsFirstEmptyRowAndCensorsFullRowsWithoutItsWords()
    {
        Level();
        Ground(0f, 60f);
        GameObject padA = Pad("teleporter_a", 30f), padB = Pad("teleporter_b", 34f);   // the level's steel teleporters
        GameObject steel = TriggerZone("teleporter_steel_configuration", 50f);
        // The "teleporter_steel" tag marks these pads as the level's steel teleporters. They are
        // configured the same way as in the plain teleporter test, with targets B then A.
        steel.tag = "teleporter_steel";
        var activation = steel.AddComponent<ActivationTrigger>();
        activation.assetType = ActivationTrigger.AssetType.LetterTeleporter;
        activation.justConfiguration = true;
        activation.multipleConfiguration = true;
        activation.objectsCount = 2;
        activation.spawnArrayIndex = 2;
        steel.AddComponent<TeleporterConfigurator>().teleportPositions = new[] { Point("target_b", 43f, 5f), Point("target_a", 40f, 5f) };
        GameWorld(padA, padB, steel);
        RealHero(-20f);
        GameObject press = new GameObject("heavy_press");
        press.tag = "heavy_press";
        press.AddComponent<SolidWalls>().pressWalls = new GameObject[0];
        Child(press, "press_animation", typeof(Animator)).AddComponent<SolidWallsAnimationEvents>();
        float[] rows = { 0f, 1.57f, 3.13f, 4.72f };                                       // four shelves of letters
        // Shelves are built for rows 1–3 only. Row 0 rests on the ground, whose top is at y 0.
        // Each shelf is 0.2 thick and centred 0.1 below its row, so its top is exactly at the row
        // height.
        foreach (float y in rows.Skip(1))
        {
            GameObject shelf = new GameObject("shelf", typeof(BoxCollider2D));
            shelf.layer = GroundLayer;
            shelf.GetComponent<BoxCollider2D>().size = new Vector2(3f, 0.2f);
            shelf.transform.position = new Vector3(10f, y - 0.1f, 0f);
        }
        GameObject heavyObject = new GameObject("heavy", typeof(Animator));
        heavyObject.transform.position = new Vector3(10f, 0f, 0f);
        BoxCollider2D wordTrigger = Child(heavyObject, "word_trigger", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        wordTrigger.isTrigger = true;
        // The word trigger is 6 wide and 1.5 high. Heavy is expected to move it to the first empty
        // row; with rows 0–2 full its offset y is 4.88.
        wordTrigger.size = new Vector2(6f, 1.5f);
        GameObject lightning = new GameObject("censor_lightning", typeof(Animator));
        Heavy heavy = heavyObject.AddComponent<Heavy>();
        heavy.heavyWords = new[] { "heavy", "heavier" };
        heavy.lightninCensorAnimator = lightning.GetComponent<Animator>();
        heavy.lightningAnimationEvents = lightning.AddComponent<LightningAnimationEvents>();
        heavy.movingGround = Point("moving_ground", 10f, 0f);
        // One ray origin is made per row, at x 7.5 and 0.5 above the row, to the left of the
        // letters at x 10. That gives four rows.
        heavy.rayPositions = rows.Select((y, i) => Point("row_" + i, 7.5f, y + 0.5f)).ToArray();
        Layers.Define(10, "letter");
        // LevelScene's LetterPrefab overload with a second argument builds the letter. Each one is
        // placed 0.05 above its row so it settles onto the shelf or ground.
        Func<float, GameObject> letterOn = y => UnityEngine.Object.Instantiate(LevelScene.LetterPrefab("x", 1.2f), new Vector3(10f, y + 0.05f, 0f), Quaternion.identity);
        for (int i = 0; i < 3; i++) letterOn(rows[i]);
        Engine.RunSeconds(1.5f);

        Assert.Equal(4.88f, wordTrigger.offset.y, 3);                                   // three rows full: it reads the fourth
        Assert.False(lightning.GetComponent<Animator>().GetBool("activate"));
        letterOn(rows[3]);
        // The check for Heavy's words runs once a second, and the censor follows a second later,
        // so 2.5 s covers one reading after the fourth row fills.
        Engine.RunSeconds(2.5f);                                                        // read once a second, censored a second later
        Assert.True(lightning.GetComponent<Animator>().GetBool("activate"));            // all full, no heavy word: censored
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BombsFallInRowsAroundTheHero()
    {
        Level();
        WorldWith();
        RealHero(50f);
        // The bomb prefab is registered through HostAssets and carries only SimpleMovement.
        // FindObjectsOfType<SimpleMovement> therefore counts bombs.
        GameObject bomb = HostAssets.NewPrefab("bomb");
        bomb.AddComponent<SimpleMovement>();
        GameObject thrower = new GameObject("bomb_controller", typeof(Audio));
        // The thrower sits at y 20, and every first-row bomb is expected between y 18 and 21. The
        // hero is at x 50, and the first row is expected at 47, 57, 67 and 77: 10 apart, starting
        // 3 left of the hero.
        thrower.transform.position = new Vector3(0f, 20f, 0f);
        Audio sound = thrower.GetComponent<Audio>();
        sound.audioSources = new[] { thrower.AddComponent<AudioSource>(), thrower.AddComponent<AudioSource>() };
        sound.audioClips = new[] { AudioClip.Create("bomb", 0, 1, 44100, false) };
        sound.volumes = new[] { 1f };
        BombController bombs = thrower.AddComponent<BombController>();
        bombs.bombPrefab = bomb;
        Engine.RunFrames(2);

        // InstantiateBombMatrix(3, 1.5) is expected to give three rows of four bombs, 1.5 s apart.
        // After 3.1 s there are 12 bombs, all listed in World.destroyOnDeathAdditionalGameObjects.
        bombs.InstantiateBombMatrix(3, 1.5f);                                       // as Garmr throws them
        Engine.RunFrames(1);
        SimpleMovement[] firstRow = UnityEngine.Object.FindObjectsOfType<SimpleMovement>();
        Assert.Equal(new[] { 47f, 57f, 67f, 77f }, firstRow.Select(b => b.transform.position.x).OrderBy(x => x).ToArray());
        Assert.All(firstRow, b => Assert.InRange(b.transform.position.y, 18f, 21f));
        Engine.RunSeconds(3.1f);
        Assert.Equal(12, UnityEngine.Object.FindObjectsOfType<SimpleMovement>().Length);   // three rows, 1.5 s apart
        Assert.All(firstRow, b => Assert.True(b.transform.position.y < -40f));              // falling at 20 to 30 a second
        Assert.Equal(12, World.destroyOnDeathAdditionalGameObjects.Count);                  // removed when the hero dies
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StrapSnapsAtTheHeroAndItsThirdHitDropsTheS()
    {
        Level();
        Ground(0f, 60f);
        GameObject trap = TriggerZone("strap", 10f);
        trap.GetComponent<BoxCollider2D>().size = new Vector2(6f, 4f);
        trap.AddComponent<Animator>();
        trap.AddComponent<LerpTo>();
        GameWorld();
        RealHero(-20f);
        LetterBehaviour s = LetterAt("s", 4f);
        s.enabled = false;                                                            // the S hangs above the trap
        Trigger trigger = trap.AddComponent<Trigger>();
        trigger.triggerType = "trap";
        trigger.triggerObjects = new[] { s.gameObject };
        trigger.wordCraftLetters = new Letter[0];
        Strap strap = trap.AddComponent<Strap>();
        strap.distancePoint = Point("strap_jaw", 10f, 0f);
        GameObject hero = Hero(0f);
        Engine.RunFrames(2);

        hero.transform.position = new Vector3(8f, 0f, 0f);                           // within 4.5 of the jaw
        Engine.RunFrames(2);
        Assert.True(trap.GetComponent<Animator>().GetBool("activate"));              // the trap snaps
        for (int hit = 0; hit < 2; hit++) trap.SendMessage("CountTrapHits");           // its animation events
        Assert.False(s.GetComponent<Animator>().GetBool("fall"));
        Assert.False(strap.TrapAttackedThreeTimes);
        trap.SendMessage("CountTrapHits");
        Assert.True(s.GetComponent<Animator>().GetBool("fall"));                                // the third hit shakes the S loose
        Engine.RunSeconds(1.1f);
        Assert.True(s.enabled);                                                      // and it falls as a letter
        Assert.False(s.thisRigisbody2D.isKinematic);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TurretAimsAtTheHeroBelowFiresAndTakesACraftedTarget()
    {
        Level();
        WorldWith();
        RealHero(5f);
        GameObject turret = new GameObject("turret", typeof(Animator));
        turret.transform.position = new Vector3(0f, 6f, 0f);
        // Every turret part is a child placed at the turret's origin (0, 6). The hero at x 5 is
        // below and to the right, which the test expects to put the turret in target mode.
        Func<string, Transform> part = name => { Transform t = new GameObject(name).transform; t.parent = turret.transform; t.localPosition = Vector3.zero; return t; };
        part("munition").gameObject.AddComponent<Munition>();
        Shoot shoot = turret.AddComponent<Shoot>();
        shoot.rotationAxes = new[] { part("axis_base"), part("axis_barrel") };
        shoot.shootBarrel = part("barrel");
        shoot.debugSphere = part("debug_sphere");
        shoot.idleTarget = new GameObject("idle_target").transform;
        shoot.idleTarget.position = new Vector3(-3f, 0f, 0f);
        GameObject turretAsset = new GameObject("turret_words", typeof(Animator));
        // Assets_Shoot links word craft to the turret. ActivateAsset with "target" and a transform
        // is expected to make that transform the turret's target.
        Assets_Shoot words = turretAsset.AddComponent<Assets_Shoot>();
        words.shootScript = shoot;
        words.triggerObjects = new GameObject[0];
        words.activateTriggerObjectsJustOnce = new bool[0];
        Engine.RunSeconds(2.5f);

        Animator animator = turret.GetComponent<Animator>();
        Assert.True(animator.GetBool("target_mode"));                                   // the hero is below and near
        Assert.True(animator.GetBool("shoot"));                                         // fully aimed: it fires
        Assert.Equal(133.3f, shoot.rotationAxes[1].eulerAngles.z, 0);
        Transform crafted = new GameObject("crafted_word").transform;
        // The crafted word at (−8, 0) is on the far side from the hero. The barrel angle is
        // expected to change from about 133.3° to 33.5° to aim at it.
        crafted.position = new Vector3(-8f, 0f, 0f);
        words.ActivateAsset(true, "target", crafted);                                    // WordCraft on "target"
        Engine.RunFrames(2);
        Assert.Same(crafted, shoot.target);
        Assert.Equal(33.5f, shoot.rotationAxes[1].eulerAngles.z, 0);                    // now aims at the word
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShootMachineDrivesOffOnItsWordStopsAtItsMarkerAndFires()
    {
        Level();
        // World's Start normally builds its layer table. With the World disabled, the test sends
        // GetLayerIndexs itself before the machine needs it.
        WorldWith().SendMessage("GetLayerIndexs");                                      // the layer table World's Start makes
        RealHero(-20f);
        GameObject machine = new GameObject("shoot_machine", typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D));
        machine.tag = "shoot_machine";
        machine.GetComponent<Rigidbody2D>().isKinematic = true;
        Assets asset = machine.AddComponent<Assets>();
        asset.assetType = "shoot_machine";
        asset.triggerObjects = new GameObject[0];
        asset.activateTriggerObjectsJustOnce = new bool[0];
        GameObject audio = new GameObject("machine_audio");
        audio.transform.parent = machine.transform;
        Audio sound = audio.AddComponent<Audio>();
        sound.audioSources = new[] { audio.AddComponent<AudioSource>(), audio.AddComponent<AudioSource>() };
        sound.audioClips = Enumerable.Range(0, 3).Select(i => AudioClip.Create("machine_" + i, 0, 1, 44100, false)).ToArray();
        sound.volumes = new[] { 1f, 1f, 1f };
        GameObject bullet = new GameObject("bullet", typeof(Rigidbody2D), typeof(BoxCollider2D));
        bullet.transform.parent = machine.transform;
        new GameObject("bullet_sprite", typeof(SpriteRenderer)).transform.parent = bullet.transform;
        bullet.AddComponent<Bullet>().velocity = 10f;
        // Munition and ShootMachine go on the machine after its bullet child exists. The bullet,
        // with velocity 10, is what a Shoot message later fires.
        machine.AddComponent<Munition>();
        machine.AddComponent<ShootMachine>();
        GameObject stop = TriggerZone("shoot_machine_stop", 4f);
        var stopper = stop.AddComponent<ShootMachineConfigurator>();
        stopper.smReactions = ShootMachineConfigurator.SootMachineReactions.StopMachine;
        // The stop zone is centred at x 4 with its marker at 4.5. The machine is expected to stop
        // exactly on the marker, to three decimal places, after 2.5 s.
        stopper.smPositionMarker = Point("stop_marker", 4.5f, 0f);
        Engine.RunFrames(2);

        asset.ActivateAsset(true, "move", null);                                        // WordCraft on "move"
        Engine.RunSeconds(1f);
        // Accelerating at 2 units/s² from rest covers ½·2·1² = 1 unit in the first second. The
        // range 0.5..1.5 allows for frame stepping.
        Assert.InRange(machine.transform.position.x, 0.5f, 1.5f);                        // speeding up, 2 a second per second
        Assert.True(machine.GetComponent<Animator>().GetBool("move"));
        Assert.True(sound.audioSources[0].isPlaying);
        Engine.RunSeconds(1.5f);
        Assert.Equal(4.5f, machine.transform.position.x, 3);                             // stopped on its marker
        Assert.Equal(1f, machine.GetComponent<Animator>().GetFloat("move_blend_index"));
        machine.SendMessage("Shoot");                                                    // its shooting animation's event
        Engine.RunSeconds(0.7f);
        Assert.True(bullet.activeSelf);
        Assert.True(bullet.GetComponent<Bullet>().shoot);
        Assert.True(bullet.transform.localPosition.y > 1f);                              // fired upwards
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RainCloudRisesAndLetsTheRainFallNearTheHero()
    {
        Level();
        WorldWith();
        HeroController hero = RealHero(-15f);
        GameObject rain = HostAssets.NewPrefab("full_screen_rain");
        new GameObject("rain_particles").transform.parent = rain.transform;
        // The particle child holds 1000 particles. particleMask counts masked particles, from 1000
        // (no rain) down to 0 (all falling).
        rain.transform.GetChild(0).gameObject.AddComponent<ParticlePlayground.PlaygroundParticlesC>().particleCount = 1000;
        GameObject cloud = new GameObject("rain_cloud");
        cloud.AddComponent<RainCloud>().fullScreenRainPrefab = rain;
        Engine.RunSeconds(1.5f);

        var particles = World.additionalGameObjects.Single().GetComponentInChildren<ParticlePlayground.PlaygroundParticlesC>();
        // The rain prefab is instantiated into World.additionalGameObjects, and exactly one must
        // exist. Its parent position is expected to be fixed at (−230, 200) rather than at the
        // hero.
        Assert.Equal(new Vector3(-230f, 200f, 0f), particles.transform.parent.position);
        Assert.InRange(particles.particleMask, 1, 999);                                // the rain fades in
        Engine.RunSeconds(5f);
        Assert.Equal(0, particles.particleMask);                                       // all of it falls by the hero
        float top = cloud.transform.position.y;
        Assert.InRange(top, 13f, 15f);                                                 // up 7, then braking as fast
        Engine.RunSeconds(0.5f);
        Assert.Equal(top, cloud.transform.position.y);
        // Moving the hero 100 units right is expected to mask all 1000 particles within two
        // frames, so the rain shows only near the hero.
        hero.transform.position = new Vector3(100f, 0f, 0f);                           // far away: no rain
        Engine.RunFrames(2);
        Assert.Equal(1000, particles.particleMask);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EscapeReleasesTheHingeBridgeAndItCollapses()
    {
        Level();
        WorldWith();
        RealHero(-20f);
        // asset builds an Assets with an Animator and empty trigger lists. It is used for the
        // escape bridge, the infinity room and its gate.
        Func<string, string, Assets> asset = (name, type) =>
        {
            Assets a = new GameObject(name, typeof(Animator)).AddComponent<Assets>();
            a.assetType = type;
            a.triggerObjects = new GameObject[0];
            a.activateTriggerObjectsJustOnce = new bool[0];
            return a;
        };
        Assets escape = asset("escape_bridge", "escape");
        GameObject bridge = new GameObject("bridge");
        bridge.transform.parent = escape.transform;
        Transform dust = new GameObject("x_particlePositions").transform;
        dust.parent = bridge.transform;
        // Two dust points sit under x_particlePositions. Each is expected to get two particle
        // systems, four in all.
        Point("dust_0", 2f, 3f).parent = dust; Point("dust_1", 6f, 3f).parent = dust;
        // The log has only a box collider. The test expects a kinematic Rigidbody2D on it right
        // after the escape and a falling one 2 s later, so the release must add the body.
        GameObject log = new GameObject("log", typeof(BoxCollider2D));                  // a log lying loose on the bridge
        log.transform.parent = bridge.transform;
        log.transform.position = new Vector3(4f, 3f, 0f);
        GameObject cart = new GameObject("cart", typeof(Rigidbody2D));                  // a cart on its hinged wheel
        cart.transform.parent = bridge.transform;
        cart.GetComponent<Rigidbody2D>().isKinematic = true;
        GameObject wheel = new GameObject("wheel", typeof(Rigidbody2D), typeof(HingeJoint2D));
        wheel.transform.parent = cart.transform;
        wheel.GetComponent<Rigidbody2D>().isKinematic = true;
        // The wheel is marked as a vehicle hinge under the cart. Both start kinematic so nothing
        // moves until the release lets them fall.
        wheel.AddComponent<HingeJointPhysics>().hingeJointType = "vehicle";
        bridge.AddComponent<HingeJointRelease>();
        InfinityRoomManager room = new GameObject("infinity_room_manager").AddComponent<InfinityRoomManager>();
        room.infinityRoom = asset("infinity_room", "simple");
        room.gates = new[] { asset("infinity_gate", "simple") };
        Engine.RunFrames(2);
        // The room and its gate are switched on first. The escape is then expected to switch both
        // off within one frame.
        room.infinityRoom.ActivateAsset(true, "infinity", null);
        room.gates[0].myAnimator.SetBool("activate", true);
        Engine.RunFrames(1);

        escape.ActivateAsset(true, "escape", null);                                     // WordCraft on "escape"
        Engine.RunFrames(1);
        Assert.True(escape.myAnimator.GetBool("activate"));
        Assert.False(room.infinityRoom.myAnimator.GetBool("activate"));                 // the room and its gates give way
        Assert.False(room.gates[0].myAnimator.GetBool("activate"));
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<ParticlePlayground.PlaygroundParticlesC>().Length);  // two kinds of dust at each point
        Assert.True(log.GetComponent<Rigidbody2D>().isKinematic);                       // held a moment
        Engine.RunSeconds(2f);                                                          // each released within 1.5 s
        Assert.False(cart.GetComponent<Rigidbody2D>().isKinematic);                     // then everything falls
        Assert.False(log.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(log.transform.position.y < 2f);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- background and decoration ----

    [Fact]
    public void ParallaxTilesFollowTheCameraAndSwitchTheirImage()
    {
        GameObject cam = Camera();
        // Six background images are registered under "Backgrounds/background_1_0" to "_5".
        // backGroundsPath plus the count 6 is how the parallax builds these names.
        for (int i = 0; i < 6; i++) HostAssets.Register("Backgrounds/background_1_" + i, HostAssets.NewPrefab("background_1_" + i));
        GameObject bg = new GameObject("world");
        // The background object stays inactive while its arrays and factors are filled, so the
        // parallax component starts with every field set when it is activated.
        bg.SetActive(false);
        var parallax = bg.AddComponent<BackgroundParallax>();
        parallax.backGroundsPath = "Backgrounds/";
        parallax.backGroundsCount = new[] { 6 };
        parallax.leftBackgrounds = new[] { Tile("background_left", -60, "background_1_5") };
        parallax.centerBackgrounds = new[] { Tile("background_center", 0, "background_1_0") };
        parallax.rightBackgrounds = new[] { Tile("background_right", 60, "background_1_1") };
        parallax.backGroundsCero = new[] { Tile("cero_l", -60, null), Tile("cero_c", 0, null), Tile("cero_r", 60, null) };
        parallax.foregrounds = new[] { Tile("foreground_l", -60, null), Tile("foreground_c", 0, null), Tile("foreground_r", 60, null) };
        // All parallax factors are 1 and smoothing is 1. The tiles then follow the camera's move
        // of 100 within three frames, giving the round numbers asserted below.
        parallax.parallaxScale = 1f; parallax.parallaxReductionFactor = 1f; parallax.xParallaxPower = 1f; parallax.yParallaxPower = 1f; parallax.smoothing = 1f;
        bg.SetActive(true);
        Engine.RunFrames(2);

        cam.transform.position = new Vector3(100f, 0f, -10f);
        Engine.RunFrames(3);

        Transform left = parallax.leftBackgrounds[0];
        // Tiles are 60 apart, three to a set, so a jump moves a tile 3 × 60 = 180 units.
        Assert.Equal(120f, left.position.x - parallax.masterBGPositions[0].x, 3);   // -60 + 180: the left tile jumped ahead of the camera
        Assert.Equal("background_1_2", left.GetChild(0).name);                     // 5 + 3 wrapped over the 6 images
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void DecorationIsOffOnAQualityLevelItDoesNotAllow(int level, bool active)
    {
        ScreenManager screens = ScreenManager.GetInstance();
        // Level 0 sets low quality and any other level medium. With mLow false the decoration is
        // expected to turn itself off only at low quality.
        if (level == 0) screens.SetToLow(); else screens.SetToMed();
        GameObject deco = new GameObject("fog");
        // The decoration is inactive while mLow is set, so the quality check on activation sees
        // the setting.
        deco.SetActive(false);
        deco.AddComponent<AdaptableGraphicsQuality>().mLow = false;
        deco.SetActive(true);
        Engine.RunFrames(1);
        Assert.Equal(active, deco.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DecorationsFollowDrawAndFlipInTheirUpdate()
    {
        Level();
        WorldWith();
        HeroController hero = RealHero(0f);
        GameObject ink = new GameObject("ink_line", typeof(LineRenderer));
        ink.AddComponent<InkLineRenderer>();
        Transform mask = new GameObject("ink_mask").transform;
        InkLine inkLine = new GameObject("ink_line_sprite").AddComponent<InkLine>();
        inkLine.maskLine = mask;
        // The sprite is 4 long. A mask at local x 1 covers a quarter of it and leaves a scale of 1
        // − 1/4 = 0.75.
        inkLine.spriteLength = 4f;
        Transform follower = new GameObject("lamp").transform;
        Constrain constrain = follower.gameObject.AddComponent<Constrain>();
        constrain.masterTransform = hero.transform;
        // Constrain keeps the lamp at the hero plus (1, 2). With the hero at (3, 1) it must end at
        // (4, 3).
        constrain.offset = new Vector2(1f, 2f);
        GameObject arrow = new GameObject("hint_arrow");
        arrow.AddComponent<DoNotFlipWithHero>();
        // With the hero facing left, DoNotFlipWithHero is expected to give the arrow an x scale of
        // −1 and leave y and z at 1.
        hero.facingRight = false;
        Engine.RunFrames(2);

        mask.localPosition = new Vector3(1f, 0f, 0f);                        // the mask wipes a quarter of the line
        hero.transform.position = new Vector3(3f, 1f, 0f);
        Engine.RunSeconds(1f);
        Assert.Equal(0.1f, ink.GetComponent<LineRenderer>().material.mainTextureScale.x, 2);   // half a unit drawn, tiled by 5
        Assert.Equal(0.75f, mask.localScale.x, 3);
        Assert.Equal(new Vector3(4f, 3f, 0f), follower.position);
        Assert.Equal(new Vector3(-1f, 1f, 1f), arrow.transform.localScale);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- scene helpers ----

    // The menu scene (scene 0) on a phone. Its mobile HUD lives on with the menu when a chapter loads, with the
    // buttons and the stick picture that the game reaches through MobileManager.Instance.
    static Menu MenuWithMobileHud()
    {
        // MenuScene.Build makes the menu and its HUD. The test wires the joystick picture to its
        // image's RectTransform and creates the three buttons and the hint image the chapter
        // reads.
        Menu menu = MenuScene.Build();
        MobileManager hud = MobileManager.Instance;
        TouchJoystick joystick = hud.touchJoystick.GetComponent<TouchJoystick>();
        joystick.m_JoyStickPic = joystick.m_JoystickImage.rectTransform;
        // Each button is a holder named after the button with an Image child named "Button". The
        // Image, not the holder, is stored on the HUD.
        Func<string, UnityEngine.UI.Image> button = name =>
        {
            GameObject holder = new GameObject(name);
            holder.transform.SetParent(hud.transform, false);
            GameObject image = new GameObject("Button", typeof(UnityEngine.UI.Image));
            image.transform.SetParent(holder.transform, false);
            return image.GetComponent<UnityEngine.UI.Image>();
        };
        hud.actionButton = button("Action"); hud.actionButton2 = button("Action2"); hud.jumpButton = button("Jump");
        hud.hintImg = button("Hint"); hud.hintImg.gameObject.AddComponent<Animator>();
        // DontDestroyOnLoad keeps the HUD when the empty scene and then the chapter load.
        UnityEngine.Object.DontDestroyOnLoad(hud.gameObject);
        return menu;
    }

    // The mobile HUD as the menu scene builds it (MyInput reads its arrows on every platform).
    static void MobileHud()
    {
        // This builds the same HUD as the menu scene without the menu, for level tests run without
        // it.
        MenuScene.BuildMobileHud();
    }

    // A finger on a world button, where its camera shows it, then lifted: the engine sends OnMouseDown and OnMouseUp
    // to the collider under it, and the button's Update calls its click handler for a tap in its rect.
    static void Tap(TouchButtonWorld button)
    {
        // The touch point is the button's world position plus its offset, projected through the
        // button's own camera. That is where the engine looks for a collider under the finger.
        Vector2 point = button.m_Camera.WorldToScreenPoint(button.transform.position + button.m_OffsetPosition);
        // The touch begins in one frame and ends in the next, so the button sees a press and a
        // release at the same point, which makes a tap.
        HostInput.SetTouches(HostInput.MakeTouch(0, point, TouchPhase.Began));
        Engine.RunFrames(1);
        HostInput.SetTouches(HostInput.MakeTouch(0, point, TouchPhase.Ended));
        Engine.RunFrames(1);
    }

    static IEnumerable<TouchButtonWorld> Buttons(string handler)
    {
        // Only buttons with a click delegate are kept, then matched by the handler method's name,
        // e.g. TouchOnCreate for letter buttons and TouchOnCommit for commit.
        return UnityEngine.Object.FindObjectsOfType<TouchButtonWorld>().Where(b => b.m_ClickDelegate != null && b.m_ClickDelegate.Method.Name == handler);
    }

    // Press walls around x = 20: two walls tagged wall_press on the ground layer, centred at <left> and <right>, and
    // the press's trigger between them.
    static void PressWalls(float left, float right)
    {
        // Each wall is 1×3 and centred at y 1.5, so it stands on the ground from y 0 to 3.
        foreach (float x in new[] { left, right })
        {
            GameObject wall = new GameObject("press_wall", typeof(BoxCollider2D));
            wall.tag = "wall_press";
            wall.layer = GroundLayer;
            wall.GetComponent<BoxCollider2D>().size = new Vector2(1f, 3f);
            wall.transform.position = new Vector3(x, 1.5f, 0f);
        }
        // The press trigger is 3×3 around x 20 and centred at y 0, so it spans x 18.5..21.5 and y
        // −1.5..1.5. Its SolidWalls lists no walls of its own.
        GameObject press = TriggerZone("press_walls", 20f);
        press.GetComponent<BoxCollider2D>().size = new Vector2(3f, 3f);
        press.AddComponent<Animator>();
        press.AddComponent<SolidWalls>().pressWalls = new GameObject[0];
    }

    // A chapter level started from the menu at its segment 1, which allows "solid" for its press (spawned at x = 20;
    // its Assets "solid_wall", its trigger and two walls tagged wall_press on the ground layer, open one unit wider on
    // each side than where they reach the letters) and spawns the letters of <letters> side by side between the walls,
    // on the letter layer; the World's ground layer, which the walls' rays see, holds ground and letters.
    static World PressLevel(Menu menu, string letters)
    {
        // The chapter scene is built from LevelScene's pieces in this order: layers and input,
        // camera with overlay, music and mixer, ground, then the hero prefab registered as
        // "Prefabs/Hero" before the World that spawns it.
        ChapterLayers();
        new GameObject("input", typeof(MyInput));
        PaperOverlay(ChapterCamera());
        Audio baseMusic = BaseMusic();
        ChapterMixer(20);
        ChapterGround();
        GameObject heroPrefab = HeroPrefab(3, 0f, 0);
        HostAssets.Register("Prefabs/Hero", heroPrefab);
        World world = ChapterWorld(baseMusic, heroPrefab, -6, new Vector3(-100, -50, 0), new Vector3(100, 50, 0), false);
        // 1536 = (1 << 9) | (1 << 10): the walls' layer 9 and the letters' layer 10, both counted
        // as ground.
        world.groundLayer = (1 << 9) | (1 << 10);
        const float spacing = 1.05f;
        // Example for "solid": 5 × 1.05 / 2 = 2.625, so the letter row spans 2.625 to each side of
        // x 20.
        float half = letters.Length * spacing / 2f;
        GameObject press = HostAssets.NewPrefab("press_walls");
        press.AddComponent<Animator>();
        press.AddComponent<BoxCollider2D>().isTrigger = true;
        // The trigger is 2·2.625 + 2 = 7.25 wide for "solid", one unit wider than the letter row
        // on each side. It is raised 1.5 so it covers y 0..3.
        press.GetComponent<BoxCollider2D>().size = new Vector2(2f * half + 2f, 3f);
        press.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 1.5f);
        Assets asset = press.AddComponent<Assets>();
        asset.assetType = "solid_wall";
        asset.myAnimator = press.GetComponent<Animator>();
        asset.triggerObjects = new GameObject[0];
        asset.activateTriggerObjectsJustOnce = new bool[0];
        asset.childAssets = new Assets[0];
        // Walls are centred at ±(half + 1.5 − 0.025), ±4.1 for "solid", so their inner faces are
        // at ±3.6. The outermost letter body's edge is at ±(half − spacing/2 + 0.5) = ±2.6, a gap
        // of exactly one unit.
        GameObject[] walls = new[] { -1f, 1f }.Select(side => Child(press, side < 0 ? "press_wall_left" : "press_wall_right", new Vector3(side * (half + 1.5f - 0.025f), 1.5f, 0f), typeof(BoxCollider2D))).ToArray();
        foreach (GameObject wall in walls)
        {
            wall.tag = "wall_press";
            // Wall layer 9 is one of the two layers in the World's groundLayer mask, so the walls'
            // rays see the other wall and the letters.
            wall.layer = 9;
            wall.GetComponent<BoxCollider2D>().size = new Vector2(1f, 3f);
        }
        press.AddComponent<SolidWalls>().pressWalls = walls;
        // Segment 1 of the chapter World allows only "solid". It spawns the press at x 20 as its
        // word-craft object and the letters as its spawn prefabs. Every entry is flagged for
        // reset.
        WorldTriggers segment = world.worldTriggers[1].GetComponent<WorldTriggers>();
        segment.allowedWords = new List<string> { "solid" };
        segment.spawnWcPrefabs = new[] { press };
        segment.spawnWcPositions = new[] { Child(segment.gameObject, "press position", new Vector3(20f, 0f, 0f)).transform };
        segment.wcObjectsReset = new[] { true };
        segment.spawnPrefabs = letters.Select(c =>
        {
            GameObject letter = LetterPrefab(c.ToString());
            letter.GetComponent<LetterChilds>().masterLetter.gameObject.layer = 10;
            return letter;
        }).ToArray();
        // Letter i is centred at 20 − half + spacing/2 + i·spacing: for "solid" at 17.9, 18.95,
        // 20, 21.05 and 22.1, each 0.8 up so its 1.5-high body sits just above the ground.
        segment.spawnPositions = letters.Select((c, i) => Child(segment.gameObject, "letter position " + i, new Vector3(20f - half + spacing / 2f + i * spacing, 0.8f, 0f)).transform).ToArray();
        segment.objectsReset = letters.Select(c => true).ToArray();
        Menu.startSegment = 1;      // chosen in the menu's segment selection
        menu.ActivateMenu(false);   // the menu closes as the game starts
        // The World is activated last, after the segment is filled and Menu.startSegment is set,
        // so its start logic begins at segment 1.
        world.gameObject.SetActive(true);
        return world;
    }

    // What every level scene holds: the main camera on its rig, the audio mixer and the input reader.
    static void Level(bool input = true)
    {
        MainCameraRig();
        Mixer();
        // DispenserLevel passes false, so that scene gets no input object from this helper.
        if (input) new GameObject("input", typeof(MyInput));
    }

    /// <summary>
    /// Layer 8 is the ground layer used by these helpers and passed to World as a mask 1 &lt;&lt; 8
    /// = 256. PressLevel uses layers 9 and 10 instead.
    /// </summary>
    const int GroundLayer = 8;

    static GameObject Ground(float top, float width)
    {
        Layers.Define(GroundLayer, "ground");
        GameObject ground = new GameObject("ground", typeof(BoxCollider2D));
        ground.tag = "ground";
        ground.layer = GroundLayer;
        ground.GetComponent<BoxCollider2D>().size = new Vector2(width, 1f);
        // The box is centred at width/2 − 5 and top − 0.5. With width 60 and top 0 it spans x
        // −5..55 and y −1..0, so its top surface lies at y = top.
        ground.transform.position = new Vector3(width / 2f - 5f, top - 0.5f, 0f);
        return ground;
    }

    // The World of a level with its word craft running (the letters' checks wait for its first pass).
    static World GameWorld(params GameObject[] spawnObjects)
    {
        RegisterSonars();
        GameObject go = new GameObject("World");
        // World and WordCraft are added while the object is inactive. World is disabled so only
        // WordCraft runs its pass once the object is activated.
        go.SetActive(false);
        go.tag = "world";
        World world = go.AddComponent<World>();
        world.enabled = false;
        world.groundLayer = 1 << GroundLayer;
        world.justGround = 1 << GroundLayer;
        world.spawnObjects = spawnObjects;
        world.spawnPrefabs = new GameObject[spawnObjects.Length];
        world.spawnParent = go.transform;
        // The sonar collider is a trigger circle under the World named WordCraft_Sonar_Collider,
        // the object word craft uses to sense letters.
        GameObject sonarCollider = new GameObject("WordCraft_Sonar_Collider", typeof(CircleCollider2D));
        sonarCollider.GetComponent<CircleCollider2D>().isTrigger = true;
        sonarCollider.transform.parent = go.transform;
        GameObject bounds = new GameObject("level boundaries");
        bounds.transform.parent = go.transform;
        Intervall area = bounds.AddComponent<Intervall>();
        // The level boundaries span −100..100 on both axes, far wider than any test layout.
        area.min = new GameObject("min").transform; area.min.position = new Vector3(-100f, -100f, 0f);
        area.max = new GameObject("max").transform; area.max.position = new Vector3(100f, 100f, 0f);
        bounds.AddComponent<LevelBoundaries>().area = area;
        go.AddComponent<WordCraft>();
        go.SetActive(true);
        return world;
    }

    // GameWorld with the World's audio sources, set up as its Start does (word-craft sounds play on them).
    static World SoundedGameWorld()
    {
        World world = GameWorld();
        // Two AudioSources are added and then ConfigoreAudioSources is sent, because the disabled
        // World's Start never runs to configure them.
        world.gameObject.AddComponent<AudioSource>(); world.gameObject.AddComponent<AudioSource>();
        world.SendMessage("ConfigoreAudioSources");
        return world;
    }

    // A letter as its prefab is built: the master letter (body, animator, behaviour) and its word-craft trigger.
    static GameObject LetterPrefab(string letter)
    {
        GameObject root = HostAssets.NewPrefab("letter_" + letter);
        root.AddComponent<InstantiationValuesManager>();
        LetterChilds childs = root.AddComponent<LetterChilds>();
        // The master letter carries the body, collider, animator and OriginalValues. Its 1×1.5 box
        // sits under a slightly wider 1.2×1.5 word-craft trigger, so the trigger overlaps
        // neighbours' and walls' space first.
        GameObject master = new GameObject("01_letter_" + letter, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(OriginalValues));
        master.tag = "letter";
        master.transform.parent = root.transform;
        master.GetComponent<BoxCollider2D>().size = new Vector2(1f, 1.5f);
        new GameObject("letter_sprite", typeof(SpriteRenderer)).transform.parent = master.transform;
        master.AddComponent<LetterBehaviour>();
        GameObject trigger = new GameObject("02_letterTrigger", typeof(BoxCollider2D));
        trigger.transform.parent = root.transform;
        trigger.GetComponent<BoxCollider2D>().isTrigger = true;
        trigger.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.5f);
        Letter letterScript = trigger.AddComponent<Letter>();
        letterScript.thisLetter = letter;
        letterScript.masterTransform = master.transform;
        // addLetterToWc is set, so the letter is meant to be taken into word craft.
        letterScript.addLetterToWc = true;
        childs.masterLetter = master.transform;
        childs.triggerLetter = trigger.transform;
        return root;
    }

    static LetterBehaviour LetterAt(string letter, float x)
    {
        // Each call builds a fresh prefab and instantiates it at y 0.8, where the 1.5-high body's
        // bottom lies at 0.05, just above a ground top of 0.
        GameObject spawn = UnityEngine.Object.Instantiate(LetterPrefab(letter), new Vector3(x, 0.8f, 0f), Quaternion.identity);
        return spawn.GetComponent<LetterChilds>().masterLetter.GetComponent<LetterBehaviour>();
    }

    // A chapter scene with a letter dispenser: the machine (touch area, queue plates, sign, display), its
    // configuring trigger, the display camera, the ground and the hero.
    static UseMachine DispenserLevel()
    {
        Level(false);
        Ground(0f, 60f);
        DisplayCameraRig();
        WordScramblerRig();
        GameObject machineObject = new GameObject("use_machine", typeof(Animator), typeof(Audio));
        // The machine is built inactive and activated only once every field and child is set, so
        // its start logic finds all the references.
        machineObject.SetActive(false);
        Audio sound = machineObject.GetComponent<Audio>();               // two sources, five clips
        sound.audioSources = new[] { machineObject.AddComponent<AudioSource>(), machineObject.AddComponent<AudioSource>() };
        sound.audioClips = Enumerable.Range(0, 5).Select(i => AudioClip.Create("machine_" + i, 0, 1, 44100, false)).ToArray();
        sound.volumes = Enumerable.Repeat(1f, 5).ToArray();
        UseMachine machine = machineObject.AddComponent<UseMachine>();
        machine.machineType = UseMachine.MachineType.useMachine;
        machine.instantiationStrings = new List<string>();
        machine.leverScripts = new Lever[0];
        machine.teleportPositions = new Transform[0];
        Func<string, Transform> child = name => { Transform t = new GameObject(name).transform; t.parent = machineObject.transform; t.localPosition = Vector3.zero; return t; };
        // New letters appear at local (1, 0.8), one unit right of the machine and at the same
        // height LetterAt uses.
        machine.letterInstantiationPosition = child("letter_instantiation"); machine.letterInstantiationPosition.localPosition = new Vector3(1f, 0.8f, 0f);
        machine.tutorialAnimator = child("UM_Tutorial").gameObject.AddComponent<Animator>();
        machine.signLettersParent = child("sign_letters");
        for (int i = 0; i < 3; i++)
        {
            Transform sign = new GameObject("sign_" + i).transform; sign.parent = machine.signLettersParent;
            new GameObject("sign_letter", typeof(SpriteRenderer)).transform.parent = sign;
        }
        Transform touchArea = child("TouchArea");                         // the machine's body, above the ground
        touchArea.localPosition = new Vector3(0f, 1.5f, 0f);
        touchArea.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        touchArea.gameObject.AddComponent<TouchButtonWorld>().isUseMachineTrigger = true;
        Transform plates = child("queue_plates");
        // Eight plates with a letter sprite each make up the queue the machine shows.
        for (int i = 0; i < 8; i++)
        {
            Transform plate = new GameObject("plate_" + i).transform; plate.parent = plates;
            new GameObject("plate_letter", typeof(SpriteRenderer)).transform.parent = plate;
        }
        plates.gameObject.AddComponent<UseMachineQueuePlatesManager>();
        Transform displayObject = child("display");
        displayObject.localPosition = new Vector3(-3f, 0f, 0f);
        displayObject.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        displayObject.GetComponent<BoxCollider2D>().size = new Vector2(2f, 3f);
        displayObject.gameObject.AddComponent<Touch_Wii>();
        Display display = displayObject.gameObject.AddComponent<Display>();
        display.audioScript = machineObject.GetComponent<Audio>();
        display.gamePadAnimator = child("gamepad_display").gameObject.AddComponent<Animator>();
        display.platePrefabs = new[] { HostAssets.NewPrefab("plate_allowed"), HostAssets.NewPrefab("plate_queue"), HostAssets.NewPrefab("plate_check") };
        foreach (GameObject plate in display.platePrefabs) plate.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
        display.mCommitCheckPrefab = HostAssets.NewPrefab("commit_check");
        Transform holder = display.mCommitCheckPrefab.transform;
        // Three nested check children, each the parent of the next, make a chain three levels deep
        // under the commit-check prefab.
        for (int i = 0; i < 3; i++) { Transform next = new GameObject("check_" + i).transform; next.parent = holder; holder = next; }
        machineObject.transform.position = new Vector3(0f, 0f, 0f);

        GameObject trigger = TriggerZone("use_machine_configuration", 40f);
        var activation = trigger.AddComponent<ActivationTrigger>();
        activation.assetType = ActivationTrigger.AssetType.UseMachine;
        activation.justConfiguration = true;
        activation.spawnArrayIndex = 1;
        var config = trigger.AddComponent<UseMachineConfiguration>();
        // The configuration allows only "cat" and sets the selection count to 3. After the three
        // taps the queue is full with t, a, c.
        config.allowedWords = "cat";
        config.setLetterSelectionCount = true;
        config.letterSelectionCount = 3;
        machineObject.SetActive(true);
        // The machine and its trigger are spawned in that order. spawnArrayIndex 1 on the trigger
        // then points back at the machine.
        GameWorld(machineObject, trigger);
        RealHero(-10f);
        return machine;
    }

    static Transform Point(string name, float x, float y)
    {
        Transform point = new GameObject(name).transform;
        point.position = new Vector3(x, y, 0f);
        return point;
    }

    static GameObject MonsterPrefab(string name)
    {
        GameObject monster = HostAssets.NewPrefab(name);
        monster.AddComponent<BoxCollider2D>();
        monster.AddComponent<Rigidbody2D>();
        new GameObject("monster_animation", typeof(Animator)).transform.parent = monster.transform;
        return monster;
    }

    // A teleporter pad: its trigger (on a kinematic body, so that resting letters are reported) and the pad's sound.
    static GameObject Pad(string name, float x)
    {
        GameObject pad = new GameObject(name, typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D));
        pad.GetComponent<Rigidbody2D>().isKinematic = true;
        pad.GetComponent<BoxCollider2D>().isTrigger = true;
        pad.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        // The 2×2 trigger is raised by 1, so it covers y 0..2 and x ±1 around the pad. Letters
        // resting on the ground over the pad sit inside it.
        pad.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 1f);
        pad.transform.position = new Vector3(x, 0f, 0f);
        Teleporter teleporter = pad.AddComponent<Teleporter>();
        teleporter.teleporterRadius = 1.5f;
        teleporter.teleportDuration = 0.5f;
        // The pad's sound is an Audio_Teleporter on a child object.
        new GameObject("teleporter_audio", typeof(Audio_Teleporter)).transform.parent = pad.transform;
        return pad;
    }

    // The scene's audio mixer: every clip and volume list of its inspector filled with sixteen entries.
    static void Mixer()
    {
        GameObject go = new GameObject("audio_mixer");
        go.SetActive(false);
        AudioMixer mixer = go.AddComponent<AudioMixer>();
        mixer.masterVolume = 1f;
        // Reflection fills every public instance float[] field with sixteen 1s and every
        // AudioClip[] field with sixteen silent clips, whatever the field names. The object is
        // inactive during this and activated afterwards.
        foreach (var f in typeof(AudioMixer).GetFields())
        {
            if (f.IsStatic) continue;
            if (f.FieldType == typeof(float[])) f.SetValue(mixer, Enumerable.Repeat(1f, 16).ToArray());
            if (f.FieldType == typeof(AudioClip[])) f.SetValue(mixer, Enumerable.Range(0, 16).Select(i => AudioClip.Create("clip_" + i, 0, 1, 44100, false)).ToArray());
        }
        go.SetActive(true);
    }

    static GameObject MainCameraRig()
    {
        GameObject cam = Camera();
        cam.transform.parent = new GameObject("camera_rig").transform;
        cam.AddComponent<MainCamera>();
        return cam;
    }

    // The hero prefab as HeroController's Awake reads it, placed as World places it.
    static HeroController RealHero(float x)
    {
        GameObject hero = new GameObject("hero");
        // The hero is built inactive, with every reference HeroController needs set before it is
        // activated.
        hero.SetActive(false);
        hero.tag = "Player";
        hero.transform.position = new Vector3(x, 0f, 0f);
        hero.AddComponent<Rigidbody2D>();
        // Two circle colliders and one box are added in this order; HeroController's Awake reads
        // them.
        hero.AddComponent<CircleCollider2D>(); hero.AddComponent<CircleCollider2D>(); hero.AddComponent<BoxCollider2D>();
        Func<string, Transform> child = name => { Transform t = new GameObject(name).transform; t.parent = hero.transform; t.localPosition = Vector3.zero; return t; };
        child("hero_sprites").gameObject.AddComponent<Animator>();
        HeroController controller = hero.AddComponent<HeroController>();
        // The top marker is 3 above the origin. Every other child sits at the origin.
        controller.heroTop = child("top"); controller.heroTop.localPosition = new Vector3(0f, 3f, 0f);
        controller.heroBottom = child("bottom");
        controller.heroHead = child("head"); controller.heroHead.gameObject.AddComponent<CircleCollider2D>();
        controller.headSprite = child("head_sprite");
        controller.armSprites = new Transform[0];
        controller.allGroundChecks = new[] { child("ground_check"), child("ground_check_body"), child("ground_check_head") };
        controller.buttonXTransform = child("button_x");
        new GameObject("button_x_sprite", typeof(SpriteRenderer)).transform.parent = controller.buttonXTransform;
        controller.footprintsLeft = child("footprints_left").gameObject; controller.footprintsLeft.AddComponent<ParticleSystem>();
        controller.footprintsRight = child("footprints_right").gameObject; controller.footprintsRight.AddComponent<ParticleSystem>();
        hero.SetActive(true);
        controller.enabled = false;                 // it stands by: its own control loop is the hero's job, not this one
        hero.GetComponent<Rigidbody2D>().isKinematic = true;
        // World.hero and World.myHeroController are static, so every object that reads the hero
        // through World finds this one.
        World.hero = hero;
        World.myHeroController = controller;
        return controller;
    }

    // The level's World (tagged "world") holding the spawned objects; its own segment loop is not run here.
    static World WorldWith(params GameObject[] spawnObjects)
    {
        GameObject go = new GameObject("world");
        // The World is disabled before activation, so it holds the spawned objects without running
        // its segment loop. Unlike GameWorld it adds no word craft.
        go.SetActive(false);
        go.tag = "world";
        World world = go.AddComponent<World>();
        world.enabled = false;
        world.spawnObjects = spawnObjects;
        world.spawnPrefabs = new GameObject[spawnObjects.Length];
        world.spawnParent = go.transform;
        go.SetActive(true);
        return world;
    }

    // Something tagged Player with a body, as the hero is to a trigger.
    static GameObject Hero(float x)
    {
        GameObject hero = new GameObject("hero", typeof(Rigidbody2D), typeof(BoxCollider2D));
        hero.tag = "Player";
        // The body is kinematic, so it stays wherever the test sets its position but still touches
        // trigger zones.
        hero.GetComponent<Rigidbody2D>().isKinematic = true;
        hero.transform.position = new Vector3(x, 0f, 0f);
        return hero;
    }

    static GameObject TriggerZone(string name, float x)
    {
        // The zone's BoxCollider2D keeps its default size, 1×1 in Unity. Tests that need another
        // size change it themselves.
        GameObject zone = new GameObject(name, typeof(BoxCollider2D));
        zone.GetComponent<BoxCollider2D>().isTrigger = true;
        zone.transform.position = new Vector3(x, 0f, 0f);
        return zone;
    }

    static GameObject Camera()
    {
        GameObject cam = new GameObject("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        // At z −10 the camera looks at the z = 0 plane where every test object lies.
        cam.transform.position = new Vector3(0f, 0f, -10f);
        return cam;
    }

    static Transform Tile(string name, float x, string image)
    {
        Transform tile = new GameObject(name).transform;
        tile.position = new Vector3(x, 0f, 0f);
        // A null image makes an empty tile. Otherwise the image is an empty child whose name the
        // parallax test reads to see which background the tile shows.
        if (image != null) new GameObject(image).transform.parent = tile;
        return tile;
    }
}
