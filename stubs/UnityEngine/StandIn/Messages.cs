// Stand-in for Unity's message dispatch: calls a script's method by name (Awake, Update, SendMessage, Invoke, ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Messages
    {
        private const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> sCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived method of that name taking no argument (params 0) or one (params 1).</summary>
        public static MethodInfo Find(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (sCache.TryGetValue(key, out MethodInfo mi)) return mi;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(ALL))
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition) { mi = m; break; }
                if (mi != null) break;
            }
            sCache[key] = mi;
            return mi;
        }

        /// <summary>A lifecycle message: an IEnumerator result (IEnumerator Start()) runs as a coroutine.</summary>
        internal static void Lifecycle(MonoBehaviour m, string name)
        {
            MethodInfo mi = Find(m.GetType(), name, 0);
            if (mi == null) return;
            object r = Invoke(m, mi, null);
            // Any lifecycle message returning IEnumerator runs as a coroutine; Unity accepts this
            // for Start but reports an error for Update.
            if (r is IEnumerator e && m.gameObject.activeInHierarchy) Coroutines.Start(m, e, name);
        }

        /// <summary>Calls a method by name with an optional argument; returns its result.</summary>
        internal static object Call(MonoBehaviour m, string name, object arg, bool forCoroutine)
        {
            MethodInfo mi = arg != null ? Find(m.GetType(), name, 1) ?? Find(m.GetType(), name, 0) : Find(m.GetType(), name, 0) ?? Find(m.GetType(), name, 1);
            if (mi == null)
            {
                Debug.LogError("Trying to Invoke method: " + m.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            object r = Invoke(m, mi, mi.GetParameters().Length == 1 ? new[] { arg } : null);
            if (!forCoroutine && r is IEnumerator e && m.gameObject.activeInHierarchy) Coroutines.Start(m, e, name);
            return r;
        }

        /// <summary>SendMessage: true when the script has the method.</summary>
        internal static bool Send(MonoBehaviour m, string name, object arg)
        {
            MethodInfo mi = arg != null ? Find(m.GetType(), name, 1) ?? Find(m.GetType(), name, 0) : Find(m.GetType(), name, 0) ?? Find(m.GetType(), name, 1);
            if (mi == null) return false;
            object r = Invoke(m, mi, mi.GetParameters().Length == 1 ? new[] { arg } : null);
            if (r is IEnumerator e && m.gameObject.activeInHierarchy) Coroutines.Start(m, e, name);
            return true;
        }

        private static object Invoke(object target, MethodInfo mi, object[] args)
        {
            try { return mi.Invoke(target, args); }
            catch (Exception ex) { Engine.ReportException(ex); return null; }
        }
    }
}
