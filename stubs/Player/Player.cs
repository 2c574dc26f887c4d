// The console player's engine side: one Player runs the game from its first scene and executes script commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

namespace StandInPlayer
{
    public sealed class Player
    {
        private readonly Action<string> mOutput;
        private string mUnityScene = "";
        private SceneManager.SceneType? mGameScene;

        public bool Quitted { get; private set; }

        public Player(string dataDir, int? seed, bool offline, Action<string> output)
        {
            mOutput = output;
            Engine.Reset();
            Engine.Output = output;
            Application.persistentDataPath = dataDir;
            StaticFields.Restart();
            Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            // Unity seeds Random by itself when the player starts; here a given seed makes a run
            // repeatable, and without one the tick count seeds it.
            UnityEngine.Random.InitState(seed ?? Environment.TickCount);
            Time.timeScale = 1f;
            PrefabTable.Clear();
            Engine.SceneBuilder = PrefabTable.BuildScene;
            Engine.ResourceProvider = PrefabTable.Load;
        }

        /// <summary>Builds the first scene (Scene_Blank and AudioManager), as the Unity player opens build index 0.</summary>
        public void Boot()
        {
            Engine.DoLoadScene(PrefabTable.FIRST_SCENE);
            ReportScene();
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n && !Quitted; i++)
            {
                Engine.Frame();
                ReportScene();
                if (Application.QuitRequested) { mOutput("[Player] the game quit"); Quit(); }
            }
        }

        public void Seconds(float s) { Frames((int)Math.Ceiling(s / Engine.STEP - 1e-4)); }

        public void Quit()
        {
            if (Quitted) return;
            Quitted = true;
            // Unity saves PlayerPrefs itself when the application quits; this player saves them
            // here, and only on the first Quit, because Quitted returns early after that.
            PlayerPrefs.Save();
        }

        private void ReportScene()
        {
            if (Engine.ActiveSceneName != mUnityScene)
            {
                mUnityScene = Engine.ActiveSceneName;
                mOutput("[Scene] loaded " + mUnityScene);
            }
            SceneManager sm = SceneManager.Instance;
            if (sm != null && SceneData.Get(sm, "mSceneObject") != null)
            {
                SceneManager.SceneType now = sm.GetNowScene();
                if (now != mGameScene) { mGameScene = now; mOutput("[Scene] " + now); }
            }
        }

        /// <summary>Executes one script line; false after `quit` or when the game quit.</summary>
        public bool Execute(string line)
        {
            List<string> words = Tokenize(line);
            if (words.Count == 0 || words[0].StartsWith("#")) return !Quitted;
            string cmd = words[0];
            List<string> args = words.Skip(1).ToList();
            switch (cmd)
            {
                case "frames": Frames(int.Parse(args[0])); break;
                case "seconds": Seconds(float.Parse(args[0], CultureInfo.InvariantCulture)); break;
                case "call": Call(args[0], args.Skip(1).ToList()); break;
                case "tap": Touch(args[0], Vector2.zero); break;
                case "drag": Touch(args[0], new Vector2(ParseFloat(args[1]), ParseFloat(args[2]))); break;
                case "touch":
                    Touch(null, new Vector2(ParseFloat(args[0]), ParseFloat(args[1])),
                        args.Count > 3 ? new Vector2(ParseFloat(args[2]), ParseFloat(args[3])) : Vector2.zero);
                    break;
                case "key":
                    PlayerInput.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0]));
                    Frames(1);
                    break;
                case "type":
                    if (!PlayerKeyboard.Type(args[0], args.Count < 2)) mOutput("[Player] no open keyboard");
                    Frames(1);
                    break;
                case "trigger":
                case "collide":
                    Physics(cmd == "trigger", args);
                    break;
                case "dump": mOutput(Dumper.Dump(args.Count > 0 ? args[0] : null)); break;
                case "prefs":
                    foreach (var kv in PlayerPrefs.Entries().OrderBy(k => k.Key, StringComparer.Ordinal)) mOutput(kv.Key + " = " + kv.Value);
                    break;
                case "quit": Quit(); return false;
                default: mOutput("[Player] unknown command: " + line); break;
            }
            return !Quitted;
        }

        private static float ParseFloat(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        private static List<string> Tokenize(string line)
        {
            var words = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i])) { i++; continue; }
                if (line[i] == '"')
                {
                    int end = line.IndexOf('"', i + 1);
                    if (end < 0) end = line.Length;
                    words.Add(line.Substring(i + 1, end - i - 1));
                    i = end + 1;
                    continue;
                }
                int j = i;
                while (j < line.Length && !char.IsWhiteSpace(line[j])) j++;
                words.Add(line.Substring(i, j - i));
                i = j;
            }
            return words;
        }

        /// <summary>Finds an object by name, or by path a/b from a root (none there: null): the active ones first, then the inactive.</summary>
        public static GameObject FindObject(string name)
        {
            // Unity's GameObject.Find returns only active objects, so the steps below also reach
            // inactive ones. An "a/b" path goes through Transform.Find from the first root named
            // "a". A bare name is searched among every root's descendants, inactive ones included,
            // in hierarchy order.
            GameObject g = GameObject.Find(name);
            if (g != null) return g;
            int slash = name.IndexOf('/');
            if (slash >= 0) return Engine.RootObjects.FirstOrDefault(r => r.name == name.Remove(slash))?.transform.Find(name.Substring(slash + 1))?.gameObject;
            return Engine.RootObjects.SelectMany(r => r.GetComponentsInChildren<Transform>(true))
                .Select(t => t.gameObject).FirstOrDefault(o => o.name == name);
        }

        /// <summary>tap / drag: the finger goes down on the object this frame, moves (drag), and goes up the next frame.</summary>
        private void Touch(string name, Vector2 delta)
        {
            GameObject target = FindObject(name);
            if (target == null) { mOutput("[Player] no object named " + name); return; }
            Touch(target, ScreenPointOf(target), delta);
        }

        /// <summary>touch / tap / drag: the finger at that screen point, on the object (null: on no collider).</summary>
        private void Touch(GameObject target, Vector2 pos, Vector2 delta)
        {
            // In Unity a touch is reported on every frame it lasts, and it is Stationary when it
            // does not move. Here each phase takes exactly one frame: Began, then Moved only for a
            // nonzero delta, then Ended, after which the touch is cleared. A tap therefore spans
            // two frames and a drag three.
            PlayerInput.SetTouch(target, pos, TouchPhase.Began);
            Frames(1);
            if (delta != Vector2.zero)
            {
                pos += delta;
                PlayerInput.SetTouch(target, pos, TouchPhase.Moved);
                Frames(1);
            }
            PlayerInput.SetTouch(target, pos, TouchPhase.Ended);
            Frames(1);
            PlayerInput.ClearTouch();
        }

        /// <summary>Where the object is on the screen, through the camera that shows it (the main camera).</summary>
        private static Vector2 ScreenPointOf(GameObject target)
        {
            Camera cam = Camera.main;
            if (cam == null) return new Vector2(Screen.width / 2f, Screen.height / 2f);
            return cam.WorldToScreenPoint(target.transform.position);
        }

        private void Physics(bool trigger, List<string> args)
        {
            GameObject target = FindObject(args[0]);
            if (target == null) { mOutput("[Player] no object named " + args[0]); return; }
            PhysicsEvents.Raise(target, args[1], !trigger, args.Count > 2 ? args[2] : "Enter");
            Frames(1);
        }

        // ---------------- call Type.Method args ----------------
        private void Call(string target, List<string> args)
        {
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), method = target.Substring(dot + 1), objectName = null;
            // Type#N / Type@Name#N: the N-th (from 0, in hierarchy order) of those components, e.g. one of nine plates cloned from one prefab
            int nth = 0, hash = typeName.LastIndexOf('#');
            if (hash >= 0) { nth = int.Parse(typeName.Substring(hash + 1)); typeName = typeName.Substring(0, hash); }
            int at = typeName.IndexOf('@');
            if (at >= 0) { objectName = typeName.Substring(at + 1); typeName = typeName.Substring(0, at); }
            Type type = FindType(typeName);
            if (type == null) { mOutput("[Player] no type " + typeName); return; }
            // the first method of that name whose parameters take the arguments
            MethodInfo mi = null;
            object[] values = null;
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == method && ParamsFit(m, args.Count)).OrderBy(m => m.GetParameters().Length))
            {
                ParameterInfo[] ps = m.GetParameters();
                try { values = ps.Select((p, i) => i < args.Count ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray(); }
                catch (Exception) { continue; }
                mi = m;
                break;
            }
            if (mi == null) { mOutput("[Player] no method " + typeName + "." + method + " taking " + string.Join(" ", args)); return; }
            object instance = null;
            if (!mi.IsStatic)
            {
                instance = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>()
                    .Where(c => objectName == null || c.gameObject.name == objectName).Skip(nth).FirstOrDefault();
                if (instance == null) { mOutput("[Player] no active " + typeName + (objectName != null ? " on " + objectName : "")); return; }
            }
            try
            {
                object r = mi.Invoke(instance, values);
                if (r is System.Collections.IEnumerator e && instance is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        private static bool ParamsFit(MethodInfo m, int count)
        {
            ParameterInfo[] ps = m.GetParameters();
            return count <= ps.Length && ps.Skip(count).All(p => p.HasDefaultValue);
        }

        private static Type FindType(string name)
        {
            foreach (Assembly a in new[] { typeof(SceneManager).Assembly, typeof(GameObject).Assembly })
            {
                Type t = a.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
                if (t != null) return t;
            }
            return null;
        }

        private static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t == typeof(float)) return ParseFloat(s);
            if (t == typeof(double)) return double.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(int)) return int.Parse(s);
            if (t == typeof(long)) return long.Parse(s);
            if (typeof(GameObject) == t) return FindObject(s);
            if (typeof(Component).IsAssignableFrom(t)) return FindObject(s)?.GetComponent(t);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }
    }
}
