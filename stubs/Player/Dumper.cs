// The player's `dump`: the active hierarchy (or one object) with what each component shows: text, sprite, colour.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

namespace StandInPlayer
{
    public static class Dumper
    {
        private static readonly string[] SHOWN = { "text", "spriteName", "CurrentSpriteName", "sprite", "texture", "color", "isPlaying", "fillAmount", "alpha" };

        public static string Dump(string name)
        {
            var sb = new StringBuilder();
            if (name == null) { foreach (GameObject r in Engine.RootObjects) Write(sb, r, 0, false); }
            else
            {
                GameObject g = Player.FindObject(name);
                if (g == null) sb.Append("[Player] no object named " + name);
                else Write(sb, g, 0, true);
            }
            return sb.ToString().TrimEnd('\n');
        }

        private static void Write(StringBuilder sb, GameObject g, int depth, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(g.name);
            if (!g.activeSelf) sb.Append(" (inactive)");
            // Unity always puts the Transform first among an object's components, so Skip(1)
            // leaves it out of each line.
            foreach (Component c in g.GetComponents<Component>().Skip(1))
            {
                sb.Append(" [").Append(c.GetType().Name);
                if (c is Behaviour b && !b.enabled) sb.Append(" disabled");
                foreach (string p in SHOWN)
                {
                    PropertyInfo pi = c.GetType().GetProperty(p, BindingFlags.Instance | BindingFlags.Public);
                    if (pi == null || pi.GetIndexParameters().Length > 0) continue;
                    object v;
                    try { v = pi.GetValue(c); } catch { continue; }
                    string s = Format(v);
                    if (s != null) sb.Append(' ').Append(p).Append('=').Append(s);
                }
                sb.Append(']');
            }
            sb.Append('\n');
            foreach (Transform child in g.transform) Write(sb, child.gameObject, depth + 1, includeInactive);
        }

        private static string Format(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return "\"" + s.Replace("\n", "\\n") + "\"";
                case Color c: return string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##},{2:0.##},{3:0.##})", c.r, c.g, c.b, c.a);
                case UnityEngine.Object o: return o ? "\"" + o.name + "\"" : null;
                case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
                case bool b: return b ? "true" : "false";
                default: return v.ToString();
            }
        }
    }
}
