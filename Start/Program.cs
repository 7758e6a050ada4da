using System;
using UnityEngine;
using UnityStandIn;

// Boots the game as Unity boots it: scene 0, the menu scene, then the frame loop. Each typed line is a key pressed
// for one frame (Down, Up, Left, Right, Return, Escape, ...) or a number of frames to run; after each, what the
// screen shows is printed. The menu's own Exit ends it, and so does the end of input.
public static class Program
{
    public static int Main()
    {
        MenuScene.Register();
        Engine.LoadScene(0);
        Engine.RunFrames(1);
        Print();
        string line;
        while (!HostApp.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            int frames;
            KeyCode key;
            if (int.TryParse(line, out frames)) Engine.RunFrames(frames);
            else if (Enum.TryParse(line, true, out key) || Enum.TryParse(line + "Arrow", true, out key)) MenuScene.Press(key);
            else { Console.WriteLine("? '" + line + "' is neither a key nor a number of frames"); continue; }
            Print();
        }
        Console.WriteLine(HostApp.QuitRequested ? "== the game quit" : "== end of input");
        return 0;
    }

    static void Print()
    {
        Console.WriteLine("== frame " + Time.frameCount + ", scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Console.WriteLine(HostGui.Dump());
    }
}
