/*
 * Drives xUnit play-through tests of a 2D Unity platform game's hero, letters, segments and
 * camera. Most tests call StartGame, which saves chapter 1 segment 1, builds the menu and clicks
 * its play button to load a hand-built chapter scene, with the test's own props added by a
 * callback. The tests then feed keys, axes, HUD buttons and animation events, step the engine by
 * frames or seconds, and assert on hero, letter, world, camera and save state. BuildChapterScene
 * assembles the camera rig, audio, ground, world, boundaries and three segments. It creates
 * several objects inactive and activates them once their fields are set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static LevelScene;

/// <summary>
/// Every test asserts that Engine.Exceptions is empty after stepping the engine, on top of its own
/// state checks.
/// </summary>
public class HeroWorldTests : GameTest
{
    // ---------- Input mapping ----------

    [Fact]
    public void InputMapping_KeysAndPadAnswerTheHerosQueries()
    {
        // Only the HUD and an input component are built; there is no menu, chapter scene or hero,
        // so the queries are read straight off MyInput's static methods.
        BuildMobileHud();
        Make("Input", typeof(MyInput));
        // Three keys are held at once; after one frame right, jump-down, lift, action-down and
        // throw-down all report true, and left reports false.
        HostInput.SetKey(KeyCode.RightArrow, true);
        HostInput.SetKey(KeyCode.W, true);
        HostInput.SetKey(KeyCode.Space, true);
        Engine.RunFrames(1);
        Assert.True(MyInput.RightKeyPressed());
        Assert.False(MyInput.LeftKeyPressed());
        Assert.True(MyInput.JumpKeyDown());
        Assert.True(MyInput.LiftKeyPressed());
        Assert.True(MyInput.ActionKeyDown());
        Assert.True(MyInput.ThrowKeyDown());
        // On the second frame with W still held, JumpKeyDown turns false while JumpKeyPressed
        // stays true, so the Down query answers only on the frame the key first goes down.
        Engine.RunFrames(1);
        Assert.False(MyInput.JumpKeyDown());
        Assert.True(MyInput.JumpKeyPressed());

        // In the second half, keys are cleared, a joystick name is set, the horizontal axis is
        // pushed fully left and joystick button 0 is held; after a frame left, axis -1 and
        // jump-down report, and IsKeyboardInUse is false.
        HostInput.ReleaseAll();
        HostInput.SetJoystickNames("Controller (XBOX 360 For Windows)");
        HostInput.SetAxis("Horizontal", -1f);
        HostInput.SetKey(KeyCode.JoystickButton0, true);
        Engine.RunFrames(1);
        Assert.True(MyInput.HorizontalKeyPressed("left"));
        Assert.Equal(-1f, MyInput.GetHorizontalAxisValue());
        Assert.True(MyInput.JumpKeyDown());
        Assert.False(MyInput.IsKeyboardInUse());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void InputMapping_TouchJoystickAnswersOnlyOnAMobilePlatform()
    {
        // The platform is set to Android before the HUD is built; MyInput then holds the HUD's
        // TouchJoystick as its static m_TouchJoyStick, and the stick's jump button and toggle
        // answer JumpKeyDown and ActionKeyPressed.
        HostApp.SetPlatform(RuntimePlatform.Android);
        TouchJoystick stick = BuildMobileHud();
        Make("Input", typeof(MyInput));
        Engine.RunFrames(1);
        Assert.Same(stick, MyInput.m_TouchJoyStick);
        stick.MobileJumpButton();
        Assert.True(MyInput.JumpKeyDown());
        stick.ToogleButtonState();
        Assert.True(MyInput.ActionKeyPressed());
        Assert.Empty(Engine.Exceptions);

        // After NewRun(saveFolder), with the platform switched to a Windows player and no new
        // MyInput made, the freshly built joystick ends up inactive and MyInput holds no joystick.
        NewRun(saveFolder);
        HostApp.SetPlatform(RuntimePlatform.WindowsPlayer);
        stick = BuildMobileHud();
        Engine.RunFrames(1);
        Assert.False(stick.gameObject.activeSelf);
        Assert.Null(MyInput.m_TouchJoyStick);
    }


    // ---------- Hero moves ----------

    [Fact]
    public void HeroMoves_RunsWalksJumpsAndLands()
    {
        // StartGame leaves an assembled hero; half a second lets it settle on the ground, whose
        // top is y = 0 (a 1-unit box centred at y = -0.5).
        StartGame();
        HeroController hero = World.myHeroController;
        Engine.RunSeconds(0.5f);
        Assert.True(hero.heroIsgrounded);
        float start = hero.transform.position.x;

        // Hold sets both the key and the Horizontal axis; after a second the hero has covered more
        // than 4 units and its x velocity matches runningSpeed to one decimal.
        Hold(KeyCode.RightArrow, 1f);
        Engine.RunSeconds(1f);
        Assert.True(hero.transform.position.x > start + 4f);
        Assert.Equal(hero.runningSpeed, hero.thisRigidBody.velocity.x, 1);
        Assert.True(hero.facingRight);
        Assert.True(hero.animator.GetFloat("WalkRunIndex") > 0.9f);

        HostInput.ReleaseAll();
        // At half the axis with no key held, the x velocity is asserted between -0.6 and -0.4
        // times runningSpeed; for example, a runningSpeed of 10 would need a value between -6 and
        // -4.
        HostInput.SetAxis("Horizontal", -0.5f);
        Engine.RunSeconds(1f);
        Assert.False(hero.facingRight);
        Assert.InRange(hero.thisRigidBody.velocity.x, -0.6f * hero.runningSpeed, -0.4f * hero.runningSpeed);

        HostInput.ReleaseAll();
        // Standing still for half a second first makes groundY the resting height that the landing
        // is compared against.
        Engine.RunSeconds(0.5f);
        float groundY = hero.transform.position.y;
        // Press taps W; 0.2 s later the hero is above groundY + 1, the jump flag is set and the
        // animator's heroIsGrounded is false; 2 s later it has landed at groundY to one decimal
        // and the flag is cleared.
        Press(KeyCode.W);
        Engine.RunSeconds(0.2f);
        Assert.True(hero.jump);
        Assert.True(hero.transform.position.y > groundY + 1f);
        Assert.False(hero.animator.GetBool("heroIsGrounded"));
        Engine.RunSeconds(2f);
        Assert.True(hero.heroIsgrounded);
        Assert.False(hero.jump);
        Assert.Equal(groundY, hero.transform.position.y, 1);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HeroMoves_GripsALadderAndClimbsIt()
    {
        StartGame(() =>
        {
            // The ladder is a trigger tagged ladder at x = 12; its 1 x 12 box, offset up by 6,
            // spans x 11.5 to 12.5 and y 0 to 12, so it stands on the ground in the hero's path.
            GameObject ladder = Make("Ladder", typeof(BoxCollider2D));
            ladder.tag = "ladder";
            ladder.transform.position = new Vector3(12f, 0f, 0f);
            BoxCollider2D box = ladder.GetComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(1f, 12f);
            box.offset = new Vector2(0f, 6f);
            ladder.AddComponent<LadderSetup>().grippSide = 1;
        });
        HeroController hero = World.myHeroController;
        Hold(KeyCode.RightArrow, 1f);
        Engine.RunSeconds(0.5f);
        HostInput.ReleaseAll();
        // Reaching the ladder grips it without any up input: climbLadder is set, the animator
        // mirrors it and gravityScale is 0, so gravity no longer acts.
        Assert.True(hero.climbLadder);
        Assert.True(hero.animator.GetBool("climbLadder"));
        Assert.Equal(0f, hero.thisRigidBody.gravityScale);
        float bottom = hero.transform.position.y;
        // Vertical axis 1 climbs at climbingSpeed, and x is asserted at 12 with zero decimals, the
        // ladder's centre.
        HostInput.SetAxis("Vertical", 1f);
        Engine.RunSeconds(1f);
        Assert.Equal(hero.climbingSpeed, hero.thisRigidBody.velocity.y, 1);
        Assert.True(hero.transform.position.y > bottom + 3f);
        Assert.Equal(12f, hero.transform.position.x, 0);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HeroMoves_JumpsOntoARopeHangsOnItsEndAndJumpsOff()
    {
        // The rope hangs from (13, 9.9) with 8 joints 0.7 apart, so its last joint sits at 9.9 -
        // 0.7 x 7 = 5.0; the hero runs a quarter second, jumps and has grabbed it 0.3 s later.
        StartGame(() => BuildRope(new Vector3(13f, 9.9f, 0f), 8));
        HeroController hero = World.myHeroController;
        Hold(KeyCode.RightArrow, 1f);
        Engine.RunSeconds(0.25f);
        Press(KeyCode.W);
        Engine.RunSeconds(0.3f);
        HostInput.ReleaseAll();
        Assert.True(hero.ropeGrabbed);
        Assert.True(hero.animator.GetBool("ropeGrabbed"));
        // While on the rope the body is kinematic, so forces no longer move it; after 1.5 s it has
        // been carried to ropeEndPosition.
        Assert.True(hero.thisRigidBody.isKinematic);
        Engine.RunSeconds(1.5f);
        Rope rope = GameObject.Find("Rope").GetComponent<Rope>();
        Assert.Equal(rope.ropeEndPosition.x, hero.transform.position.x, 1);
        Assert.Equal(rope.ropeEndPosition.y, hero.transform.position.y, 1);

        // A second W press lets go, checked straight after Press: the body is dynamic again with
        // an upward velocity above 5, and 2 s later the hero is back on the ground below y = 0.5.
        Press(KeyCode.W);
        Assert.False(hero.ropeGrabbed);
        Assert.False(hero.thisRigidBody.isKinematic);
        Assert.True(hero.thisRigidBody.velocity.y > 5f);
        Engine.RunSeconds(2f);
        Assert.False(hero.ropeGrabbed);
        Assert.True(hero.heroIsgrounded);
        Assert.True(hero.transform.position.y < 0.5f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HeroMoves_HangsOnACliffEdgeAndClimbsOver()
    {
        StartGame(() =>
        {
            // The wall's 2 x 5.5 box centred at (14, 2.75) spans x 13 to 15 and y 0 to 5.5. The
            // thin cliff_hanger box at x 12.95 covers x 12.9 to 13.0 and y 4.5 to 5.5, which is
            // the wall's upper left edge.
            GameObject wall = Make("Wall", typeof(BoxCollider2D));
            wall.tag = "ground";
            wall.layer = GroundLayer;
            wall.transform.position = new Vector3(14f, 2.75f, 0f);
            wall.GetComponent<BoxCollider2D>().size = new Vector2(2f, 5.5f);
            GameObject cliff = Make("Cliff edge", typeof(BoxCollider2D));
            cliff.tag = "cliff_hanger";
            cliff.layer = GroundLayer;
            cliff.transform.position = new Vector3(12.95f, 5f, 0f);
            cliff.GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 1f);
            // The hang child is where the hero is held while hanging, and the top child (13.6,
            // 5.5) lies on the wall's top face, where the climb ends.
            Child(cliff, "hang").transform.position = new Vector3(12.5f, 3.8f, 0f);
            Child(cliff, "top").transform.position = new Vector3(13.6f, 5.5f, 0f);
        });
        HeroController hero = World.myHeroController;
        Hold(KeyCode.RightArrow, 1f);
        Engine.RunSeconds(0.2f);
        Press(KeyCode.W);
        Engine.RunSeconds(0.8f);
        HostInput.ReleaseAll();
        // Jumping at the wall catches the edge: the animator's cliff_hanger bool is on, the body
        // is kinematic and the position equals the hang child's exactly.
        Assert.True(hero.animator.GetBool("cliff_hanger"));
        Assert.True(hero.thisRigidBody.isKinematic);
        Assert.Equal(new Vector3(12.5f, 3.8f, 0f), hero.transform.position);

        // Up input climbs over; after release and half a second more, the hero stands at the top
        // child's position to one decimal with the body dynamic again.
        HostInput.SetAxis("Vertical", 1f);
        Engine.RunSeconds(1f);
        HostInput.ReleaseAll();
        Engine.RunSeconds(0.5f);
        Assert.False(hero.animator.GetBool("cliff_hanger"));
        Assert.False(hero.thisRigidBody.isKinematic);
        Assert.Equal(13.6f, hero.transform.position.x, 1);
        Assert.Equal(5.5f, hero.transform.position.y, 1);
        Assert.Empty(Engine.Exceptions);
    }

    // A rope as a level holds it: numbered joints (kinematic bodies with hinge joints and "rope" triggers) under a Rope.
    static void BuildRope(Vector3 top, int joints)
    {
        // The rope object stays inactive until every joint exists, so the Rope component added
        // here does not run Awake or OnEnable before its settings and children are in place.
        GameObject ropeObject = new GameObject("Rope", typeof(LineRenderer));
        ropeObject.SetActive(false);
        ropeObject.transform.position = top;
        Rope rope = ropeObject.AddComponent<Rope>();
        rope.curveSamplePoints = 3;
        rope.ropeWidth = 0.1f;
        // jointDistance matches the -0.7 spacing used for the joints' local positions below.
        rope.jointDistance = -0.7f;
        for (int i = 0; i < joints; i++)
        {
            // Joint i is named by its index and sits 0.7 x i below the top; with 8 joints, local y
            // runs 0, -0.7 and so on down to -4.9.
            GameObject joint = Child(ropeObject, i.ToString(), typeof(Rigidbody2D), typeof(CircleCollider2D));
            joint.transform.localPosition = new Vector3(0f, -0.7f * i, 0f);
            joint.tag = "rope";
            joint.GetComponent<Rigidbody2D>().isKinematic = true;
            joint.GetComponent<CircleCollider2D>().isTrigger = true;
            joint.GetComponent<CircleCollider2D>().radius = 0.3f;
            // Each joint except the first hinges to the previous joint's body. GetChild(i - 1) is
            // that joint because children are added in index order and nothing else is parented to
            // the rope; joint 0 has no hinge.
            if (i > 0) joint.AddComponent<HingeJoint2D>().connectedBody = ropeObject.transform.GetChild(i - 1).GetComponent<Rigidbody2D>();
        }
        ropeObject.SetActive(true);
    }

    /// <summary>
    /// Nothing here releases the input; tests stop it with HostInput.ReleaseAll or SetKey(key,
    /// false).
    /// </summary>
    static void Hold(KeyCode key, float axis)
    {
        HostInput.SetKey(key, true);
        HostInput.SetAxis("Horizontal", axis);
    }

    // ---------- Letters carried ----------

    [Fact]
    public void LettersCarried_ActionKeyGripsTheLetterUpLiftsItItFollowsAndIsThrown()
    {
        StartGame(() => LetterInSegment1(new Vector3(1.2f, 0f, 0f)), RuntimePlatform.WindowsPlayer); // a PC: keys only
        HeroController hero = World.myHeroController;
        // spawnObjects[0] is the spawned letter root; its LetterChilds names the master child,
        // which carries the Rigidbody2D and LetterBehaviour.
        Transform letter = world.spawnObjects[0].transform;
        Transform master = letter.GetComponent<LetterChilds>().masterLetter;
        Engine.RunSeconds(1f);
        // Holding Space for two frames only starts the push (pushBegin). The grip completes after
        // the PushLetter animation event is sent, and pullLetter is then the master transform.
        HostInput.SetKey(KeyCode.Space, true);
        Engine.RunFrames(2);
        Assert.True(hero.pushBegin);
        HeroAnimationEvent("PushLetter");
        Engine.RunFrames(2);
        Assert.Same(master, hero.pullLetter);
        // After the LiftLetter event and Up, the whole letter root, not just the master, is lifted
        // and re-parented under heroArm; after the Lifted event it sits exactly on the first
        // lifted-letter position.
        HeroAnimationEvent("LiftLetter");
        Press(KeyCode.UpArrow);
        Assert.True(hero.letterLifted);
        Assert.Same(letter, hero.liftedLetter);
        Assert.Same(hero.heroArm, letter.parent);
        Engine.RunSeconds(0.5f);
        HeroAnimationEvent("Lifted");
        Assert.Equal(hero.liftedLetterpositions[0].position, letter.position);

        // Releasing Space and walking right does not drop the letter: once the hero stops, the
        // letter is still exactly at that position, carried by the arm it is parented to.
        HostInput.SetKey(KeyCode.Space, false);
        Engine.RunSeconds(1f);
        Hold(KeyCode.RightArrow, 1f);
        Engine.RunSeconds(0.5f);
        HostInput.ReleaseAll();
        Engine.RunSeconds(0.5f);
        Assert.Equal(hero.liftedLetterpositions[0].position, letter.position);

        MobileManager.Instance.UpArrowDown();       // the HUD's up button throws (no key does)
        Engine.RunFrames(1);
        Assert.True(hero.throwing);
        // Throwing takes two steps like gripping: the HUD button sets throwing, and the
        // ThrowLetter event releases the letter with the master's velocity set to exactly
        // throwForce. Two seconds later the master has landed more than 3 units right of the
        // hero's position at the throw.
        HeroAnimationEvent("ThrowLetter");
        Assert.False(hero.letterLifted);
        Assert.Equal(hero.throwForce, master.GetComponent<Rigidbody2D>().velocity);
        float heroX = hero.transform.position.x;
        Engine.RunSeconds(2f);
        Assert.True(master.position.x > heroX + 3f);
        Assert.True(master.GetComponent<LetterBehaviour>().letterIsGrounded);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LettersCarried_TheGrippedLetterIsPushedAndPulled()
    {
        // The platform defaults to Android here, unlike the lift test.
        StartGame(() => LetterInSegment1(new Vector3(1.2f, 0f, 0f)));
        HeroController hero = World.myHeroController;
        Transform master = world.spawnObjects[0].GetComponent<LetterChilds>().masterLetter;
        Engine.RunSeconds(1f);
        HostInput.SetKey(KeyCode.Space, true);
        Engine.RunFrames(2);
        HeroAnimationEvent("PushLetter");
        float letterX = master.position.x;
        // Moving right with the grip held pushes: the master is gripped, moves more than a unit in
        // half a second and stays ahead of the hero.
        Hold(KeyCode.RightArrow, 1f);
        Engine.RunSeconds(0.5f);
        Assert.True(hero.pushLetter);
        Assert.True(master.GetComponent<LetterBehaviour>().letterGripped);
        Assert.True(master.position.x > letterX + 1f);
        Assert.True(master.position.x > hero.transform.position.x);

        float pushedX = master.position.x;
        // Holding left (key plus axis -1) with right released pulls instead: pullingLetter is set,
        // the hero keeps facing right towards the letter, and the master moves back by more than
        // 0.5.
        Hold(KeyCode.LeftArrow, -1f);
        HostInput.SetKey(KeyCode.RightArrow, false);
        Engine.RunSeconds(0.5f);
        Assert.True(hero.pullingLetter);
        Assert.True(hero.facingRight);
        Assert.True(master.position.x < pushedX - 0.5f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LettersCarried_AFixedLetterIsGrippedButNotLifted()
    {
        StartGame(() => LetterInSegment1(new Vector3(1.2f, 0f, 0f)));
        HeroController hero = World.myHeroController;
        Transform master = world.spawnObjects[0].GetComponent<LetterChilds>().masterLetter;
        // The letter is marked fixed through the Letter script that LetterBehaviour references,
        // before the engine runs; gripping still works below, but the lift leaves the letter under
        // its spawned root.
        master.GetComponent<LetterBehaviour>().letterScript.fixedLetter = true;
        Engine.RunSeconds(1f);
        HostInput.SetKey(KeyCode.Space, true);
        Engine.RunFrames(2);
        HeroAnimationEvent("PushLetter");
        Engine.RunFrames(2);
        Assert.Same(master, hero.pullLetter);
        HeroAnimationEvent("LiftLetter");
        MobileManager.Instance.UpArrowDown();
        Engine.RunFrames(2);
        Assert.False(hero.letterLifted);
        Assert.Null(hero.liftedLetter);
        Assert.Same(world.spawnObjects[0].transform, master.parent);
        Assert.Empty(Engine.Exceptions);
    }

    // An animation event of the hero's animator (clips do not play: the host calls them).
    static void HeroAnimationEvent(string name)
    {
        // SendMessage calls the named method on every component of hero_sprites that has one
        // (HeroEvents in BuildHeroPrefab); World.hero is the current instance, so this also
        // reaches a respawned hero.
        World.hero.transform.Find("hero_sprites").SendMessage(name);
    }

    /// <summary>
    /// Must be called from StartGame's buildMore callback, because world is assigned by
    /// BuildChapterScene just before that callback runs. Positions are local to segment 1 at x =
    /// 10, so (1.2, 0, 0) puts the letter at x = 11.2 and (-5, 4, 0) puts it at (5, 4).
    /// </summary>
    void LetterInSegment1(Vector3 localPosition)
    {
        WorldTriggers segment = world.worldTriggers[1].GetComponent<WorldTriggers>();
        // Resources.Load reads the path that StartGame registered for letter a.
        segment.spawnPrefabs[0] = (GameObject)Resources.Load("Prefabs/Letters/letter_a");
        segment.spawnPositions[0].localPosition = localPosition;
    }

    // ---------- Letters: physics, hazards, respawn ----------

    [Fact]
    public void Letters_ALetterFallingOnSpikesIsDestroyedAndRespawnedIntoTheSpawnObjects()
    {
        StartGame(() =>
        {
            // The letter starts at world (5, 4) and falls onto the spikes trigger directly below
            // it at (5, 0.5).
            LetterInSegment1(new Vector3(-5f, 4f, 0f));
            GameObject spikes = Make("Spikes", typeof(BoxCollider2D));
            spikes.tag = "spikes_death";
            spikes.transform.position = new Vector3(5f, 0.5f, 0f);
            spikes.GetComponent<BoxCollider2D>().isTrigger = true;
        });
        GameObject letter = world.spawnObjects[0];
        LetterBehaviour behaviour = letter.GetComponent<LetterChilds>().masterLetter.GetComponent<LetterBehaviour>();
        Engine.RunSeconds(1f);
        // One second in, the letter is marked destroyed; 2.2 s later the old root compares equal
        // to null, because Unity's == reports destroyed objects as null.
        Assert.True(behaviour.letterDestroyed);
        Engine.RunSeconds(2.2f);
        Assert.True(letter == null);
        // A clone of letter_a fills the same slot under spawnParent, flagged respawn, with
        // instantiationIndex 0 where the prefab holds -1.
        GameObject respawned = world.spawnObjects[0];
        Assert.NotNull(respawned);
        Assert.Equal("letter_a(Clone)", respawned.name);
        Assert.Same(world.spawnParent, respawned.transform.parent);
        Assert.True(respawned.GetComponent<LetterChilds>().masterLetter.GetComponent<LetterBehaviour>().respawn);
        Assert.Equal(0, respawned.GetComponent<InstantiationValuesManager>().instantiationIndex);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("trap_death", true)]
    [InlineData("container_platform", false)]
    public void Letters_TheHazardDecidesWhetherTheLetterComesBack(string hazardTag, bool respawns)
    {
        // This repeats the spikes test's fall onto a trigger with the given tag; after 3.2 s the
        // original is gone in both cases, and only trap_death refills the spawn slot.
        StartGame(() =>
        {
            LetterInSegment1(new Vector3(-5f, 4f, 0f));
            GameObject hazard = Make("Hazard", typeof(BoxCollider2D));
            hazard.tag = hazardTag;
            hazard.transform.position = new Vector3(5f, 0.5f, 0f);
            hazard.GetComponent<BoxCollider2D>().isTrigger = true;
        });
        GameObject letter = world.spawnObjects[0];
        Engine.RunSeconds(3.2f);
        Assert.True(letter == null);
        Assert.Equal(respawns, world.spawnObjects[0] != null);
        Assert.Empty(Engine.Exceptions);
    }

    // ---------- Death and respawn ----------

    [Fact]
    public void Death_HazardKillsHeroAndWorldRespawnsItAndResetsTheSegment()
    {
        StartGame(() =>
        {
            // A glass trap trigger at (13, 1) lies in the hero's path to the right.
            GameObject hazard = Make("Glass trap", typeof(BoxCollider2D));
            hazard.tag = "glas_trap_death";
            hazard.transform.position = new Vector3(13f, 1f, 0f);
            hazard.GetComponent<BoxCollider2D>().isTrigger = true;
        });
        GameObject firstHero = World.hero;
        GameObject firstBlock = world.spawnObjects[0];
        Hold(KeyCode.RightArrow, 1f);
        Engine.RunSeconds(1f);
        HostInput.ReleaseAll();
        // heroDied is static on HeroController while deathStarted belongs to the instance;
        // World.death is true after four more seconds.
        Assert.True(HeroController.heroDied);
        Assert.True(World.myHeroController.deathStarted);
        Engine.RunSeconds(4f);
        Assert.True(World.death);
        // The loop steps one frame at a time, up to 300, until World.hero is no longer the first
        // instance, so the checks run at the respawn rather than after a fixed delay.
        for (int i = 0; i < 300 && World.hero == firstHero; i++) Engine.RunFrames(1);
        // After the respawn, world.guiColor's alpha is above 0.9, the old hero and block are
        // destroyed and a new hero stands at the start point. The block is re-created at segment
        // 1's BlockPosition, world (15, 0.5, 0), and the death counter is 1.
        Assert.True(world.guiColor.a > 0.9f);
        Assert.True(firstHero == null);
        Assert.NotNull(World.hero);
        Assert.Equal(world.startPoint.position, World.hero.transform.position);
        Assert.True(firstBlock == null);
        Assert.NotNull(world.spawnObjects[0]);
        Assert.Equal(world.worldTriggers[1].transform.Find("BlockPosition").position, world.spawnObjects[0].transform.position);
        Assert.Equal(1, MobileManager.Instance.gameStatsManager.GetDeathCounter());
        Assert.Empty(Engine.Exceptions);

        // After NewRun with the same saveFolder, the saved chapter death count reads back as 1.
        NewRun(saveFolder);
        Assert.Equal(1, SaveGameWrapper.getInstance().GetInt("statsChapterDeaths"));
    }

    [Fact]
    public void Death_AHeroLeavingTheLevelBoundariesDiesAndComesBackAtTheStartPoint()
    {
        // Moving the level area's min corner to x = 8 means a short leftward run ends with the
        // hero outside the area, and heroDied is set within half a second.
        StartGame(() => GameObject.Find("min").transform.position = new Vector3(8f, -20f, 0f));
        GameObject firstHero = World.hero;
        Hold(KeyCode.LeftArrow, -1f);
        Engine.RunSeconds(0.5f);
        HostInput.ReleaseAll();
        Assert.True(HeroController.heroDied);
        Assert.True(World.myHeroController.deathStarted);
        // Up to 600 single frames are allowed for the new hero to appear, twice the hazard test's
        // budget.
        for (int i = 0; i < 600 && World.hero == firstHero; i++) Engine.RunFrames(1);
        Assert.Equal(world.startPoint.position, World.hero.transform.position);
        Assert.Empty(Engine.Exceptions);
    }

    // ---------- Level segments ----------

    [Fact]
    public void Segments_EnteringTheNextSegmentConfiguresIt()
    {
        StartGame();
        // Segment 2's trigger sits at x = 20 (10 units per segment number); 1.5 s of running right
        // plus five frames reach it.
        WorldTriggers next = world.worldTriggers[2].GetComponent<WorldTriggers>();
        GameObject oldBlock = world.spawnObjects[0];
        Hold(KeyCode.RightArrow, 1f);
        Engine.RunSeconds(1.5f);
        HostInput.ReleaseAll();
        Engine.RunFrames(5);
        // Entering segment 2 applies its settings: the start point moves to its NewStartPoint and
        // the allowed words become door2. The zoom becomes (9 + 2, 10 + 2) = (11, 12) with start
        // zoom 8 + 2 = 10, and the second music clip plays. A fresh Block 2 clone appears, segment
        // 1's spawnPrefabs are cleared and the saved segment is 2.
        Assert.Equal(next.name, world.triggerName);
        Assert.Equal(next.newStartPoint.position, world.startPoint.position);
        Assert.Equal(new[] { "door2" }, WordCraft.allowedWords);
        Assert.Equal(new Vector2(11f, 12f), CameraFollow.cameraZoom);
        Assert.Equal(10f, CameraFollow.cameraStartZoom);
        Assert.Same(world.baseMusicAudio.audioClips[1], AudioMixer.staticGameMusic[0]);
        Assert.Equal("Block 2(Clone)", world.spawnObjects[0].name);
        Assert.True(oldBlock == null);
        Assert.Null(world.worldTriggers[1].GetComponent<WorldTriggers>().spawnPrefabs);
        Assert.Equal(2, SaveGameWrapper.getInstance().GetInt("segment"));
        Assert.Empty(Engine.Exceptions);
    }

    // ---------- Camera ----------

    [Fact]
    public void Camera_FollowsTheHeroWithinTheZonesBoundsAndZoomAndShakes()
    {
        StartGame(() =>
        {
            // The zone at x = 12 limits camera y to -1 through 2 and camera x to at most 16, and
            // sets follow speeds; the CamShake object sits at x = 16.
            GameObject zone = Make("Camera bounds", typeof(BoxCollider2D));
            zone.transform.position = new Vector3(12f, 1f, 0f);
            zone.GetComponent<BoxCollider2D>().isTrigger = true;
            CameraBounds bounds = zone.AddComponent<CameraBounds>();
            bounds.changeCameraBounds = true;
            bounds.camMinMaxY = new Vector2(-1f, 2f);
            bounds.changeCameraFollowSpeed = true;
            bounds.cameraFollowSpeed = new Vector2(0.7f, 0.3f);
            bounds.lerpDownSpeed = 5f;
            bounds.changeHorizontalBounds = true;
            bounds.horizontalMinMaxBounds = new Vector2(-100f, 16f);
            Make("Rumbling stone", typeof(CamShake)).transform.position = new Vector3(16f, 0f, 0f);
        });
        Transform camera = CameraFollow.thisTransform;
        Hold(KeyCode.RightArrow, 1f);
        Engine.RunSeconds(2f);
        HostInput.ReleaseAll();
        Engine.RunSeconds(2f);
        // After 2 s of running and 2 s of coasting, the hero is past x = 20 while the camera holds
        // at the horizontal bound 16 and within the vertical bounds; orthographicSize is asserted
        // at 11.6 to one decimal.
        Assert.True(World.hero.transform.position.x > 20f);
        Assert.Equal(16f, camera.position.x, 1);
        Assert.InRange(camera.position.y, -1f, 2f);
        Assert.Equal(11.6f, Camera.main.orthographicSize, 1);

        // ShakeCam is sent by message with intensity 1. One frame later the static shakeIntensity
        // is positive and the camera's offset from its holder is non-zero; 1.5 s later the offset
        // is back to zero.
        GameObject.Find("Rumbling stone").SendMessage("ShakeCam", 1f);
        Engine.RunFrames(1);
        Assert.True(MainCamera.shakeIntensity > 0f);
        Assert.NotEqual(Vector3.zero, Camera.main.transform.localPosition);
        Engine.RunSeconds(1.5f);
        Assert.Equal(Vector3.zero, Camera.main.transform.localPosition);

        World.ChangeRenderColor(Color.gray, 1f);                    // the level's light takes the colour asked for
        Assert.Equal(Color.gray, RenderSettings.ambientLight);
        // The past effect enables NoiseEffect, and starting and ending the sting effect turns the
        // static FearEffectActive on and off.
        MainCamera effects = Camera.main.GetComponent<MainCamera>();
        effects.ActivatePastEffect(true);
        Assert.True(Camera.main.GetComponent<NoiseEffect>().enabled);
        effects.StartStingEffect();
        Assert.True(MainCamera.FearEffectActive());
        effects.EndStingEffect();
        Assert.False(MainCamera.FearEffectActive());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Camera_TheCameraTriggerHandsTheViewFromTheCinematicCameraToTheMainCamera()
    {
        // These locals are captured by the buildMore callback so the asserts can reach objects
        // made inside the chapter scene.
        Camera main = null, cinematic = null;
        Transform rig = null, overlay = null;
        StartGame(() =>
        {
            main = Camera.main;
            rig = RigWithThePaperOverlayBesideTheHolder(main);
            GameObject cinematicObject = Make("Cinematic Camera", typeof(Camera));
            cinematicObject.transform.position = new Vector3(0f, 20f, -10f);
            cinematic = cinematicObject.GetComponent<Camera>();
            cinematic.orthographic = true;
            cinematic.orthographicSize = 8f;
            PaperOverlay(cinematicObject);
            overlay = cinematicObject.transform.Find("paper overlay");
            overlay.localPosition = new Vector3(2f, 1f, 10f);
            GameObject zone = Make("Camera trigger", typeof(BoxCollider2D));
            zone.transform.position = new Vector3(13f, 1f, 0f);
            zone.GetComponent<BoxCollider2D>().isTrigger = true;
            CameraTrigger trigger = zone.AddComponent<CameraTrigger>();
            trigger.cinematicCamera = cinematic;
            trigger.backgroundOverlay = overlay;
        });
        // Right after StartGame, the renamed paper overlay is no longer a child of the rig, and
        // the cinematic camera is enabled instead of the main one.
        Assert.Null(rig.Find("paper_overlay"));
        Assert.False(main.enabled);
        Assert.True(cinematic.enabled);

        // Running into the trigger at x = 13 hands over the view. The main camera is enabled at
        // depth 1 and is Camera.main again. The follow target and parallax point at the current
        // hero and the main camera, and the cinematic overlay is re-parented under the main camera
        // with its Overlay using it.
        Hold(KeyCode.RightArrow, 1f);
        Engine.RunSeconds(0.5f);
        HostInput.ReleaseAll();
        Assert.True(main.enabled);
        Assert.False(cinematic.enabled);
        Assert.Equal(1f, main.depth);
        Assert.Same(main, Camera.main);
        Assert.Same(World.hero.transform, CameraFollow.hero);
        Assert.Same(main.transform, BackgroundParallax.mainCamera);
        Assert.Same(main.transform, overlay.parent);
        Assert.Same(main, overlay.GetComponent<Overlay>().myCamera);
        // 1.2 s later the overlay has settled: lerpToCero is off and its local x and y are 0, down
        // from (2, 1).
        Engine.RunSeconds(1.2f);
        Assert.False(overlay.GetComponent<Overlay>().lerpToCero);
        Assert.Equal(0f, overlay.localPosition.x);
        Assert.Equal(0f, overlay.localPosition.y);
        Assert.Empty(Engine.Exceptions);
    }

    // The main camera's rig as CameraManager reads it: the camera under its holder, the paper overlay beside the holder.
    static Transform RigWithThePaperOverlayBesideTheHolder(Camera main)
    {
        // Builds rig > camera holder > Main Camera, then renames the tagged paper overlay to
        // paper_overlay and moves it out from under the camera to sit beside the holder.
        // worldPositionStays false keeps local positions as they were.
        Transform rig = new GameObject("Camera rig").transform;
        main.transform.parent.SetParent(rig, false);
        GameObject paper = GameObject.FindGameObjectWithTag("paper_overlay");
        paper.name = "paper_overlay";
        paper.transform.SetParent(rig, false);
        return rig;
    }

    // ---------- the game scene: the menu kept from scene 0, then a chapter scene ----------

    const int GroundLayer = 9, LetterLayer = 10, HeroTriggerLayer = 12, IgnoreCollisionsLayer = 13;
    /// <summary>
    /// xUnit makes a new instance per test, so these start null; StartGame sets menu, and
    /// BuildChapterScene sets world and heroPrefab during the scene load.
    /// </summary>
    Menu menu;
    World world;
    GameObject heroPrefab;

    // A saved game at chapter 1, segment 1; scene 0's menu, then its play button, which loads the chapter scene
    // (BuildChapterScene, then what the test adds) and starts at the saved segment.
    void StartGame(Action buildMore = null, RuntimePlatform platform = RuntimePlatform.Android)
    {
        // Layers 9, 10, 12 and 13 are named. The hero-trigger layer, which the segment triggers
        // use, ignores collisions with the letter layer and with the ignoreCollisions layer of the
        // letters' word-craft triggers.
        HostApp.SetPlatform(platform);
        Layers.Define(GroundLayer, "ground");
        Layers.Define(LetterLayer, "letter");
        Layers.Define(HeroTriggerLayer, "hero_trigger");
        Layers.Define(IgnoreCollisionsLayer, "ignoreCollisions");
        Physics2D.IgnoreLayerCollision(HeroTriggerLayer, LetterLayer);
        Physics2D.IgnoreLayerCollision(HeroTriggerLayer, IgnoreCollisionsLayer);
        // All 26 letter prefabs are registered as Prefabs/Letters/letter_ plus the letter, the
        // paths LetterInSegment1 loads from.
        foreach (char letter in "abcdefghijklmnopqrstuvwxyz") HostAssets.Register("Prefabs/Letters/letter_" + letter, LetterPrefab(letter.ToString()));
        // Scene 6 is the chapter scene; the test's extra setup runs after BuildChapterScene inside
        // the same builder, so it sees world and the built objects.
        Engine.RegisterScene(6, "Chapter", () => { BuildChapterScene(); if (buildMore != null) buildMore(); });
        SaveGameWrapper.getInstance().SetInt("chapter", 1);
        SaveGameWrapper.getInstance().SetInt("segment", 1);
        SaveGameWrapper.getInstance().SetInt("achievedSegments", 10);
        menu = BuildMenu();
        // Two frames let the menu start before its middle button is clicked; up to 30 frames then
        // wait for World.hero, five more pass, and the assembly event is sent only if a hero
        // appeared.
        Engine.RunFrames(2);
        menu.TouchMiddleButtonClicked();
        for (int i = 0; i < 30 && World.hero == null; i++) Engine.RunFrames(1);
        Engine.RunFrames(5);
        if (World.hero != null) HeroAssembled();
    }

    // The animation event at the end of the hero's assembling clip.
    static void HeroAssembled()
    {
        World.hero.transform.Find("hero_sprites").SendMessage("HeroAssembled");
    }

    void BuildChapterScene()
    {
        // The chapter's input, camera rig, audio, ground, world and segments are built here.
        // Objects whose components need fields set first (camera holder, paper overlay, mixer,
        // world, segments) are created inactive and activated after configuration.
        Make("MyInput", typeof(MyInput));
        GameObject holder = new GameObject("camera holder");
        holder.SetActive(false);
        CameraFollow follow = holder.AddComponent<CameraFollow>();
        follow.xMargin = 1f;
        follow.yMargin = 1f;
        follow.startZoomPositionA = Child(holder, "zoom A").transform;
        follow.startZoomPositionB = Child(holder, "zoom B").transform;
        // Empty arrays give CameraFollow's particle settings zero entries; the chained assignment
        // makes mParticelSystemIndex, mChapter, mSegmentStart and mSegmentEnd share one empty
        // array.
        follow.mParticelSystems = new GameObject[0];
        follow.mParticelSystemIndex = follow.mChapter = follow.mSegmentStart = follow.mSegmentEnd = new int[0];
        follow.mParticelsEnabled = new bool[0];
        // The Main Camera sits under the camera holder with every effect component, and its
        // MainCamera tag lets Camera.main find it.
        GameObject cam = Make("Main Camera", typeof(Camera), typeof(AudioListener), typeof(Fisheye_C), typeof(FastBloom_C), typeof(MotionBlur), typeof(VortexEffect), typeof(NoiseEffect), typeof(MainCamera));
        cam.transform.SetParent(holder.transform);
        cam.tag = "MainCamera";
        cam.GetComponent<Camera>().orthographic = true;
        cam.GetComponent<Camera>().orthographicSize = 8f;
        cam.GetComponent<MainCamera>().letterBehaviours = new System.Collections.Generic.List<LetterBehaviour>();
        // The gamepad camera exists with its tag but starts disabled.
        GameObject gamePadCamera = Make("GamePad Camera", typeof(Camera));
        gamePadCamera.tag = "gamePad_camera";
        gamePadCamera.GetComponent<Camera>().enabled = false;
        // Display Camera gets eight sprite parts; the eighth (index 7) becomes the timer, with an
        // Animator, a seconds child and a digits child holding two digits, all made before
        // DisplayCamera is added.
        GameObject display = new GameObject("Display Camera", typeof(Camera));
        for (int i = 0; i < 8; i++) Child(display, "part " + i, typeof(SpriteRenderer));
        GameObject timer = display.transform.GetChild(7).gameObject;
        timer.AddComponent<Animator>();
        Child(timer, "seconds");
        GameObject digits = Child(timer, "digits");
        Child(digits, "digit 0");
        Child(digits, "digit 1");
        display.AddComponent<DisplayCamera>();
        // The paper overlay starts under the main camera; its Overlay gets the camera, a sprite
        // renderer and four default colours, which are all zero.
        GameObject paper = Child(cam, "paper overlay");
        paper.SetActive(false);
        paper.tag = "paper_overlay";
        Overlay overlay = paper.AddComponent<Overlay>();
        overlay.myCamera = cam.GetComponent<Camera>();
        overlay.effectSpriteRenderer = paper.AddComponent<SpriteRenderer>();
        overlay.predefinedColors = new Color[4];
        paper.SetActive(true);
        holder.SetActive(true);
        // The sonar prefabs are registered under the golden and white bubble word paths, each with
        // a light child carrying the given tag.
        HostAssets.Register("GoldenWords/Wordcraft_Sonar_Gold", SonarPrefab("Wordcraft_Sonar_Gold", "golden_sonar"));
        HostAssets.Register("WhiteBubbleWords/Wordcraft_Sonar_White", SonarPrefab("Wordcraft_Sonar_White", "white_bubble_sonar"));
        GameObject mixerObject = new GameObject("AudioMixer");
        mixerObject.SetActive(false);
        AudioMixer mixer = mixerObject.AddComponent<AudioMixer>();
        // Reflection fills every public instance field of AudioMixer by type: AudioClip arrays get
        // 24 clips, float arrays get 24 volumes of 1 and single AudioClip fields get one clip.
        // Fields of other types keep their defaults, and the object stays inactive until this is
        // done.
        foreach (var field in typeof(AudioMixer).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
        {
            if (field.FieldType == typeof(AudioClip[])) { var clips = new AudioClip[24]; for (int i = 0; i < 24; i++) clips[i] = Clip(); field.SetValue(mixer, clips); }
            else if (field.FieldType == typeof(float[])) { var volumes = new float[24]; for (int i = 0; i < 24; i++) volumes[i] = 1f; field.SetValue(mixer, volumes); }
            else if (field.FieldType == typeof(AudioClip)) field.SetValue(mixer, Clip());
        }
        mixer.masterVolume = 1f;
        mixer.gameObject.SetActive(true);
        // BaseMusic, tagged base_music, holds three clips at volume 1 over its single AudioSource;
        // the segment test expects clip 1 in AudioMixer.staticGameMusic[0].
        GameObject music = Make("BaseMusic", typeof(AudioSource));
        music.tag = "base_music";
        Audio audio = music.AddComponent<Audio>();
        audio.audioClips = new[] { Clip(), Clip(), Clip() };
        audio.volumes = new[] { 1f, 1f, 1f };
        audio.audioSources = new[] { music.GetComponent<AudioSource>() };

        // The ground is a 200 x 1 box centred at y = -0.5, so its top is y = 0 from x = -100 to
        // 100, the same x range as the level boundaries.
        GameObject ground = Make("Ground", typeof(BoxCollider2D));
        ground.tag = "ground";
        ground.layer = GroundLayer;
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        ground.GetComponent<BoxCollider2D>().size = new Vector2(200f, 1f);

        GameObject worldObject = new GameObject("World");
        worldObject.SetActive(false);
        worldObject.tag = "world";
        world = worldObject.AddComponent<World>();
        worldObject.AddComponent<WordCraft>();
        worldObject.AddComponent<AudioSource>();
        world.chapterIndex = 1;
        // Masks are bit sets of layer numbers: groundLayer = 2^9 + 2^10 = 512 + 1024 = 1536
        // (ground and letters), while justGround and wCGround are 512 (ground only).
        world.groundLayer = (1 << GroundLayer) | (1 << LetterLayer);
        world.justGround = 1 << GroundLayer;
        world.wCGround = 1 << GroundLayer;
        world.blackFiller = new Texture2D(1, 1);
        world.baseMusicAudio = audio;
        // The sonar collider and StartPoint are children of World, which sits at the origin, so
        // the start point is built at (0, 0, 0).
        Child(worldObject, "WordCraft_Sonar_Collider", typeof(CircleCollider2D)).GetComponent<CircleCollider2D>().isTrigger = true;
        world.startPoint = Child(worldObject, "StartPoint").transform;
        world.startPoint.gameObject.tag = "start_point";
        // The hero prefab is stored both on world and in the test field.
        world.heroPrefab = heroPrefab = BuildHeroPrefab();
        // The level area runs from (-100, -20) to (100, 100) through an Intervall that
        // LevelBoundaries reads via its area field; the boundary test moves min.
        GameObject bounds = Child(worldObject, "level boundaries");
        Intervall area = bounds.AddComponent<Intervall>();
        area.min = Child(bounds, "min").transform;
        area.max = Child(bounds, "max").transform;
        area.min.position = new Vector3(-100f, -20f, 0f);
        area.max.position = new Vector3(100f, 100f, 0f);
        bounds.AddComponent<LevelBoundaries>().area = area;
        GameObject segments = Child(worldObject, "Segments");
        // Segments 0 to 2 are built under Segments, and World is activated only after all three
        // exist.
        world.worldTriggers = new GameObject[3];
        for (int i = 0; i < 3; i++) world.worldTriggers[i] = BuildSegment(segments, i);
        worldObject.SetActive(true);
    }

    /// <summary>
    /// Segment n sits at x = 10n with a 1 x 10 trigger box spanning y 0 to 10, and its block spawns
    /// at local (5, 0.5), so segment 1's block is at (15, 0.5). Zooms grow with n: start 8 + n, A 9
    /// + n, B 10 + n. All segments share world.startPoint.
    /// </summary>
    GameObject BuildSegment(GameObject parent, int number)
    {
        GameObject trigger = Child(parent, "Segment " + number);
        trigger.transform.position = new Vector3(10f * number, 0f, 0f);
        trigger.SetActive(false);
        WorldTriggers segment = trigger.AddComponent<WorldTriggers>();
        segment.triggerNumber = number;
        segment.startPoint = world.startPoint;
        segment.newStartPoint = Child(trigger, "NewStartPoint").transform;
        segment.spawnParent = Child(trigger, "SpawnParent").transform;
        segment.spawnPrefabs = new[] { BlockPrefab("Block " + number) };
        segment.spawnPositions = new[] { Child(trigger, "BlockPosition").transform };
        segment.spawnPositions[0].localPosition = new Vector3(5f, 0.5f, 0f);
        segment.objectsReset = new[] { true };
        segment.allowedWords = new System.Collections.Generic.List<string> { "door" + number };
        // With destroyObsoleteObjects and one obsolete segment, the segment test finds segment 1's
        // spawnPrefabs null after entering segment 2.
        segment.destroyObsoleteObjects = true;
        segment.numberOfObsoleteSegments = 1;
        // The word-craft and before-trigger lists are empty arrays, not null.
        segment.spawnWcPrefabs = new GameObject[0];
        segment.spawnWcPositions = new Transform[0];
        segment.wcObjectsReset = new bool[0];
        segment.objectsBeforeTriggerPrefabs = new GameObject[0];
        segment.objectsBeforeTriggerPrefabsPositions = new Transform[0];
        segment.wordsAlreadyCraftedinScene = new string[0];
        // zoomPointA reuses the new start point, and zoomPointB is 10 units further right.
        segment.zoomPointA = segment.newStartPoint;
        segment.zoomPointB = Child(trigger, "ZoomPointB").transform;
        segment.zoomPointB.localPosition = new Vector3(10f, 0f, 0f);
        segment.cameraStartZoom = 8f + number;
        segment.zoomA = 9f + number;
        segment.zoomB = 10f + number;
        trigger.layer = HeroTriggerLayer;
        BoxCollider2D box = trigger.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1f, 10f);
        box.offset = new Vector2(0f, 5f);
        trigger.SetActive(true);
        return trigger;
    }

    // A letter prefab as Prefabs/Letters holds it: the master letter (physics) and its word-craft trigger.
    static GameObject LetterPrefab(string letter)
    {
        // The root holds instantiationIndex -1; the master child 01_letter is tagged letter on the
        // letter layer, with a 1 x 1.5 box from y 0 to 1.5, and OriginalValues records mass 1,
        // drag 1, gravity scale 4 and a fixed angle.
        GameObject root = HostAssets.NewPrefab("letter_" + letter);
        root.AddComponent<InstantiationValuesManager>().instantiationIndex = -1;
        LetterChilds childs = root.AddComponent<LetterChilds>();
        GameObject master = Child(root, "01_letter", typeof(Rigidbody2D), typeof(Animator));
        master.tag = "letter";
        master.layer = LetterLayer;
        BoxCollider2D box = master.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1f, 1.5f);
        box.offset = new Vector2(0f, 0.75f);
        OriginalValues values = master.AddComponent<OriginalValues>();
        values.letterMass = 1f;
        values.letterLinearDrag = 1f;
        values.letterGravityScale = 4f;
        values.fixedAngle = true;
        values.aplyRigidBodyValues = true;
        master.GetComponent<Rigidbody2D>().fixedAngle = true;
        master.AddComponent<LetterBehaviour>();
        Child(master, "letter_sprite", typeof(SpriteRenderer));
        // 02_letterTrigger carries the Letter script for this letter, points back to the master
        // and has a trigger box the size of the master's on the ignoreCollisions layer.
        GameObject trigger = Child(root, "02_letterTrigger");
        trigger.layer = IgnoreCollisionsLayer;
        Letter script = trigger.AddComponent<Letter>();
        script.thisLetter = letter;
        script.addLetterToWc = true;
        script.masterTransform = master.transform;
        BoxCollider2D wc = trigger.AddComponent<BoxCollider2D>();
        wc.isTrigger = true;
        wc.size = new Vector2(1f, 1.5f);
        wc.offset = new Vector2(0f, 0.75f);
        childs.masterLetter = master.transform;
        childs.triggerLetter = trigger.transform;
        return root;
    }

    // A resettable object of a segment.
    static GameObject BlockPrefab(string name)
    {
        // Spawned clones of this prefab take Unity's clone name, such as Block 2(Clone), as the
        // segment test expects.
        GameObject block = HostAssets.NewPrefab(name);
        block.AddComponent<InstantiationValuesManager>();
        return block;
    }

    static GameObject SonarPrefab(string name, string tag)
    {
        // The light child is made separately and parented with SetParent; it is a trigger circle
        // carrying the given tag.
        GameObject sonar = HostAssets.NewPrefab(name);
        sonar.AddComponent<Sonar>();
        sonar.AddComponent<Animator>();
        sonar.AddComponent<Audio>();
        GameObject light = new GameObject("light", typeof(CircleCollider2D));
        light.tag = tag;
        light.GetComponent<CircleCollider2D>().isTrigger = true;
        light.transform.SetParent(sonar.transform);
        return sonar;
    }

    // The hero prefab: HeroController with the children, colliders, Rigidbody2D and Animator that it looks up.
    static GameObject BuildHeroPrefab()
    {
        // Both feet circles have radius 0.36 and offset 0.36, so their bottoms touch the pivot at
        // y = 0. The body box (0.86 x 1.6, offset 1.2) spans y 0.4 to 2.0, where the top marker is
        // placed. The body has gravity scale 5, mass 1.5 and no rotation.
        GameObject hero = HostAssets.NewPrefab("Hero");
        hero.tag = "Player";
        CircleCollider2D feet = hero.AddComponent<CircleCollider2D>();
        feet.radius = 0.36f;
        feet.offset = new Vector2(0f, 0.36f);
        CircleCollider2D feetFriction = hero.AddComponent<CircleCollider2D>();
        feetFriction.radius = 0.36f;
        feetFriction.offset = new Vector2(0f, 0.36f);
        BoxCollider2D body = hero.AddComponent<BoxCollider2D>();
        body.size = new Vector2(0.86f, 1.6f);
        body.offset = new Vector2(0f, 1.2f);
        Rigidbody2D rigidBody = hero.AddComponent<Rigidbody2D>();
        rigidBody.gravityScale = 5f;
        rigidBody.mass = 1.5f;
        rigidBody.fixedAngle = true;
        // The prefab gets three AudioSources, and HeroEasterEggs is linked to the controller
        // directly.
        for (int i = 0; i < 3; i++) hero.AddComponent<AudioSource>();
        HeroController controller = hero.AddComponent<HeroController>();
        hero.AddComponent<HeroEasterEggs>().myHeroController = controller;
        // hero_sprites holds the Animator and HeroEvents and is the object that animation events
        // are sent to; the head, body, torso and arms hang under it.
        GameObject sprites = Child(hero, "hero_sprites", typeof(Animator));
        controller.heroEvents = sprites.AddComponent<HeroEvents>();
        controller.heroTop = Child(hero, "top").transform;
        controller.heroTop.localPosition = new Vector3(0f, 2f, 0f);
        controller.heroBottom = Child(hero, "bottom").transform;
        GameObject head = Child(sprites, "hero_head");
        head.transform.localPosition = new Vector3(0f, 2f, 0f);
        head.AddComponent<CircleCollider2D>().radius = 0.4f;
        controller.heroHead = head.transform;
        controller.heroBody = Child(sprites, "hero_body").transform;
        controller.headSprite = Child(head, "head_sprite", typeof(SpriteRenderer)).transform;
        controller.headRayOrigin = Child(head, "head_ray_origin").transform;
        controller.heroTorso = Child(sprites, "torso").transform;
        controller.heroTorso.localPosition = new Vector3(0f, 1.2f, 0f);
        controller.feetPosition = Child(hero, "feet").transform;
        controller.armSprites = new Transform[3];
        for (int i = 0; i < 3; i++) controller.armSprites[i] = Child(sprites, "arm " + i, typeof(SpriteRenderer)).transform;
        // heroArm is the first arm sprite, the transform that a lifted letter gets parented to.
        controller.heroArm = controller.armSprites[0];
        // Three ground checks all sit at local y 0.3, and two lifted-letter positions both sit at
        // y 3.2.
        controller.allGroundChecks = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            controller.allGroundChecks[i] = Child(hero, "ground_check " + i).transform;
            controller.allGroundChecks[i].localPosition = new Vector3(0f, 0.3f, 0f);
        }
        controller.liftedLetterpositions = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            controller.liftedLetterpositions[i] = Child(hero, "lifted_letter_position " + i).transform;
            controller.liftedLetterpositions[i].localPosition = new Vector3(0f, 3.2f, 0f);
        }
        // The environment and jump-over masks are ground only (512), and the letter mask is 1024.
        controller.environmentLayer = 1 << GroundLayer;
        controller.letterLayer = 1 << LetterLayer;
        controller.jumpOverLayerMask = 1 << GroundLayer;
        GameObject buttonX = Child(hero, "button_x", typeof(Animator));
        Child(buttonX, "sprite", typeof(SpriteRenderer));
        controller.buttonXTransform = buttonX.transform;
        controller.buttonXAnimator = buttonX.GetComponent<Animator>();
        controller.footprintsLeft = Child(hero, "footprints_left", typeof(ParticleSystem));
        controller.footprintsRight = Child(hero, "footprints_right", typeof(ParticleSystem));
        controller.footprintsLeftPos = controller.footprintsLeft.transform;
        controller.footprintsRightPos = controller.footprintsRight.transform;
        GameObject distance = Child(hero, "distance_trigger", typeof(BoxCollider2D));
        distance.GetComponent<BoxCollider2D>().isTrigger = true;
        controller.distanceTrigger = distance.GetComponent<BoxCollider2D>();
        controller.heroLight = Child(hero, "light", typeof(Light)).GetComponent<Light>();
        HostAssets.Register("Hero", hero);
        return hero;
    }

    // What scene 0 holds (the start's menu scene); its mobile HUD stays for the chapter.
    // The menu scene, its HUD kept over the level scenes.
    static Menu BuildMenu()
    {
        // DontDestroyOnLoad is applied to MobileManager.Instance's object, so the instance the
        // tests call after the scene change (UpArrowDown, gameStatsManager) is the same one.
        Menu menu = MenuScene.Build();
        UnityEngine.Object.DontDestroyOnLoad(MobileManager.Instance.gameObject);
        return menu;
    }

    // ---------- scene building ----------

    // The mobile HUD that MyInput and the hero talk to through MobileManager.Instance.
    static TouchJoystick BuildMobileHud()
    {
        // Returns the TouchJoystick component on the HUD's touchJoystick object.
        return MenuScene.BuildMobileHud().touchJoystick.GetComponent<TouchJoystick>();
    }

    /// <summary>
    /// The true argument lets Activator use AudioClip's non-public parameterless constructor,
    /// giving an empty clip for the audio arrays.
    /// </summary>
    static AudioClip Clip() { return (AudioClip)Activator.CreateInstance(typeof(AudioClip), true); }
}

