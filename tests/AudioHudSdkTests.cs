using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static LevelScene;

// Audio, mobile HUD and pause, publisher SDK, achievements, mini-games.
public class AudioHudSdkTests : GameTest
{
    // the platform's achievements outlive a run of the game; each test starts with a player who has none
    public AudioHudSdkTests()
    {
        // xUnit makes a new instance of the class for every test, so this reset runs before each
        // one.
        PlatformAchievements.Reset();
    }

    // ---------------------------------------------------------------- audio

    [Fact]
    public void AudioEventStringPlaysTheNamedClipOnTheNamedSource()
    {
        MakeMixer(0.5f);
        Audio audio = MonsterAudio();
        Engine.RunFrames(1);

        // The string names the source, then the clip: "1-2" is audioSources[1] playing
        // audioClips[2], as asserted below.
        audio.gameObject.SendMessage("PlayAudio_Source_Audio", "1-2");   // the animation event's string
        Engine.RunFrames(1);

        AudioSource source = audio.audioSources[1];
        Assert.Same(audio.audioClips[2], source.clip);
        Assert.True(source.isPlaying);
        // Expected 0.3: 0.6 times the mixer's master volume of 0.5 set above, to three decimal
        // places.
        Assert.Equal(0.6f * 0.5f, source.volume, 3);
        Assert.False(audio.audioSources[0].isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// MonsterAudio has sources 0 and 1 and clips 0 to 2, so "2-0" and "0-3" each point one past
    /// the end.
    /// </summary>
    [Theory]
    [InlineData("1")]                                    // no clip named
    [InlineData("2-0")]                                  // no such source
    [InlineData("0-3")]                                  // no such clip
    [InlineData("")]                                     // an empty animation event string
    public void MisnamedAudioEventPlaysNothing(string eventString)
    {
        MakeMixer(1f);
        Audio audio = MonsterAudio();
        Engine.RunFrames(1);

        audio.gameObject.SendMessage("PlayAudio_Source_Audio", eventString);
        Engine.RunFrames(1);

        Assert.DoesNotContain(audio.audioSources, s => s.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AmbientTriggerSwapsTheAmbienceAndHandsTheNewMusicToMenu()
    {
        MakeMixer(1f);
        BuildMenu();
        AudioVolumes ambience = MakeAmbience(new[] { 0.5f, 0f }, new[] { 0.5f, 0.8f });
        Audio baseMusic = Add<Audio>(Make("base music"), a =>
        {
            a.audioClips = Clips("forest", "hate_fields");
            a.volumes = new[] { 0.7f, 0.9f };
            a.audioSources = new[] { a.gameObject.AddComponent<AudioSource>() };
        });
        // No field of the trigger points at this object, so the tag is its only link. The
        // trigger's newMusicIndex 1 picks "hate_fields" from these clips.
        baseMusic.gameObject.tag = "base_music";
        GameObject trigger = Add<AmbientAudioTrigger>(Make("ambient trigger"), t =>
        {
            t.changeVolumeFades = true;
            t.volumeFades = new[] { false, true };
            t.passNewMusicClipToMenu = true;
            t.newMusicIndex = 1;
        }).gameObject;
        Add<BoxCollider2D>(trigger, c => { c.isTrigger = true; c.size = new Vector2(2, 2); });
        Engine.RunFrames(2);

        // At the origin the walker's 1×1 box lies wholly inside the trigger's 2×2 box, so it is
        // inside on the first physics step.
        MakeWalker(new Vector3(0, 0, 0));
        Engine.RunSeconds(1.5f);

        // 1.5 s covers the 1 s fade times that MakeAmbience gives both sources.
        Assert.Same(baseMusic.audioClips[1], Menu.MusicAudioClip());
        Assert.Same(baseMusic.audioClips[1], AudioMixer.staticGameMusic[0]);
        Assert.True(Menu.audioSources[2].isPlaying);
        // volumeFades is read per source: false takes the wind from 0.5 down to 0, and true takes
        // the drone from 0 up to its 0.8.
        Assert.Equal(0f, ambience.GetComponents<AudioSource>()[0].volume, 3);
        Assert.Equal(0.8f, ambience.GetComponents<AudioSource>()[1].volume, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AmbientSpawnTriggerFadesTheOldAmbienceOutAndStartsTheNewOne()
    {
        MakeMixer(1f);
        BuildMenu();
        World world = LevelWorld();
        AudioVolumes old = MakeAmbience(new[] { 0.5f, 0.5f }, new[] { 0.5f, 0.5f });
        old.fadeVolumeIn = new[] { true, true };
        GameObject prefab = HostAssets.NewPrefab("ambient_industrial");
        prefab.tag = "ambient_audio";
        prefab.AddComponent<AudioSource>();
        Add<AudioVolumes>(prefab, v =>
        {
            v.audioClips = Clips("machines");
            v.startAudioVolumes = new[] { 0.7f };
            v.audioVolumes = new[] { 0.7f };
            v.volumeClipsCount = 1;
        });
        GameObject trigger = Add<AmbientAudioSpawn>(Make("ambient spawn"), a => a.newAmbientAudioPrefab = prefab).gameObject;
        Add<BoxCollider2D>(trigger, c => { c.isTrigger = true; c.size = new Vector2(2, 2); });
        Engine.RunFrames(2);

        MakeWalker(Vector3.zero);
        // 1.5 s outlasts the old ambience's 1 s fade-outs, so by the asserts it has gone silent
        // and been destroyed.
        Engine.RunSeconds(1.5f, 0.05f);

        // Unity's == counts a destroyed object as null while the reference itself stays set, so
        // Assert.Null would not see it.
        Assert.True(old == null);                        // faded to silence, then destroyed
        AudioSource playing = world.ambientAudio.GetComponent<AudioSource>();
        Assert.True(playing.isPlaying);
        Assert.Equal(0.7f, playing.volume, 3);
        Assert.Equal("ambient_audio", world.ambientAudio.tag);
        Assert.Same(prefab, world.ambientAudioPrefab);
        Assert.Empty(Engine.Exceptions);
    }

    // The ambience loops its first clips from their start volumes; a trigger fades the second loop in, and sets the
    // third to come in once the first has played past its mark: it starts and fades in to its volume.
    [Fact]
    public void AmbienceLoopsFadeInOnTheTriggerAndAfterTheFirstClipsMark()
    {
        MakeMixer(1f);
        GameObject go = Make("ambient audio");
        go.tag = "ambient_audio";
        for (int i = 0; i < 3; i++) go.AddComponent<AudioSource>();
        AudioVolumes ambience = Add<AudioVolumes>(go, v =>
        {
            // At 44100 samples per second, 88200 samples is 2 s, so the trigger's 1.5 s mark falls
            // inside one pass of the wind.
            v.audioClips = new[] { "wind", "drone", "choir" }.Select(n => AudioClip.Create(n, 88200, 1, 44100, false)).ToArray(); // 2 s each
            v.startAudioVolumes = new[] { 0.5f, 0f, 0f };
            v.audioVolumes = new[] { 0.5f, 0.8f, 0.6f };
            // Only the first two clips start with the object; the third is left for the trigger.
            v.volumeClipsCount = 2;
            v.selectiveFade = true;
            v.fadeVolumeIn = new[] { true, false, false };
            v.fadeInTimeInSeconds = new[] { 1f, 1f, 1f };
            v.fadeOutTimeInSeconds = new[] { 1f, 1f, 1f };
        });
        GameObject trigger = Add<AmbientAudioTrigger>(Make("ambient trigger"), t =>
        {
            t.changeVolumeFades = true;
            t.volumeFades = new[] { true, true, false };
            t.fadeInAfterClip = true;
            t.firstClipIndex = 0;
            t.secondClipIndex = 2;
            t.passedTimeToFadeIn = 1.5f;
        }).gameObject;
        Add<BoxCollider2D>(trigger, c => { c.isTrigger = true; c.size = new Vector2(2, 2); });
        Engine.RunFrames(2);
        AudioSource[] loops = go.GetComponents<AudioSource>();
        Assert.True(loops[0].isPlaying && loops[0].loop && loops[1].isPlaying && loops[1].loop);
        Assert.Equal(0.5f, loops[0].volume);
        Assert.Equal(0f, loops[1].volume);
        Assert.False(loops[2].isPlaying);

        MakeWalker(Vector3.zero);
        Engine.RunSeconds(0.5f);
        // Halfway through a 1 s fade from 0 to 0.8, the drone should be near 0.4; the range allows
        // for frame steps.
        Assert.InRange(loops[1].volume, 0.3f, 0.6f);     // fading in at its fade-in time
        Engine.RunSeconds(0.7f);
        Assert.Equal(0.8f, loops[1].volume, 3);
        Assert.False(loops[2].isPlaying);                // the wind has not passed its mark yet
        // By 2.7 s after the walker entered, the 2 s wind loop has passed its 1.5 s mark, and the
        // choir has started fading towards its 0.6.
        Engine.RunSeconds(1.5f);
        Assert.True(loops[2].isPlaying);
        Assert.InRange(loops[2].volume, 0.2f, 0.6f);
        Assert.True(loops[0].isPlaying);                 // the wind loops past its length
        Assert.Empty(Engine.Exceptions);
    }

    // Each segment switches the level's reverb zones to its own: the level starts in segment 1's, walking into
    // segment 2 switches to the next.
    [Fact]
    public void EnteringASegmentSwitchesTheReverbZone()
    {
        ReverbZonesManager reverb = null;
        World world = StartLevel(w =>
        {
            reverb = Add<ReverbZonesManager>(Make("reverb zones"), r =>
                r.reverbZones = new[] { Make("reverb cave"), Make("reverb hall"), Make("reverb sewer") });
            WorldTriggers first = w.worldTriggers[1].GetComponent<WorldTriggers>();
            first.myReverbZoneManager = reverb;
            // The level starts at segment 1 (StartLevel sets Menu.startSegment to 1), so zone 2,
            // "reverb sewer", is the one active when play begins.
            first.activeReverbZoneIndex = 2;
            GameObject next = Segment(w, 2);
            next.transform.position = new Vector3(4, 0, 0);
            // An upright 1×10 strip centred at x 4, which the hero is moved into below.
            Add<BoxCollider2D>(next, c => { c.isTrigger = true; c.size = new Vector2(1, 10); });
            next.GetComponent<WorldTriggers>().myReverbZoneManager = reverb;
            next.GetComponent<WorldTriggers>().activeReverbZoneIndex = 1;
            w.worldTriggers = new[] { w.worldTriggers[0], w.worldTriggers[1], next };
        });
        Assert.Equal(new[] { false, false, true }, reverb.reverbZones.Select(z => z.activeSelf).ToArray());

        World.hero.transform.position = new Vector3(4, 0.05f, 0);
        Engine.RunFrames(3);

        Assert.Equal("segment 2", world.triggerName);
        Assert.Equal(new[] { false, true, false }, reverb.reverbZones.Select(z => z.activeSelf).ToArray());
        Assert.Empty(Engine.Exceptions);
    }

    // A chapter level started from the menu at segment 1: the menu scene (with its mobile HUD), then the level's
    // camera, overlay, music, mixer, ground and World, which spawns the hero; <build> adds to the World before it wakes.
    static World StartLevel(Action<World> build = null)
    {
        HostApp.SetPlatform(RuntimePlatform.Android);
        Menu menu = MenuScene.Build();
        Engine.RunFrames(3);
        ChapterLayers();
        GameObject cam = ChapterCamera();
        GameObject holder = cam.transform.parent.gameObject;
        Add<CameraFollow>(holder, f =>
        {
            f.startZoomPositionA = Child(holder, "zoom A").transform;
            f.startZoomPositionB = Child(holder, "zoom B").transform;
        });
        PaperOverlay(cam);
        Audio baseMusic = BaseMusic();
        ChapterMixer(20);
        ChapterGround();
        World world = ChapterWorld(baseMusic, HeroPrefab(3, 0f, 0), -6, new Vector3(-100, -50, 0), new Vector3(100, 50, 0), false);
        world.startPoint.tag = "start_point";
        if (build != null) build(world);
        Menu.startSegment = 1;                           // chosen in the menu's segment selection
        menu.ActivateMenu(false);                        // the menu closes as the game starts
        world.gameObject.SetActive(true);
        Engine.RunFrames(2);
        World.myHeroController.heroSprites.SendMessage("HeroAssembled");   // the hero's assembling clip ends
        Engine.RunFrames(2);
        return world;
    }

    // ---------------------------------------------------------------- mobile HUD and pause

    [Fact]
    public void MenuButtonPausesTheGameAndTheSoundToggleIsSaved()
    {
        HostApp.SetPlatform(RuntimePlatform.Android);
        MobileManager hud = BuildHud();
        Engine.RunFrames(2);

        hud.ActivateMainMenu();                          // the HUD's menu button
        Engine.RunFrames(1);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.True(hud.mainMenu.activeSelf);

        hud.SoundToggle();                               // the main menu's sound button: nothing saved yet reads as off
        Engine.RunFrames(1);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Same(hud.soundOnSprite, SoundButton(hud).image.sprite);

        hud.ActivateResetMenu();                         // the reset panel opens over the main menu's buttons
        Assert.True(hud.resetMenu.activeSelf);
        Assert.False(hud.mainMenu.transform.Find("MainMenuButtons").gameObject.activeSelf);
        hud.ExitResetMenu();

        hud.DeactivateMainmenu();                        // back to the game
        Engine.RunFrames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.False(hud.mainMenu.activeSelf);
        Assert.Empty(Engine.Exceptions);

        // Nothing here calls SaveGameStorage, so the toggle itself must have written the save for
        // a new run to read 1.
        NewRun(saveFolder);                              // the sound setting is read back by a new run
        Assert.Equal(1f, SaveGameWrapper.getInstance().GetFloat("volume"));
    }

    [Fact]
    public void RetryFromThePausedMenuRestartsTheSegmentUnpaused()
    {
        Menu menu = BuildMobileGame();
        LevelWorld();
        WordScramblerRig();
        Engine.RunFrames(3);
        MobileManager hud = MobileManager.Instance;
        hud.ActivateMainMenu();
        Assert.Equal(0f, Time.timeScale);

        hud.RetryPressed();                              // the main menu's retry button
        Engine.RunFrames(3);

        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.Equal(6, Engine.ActiveSceneIndex);       // the empty scene's manager then loads the segment again
        // Retry is expected to restart at the segment being played: startSegment takes
        // segmentNumber.
        Assert.Equal(Menu.segmentNumber, Menu.startSegment);
        Assert.True(menu.loadingObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OlderButtonFunctionsCopyPausesAndSavesTheSoundTheSameWay()
    {
        HostApp.SetPlatform(RuntimePlatform.Android);
        MobileManager hud = BuildHud();
        GameObject canvas = hud.transform.parent.gameObject;
        Button_Functions buttons = Add<Button_Functions>(Child(canvas, "ButtonFunctions"), b =>
        {
            b.useDpad = true;
            b.touchJoystick = hud.touchJoystick;
            b.soundOnSprite = Blank();
            b.soundOffSprite = Blank();
            b.dPadButtons = Child(canvas, "OldDPad");
            foreach (string arrow in new[] { "Up", "Down" }) PlayButton(b.dPadButtons, arrow).name = arrow;
            b.mainMenu = MainMenuPanel(Child(canvas, "OldMenuCamera"));
            b.allPlayButtons = Child(canvas, "OldPlayButtons");
            b.scrambleButton = PlayButton(b.allPlayButtons, "Scramble");
            b.backImg = PlayButton(canvas, "OldBack");
        });
        Engine.RunFrames(2);

        buttons.ActivateMainMenu();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        buttons.SoundToggle();
        Assert.Equal(1f, SaveGameWrapper.getInstance().GetFloat("volume"));
        Assert.Equal(1f, AudioListener.volume);
        buttons.DeactivateMainmenu();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.False(buttons.mainMenu.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SoundToggleIgnoresASecondTapWithinItsDelayEvenWhilePaused()
    {
        HostApp.SetPlatform(RuntimePlatform.Android);
        MobileManager hud = BuildHud();
        Engine.RunFrames(2);
        hud.ActivateMainMenu();

        hud.SoundToggle();
        hud.SoundToggle();                               // a double tap: the second is within the input delay
        Engine.RunFrames(5);
        // One tap counted, turning the sound from off (nothing saved) to on. Had the second one
        // counted, the sound would be back at 0.
        Assert.Equal(1f, SaveGameWrapper.getInstance().GetFloat("volume"));

        Engine.RunSeconds(0.6f);                         // the delay runs in real time while the game is paused
        // Past the delay, this third tap counts and turns the sound from on to off.
        hud.SoundToggle();
        Assert.Equal(0f, SaveGameWrapper.getInstance().GetFloat("volume"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Same(hud.soundOffSprite, SoundButton(hud).image.sprite);
        Assert.Empty(Engine.Exceptions);
    }

    // ---------------------------------------------------------------- publisher SDK

    [Fact]
    public void UnpaidGameGetsTheAdTimerAndARewardedAdResetsIt()
    {
        Menu menu = BuildMobileGame(30f);
        GameObject sdk = Make("SDKDelegateHandler");
        Add<sdkDelegateHandler>(sdk);
        Engine.RunFrames(2);
        // A new save has bought nothing, so purchased reads 0.
        Assert.Equal(0, SaveGameWrapper.getInstance().GetInt("purchased"));

        Engine.RunSeconds(31f, 0.5f);                     // the ad interval (30 s in this scene) passes in an unpaid game
        Assert.True(menu.showAdOnNextDeath);
        Assert.Equal(1, SaveGameWrapper.getInstance().GetInt("WatchAdAfterDeath"));

        Hint_Menu.Instance.IncreaseDeathCounter();       // the next death opens the ad time screen and pauses
        Assert.True(HintPanel(Hint_Menu.HintState.adTimeScreen).activeSelf);
        Assert.True(MobileManager.Instance.hintMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        sdk.SendMessage("getPlayIncentiveSDKResult", "5");   // the SDK's answer: the rewarded ad was watched to the end
        Engine.RunFrames(1);
        Assert.False(MobileManager.Instance.hintMenu.activeSelf);
        Assert.True(HintPanel(Hint_Menu.HintState.AdQuestion).activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Hint_Menu.Instance.adWatched);
        // The watched ad clears the pending ad without buying the game, so purchased stays 0.
        Assert.False(menu.showAdOnNextDeath);
        Assert.Equal(0, SaveGameWrapper.getInstance().GetInt("purchased"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShareRateAndStageTrackingGoToTheSdkBridge()
    {
        Menu menu = BuildMobileGame();
        Engine.RunFrames(2);

        MobileManager.Instance.ShareButtonPress();
        MobileManager.Instance.RateUs();
        menu.UpdateMenu(1, 2);                           // a new segment is tracked as a stage

        // The calls are checked in order, with the start's stage first. UpdateMenu(1, 2) is
        // expected as stage "103": the first argument, then the second plus one in two digits.
        Assert.Equal(new[] { "TrackStage(001)", "ShareWithFb(http://wwww.baidu.com)", "RateUs()", "TrackStage(103)" }, SDKBridgeHost.Calls.ToArray());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PaymentAnswerSetByTheTestUnlocksTheGame()
    {
        BuildMobileGame(30f);
        Engine.RunFrames(2);
        Engine.RunSeconds(31f, 0.5f);                     // the ad time is up
        Assert.True(Menu.Instance.showAdOnNextDeath);

        sdkDelegateHandler.ShowPayScreens(true);          // only the test's own call answers "paid"
        Assert.Equal(1, SaveGameWrapper.getInstance().GetInt("purchased"));
        Assert.Equal(0, SaveGameWrapper.getInstance().GetInt("WatchAdAfterDeath"));
        Assert.True(HintPanel(Hint_Menu.HintState.payScreenSuccess).activeSelf);

        Hint_Menu.Instance.IncreaseDeathCounter();       // a bought game is not sent to the ad screen
        Assert.False(HintPanel(Hint_Menu.HintState.adTimeScreen).activeSelf);
        Assert.False(MobileManager.Instance.hintMenu.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    // The SDK's answer to a restore request: a restored purchase is saved and shown; a failed one goes back to the ad
    // time screen. Restored from the menu, where there is no hint menu, the purchase is saved all the same.
    [Theory]
    [InlineData(true, true, Hint_Menu.HintState.restoreSuccess, 1)]
    [InlineData(false, true, Hint_Menu.HintState.adTimeScreen, 0)]
    [InlineData(true, false, null, 1)]
    public void RestoreAnswerIsSavedAndShown(bool restored, bool inLevel, Hint_Menu.HintState? panel, int purchased)
    {
        if (inLevel) BuildMobileGame();
        else BuildMenu();
        sdkDelegateHandler sdk = Add<sdkDelegateHandler>(Make("SDKDelegateHandler"));
        Engine.RunFrames(2);

        sdk.getRestoreSDKResult(restored, new System.Collections.Generic.List<string> { "typoman" });   // the SDK's callback
        Engine.RunFrames(1);

        Assert.Equal(purchased, SaveGameWrapper.getInstance().GetInt("purchased"));
        if (panel != null) Assert.True(HintPanel(panel.Value).activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    // The SDK's init and login answers, sent to the handler's object: a success logs the player in, a failure does not.
    [Theory]
    [InlineData("getInitSDKResult", true, true)]
    [InlineData("getInitSDKResult", false, false)]
    [InlineData("getLoginSDKResult", true, true)]
    [InlineData("getLoginSDKResult", false, false)]
    [InlineData("getLoginSDKSuccessResult", null, true)]
    public void InitAndLoginAnswersLogThePlayerIn(string callback, bool? result, bool loggedIn)
    {
        Menu menu = BuildMenu();
        GameObject sdk = Make("SDKDelegateHandler");
        Add<sdkDelegateHandler>(sdk);
        Engine.RunFrames(2);

        // The success-only login answer carries no argument; the others carry the bool result.
        if (result == null) sdk.SendMessage(callback);
        else sdk.SendMessage(callback, result.Value);

        Assert.Equal(loggedIn, menu.isLoggedIn);
        // A failed init or login is expected to leave no logged error either.
        Assert.Empty(HostLog.Errors);
        Assert.Empty(Engine.Exceptions);
    }

    // ---------------------------------------------------------------- achievements and leaderboards

    [Fact]
    public void FoundQuoteAndFinishedChapterReachThePlatform()
    {
        Menu menu = BuildMenu();
        Add<QuotationManager>(Make("QuotationManager"), q => q.qoutationsCount = 23);
        // 6 s lets the menu's start-up finish; the assert below checks that it did.
        Engine.RunSeconds(6f, 0.05f);
        Assert.True(Menu.mMenuIsInitialized);

        QuotationManager.SetQuoteFound(3);               // what a quote trigger calls
        menu.LoadScene(3);                               // chapter 1 done: chapter 2 loads
        Engine.RunFrames(3);

        // The stat counts quotes found, here one. The 3 says which quote, not how many.
        Assert.Equal(1, PlatformAchievements.GetStat("ACH_QUOTATIONS"));
        Assert.Equal(new[] { "ACH_CHAPTER_1" }, PlatformAchievements.Unlocked);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(false, 0)]                               // the first start on this machine resets the platform's stats
    [InlineData(true, 5)]                                // a later start (brightness saved) keeps them
    public void FirstStartResetsThePlatformStats(bool startedBefore, int deathsAfterBoot)
    {
        PlatformAchievements.SetStat("STAT_DEATHS", 5);
        PlatformAchievements.Unlock("ACH_PROLOGUE");
        if (startedBefore)
        {
            // Saved to storage and read back by a new run, so the start below sees a machine that
            // has run before.
            SaveGameWrapper.getInstance().SetFloat("gamma", 0.5f);
            SaveGameWrapper.getInstance().SaveGameStorage();
            NewRun(saveFolder);
        }
        BuildMenu();
        BuildHud();
        Engine.RunSeconds(6f, 0.05f);
        Press(KeyCode.Return);                           // "press any key" after the logos
        Engine.RunSeconds(0.5f);

        Assert.Equal(deathsAfterBoot, PlatformAchievements.GetStat("STAT_DEATHS"));
        // Only the stats are reset; the unlocked achievement stays in both cases.
        Assert.True(PlatformAchievements.IsUnlocked("ACH_PROLOGUE"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ResetProgressClearsTheCraftedWordsLeaderboardButKeepsTheAchievements()
    {
        PlatformAchievements.UploadScore("LEADERBOARD_CRAFTED_WORDS", 12);
        PlatformAchievements.Unlock("ACH_PROLOGUE");
        Menu menu = BuildMobileGame();
        LevelWorld();
        WordScramblerRig();
        Engine.RunFrames(3);
        menu.UpdateMenu(0, 4);                           // progress: the prologue's fifth segment reached
        Assert.NotEqual(0, SaveGameWrapper.getInstance().GetInt("achievedSegments"));

        MobileManager.Instance.ResetProgress();          // the reset menu's confirm button
        Engine.RunFrames(2);

        // The uploaded 12 is gone: the board reads -1, not a score of 0.
        Assert.Equal(-1, PlatformAchievements.GetScore("LEADERBOARD_CRAFTED_WORDS"));
        Assert.True(PlatformAchievements.IsUnlocked("ACH_PROLOGUE"));
        Assert.Equal(0, SaveGameWrapper.getInstance().GetInt("achievedSegments"));
        Assert.Empty(Engine.Exceptions);
    }

    // A falling stone kills the hero: the death is counted on the platform's stat.
    [Fact]
    public void HerosDeathIsCountedOnThePlatform()
    {
        PlatformAchievements.SetStat("STAT_DEATHS", 4);
        StartLevel();
        GameObject stone = Make("stone");
        stone.tag = "stone_death";
        // One unit above the hero, so the stone's 2×2 trigger reaches the hero without either of
        // them moving.
        stone.transform.position = World.hero.transform.position + new Vector3(0, 1, 0);
        Add<BoxCollider2D>(stone, c => { c.isTrigger = true; c.size = new Vector2(2, 2); });
        Engine.RunFrames(3);

        Assert.True(HeroController.heroDied);
        // The 4 set above, plus this one death.
        Assert.Equal(5, PlatformAchievements.GetStat("STAT_DEATHS"));
        Assert.Empty(Engine.Exceptions);
    }

    // A puzzle that takes two words: solving it with one is recorded, solving it again with the other unlocks the
    // platform's achievement for a puzzle solved with two different words.
    [Fact]
    public void PuzzleSolvedWithTwoWordsUnlocksItsAchievement()
    {
        World world = StartLevel(w =>
        {
            WorldTriggers segment = w.worldTriggers[1].GetComponent<WorldTriggers>();
            // One entry holds both words the puzzle takes, "open" and "nope", joined by a hyphen.
            segment.allowedWords = new System.Collections.Generic.List<string> { "open-nope" };
            segment.spawnWcPrefabs = new[] { DoorPrefab() };
            segment.spawnWcPositions = new[] { Child(segment.gameObject, "door position", new Vector3(6, 0, 0)).transform };
            segment.wcObjectsReset = new[] { true };
            segment.spawnPrefabs = "open".Select(c => LevelScene.LetterPrefab(c.ToString(), 1.2f)).ToArray();
            // Positions 0, 1.25, 2.5 and 3.75 at y 0.05, so the spawned letters stand in a row
            // spelling "open".
            segment.spawnPositions = Enumerable.Range(0, 4).Select(i => Child(segment.gameObject, "letter " + i, new Vector3(i * 1.25f, 0.05f, 0)).transform).ToArray();
            segment.objectsReset = new[] { true, true, true, true };
        });
        Engine.RunSeconds(2f);
        // Two seconds on, the first word has opened the door; one word alone does not unlock the
        // achievement.
        Assert.True(world.spawnWcObjects[0].GetComponent<Animator>().GetBool("activate"));
        Assert.False(PlatformAchievements.IsUnlocked("ACH_VERSATILE"));

        // In spawn order these are o, p, e and n.
        Transform[] letters = world.spawnObjects.Select(o => o.GetComponent<LetterChilds>().masterLetter).ToArray();
        for (int i = 0; i < 4; i++) letters[i].position = new Vector3(-30 + i * 3f, 0.05f, 0);   // the word taken apart
        Engine.RunSeconds(1f);
        int[] nope = { 3, 0, 1, 2 };                                                              // n, o, p, e
        for (int i = 0; i < 4; i++) letters[nope[i]].position = new Vector3(i * 1.25f, 0.05f, 0);
        Engine.RunSeconds(2f);

        Assert.True(PlatformAchievements.IsUnlocked("ACH_VERSATILE"));
        Assert.Empty(Engine.Exceptions);
    }

    // a door asset of type "simple": its animator's "activate" opens it
    static GameObject DoorPrefab()
    {
        GameObject door = HostAssets.NewPrefab("door");
        door.AddComponent<Animator>();
        SilentAudio(door);
        Add<Assets>(door, a =>
        {
            a.assetType = "simple";
            a.myAnimator = door.GetComponent<Animator>();
        });
        return door;
    }

    // ---------------------------------------------------------------- mini-games

    [Fact]
    public void WordHunterScoresAWordCraftedFromDispensedLetters()
    {
        HostApp.SetPlatform(RuntimePlatform.Android);
        UnityEngine.Random.seed = 21;                    // the offered letters are random: the same ones on every run
        MiniGame02 game = OpenWordHunter();

        Engine.RunSeconds(3.5f, 0.25f);                  // the countdown; then the display offers its letters
        string word = TapWordOnDisplay();
        Engine.RunSeconds(3f, 0.1f);                     // the word's letters burst out of the machine and are crafted
        // "1" is the count of words found so far.
        Assert.Equal("1", game.mSearchTextLabel.text);

        Engine.RunSeconds(2f, 0.25f);                    // time is up after 5 s
        Assert.True(game.mTimesUpObject.activeSelf);
        // The expected score per word is its length times 2.5, rounded half up. Every word
        // TapWordOnDisplay tries has two letters, giving (int)(5 + 0.5) = 5.
        int score = (int)(word.Length * 2.5f + 0.5f);
        Assert.Equal("Words: 1\nScore: " + score, game.mFoundWordLabel.text);
        Assert.Equal(score, PlatformAchievements.GetScore("LEADERBOARD_MG02_WORD_HUNTER"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WordHunterChosenInTheMenuTimesOutWithoutWordsAndEscapeReturnsToTheMenu()
    {
        BootToMainMenu(true);                            // a first run that finished the game: mini-games unlocked
        SaveGameWrapper.getInstance().SetInt("achievedSegments", 48);
        SaveGameWrapper.getInstance().SaveGameStorage();
        NewRun(saveFolder);
        BootToMainMenu(false);
        Engine.RegisterScene(7, "MiniGames", () => WordHunterScene());
        // At most ten presses, so an entry that never comes up ends in failed asserts rather than
        // an endless loop.
        for (int i = 0; i < 10 && Highlighted() != "Mini-games"; i++) Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Press(KeyCode.RightArrow);                       // the second cell: Word Hunter
        Press(KeyCode.Return);
        Engine.RunFrames(10);                            // scene 6, whose manager loads the mini-games scene
        MiniGame02 game = UnityEngine.Object.FindObjectOfType<MiniGame02>();
        Assert.NotNull(game);

        Engine.RunSeconds(3.5f, 0.25f);                  // the countdown, then 5 s without a word
        Assert.False(game.mTimesUpObject.activeSelf);
        // Together with the 3.5 s above, this covers the countdown plus the prefab's 5 s round,
        // with time to spare.
        Engine.RunSeconds(5.5f, 0.25f);
        Assert.True(game.mTimesUpObject.activeSelf);
        Assert.Equal("Words: 0\nScore: 0", game.mFoundWordLabel.text);
        // Even a round with no words reports its score of 0.
        Assert.Equal(0, PlatformAchievements.GetScore("LEADERBOARD_MG02_WORD_HUNTER"));

        Engine.RunSeconds(1.2f, 0.1f);                   // the retry dialog listens; Escape leaves for the menu
        Press(KeyCode.Escape);
        Engine.RunSeconds(0.5f, 0.1f);
        Assert.Equal(0, Engine.ActiveSceneIndex);
        Assert.Empty(Engine.Exceptions);
    }

    // Word Hunter on a phone: the menu's choice (the two statics its mini-game list sets; a phone's menu starts the
    // game at the first touch after the logos), then the mini-games scene, whose chooser opens the chosen game.
    static MiniGame02 OpenWordHunter()
    {
        // One prefab for each of the 26 lower-case letters, under the path the game is expected to
        // load them from.
        foreach (char letter in Alphabet) HostAssets.Register("Prefabs/Letters/letter_" + letter, LetterPrefab(letter.ToString()));
        Engine.RegisterScene(7, "MiniGames", () => WordHunterScene());
        Menu menu = BuildMenu();
        Engine.RunFrames(3);
        Menu.mMiniGame = true;
        // Index 1 in the chooser's mMiniGames is the Word Hunter prefab; index 0 is "MiniGame01".
        Menu.mMiniGameSceneIndex = 1;
        MenuScene.RegisterEmptyScene();
        menu.LoadEmptyScene();                           // scene 6, whose manager loads the mini-games scene
        Engine.RunFrames(10);
        // 7 is the scene registered above as "MiniGames".
        Assert.Equal(7, Engine.ActiveSceneIndex);
        MiniGame02 game = UnityEngine.Object.FindObjectOfType<MiniGame02>();
        Assert.NotNull(game);
        Assert.Empty(Engine.Exceptions);
        return game;
    }

    // The player taps, on the display, the offered letters of a short word, then the commit plate.
    static string TapWordOnDisplay()
    {
        var offered = new System.Collections.Generic.List<TouchButtonWorld>();
        TouchButtonWorld commit = null;
        foreach (TouchButtonWorld button in UnityEngine.Object.FindObjectsOfType<TouchButtonWorld>())
        {
            // Buttons with no click delegate are neither letters nor the commit plate.
            if (button.m_ClickDelegate == null) continue;
            // Letters and the commit plate are told apart only by the name of the method their
            // delegate calls.
            if (button.m_ClickDelegate.Method.Name == "TouchOnCreate") offered.Add(button);
            else if (button.m_ClickDelegate.Method.Name == "TouchOnCommit") commit = button;
        }
        foreach (string word in new[] { "at", "an", "as", "in", "is", "it", "up", "us", "be", "he", "me", "my" })   // no "o": the machine shoots it up high
        {
            var taps = new System.Collections.Generic.List<TouchButtonWorld>();
            foreach (char c in word)
            {
                // Each offered button is taken at most once per word, so a letter needed twice
                // would need two buttons.
                TouchButtonWorld button = offered.Find(b => b.m_Key == c.ToString() && !taps.Contains(b));
                if (button != null) taps.Add(button);
            }
            // A word whose letters are not all on offer is skipped for the next one.
            if (taps.Count != word.Length) continue;
            // The taps go through the delegates directly, in the word's order, and then the commit
            // plate takes the word.
            foreach (TouchButtonWorld button in taps) button.m_ClickDelegate(button);
            commit.m_ClickDelegate(commit);
            return word;
        }
        throw new InvalidOperationException("no short word in the offered letters");
    }

    // ---------------------------------------------------------------- helpers: what the scenes hold

    const string Alphabet = "abcdefghijklmnopqrstuvwxyz";

    static Sprite Blank()
    {
        // A 4×4 blank sprite pivoted at its corner; the tests tell sprites apart by reference
        // only.
        return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
    }

    // A component as a scene holds it: its arrays and strings empty (Unity serialises no nulls), its inspector fields set,
    // then its GameObject active (Awake runs with the fields set).
    static T Add<T>(GameObject go, Action<T> inspector = null) where T : Component
    {
        bool active = go.activeSelf;
        // While the object is inactive, the new component does not wake until it is set active
        // again, so the inspector fields are in place first.
        go.SetActive(false);
        T component = go.AddComponent<T>();
        // Only public instance fields that are still null get filled; values set by the
        // component's own initialisers stay.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.FieldType.IsArray && f.GetValue(component) == null) f.SetValue(component, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            else if (f.FieldType == typeof(string) && f.GetValue(component) == null) f.SetValue(component, string.Empty);
        if (inspector != null) inspector(component);
        // The earlier state is restored: an object built inactive, like the HUD in BuildHud, wakes
        // only when its builder activates it.
        go.SetActive(active);
        return component;
    }

    static AudioClip[] Clips(params string[] names)
    {
        var clips = new AudioClip[names.Length];
        // Zero samples, so these clips have no length. The ambience loop test makes 2 s clips of
        // its own.
        for (int i = 0; i < names.Length; i++) clips[i] = AudioClip.Create(names[i], 0, 1, 44100, false);
        return clips;
    }

    // the scene's audio mixer: every clip and volume list of its inspector holds eight entries
    static AudioMixer MakeMixer(float master)
    {
        return Add<AudioMixer>(Make("AudioMixer"), m =>
        {
            m.masterVolume = master;
            foreach (FieldInfo f in typeof(AudioMixer).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                // The same eight volumes go into every float[] field. masterVolume, a single
                // float, keeps the value set above.
                if (f.FieldType == typeof(float[])) f.SetValue(m, new[] { 0.8f, 0.6f, 1f, 1f, 1f, 1f, 1f, 1f });
                // Each clip is named after its field and index, from "<field>0" to "<field>7".
                if (f.FieldType == typeof(AudioClip[])) f.SetValue(m, Clips(f.Name + "0", f.Name + "1", f.Name + "2", f.Name + "3", f.Name + "4", f.Name + "5", f.Name + "6", f.Name + "7"));
            }
        });
    }

    // a monster's sounds: three clips and two sources, played by the strings of its animation events
    static Audio MonsterAudio()
    {
        return Add<Audio>(Make("monster"), a =>
        {
            a.audioClips = Clips("step", "jump", "roar");
            a.volumes = new[] { 1f, 0.8f, 0.6f };
            a.audioSources = new[] { a.gameObject.AddComponent<AudioSource>(), a.gameObject.AddComponent<AudioSource>() };
        });
    }

    // the ambient audio of a segment: looping sources that fade selectively to their volumes
    static AudioVolumes MakeAmbience(float[] start, float[] target)
    {
        GameObject go = Make("ambient audio");
        go.tag = "ambient_audio";
        // One looping source per start volume.
        foreach (float v in start) go.AddComponent<AudioSource>();
        return Add<AudioVolumes>(go, v =>
        {
            // The clips and fade times hold two entries each, so callers pass two volumes in each
            // array.
            v.audioClips = Clips("wind", "drone");
            v.startAudioVolumes = start;
            v.audioVolumes = target;
            v.volumeClipsCount = start.Length;
            v.selectiveFade = true;
            v.fadeVolumeIn = new bool[start.Length];
            v.fadeInTimeInSeconds = new[] { 1f, 1f };
            v.fadeOutTimeInSeconds = new[] { 1f, 1f };
        });
    }

    // something with a body that enters the triggers placed at its position
    static GameObject MakeWalker(Vector3 position)
    {
        GameObject hero = Make("hero");
        hero.tag = "hero";
        hero.transform.position = position;
        // With no gravity, the walker stays where it is placed, inside whatever trigger is there.
        hero.AddComponent<Rigidbody2D>().gravityScale = 0f;
        hero.AddComponent<BoxCollider2D>().size = new Vector2(1, 1);
        return hero;
    }

    // the menu scene's Menu as the start builds it, without its HUD (these tests build a level's HUD)
    static Menu BuildMenu(float adTimeInterval = 300f)
    {
        Menu menu = MenuScene.BuildMenu();
        // The 300 s default keeps the ad timer quiet in tests that run far shorter; the ad tests
        // pass 30.
        menu.adTimeInterval = adTimeInterval;
        return menu;
    }

    static MobileManager BuildHud()
    {
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();
        GameObject hudObject = Child(canvas, "HUD");
        // Kept inactive while its children and components are added, so MobileManager wakes at the
        // end with every field set.
        hudObject.SetActive(false);
        hudObject.AddComponent<Animator>();
        hudObject.AddComponent<ChapterResultPanel>();
        hudObject.AddComponent<QuotePanelManager>();
        hudObject.AddComponent<Game_Stats_Manager>();
        MobileManager hud = Add<MobileManager>(hudObject, m =>
        {
            m.useDpad = true;
            // Two separate blank sprites: they look alike, but Assert.Same tells the on and off
            // sprites apart.
            m.soundOnSprite = Blank();
            m.soundOffSprite = Blank();
            m.dPadButtons = Child(hudObject, "DPad");
            foreach (string arrow in new[] { "Up", "Down" }) PlayButton(m.dPadButtons, arrow).name = arrow;
            m.fixedJoysticks = Child(hudObject, "FixedJoysticks");
            Child(m.fixedJoysticks, "Joystick_Touchspace");
            GameObject joystick = Child(hudObject, "TouchJoystick");
            joystick.AddComponent<RectTransform>();
            Add<TouchJoystick>(joystick, j =>
            {
                j.m_JoystickImageOrigin = Child(joystick, "Origin").AddComponent<UnityEngine.UI.Image>();
                j.m_JoystickImage = Child(joystick, "Stick").AddComponent<UnityEngine.UI.Image>();
            });
            m.touchJoystick = joystick;
            m.mainMenu = MainMenuPanel(Child(canvas, "MenuCamera"));
            m.journal = Child(m.mainMenu, "Journal");
            m.journal.AddComponent<JournalManagerNew>().journalText = m.journal.AddComponent<Text>();
            m.journal.SetActive(false);
            m.hintMenu = Child(hudObject, "HintMenu");
            // Four hint panels under the hint menu, which starts closed.
            for (int i = 0; i < 4; i++) Child(m.hintMenu, "HintPanel" + i);
            m.hintMenu.SetActive(false);
            m.allPlayButtons = Child(hudObject, "PlayButtons");
            m.actionButton = PlayButton(m.allPlayButtons, "Action");
            m.actionButton2 = PlayButton(m.allPlayButtons, "Action2");
            m.scrambleButton = PlayButton(m.allPlayButtons, "Scramble");
            m.jumpButton = PlayButton(m.allPlayButtons, "Jump");
            m.menuButton = PlayButton(hudObject, "Menu");
            m.backImg = PlayButton(hudObject, "Back");
            m.hintImg = PlayButton(hudObject, "Hint");
            m.hintImg.name = "Hint_Button";
            m.hintImg.gameObject.AddComponent<Animator>();
        });
        hudObject.SetActive(true);
        return hud;
    }

    // the HUD's main menu under its camera: reset panel, buttons (sound, share, title) and segment selector
    static GameObject MainMenuPanel(GameObject menuCamera)
    {
        menuCamera.AddComponent<Camera>();
        GameObject mainMenu = Child(menuCamera, "MainMenu");
        // The reset panel starts closed; ActivateResetMenu opens it.
        Child(mainMenu, "ResetMenu").SetActive(false);
        GameObject buttons = Child(mainMenu, "MainMenuButtons");
        GameObject sound = Child(buttons, "Sound");
        sound.AddComponent<Button>().image = sound.AddComponent<UnityEngine.UI.Image>();
        Child(Child(buttons, "Share"), "ShareIcon").AddComponent<Animator>();
        Child(buttons, "Title_Image").AddComponent<UnityEngine.UI.Image>();
        GameObject selector = Child(mainMenu, "SegmentSelector");
        foreach (string label in new[] { "SegmentChapter", "SegmentCounter", "FoundQuotations" })
            Child(selector, label).AddComponent<Text>();
        // Closed at the start, so the game runs unpaused until the menu button opens it.
        mainMenu.SetActive(false);
        return mainMenu;
    }

    static Button SoundButton(MobileManager hud)
    {
        return hud.mainMenu.transform.Find("MainMenuButtons/Sound").GetComponent<Button>();
    }

    // a HUD button: its image, and beside it (under the same holder) the touch area that takes the touches
    static UnityEngine.UI.Image PlayButton(GameObject parent, string name)
    {
        GameObject holder = Child(parent, name);
        GameObject button = Child(holder, name + "Image");
        var image = button.AddComponent<UnityEngine.UI.Image>();
        Child(button, "Glow").AddComponent<UnityEngine.UI.Image>();
        Child(button, "TouchArea").AddComponent<UnityEngine.UI.Image>();
        Child(holder, "TouchArea").AddComponent<UnityEngine.UI.Image>();
        return image;
    }

    // the menu scene's Menu, then a level's mobile HUD with its hint menu
    Menu BuildMobileGame(float adTimeInterval = 300f)
    {
        HostApp.SetPlatform(RuntimePlatform.Android);
        Menu menu = BuildMenu(adTimeInterval);
        BuildHud();
        GameObject hints = Make("HintMenuPanels");
        Add<Hint_Menu>(hints, h =>
        {
            // One panel per HintState, named after it. Casting i assumes the states are numbered
            // from 0 without gaps, the same number HintPanel indexes by.
            h.hintStatePanels = new GameObject[Enum.GetValues(typeof(Hint_Menu.HintState)).Length];
            for (int i = 0; i < h.hintStatePanels.Length; i++) h.hintStatePanels[i] = Child(hints, ((Hint_Menu.HintState)i).ToString());
        });
        return menu;
    }

    static GameObject HintPanel(Hint_Menu.HintState state)
    {
        return Hint_Menu.Instance.hintStatePanels[(int)state];
    }

    // scene 7, the mini-games scene: the chooser with its mini-game prefabs, the level's world with its word craft,
    // the cameras (main, display, word scrambler) and the ground the letters land on
    static void WordHunterScene()
    {
        GameObject mainCamera = Child(Make("camera_rig"), "Main Camera");
        // Tagged so that Camera.main finds it.
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<MainCamera>();
        MakeMixer(1f);
        Add<MyInput>(Make("input"));
        foreach (char letter in Alphabet) HostAssets.Register("Prefabs/Scramble_Letters/Scramble_" + letter, ScrambleLetterPrefab(letter.ToString(), Blank()));
        LevelWorld();
        Layers.Define(8, "ground");
        GameObject ground = Make("ground");
        ground.tag = "ground";
        ground.layer = 8;
        ground.AddComponent<BoxCollider2D>().size = new Vector2(60f, 1f);
        // 1 unit tall and centred at y -0.5, so its top is at y 0, where the letters land; 60
        // units wide.
        ground.transform.position = new Vector3(0f, -0.5f, 0f);

        DisplayCameraRig();
        WordScramblerRig();
        BuildHud();
        // The order matters: Menu.mMiniGameSceneIndex 1 picks the second entry.
        Add<MiniGameChooser>(Make("MiniGameChooser"), c => c.mMiniGames = new[] { HostAssets.NewPrefab("MiniGame01"), WordHunterPrefab() });
    }

    // a level's World (tagged "world") with its word craft; the world's own segment loop is not what these jobs run
    static World LevelWorld()
    {
        RegisterSonars();
        GameObject world = Make("World");
        world.SetActive(false);
        world.tag = "world";
        // 1 << 8 is the layer mask for layer 8, which WordHunterScene names "ground".
        World worldScript = Add<World>(world, w => { w.spawnParent = world.transform; w.groundLayer = 1 << 8; w.justGround = 1 << 8; });
        worldScript.enabled = false;
        Child(world, "WordCraft_Sonar_Collider").AddComponent<CircleCollider2D>().isTrigger = true;
        GameObject bounds = Child(world, "level boundaries");
        Intervall area = bounds.AddComponent<Intervall>();
        area.min = Child(bounds, "min").transform; area.min.position = new Vector3(-100f, -100f, 0f);
        area.max = Child(bounds, "max").transform; area.max.position = new Vector3(100f, 100f, 0f);
        bounds.AddComponent<LevelBoundaries>().area = area;
        Add<WordCraft>(world);
        // The object was held inactive so that World and WordCraft wake with the children and
        // bounds already in place.
        world.SetActive(true);

        return worldScript;
    }

    // the Word Hunter prefab: its labels and buttons, the count-down, and the dispenser whose display offers the letters
    static GameObject WordHunterPrefab()
    {
        GameObject root = HostAssets.NewPrefab("MiniGame02");
        Audio audio = root.AddComponent<Audio>();
        audio.audioClips = Clips("found");
        audio.volumes = new[] { 1f };
        audio.audioSources = new[] { root.AddComponent<AudioSource>() };
        MiniGame02 game = root.AddComponent<MiniGame02>();
        // The 5 s round that the mini-game tests time against.
        game.mTimeInSec = 5f;
        game.mSearchTextLabel = Child(root, "search_label").AddComponent<TextMesh>();
        game.mFoundWordLabel = Child(root, "found_label").AddComponent<TextMesh>();
        game.mButtonMainMenu = Child(root, "button_menu").AddComponent<SpriteRenderer>();
        game.mButtonRetry = Child(root, "button_retry").AddComponent<SpriteRenderer>();
        game.mButtonMainMenuSprites = new[] { Blank(), Blank() };
        game.mButtonRetrySprites = new[] { Blank(), Blank() };
        game.mTimesUpObject = Child(root, "times_up");
        game.mCountDownAnimator = Child(root, "count_down").AddComponent<Animator>();

        GameObject machineObject = Child(root, "use_machine");
        machineObject.AddComponent<Animator>();
        Audio machineAudio = machineObject.AddComponent<Audio>();
        machineAudio.audioClips = Clips("display_on", "key_1", "key_2", "key_3", "key_4");
        machineAudio.volumes = new[] { 1f, 1f, 1f, 1f, 1f };
        machineAudio.audioSources = new[] { machineObject.AddComponent<AudioSource>(), machineObject.AddComponent<AudioSource>() };
        UseMachine machine = machineObject.AddComponent<UseMachine>();
        machine.machineType = UseMachine.MachineType.MiniGame02;
        machine.letterSelectionCount = 6;
        // Added with AddComponent, not Add<T>, so the lists and arrays a scene would hold empty
        // are set by hand.
        machine.instantiationStrings = new System.Collections.Generic.List<string>();
        machine.leverScripts = new Lever[0];
        machine.teleportPositions = new Transform[0];
        machine.originalInstantiationStrings = new string[0];
        machine.letterInstantiationPosition = Child(machineObject, "letter_instantiation").transform;
        machine.tutorialAnimator = Child(machineObject, "UM_Tutorial").AddComponent<Animator>();
        machine.signLettersParent = Child(machineObject, "sign_letters").transform;
        for (int i = 0; i < 13; i++) Child(Child(machine.signLettersParent.gameObject, "sign_" + i), "sign_letter").AddComponent<SpriteRenderer>();
        Child(machineObject, "TouchArea").AddComponent<TouchButtonWorld>().isUseMachineTrigger = true;
        GameObject plates = Child(machineObject, "queue_plates");
        for (int i = 0; i < 8; i++) Child(Child(plates, "plate_" + i), "plate_letter").AddComponent<SpriteRenderer>();
        plates.AddComponent<UseMachineQueuePlatesManager>();
        GameObject displayObject = Child(machineObject, "display");
        displayObject.AddComponent<BoxCollider2D>().isTrigger = true;
        displayObject.AddComponent<Touch_Wii>();
        Display display = displayObject.AddComponent<Display>();
        display.audioScript = machineAudio;
        display.gamePadAnimator = Child(machineObject, "gamepad_display").AddComponent<Animator>();
        display.platePrefabs = new[] { HostAssets.NewPrefab("plate_allowed"), HostAssets.NewPrefab("plate_queue"), HostAssets.NewPrefab("plate_check") };
        foreach (GameObject plate in display.platePrefabs) plate.AddComponent<SpriteRenderer>().sprite = Blank();
        display.mCommitCheckPrefab = ScrambleLetterPrefab("commit", Blank());
        game.mUsemachine = machine;
        return root;
    }

    // the word scrambler (its camera and canvas), which holds the scramble letters every display shows
    static void WordScramblerRig()
    {
        GameObject buttonX = Make("button_x");
        buttonX.tag = "button_x";
        Child(buttonX, "button_x_animation").AddComponent<Animator>();
        foreach (string tag in new[] { "button_instruction_a", "button_instruction_b" })
        {
            GameObject instruction = Make(tag);
            instruction.tag = tag;
            Child(instruction, "animation").AddComponent<Animator>();
        }
        GameObject canvasRoot = Make("ws_canvas_root");
        canvasRoot.tag = "Ws_Canvas";
        GameObject canvas = Child(canvasRoot, "ws_canvas");
        for (int i = 0; i < 6; i++) Child(canvas, "element_" + i);
        canvas.transform.GetChild(0).gameObject.AddComponent<Animator>();
        GameObject arrows = Child(canvasRoot, "out_of_bounds_arrows");
        for (int i = 0; i < 2; i++) Child(Child(arrows, "arrow_" + i), "animation").AddComponent<Animator>();
        GameObject alert = Child(canvasRoot, "scrambler_full_alert");   // in a mini-game: the delete arrows
        for (int i = 0; i < 2; i++) Child(Child(alert, "arrow_" + i), "animation").AddComponent<Animator>();
        GameObject wsCamera = Make("ws_camera");
        wsCamera.tag = "Ws_Camera";
        Add<WordScramblerUI>(wsCamera);
        GameObject scrambler = Make("word_scrambler");
        // Held inactive until WordScrambler's spawn points are set; Add<T> leaves it inactive as
        // well.
        scrambler.SetActive(false);
        scrambler.AddComponent<Camera>().enabled = false;
        scrambler.AddComponent<Touch_Wii>();
        Add<Audio>(scrambler);
        Child(scrambler, "white_background").AddComponent<SpriteRenderer>();
        Add<WordScrambler>(scrambler, ws =>
        {
            ws.letterSpawnPointObject = Child(scrambler, "letter_spawn");
            ws.remainingLetterSpawnPointObject = Child(scrambler, "remaining_spawn");
        });
        scrambler.SetActive(true);
    }

    // a letter as its prefab is built: the master letter (body, animator, behaviour) and its word-craft trigger
    static GameObject LetterPrefab(string letter)
    {
        GameObject root = HostAssets.NewPrefab("letter_" + letter);
        root.AddComponent<InstantiationValuesManager>();
        LetterChilds childs = root.AddComponent<LetterChilds>();
        GameObject master = Child(root, "01_letter_" + letter);
        master.tag = "letter";
        master.AddComponent<Rigidbody2D>().mass = 10f;
        BoxCollider2D body = master.AddComponent<BoxCollider2D>();
        body.size = new Vector2(1.2f, 1.5f);
        // Offset by half of its 1.5 height, so the box's bottom sits at the letter's origin.
        body.offset = new Vector2(0f, 0.75f);
        master.AddComponent<Animator>();
        master.AddComponent<OriginalValues>();
        Child(master, "letter_sprite").AddComponent<SpriteRenderer>();
        master.AddComponent<LetterBehaviour>();
        GameObject trigger = Child(root, "02_letterTrigger");
        BoxCollider2D wc = trigger.AddComponent<BoxCollider2D>();
        wc.isTrigger = true;
        wc.size = new Vector2(1.2f, 1.5f);
        // The word-craft trigger covers exactly the same box as the body.
        wc.offset = new Vector2(0f, 0.75f);
        Letter letterScript = trigger.AddComponent<Letter>();
        letterScript.thisLetter = letter;
        letterScript.masterTransform = master.transform;
        letterScript.addLetterToWc = true;
        // LetterChilds points at both halves; the tests move a letter by its masterLetter.
        childs.masterLetter = master.transform;
        childs.triggerLetter = trigger.transform;
        return root;
    }
}
