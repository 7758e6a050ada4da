using System;
using UnityEngine;
using UnityStandIn;

// Boots the game as Unity boots it: scene 0, the menu scene, then the frame loop. Each typed line is a key pressed
// for one frame (Down, Up, Left, Right, Return, Escape, ...), a key held for a number of frames ("Right 60") or a
// number of frames to run; after each, what the screen shows is printed. The menu's own Exit ends it, and so does
// the end of input.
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
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (int.TryParse(line, out frames)) Engine.RunFrames(frames);
            else if ((Enum.TryParse(words[0], true, out key) || Enum.TryParse(words[0] + "Arrow", true, out key))
                && (words.Length == 1 || (words.Length == 2 && int.TryParse(words[1], out frames) && frames > 0)))
                MenuScene.Press(key, words.Length == 2 ? frames : 1);
            else { Console.WriteLine("? '" + line + "' is neither a key nor a number of frames"); continue; }
            Print();
        }
        Console.WriteLine(HostApp.QuitRequested ? "== the game quit" : "== end of input");
        return 0;
    }

    static void Print()
    {
        Console.WriteLine("== frame " + Time.frameCount + ", scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex
            + ", screen " + Screen.width + "x" + Screen.height);
        Console.WriteLine(HostGui.Dump());
    }
}
