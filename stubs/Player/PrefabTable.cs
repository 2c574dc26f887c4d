// The player's prefab table: what the Unity project's scenes and Resources prefabs would hold, built from the code's
// own enums and constants. Resources.Load asks it first; a name it lacks gives a GameObject holding the script of
// that name if src/ has one, else a blank placeholder. Missing art is a blank asset named after what was asked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace StandInPlayer
{
    public static partial class PrefabTable
    {
        /// <summary>The first scene (build index 0): Scene_Blank with its fade sprite, and AudioManager.</summary>
        public const string FIRST_SCENE = "Scene_Blank";

        private static readonly Dictionary<string, Func<GameObject>> sPrefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, Func<GameObject[]>> sScenes = new Dictionary<string, Func<GameObject[]>>();
        private static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
        private static readonly HashSet<string> sAudio = new HashSet<string>();

        static PrefabTable()
        {
            RegisterBoot();
            RegisterSchool();
            RegisterEquipment();
            RegisterGacha();
            RegisterMiniGame();
            RegisterMainGame();
            RegisterTournament();
            RegisterOnline();
            RegisterMatchSelect();
        }

        // each area's part of the table (PrefabTable.<Area>.cs)
        static partial void RegisterSchool();
        static partial void RegisterEquipment();
        static partial void RegisterGacha();
        static partial void RegisterMiniGame();
        static partial void RegisterMainGame();
        static partial void RegisterTournament();
        static partial void RegisterOnline();
        static partial void RegisterMatchSelect();

        /// <summary>Forgets the prefabs built so far (a new player starts from scratch).</summary>
        public static void Clear() { sCache.Clear(); }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + (IsAsset(type) || sAudio.Contains(path) ? "asset" : "prefab");
            if (!sCache.TryGetValue(key, out Object o) || !o)
            {
                if (sAudio.Contains(path)) o = Asset(typeof(AudioClip), path);
                else if (IsAsset(type)) o = Asset(type, path);
                else o = BuildPrefab(path);
                sCache[key] = o;
            }
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type))
                return g.GetComponent(type) ?? (type.IsAbstract ? null : g.AddComponent(type));
            return o;
        }

        private static bool IsAsset(Type t) { return t != typeof(Object) && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t); }

        private static Object Asset(Type type, string path)
        {
            Object a = (Object)Activator.CreateInstance(type, true);
            a.name = path.Substring(path.LastIndexOf('/') + 1);
            return a;
        }

        private static GameObject BuildPrefab(string path)
        {
            if (sPrefabs.TryGetValue(path, out Func<GameObject> build)) return build();
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Type script = typeof(SceneManager).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition);
            return script != null ? Prefab(name, script) : Prefab(name);
        }

        public static void BuildScene(string name)
        {
            if (sScenes.TryGetValue(name, out Func<GameObject[]> build)) Engine.LoadRoots(build());
            else Engine.Output("[Player] the player has no scene named " + name);
        }

        // ---------------- helpers for the tables ----------------
        /// <summary>An object outside the scene with these components (a prefab, or a scene object before the scene loads).</summary>
        private static GameObject Prefab(string name, params Type[] components)
        {
            GameObject g = Engine.CreatePrefab(name);
            foreach (Type t in components) g.AddComponent(t);
            return g;
        }

        private static T Root<T>(string name) where T : Component { return Prefab(name, typeof(T)).GetComponent<T>(); }

        private static T Child<T>(Component parent, string name) where T : Component
        {
            GameObject g = Engine.CreatePrefab(name);
            g.transform.SetParent(parent.transform, false);
            return typeof(T) == typeof(Transform) ? (T)(object)g.transform : g.AddComponent<T>();
        }

        private static void Set(object target, string field, object value) { SceneData.Set(target, field, value); }

        /// <summary>The names of an enum's values up to (not including) MAX_NUM/MAX.</summary>
        private static List<string> Names<TEnum>() where TEnum : struct, Enum
        {
            return Enum.GetNames(typeof(TEnum)).TakeWhile(n => n != "MAX_NUM" && n != "MAX").ToList();
        }
    }
}
