/*
 * Wraps an Int64 and hands out shared nodes for small values from a table built on the first
 * ConvertFrom call.
 */
using System;

namespace Mars.Json {
    // -----------------------------------------------
    internal class JsonData_Integer : JsonData
    {
        /// <summary>
        /// The table covers -5 through 256 in 262 slots, with value v at index v + 5. For example,
        /// -5 lands in slot 0, 256 in slot 261, and 257 gets a new node.
        /// </summary>
        const Int64 NSMALLPOSINTS		= 257;
        const Int64 NSMALLNEGINTS		= 5;

        private Int64 _value;

        private JsonData_Integer (Int64 value) : base(EType.INTEGER) {
            this._value = value;
        }

        public static JsonData ConvertFrom(Int64 value) {

            if(small_ints == null) {
                small_ints = new JsonData[NSMALLNEGINTS + NSMALLPOSINTS];
                for(Int64 cnt = -NSMALLNEGINTS; cnt < NSMALLPOSINTS; ++cnt)
                    small_ints[cnt + NSMALLNEGINTS] = new JsonData_Integer(cnt);
            }

            if(value >= -NSMALLNEGINTS && value < NSMALLPOSINTS)
                return small_ints[value + NSMALLNEGINTS];

            return new JsonData_Integer(value);
        }

        public override bool AsBoolean() { return this._value != 0; }
        public override Int64 AsInteger() { return this._value; }
        public override double AsFloat() { return this._value; }
        public override string AsString() { return this._value.ToString(); }

        /// <summary>
        /// Null until the first ConvertFrom. Sharing its nodes works because _value never changes
        /// after construction.
        /// </summary>
        private static JsonData[] small_ints = null;
    }
}
