/*
 * Wraps a double. AsInteger truncates toward zero, so 2.9 gives 2 and -2.9 gives -2, and AsString
 * uses the "R" round-trip format.
 */
using System;

namespace Mars.Json {
    // -----------------------------------------------
    internal class JsonData_Float : JsonData
    {
        private double _value;

        public JsonData_Float (double value) : base(EType.FLOAT) {
            this._value = value;
        }

        public override bool AsBoolean() { return this._value != 0; }
        public override Int64 AsInteger() { return (Int64)this._value; }
        public override double AsFloat() { return this._value; }
        public override string AsString() { return this._value.ToString("R"); }
    }
}
