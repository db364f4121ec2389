/*
 * Stores a JSON array as a List<JsonData>. The int indexer only reads or replaces existing slots,
 * so elements must be appended with Add. Removal by position silently ignores indexes outside the
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Mars.Json {
    // -----------------------------------------------
    internal class JsonData_Array : JsonData
    {
        public JsonData_Array () : base(EType.ARRAY) {
        }

        /// <summary>
        /// Gives the serialized JSON text through ToJson with its compact default.
        /// </summary>
        public override string AsString() { return ToJson(); }

        public override int Count {
            get { return this._list.Count; }
        }
        public override IEnumerable<JsonData> Values {
            // Returns the list itself, so later Add calls show through it, and changing the array
            // while enumerating it throws.
            get { return this._list; }
        }
        public override JsonData this[int index] {
            get { 
                // Both get and set throw for an index outside 0..Count-1, for example index 3 of a
                // three-element array.
                if(index < 0 || index >= this.Count) 
                    throw new IndexOutOfRangeException(string.Format("{0}.get: invalid index {1} / {2}", this.GetType().Name, index, Count));
                
                return this._list[index]; 
            }
            set { 
                if(index < 0 || index >= this.Count) 
                    throw new IndexOutOfRangeException(string.Format("{0}.set: invalid index {1} / {2}", this.GetType().Name, index, Count));
                
                this._list[index] = value; 
            }
        }

        public override void RemoveAt(int index) { 
            // An out-of-range index is ignored rather than thrown on.
            if(index >= 0 && index < this._list.Count) 
                this._list.RemoveAt(index); 
        }
        public override void Add(JsonData value) { 
            this._list.Add(value); 
        }
        public override void Clear() { 
            this._list.Clear(); 
        }

        private List<JsonData> _list = new List<JsonData>();
    }
}
