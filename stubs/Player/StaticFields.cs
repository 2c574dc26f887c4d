// A new Player is a new start of the game: the scripts' static fields go back to what they held when the game
// first started in this process (a test starts many players, one after another, in one process).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace StandInPlayer
{
    internal static class StaticFields
    {
        private const BindingFlags INSTANCE = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly MethodInfo sMemberwiseClone = typeof(object).GetMethod("MemberwiseClone", INSTANCE);
        private static List<KeyValuePair<FieldInfo, object>> sStart;

        public static void Restart()
        {
            if (sStart == null)
            {
                sStart = new List<KeyValuePair<FieldInfo, object>>();
                foreach (Type t in typeof(SceneManager).Assembly.GetTypes())
                {
                    if (t.ContainsGenericParameters) continue;
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral) sStart.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
                }
                return;
            }
            foreach (var kv in sStart)
            {
                object start = Copy(kv.Value);
                if (!kv.Key.IsInitOnly) kv.Key.SetValue(null, start);
                else if (start != null) CopyInto(kv.Key.GetValue(null), start);
            }
        }

        private static object Copy(object v) { return Copy(v, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)); }

        /// <summary>A deep copy; Unity objects (gone with the old start) become null.</summary>
        private static object Copy(object v, Dictionary<object, object> seen)
        {
            if (v == null || v is string || v is Delegate || v is Type || v is MemberInfo) return v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is decimal || v is DateTime || v is TimeSpan) return v;
            if (v is UnityEngine.Object) return null;
            if (seen.TryGetValue(v, out object done)) return done;
            if (v is Array a)
            {
                Array n = (Array)a.Clone();
                seen[v] = n;
                if (a.Rank == 1) for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), seen), i);
                return n;
            }
            object c = sMemberwiseClone.Invoke(v, null);
            seen[v] = c;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(INSTANCE | BindingFlags.DeclaredOnly))
                    f.SetValue(c, Copy(f.GetValue(v), seen));
            return c;
        }

        /// <summary>A readonly static keeps its object: its contents go back to the start.</summary>
        private static void CopyInto(object target, object start)
        {
            if (target is Array ta) { Array.Copy((Array)start, ta, ta.Length); return; }
            for (Type bt = target.GetType(); bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(INSTANCE | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(target, f.GetValue(start));
        }
    }
}
