/*
 * Holds one bool in one of two shared nodes, True and False. The private constructor prevents any
 * other instances, and numeric reads of these nodes give 1 or 0.
 */
using System;

namespace Mars.Json {
    // -----------------------------------------------
    internal class JsonData_Boolean : JsonData
    {
        private bool _value;

        private JsonData_Boolean (bool value) : base(EType.BOOLEAN) {
            _value = value;
        }

        public override bool AsBoolean() { return _value; }
        public override Int64 AsInteger() { return _value ? 1 : 0; }
        public override double AsFloat() { return _value ? 1 : 0; }
        public override string AsString() { return _value ? s_const[0] : s_const[1]; }

        private static string[] s_const = new string[] { "true", "false" };

        public static JsonData True = new JsonData_Boolean(true);
        public static JsonData False = new JsonData_Boolean(false);
    }
}
