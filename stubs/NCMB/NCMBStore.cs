// Stands in for the NCMB SDK's server side: the data store (class name -> objects), kept in memory and saved as
// ncmb.json in the player's data folder after each write; a new data folder starts from the embedded seed.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace NCMB
{
    /// <summary>One stored object: its id, dates and fields (numbers as long/double, Date as DateTime).</summary>
    internal sealed class NCMBRow
    {
        public string objectId;
        public DateTime createDate;
        public DateTime updateDate;
        public Dictionary<string, object> fields = new Dictionary<string, object>();
    }

    internal static class NCMBStore
    {
        private const string FILE_NAME = "ncmb.json";
        private const string ISO = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";
        private static Dictionary<string, List<NCMBRow>> sClasses;
        private static string sLoadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }

        /// <summary>The store of the current data folder (loaded again when the folder changes).</summary>
        private static Dictionary<string, List<NCMBRow>> Classes
        {
            get
            {
                string path = FilePath;
                if (sClasses == null || sLoadedFrom != path)
                {
                    sLoadedFrom = path;
                    sClasses = File.Exists(path) ? Parse(File.ReadAllText(path)) : Seed();
                }
                return sClasses;
            }
        }

        internal static List<NCMBRow> Rows(string className)
        {
            if (!Classes.TryGetValue(className, out List<NCMBRow> rows)) Classes[className] = rows = new List<NCMBRow>();
            return rows;
        }

        /// <summary>The server's clock (UTC, to the millisecond as the service keeps it).</summary>
        internal static DateTime Now { get { return Trim(DateTime.UtcNow); } }

        internal static DateTime Trim(DateTime d) { return new DateTime(d.Ticks - d.Ticks % TimeSpan.TicksPerMillisecond, DateTimeKind.Utc); }

        /// <summary>
        /// The service assigns objectIds on its server; here an id is the first 16 hex digits of a
        /// new GUID.
        /// </summary>
        internal static string NewObjectId() { return Guid.NewGuid().ToString("N").Substring(0, 16); }

        /// <summary>The error every call gets without a network (the player's --offline).</summary>
        internal static NCMBException OfflineError()
        {
            // Only the device's reachability is checked. The real SDK's requests can also fail on
            // server or timeout errors, which never happen here.
            return Application.internetReachability == NetworkReachability.NotReachable
                ? new NCMBException("Network is not reachable.") : null;
        }

        /// <summary>Runs an SDK callback on the engine's main loop, at the start of the next frame.</summary>
        internal static void Post(Action callback) { UnityEngine.StandIn.Engine.Post(callback); }

        /// <summary>Numbers kept as the service returns them: integers as long, the others as double.</summary>
        internal static object Normalize(object v)
        {
            switch (v)
            {
                case int i: return (long)i;
                case short s: return (long)s;
                case byte b: return (long)b;
                case uint u: return (long)u;
                case float f: return (double)f;
                case decimal m: return (double)m;
                case DateTime d: return Trim(d);
                default: return v;
            }
        }

        internal static void Save()
        {
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    w.WriteStartObject();
                    foreach (var cls in Classes)
                    {
                        w.WriteStartArray(cls.Key);
                        foreach (NCMBRow row in cls.Value)
                        {
                            w.WriteStartObject();
                            w.WriteString("objectId", row.objectId);
                            w.WriteString("createDate", row.createDate.ToString(ISO, CultureInfo.InvariantCulture));
                            w.WriteString("updateDate", row.updateDate.ToString(ISO, CultureInfo.InvariantCulture));
                            foreach (var f in row.fields) { w.WritePropertyName(f.Key); WriteValue(w, f.Value); }
                            w.WriteEndObject();
                        }
                        w.WriteEndArray();
                    }
                    w.WriteEndObject();
                }
                Directory.CreateDirectory(Application.persistentDataPath);
                // Every save rewrites the whole store to the file, whereas the service changes
                // only the saved object on its server.
                File.WriteAllText(FilePath, Encoding.UTF8.GetString(stream.ToArray()));
            }
        }

        private static void WriteValue(Utf8JsonWriter w, object v)
        {
            switch (v)
            {
                case null: w.WriteNullValue(); break;
                case bool b: w.WriteBooleanValue(b); break;
                case long l: w.WriteNumberValue(l); break;
                case double d: w.WriteNumberValue(d); break;
                case string s: w.WriteStringValue(s); break;
                case DateTime d:
                    w.WriteStartObject(); w.WriteString("__type", "Date");
                    w.WriteString("iso", d.ToString(ISO, CultureInfo.InvariantCulture)); w.WriteEndObject(); break;
                case NCMBGeoPoint g:
                    w.WriteStartObject(); w.WriteString("__type", "GeoPoint");
                    w.WriteNumber("latitude", g.Latitude); w.WriteNumber("longitude", g.Longitude); w.WriteEndObject(); break;
                default: w.WriteStringValue(Convert.ToString(v, CultureInfo.InvariantCulture)); break;
            }
        }

        private static DateTime ParseDate(string iso)
        {
            return Trim(DateTime.Parse(iso, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal));
        }

        private static object ReadValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Object:
                    string type = e.TryGetProperty("__type", out JsonElement t) ? t.GetString() : null;
                    if (type == "Date") return ParseDate(e.GetProperty("iso").GetString());
                    if (type == "GeoPoint")
                        return new NCMBGeoPoint { Latitude = e.GetProperty("latitude").GetDouble(), Longitude = e.GetProperty("longitude").GetDouble() };
                    return e.GetRawText();
                default: return null;
            }
        }

        private static Dictionary<string, List<NCMBRow>> Parse(string json)
        {
            var classes = new Dictionary<string, List<NCMBRow>>();
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                foreach (JsonProperty cls in doc.RootElement.EnumerateObject())
                {
                    var rows = new List<NCMBRow>();
                    foreach (JsonElement o in cls.Value.EnumerateArray())
                    {
                        var row = new NCMBRow();
                        foreach (JsonProperty p in o.EnumerateObject())
                        {
                            if (p.Name == "objectId") row.objectId = p.Value.GetString();
                            else if (p.Name == "createDate") row.createDate = ParseDate(p.Value.GetString());
                            else if (p.Name == "updateDate") row.updateDate = ParseDate(p.Value.GetString());
                            else row.fields[p.Name] = ReadValue(p.Value);
                        }
                        rows.Add(row);
                    }
                    classes[cls.Name] = rows;
                }
            }
            return classes;
        }

        /// <summary>
        /// The seed is a snapshot of the service taken in one week (its rows' "weeklyNum", the game's week count since
        /// 2017-06-06 in Japan time). A new store moves it forward by whole weeks to the current week, so its rows
        /// are this week's schools: weeklyNum and every date advance together.
        /// </summary>
        private static Dictionary<string, List<NCMBRow>> Seed()
        {
            Assembly asm = typeof(NCMBStore).Assembly;
            string name = asm.GetManifestResourceNames().First(n => n.EndsWith("seed.json", StringComparison.Ordinal));
            Dictionary<string, List<NCMBRow>> classes;
            using (var reader = new StreamReader(asm.GetManifestResourceStream(name), Encoding.UTF8))
                classes = Parse(reader.ReadToEnd());

            List<NCMBRow> all = classes.Values.SelectMany(r => r).ToList();
            List<long> weeks = all.Where(r => r.fields.ContainsKey("weeklyNum")).Select(r => Convert.ToInt64(r.fields["weeklyNum"])).ToList();
            if (weeks.Count == 0) return classes;
            long nowWeek = (long)Math.Floor(Math.Floor((DateTime.UtcNow.AddHours(9) - new DateTime(2017, 6, 6)).TotalDays) / 7);
            long shift = nowWeek - weeks.Max();
            if (shift <= 0) return classes;
            foreach (NCMBRow row in all)
            {
                row.createDate = row.createDate.AddDays(7 * shift);
                row.updateDate = row.updateDate.AddDays(7 * shift);
                foreach (string key in row.fields.Keys.ToList())
                {
                    object v = row.fields[key];
                    if (v is DateTime d) row.fields[key] = d.AddDays(7 * shift);
                    else if (key == "weeklyNum") row.fields[key] = Convert.ToInt64(v) + shift;
                }
            }
            return classes;
        }
    }
}
