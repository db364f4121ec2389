/*
 * Stores a JSON object in a Dictionary<string, JsonData>. Reads of missing keys return null rather
 * than throwing, and the int indexer reaches the same dictionary through the number's decimal
 * text.
 */
using System.Collections.Generic;

namespace Mars.Json {
    // -----------------------------------------------
    internal class JsonData_Object : JsonData
    {
        public JsonData_Object () : base(EType.OBJECT) {
        }

        public override string AsString() { return this.ToJson(); }

        public override int Count {
            get { return this._dict.Count; }
        }
        public override IEnumerable<string> Keys {
            get { return this._dict.Keys; }
        }
        public override IEnumerable<KeyValuePair<string, JsonData>> Items {
            get { return this._dict; }
        }
        public override IEnumerable<JsonData> Values {
            get { return this._dict.Values; }
        }
        /// <summary>
        /// Get returns null for a missing key, which the JsonData conversion operators turn into
        /// false, 0 or "null". Set adds a new entry or replaces an existing one.
        /// </summary>
        public override JsonData this[string key] {
            get { 
                JsonData jd = null;
                this._dict.TryGetValue(key, out jd);
                return jd;
            }
            set { this._dict[key] = value; }
        }
        /// <summary>
        /// obj[3] and obj["3"] address the same entry.
        /// </summary>
        public override JsonData this[int key] {
            get { 
                JsonData jd = null;
                this._dict.TryGetValue(key.ToString(), out jd);
                return jd;
            }
            set { this._dict[key.ToString()] = value; }
        }

        public override bool Contains(string key) { return this._dict.ContainsKey(key); }
        /// <summary>
        /// Removing an absent key does nothing.
        /// </summary>
        public override void Remove(string key) { this._dict.Remove(key); }
        public override void Clear() { this._dict.Clear(); }

        private Dictionary<string, JsonData> _dict = new Dictionary<string, JsonData>();
    }
}
