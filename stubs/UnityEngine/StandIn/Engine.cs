// Stand-in for the Unity engine's player loop: scene roots, the lifecycle in Unity's order, Invoke, Destroy at the
// end of the frame, scene loads. The console player (stubs/Player) drives it one fixed step at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        internal sealed class InvokeEntry { public string method; public float due; }

        private static readonly List<GameObject> sRoots = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
        private static string sPendingScene;
        private static float sFixedAccumulator;

        /// <summary>Seconds of one frame (and of one physics step).</summary>
        public const float STEP = 0.02f;
        /// <summary>Where Debug.Log and the engine's messages go.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Builds a scene by name when a script loads one (the player's table).</summary>
        public static Action<string> SceneBuilder;
        /// <summary>The player's prefab table: Resources.Load asks it first.</summary>
        public static Func<string, Type, Object> ResourceProvider;
        /// <summary>Physics step hooks (Rigidbody motion), run once per fixed step.</summary>
        public static event Action PhysicsStep;
        public static string ActiveSceneName { get; private set; } = "";
        private static readonly List<Action> sPosted = new List<Action>();

        /// <summary>Runs an action on the main loop at the start of the next frame (an SDK's callbacks come this way).</summary>
        public static void Post(Action action) { sPosted.Add(action); }

        /// <summary>Forgets every object and timer: a fresh start for the player or a test.</summary>
        public static void Reset()
        {
            foreach (GameObject r in sRoots) foreach (GameObject g in AllDescendants(r)) { g.mDestroyed = true; foreach (Component c in g.mComponents) c.mDestroyed = true; }
            sRoots.Clear(); sDestroyQueue.Clear(); sPosted.Clear(); sPendingScene = null; sFixedAccumulator = 0f;
            Coroutines.Clear();
            Time.Reset();
            Input.Reset();
            TouchScreenKeyboard.sOpen = null;
            PlayerPrefs.Reset();
            Application.Reset();
            PhysicsStep = null;
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            ActiveSceneName = "";
        }

        internal static void AddRoot(GameObject g) { if (!sRoots.Contains(g)) sRoots.Add(g); }
        internal static void RemoveRoot(GameObject g) { sRoots.Remove(g); }
        internal static IEnumerable<GameObject> Roots() { return sRoots.ToArray(); }
        public static IReadOnlyList<GameObject> RootObjects { get { return sRoots.ToArray(); } }

        /// <summary>A GameObject outside the scene: a prefab that Resources.Load hands out and Instantiate copies.</summary>
        public static GameObject CreatePrefab(string name) { return new GameObject(name, false); }

        internal static Component CreateComponent(Type type)
        {
            return (Component)Activator.CreateInstance(type, true);
        }

        // ---------------- lifecycle ----------------
        private static IEnumerable<MonoBehaviour> Scripts(GameObject g)
        {
            return g.mComponents.OfType<MonoBehaviour>().Where(m => !m.mDestroyed).ToArray();
        }

        /// <summary>Puts prefab-built roots into the scene: every field filled first, then Awake/OnEnable for each.</summary>
        public static void LoadRoots(params GameObject[] roots)
        {
            foreach (GameObject r in roots) { MarkInScene(r, null); if (r.transform.parent == null) AddRoot(r); }
            FillAll(roots);
            Activate(roots.SelectMany(r => r.Descendants(false)).ToList());
        }

        internal static void EnterScene(GameObject root)
        {
            MarkInScene(root, root);
            if (root.transform.parent == null) AddRoot(root);
            FillAll(new[] { root });
            Activate(root.Descendants(false).ToList());
        }

        /// <summary>Every script that enters the scene, active or not, gets its serialized fields (as a scene holds them).</summary>
        private static void FillAll(IEnumerable<GameObject> roots)
        {
            foreach (GameObject g in roots.SelectMany(r => r.Descendants(true)).ToList())
                foreach (MonoBehaviour m in Scripts(g)) SceneData.Fill(m);
        }

        private static void MarkInScene(GameObject g, GameObject batchRoot)
        {
            g.mInScene = true;
            g.mBatchRoot = batchRoot;
            foreach (Transform c in g.transform.mChildren) MarkInScene(c.gameObject, batchRoot);
        }

        /// <summary>Objects that have just become active in the scene: fields filled, then Awake and OnEnable.</summary>
        private static void Activate(List<GameObject> objects)
        {
            foreach (GameObject g in objects)
                foreach (MonoBehaviour m in Scripts(g)) SceneData.Fill(m);
            foreach (GameObject g in objects)
                foreach (MonoBehaviour m in Scripts(g))
                {
                    if (m.mDestroyed || !g.activeInHierarchy) continue;
                    if (!m.mAwoken) { m.mAwoken = true; Messages.Lifecycle(m, "Awake"); }
                    if (m.mEnabled && !m.mOnEnableCalled && g.activeInHierarchy) { m.mOnEnableCalled = true; Messages.Lifecycle(m, "OnEnable"); }
                }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour f) SceneData.Fill(f);
            if (c is MonoBehaviour m && c.gameObject.activeInHierarchy)
            {
                m.mAwoken = true;
                Messages.Lifecycle(m, "Awake");
                if (m.mEnabled && !m.mDestroyed && m.gameObject.activeInHierarchy) { m.mOnEnableCalled = true; Messages.Lifecycle(m, "OnEnable"); }
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject g, bool active)
        {
            if (active) { Activate(g.Descendants(false).ToList()); return; }
            foreach (GameObject d in ActiveChain(g).ToList()) Deactivate(d);
        }

        private static IEnumerable<GameObject> ActiveChain(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.mChildren.ToArray())
                if (c.gameObject.mActiveSelf) foreach (GameObject d in ActiveChain(c.gameObject)) yield return d;
        }

        private static IEnumerable<GameObject> AllDescendants(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.mChildren.ToArray())
                foreach (GameObject d in AllDescendants(c.gameObject)) yield return d;
        }

        private static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour m in Scripts(g))
            {
                Coroutines.Stop(m, c => true);
                if (m.mOnEnableCalled) { m.mOnEnableCalled = false; Messages.Lifecycle(m, "OnDisable"); }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour m) || !m.gameObject.activeInHierarchy) return;
            if (m.mEnabled)
            {
                if (!m.mAwoken) { m.mAwoken = true; Messages.Lifecycle(m, "Awake"); }
                if (!m.mOnEnableCalled) { m.mOnEnableCalled = true; Messages.Lifecycle(m, "OnEnable"); }
            }
            else if (m.mOnEnableCalled) { m.mOnEnableCalled = false; Messages.Lifecycle(m, "OnDisable"); }
        }

        // ---------------- destroy ----------------
        internal static void ScheduleDestroy(Object obj, float t) { sDestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        /// <summary>
        /// A Transform passed here destroys its whole GameObject. Unity's Destroy refuses a
        /// Transform with an error and tells the caller to destroy the GameObject instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.mDestroyed) return;
            if (obj is GameObject g)
            {
                foreach (GameObject d in AllDescendants(g).Reverse().ToList())
                {
                    foreach (Component c in d.mComponents.ToArray()) DestroyComponent(c);
                    d.mDestroyed = true;
                }
                if (g.transform.mParent != null) g.transform.mParent.mChildren.Remove(g.transform);
                RemoveRoot(g);
            }
            else if (obj is Transform) { DestroyNow(((Transform)obj).gameObject); }
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.mComponents.Remove(c); }
            else obj.mDestroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.mDestroyed) return;
            if (c is MonoBehaviour m)
            {
                Coroutines.Stop(m, x => true);
                m.mInvokes.Clear();
                if (m.mOnEnableCalled) { m.mOnEnableCalled = false; Messages.Lifecycle(m, "OnDisable"); }
                if (m.mAwoken) Messages.Lifecycle(m, "OnDestroy");
            }
            c.mDestroyed = true;
        }

        // ---------------- Invoke ----------------
        internal static void AddInvoke(MonoBehaviour m, string method, float time)
        {
            m.mInvokes.Add(new InvokeEntry { method = method, due = Time.time + time });
        }

        private static void RunInvokes(List<MonoBehaviour> scripts)
        {
            foreach (MonoBehaviour m in scripts)
            {
                foreach (InvokeEntry e in m.mInvokes.ToArray())
                {
                    if (m.mDestroyed || e.due > Time.time + 1e-5f || !m.mInvokes.Contains(e)) continue;
                    m.mInvokes.Remove(e);
                    Messages.Call(m, e.method, null, false);
                }
            }
        }

        // ---------------- scenes ----------------
        public static void LoadScene(string name) { sPendingScene = name; }

        /// <summary>Loads a scene at once (the player opens its first scene this way).</summary>
        public static void DoLoadScene(string name)
        {
            foreach (GameObject r in sRoots.ToArray()) if (!r.mDontDestroy) DestroyNow(r);
            ActiveSceneName = name;
            if (SceneBuilder != null) SceneBuilder(name);
            else Output("[Engine] no builder for scene " + name);
        }

        // ---------------- find ----------------
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject r in sRoots.ToArray())
                foreach (GameObject g in r.Descendants(includeInactive))
                {
                    if (type.IsInstanceOfType(g)) yield return g;
                    foreach (Component c in g.mComponents.ToArray())
                        if (!c.mDestroyed && type.IsInstanceOfType(c)) yield return c;
                }
        }

        private static List<MonoBehaviour> LiveScripts()
        {
            return sRoots.ToArray().SelectMany(r => r.Descendants(false)).SelectMany(Scripts).ToList();
        }

        private static List<MonoBehaviour> AllScripts()
        {
            return sRoots.ToArray().SelectMany(r => r.Descendants(true)).SelectMany(Scripts).ToList();
        }

        // ---------------- the frame ----------------
        /// <summary>Runs one frame: Start, FixedUpdate and physics, Update, Invoke, coroutines, LateUpdate, end of frame, Destroy.</summary>
        public static void Frame()
        {
            Time.BeginFrame(STEP);
            foreach (Action a in sPosted.ToArray())
            {
                sPosted.Remove(a);
                try { a(); } catch (Exception e) { ReportException(e); }
            }

            RunStarts();
            sFixedAccumulator += Time.deltaTime;
            while (sFixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
            {
                sFixedAccumulator -= Time.fixedDeltaTime;
                Time.sInFixed = true;
                foreach (MonoBehaviour m in LiveScripts()) if (m.mStarted && m.isActiveAndEnabled && !m.mDestroyed) Messages.Lifecycle(m, "FixedUpdate");
                PhysicsStep?.Invoke();
                Time.sInFixed = false;
            }

            RunStarts();
            foreach (MonoBehaviour m in LiveScripts()) if (m.mStarted && m.isActiveAndEnabled && !m.mDestroyed) Messages.Lifecycle(m, "Update");
            RunInvokes(AllScripts());
            Coroutines.Resume(Coroutines.Phase.Update);
            foreach (MonoBehaviour m in LiveScripts()) if (m.mStarted && m.isActiveAndEnabled && !m.mDestroyed) Messages.Lifecycle(m, "LateUpdate");
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);

            foreach (var kv in sDestroyQueue.ToArray())
                if (kv.Value <= Time.time + 1e-5f) { sDestroyQueue.Remove(kv); DestroyNow(kv.Key); }
            if (sPendingScene != null) { string s = sPendingScene; sPendingScene = null; DoLoadScene(s); }
            Input.EndFrame();
        }

        private static void RunStarts()
        {
            // Start runs in at most eight rounds per call, each round picking up scripts that
            // earlier Starts added. A chain deeper than that waits for the next RunStarts, whereas
            // Unity sets no such depth limit.
            for (int pass = 0; pass < 8; pass++)
            {
                var pending = LiveScripts().Where(m => !m.mStarted && m.mAwoken && m.isActiveAndEnabled).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour m in pending)
                {
                    if (m.mStarted || m.mDestroyed || !m.isActiveAndEnabled) continue;
                    m.mStarted = true;
                    Messages.Lifecycle(m, "Start");
                }
            }
        }

        /// <summary>Prints an exception thrown by a script, with its stack, and goes on (as Unity does).</summary>
        internal static void ReportException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Output(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
