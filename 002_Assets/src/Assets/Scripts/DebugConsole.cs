using UnityEngine;
using System.Collections.Generic;

// On-screen debug lines: Log adds a line (and writes it to the log), Clear empties the console.
public static class DebugConsole
{
    static List<string> mMessages = new List<string>();

    public static void Clear()
    {
        mMessages.Clear();
    }

    public static void Log(string _message)
    {
        mMessages.Add(_message);
        Debug.Log(_message);
    }
}
