/*
 * Wraps a string and converts it on demand with the framework TryParse methods. A failed parse
 * throws InvalidOperationException that includes the text. Null and empty input share one node.
 */
using System;
using System.Linq;

namespace Mars.Json {
    // -----------------------------------------------
    internal class JsonData_String : JsonData
    {
        public static JsonData s_empty = new JsonData_String(string.Empty);

        private JsonData_String (string value) : base(EType.STRING) {
            this._value = value;
        }

        public static JsonData ConvertFrom(string value) {
            if(string.IsNullOrEmpty(value))
                return s_empty;

            return new JsonData_String(value);
        }

        public override bool AsBoolean() {
            bool ret = false;
            // bool.TryParse accepts "true" or "False" in any letter case, but not "1" or "yes".
            if(bool.TryParse(_value, out ret)) return ret;
            throw new InvalidOperationException(string.Format("JsonData.AsBoolean from {0}", _value));
        }
        public override Int64 AsInteger() {
            Int64 ret = 0;
            // "42" gives 42, while "4.2" fails the parse and throws.
            if(Int64.TryParse(this._value, out ret)) return ret;
            throw new InvalidOperationException(string.Format("JsonData.AsInteger from {0}", _value));
        }
        public override double AsFloat() {
            double ret = 0;
            // Unlike AsInteger, "4.2" parses here; text such as "abc" throws.
            if(double.TryParse(this._value, out ret)) return ret;
            throw new InvalidOperationException(string.Format("JsonData.AsFloat from {0}", _value));
        }
        public override string AsString() { return this._value; }

        private string _value = string.Empty;
    }
}
