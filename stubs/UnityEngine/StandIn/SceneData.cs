// Stand-in for what a Unity scene or prefab would have held in a script's serialized fields: as Unity does, unset arrays
// and lists become empty, strings "", [Serializable] classes new objects; an unset reference to a scene script links to
// the one already in the loaded scene, any other unset Unity object gets a blank placeholder named after the field (a
// child object holding a component of the field's type, or a blank asset). Values a job needs that only the scene held
// (array lengths the code indexes, which singletons a prefab holds) are set by the player's prefab table, no more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class SceneData
    {
        private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> sSerialized = new Dictionary<Type, FieldInfo[]>();
        internal static readonly Assembly StubAssembly = typeof(Object).Assembly;

        /// <summary>True for a type of the game's own scripts (not the engine or an outside library's stand-in).</summary>
        internal static bool IsProjectType(Type t) { return t.Assembly != StubAssembly && !t.Assembly.FullName.StartsWith("System"); }

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, const, readonly or [NonSerialized].</summary>
        public static FieldInfo[] SerializedFields(Type type)
        {
            if (sSerialized.TryGetValue(type, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(FIELDS))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsLiteral
                        && !f.IsNotSerialized && IsSerializable(f.FieldType))
                        list.Add(f);
            fs = list.ToArray();
            sSerialized[type] = fs;
            return fs;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine")) return true;
            if (t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>Fills the unset serialized fields of a script that enters the scene.</summary>
        internal static void Fill(MonoBehaviour m)
        {
            if (m.mFilled || !IsProjectType(m.GetType())) return;
            m.mFilled = true;
            FillObject(m, m.gameObject, 0);
        }

        private static void FillObject(object target, GameObject owner, int depth)
        {
            if (depth > 6) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                object v = f.GetValue(target);
                Type ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (ReferenceEquals(v, null)) f.SetValue(target, MakeReference(owner, f.Name, ft));
                }
                else if (v != null) { if (IsPlainSerializableClass(ft)) FillObject(v, owner, depth + 1); }
                else if (ft == typeof(string)) f.SetValue(target, "");
                else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType) f.SetValue(target, Activator.CreateInstance(ft));
                else if (IsPlainSerializableClass(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                {
                    object o = Activator.CreateInstance(ft);
                    f.SetValue(target, o);
                    FillObject(o, owner, depth + 1);
                }
            }
        }

        private static bool IsPlainSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && t != typeof(string) && !t.IsArray && !t.IsGenericType;
        }

        /// <summary>What an unset reference of that type points at: the scene's script, or a blank placeholder.</summary>
        private static object MakeReference(GameObject owner, string fieldName, Type ft)
        {
            if (ft == typeof(Object)) return null;
            if (typeof(Component).IsAssignableFrom(ft) && IsProjectType(ft) && !IsPart(ft))
            {
                // the scene's object: first in the prefab the owner came with, else among the active objects
                GameObject scope = owner.mBatchRoot;
                Object found = scope == null || scope.mDestroyed ? null
                    : scope.GetComponentsInChildren<Component>(true).FirstOrDefault(c => c.GetType() == ft);
                if (found == null) found = Engine.FindObjects(ft, false).FirstOrDefault(c => c.GetType() == ft);
                if (found != null) return found;
            }
            if (ft == typeof(GameObject)) return Placeholder(owner, fieldName);
            if (typeof(Transform).IsAssignableFrom(ft))
            {
                GameObject g = Placeholder(owner, fieldName);
                return ft == typeof(Transform) ? g.transform : g.AddComponent(ft);
            }
            if (typeof(Component).IsAssignableFrom(ft))
            {
                Type concrete = ConcreteComponent(ft);
                if (concrete == null) return null;
                return Placeholder(owner, fieldName).AddComponent(concrete);
            }
            Type asset = ft.IsAbstract ? StubAssembly.GetTypes().FirstOrDefault(t => ft.IsAssignableFrom(t) && !t.IsAbstract) : ft;
            if (asset == null || asset.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            Object a = (Object)Activator.CreateInstance(asset, true);
            a.name = fieldName;
            return a;
        }

        private static readonly Dictionary<Type, bool> sPart = new Dictionary<Type, bool>();

        /// <summary>A script the game uses as a part of many objects (some script holds two fields of it, or an array
        /// or list of it): each field has its own, so an unset one gets its own placeholder rather than a link.</summary>
        private static bool IsPart(Type ft)
        {
            if (sPart.TryGetValue(ft, out bool part)) return part;
            foreach (Type t in ft.Assembly.GetTypes())
            {
                if (!typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsDefined(typeof(SerializableAttribute), false)) continue;
                int single = 0;
                foreach (FieldInfo f in SerializedFields(t))
                {
                    Type e = f.FieldType.IsArray ? f.FieldType.GetElementType()
                        : f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
                    if (e == ft || f.FieldType == ft && ++single > 1) { part = true; break; }
                }
                if (part) break;
            }
            sPart[ft] = part;
            return part;
        }

        private static Type ConcreteComponent(Type ft)
        {
            if (!ft.IsAbstract) return ft;
            return ft.Assembly.GetTypes().FirstOrDefault(t => ft.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition);
        }

        private static GameObject Placeholder(GameObject owner, string fieldName)
        {
            var g = new GameObject(fieldName);
            g.transform.SetParent(owner.transform, false);
            g.mBatchRoot = owner.mBatchRoot;
            return g;
        }

        /// <summary>Sets a field (of any visibility, in the class or a base class): the player's prefab table uses it.</summary>
        public static void Set(object target, string fieldName, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(fieldName, FIELDS);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, fieldName);
        }

        /// <summary>Reads a field of any visibility.</summary>
        public static object Get(object target, string fieldName)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(fieldName, FIELDS);
                if (f != null) return f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, fieldName);
        }
    }
}
