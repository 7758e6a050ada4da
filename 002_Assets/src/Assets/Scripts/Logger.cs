using System.Diagnostics;

// Global macro condition: USE_LOGS

// Use this class/script to set the debug logs
// Any Debug log you use from this project must us this class/script
public class Logger
{
    /// <summary>
    /// Without USE_LOGS defined, the compiler removes every call to these methods, including the
    /// evaluation of their arguments.
    /// </summary>
    [Conditional("USE_LOGS")]
    public static void Log(object _message)
    {
    }

    /// <summary>
    /// The context object lets the console entry highlight that object when selected.
    /// </summary>
    [Conditional("USE_LOGS")]
    public static void Log(object _message, UnityEngine.Object _context)
    {
        UnityEngine.Debug.Log(_message, _context);
    }

    [Conditional("USE_LOGS")]
    public static void LogWarning(object _message)
    {
        UnityEngine.Debug.LogWarning(_message);
    }

    [Conditional("USE_LOGS")]
    public static void LogWarning(object _message, UnityEngine.Object _context)
    {
        UnityEngine.Debug.LogWarning(_message, _context);
    }

    [Conditional("USE_LOGS")]
    public static void LogError(object _message)
    {
        UnityEngine.Debug.LogError(_message);
    }

    [Conditional("USE_LOGS")]
    public static void LogError(object _message, UnityEngine.Object _context)
    {
        UnityEngine.Debug.LogError(_message, _context);
    }

}
