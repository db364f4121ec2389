/*
 * Parses JSON text into a JsonData tree by recursive descent over one string and a single cursor,
 * which every reader method moves forward. Parse either returns that tree or hands it to ToObject,
 * which builds an instance of a requested type from it. The type and member lookup in ToObject
 * comes from GetTypeWrapper. Any malformed input ends in a FormatException that gives the cursor
 * position. Each parser instance serves one call.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace Mars.Json {
    // -----------------------------------------------
    internal class MiniJsonParser : WrapperTable
    {
        private MiniJsonParser (string json) {
            this._json = json;
        }

        public static JsonData Parse(string strJson) {
            return new MiniJsonParser(strJson).ParseAll();
        }

        public static object Parse(string strJson, Type tp) {
            MiniJsonParser parser = new MiniJsonParser(strJson);
            return parser.ToObject(parser.ParseAll(), tp);
        }

        private JsonData ParseAll() {
            JsonData jd = this.ParseValue();
            // Peek skips trailing white space first, so "[1]  " passes and "[1] 2" throws.
            if(this.Peek() != '\0')
                throw this.Error("text after the value");
            return jd;
        }

        private JsonData ParseValue() {
            // Peek has already skipped white space, so the TakeWord calls below start matching at
            // the first letter of the word.
            char c = this.Peek();
            if(c == '{') return this.ParseObject();
            if(c == '[') return this.ParseArray();
            if(c == '"') return this.ParseString();
            if(c == '-' || (c >= '0' && c <= '9')) return this.ParseNumber();
            if(this.TakeWord("true")) return true;
            if(this.TakeWord("false")) return false;
            if(this.TakeWord("null")) return null;
            throw this.Error("unknown word");
        }

        private JsonData ParseObject() {
            JsonData obj = JsonData.NewObject();
            this.Expect('{');
            // Handles "{}". After a comma a key is required, so "{\"a\":1,}" fails in ParseString
            // with '"' expected.
            if(this.Take('}')) return obj;
            do {
                string key = this.ParseString();
                this.Expect(':');
                // Assigns through the indexer, so a repeated key is handled however that indexer
                // treats an existing key.
                obj[key] = this.ParseValue();
            } while(this.Take(','));
            this.Expect('}');
            return obj;
        }

        private JsonData ParseArray() {
            JsonData array = JsonData.NewArray();
            this.Expect('[');
            // Handles "[]". With "[1,]" the value after the comma starts with ']', and ParseValue
            // throws unknown word.
            if(this.Take(']')) return array;
            do {
                array.Add(this.ParseValue());
            } while(this.Take(','));
            this.Expect(']');
            return array;
        }

        private string ParseString() {
            this.Expect('"');
            StringBuilder sb = new StringBuilder();
            while(this._pos < this._json.Length) {
                char c = this._json[this._pos++];
                if(c == '"') return sb.ToString();
                // Escapes missing from the switch, such as \" \\ and \/, keep the escaped
                // character itself. A backslash that is the last character is appended as it is,
                // and the loop then ends with unclosed string.
                if(c == '\\' && this._pos < this._json.Length) {
                    c = this._json[this._pos++];
                    switch(c) {
                        case 'b': c = '\b'; break;
                        case 'f': c = '\f'; break;
                        case 'n': c = '\n'; break;
                        case 'r': c = '\r'; break;
                        case 't': c = '\t'; break;
                        case 'u':
                            int code;
                            if(this._pos + 4 > this._json.Length || !int.TryParse(this._json.Substring(this._pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                                throw this.Error("bad \\u escape");
                            c = (char)code;
                            this._pos += 4;
                            break;
                    }
                }
                sb.Append(c);
            }
            throw this.Error("unclosed string");
        }

        private JsonData ParseNumber() {
            int start = this._pos;
            // Takes the longest run of number characters without checking their order. "1-2" is
            // taken as one run, both parses fail, and it throws bad number 1-2.
            while(this._pos < this._json.Length && "+-0123456789.eE".IndexOf(this._json[this._pos]) >= 0)
                ++this._pos;

            string number = this._json.Substring(start, this._pos - start);
            long integer;
            double real;
            // "-12" becomes the long -12 and "1.5e3" becomes the double 1500. An integer too large
            // for long, such as twenty nines, fails the long parse and is returned as a double.
            if(number.IndexOfAny(s_floatMarks) < 0 && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out integer))
                return integer;
            if(double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
                return real;
            throw this.Error("bad number " + number);
        }

        // skips white space, then gives the next char without taking it ('\0' at the end)
        private char Peek() {
            while(this._pos < this._json.Length && char.IsWhiteSpace(this._json[this._pos]))
                ++this._pos;
            return this._pos < this._json.Length ? this._json[this._pos] : '\0';
        }

        private bool Take(char c) {
            if(this.Peek() != c) return false;
            ++this._pos;
            return true;
        }

        private void Expect(char c) {
            if(!this.Take(c))
                throw this.Error(string.Format("'{0}' expected", c));
        }

        private bool TakeWord(string word) {
            // Compares only word.Length characters, so any text after the word is left for the
            // caller to check.
            if(string.CompareOrdinal(this._json, this._pos, word, 0, word.Length) != 0) return false;
            this._pos += word.Length;
            return true;
        }

        private FormatException Error(string what) {
            return new FormatException(string.Format("Json: {0} at position {1}", what, this._pos));
        }

        private object ToObject(JsonData jd, Type tp) {
            // A null tree yields null for any target type. When the target accepts JsonData
            // itself, as object does, the node is returned as it is.
            if(jd == null || tp.IsInstanceOfType(jd)) return jd;
            if(tp == typeof(bool)) return jd.AsBoolean();
            if(tp == typeof(string)) return jd.AsString();
            if(tp == typeof(float)) return (float)jd.AsFloat();
            if(tp == typeof(double)) return jd.AsFloat();
            if(tp.IsEnum) return Enum.ToObject(tp, jd.AsInteger());
            // Other primitives go through the integer value, and a value outside the target's
            // range makes ChangeType throw OverflowException.
            if(tp.IsPrimitive) return Convert.ChangeType(jd.AsInteger(), tp, CultureInfo.InvariantCulture);

            JsonTypeWrapper jtw = this.GetTypeWrapper(tp);
            object obj = jtw.CreateInstance();
            if(obj is IList) {
                foreach(JsonData item in jd.Values)
                    ((IList)obj).Add(this.ToObject(item, jtw.ListElementType));
            } else if(obj is IDictionary) {
                // Each key is a string that is turned into JsonData and converted to the key type
                // in the same way as the values.
                foreach(var item in jd.Items)
                    ((IDictionary)obj).Add(this.ToObject(item.Key, jtw.DictKeyType), this.ToObject(item.Value, jtw.DictValueType));
            } else {
                foreach(var item in jd.Items) {
                    JsonPropWrapper jpw = null;
                    // Keys that the wrapper does not know are skipped silently. SetValue gets obj
                    // by reference, and the object returned is whatever obj holds afterwards.
                    if(jtw.TryGetValue(item.Key, out jpw))
                        jpw.SetValue(ref obj, this.ToObject(item.Value, jpw.type));
                }
            }
            return obj;
        }

        /// <summary>
        /// If any of these appear, the number is parsed as a double even when its value is whole.
        /// </summary>
        private static char[] s_floatMarks = new char[] { '.', 'e', 'E' };

        private string _json;
        /// <summary>
        /// Index of the next unread character in _json.
        /// </summary>
        private int _pos;
    }
}
