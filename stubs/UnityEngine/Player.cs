// Stand-in for Unity's MonoBehaviour, coroutines, Time and the player loop that drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // A message is found by name on the script's own class or its bases, private ones too.
        internal bool Send(string method, object arg = null)
        {
            MethodInfo m;
            if (!messages.TryGetValue((GetType(), method), out m))
            {
                for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (c.Name == method && c.GetParameters().Length <= 1) { m = c; break; }
                messages[(GetType(), method)] = m;
            }
            if (m == null) return false;
            Call(m, this, m.GetParameters().Length == 1 ? new[] { arg } : null);
            return true;
        }

        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal void WakeUp()
        {
            if (!awoken) { awoken = true; Send("Awake"); }
            if (enabled && go.activeInHierarchy) Send("OnEnable");
        }

        internal override Component Copy()
        {
            var mb = (MonoBehaviour)base.Copy();
            mb.awoken = mb.started = false;
            return mb;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)Call(m, this, null));
        }
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            // As in Unity, the coroutine runs at once up to its first yield.
            if (co.Step()) Player.coroutines.Add(co);
            return co;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        float resumeAt;
        int stepFrame;

        internal bool Due() { return Player.FrameCount > stepFrame && Time.time >= resumeAt; }
        internal bool Step()
        {
            stepFrame = Player.FrameCount;
            if (!routine.MoveNext()) return false;
            // Only WaitForSeconds delays the routine. Any other yielded value resumes it the next
            // frame, including a Coroutine, which Unity waits on until it ends.
            resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// Host-facing: the player loop. Each frame is 0.02 s of game time times Time.timeScale.
    /// </summary>
    public static class Player
    {
        public const float FrameTime = 0.02f;
        public static TextWriter Out = Console.Out;
        public static bool QuitRequested { get; internal set; }
        public static int FrameCount { get; private set; }

        internal static bool loaded;
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();

        static MonoBehaviour[] Live()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.ToArray();
        }
        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.go.activeInHierarchy; }

        public static void Frame()
        {
            if (!loaded)
            {
                // Scene load: the scene's scripts wake in creation order.
                loaded = true;
                foreach (MonoBehaviour b in Live()) if (!b.destroyed && b.go.activeInHierarchy) b.WakeUp();
            }
            FrameCount++;
            // Unlike Unity, where fixedDeltaTime keeps its own setting (0.02 by default) whatever
            // timeScale is, and FixedUpdate may run zero or several times a frame, here both
            // deltas are the scaled frame time, and FixedUpdate runs once a frame or not at all
            // while timeScale is 0.
            Time.deltaTime = Time.fixedDeltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // Unity reads a wall clock for this value; this stub adds a fixed 0.02 s per frame,
            // whatever timeScale is.
            Time.realtimeSinceStartup += FrameTime;
            Input.NextFrame();

            StartAll();
            if (Time.deltaTime > 0)
            {
                foreach (MonoBehaviour b in Live()) if (Runs(b) && b.started) b.Send("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            StartAll();
            // Only Update is sent here; unlike Unity, LateUpdate is never called.
            foreach (MonoBehaviour b in Live()) if (Runs(b) && b.started) b.Send("Update");

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (co.Due() && !co.Step()) coroutines.Remove(co);
            }
            DestroyPending();
        }

        static void StartAll()
        {
            foreach (MonoBehaviour b in Live())
                if (!b.started && b.awoken && Runs(b)) { b.started = true; b.Send("Start"); }
        }

        static void DestroyPending()
        {
            Object[] list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in list)
            {
                if (o.destroyed) continue;
                if (o is GameObject go)
                {
                    var all = new List<GameObject>();
                    go.Collect(all);
                    // Destruction sends only OnDisable; unlike Unity, no OnDestroy message is
                    // sent.
                    foreach (GameObject g in all) Disable(g.components);
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    go.Dispose();
                }
                else if (o is Component c)
                {
                    Disable(new List<Component> { c });
                    c.destroyed = true;
                    c.go.components.Remove(c);
                }
                else o.destroyed = true;
            }
        }

        static void Disable(List<Component> list)
        {
            foreach (Component c in list.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && Runs(mb)) mb.Send("OnDisable");
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void SendApplicationPause(bool pause) { Broadcast("OnApplicationPause", pause); }
        public static void SendApplicationQuit() { Broadcast("OnApplicationQuit", null); }
        static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour b in Live()) if (b.awoken && !b.destroyed && b.go.activeInHierarchy) b.Send(message, arg);
        }

        /// Destroys every object and starts time again; PlayerPrefs stay in memory.
        public static void Reset()
        {
            foreach (MonoBehaviour b in Live()) if (b.awoken && Runs(b)) b.Send("OnDisable");
            foreach (GameObject go in GameObject.All.ToArray()) go.Dispose();
            GameObject.All.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            Input.Clear();
            loaded = false;
            QuitRequested = false;
            FrameCount = 0;
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = Time.fixedDeltaTime = 0;
            Time.timeScale = 1;
        }
    }
}
