// Stand-in for the Unity player loop: MonoBehaviour lifecycle, coroutines, simulated time, scene loading and
// UnitySendMessage delivery. The start (host/) drives it frame by frame; nothing here reads the wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableCalled, started;
        internal int order;

        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Player.StopCoroutines(this); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int readyFrame;
        internal float readyTime;
        internal bool endOfFrame;
        internal Coroutine child;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A yieldable that waits while keepWaiting is true (AsyncOperation and the like).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public static class Time
    {
        internal static float frameDelta = 1f / 30f;
        internal static bool inFixed;
        public static float time { get; internal set; }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Player
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Queue<string[]> messages = new Queue<string[]>();
        static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static int loading;
        static int nextOrder;
        static float fixedAccumulator;
        static int pendingScene = -1;
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static bool CreatingAssets;
        internal static int SceneHandle;

        static int pending;
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        static double nextFrameAt;

        // Wall-clock seconds a frame lasts at least (the phone runs in real time; tests may run faster).
        public static double RealTimeScale = 1.0;

        // The outside world (the device's plugins) announces an answer it is waiting for; a frame does not start
        // while one is outstanding, so an answer lands in the frame after its request, as on a quick network.
        public static void Pending(int delta) { System.Threading.Interlocked.Add(ref pending, delta); }

        public static bool QuitRequested { get; internal set; }
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Back to a new player: no scene, no objects, time zero (tests start each run with it).
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) Destroy(go, false);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); operations.Clear();
            lock (messages) messages.Clear();
            sceneBuilders.Clear();
            Time.time = 0; Time.frameCount = 0; Time.frameDelta = 1f / 30f; Time.fixedDeltaTime = 0.02f;
            fixedAccumulator = 0; pendingScene = -1; pending = 0; nextFrameAt = clock.Elapsed.TotalSeconds; loading = 0; CreatingAssets = false; SceneHandle = 0;
            QuitRequested = false; Exceptions.Clear();
            Application.targetFrameRate = -1;
            Input.Reset(); Resources.Reset(); PlayerPrefs.Reset(); Physics.Reset(); AndroidJavaObject.Reset();
        }

        public static void RegisterScene(int index, Action build) { sceneBuilders[index] = build; }

        // Queues a call as UnitySendMessage does; safe from any thread, delivered on the next frame.
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            lock (messages) messages.Enqueue(new[] { objectName, methodName, message ?? "" });
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime());
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static float FrameTime()
        {
            return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
        }

        public static void Frame()
        {
            Time.frameDelta = FrameTime();
            nextFrameAt = Math.Max(nextFrameAt + Time.frameDelta * RealTimeScale, clock.Elapsed.TotalSeconds - 0.5);
            double waitUntil = clock.Elapsed.TotalSeconds + 5;
            while (System.Threading.Volatile.Read(ref pending) > 0 && clock.Elapsed.TotalSeconds < waitUntil)
                System.Threading.Thread.Sleep(1);
            double rest = nextFrameAt - clock.Elapsed.TotalSeconds;
            if (rest > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(rest));
            Time.frameCount++;
            DeliverMessages();
            Time.time += Time.frameDelta;
            fixedAccumulator += Time.frameDelta;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                RunStarts();
                Time.inFixed = true;
                try
                {
                    foreach (MonoBehaviour b in Live()) Invoke(b, "FixedUpdate", null, false);
                    Physics.Step();
                }
                finally { Time.inFixed = false; }
            }
            RunStarts();
            foreach (MonoBehaviour b in Live()) Invoke(b, "Update", null, false);
            StepCoroutines(false);
            foreach (MonoBehaviour b in Live()) Invoke(b, "LateUpdate", null, false);
            StepCoroutines(true);
            foreach (AsyncOperation op in operations.ToArray()) op.Advance();
            ProcessDestroyQueue();
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                LoadNow(scene);
            }
        }

        // Only what had come when the frame began: the answers to a call made while delivering land in the next frame.
        static void DeliverMessages()
        {
            int count;
            lock (messages) count = messages.Count;
            for (; count > 0; count--)
            {
                string[] m;
                lock (messages) m = messages.Dequeue();
                GameObject target = GameObject.Find(m[0]);
                if (target == null) Debug.Log("SendMessage: no object " + m[0] + " for " + m[1]);
                else target.SendMessage(m[1], m[2]);
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.enableCalled && !b.destroyed && b.enabled && b.gameObject.Live) yield return b;
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.started || !b.enableCalled || b.destroyed || !b.enabled || !b.gameObject.Live) continue;
                    b.started = true;
                    any = true;
                    Invoke(b, "Start", null, false);
                }
            }
        }

        internal static IEnumerable<GameObject> AllLive()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in Tree(root))
                    if (go.Live) yield return go;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform c in root.transform.Children())
                foreach (GameObject g in Tree(c.gameObject)) yield return g;
        }

        // --- lifecycle ---

        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || c.gameObject.isAsset) return;
            b.order = nextOrder++;
            behaviours.Add(b);
            if (loading == 0 && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Invoke(b, "Awake", null, false);
            }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                Invoke(b, "OnEnable", null, false);
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            StopCoroutines(b);
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Invoke(b, "OnDisable", null, false);
        }

        internal static void Activate(GameObject go)
        {
            if (loading > 0) return;
            foreach (GameObject g in Tree(go))
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) Wake((MonoBehaviour)c);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Tree(go))
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour) Sleep((MonoBehaviour)c);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.gameObject.isAsset || loading > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else if (b.enableCalled) { b.enableCalled = false; Invoke(b, "OnDisable", null, false); }
        }

        // A copied tree becomes part of the scene: its scripts wake as Instantiate does.
        internal static void Spawn(GameObject clone)
        {
            foreach (GameObject g in Tree(clone))
            {
                g.isAsset = false;
                g.sceneHandle = SceneHandle;
            }
            roots.Add(clone);
            List<MonoBehaviour> added = new List<MonoBehaviour>();
            foreach (GameObject g in Tree(clone))
                foreach (Component c in g.components)
                    if (c is MonoBehaviour)
                    {
                        MonoBehaviour b = (MonoBehaviour)c;
                        b.order = nextOrder++;
                        behaviours.Add(b);
                        added.Add(b);
                    }
            if (loading > 0) return;
            foreach (MonoBehaviour b in added)
                if (b.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void QueueDestroy(Object o)
        {
            if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject) Destroy((GameObject)o, true);
                else if (o is Component) DestroyComponent((Component)o, true);
                else o.destroyed = true;
            }
        }

        static void Destroy(GameObject go, bool callbacks)
        {
            foreach (GameObject g in Tree(go))
                foreach (Component c in g.components.ToArray())
                    DestroyComponent(c, callbacks);
            foreach (GameObject g in Tree(go)) g.destroyed = true;
            Transform p = go.transform.parent;
            if (p != null) p.children.Remove(go.transform);
            roots.Remove(go);
        }

        static void DestroyComponent(Component c, bool callbacks)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !b.destroyed)
            {
                if (callbacks)
                {
                    Sleep(b);
                    if (b.awoken) Invoke(b, "OnDestroy", null, false);
                }
                StopCoroutines(b);
                behaviours.Remove(b);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        // --- scenes ---

        internal static void RequestScene(int index) { pendingScene = index; }

        internal static void LoadNow(int index)
        {
            foreach (GameObject go in roots.ToArray())
                if (!go.keepOnLoad) Destroy(go, true);
            SceneHandle++;
            Action build;
            if (!sceneBuilders.TryGetValue(index, out build))
                throw new InvalidOperationException("scene " + index + " is not registered");
            int firstBehaviour = behaviours.Count;
            loading++;
            try { build(); }
            finally { loading--; }
            foreach (MonoBehaviour b in behaviours.GetRange(firstBehaviour, behaviours.Count - firstBehaviour))
                if (b.gameObject.activeInHierarchy && !b.awoken) Wake(b);
        }

        // --- coroutines ---

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            c.readyFrame = Time.frameCount + 1;
            c.readyTime = 0;
            c.endOfFrame = false;
            c.child = null;
            if (y is WaitForSeconds)
            {
                c.readyTime = Time.time + ((WaitForSeconds)y).seconds;
                c.readyFrame = Time.frameCount;
            }
            else if (y is WaitForEndOfFrame) { c.endOfFrame = true; c.readyFrame = Time.frameCount; }
            else if (y is Coroutine) c.child = (Coroutine)y;
            else if (y is IEnumerator) c.child = StartCoroutine(c.owner, (IEnumerator)y);
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.endOfFrame != endOfFrame) continue;
                if (c.child != null ? !c.child.done : (Time.frameCount < c.readyFrame || Time.time + 1e-5f < c.readyTime)) continue;
                Step(c);
                if (c.done) coroutines.Remove(c);
            }
        }

        // --- calling scripts by name (private methods too), as the engine does ---

        internal static void Invoke(MonoBehaviour b, string method, object arg, bool withArg = true)
        {
            Type t = b.GetType();
            string key = t.FullName + ":" + method + ":" + withArg;
            MethodInfo m;
            if (!methodCache.TryGetValue(key, out m))
            {
                for (Type s = t; s != null && m == null; s = s.BaseType)
                    foreach (MethodInfo cand in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (cand.Name == method && cand.GetParameters().Length == (withArg ? 1 : 0)) { m = cand; break; }
                if (m == null && withArg)
                    for (Type s = t; s != null && m == null; s = s.BaseType)
                        foreach (MethodInfo cand in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (cand.Name == method && cand.GetParameters().Length == 0) { m = cand; break; }
                methodCache[key] = m;
            }
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }
    }

    // --- assets, scenes, settings ---

    public sealed class AsyncOperation : CustomYieldInstruction
    {
        internal int scene;
        float progressValue;
        public bool isDone { get; private set; }
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get { return isDone ? 1f : progressValue; } }
        public override bool keepWaiting { get { return !isDone; } }

        internal void Advance()
        {
            if (isDone) return;
            progressValue = Math.Min(0.9f, progressValue + 0.3f);
            if (progressValue >= 0.9f && allowSceneActivation)
            {
                isDone = true;
                Player.operations.Remove(this);
                Player.RequestScene(scene);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// In this stub, a build index with no builder registered through RegisterScene makes the
        /// following Frame throw InvalidOperationException, after the current scene's objects have
        /// already been destroyed; Unity instead logs an error and leaves the current scene loaded.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { Player.RequestScene(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneBuildIndex };
            Player.operations.Add(op);
            return op;
        }
    }
}
