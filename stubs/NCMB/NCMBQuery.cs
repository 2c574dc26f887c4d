// Stands in for the NCMB SDK's NCMBQuery<T>: conditions, sort order and limit, run on the store when the search starts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NCMB
{
    public class NCMBQuery<T> where T : NCMBObject
    {
        private const int DEFAULT_LIMIT = 100;
        private readonly string mClassName;
        // key -> a value (equality) or the operators on that key ("$ne", "$lt", "$gt", "$in", "$nin", "$nearSphere")
        private readonly Dictionary<string, object> mWhere = new Dictionary<string, object>();
        private readonly List<string> mOrder = new List<string>();

        public NCMBQuery(string theClassName) { mClassName = theClassName; }

        /// <summary>Most objects returned; -1 (unset) means the service's default of 100.</summary>
        public int Limit { get; set; } = -1;

        public NCMBQuery<T> WhereEqualTo(string key, object value) { mWhere[key] = NCMBStore.Normalize(value); return this; }
        public NCMBQuery<T> WhereNotEqualTo(string key, object value) { return AddCondition(key, "$ne", NCMBStore.Normalize(value)); }
        public NCMBQuery<T> WhereLessThan(string key, object value) { return AddCondition(key, "$lt", NCMBStore.Normalize(value)); }
        public NCMBQuery<T> WhereGreaterThan(string key, object value) { return AddCondition(key, "$gt", NCMBStore.Normalize(value)); }
        public NCMBQuery<T> WhereContainedIn(string key, IEnumerable values) { return AddCondition(key, "$in", List(values)); }
        public NCMBQuery<T> WhereNotContainedIn(string key, IEnumerable values) { return AddCondition(key, "$nin", List(values)); }
        /// <summary>Only objects with that geo point field, nearest first.</summary>
        public NCMBQuery<T> WhereNearGeoPoint(string key, NCMBGeoPoint point) { return AddCondition(key, "$nearSphere", point); }

        public NCMBQuery<T> OrderByDescending(string key) { mOrder.Clear(); mOrder.Add("-" + key); return this; }
        public NCMBQuery<T> AddAscendingOrder(string key) { mOrder.Add(key); return this; }

        /// <summary>
        /// The SDK sends the query to the NCMB server. This stub instead filters, sorts and limits
        /// the rows of the local NCMBStore in process when it is called, and it only delays the
        /// callback through NCMBStore.Post.
        /// </summary>
        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            NCMBException error = NCMBStore.OfflineError();
            List<T> found = null;
            if (error == null)
            {
                int limit = Limit < 0 ? DEFAULT_LIMIT : Limit;
                found = Run().Take(limit).Select(r => (T)new NCMBObject(mClassName, r)).ToList();
            }
            NCMBStore.Post(() => callback(found, error));
        }

        /// <summary>How many objects match, whatever the limit.</summary>
        public void CountAsync(NCMBCountCallback callback)
        {
            NCMBException error = NCMBStore.OfflineError();
            int count = error == null ? Run().Count() : 0;
            NCMBStore.Post(() => callback(count, error));
        }

        private NCMBQuery<T> AddCondition(string key, string op, object value)
        {
            if (!(mWhere.TryGetValue(key, out object cond) && cond is Dictionary<string, object> ops))
                mWhere[key] = ops = new Dictionary<string, object>();
            ops[op] = value;
            return this;
        }

        private static List<object> List(IEnumerable values) { return values.Cast<object>().Select(NCMBStore.Normalize).ToList(); }

        /// <summary>The matching rows in order (the conditions as they are now, at the start of the search).</summary>
        private List<NCMBRow> Run()
        {
            List<NCMBRow> rows = NCMBStore.Rows(mClassName).Where(Matches).ToList();
            foreach (var cond in mWhere)
            {
                if (cond.Value is Dictionary<string, object> ops && ops.TryGetValue("$nearSphere", out object p))
                {
                    var point = (NCMBGeoPoint)p;
                    rows = rows.OrderBy(r => Distance(point, (NCMBGeoPoint)r.fields[cond.Key])).ToList();
                }
            }
            if (mOrder.Count > 0)
            {
                IOrderedEnumerable<NCMBRow> sorted = null;
                foreach (string o in mOrder)
                {
                    bool desc = o.StartsWith("-", StringComparison.Ordinal);
                    string key = desc ? o.Substring(1) : o;
                    Func<NCMBRow, object> value = r => Field(r, key);
                    var comparer = Comparer<object>.Create(CompareForSort);
                    sorted = sorted == null
                        ? (desc ? rows.OrderByDescending(value, comparer) : rows.OrderBy(value, comparer))
                        : (desc ? sorted.ThenByDescending(value, comparer) : sorted.ThenBy(value, comparer));
                }
                rows = sorted.ToList();
            }
            return rows;
        }

        private static object Field(NCMBRow r, string key) { return r.fields.TryGetValue(key, out object v) ? v : null; }

        private bool Matches(NCMBRow row)
        {
            foreach (var cond in mWhere)
            {
                bool has = row.fields.TryGetValue(cond.Key, out object v);
                if (!(cond.Value is Dictionary<string, object> ops))
                {
                    if (!has || !Same(v, cond.Value)) return false;
                    continue;
                }
                foreach (var op in ops)
                {
                    bool ok;
                    switch (op.Key)
                    {
                        case "$ne": ok = !has || !Same(v, op.Value); break;
                        case "$lt": ok = has && Compare(v, op.Value) is int lt && lt < 0; break;
                        case "$gt": ok = has && Compare(v, op.Value) is int gt && gt > 0; break;
                        case "$in": ok = has && ((List<object>)op.Value).Any(x => Same(v, x)); break;
                        case "$nin": ok = !has || !((List<object>)op.Value).Any(x => Same(v, x)); break;
                        default: ok = has && v is NCMBGeoPoint; break; // $nearSphere
                    }
                    if (!ok) return false;
                }
            }
            return true;
        }

        private static bool IsNumber(object v) { return v is long || v is double; }

        private static bool Same(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a) == Convert.ToDouble(b);
            return Equals(a, b);
        }

        /// <summary>Order of two values of the same kind (numbers, strings, dates); null when they cannot be compared.</summary>
        private static int? Compare(object a, object b)
        {
            if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            if (a is string sa && b is string sb) return string.CompareOrdinal(sa, sb);
            if (a is DateTime da && b is DateTime db) return da.CompareTo(db);
            return null;
        }

        private static int CompareForSort(object a, object b)
        {
            if (a == null || b == null) return (a == null ? 0 : 1) - (b == null ? 0 : 1); // missing values first
            return Compare(a, b) ?? 0;
        }

        private static double Distance(NCMBGeoPoint a, NCMBGeoPoint b)
        {
            double rad = Math.PI / 180.0;
            double dLat = (b.Latitude - a.Latitude) * rad, dLon = (b.Longitude - a.Longitude) * rad;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(a.Latitude * rad) * Math.Cos(b.Latitude * rad) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * Math.Asin(Math.Min(1.0, Math.Sqrt(h)));
        }
    }
}
