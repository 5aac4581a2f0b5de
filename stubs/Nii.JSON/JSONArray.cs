// Replacement for the outside Nii.JSON library (not the library itself), written from this project's callers.
using System;
using System.Collections;
using System.Text;

namespace Nii.JSON
{
    [Serializable]
    public class JSONArray
    {
        internal readonly ArrayList list = new ArrayList();

        public JSONArray() { }
        public JSONArray(string text) { JSONTokener.Parse(text, this); }
        public JSONArray(ICollection c) { if (c != null) list.AddRange(c); }

        public int Count => list.Count;
        public object this[int i] { get => list[i]; set => list[i] = value; }
        public IList List => list;
        public IList getArrayList() => list;

        public object opt(int i) => i >= 0 && i < list.Count ? list[i] : null;
        public JSONObject optJSONObject(int i) => opt(i) as JSONObject;
        public string optString(int i) => optString(i, "");
        public string optString(int i, string def) { object v = opt(i); return v == null || v is DBNull ? def : JSONTokener.Text(v); }
        public int optInt(int i) => JSONTokener.TryInt(opt(i), out int r) ? r : 0;
        public int optInt(int i, int def) => JSONTokener.TryInt(opt(i), out int r) ? r : def;

        public int getInt(int i)
        {
            if (JSONTokener.TryInt(Get(i), out int r)) return r;
            throw new Exception("JSONArray[" + i + "] is not a number.");
        }
        public JSONObject getJSONObject(int i)
        {
            return Get(i) as JSONObject ?? throw new Exception("JSONArray[" + i + "] is not a JSONObject.");
        }
        object Get(int i)
        {
            if (i < 0 || i >= list.Count) throw new Exception("JSONArray[" + i + "] not found.");
            return list[i];
        }

        public JSONArray put(object value) { list.Add(value); return this; }
        public JSONArray Merge(JSONArray other) { if (other != null) list.AddRange(other.list); return this; }

        public override string ToString()
        {
            var b = new StringBuilder();
            JSONTokener.Write(b, this);
            return b.ToString();
        }
    }
}
