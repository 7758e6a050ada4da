using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class StartTests : GameTest
{
    static string Highlighted()
    {
        return HostGui.LastFrame.Where(r => r.Kind == "Label" && r.Color == Color.white && r.Text != " Commit")
            .Select(r => r.Text).FirstOrDefault();
    }

    [Fact]
    public void BootShowsLogosThenMainMenuAndMovesTheSelection()
    {
        MenuScene.Register();
        Engine.LoadScene(0);
        Engine.RunSeconds(10f);
        Assert.Contains(HostGui.LastFrame, r => r.Text == "Press any key");

        MenuScene.Press(KeyCode.Return);
        Engine.RunFrames(60);
        Assert.Contains(HostGui.LastFrame, r => r.Texture == "mBrightnessCompare[0]");
        MenuScene.Press(KeyCode.Return);
        Engine.RunFrames(60);
        Assert.Equal("Start new game", Highlighted());
        MenuScene.Press(KeyCode.DownArrow);
        Assert.Equal("Settings", Highlighted());
        Assert.Empty(Engine.Exceptions);
    }
}
