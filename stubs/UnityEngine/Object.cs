// Stand-in for UnityEngine.Object: names, Instantiate (a deep copy), Destroy (at the end of the frame) and the find calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        private static int sNextId = 1;
        private int mInstanceId = sNextId++;
        private string mName = "";
        internal bool mDestroyed;

        public string name
        {
            get { return this is Component c && c.mGameObject != null ? c.mGameObject.name : mName; }
            set { if (this is Component c && c.mGameObject != null) c.mGameObject.name = value; else mName = value ?? ""; }
        }
        public int GetInstanceID() { return mInstanceId; }
        internal Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.mInstanceId = sNextId++; return o; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        private static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.mDestroyed; }
        public static implicit operator bool(Object o) { return IsAlive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool la = IsAlive(a), lb = IsAlive(b);
            if (!la && !lb) return true;
            if (!la || !lb) return false;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && !IsAlive(this)); }
        public override int GetHashCode() { return mInstanceId; }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone.Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone.Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone.Instantiate(original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone.Instantiate(original, null, false, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone.Instantiate(original, parent, false, position, rotation);
        }
        public static Object Instantiate(Object original) { return Clone.Instantiate(original, null, false); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone.Instantiate(original, null, false, position, rotation); }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (IsAlive(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object's whole root is marked here, so the entire tree survives a scene
            // load. Unity accepts only a root object, or a component on one, and gives a warning
            // for any other.
            if (go != null) go.transform.root.gameObject.mDontDestroy = true;
        }

        // ---- find ----
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return Engine.FindObjects(type, false).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T), false).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type, false).ToArray(); }
    }
}
