/*
 * Drives the menu scene by simulated key presses and checks the other screens by reading the last
 * GUI frame, the save storage, engine state and Unity settings. Each test boots either fresh or
 * through BootWithSavedProgress. That helper writes progress in a first run, saves it, and starts
 * a new run on the same save folder. Settings tests save in one run, then call NewRun and boot
 * again to prove the value is read back. Choose moves the highlight downward, so the order of
 * items on a screen decides how many presses it takes. HighlightedLabels reads the white labels of
 * the selected row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

// The menu's other screens, reached from the start's menu scene with typed keys: continue and chapter selection with
// saved progress, the settings (brightness, graphics, vsync, display, word scrambler, controls), credits, scrapbook, stats,
// help, mini-games and reset progress.
public class MenuScreensTests : GameTest
{
    [Fact]
    public void ContinueResumesTheSavedChapterThroughTheEmptySceneManager()
    {
        // Chapter 2, segment 3 and 23 achieved segments are saved. With achieved progress, the
        // main menu offers Resume as its first item.
        BootWithSavedProgress(2, 3, 23);
        Choose("Resume");
        Engine.RunSeconds(2f);                           // scene 6, whose manager goes on to the chapter's scene
        Assert.Equal(3, Engine.ActiveSceneIndex);
        // segmentNumber matches the saved segment 3, so the resumed game starts where the save
        // left off.
        Assert.Equal(3, Menu.segmentNumber);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ChapterSelectionOffersOnlyTheSavedProgressAndLoadsItsChapter()
    {
        // The extra action marks quote 5 as found before the save, so it is stored together with
        // the progress.
        BootWithSavedProgress(1, 4, 13, () => SaveGameWrapper.getInstance().SetInt("quotes_5", 1));
        Choose("Select chapter");
        Assert.Contains(HostGui.LastFrame, r => r.Text == "Chapter 1");
        Assert.Contains(HostGui.LastFrame, r => r.Text == "1/7");
        // The horizontal axis is held for one second to move the chapter selection. It is then
        // reset to 0 so that no further moves happen before Return.
        HostInput.SetAxis(MyInput.horizontalAxe, 1f);
        Engine.RunSeconds(1f);
        HostInput.SetAxis(MyInput.horizontalAxe, 0f);
        MenuScene.Press(KeyCode.Return);
        Engine.RunSeconds(2f);
        // Scene 2 is loaded with start segment 4. The achieved count stays 13, so picking a
        // chapter does not lower the saved progress.
        Assert.Equal(4, Menu.startSegment);
        Assert.Equal(2, Engine.ActiveSceneIndex);
        Assert.Equal(13, SaveGameWrapper.getInstance().GetInt("achievedSegments"));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// With 0 achieved segments only three items are drawn. With 13, the resume, chapter,
    /// mini-game, stats and scrapbook items join them in the shown order.
    /// </summary>
    [Theory]
    [InlineData(0, "Start new game|Settings|Exit game")]
    [InlineData(13, "Resume|Select chapter|Mini-games|Settings|Stats|Scrapbook|Exit game")]
    public void MainMenuOffersContinueAndChapterSelectionOnlyWithSavedProgress(int achievedSegments, string items)
    {
        BootWithSavedProgress(1, 4, achievedSegments);
        // The " Commit" label is excluded so that only the item labels are joined with "|".
        Assert.Equal(items, string.Join("|", HostGui.LastFrame.Where(r => r.Kind == "Label" && r.Text != " Commit").Select(r => r.Text)));
    }

    [Fact]
    public void BackKeyIsIgnoredOnTheFirstStartBrightnessScreen()
    {
        // Boots the menu scene directly instead of through BootToMainMenu, so the first-start
        // brightness screen comes up. The 10 seconds cover the logos.
        MenuScene.Register();
        Engine.LoadScene(0);
        Engine.RunSeconds(10f);
        MenuScene.Press(KeyCode.Return);
        Engine.RunFrames(60);
        // JoystickButton1 acts as the back key on these screens.
        MenuScene.Press(KeyCode.JoystickButton1);
        Engine.RunFrames(10);
        Assert.Contains(HostGui.LastFrame, r => r.Texture == "mBrightnessCompare[0]");
        // The compare texture is still drawn and no "gamma" key exists, so the back key neither
        // left the screen nor stored a value.
        Assert.False(SaveGameWrapper.getInstance().HasKey("gamma"));
    }

    [Fact]
    public void BrightnessIsSavedAndReadBackByANewRun()
    {
        BootToMainMenu(true);
        Choose("Settings");
        Choose("Brightness");
        // Holding the right arrow for 60 frames has to raise gamma above 1.25. Return then stores
        // the same value under "gamma".
        MenuScene.Press(KeyCode.RightArrow, 60);
        MenuScene.Press(KeyCode.Return);
        float gamma = Menu.GetGamma();
        Assert.True(gamma > 1.25f);
        Assert.Equal(gamma, SaveGameWrapper.getInstance().GetFloat("gamma"));

        // The new run reuses saveFolder, so the second boot reads what the first run wrote.
        NewRun(saveFolder);
        BootToMainMenu(false);
        Assert.Equal(gamma, Menu.GetGamma());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GraphicsQualityIsAppliedSavedAndReadBackByANewRun()
    {
        BootToMainMenu(true);
        Choose("Settings");
        Choose("Resolution: ");
        // Return on the resolution row switches to quality level 1, drawn as "Medium". The screen
        // size follows, as the comment on the size check notes.
        MenuScene.Press(KeyCode.Return);
        Engine.RunFrames(10);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(1, SaveGameWrapper.getInstance().GetInt("graphicSettings"));
        Assert.Equal(new[] { "Resolution: ", "Medium" }, HighlightedLabels());
        Assert.Equal(new[] { 1600, 900 }, new[] { Screen.width, Screen.height }); // the size picked for it on this desktop

        NewRun(saveFolder);
        BootToMainMenu(false);
        Engine.RunFrames(10);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(new[] { 1600, 900 }, new[] { Screen.width, Screen.height });
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void VSyncIsAppliedSavedAndReadBackByANewRun()
    {
        BootToMainMenu(true);
        Choose("Settings");
        Choose("VSync: ");
        // Choosing the VSync row sets vSyncCount to 1 at once, without a further Return.
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.Equal(new[] { "VSync: ", "On" }, HighlightedLabels());

        NewRun(saveFolder);
        BootToMainMenu(false);
        Engine.RunFrames(10);
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DisplayToggleMovesToTheNextMonitorAndIsReadBackByANewRun()
    {
        // A second display of 1600 by 1000 is set up before boot, so there is a monitor to switch
        // to.
        HostScreen.SetDisplay(1, 1600, 1000);
        BootToMainMenu(true);
        Choose("Settings");
        Choose("Switch monitor");
        Engine.RunFrames(20);
        Assert.Equal(1, ScreenManager.GetInstance().GetMonitorIndex());
        Assert.Equal(1, ScreenManager.GetInstance().GetActiveDisplayIndex());

        NewRun(saveFolder);
        // Checked straight after NewRun, before any menu boot, so the display index is restored
        // while the run starts.
        Assert.Equal(1, ScreenManager.GetInstance().GetActiveDisplayIndex());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WordScramblerIconIsSwitchedOffSavedAndReadBackByANewRun()
    {
        BootToMainMenu(true);
        Choose("Settings");
        Choose("Word scrambler: ");
        // The single Return given by Choose turns the icon off, and the row then reads "Off".
        Assert.False(Menu.IsWorldScramblerIcon());
        Assert.Equal(new[] { "Word scrambler: ", "Off" }, HighlightedLabels());

        NewRun(saveFolder);
        BootToMainMenu(false);
        Assert.False(Menu.IsWorldScramblerIcon());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AlternativeKeyboardIsSwitchedOnTheControlsScreenSavedAndSwitchesTheKeysOfANewRun()
    {
        BootToMainMenu(true);
        Choose("Settings");
        Choose("Controls");
        // Return toggles the alternative keyboard. The back key then leaves the screen, and by
        // then "altKeyboard" is already 1 in the save.
        MenuScene.Press(KeyCode.Return);
        MenuScene.Press(KeyCode.JoystickButton1);
        Assert.Equal(1, SaveGameWrapper.getInstance().GetInt("altKeyboard"));

        NewRun(saveFolder);
        BootToMainMenu(false);
        // In the new run, RightShift and Space held together make action and jump register as down
        // and throw not.
        HostInput.SetKey(KeyCode.RightShift, true);
        HostInput.SetKey(KeyCode.Space, true);
        Engine.RunFrames(1);
        Assert.True(MyInput.ActionKeyDown());
        Assert.True(MyInput.JumpKeyDown());
        Assert.False(MyInput.ThrowKeyDown());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CreditsAreShownFromTheSettingsAndTheBackKeyReturns()
    {
        BootToMainMenu(true);
        Choose("Settings");
        Choose("Credits");
        Assert.Contains(HostGui.LastFrame, r => r.Texture == "mCreditsTex");
        // The back key leaves the credits texture, and the highlight is back on the Credits item
        // it came from.
        MenuScene.Press(KeyCode.JoystickButton1);
        Engine.RunFrames(2);
        Assert.Equal("Credits", Highlighted());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ScrapbookShowsTheFoundQuoteAndHidesTheOthers()
    {
        // Progress plus quote 1 marked as found.
        BootWithSavedProgress(0, 4, 4, () => SaveGameWrapper.getInstance().SetInt("quotes_1", 1));
        Choose("Scrapbook");
        string page = string.Concat(HostGui.LastFrame.Where(r => r.Kind == "Label").Select(r => r.Text));
        // The found quote's text shows on the page, while the unfound quote 0 text does not.
        Assert.Contains("Words are,", page);
        Assert.DoesNotContain("In the beginning", page);
        // Exactly one quote symbol texture is drawn, one for the single found quote.
        Assert.Single(HostGui.LastFrame, r => r.Texture == "mQuoteSymboleTex[0]");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StatsListTheSavedFoundWordsOfTheDictionary()
    {
        // Three words are saved as found. The assertions expect the first two to be listed in
        // upper case and the third not to be listed.
        BootWithSavedProgress(0, 4, 4, () => SaveGameWrapper.getInstance().SetDictionary("FoundWords",
            new Dictionary<string, bool> { { "hope", true }, { "door", true }, { "xqzt", true } }));
        Choose("Stats");
        Engine.RunFrames(2);
        string[] labels = HostGui.LastFrame.Select(r => r.Text).ToArray();
        Assert.Contains("DOOR", labels);
        Assert.Contains("HOPE", labels);
        Assert.DoesNotContain("XQZT", labels);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HelpIsOfferedInAnotherLanguageAndShowsItsView()
    {
        // The language is set before boot, so the help item is drawn with its German label and
        // Choose must look for "Hilfe".
        HostApp.SetLanguage(SystemLanguage.German);
        BootToMainMenu(true);
        Choose("Hilfe");
        Assert.Contains(HostGui.LastFrame, r => r.Text == "Hilfe");
        // mHelpView is active as well as the label, so the screen shows its view object and not
        // only text.
        Assert.True(Menu.Instance.mHelpView.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// At 23 achieved segments the entry stays locked and Return keeps scene 0. At 48 a counter is
    /// shown and Return loads scene 7.
    /// </summary>
    [Theory]
    [InlineData(23, "Antonymizer (Locked)", 0)]
    [InlineData(48, "Antonymizer (0/", 7)]
    public void MiniGamesStayLockedUntilTheGameIsFinished(int achievedSegments, string headline, int sceneAfterChoosing)
    {
        BootWithSavedProgress(3, 12, achievedSegments);
        Choose("Mini-games");
        Assert.Contains(HostGui.LastFrame, r => r.Text != null && r.Text.StartsWith(headline));
        MenuScene.Press(KeyCode.Return);
        Engine.RunSeconds(1f);
        Assert.Equal(sceneAfterChoosing, Engine.ActiveSceneIndex);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ResetProgressClearsTheSavedProgress()
    {
        BootWithSavedProgress(2, 3, 23, () => SaveGameWrapper.getInstance().SetInt("quotes_1", 1));
        Choose("Settings");
        Choose("Reset all progress");
        Assert.Contains(HostGui.LastFrame, r => r.Text == "Do you really want to reset all progress?");
        // Return confirms the question. The achieved segments, the chapter and quote 1 are cleared
        // at once.
        MenuScene.Press(KeyCode.Return);
        Assert.Equal(0, SaveGameWrapper.getInstance().GetInt("achievedSegments"));
        Assert.Equal(0, SaveGameWrapper.getInstance().GetInt("chapter"));
        Assert.False(QuotationManager.IsQuoteFound(1));
        // The cleared state is saved by hand so that the new run boots from it.
        SaveGameWrapper.getInstance().SaveGameStorage();

        NewRun(saveFolder);
        BootToMainMenu(true);
        // A fresh main menu highlights "Start new game", as it does with no progress.
        Assert.Equal("Start new game", Highlighted());
        Assert.Empty(Engine.Exceptions);
    }

    // A first run that reaches the main menu and saves the given progress, then a new run booted to the main menu.
    void BootWithSavedProgress(int chapter, int segment, int achievedSegments, Action more = null)
    {
        // The first run must reach the main menu before the keys are written, so that the menu's
        // own start-up does not overwrite them.
        BootToMainMenu(true);
        SaveGameWrapper.getInstance().SetInt("chapter", chapter);
        SaveGameWrapper.getInstance().SetInt("segment", segment);
        SaveGameWrapper.getInstance().SetInt("achievedSegments", achievedSegments);
        // The optional extra writes run before the save, so they are stored together with the
        // progress.
        if (more != null) more();
        SaveGameWrapper.getInstance().SaveGameStorage();
        // The second run boots from the save just written. Tests therefore see the menu exactly as
        // a returning player would.
        NewRun(saveFolder);
        BootToMainMenu(false);
    }

    // Moves down to the menu item drawn with the given text and presses Return on it.
    static void Choose(string item)
    {
        // At most 10 presses; the loop ends as soon as the item is highlighted.
        for (int i = 0; i < 10 && Highlighted() != item; i++) MenuScene.Press(KeyCode.DownArrow);
        // If the item was not reached within 10 presses, this assertion fails with the text that
        // is highlighted instead.
        Assert.Equal(item, Highlighted());
        MenuScene.Press(KeyCode.Return);
        // Two frames let the chosen screen draw before the caller reads HostGui.LastFrame.
        Engine.RunFrames(2);
    }

    static string[] HighlightedLabels()
    {
        // Labels drawn in white belong to the selected row; " Commit" and " Abort" are left out.
        // On the VSync row the result is "VSync: " then "On".
        return HostGui.LastFrame.Where(r => r.Kind == "Label" && r.Color == Color.white && r.Text != " Commit" && r.Text != " Abort")
            .Select(r => r.Text).ToArray();
    }
}
