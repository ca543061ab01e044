// Stand-in only (no Unity counterpart): the engine's world and its frame loop on simulated time, run by the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Simulated seconds per frame (before Time.timeScale).</summary>
        public static float frameStep = 0.02f;
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        internal static readonly List<Action> endOfFrame = new List<Action>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        /// <summary>Called once a frame after the coroutines (tweens, web requests); cleared on Reset.</summary>
        internal static event Action frameUpdate;
        internal static event Action onReset;
        internal static int activeScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, int> order = new Dictionary<Type, int>();

        static Engine() => Reset();

        /// <summary>Empties the world: every object, scene, coroutine, tween and input state is dropped, and time restarts at 0.</summary>
        public static void Reset()
        {
            foreach (var go in gameObjects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            gameObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            endOfFrame.Clear();
            operations.Clear();
            pendingIO = 0;
            frameUpdate = null;
            Time.Reset();
            SceneManager.Reset();
            Input.Reset();
            onReset?.Invoke();
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, tweens, LateUpdate, end of frame, destroys.</summary>
        public static void Frame()
        {
            DestroyDue();
            // Each frame advances time by the fixed frameStep of simulated seconds, unlike Unity,
            // whose frame time follows the real clock.
            Time.Advance(frameStep);
            foreach (var mb in Sorted())
                if (mb.onEnabled && !mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it on its own
            // fixed timestep, so a frame may have none or several.
            Phase("FixedUpdate");
            Phase("Update");
            RunCoroutines(false);
            frameUpdate?.Invoke();
            operations.RemoveAll(op => op.isDone);
            Phase("LateUpdate");
            RunCoroutines(true);
            foreach (var action in endOfFrame.ToArray()) { endOfFrame.Remove(action); action(); }
            DestroyDue();
            Input.EndFrame();
        }

        /// <summary>Destroys what is due: at the end of a frame, and before the next one for what was destroyed between frames (as by input).</summary>
        static void DestroyDue()
        {
            foreach (var (obj, time) in pendingDestroy.ToArray())
                if (time <= Time.time) { pendingDestroy.Remove((obj, time)); DestroyNow(obj); }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void RunSeconds(float seconds)
        {
            float end = Time.unscaledTime + seconds - frameStep / 2;
            while (Time.unscaledTime < end) Frame();
        }

        /// <summary>Runs frames until the condition holds (true) or the simulated seconds run out (false); waits a little real time per frame for outside work such as HTTP.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                Frame();
                if (pendingIO > 0) System.Threading.Thread.Sleep(1);
            }
            return true;
        }
        internal static int pendingIO;

        /// <summary>Runs frames for the simulated seconds, and on while outside work (HTTP) is pending, giving it real time.</summary>
        public static void Settle(float seconds = 1f)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end)
            {
                if (pendingIO > 0)
                {
                    System.Threading.Thread.Sleep(1);
                    end = Math.Max(end, Time.unscaledTime + 0.1f);
                }
                Frame();
            }
        }

        static IEnumerable<MonoBehaviour> Sorted() => behaviours.ToArray().OrderBy(b => Order(b.GetType()));
        static int Order(Type t)
        {
            if (!order.TryGetValue(t, out var o))
                order[t] = o = t.GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
            return o;
        }

        static void Phase(string message)
        {
            foreach (var mb in Sorted())
                if (mb.onEnabled && mb.started && !mb.destroyed) Call(mb, message);
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Sends a Unity message (Awake, Update, OnTriggerEnter, ...) as the engine would: a thrown exception is logged, not passed on.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void RefreshActive(GameObject go)
        {
            foreach (var c in go.components.ToArray()) RefreshComponent(c);
            foreach (Transform child in go.transform) RefreshActive(child.gameObject);
        }

        internal static void RefreshComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (mb.gameObject.activeInHierarchy && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            bool active = mb.gameObject.activeInHierarchy;
            bool on = active && mb.enabled && mb.awoken && !mb.destroyed;
            if (on == mb.onEnabled) return;
            mb.onEnabled = on;
            if (!active) StopCoroutines(mb, _ => true);
            Call(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) pendingDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.transform.parentValue?.children.Remove(go.transform);
                go.destroyed = true;
                gameObjects.Remove(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                StopCoroutines(mb, _ => true);
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of the target's hierarchy, so passing a child keeps its whole
            // hierarchy; Unity applies DontDestroyOnLoad only to root objects or components on
            // them.
            if (go) go.transform.root.gameObject.sceneHandle = SceneManager.dontDestroyOnLoadHandle;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void RunCoroutines(bool atEndOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.endOfFrame != atEndOfFrame || (!atEndOfFrame && c.lastStepFrame == Time.frameCount)) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.wait == null || c.wait()) c.Step();
            }
        }
    }
}
