// Stand-in for the Unity engine: Debug (Log* print one line each to the console; DrawLine/DrawRay draw nothing),
// and the host's view of what was logged.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always false here; Unity answers true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { HostLog.Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored by each overload that takes one; Unity uses it to
        /// highlight that object when the console entry is selected in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { HostLog.Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { HostLog.Write(LogType.Log, string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { HostLog.Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { HostLog.Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { HostLog.Write(LogType.Warning, message); }
        public static void LogError(object message) { HostLog.Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { HostLog.Write(LogType.Error, message); }
        public static void LogException(Exception exception) { HostLog.Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { HostLog.Write(LogType.Exception, exception); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
}

namespace UnityStandIn
{
    // What the game logged through Debug: Log goes to stdout, warnings and errors to stderr, one line per call.
    public static class HostLog
    {
        const int MaxKept = 10000;

        /// <summary>When false, nothing is printed; the lists below are still kept.</summary>
        public static bool Echo = true;
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<string> Warnings = new List<string>();
        /// <summary>Debug.LogError and Debug.LogException messages (the engine's own errors too).</summary>
        public static readonly List<string> Errors = new List<string>();

        internal static void ResetState()
        {
            Logs.Clear();
            Warnings.Clear();
            Errors.Clear();
        }

        internal static void Write(LogType type, object message)
        {
            string text = Text(message);
            List<string> list = type == LogType.Log ? Logs : type == LogType.Warning ? Warnings : Errors;
            if (list.Count >= MaxKept) list.RemoveRange(0, MaxKept / 2);
            list.Add(text);
            if (!Echo) return;
            if (type == LogType.Log) Console.Out.WriteLine(text);
            else Console.Error.WriteLine((type == LogType.Warning ? "[warning] " : "[error] ") + text);
        }

        static string Text(object message)
        {
            var e = message as Exception;
            // An exception is reduced to its type name and message, without the stack trace that
            // Unity's console shows for Debug.LogException.
            string text = e != null ? e.GetType().Name + ": " + e.Message : message == null ? "Null" : message.ToString();
            return text.Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }
    }
}
