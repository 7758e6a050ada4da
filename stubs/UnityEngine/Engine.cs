// Stand-in for the Unity engine: the frame loop and the small host-facing API (outside Unity's names) that lets the
// start program and the tests run frames, build scenes and read what happened.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<int, Action> s_SceneBuilders = new Dictionary<int, Action>();
        static readonly Dictionary<int, string> s_SceneNames = new Dictionary<int, string>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static int? s_RequestedScene;
        static float s_FixedAccumulator;
        static GameObject s_MouseDownObject;

        class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }
        static readonly List<Invocation> s_Invokes = new List<Invocation>();

        /// <summary>Exceptions thrown by the game's code inside engine callbacks (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>When set, an exception in the game's code ends the frame and reaches the host.</summary>
        public static bool ThrowExceptions;
        public static int ActiveSceneIndex { get; private set; }
        public static int SceneLoads { get; private set; }
        public static int SceneCount { get; set; } = 1;

        /// <summary>Forgets every object, time, input, queued call and scene; PlayerPrefs are left as they are.</summary>
        public static void Reset()
        {
            Coroutine.StopAll();
            foreach (GameObject go in s_Objects.ToArray()) go.m_Destroyed = true;
            s_Objects.Clear();
            s_PendingDestroy.Clear();
            s_Invokes.Clear();
            s_RequestedScene = null;
            s_SceneBuilders.Clear();
            s_SceneNames.Clear();
            SceneCount = 1;
            s_FixedAccumulator = 0f;
            s_MouseDownObject = null;
            ActiveSceneIndex = 0;
            Exceptions.Clear();
            Time.Reset();
            Input.ResetState(); Screen.ResetState(); Display.ResetState(); Application.ResetState(); Cursor.ResetState();
            QualitySettings.ResetState(); PlayerPrefs.ResetState(); Resources.ResetState(); GUI.ResetState();
            UnityEngine.EventSystems.EventSystem.ResetState(); Physics2D.ResetState(); Layers.ResetState();
            HostLog.ResetState(); AudioListener.ResetState(); RenderSettings.ResetState(); SDKBridgeHost.ResetState();
        }

        /// <summary>Builds scene <paramref name="index"/>'s objects whenever it is loaded.</summary>
        public static void RegisterScene(int index, string name, Action build)
        {
            s_SceneBuilders[index] = build;
            s_SceneNames[index] = name;
            SceneCount = Math.Max(SceneCount, index + 1);
        }

        /// <summary>Loads scene <paramref name="index"/> now, as Unity does at start for scene 0.</summary>
        public static void LoadScene(int index)
        {
            s_RequestedScene = index;
            DoSceneLoad(LoadSceneMode.Single);
        }

        public static void RunFrames(int count) { RunFrames(count, 1f / 60f); }
        public static void RunFrames(int count, float frameTime)
        {
            for (int i = 0; i < count; i++) Step(frameTime);
        }

        public static void RunSeconds(float seconds, float frameTime = 1f / 60f)
        {
            RunFrames(Mathf.CeilToInt(seconds / frameTime), frameTime);
        }

        /// <summary>Runs one frame of <paramref name="frameTime"/> seconds.</summary>
        public static void Step(float frameTime)
        {
            if (s_RequestedScene.HasValue) DoSceneLoad(LoadSceneMode.Single);
            Time.frameCount++;
            Time.unscaledDeltaTime = frameTime;
            Time.unscaledTime += frameTime;
            Time.realtimeSinceStartup += frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            for (bool started = true; started; )
            {
                started = false;
                foreach (MonoBehaviour b in Live())
                    if (!b.m_Started && b.m_Live) { b.m_Started = started = true; SendEngineMessage(b, "Main"); SendEngineMessage(b, "Start"); }
            }

            s_FixedAccumulator += Time.deltaTime;
            // Fixed steps catch up with all the accumulated time however long the frame was; no
            // cap such as Unity's Time.maximumDeltaTime limits how many FixedUpdate calls one long
            // frame runs.
            while (Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendToStarted("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Coroutine.Resume("Fixed");
                Time.deltaTime = dt;
            }

            SendMouseMessages();
            SendToStarted("Update");
            Coroutine.Resume("Update");
            RunInvokes();
            SendToStarted("LateUpdate");

            GUI.BeginPass();
            // OnGUI is sent once per frame; Unity sends it several times a frame, for layout, for
            // repaint and for each input event.
            SendToStarted("OnGUI");
            GUI.EndPass();
            Coroutine.Resume("EndOfFrame");

            foreach (var pending in s_PendingDestroy.ToArray())
                if (pending.Value <= Time.time) { s_PendingDestroy.Remove(pending); DestroyNow(pending.Key); }
        }

        // OnMouseDown to the scripts of the collider under the pointer (through the main camera) when mouse button 0
        // goes down (a first touch acts as the mouse), OnMouseUp to the same object when it goes up.
        static void SendMouseMessages()
        {
            // Only 2D colliders under the pointer are found, and only OnMouseDown and OnMouseUp
            // are sent; Unity also hits 3D colliders and sends OnMouseEnter, OnMouseOver,
            // OnMouseExit, OnMouseDrag and OnMouseUpAsButton.
            Camera camera = Input.GetMouseButtonDown(0) ? Camera.main : null;
            if (camera != null)
            {
                Vector3 pointer = Input.mousePosition;
                pointer.z = -camera.transform.position.z;
                Collider2D hit = Physics2D.OverlapPoint(camera.ScreenToWorldPoint(pointer));
                s_MouseDownObject = hit == null ? null : hit.gameObject;
                if (s_MouseDownObject != null) SendEngineMessage(s_MouseDownObject, "OnMouseDown", null);
            }
            else if (Input.GetMouseButtonUp(0) && s_MouseDownObject != null)
            {
                GameObject target = s_MouseDownObject;
                s_MouseDownObject = null;
                if (!target.m_Destroyed) SendEngineMessage(target, "OnMouseUp", null);
            }
        }

        // Sends a per-frame message to every live script that has started.
        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour b in Live()) if (b.m_Started && b.m_Live) SendEngineMessage(b, message);
        }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour && !c.m_Destroyed) list.Add((MonoBehaviour)c);
            }
            return list;
        }

        internal static IEnumerable<GameObject> SceneObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToArray(); }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            foreach (Transform child in go.transform.m_Children) Register(child.gameObject);
        }

        internal static void Unregister(GameObject go)
        {
            s_Objects.Remove(go);
            foreach (Transform child in go.transform.m_Children) Unregister(child.gameObject);
        }

        internal static string SceneName(int index) { string n; return s_SceneNames.TryGetValue(index, out n) ? n : "Scene" + index; }
        internal static int SceneIndex(string name)
        {
            foreach (var pair in s_SceneNames) if (pair.Value == name) return pair.Key;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return -1;
        }

        internal static void RequestScene(int index, LoadSceneMode mode)
        {
            // The mode is ignored: every load later runs as Single and destroys the current root
            // objects, whereas Unity's Additive mode keeps them. A negative index, which
            // SceneIndex returns for an unknown name, is dropped with no further message.
            if (index < 0) return;
            s_RequestedScene = index;
        }

        static void DoSceneLoad(LoadSceneMode mode)
        {
            int index = s_RequestedScene.Value;
            s_RequestedScene = null;
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.m_DontDestroy && go.transform.parent == null) DestroyNow(go);
            ActiveSceneIndex = index;
            Time.levelLoadTime = Time.time;
            SceneLoads++;
            Action build;
            if (s_SceneBuilders.TryGetValue(index, out build)) build();
            else Console.WriteLine("[engine] scene " + index + " loaded: an empty scene (scenes are not written)");
            SceneManager.RaiseLoaded(index, mode);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
                go.m_Destroyed = true;
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                s_Objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                DestroyComponent(comp);
                comp.gameObject.m_Components.Remove(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_Live) { mb.m_Live = false; SendEngineMessage(mb, "OnDisable"); }
                Coroutine.StopWhere(co => co.m_Owner == mb);
                CancelInvoke(mb, null);
                if (mb.m_Awoken) SendEngineMessage(mb, "OnDestroy");
            }
            else if (c is Behaviour && c.gameObject.activeInHierarchy && ((Behaviour)c).enabled) ((Behaviour)c).OnLiveChanged(false);
            c.m_Destroyed = true;
        }

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (m.GetParameters().Length == argCount || (argCount == 1 && m.GetParameters().Length == 0)))
                    {
                        if (found == null || m.GetParameters().Length == argCount) found = m;
                    }
            s_Methods[key] = found;
            return found;
        }

        internal static object Invoke(MonoBehaviour target, string name, object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            return Call(target, m, m.GetParameters().Length == 0 ? new object[0] : args);
        }

        static object Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            // A game exception is written to stderr and kept in Exceptions instead of going
            // through Debug, so it does not appear in HostLog; Unity logs it to its console as an
            // error and carries on, which this matches unless ThrowExceptions is set.
            try { return m.Invoke(m.IsStatic ? null : target, args); }
            catch (TargetInvocationException e) { ReportException(e.InnerException); return null; }
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine("[engine] exception: " + e);
            if (ThrowExceptions) throw new Exception("Exception in game code", e);
        }

        /// <summary>Sends a Unity message (Awake, Start, Update, ...); an IEnumerator Start runs as a coroutine.</summary>
        internal static void SendEngineMessage(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            if (m == null || m.GetParameters().Length != 0) return;
            object result = Call(b, m, new object[0]);
            if (result is System.Collections.IEnumerator && !b.m_Destroyed && b.gameObject.activeInHierarchy)
                b.StartCoroutine((System.Collections.IEnumerator)result);
        }

        /// <summary>Sends a message with arguments (collisions, triggers) to every live script of a GameObject.</summary>
        internal static void SendEngineMessage(GameObject go, string name, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed || !mb.m_Awoken) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, 1);
                if (m != null) Call(mb, m, m.GetParameters().Length == 0 ? new object[0] : new[] { arg });
            }
        }

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, value == null ? 0 : 1) ?? FindMethod(mb.GetType(), name, 1);
                if (m == null) continue;
                received = true;
                object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
                object result = Call(mb, m, args);
                if (result is System.Collections.IEnumerator && mb.gameObject.activeInHierarchy)
                    mb.StartCoroutine((System.Collections.IEnumerator)result);
            }
            return received;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_Invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(i) || i.due > Time.time) continue;
                if (i.owner == null) { s_Invokes.Remove(i); continue; }
                if (i.rate >= 0f) i.due += Mathf.Max(i.rate, Time.deltaTime); else s_Invokes.Remove(i);
                Invoke(i.owner, i.method, new object[0]);
            }
        }
    }
}
