/*
 * Writes a JsonData tree or an ordinary object graph as JSON text into a StringBuilder, either
 * compact or with newlines and tab indentation. WriteValue unwraps or classifies each value and
 * sends containers to WriteObject or WriteArray, which call back into WriteValue for their
 * contents. Open, NextItem and Close share the _indent counter and pass a per-container empty
 * flag, which places commas and line breaks. One serializer is made for each call to Serializer.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Mars.Json {
    // -----------------------------------------------
    internal class MiniJsonSerializer : WrapperTable
    {
        private MiniJsonSerializer (bool compactly) {
            this._compactly = compactly;
        }

        public static string Serializer(JsonData jd, bool compactly) {
            // The cast selects the object overload, and without it this call would bind back to
            // itself.
            return Serializer((object)jd, compactly);
        }

        public static string Serializer(object obj, bool compactly) {
            MiniJsonSerializer serializer = new MiniJsonSerializer(compactly);
            serializer.WriteValue(obj);
            return serializer._sb.ToString();
        }

        private void WriteValue(object value) {
            JsonData jd = value as JsonData;
            if(jd != null) {
                switch(jd.jsonType) {
                    case JsonData.EType.ARRAY: this.WriteArray(jd.Values); return;
                    case JsonData.EType.OBJECT: this.WriteObject(jd); return;
                    // Scalar nodes are unwrapped to CLR values so that they take the same
                    // formatting path as plain values.
                    case JsonData.EType.BOOLEAN: value = jd.AsBoolean(); break;
                    case JsonData.EType.INTEGER: value = jd.AsInteger(); break;
                    case JsonData.EType.FLOAT: value = jd.AsFloat(); break;
                    case JsonData.EType.STRING: value = jd.AsString(); break;
                }
            }
            // Enums are written as their numeric value, not their name.
            if(value is Enum)
                value = Convert.ToInt64(value);

            if(value == null) {
                this._sb.Append("null");
            } else if(value is string) {
                this.WriteString((string)value);
            } else if(value is bool) {
                this._sb.Append((bool)value ? "true" : "false");
            } else if(value is float || value is double) {
                // "R" keeps enough digits to read back the same value, so 0.1 is written as 0.1
                // and not with a long expansion.
                this._sb.Append(((IFormattable)value).ToString("R", CultureInfo.InvariantCulture));
            } else if(value.GetType().IsPrimitive) {
                this._sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            } else if(value is IDictionary) {
                this.WriteObject((IDictionary)value);
            } else if(value is IList) {
                this.WriteArray((IList)value);
            } else {
                this.WriteObject(value);
            }
        }

        private void WriteObject(JsonData jd) {
            bool empty = this.Open('{');
            foreach(var item in jd.Items)
                this.WriteMember(ref empty, item.Key, item.Value);
            this.Close(empty, '}');
        }

        private void WriteObject(IDictionary dict) {
            bool empty = this.Open('{');
            foreach(DictionaryEntry item in dict)
                this.WriteMember(ref empty, item.Key.ToString(), item.Value);
            this.Close(empty, '}');
        }

        private void WriteObject(object obj) {
            bool empty = this.Open('{');
            foreach(var item in this.GetTypeWrapper(obj.GetType()))
                this.WriteMember(ref empty, item.Value.name, item.Value.GetValue(ref obj));
            this.Close(empty, '}');
        }

        private void WriteArray(IEnumerable list) {
            bool empty = this.Open('[');
            foreach(object item in list) {
                this.NextItem(ref empty);
                this.WriteValue(item);
            }
            this.Close(empty, ']');
        }

        private void WriteMember(ref bool empty, string key, object value) {
            this.NextItem(ref empty);
            this.WriteString(key);
            this._sb.Append(this._compactly ? ":" : ": ");
            this.WriteValue(value);
        }

        /// <summary>
        /// Returns true so that the caller's empty flag starts as set until the first item clears
        /// it.
        /// </summary>
        private bool Open(char c) {
            this._sb.Append(c);
            ++this._indent;
            return true;
        }

        private void NextItem(ref bool empty) {
            // Puts a comma before every item except the first, then breaks the line at the current
            // depth.
            if(!empty) this._sb.Append(',');
            empty = false;
            this.NewLine();
        }

        private void Close(bool empty, char c) {
            // The depth drops before the final newline, so the closing bracket lines up with its
            // opener. Indented {"a":[1]} comes out as {, then a tab and "a": [, then two tabs and
            // 1, then a tab and ], then }. An empty container stays "{}" or "[]" on one line.
            --this._indent;
            if(!empty) this.NewLine();
            this._sb.Append(c);
        }

        private void NewLine() {
            if(!this._compactly) this._sb.Append('\n').Append('\t', this._indent);
        }

        private void WriteString(string str) {
            this._sb.Append('"');
            foreach(char c in str) {
                switch(c) {
                    case '"': this._sb.Append("\\\""); break;
                    case '\\': this._sb.Append("\\\\"); break;
                    case '\b': this._sb.Append("\\b"); break;
                    case '\f': this._sb.Append("\\f"); break;
                    case '\n': this._sb.Append("\\n"); break;
                    case '\r': this._sb.Append("\\r"); break;
                    case '\t': this._sb.Append("\\t"); break;
                    default:
                        if(c < ' ') this._sb.AppendFormat("\\u{0:x4}", (int)c);
                        else this._sb.Append(c);
                        break;
                }
            }
            this._sb.Append('"');
        }

        private StringBuilder _sb = new StringBuilder();
        private bool _compactly;
        /// <summary>
        /// Current nesting depth, which is also the number of tabs written after each newline in
        /// indented mode.
        /// </summary>
        private int _indent;
    }
}
