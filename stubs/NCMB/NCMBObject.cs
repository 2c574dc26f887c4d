// Stands in for the NCMB SDK's NCMBObject: one object of a named class, its fields, and saving it to the store.
using System;
using System.Collections.Generic;

namespace NCMB
{
    public class NCMBObject
    {
        internal readonly string mClassName;
        internal string mObjectId;
        private DateTime? mUpdateDate;
        // the local values (as last fetched or set); the keys set since, and the pending Increment amounts
        private readonly Dictionary<string, object> mData = new Dictionary<string, object>();
        private readonly HashSet<string> mSetKeys = new HashSet<string>();
        private readonly Dictionary<string, long> mIncrements = new Dictionary<string, long>();

        public NCMBObject(string className) { mClassName = className; }

        /// <summary>A fresh object holding a copy of a stored row (what a query hands out).</summary>
        internal NCMBObject(string className, NCMBRow row) : this(className) { Load(row); }

        public object this[string key]
        {
            get
            {
                if (!mData.TryGetValue(key, out object v))
                    throw new NCMBException(new ArgumentException("The given key was not present in the dictionary: " + key));
                return v;
            }
            set
            {
                mData[key] = value;
                mSetKeys.Add(key);
                mIncrements.Remove(key);
            }
        }

        public bool ContainsKey(string key) { return mData.ContainsKey(key); }

        /// <summary>Adds to a number on the server when saved (atomic there); the local value shows the estimate.</summary>
        public void Increment(string key, long amount)
        {
            mData.TryGetValue(key, out object v);
            mData[key] = Add(v, amount);
            if (mSetKeys.Contains(key)) return;
            mIncrements.TryGetValue(key, out long pending);
            mIncrements[key] = pending + amount;
        }

        public DateTime? UpdateDate { get { return mUpdateDate; } }

        /// <summary>Inserts (no objectId yet) or updates the stored object; the callback runs next frame.</summary>
        public void SaveAsync(NCMBCallback callback)
        {
            NCMBException error = NCMBStore.OfflineError();
            if (error == null)
            {
                List<NCMBRow> rows = NCMBStore.Rows(mClassName);
                NCMBRow row = mObjectId == null ? null : rows.Find(r => r.objectId == mObjectId);
                DateTime now = NCMBStore.Now;
                if (row == null)
                {
                    row = new NCMBRow { objectId = mObjectId ?? NCMBStore.NewObjectId(), createDate = now };
                    rows.Add(row);
                }
                row.updateDate = now;
                foreach (string key in mSetKeys) row.fields[key] = NCMBStore.Normalize(mData[key]);
                foreach (var inc in mIncrements)
                {
                    row.fields.TryGetValue(inc.Key, out object v);
                    row.fields[inc.Key] = Add(v, inc.Value);
                }
                NCMBStore.Save();
                Load(row);
            }
            NCMBStore.Post(() => callback?.Invoke(error));
        }

        private void Load(NCMBRow row)
        {
            mObjectId = row.objectId;
            mUpdateDate = row.updateDate;
            mData.Clear();
            foreach (var f in row.fields) mData[f.Key] = f.Value;
            mSetKeys.Clear();
            mIncrements.Clear();
        }

        private static object Add(object v, long amount)
        {
            if (v is double || v is float || v is decimal) return Convert.ToDouble(v) + amount;
            return (v == null ? 0L : Convert.ToInt64(v)) + amount;
        }
    }
}
