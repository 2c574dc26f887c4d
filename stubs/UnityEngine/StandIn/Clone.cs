// Stand-in for Object.Instantiate: a deep copy of the object, its children and its components' fields; references
// inside the copied hierarchy point at the copies, references outside it stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Clone
    {
        private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
        {
            if (ReferenceEquals(original, null) || original.mDestroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcRoot, map);
            foreach (var kv in map.ToList())
                if (kv.Key is Component sc && !(kv.Key is Transform)) CopyFields(sc, (Component)kv.Value, map);
            root.name = srcRoot.name + "(Clone)";
            if (parent != null)
            {
                root.transform.mParent = parent;
                parent.mChildren.Add(root.transform);
                if (worldPositionStays)
                {
                    Vector3 p = srcRoot.transform.position; Quaternion r = srcRoot.transform.rotation;
                    root.transform.position = p; root.transform.rotation = r;
                }
            }
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (parent == null || parent.gameObject.mInScene) Engine.EnterScene(root);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, false);
            map[src] = dst;
            dst.mActiveSelf = src.mActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            Transform st = src.transform;
            if (st.GetType() != typeof(Transform)) dst.AddComponent(st.GetType());
            Transform dt = dst.transform;
            CopyDeclaredFields(st, dt, map, st.GetType(), typeof(Transform));
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            map[st] = dt;
            foreach (Component c in src.mComponents.Skip(1))
            {
                if (c.mDestroyed) continue;
                Component n = Engine.CreateComponent(c.GetType());
                n.mGameObject = dst;
                n.name = c.name;
                if (c is Behaviour b) ((Behaviour)n).mEnabled = b.mEnabled;
                dst.mComponents.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.mChildren)
            {
                if (child.gameObject.mDestroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.mParent = dt;
                dt.mChildren.Add(cc.transform);
            }
            return dst;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (SceneData.IsProjectType(src.GetType()))
            {
                foreach (FieldInfo f in SceneData.SerializedFields(src.GetType()))
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                // the stand-in base classes of a script (e.g. a UI component) keep their state too
                for (Type t = src.GetType(); t != null; t = t.BaseType)
                    if (!SceneData.IsProjectType(t)) { CopyDeclaredFields(src, dst, map, t, typeof(Component)); break; }
            }
            else CopyDeclaredFields(src, dst, map, src.GetType(), typeof(Component));
        }

        /// <summary>Every instance field declared from <paramref name="from"/> down to (not including) the engine's base classes.</summary>
        private static void CopyDeclaredFields(object src, object dst, Dictionary<Object, Object> map, Type from, Type stopAt)
        {
            for (Type t = from; t != null && t != stopAt && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(FIELDS))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null value stays null in the copy, unlike Unity, whose serializer gives a null
            // field of a plain [Serializable] class type a new instance when it instantiates.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            // a script's [Serializable] struct is copied field by field like a class (its references may point inside the copy)
            bool scriptStruct = t.IsValueType && SceneData.IsProjectType(t) && t.IsDefined(typeof(SerializableAttribute), false);
            if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && !scriptStruct) || v is Delegate || depth > 8) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object e in list) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            if (v is IDictionary dict && t.IsGenericType)
            {
                IDictionary n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) n[e.Key] = CopyValue(e.Value, map, depth + 1);
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && (scriptStruct || t.GetConstructor(Type.EmptyTypes) != null))
            {
                object n = Activator.CreateInstance(t);
                // Every field of a nested [Serializable] class or script struct is copied,
                // including private ones without [SerializeField] and fields of types Unity cannot
                // serialize, such as a Dictionary. Unity copies only the public and
                // [SerializeField] fields it can serialize, so a field that Unity would leave as
                // the new instance's constructor set it keeps the original's value here.
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(FIELDS))
                        if (!f.IsLiteral && !f.IsInitOnly && !f.IsNotSerialized) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }
}
