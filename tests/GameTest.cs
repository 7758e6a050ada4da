using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

// Each test starts as a new run of the game: the engine stand-in reset, the game's static state back to what a
// fresh process has, and an empty save folder of its own (or the one a test hands on, for "a new run").
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Taken once, when the class is first used, so it holds the values statics have before any
    /// test changes them.
    /// </summary>
    static readonly List<KeyValuePair<FieldInfo, object>> s_Statics = SnapshotStatics();
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        NewRun(saveFolder);
    }

    // Starts again as a new process would, keeping only what is saved in the given folder.
    protected void NewRun(string folder)
    {
        Engine.Reset();
        HostApp.SetPersistentDataPath(folder);
        HostLog.Echo = false;
        // Copied again on each restore, so a test mutating a collection never reaches the
        // snapshot.
        foreach (var pair in s_Statics) pair.Key.SetValue(null, Fresh(pair.Value));
    }

    public void Dispose()
    {
        Engine.Reset();
        // Only this test's own folder is removed.
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }

    static List<KeyValuePair<FieldInfo, object>> SnapshotStatics()
    {
        var statics = new List<KeyValuePair<FieldInfo, object>>();
        foreach (Type type in typeof(Menu).Assembly.GetTypes())
        {
            // Statics of an open generic type cannot be read, so those types are passed over.
            if (type.IsGenericTypeDefinition) continue;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) statics.Add(new KeyValuePair<FieldInfo, object>(f, Fresh(f.GetValue(null))));
        }
        return statics;
    }

    /// <summary>
    /// Arrays and collections with a one-argument copy constructor are shallow-copied; any other
    /// value, including other collections, is shared as is.
    /// </summary>
    static object Fresh(object value)
    {
        if (value is Array) return ((Array)value).Clone();
        if (value is ICollection)
        {
            foreach (ConstructorInfo c in value.GetType().GetConstructors())
            {
                ParameterInfo[] p = c.GetParameters();
                if (p.Length == 1 && p[0].ParameterType.IsInstanceOfType(value) && p[0].ParameterType != typeof(int))
                    return c.Invoke(new[] { value });
            }
        }
        return value;
    }

    // The menu item the menu draws highlighted (white).
    protected static string Highlighted()
    {
        return HostGui.LastFrame.Where(r => r.Kind == "Label" && r.Color == Color.white && r.Text != " Commit")
            .Select(r => r.Text).FirstOrDefault();
    }

    // Boots the start's menu scene through the logos to the main menu; a first start passes the brightness screen.
    protected static void BootToMainMenu(bool firstStart)
    {
        MenuScene.Register();
        Engine.LoadScene(0);
        Engine.RunSeconds(10f);
        MenuScene.Press(KeyCode.Return);
        Engine.RunFrames(60);
        if (!firstStart) return;
        Assert.Contains(HostGui.LastFrame, r => r.Texture == "mBrightnessCompare[0]");
        MenuScene.Press(KeyCode.Return);
        Engine.RunFrames(60);
    }

    protected static GameObject Make(string name, params Type[] components)
    {
        return new GameObject(name, components);
    }

    protected static void Press(KeyCode key)
    {
        MenuScene.Press(key);
    }
}
