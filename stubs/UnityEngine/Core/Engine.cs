// Stand-in for Unity's player loop and scene manager (Unity engine, not available here): UnityStandIn.Engine is the host's and tests' handle; also Time and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        public static Func<string, IEnumerable<GameObject>> SceneRoots;
        public static Dictionary<string, AssetPart[]> Assets;   // what absent prefabs hold (the host's asset table)
        public static float FrameTime = 1f / 30f;
        public static string ActiveScene { get; private set; } = "";
        public static readonly List<string> OpenedUrls = new List<string>();   // Application.OpenURL, in order

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, AsyncOperation>> sceneLoads = new List<KeyValuePair<string, AsyncOperation>>();
        static float fixedClock;

        public static IEnumerable<GameObject> Roots { get { return roots.Where(r => !r.destroyed).ToArray(); } }
        public static void PressKey(KeyCode key) { keysPending.Add(key); }
        public static GameObject Placeholder(string name) { return Placeholders.Make(name); }
        public static void SetPaths(string persistent, string streaming, string cache) { Application.SetPaths(persistent, streaming, cache); }
        // Frames keep pace with the wall clock when set (the host, as on a device), so network replies and
        // other outside work arrive within the game time they take.
        public static bool RealTime;
        public static void Run(float seconds)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 1; i <= n; i++)
            {
                Frame();
                int ahead = (int)(i * FrameTime * 1000 - clock.ElapsedMilliseconds);
                if (RealTime && ahead > 0) System.Threading.Thread.Sleep(ahead);
            }
        }

        internal static List<GameObject> AllLive()
        {
            var l = new List<GameObject>();
            foreach (var r in roots.ToArray()) if (!r.destroyed) Lifecycle.Tree(r, l);
            return l;
        }

        public static void Frame()
        {
            Time.Advance(FrameTime);
            keysUp.Clear(); keysUp.UnionWith(keysDown); keysDown.Clear(); keysDown.UnionWith(keysPending); keysPending.Clear();
            var later = nextFrame.ToArray(); nextFrame.Clear();
            foreach (var a in later) Guard(a);

            fixedClock += Time.deltaTime;
            // FixedUpdate catches up at most five steps per frame here and carries any remainder
            // forward, whereas Unity limits catch-up through Time.maximumDeltaTime; with the
            // default 1/30 s frame and 0.02 s step, three frames add 0.1 s and run five steps in a
            // 1, 2, 2 pattern.
            for (int i = 0; fixedClock >= Time.fixedDeltaTime && i < 5; i++)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.InFixed(() => Each("FixedUpdate"));
            }
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = behaviours.Where(b => !b.started && !b.destroyed && b.isActiveAndEnabled).ToArray();
                if (pending.Length == 0) break;
                foreach (var b in pending)
                {
                    if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    if (Lifecycle.Call(b, "Start") is IEnumerator e && b is MonoBehaviour m) m.StartCoroutine(e);
                }
            }
            Each("Update");
            Coroutine.Tick(false);
            InvokeTimer.Tick();
            if (sceneLoads.Count > 0)
            {
                var op = sceneLoads[0].Value;
                // Only the first queued load advances, by 0.3 per frame, so an allowed load reads
                // 0.3, 0.6, then 0.9 and swaps scenes at the end of its third frame, while later
                // loads wait behind it; in Unity, progress follows the actual loading work instead
                // of a fixed frame count.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
            }
            Each("LateUpdate");
            Coroutine.Tick(true);

            for (int i = timedDestroys.Count - 1; i >= 0; i--)
                if (timedDestroys[i].Value <= Time.time) { destroyQueue.Add(timedDestroys[i].Key); timedDestroys.RemoveAt(i); }
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o) DestroyNow(o);
            }
            if (sceneLoads.Count > 0 && sceneLoads[0].Value.progress >= 0.9f && sceneLoads[0].Value.allowSceneActivation)
            {
                var load = sceneLoads[0];
                sceneLoads.RemoveAt(0);
                LoadScene(load.Key);
                load.Value.progress = 1f;
                load.Value.isDone = true;
            }
        }

        static void Each(string method)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled && Lifecycle.Find(b.GetType(), method, -1) != null)
                    Lifecycle.Call(b, method);
        }
        internal static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        public static void LoadScene(string name)
        {
            foreach (var go in roots.ToArray()) if (!go.keep) DestroyNow(go);
            ActiveScene = name;
            var got = SceneRoots?.Invoke(name);
            if (got == null) return;
            foreach (var go in got.ToList())
            {
                if (!go) continue;
                if (go.transform.parent != null) go.transform.SetParent(null, true);
                if (!go.world) { go.world = true; roots.Add(go); if (go.Live) Lifecycle.Propagate(go, true); }
            }
        }
        internal static AsyncOperation QueueLoad(string name)
        {
            var op = new AsyncOperation();
            sceneLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        internal static void QueueDestroy(Object o, float t)
        {
            if (t <= 0f) destroyQueue.Add(o);
            else timedDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                if (go.Live) Lifecycle.Propagate(go, false);
                var tree = Lifecycle.Tree(go);
                foreach (var g in tree) foreach (var c in g.components.ToArray()) if (!(c is Transform)) DestroyComponent(c, false);
                var p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform); else roots.Remove(go);
                foreach (var g in tree) { g.destroyed = true; g.transform.destroyed = true; }
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            else if (o is Component c) DestroyComponent(c, true);
            else o.destroyed = true;
        }
        static void DestroyComponent(Component c, bool disable)
        {
            if (c is Behaviour b)
            {
                if (disable && b.enabledCalled) { b.enabledCalled = false; Lifecycle.Call(b, "OnDisable"); }
                if (b.awoken) Lifecycle.Call(b, "OnDestroy");
                behaviours.Remove(b);
                if (b is MonoBehaviour m) { m.StopAllCoroutines(); InvokeTimer.Cancel(m, null); }
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var go = Placeholders.CloneTree(src, map);
            go.name = src.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) Placeholders.CopyFields(sc, kv.Value, map);
            var t = go.transform;
            if (parent != null)
            {
                t.ParentRaw = parent;
                parent.children.Add(t);
                if (worldStays) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            }
            else { go.world = true; roots.Add(go); }
            if (pos.HasValue) t.position = pos.Value;
            if (rot.HasValue) t.rotation = rot.Value;
            if (go.Live) Lifecycle.Propagate(go, true);
            return original is Component oc ? map[oc] : go;
        }

        public static void Reset()
        {
            foreach (var go in roots.ToArray()) DestroyNow(go);
            roots.Clear(); behaviours.Clear(); nextFrame.Clear(); destroyQueue.Clear(); timedDestroys.Clear(); sceneLoads.Clear();
            keysDown.Clear(); keysUp.Clear(); keysPending.Clear(); OpenedUrls.Clear();
            Coroutine.Clear(); InvokeTimer.Clear(); Placeholders.Clear();
            ActiveScene = "";
            fixedClock = 0f;
            Time.Reset();
        }
    }
}

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Unlike Unity, where this is wall-clock time since startup, here it is the sum of
        /// FrameTime steps, so it ignores timeScale but not how long a frame really takes.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            unscaledTime += dt;
            time += deltaTime;
        }
        internal static void InFixed(Action a) { var d = deltaTime; deltaTime = fixedDeltaTime; try { a(); } finally { deltaTime = d; } }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; frameCount = 0; scale = 1f; fixedDeltaTime = 0.02f; }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        float prog;
        internal Fetch fetch;   // set when a network request backs the operation
        public bool isDone { get { return done || fetch != null && fetch.done; } internal set { done = value; } }
        /// <summary>
        /// A request-backed operation reports 0 until its fetch is done and then 1, with no values
        /// in between, unlike Unity's web request operations, whose progress rises as data arrives.
        /// </summary>
        public float progress { get { return fetch != null ? (fetch.done ? 1f : 0f) : prog; } internal set { prog = value; } }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { return UnityStandIn.Engine.QueueLoad(sceneName); }
    }
}
