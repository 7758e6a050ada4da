/*
 * Boots the menu scene and checks the start screens, moving the selection, starting a game,
 * volume, saved progress, exit and translations. Most tests begin with BootToMainMenu and steer
 * with MenuScene.Press. They then read the outcome from the GUI frame, the save storage or Unity
 * globals. Read-back tests save, call NewRun on the same save folder and boot again.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

// The start (scene 0, the menu scene as Start/ builds it) and the menu's jobs: start a game, settings, progress,
// language and exit.
public class MenuTests : GameTest
{
    [Fact]
    public void BootShowsLogosThenMainMenuAndMovesTheSelection()
    {
        MenuScene.Register();
        Engine.LoadScene(0);
        // Ten seconds run the logos. Each of the two Returns below is followed by 60 frames, which
        // reach the main menu.
        Engine.RunSeconds(10f);
        Assert.Contains(HostGui.LastFrame, r => r.Text == "Press any key");
        MenuScene.Press(KeyCode.Return);
        Engine.RunFrames(60);
        MenuScene.Press(KeyCode.Return);
        Engine.RunFrames(60);
        Assert.Equal("Start new game", Highlighted());
        MenuScene.Press(KeyCode.DownArrow);
        Assert.Equal("Settings", Highlighted());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StartNewGameGoesThroughTheEmptySceneManagerToThePrologue()
    {
        BootToMainMenu(true);
        // Return on the first highlighted item, "Start new game".
        MenuScene.Press(KeyCode.Return);
        Engine.RunSeconds(3f);
        Assert.Equal(1, Engine.ActiveSceneIndex);                // chapter 0's scene, loaded by scene 6's manager
        // A new game stores 0 under "sequentiellProgression".
        Assert.Equal(0, SaveGameWrapper.getInstance().GetInt("sequentiellProgression"));
    }

    [Fact]
    public void VolumeSetInSettingsIsAppliedSavedAndReadBackByANewRun()
    {
        BootToMainMenu(true);
        // The second item opens the settings, and three more presses reach the row the horizontal
        // axis acts on.
        MenuScene.Press(KeyCode.DownArrow);
        MenuScene.Press(KeyCode.Return);
        for (int i = 0; i < 3; i++) MenuScene.Press(KeyCode.DownArrow);
        MenuScene.Press(KeyCode.LeftArrow, 120);   // the "Horizontal" axis, held
        float volume = AudioListener.volume;
        // Holding left for 120 frames lowers the volume into 0.1–0.9 and not all the way to an
        // end.
        Assert.InRange(volume, 0.1f, 0.9f);
        SaveGameWrapper.getInstance().SaveGameStorage();

        NewRun(saveFolder);
        // The volume is forced to 1 before the boot, so an equal value afterwards can only come
        // from the save. The comparison uses 3 digits of precision.
        AudioListener.volume = 1f;
        BootToMainMenu(false);
        Assert.Equal(volume, AudioListener.volume, 3);
    }

    [Fact]
    public void SavedProgressIsReadBackByANewRun()
    {
        BootToMainMenu(true);
        // Written after the boot and saved explicitly, so only the read-back by the second run can
        // produce 7.
        SaveGameWrapper.getInstance().SetInt("achievedSegments", 7);
        SaveGameWrapper.getInstance().SaveGameStorage();

        NewRun(saveFolder);
        BootToMainMenu(false);
        Assert.Equal(7, Menu.Instance.segmentsAchieved);
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        BootToMainMenu(true);
        // Two presses down from "Start new game" reach "Exit game", the third item when there is
        // no progress.
        MenuScene.Press(KeyCode.DownArrow);
        MenuScene.Press(KeyCode.DownArrow);
        MenuScene.Press(KeyCode.Return);
        Assert.True(HostApp.QuitRequested);
    }

    // A process started in German: the German file, English where it has no text, "NA" where neither has;
    // the text components pick German on Start.
    [Fact]
    public void SystemLanguagePicksItsTranslationsWithEnglishFallback()
    {
        HostApp.SetLanguage(SystemLanguage.German);
        // A static constructor runs once per process, so setting the language afterwards would not
        // change the pick. The private method is invoked by reflection and its result is stored.
        myClasses.Localization.language = (myClasses.Localization.Language)typeof(myClasses.Localization)
            .GetMethod("GetLanguageFromSystem", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null); // its static constructor's pick
        // A German text, an English fallback and "NA" for a key neither file has.
        Assert.Equal("Einstellungen", LanguageManager.TRANS("menu.settings"));
        Assert.StartsWith("\"In the beginning was the Word.\"", LanguageManager.TRANS("quote_0"));
        Assert.Equal("NA", LanguageManager.TRANS("menu.no_such_key"));

        // The text component is given English and German strings, and the mesh wrapper points at
        // it and at the TextMesh.
        GameObject label = Make("label", typeof(TextMesh), typeof(TranslatableString));
        TranslatableString text = label.GetComponent<TranslatableString>();
        text.english = "Chapter";
        text.german = "Kapitel";
        TranslatableTextMesh mesh = label.AddComponent<TranslatableTextMesh>();
        mesh.text = text;
        mesh.wrappedTextMesh = label.GetComponent<TextMesh>();
        // One frame runs Start, which writes the German string into the TextMesh.
        Engine.RunFrames(1);
        Assert.Equal("Kapitel", mesh.wrappedTextMesh.text);
    }
}
