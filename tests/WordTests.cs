/*
 * Runs whole-scene tests of a level's word features. Most tests build the menu and then a level
 * segment through the Level or MiniGameLevel helpers, advance the engine by frames or simulated
 * seconds, and check animator flags, save entries, recognised word lists and UI text. Both helpers
 * go through the menu, so static menu state such as the start segment and the mini-game flags is
 * set as it would be in play. Input is injected as HostInput touches and key presses, and
 * animation events are sent by hand with SendMessage. Every test ends with AssertClean, which
 * fails the run if the engine recorded any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Xunit.Abstractions;
using static LevelScene;

// Word crafting, easter eggs, golden/white-bubble words, word scrambler, hints, quotes and prologue, found-words feed.
public class WordTests : GameTest
{
    /// <summary>
    /// xUnit's per-test output sink; AssertClean writes each recorded engine exception here so the
    /// full traces appear in a failing test's log.
    /// </summary>
    readonly ITestOutputHelper output;
    public WordTests(ITestOutputHelper output) { this.output = output; }

    /// <summary>
    /// Prints every exception the engine recorded during the run before asserting the list is
    /// empty, so a failure shows the full exception text and not only the collection's summary.
    /// </summary>
    void AssertClean()
    {
        foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
        Assert.Empty(Engine.Exceptions);
    }

    // ---------------------------------------------------------------- word crafting

    [Fact]
    public void Crafting_AllowedWordNextToItsAsset_ActivatesItAndSavesTheWord()
    {
        // The letters of "open" spawn at x = 0, 1.25, 2.5 and 3.75, left of the door asset Level
        // places at x = 6, and that segment allows exactly this word.
        World world = Level(new[] { "open" }, DoorPrefab(), "open", 0f);
        Engine.RunSeconds(3f);
        // Level places a single word-craft prefab, so index 0 is that door's instance.
        GameObject door = world.spawnWcObjects[0];

        Assert.True(door.GetComponent<Animator>().GetBool("activate"));
        // Crafting records the word as a key of the saved "FoundWords" dictionary; the theory
        // below shows that only real words get there.
        Assert.True(SaveGameWrapper.getInstance().GetDictionary("FoundWords").ContainsKey("open"));
        AssertClean();
    }

    /// <summary>
    /// The cases separate the two effects. "nope" is a word, so it is saved, but the segment allows
    /// only "open". "open" at x = -40 spans -40 to -36.25, far from the door at 6, so it is saved
    /// but the door stays shut. "opne" is no word, so neither happens.
    /// </summary>
    [Theory]
    [InlineData("nope", 0f, false, true)]   // a word, but not the one the segment allows
    [InlineData("open", -40f, false, true)] // the allowed word, out of its asset's sonar radius
    [InlineData("opne", 0f, false, false)]  // no word at all
    public void Crafting_OnlyTheAllowedWordInReachActivates_OnlyWordsAreSaved(string letters, float x, bool opens, bool saved)
    {
        // The cases only change the letters and their start x; the door is always at x = 6.
        World world = Level(new[] { "open" }, DoorPrefab(), letters, x);
        Engine.RunSeconds(2f);

        Assert.Equal(opens, world.spawnWcObjects[0].GetComponent<Animator>().GetBool("activate"));
        // The save is keyed by the spelled letters, so the check targets exactly the string each
        // case spawned.
        Assert.Equal(saved, SaveGameWrapper.getInstance().GetDictionary("FoundWords").ContainsKey(letters));
        AssertClean();
    }

    // ---------------------------------------------------------------- easter eggs

    [Fact]
    public void EasterEgg_WorldWord_SpawnsItsEffect_BreakingTheWordRemovesIt()
    {
        // Registered before the level is built, so the easter egg resources can be loaded once the
        // word forms.
        EasterEggPrefabs();
        // No allowed words and no asset: only the letters r, o, s, e at x = 0 to 3.75, so any
        // spawned effect comes from the world easter egg logic.
        World world = Level(new string[0], null, "rose", 0f);
        Engine.RunSeconds(2f);
        // Prefab 10 is registered as egg_10 and named "easter egg 10"; Find matches the instance
        // by its "(Clone)" name.
        GameObject rose = GameObject.Find("easter egg 10(Clone)");
        Assert.NotNull(rose);
        // With no extra spawns ahead of the letters, spawnObjects[i] is the i-th letter, so index
        // 2 is the "s".
        Assert.Equal(world.spawnObjects[2].GetComponent<LetterChilds>().masterLetter, rose.transform.parent); // grows from the "s"
        Assert.False(rose.GetComponent<Animator>().GetBool("off"));

        // Moving the "e" from x = 3.75 to x = 20 leaves "ros", which breaks the word; one second
        // later the effect's "off" flag must be set.
        world.spawnObjects[3].GetComponent<LetterChilds>().masterLetter.position = new Vector3(20, 0.05f, 0); // the "e" is carried away
        Engine.RunSeconds(1f);
        Assert.True(rose.GetComponent<Animator>().GetBool("off"));
        AssertClean();
    }

    [Fact]
    public void EasterEgg_HeroReactionWord_BesideTheHero_PlaysHisReaction()
    {
        // "nope" spawns at x = -4.5 to -0.75, right beside the hero, whom the World spawns at x =
        // -6.
        Level(new string[0], null, "nope", -4.5f);
        // Two frames let the hero spawn before its assembly-finished message is sent by hand.
        Engine.RunFrames(2);
        World.hero.transform.FindChild("hero_sprites").SendMessage("HeroAssembled"); // the end of the hero's assembling animation
        Engine.RunSeconds(2f);

        Animator hero = World.myHeroController.animator;
        Assert.Equal(0, hero.GetInteger("easter_egg_reaction_index")); // NOPE
        Assert.True(hero.GetBool("easter_egg_play_first_reaction"));
        AssertClean();
    }

    // ---------------------------------------------------------------- golden-light and white-bubble words

    [Fact]
    public void GoldenAndWhiteBubbleWords_PlaceTheirSonarsAtTheWord()
    {
        // The four spaces leave indices 4 to 7 empty, so "hope" ends at x = 3.75 and "shield"
        // starts at 8 × 1.25 = 10; the gap of 6.25 keeps them two separate words.
        World world = Level(new string[0], null, "hope    shield", 0f);
        Engine.RunSeconds(2f);
        // WordCenter takes an index into horizontalWordCrafts, so both words must already be
        // recognised as separate rows after the two seconds.
        Vector2 hope = WordCraft.WordCenter(WordCraft.horizontalWordCrafts.IndexOf("hope"));
        Vector2 shield = WordCraft.WordCenter(WordCraft.horizontalWordCrafts.IndexOf("shield"));

        Assert.True(WordCraft.GoldenLightIntersectsWithPoint(hope));      // Fear's test
        Assert.False(WordCraft.GoldenLightIntersectsWithPoint(shield));
        // Exactly one enabled white-bubble collider must cover the centre of "shield", and none
        // may cover "hope", so the two sonar kinds stay apart.
        Assert.Single(WordCraft.whiteBubbleSonarColliders, c => c.enabled && c.OverlapPoint(shield)); // the turret's and the hero's cover
        Assert.DoesNotContain(WordCraft.whiteBubbleSonarColliders, c => c.enabled && c.OverlapPoint(hope));
        Assert.Equal("white_bubble_sonar", WordCraft.whiteBubbleSonarColliders.Single(c => c.enabled).tag);
        AssertClean();
    }

    // ---------------------------------------------------------------- word scrambler

    [Fact]
    public void Scrambler_ReordersTheWordBesideTheHero_AndPassesItBackIntoTheWorld()
    {
        // "opne" spawns at x = -5, -3.75, -2.5 and -1.25, beside the hero at -6; the scrambler
        // scene is built after the level and before the hero finishes assembling.
        World world = Level(new[] { "open" }, DoorPrefab(), "opne", -5f);
        ScramblerScene();
        Menu.ScramblerTutorialDone(true); // as the menu does on loading a chapter past the scrambler tutorial
        Engine.RunFrames(2);
        World.hero.transform.FindChild("hero_sprites").SendMessage("HeroAssembled"); // the end of the hero's assembling animation
        Engine.RunSeconds(2f);
        Assert.Contains("opne", WordCraft.horizontalWordCrafts);
        // "opne" is a recognised letter row but not the allowed word, so the door is still shut
        // before scrambling.
        Assert.False(world.spawnWcObjects[0].GetComponent<Animator>().GetBool("activate"));

        HeroController.ActivateScrambleDisplayUse(); // the HUD's scramble button
        Engine.RunSeconds(1f);
        Assert.True(HeroController.heroIsScrambling);

        // Drag feeds touches in screen space, so tile positions are projected through the
        // scrambler's own camera under the Ws_Camera object.
        Camera screen = GameObject.FindWithTag("Ws_Camera").GetComponentInChildren<Camera>();
        Vector2 from = screen.WorldToScreenPoint(GameObject.Find("Scramble_n(Clone)").transform.position);
        // The drop point lies 1.5 units right of the "e" tile, so the "n" lands after it and
        // o-p-n-e becomes o-p-e-n.
        Vector2 to = screen.WorldToScreenPoint(GameObject.Find("Scramble_e(Clone)").transform.position + Vector3.right * 1.5f);
        Drag(from, to);                     // the "n" tile dragged behind the "e"
        MobileManager.Instance.AcceptScrambleButton(); // the HUD's accept passes the word back
        Engine.RunSeconds(1f);
        foreach (LetterBehaviour letter in UnityEngine.Object.FindObjectsOfType<LetterBehaviour>())
            letter.SendMessage("PutLetterInScramblerPosition"); // the event of the letters' pass_scramble animation
        Engine.RunSeconds(2f);

        Assert.False(HeroController.heroIsScrambling);
        // After the letters return, the reordered row is recognised as "open" and, being allowed
        // and in reach, activates the door.
        Assert.Contains("open", WordCraft.horizontalWordCrafts);
        Assert.True(world.spawnWcObjects[0].GetComponent<Animator>().GetBool("activate"));
        AssertClean();
    }

    [Fact]
    public void Scrambler_PassedUnchanged_IsCancelled_LettersStay()
    {
        World world = Level(new[] { "open" }, DoorPrefab(), "opne", -5f);
        ScramblerScene();
        Menu.ScramblerTutorialDone(true);
        Engine.RunFrames(2);
        World.hero.transform.FindChild("hero_sprites").SendMessage("HeroAssembled");
        Engine.RunSeconds(2f);
        // The "n" position before scrambling; an unchanged pass must leave it where it was.
        Vector3 n = world.spawnObjects[2].GetComponent<LetterChilds>().masterLetter.position;

        HeroController.ActivateScrambleDisplayUse();
        Engine.RunSeconds(1f);
        // Return passes the word back without any tile having moved.
        Press(KeyCode.Return);
        Engine.RunSeconds(2f);

        Assert.False(HeroController.heroIsScrambling);
        Assert.Null(GameObject.Find("Scramble_n(Clone)"));
        // Precision 1 compares the x values rounded to one decimal place, tolerating small drift
        // from the letters' pass animation.
        Assert.Equal(n.x, world.spawnObjects[2].GetComponent<LetterChilds>().masterLetter.position.x, 1);
        Assert.Contains("opne", WordCraft.horizontalWordCrafts);
        AssertClean();
    }

    [Fact]
    public void Scrambler_ALetterDraggedOutOfTheWord_GoesBackBesideIt_InALevelNoneIsDeleted()
    {
        // "opens" spawns at x = -5 to 0; the "s" is index 4 at x = 0, and dropping it should leave
        // the allowed "open".
        World world = Level(new[] { "open" }, DoorPrefab(), "opens", -5f);
        ScramblerScene();
        Menu.ScramblerTutorialDone(true);
        Engine.RunFrames(2);
        World.hero.transform.FindChild("hero_sprites").SendMessage("HeroAssembled");
        Engine.RunSeconds(2f);
        Assert.Contains("opens", WordCraft.horizontalWordCrafts);
        // The "s" component is kept to check afterwards that it was set aside and not destroyed.
        LetterBehaviour s = world.spawnObjects[4].GetComponent<LetterChilds>().masterLetter.GetComponent<LetterBehaviour>();

        HeroController.ActivateScrambleDisplayUse();
        Engine.RunSeconds(1f);
        Camera screen = GameObject.FindWithTag("Ws_Camera").GetComponentInChildren<Camera>();
        Vector3 tile = GameObject.Find("Scramble_s(Clone)").transform.position;
        // Four units down puts the tile below the word's row, out of the word.
        Drag(screen.WorldToScreenPoint(tile), screen.WorldToScreenPoint(tile + Vector3.down * 4f)); // down into the row below the word
        Press(KeyCode.Return);
        Engine.RunSeconds(1f);
        foreach (LetterBehaviour letter in UnityEngine.Object.FindObjectsOfType<LetterBehaviour>())
            letter.SendMessage("PutLetterInScramblerPosition");
        Engine.RunSeconds(2f);

        Assert.Contains("open", WordCraft.horizontalWordCrafts);
        Assert.DoesNotContain("opens", WordCraft.horizontalWordCrafts);
        Assert.True(world.spawnWcObjects[0].GetComponent<Animator>().GetBool("activate"));
        Assert.False(s.letterDestroyed);
        // The "n" is at x = -1.25, so the "s" must end beyond 0.75, clearly right of the word, not
        // in its old slot at 0.
        Assert.True(s.transform.position.x > world.spawnObjects[3].GetComponent<LetterChilds>().masterLetter.position.x + 2f); // set aside right of the word
        AssertClean();
    }

    // In a mini-game the scrambler has a third row, below the word's and the remaining letters' rows: a letter moved
    // down into it is deleted when the word is passed. Only the keys reach it (a phone's scrambler drags between the
    // two upper rows), so this run is on a PC.
    [Fact]
    public void Scrambler_InAMiniGame_ALetterMovedIntoTheDeleteRow_IsDeleted_TheRestGoBackInOrder()
    {
        // "opeln" spawns at x = -4, -2.75, -1.5, -0.25 and 1.0; the "l" is index 3, three steps
        // right of the first tile.
        World world = MiniGameLevel(new[] { "open" }, DoorPrefab(), "opeln", -4f);
        ScramblerScene();
        Engine.RunFrames(2);
        World.hero.transform.FindChild("hero_sprites").SendMessage("HeroAssembled");
        Engine.RunSeconds(2f);
        Assert.Contains("opeln", WordCraft.horizontalWordCrafts);
        Transform l = world.spawnObjects[3].GetComponent<LetterChilds>().masterLetter;

        HeroController.ActivateScrambleDisplayUse();
        Engine.RunSeconds(1f);
        // Half a second after each press lets the scrambler move its selection before the next
        // key.
        for (int i = 0; i < 3; i++) { Press(KeyCode.RightArrow); Engine.RunSeconds(0.5f); } // the "l" selected
        // Space stays held across both down presses so the grabbed tile travels with them; it is
        // released only before passing the word.
        HostInput.SetKey(KeyCode.Space, true);                                            // and grabbed
        Engine.RunFrames(1);
        Press(KeyCode.DownArrow);                                                         // into the remaining row
        Engine.RunSeconds(0.5f);
        Press(KeyCode.DownArrow);                                                         // into the delete row
        Engine.RunSeconds(0.5f);
        HostInput.SetKey(KeyCode.Space, false);
        Press(KeyCode.Return);                                                            // passes the word back
        Engine.RunSeconds(1f);
        foreach (LetterBehaviour letter in UnityEngine.Object.FindObjectsOfType<LetterBehaviour>())
            letter.SendMessage("PutLetterInScramblerPosition");
        Engine.RunSeconds(2f);

        // A destroyed Unity object compares equal to null through its overloaded equality, so this
        // checks destruction, not a missing reference.
        Assert.True(l == null); // destroyed (a new "l" falls at its spawn point, as after any letter's death)
        // Reading the segment's letters left to right checks that the four that remain closed up
        // in their original order.
        Assert.Equal("open", string.Concat(WordCraft.segmentLetters.OrderBy(t => t.position.x).Select(t => t.GetComponent<Letter>().thisLetter)));
        Assert.Contains("open", WordCraft.horizontalWordCrafts);
        Assert.True(world.spawnWcObjects[0].GetComponent<Animator>().GetBool("activate"));
        AssertClean();
    }

    [Fact]
    public void Scrambler_ConfirmingTheTutorialPanel_SetsTheTutorialFlag()
    {
        // An empty letter string spawns no letters and no asset, just the level and its HUD.
        Level(new string[0], null, "", 0f);
        MobileManager hud = MobileManager.Instance;
        hud.gameObject.AddComponent<Animator>(); // the HUD's animator and its tutorial panel's two screens
        hud.firstWsTutorialText = Make("first tutorial text");
        hud.secondWsTutorialText = Make("second tutorial text");
        hud.secondWsTutorialText.SetActive(false);
        // The trigger is found by this name and starts disabled, so enabling it after the second
        // confirmation is observable.
        BoxCollider2D focusTrigger = Make("Trigger_5_ChangeCameraFocusToHero_ActivateLater", typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        focusTrigger.enabled = false;
        Engine.RunSeconds(1f);

        hud.ConfirmWSTutorial(); // the tutorial panel's OK button: first screen
        Assert.True(hud.secondWsTutorialText.activeSelf);
        // After only the first screen the flag is still unset; it is set by the second
        // confirmation.
        Assert.False(Menu.wordScramblerTutButtonTextShownDone);
        hud.ConfirmWSTutorial(); // second screen
        Assert.True(Menu.wordScramblerTutButtonTextShownDone);
        Assert.True(hud.wsTutorialDone);
        Assert.True(focusTrigger.enabled); // the hero's camera focus comes back
        AssertClean();
    }

    // Nothing writes the tutorial flag into the save: on loading a level the menu reads it back from the saved
    // chapter and segment (the tutorial is segment 5 of chapter 0).
    [Theory]
    [InlineData(0, 5, false)] // saved in the tutorial's segment: it is played again
    [InlineData(0, 6, true)]  // saved past it
    [InlineData(1, 2, true)]  // a later chapter
    public void Scrambler_TheTutorialFlag_ComesBackFromTheSavedProgressOnLoadingALevel(int chapter, int segment, bool done)
    {
        // Progress is written before NewRun so the restarted run finds it in the save folder.
        SaveGameWrapper.getInstance().SetInt("chapter", chapter);
        SaveGameWrapper.getInstance().SetInt("segment", segment);
        // A high achieved-segment count, so the saved chapter and segment are not rejected as
        // unreached.
        SaveGameWrapper.getInstance().SetInt("achievedSegments", 20);
        NewRun(saveFolder); // a restart: the save is all that is kept
        Menu menu = MenuScene.Build();
        Engine.RunFrames(3);
        // Building the menu alone does not restore the flag; it is still unset until play is
        // pressed.
        Assert.False(Menu.wordScramblerTutButtonTextShownDone);

        menu.TouchMiddleButtonClicked(); // the menu's play button
        Engine.RunFrames(5);
        // The flag follows the saved position: only chapter 0 segment 5 leaves it false, anything
        // later sets it.
        Assert.Equal(done, Menu.wordScramblerTutButtonTextShownDone);
        AssertClean();
    }

    /// <summary>
    /// Simulates one finger drag: a Began touch at from, ten Moved touches stepping along the line,
    /// then an Ended touch at to, one frame each. For example, step i = 5 puts the touch exactly
    /// halfway. The touch list is then cleared so no touch lingers, and half a second lets the drop
    /// settle.
    /// </summary>
    static void Drag(Vector2 from, Vector2 to)
    {
        HostInput.SetTouches(HostInput.MakeTouch(0, from, TouchPhase.Began));
        Engine.RunFrames(1);
        for (int i = 1; i <= 10; i++)
        {
            HostInput.SetTouches(HostInput.MakeTouch(0, Vector2.Lerp(from, to, i / 10f), TouchPhase.Moved));
            Engine.RunFrames(1);
        }
        HostInput.SetTouches(HostInput.MakeTouch(0, to, TouchPhase.Ended));
        Engine.RunFrames(1);
        HostInput.SetTouches();
        Engine.RunSeconds(0.5f);
    }

    // ---------------------------------------------------------------- hints

    [Fact]
    public void Hints_EnteringTheArea_FirstUseShowsRiddle_SecondHighlightsSolution()
    {
        // Hint area 22 spans x = 0 to 10; the hero spawns at x = -6, outside it, so the button
        // starts non-interactable.
        Level(new string[0], null, "", 0f);
        HintAreaAt(22, new Vector3(0, -1, 0), new Vector3(10, 10, 0));
        HintSystem hints = HintSystem.Instance;
        Engine.RunSeconds(1f);
        Assert.False(hints.hintButton.interactable);

        // x = 5 lies inside the area's 0 to 10 span; three frames let the hint system notice the
        // hero inside it.
        World.hero.transform.position = new Vector3(5, 0.05f, 0); // walks into the area
        Engine.RunFrames(3);
        Assert.True(hints.hintButton.interactable);

        // The first click shows area 22's riddle text as written.
        hints.hintButton.onClick.Invoke();
        Engine.RunFrames(2);
        Assert.Equal(" THE CRUSHER WILL NOT REST\nASK IT TO WAIT OR TO HALT", hints.wordsOfWisdom.text);

        // The second click shows the solution words in the riddle with colour tags and then
        // disables the button, so each area gives at most these two hints.
        hints.hintButton.onClick.Invoke();
        Engine.RunSeconds(1f);
        Assert.Contains("<color=#0dff0dff> WAIT</color>", hints.wordsOfWisdom.text); // faded towards the glow colour
        Assert.Contains("<color=#0dff0dff> HALT</color>", hints.wordsOfWisdom.text);
        Assert.False(hints.hintButton.interactable);
        AssertClean();
    }

    [Fact]
    public void Hints_ATriggerWordCraftedOnItsAsset_SwitchesTheHintAreaOff()
    {
        // Setting the asset type to "door" makes the crafted word match a hint trigger entry for
        // that asset type.
        GameObject door = DoorPrefab();
        door.GetComponent<Assets>().assetType = "door";                 // first_hint_triggers: 1;door;open;off
        Level(new[] { "open" }, door, "open", 0f);
        // Area 1 spans x = -10 to 0 and contains the hero at -6, so it is current before the word
        // forms.
        HintAreaAt(1, new Vector3(-10, -1, 0), new Vector3(0, 10, 0)); // the hero stands in it
        Engine.RunSeconds(3f);

        // Crafting "open" on the door turns the current area off, leaving no area selected.
        Assert.Equal(HintArea.NONE_ID, HintSystem.Instance.IdOfCurrentHintArea);
        AssertClean();
    }

    [Fact]
    public void Hints_RiddleWithoutSolution_TurnsTheButtonOff()
    {
        Level(new string[0], null, "", 0f);
        // Area 3 spans x = -10 to 0, containing the hero from the start, so the button is
        // interactable without moving.
        HintAreaAt(3, new Vector3(-10, -1, 0), new Vector3(0, 10, 0)); // the hero stands in it
        HintSystem hints = HintSystem.Instance;
        Engine.RunSeconds(1f);
        Assert.True(hints.hintButton.interactable);

        hints.hintButton.onClick.Invoke();
        Engine.RunFrames(2);
        Assert.Equal(" NOTHING TO CRAFT HERE\nJUST WALK ON", hints.wordsOfWisdom.text);
        // A riddle with no solution uses up the button on the first click.
        Assert.False(hints.hintButton.interactable);
        AssertClean();
    }

    // ---------------------------------------------------------------- quotes and the prologue

    [Fact]
    public void Quotes_HeroEntersQuoteTrigger_QuoteShownSavedAndCounted()
    {
        // The quote prefabs and spot are set up before the level so the instantiator can place its
        // trigger when the level starts.
        QuotePrefabs();
        GameObject instantiator = QuoteSpot(5, new Vector3(10, 0, 0));
        Level(new string[0], null, "", 0f);
        // Built after the level because it wires into the QuotePanelManager found in the scene.
        Text panelText = QuotePanel();
        Engine.RunSeconds(1f);
        Assert.Equal(23, QuotationManager.GetQuotationsCount());
        Assert.Equal(0, QuotationManager.getNumberOfFoundQuotes());
        // The spot already has its "text position" child; the one extra child is the trigger it
        // placed.
        Assert.Equal(1, instantiator.transform.childCount - 1); // the trigger was placed beside the text position

        // x = 10 is the spot's position, where the 2 by 4 trigger sits.
        World.hero.transform.position = new Vector3(10, 0.05f, 0); // walks into the trigger
        // Eight seconds give the panel time to type the whole quote at write speed 10.
        Engine.RunSeconds(8f);

        // Each found quote is saved under "quotes_" plus its index, here "quotes_5" set to 1.
        Assert.Equal(1, SaveGameWrapper.getInstance().GetInt("quotes_5"));
        Assert.Equal(1, QuotationManager.getNumberOfFoundQuotes());
        Assert.Equal(1, QuotationManager.GetNumberOfQuotationsFoundForChapter(1)); // quote 5 is in chapter 1 (after the prologue's 4)
        Assert.Equal("\"The only thing we have to fear is fear itself.\"\n- Franklin D. Roosevelt", panelText.text);
        AssertClean();
    }

    [Fact]
    public void Prologue_TextIsTypedOut()
    {
        // The machine starts inactive, so its activation after the skip is observable.
        GameObject machine = HostAssets.NewPrefab("oblivion machine");
        machine.SetActive(false);
        // Extra spawns come first in the segment, so ruins and machine are spawnObjects[0] and
        // [1], both at the world's start point.
        World world = Level(new string[0], null, "", 0f, HostAssets.NewPrefab("ruins"), machine);
        GameObject prologue = new GameObject("prologue text", typeof(TextMesh), typeof(MeshRenderer));
        prologue.SetActive(false);
        Child(Child(prologue, "line", Vector3.zero), "sprite", Vector3.zero, typeof(SpriteRenderer));
        // The typer is added while the object is inactive, so its fields below are set before it
        // starts running on activation.
        QuoteTextManager_Prologue typer = prologue.AddComponent<QuoteTextManager_Prologue>();
        typer.textWriteSpeed = 1f;
        typer.whiteLineFadeInSeconds = 0.1f;
        typer.allFadeOutTime = 100f;
        typer.introGroupAnimator = Make("intro group", typeof(Animator)).GetComponent<Animator>();
        typer.introGroupAnimator.enabled = false;
        Engine.RunFrames(2);
        // Activation after two frames starts the typing with the level already running.
        prologue.SetActive(true);
        TextMesh text = prologue.GetComponent<TextMesh>();

        Engine.RunSeconds(1f);
        Assert.StartsWith("In a wor", text.text);
        Engine.RunSeconds(12f);
        Assert.Equal("In a world ruled by words, one hero is made of letters.\nHe must craft the words that change his world.", text.text);
        Assert.False(world.spawnObjects[1].activeSelf);

        // One Space press skips ahead: the machine becomes active and the intro group's animator
        // is switched on.
        Press(KeyCode.Space); // skips on into the prologue
        Assert.True(world.spawnObjects[1].activeSelf);
        Assert.True(typer.introGroupAnimator.enabled);
        AssertClean();
    }

    // ---------------------------------------------------------------- found-words feed

    [Fact]
    public void FoundWordsFeed_ANewlyCraftedWord_ShowsWithTheLabel_TheOlderMovesUp()
    {
        Level(new[] { "open" }, DoorPrefab(), "open", 0f);
        Text[] feed;
        Text label;
        FoundWordsFeed(out feed, out label);
        Engine.RunFrames(1);
        // "door" is shown first so it is the older entry when "open" arrives.
        WordsFoundManager.ShowNewWord("door");  // shown before
        Engine.RunSeconds(3f);                  // "open" is crafted beside its door

        Assert.Equal("New word found!", label.text);
        Assert.Equal("DOOR", feed[0].text);
        Assert.Equal("OPEN", feed[1].text);
        // The older word sits higher on screen than the newer one.
        Assert.True(feed[0].transform.position.y > feed[1].transform.position.y); // the older word moved up
        AssertClean();
    }

    // ---------------------------------------------------------------- scene building

    // the HUD's found-words feed: three feed lines and the "new word found" label
    static void FoundWordsFeed(out Text[] feed, out Text label)
    {
        // Built inactive so the manager's fields are set before it starts; activated at the end.
        GameObject root = new GameObject("WordsFound");
        root.SetActive(false);
        SilentAudio(root);
        WordsFoundManager manager = root.AddComponent<WordsFoundManager>();
        manager.startPosition = Child(root, "start", new Vector3(-8, 4, 0)).transform;
        manager.startPosition_FoundWords = Child(root, "start found", new Vector3(-8, 5, 0)).transform;
        feed = new Text[3];
        for (int i = 0; i < 4; i++)
        {
            GameObject line = Child(root, "word " + i, Vector3.zero, typeof(Animator), typeof(Text));
            WordsFound_Text text = line.AddComponent<WordsFound_Text>();
            text.myText = line.GetComponent<Text>();
            if (i < 3) feed[i] = text.myText;
            else manager.mFoundWordLabel = line;
        }
        label = manager.mFoundWordLabel.GetComponent<Text>();
        root.SetActive(true);
    }

    // the HUD's hint system: the words-of-wisdom text, its shadow and the hint button
    static HintSystem HintScene()
    {
        // Built inactive and tagged "hint_system", so the component starts only once every
        // reference below is wired.
        GameObject root = new GameObject("HintSystem");
        root.SetActive(false);
        root.tag = "hint_system";
        SilentAudio(root);
        HintSystem hints = root.AddComponent<HintSystem>();
        GameObject text = Child(root, "words of wisdom", Vector3.zero, typeof(RectTransform), typeof(Animator), typeof(Text));
        GameObject shadow = Child(root, "shadow", Vector3.zero, typeof(RectTransform), typeof(Animator), typeof(Text));
        GameObject button = Child(root, "hint button", Vector3.zero, typeof(RectTransform), typeof(Animator), typeof(Image), typeof(Button));
        hints.wordsOfWisdom = text.GetComponent<Text>();
        hints.wordsOfWisdomShadow = shadow.GetComponent<Text>();
        hints.wordsOfWisdomTransform = text.transform;
        hints.wordsOfWisdomShadowTransform = shadow.transform;
        hints.wordsOfWisdomRectangle = text.GetComponent<RectTransform>();
        hints.wordsOfWisdomShadowRectangle = shadow.GetComponent<RectTransform>();
        hints.hintButton = button.GetComponent<Button>();
        // The button's click is wired to the hint system here; nothing else in the scene calls
        // OnHintButtonClicked.
        hints.hintButton.onClick.AddListener(hints.OnHintButtonClicked);
        hints.glowColor = Color.green;
        hints.fadeOutColor = Color.gray;
        root.SetActive(true);
        return hints;
    }

    static HintArea HintAreaAt(int id, Vector3 min, Vector3 max)
    {
        // A hint area is an Intervall with min and max corners as child transforms, plus its id;
        // built inactive so both are set before it starts.
        GameObject go = new GameObject("hint area " + id);
        go.SetActive(false);
        Intervall intervall = go.AddComponent<Intervall>();
        intervall.min = Child(go, "min", min).transform;
        intervall.max = Child(go, "max", max).transform;
        HintArea area = go.AddComponent<HintArea>();
        area.id = id;
        area.intervall = intervall;
        go.SetActive(true);
        return area;
    }

    // A level started from the menu at its segment 1, which allows <allowed> for one word-craft asset placed at
    // x = 6 and spawns the letters of <letters> side by side from x = <x> on the ground; the World spawns the
    // hero at x = -6.
    World Level(string[] allowed, GameObject wcPrefab, string letters, float x, params GameObject[] otherSpawns)
    {
        // The platform is set before the menu is built so the menu starts as the mobile port.
        HostApp.SetPlatform(RuntimePlatform.Android); // the mobile port
        Menu menu = MenuScene.Build();
        Engine.RunFrames(3);
        return Level(menu, allowed, wcPrefab, letters, x, otherSpawns);
    }

    // The Antonymizer, the first of the menu's mini-games, chosen on a PC: the menu loads the mini-games scene (and the
    // letter prefabs), which holds a level as above.
    World MiniGameLevel(string[] allowed, GameObject wcPrefab, string letters, float x)
    {
        // One letter prefab per distinct character under the path the mini-games scene loads from;
        // "opeln" registers five, a repeated letter only once.
        foreach (char c in letters.Distinct()) HostAssets.Register("Prefabs/Letters/letter_" + c, LetterPrefab(c.ToString(), 1.2f));
        HostApp.SetPlatform(RuntimePlatform.WindowsPlayer);
        Menu menu = MenuScene.Build();
        Engine.RunFrames(3);
        // These are the static menu fields a mini-game choice sets, set by hand here.
        Menu.mMiniGame = true;            // what the menu's mini-game list sets
        Menu.mMiniGameSceneIndex = 0;
        // The mini-games scene is registered empty; the level below is built into it by hand.
        Engine.RegisterScene(7, "MiniGames", () => { });
        MenuScene.RegisterEmptyScene();
        // Loads scene 6, whose manager goes on to the mini-games scene; ten frames let both loads
        // complete.
        menu.LoadEmptyScene();            // scene 6, whose manager loads the mini-games scene
        Engine.RunFrames(10);
        MenuScene.BuildMobileHud();       // the scene's HUD
        World world = Level(menu, allowed, wcPrefab, letters, x);
        // Replaces the first base music clip with an empty one: zero samples, one channel, 44100
        // Hz.
        world.baseMusicAudio.audioClips[0] = AudioClip.Create("mini-game music", 0, 1, 44100, false);
        return world;
    }

    World Level(Menu menu, string[] allowed, GameObject wcPrefab, string letters, float x, params GameObject[] otherSpawns)
    {
        World world = LevelWorld();
        // worldTriggers[1] is segment 1, the same segment set as the menu's start segment below.
        WorldTriggers segment = world.worldTriggers[1].GetComponent<WorldTriggers>();
        segment.allowedWords = new List<string>(allowed);
        if (wcPrefab != null)
        {
            segment.spawnWcPrefabs = new[] { wcPrefab };
            segment.spawnWcPositions = new[] { Child(segment.gameObject, "wc position", new Vector3(6, 0, 0)).transform };
            segment.wcObjectsReset = new[] { true };
        }
        // Spaces still take up an index, so letters keep their x from their position in the
        // string; "hope    shield" uses slots 0 to 3 and 8 to 13, and slots 4 to 7 stay empty.
        int[] slots = Enumerable.Range(0, letters.Length).Where(i => letters[i] != ' ').ToArray(); // a space leaves a gap
        segment.spawnPrefabs = slots.Select(i => LetterPrefab(letters[i].ToString(), 1.2f)).ToArray();
        // Letter i sits at x + 1.25 × i, just above the ground at y = 0.05; with x = -5, index 2
        // lands at -2.5.
        segment.spawnPositions = slots.Select(i => Child(segment.gameObject, "letter position " + i, new Vector3(x + i * 1.25f, 0.05f, 0)).transform).ToArray();
        segment.objectsReset = slots.Select(i => true).ToArray();
        // Extra spawns are prepended in all three arrays, at the world's start point, so the
        // tests' spawnObjects indices count them first.
        segment.spawnPrefabs = otherSpawns.Concat(segment.spawnPrefabs).ToArray();
        segment.spawnPositions = otherSpawns.Select(o => world.startPoint).Concat(segment.spawnPositions).ToArray();
        segment.objectsReset = otherSpawns.Select(o => true).Concat(segment.objectsReset).ToArray();
        // Only after the segment is filled are the start segment chosen, the menu closed and the
        // world activated, so the world starts from a complete segment.
        Menu.startSegment = 1;      // chosen in the menu's segment selection
        menu.ActivateMenu(false);   // the menu closes as the game starts
        world.gameObject.SetActive(true);
        return world;
    }

    // the HUD's play buttons, each under its own holder
    static World LevelWorld()
    {
        // Builds the chapter's layers, input, camera, HUD hint system, overlay, music, mixer and
        // ground before the world, which starts inactive until Level activates it.
        ChapterLayers();
        Make("input", typeof(MyInput));
        GameObject cam = ChapterCamera();
        HintScene();
        // A hint area with id 1 at x = 40 to 50, far right of the hero and of every letter the
        // tests spawn.
        HintAreaAt(1, new Vector3(40, 0, 0), new Vector3(50, 10, 0));
        PaperOverlay(cam);
        Audio baseMusic = BaseMusic();
        ChapterMixer(20);
        ChapterGround();
        GameObject hero = HeroPrefab(3, 0f, 0);
        // The hero prefab is registered under the resource path the world loads the hero from.
        HostAssets.Register("Prefabs/Hero", hero);
        // The world spawns the hero at x = -6, which the tests' letter positions are measured
        // against.
        return ChapterWorld(baseMusic, hero, -6, new Vector3(-100, -50, 0), new Vector3(100, 50, 0), false);
    }

    // a door asset of type "simple": its animator's "activate" opens it
    static GameObject DoorPrefab()
    {
        // The door's animator serves as the asset's animator, and the trigger, once-only and child
        // lists are empty, so activating it only sets its animator flag.
        GameObject door = HostAssets.NewPrefab("door");
        door.AddComponent<Animator>();
        SilentAudio(door);
        Assets asset = door.AddComponent<Assets>();
        asset.assetType = "simple";
        asset.myAnimator = door.GetComponent<Animator>();
        asset.triggerObjects = new GameObject[0];
        asset.activateTriggerObjectsJustOnce = new bool[0];
        asset.childAssets = new Assets[0];
        return door;
    }

    // the word scrambler's camera and screen (canvas, out-of-bounds arrows, full alert), the button prompts, and
    // Resources/Prefabs/Scramble_Letters: one scramble tile per letter
    static void ScramblerScene()
    {
        // One scramble tile per letter a to z, each with a collider and sprite child, registered
        // under its letter's resource path.
        foreach (char c in "abcdefghijklmnopqrstuvwxyz")
        {
            GameObject tile = HostAssets.NewPrefab("Scramble_" + c);
            tile.AddComponent<BoxCollider2D>();
            tile.AddComponent<WsLetter>();
            Child(tile, "sprite", Vector3.zero, typeof(SpriteRenderer), typeof(Animator));
            HostAssets.Register("Prefabs/Scramble_Letters/Scramble_" + c, tile);
        }
        GameObject canvasRoot = Make("Ws_Canvas");
        canvasRoot.tag = "Ws_Canvas";
        GameObject canvas = Child(canvasRoot, "canvas", Vector3.zero);
        NoInputImages(canvas.AddComponent<InputImageSwitcher>());
        Child(canvas, "animated", Vector3.zero, typeof(Animator));
        // Five plain elements under the canvas, numbered 1 to 5.
        for (int i = 1; i < 6; i++) Child(canvas, "element " + i, Vector3.zero);
        GameObject arrows = Child(canvasRoot, "out of bounds arrows", Vector3.zero);
        for (int i = 0; i < 2; i++) Child(Child(arrows, "arrow " + i, Vector3.zero), "image", Vector3.zero, typeof(Animator));
        GameObject alert = Child(canvasRoot, "full alert", Vector3.zero); // in a mini-game: the delete row's out-of-bounds arrows
        for (int i = 0; i < 2; i++) Child(Child(alert, "arrow " + i, Vector3.zero), "image", Vector3.zero, typeof(Animator));
        GameObject wsCamera = Make("Ws_Camera", typeof(WordScramblerUI));
        wsCamera.tag = "Ws_Camera";
        // An empty array, so there are no UI elements for the scrambler UI to adjust.
        wsCamera.GetComponent<WordScramblerUI>().adjustedElements = new RectTransform[0];
        Child(wsCamera, "camera", Vector3.zero, typeof(Camera));
        GameObject buttonX = Make("button x");
        buttonX.tag = "button_x";
        NoInputImages(Child(buttonX, "image", Vector3.zero, typeof(Animator)).AddComponent<InputImageSwitcher>());
        foreach (string b in new[] { "a", "b" })
        {
            GameObject button = Make("instruction " + b);
            button.tag = "button_instruction_" + b;
            Child(button, "image", Vector3.zero, typeof(Animator));
        }
        // The scrambler is assembled inactive with its word row 4 units above its remaining-letter
        // row, then activated once both spawn points are set.
        GameObject scrambler = new GameObject("scramble camera");
        scrambler.SetActive(false);
        scrambler.AddComponent<Camera>();
        SilentAudio(scrambler);
        Child(scrambler, "white background", Vector3.zero, typeof(SpriteRenderer));
        WordScrambler ws = scrambler.AddComponent<WordScrambler>();
        ws.letterSpawnPointObject = Child(scrambler, "letter spawn", new Vector3(0, 4, 0));
        ws.remainingLetterSpawnPointObject = Child(scrambler, "remaining spawn", new Vector3(0, 0, 0));
        scrambler.SetActive(true);
    }

    /// <summary>
    /// Empties every sprite, image and object list of an input prompt switcher; the chained
    /// assignments share one empty array per element type.
    /// </summary>
    static void NoInputImages(InputImageSwitcher switcher)
    {
        switcher.spriteRenderers = new SpriteRenderer[0];
        switcher.canvasImages = new Image[0];
        switcher.joyStickSprites = switcher.keyboardSprites = switcher.ps4Sprites = switcher.ps4JPSprites = new Sprite[0];
        switcher.enabledJoystickObjects = switcher.enabledKeyboardObjects = switcher.enabledPS4Objects = new GameObject[0];
    }

    // Resources/EasterEggs/EasterEggPrefabs: the effects of the world's easter eggs, in WorldEasterEggs' index order
    static void EasterEggPrefabs()
    {
        // 26 effect prefabs; the two-digit format names them egg_00 to egg_25, so index 5 is
        // "egg_05".
        for (int i = 0; i < 26; i++)
        {
            GameObject egg = HostAssets.NewPrefab("easter egg " + i);
            egg.AddComponent<Animator>();
            HostAssets.Register("EasterEggs/EasterEggPrefabs/egg_" + i.ToString("00"), egg);
        }
    }

    // the HUD's quote panel
    static Text QuotePanel()
    {
        // Uses the QuotePanelManager already in the scene and gives it an inactive panel with a
        // text child.
        QuotePanelManager panel = UnityEngine.Object.FindObjectOfType<QuotePanelManager>();
        panel.quotePanel = Child(panel.gameObject, "QuotePanel", Vector3.zero);
        panel.quotePanel.SetActive(false);
        panel.quoteText = Child(panel.quotePanel, "QuoteText", Vector3.zero, typeof(Text)).GetComponent<Text>();
        panel.textWriteSpeed = 10f;
        return panel.quoteText;
    }

    // Resources/Quotes: the trigger a QuoteInstantiator places and the quote text prefab
    static void QuotePrefabs()
    {
        // The trigger is a 2 by 4 unit trigger collider carrying the quotation trigger and a
        // feather child.
        GameObject trigger = HostAssets.NewPrefab("Quote_Trigger");
        trigger.AddComponent<BoxCollider2D>().isTrigger = true;
        trigger.GetComponent<BoxCollider2D>().size = new Vector2(2, 4);
        trigger.AddComponent<QuotationTrigger>();
        Child(trigger, "feather", Vector3.zero, typeof(Animator));
        HostAssets.Register("Quotes/Quote_Trigger", trigger);
        GameObject quote = HostAssets.NewPrefab("Quote_Prefab");
        quote.AddComponent<TextMesh>();
        quote.AddComponent<MeshRenderer>();
        // The quote text prefab types at write speed 1 and has a line with a sprite under it.
        quote.AddComponent<QuoteTextManager>().textWriteSpeed = 1f;
        Child(Child(quote, "line", Vector3.zero), "sprite", Vector3.zero, typeof(SpriteRenderer));
        HostAssets.Register("Quotes/Quote_Prefab", quote);
    }

    // a level's quotation manager and the spot where quote <index> lies
    static GameObject QuoteSpot(int index, Vector3 position)
    {
        // The quote total of 23 is set on both the instance and the static count.
        QuotationManager manager = Make("QuotationManager").AddComponent<QuotationManager>();
        manager.qoutationsCount = 23;
        QuotationManager.staticQoutationsCount = 23;
        GameObject spot = new GameObject("quote " + index);
        spot.SetActive(false);
        spot.transform.position = position;
        // The text position sits 3 units above the spot; the instantiator places the trigger
        // beside it.
        Child(spot, "text position", new Vector3(0, 3, 0));
        QuoteInstantiator instantiator = spot.AddComponent<QuoteInstantiator>();
        instantiator.quoteIndex = index;
        instantiator.layerNames = new[] { "Default" };
        // Activated only after the index and layer names are set, so the instantiator starts with
        // both in place.
        spot.SetActive(true);
        return spot;
    }

}
