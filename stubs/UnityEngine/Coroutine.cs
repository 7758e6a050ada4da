// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_IsDone = () => true;
        public bool isDone { get { return m_IsDone(); } }
        /// <summary>
        /// progress is 0 until isDone and then 1, and allowSceneActivation is never read; in Unity,
        /// progress climbs during loading and stops at 0.9 while scene activation is held back.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { Frame, Time, Realtime, EndOfFrame, Fixed, Other }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        Wait m_Wait;
        float m_Until;
        int m_Frame;
        object m_Other;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            s_Running.Add(c);
            c.Step();
            return c;
        }

        internal void Stop() { m_Done = true; s_Running.Remove(this); }

        internal static void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Running.ToArray()) if (match(c)) c.Stop();
        }

        internal static void StopAll() { StopWhere(c => true); }

        void Step()
        {
            if (m_Done) return;
            bool more;
            try { more = m_Routine.MoveNext(); }
            catch (Exception e) { Stop(); Engine.ReportException(e); return; }
            if (!more) { Stop(); return; }
            object y = m_Routine.Current;
            m_Frame = Time.frameCount;
            m_Other = null;
            if (y is WaitForSeconds) { m_Wait = Wait.Time; m_Until = Time.time + ((WaitForSeconds)y).m_Seconds; }
            else if (y is WaitForSecondsRealtime) { m_Wait = Wait.Realtime; m_Until = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)y).m_Seconds; }
            else if (y is WaitForEndOfFrame) m_Wait = Wait.EndOfFrame;
            else if (y is WaitForFixedUpdate) m_Wait = Wait.Fixed;
            else if (y is Coroutine || y is AsyncOperation) { m_Wait = Wait.Other; m_Other = y; }
            else if (y is IEnumerator) { m_Wait = Wait.Other; m_Other = Start(m_Owner, (IEnumerator)y, null); }
            else m_Wait = Wait.Frame;
        }

        bool Ready(string phase)
        {
            switch (m_Wait)
            {
                case Wait.Frame: return phase == "Update" && Time.frameCount > m_Frame;
                case Wait.Time: return phase == "Update" && Time.frameCount > m_Frame && Time.time >= m_Until;
                case Wait.Realtime: return phase == "Update" && Time.frameCount > m_Frame && Time.realtimeSinceStartup >= m_Until;
                case Wait.EndOfFrame: return phase == "EndOfFrame";
                case Wait.Fixed: return phase == "Fixed";
                default:
                    if (phase != "Update") return false;
                    return m_Other is Coroutine ? ((Coroutine)m_Other).m_Done : ((AsyncOperation)m_Other).isDone;
            }
        }

        // Resumes, in creation order, every coroutine whose wait ends in this phase ("Update", "Fixed", "EndOfFrame").
        internal static void Resume(string phase)
        {
            // Only a destroyed owner ends its coroutines here; Unity also stops a script's
            // coroutines when its GameObject is deactivated.
            foreach (Coroutine c in s_Running.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner == null) { c.Stop(); continue; }
                if (c.Ready(phase)) c.Step();
            }
        }
    }
}
