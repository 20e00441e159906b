// Stand-in for the Unity player loop: runs frames at a fixed 1/60 s step, calling Start/Update, coroutines,
// invokes, then pending destroys and scene loads. Stand-in only: the host (example, tests) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameStep = 1f / 60f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Timer> timers = new List<Timer>();
        static List<Action> posted = new List<Action>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static bool QuitRequested { get; internal set; }
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static List<string> Log { get; } = new List<string>();
        public static bool Echo = true;

        internal class Timer { public float at, repeat = -1f; public Action action; }

        internal class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            object waiting;
            float resumeAt;
            int lastFrame = -1;
            public bool Done { get { return stack.Count == 0; } }

            public void Step()
            {
                if (lastFrame == Time.frameCount) return;
                if (waiting is WaitForSeconds && Time.time < resumeAt) return;
                if (waiting is AsyncOperation op && !op.isDone) return;
                lastFrame = Time.frameCount;
                while (stack.Count > 0)
                {
                    bool more;
                    try { more = stack.Peek().MoveNext(); }
                    catch (Exception e) { Debug.LogException(e); stack.Clear(); return; }
                    if (!more) { stack.Pop(); continue; }
                    waiting = stack.Peek().Current;
                    if (waiting is IEnumerator nested) { stack.Push(nested); continue; }
                    if (waiting is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                    return;
                }
            }
        }

        // The engine's launch: calls every [RuntimeInitializeOnLoadMethod] method of the game.
        public static void Launch(Assembly game)
        {
            foreach (var m in game.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) m.Invoke(null, null);
        }

        public static void Post(Action action) { posted.Add(action); }
        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        public static void RunFrames(int count) { for (int i = 0; i < count && !QuitRequested; i++) RunFrame(); }
        public static void Wait(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameStep - 0.001)); }

        public static void RunFrame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameStep;
            Time.unscaledTime += FrameStep;
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();

            var actions = posted; posted = new List<Action>();
            foreach (var a in actions) Guard(a);

            var live = Behaviours();
            foreach (var b in live.Where(b => !b.started))
            {
                if (!Alive(b) || b.started) continue;
                b.started = true;
                var start = FindMethod(b.GetType(), "Start", 0);
                if (start == null) continue;
                var result = Invoke(b, start, null);
                if (result is IEnumerator e) b.StartCoroutine(e);
            }
            // Only Start and Update are sent each frame; Unity also calls FixedUpdate and
            // LateUpdate.
            foreach (var b in live) if (Alive(b)) Call(b, "Update");

            foreach (var t in timers.ToList()) Fire(t, timers);
            foreach (var b in Behaviours())
            {
                foreach (var t in b.invokes.ToList()) if (Alive(b)) Fire(t, b.invokes);
                // Coroutines of a disabled behaviour pause here because Alive requires enabled; in
                // Unity, disabling the component leaves its coroutines running, and only
                // deactivating or destroying the object stops them.
                foreach (var r in b.routines.ToList()) if (Alive(b)) { r.Step(); if (r.Done) b.routines.Remove(r); }
            }

            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            SceneManager.Advance();
            keysDown = new HashSet<KeyCode>();
        }

        static void Fire(Timer t, List<Timer> owner)
        {
            if (Time.time < t.at - 0.0001f) return;
            if (t.repeat > 0f) t.at += t.repeat; else owner.Remove(t);
            Guard(t.action);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Alive).ToList();
        }
        static bool Alive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.awake && b.gameObject.activeInHierarchy; }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) go.Deactivate();
                foreach (var c in go.components.ToList()) { if (c is Behaviour b && b.awake) Call(b, "OnDestroy"); c.destroyed = true; }
                go.destroyed = true;
                go.transform.SetParent(null);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour m && m.awake && m.enabled && m.gameObject.activeInHierarchy) { m.StopAllCoroutines(); Call(m, "OnDisable"); }
                if (c is Behaviour b && b.awake) Call(b, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static void UnloadScene()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
        }

        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); pendingDestroy.Clear(); timers.Clear(); posted.Clear();
            keysDown.Clear(); keysPressed.Clear();
            PlayerPrefs.Forget();
            Time.Reset();
            Random.InitState(0);
            SceneManager.Reset();
            QuitRequested = false;
            OpenedUrls.Clear(); Log.Clear();
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[key] = found;
        }

        internal static void Call(Component target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            if (m != null) Invoke(target, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Write(string line)
        {
            Log.Add(line);
            if (Echo) Console.WriteLine(line);
        }
    }
}
