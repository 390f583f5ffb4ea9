// Stand-in for the Unity engine: the player loop and the host's side of the engine (not a Unity
// API). The host program registers scenes and prefabs, feeds input and runs frames; the loop calls
// Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy, coroutines and invokes by name,
// moves rigidbodies and nav agents, sends trigger and mouse messages, fires the animation events
// the host configured, destroys what is due and loads the scene asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(float at, Object obj)> destroyQueue = new List<(float, Object)>();
        internal static readonly List<(int index, string name, Action build)> scenes = new List<(int, string, Action)>();
        public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static bool buildingAsset, deferAwake;
        internal static (int index, string name)? pendingLoad;
        internal static int frame;
        internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();

        /// <summary>What the scripts log goes here (the player's standard output).</summary>
        public static TextWriter Output = Console.Out;
        /// <summary>Calls on the Android activity: method, arguments; returns the answer to Call&lt;T&gt;.</summary>
        public static Func<string, object[], object> Android = (m, a) => null;
        /// <summary>Application.Quit.</summary>
        public static Action Quit = () => { };
        /// <summary>Frames per second of game time.</summary>
        public const float FrameTime = 1f / 30f;

        public static void RegisterScene(int index, string name, Action build) => scenes.Add((index, name, build));

        /// <summary>Builds a prefab (an asset, not in the scene) and registers it by name for asset bundles.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            buildingAsset = true;
            try
            {
                var go = new GameObject(name);
                build(go);
                prefabs[name] = go;
                return go;
            }
            finally { buildingAsset = false; }
        }

        /// <summary>Clears the world: every object, scene and prefab, and the engine's clocks and input.</summary>
        public static void Reset()
        {
            // What the last world held is gone: it equals null to any static still pointing at it.
            foreach (var go in objects.Concat(prefabs.Values).ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); destroyQueue.Clear(); scenes.Clear(); prefabs.Clear();
            pendingLoad = null; SceneManager.current = default;
            Time.timeScale = 1; Time.time = Time.unscaledTime = 0;
            Input.Reset();
        }

        public static void LoadScene(string name) { if (!Load(scenes.FindIndex(s => s.name == name))) Debug.LogError("Scene '" + name + "' couldn't be loaded"); }
        public static void LoadScene(int index) { if (!Load(scenes.FindIndex(s => s.index == index))) Debug.LogError("Scene with build index " + index + " couldn't be loaded"); }

        static bool Load(int i)
        {
            if (i < 0) return false;
            var scene = scenes[i];
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            destroyQueue.RemoveAll(d => d.obj.destroyed);
            SceneManager.current = new Scene { buildIndex = scene.index, name = scene.name };
            Output.WriteLine("scene: " + scene.name);
            deferAwake = true;
            int first = objects.Count;
            try { scene.build?.Invoke(); }
            finally { deferAwake = false; }
            foreach (var go in objects.Skip(first).Where(g => g.transform.parent == null).ToList())
                if (go.activeInHierarchy) ActivationChanged(go, true);
            return true;
        }

        /// <summary>Runs one frame of game time.</summary>
        public static void Frame()
        {
            frame++;
            Time.Advance(FrameTime);
            foreach (var mb in Behaviours())
                if (!mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            Physics.Step(Time.deltaTime);
            Input.MouseEvents();
            foreach (var mb in Behaviours()) if (mb.started) Call(mb, "Update", null);
            foreach (var mb in Behaviours(true).ToList())
            {
                foreach (var inv in mb.invokes.ToList())
                {
                    if (inv.at > Time.time || !mb.invokes.Contains(inv)) continue;
                    mb.invokes.Remove(inv);
                    if (inv.rate >= 0) mb.invokes.Add((inv.method, inv.at + Math.Max(inv.rate, 0.001f), inv.rate));
                    if (!mb.destroyed) Call(mb, inv.method, null);
                }
                foreach (var co in mb.coroutines.ToList())
                    if (mb.go.activeInHierarchy && co.frame != frame && (co.waitFor == null || !co.waitFor())) Step(co);
            }
            Animator.Tick();
            foreach (var mb in Behaviours()) if (mb.started) Call(mb, "LateUpdate", null);
            // Rendering: each enabled renderer in front of the main camera tells its object's scripts.
            var cam = Camera.main;
            if (cam != null)
                foreach (var r in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Renderer>()).Where(r => r.enabled).ToList())
                    if (cam.WorldToViewportPoint(r.transform.position) is var v && v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1)
                        foreach (var mb in r.gameObject.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList()) Call(mb, "OnWillRenderObject", null);
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
            asyncLoads.RemoveAll(op => op.isDone);
            if (pendingLoad is var (index, name))
            {
                pendingLoad = null;
                if (name != null) LoadScene(name); else LoadScene(index);
            }
        }

        /// <summary>Runs frames for that much game time (frames stop while time is scaled to 0 only in game time, so this counts real frames).</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Frame();
        }

        static IEnumerable<MonoBehaviour> Behaviours(bool includeDisabled = false) =>
            objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(m => !m.destroyed && m.awoken && (includeDisabled || m.enabled)).ToList();

        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => !g.destroyed);

        internal static void Added(Behaviour b)
        {
            if (b is MonoBehaviour mb && !buildingAsset && !deferAwake && mb.go.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
                if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null);
            }
        }

        /// <summary>Wakes a behaviour the scene builder needs awake before the rest of the scene
        /// (Unity's script execution order; e.g. the Vuforia factory starter before markers are made).</summary>
        public static void Wake(MonoBehaviour mb) { if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); } }

        internal static void ActivationChanged(GameObject go, bool now)
        {
            if (buildingAsset || deferAwake) return;
            foreach (var g in Subtree(go).ToList())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    if (now)
                    {
                        if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
                        if (mb.enabled && !mb.destroyed && g.activeInHierarchy) Call(mb, "OnEnable", null);
                    }
                    else
                    {
                        if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
                        mb.StopAllCoroutines();
                    }
                }
        }

        // The object and its descendants whose own active flags are on.
        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                if (c.gameObject.activeSelf)
                    foreach (var g in Subtree(c.gameObject)) yield return g;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActivationChanged(go, false);
                foreach (var c in go.transform.children.ToList()) DestroyNow(c.gameObject);
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (mb.awoken) Call(mb, "OnDestroy", null);
                foreach (var c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                prefabs.Remove(prefabs.FirstOrDefault(p => ReferenceEquals(p.Value, go)).Key ?? "");
                return;
            }
            if (obj is Component comp && comp.go != null)
            {
                if (comp is Transform) { DestroyNow(comp.go); return; }
                if (comp is MonoBehaviour mb && mb.awoken && comp.go.activeInHierarchy)
                {
                    if (mb.enabled) Call(mb, "OnDisable", null);
                    Call(mb, "OnDestroy", null);
                    mb.StopAllCoroutines();
                }
                comp.go.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a script's method by name, as Unity's messages do: private methods too, an
        /// IEnumerator one started as a coroutine, an exception logged and the loop going on.
        /// Returns whether the script has the method.</summary>
        public static bool Call(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    var pt = m.GetParameters()[0].ParameterType;
                    args = new[] { arg is string s && pt != typeof(string) && pt != typeof(object) ? (pt.IsEnum ? Enum.Parse(pt, s) : Convert.ChangeType(s, pt, System.Globalization.CultureInfo.InvariantCulture)) : arg };
                }
                var result = m.Invoke(mb, args);
                if (result is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (Exception ex) { LogException(ex); }
            return true;
        }

        internal static void LogException(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            var at = ex.StackTrace?.Split('\n').FirstOrDefault(l => !l.Contains("UnityEngine.") && !l.Contains("System."))?.Trim();
            Output.WriteLine(ex.GetType().Name + ": " + ex.Message + (at != null ? " " + at : ""));
        }

        internal static void Step(Coroutine co)
        {
            co.waitFor = null;
            co.frame = frame;
            while (!co.done)
            {
                if (co.stack.Count == 0 || co.owner.destroyed) { co.owner.StopCoroutine(co); co.done = true; return; }
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); co.owner.StopCoroutine(co); return; }
                if (!more) { co.stack.Pop(); continue; }
                switch (e.Current)
                {
                    case WaitForSeconds w:
                        float at = Time.time + w.seconds;
                        co.waitFor = () => Time.time < at;
                        return;
                    case Coroutine c: co.waitFor = () => !c.done; return;
                    case AsyncOperation a: co.waitFor = () => !a.isDone; return;
                    case CustomYieldInstruction y: co.waitFor = () => y.keepWaiting; return;
                    case IEnumerator inner: co.stack.Push(inner); continue;
                    default: return;
                }
            }
        }
    }
}
