// Replacement for the outside Nii.JSON library (not the library itself), written from this project's callers.
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace Nii.JSON
{
    [Serializable]
    public class JSONObject
    {
        internal readonly ArrayList keyList = new ArrayList();
        internal readonly Table map;

        public JSONObject() { map = new Table(keyList); }
        public JSONObject(string text) : this() { JSONTokener.Parse(text, this); }

        [OnDeserialized]
        void Relink(StreamingContext c) { map.Order = keyList; }

        public int Count => keyList.Count;
        public string this[int i] => (string)keyList[i];
        public object this[string key] { get => opt(key); set => put(key, value); }
        public IList KeyIndexList => keyList;
        public IDictionary getDictionary() => map;
        public IEnumerator keys() => new ArrayList(keyList).GetEnumerator();
        public JSONArray names() => keyList.Count == 0 ? null : new JSONArray(keyList);

        public bool has(string key) => key != null && map.ContainsKey(key);
        public object opt(string key) => key == null ? null : map[key];
        public bool isNull(string key) { object v = opt(key); return v == null || v is DBNull; }

        public object getValue(string key)
        {
            if (!has(key)) throw new Exception("JSONObject[\"" + key + "\"] not found.");
            return map[key];
        }
        public string getString(string key) { object v = getValue(key); return v as string ?? JSONTokener.Text(v); }
        public JSONObject getJSONObject(string key)
        {
            return getValue(key) as JSONObject ?? throw new Exception("JSONObject[\"" + key + "\"] is not a JSONObject.");
        }

        public string optString(string key) => optString(key, "");
        public string optString(string key, string def) { object v = opt(key); return v == null || v is DBNull ? def : JSONTokener.Text(v); }
        public int optInt(string key) => optInt(key, 0);
        public int optInt(string key, int def) => JSONTokener.TryInt(opt(key), out int r) ? r : def;
        public bool optBoolean(string key) => optBoolean(key, false);
        public bool optBoolean(string key, bool def)
        {
            object v = opt(key);
            if (v is bool b) return b;
            string s = v as string;
            if (string.Equals(s, "true", StringComparison.OrdinalIgnoreCase)) return true;
            if (string.Equals(s, "false", StringComparison.OrdinalIgnoreCase)) return false;
            return def;
        }
        public JSONObject optJSONObject(string key) => opt(key) as JSONObject;
        public JSONArray optJSONArray(string key) => opt(key) as JSONArray;

        // A null value removes the key; an existing key keeps its position.
        public JSONObject put(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (value == null) remove(key); else map[key] = value;
            return this;
        }
        public JSONObject putOpt(string key, object value) => key != null && value != null ? put(key, value) : this;
        public object remove(string key)
        {
            if (!has(key)) return null;
            object v = map[key];
            map.Remove(key);
            return v;
        }

        // Shallow: other's values win and are shared.
        public JSONObject Merge(JSONObject other)
        {
            if (other != null)
                foreach (string k in new ArrayList(other.keyList)) map[k] = other.map[k];
            return this;
        }

        // New object from this base and target's overrides; nested objects merge deeply and
        // values taken from the base are copied, so the result never shares them with the base.
        public JSONObject MergeTo(JSONObject target)
        {
            var r = new JSONObject();
            foreach (string k in keyList)
            {
                object b = map[k];
                if (target == null || !target.map.ContainsKey(k)) r.map[k] = JSONTokener.Copy(b);
                else r.map[k] = b is JSONObject bo && target.map[k] is JSONObject to ? bo.MergeTo(to) : target.map[k];
            }
            if (target != null)
                foreach (string k in target.keyList)
                    if (!map.ContainsKey(k)) r.map[k] = target.map[k];
            return r;
        }

        public void SaveToFile(string path) => File.WriteAllText(path, ToString(), new UTF8Encoding(false));

        public override string ToString()
        {
            var b = new StringBuilder();
            JSONTokener.Write(b, this);
            return b.ToString();
        }

        // The value table; it keeps the ordered key list in step, also when written through getDictionary().
        [Serializable]
        internal sealed class Table : Hashtable
        {
            internal ArrayList Order;
            internal Table(ArrayList order) { Order = order; }
            Table(SerializationInfo info, StreamingContext context) : base(info, context) { }
            public override object this[object key]
            {
                get => base[key];
                set { if (!ContainsKey(key)) Order.Add(key); base[key] = value; }
            }
            public override void Add(object key, object value) { base.Add(key, value); Order.Add(key); }
            public override void Remove(object key) { if (ContainsKey(key)) { Order.Remove(key); base.Remove(key); } }
            public override void Clear() { base.Clear(); Order.Clear(); }
        }
    }
}
