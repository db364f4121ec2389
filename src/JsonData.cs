/*
 * Represents a parsed or hand-built JSON value as a tree of JsonData nodes. The base class carries
 * only a fixed type tag, and every accessor throws InvalidOperationException naming the concrete
 * class unless a subclass overrides it. Scalars come from implicit conversions and containers from
 * NewObject and NewArray. Values convert back through implicit casts that treat a null node as
 * false, 0 or the text "null". Decode turns text into a tree, and Encode, ToJson and WriteFile
 * turn a tree into text; these hand the work to MiniJsonParser and MiniJsonSerializer.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Mars.Json;

namespace Mars.Json {
    public class JsonData
    {
        /// <summary>
        /// There is no tag for JSON null; the conversion operators below treat a null reference as
        /// the absent value.
        /// </summary>
        public enum EType {
            BOOLEAN = 0, INTEGER =1, FLOAT = 2,STRING =3,ARRAY=4, OBJECT=5
        }

        /// <summary>
        /// Set only by the constructor, so a node never changes kind; the Is* checks and ToJson
        /// rely on that.
        /// </summary>
        private EType _type;

        protected JsonData( EType type ) { _type = type; }

        public EType jsonType { get { return this._type; } }

        public bool IsObject	{ get { return this._type == EType.OBJECT; } }
        public bool IsArray		{ get { return this._type == EType.ARRAY; } }
        public bool IsBoolean	{ get { return this._type == EType.BOOLEAN; } }
        public bool IsInteger	{ get { return this._type == EType.INTEGER; } }
        public bool IsFloat		{ get { return this._type == EType.FLOAT; } }
        public bool IsString	{ get { return this._type == EType.STRING; } }

        /// <summary>
        /// Each As* accessor throws here, and scalar subclasses override them with their own
        /// conversions, so AsInteger on an array node throws with the message
        /// "JsonData_Array.AsInteger()".
        /// </summary>
        public virtual bool AsBoolean() { throw new InvalidOperationException(string.Format("{0}.AsBoolean()", this.GetType().Name)); }
        public virtual Int64 AsInteger() { throw new InvalidOperationException(string.Format("{0}.AsInteger()", this.GetType().Name)); }
        public virtual double AsFloat() { throw new InvalidOperationException(string.Format("{0}.AsFloat()", this.GetType().Name)); }
        public virtual string AsString() { throw new InvalidOperationException(string.Format("{0}.AsString()", this.GetType().Name)); }

        /// <summary>
        /// ToString goes through AsString, so scalars give their value text and arrays and objects
        /// give their JSON text.
        /// </summary>
        public override string ToString() { return this.AsString(); }

        /// <summary>
        /// These container members throw on scalars. JsonData_Array overrides Count, Values, the
        /// int indexer, RemoveAt, Add and Clear. JsonData_Object overrides Count, Keys, Items,
        /// Values, both indexers, Contains, Remove and Clear but not Add, so Add on an object
        /// throws.
        /// </summary>
        public virtual int Count { 
            get { throw new InvalidOperationException(string.Format("{0}.Count", this.GetType().Name)); } 
        }
        public virtual IEnumerable<string> Keys { 
            get { throw new InvalidOperationException(string.Format("{0}.Keys", this.GetType().Name)); } 
        }
        public virtual IEnumerable<KeyValuePair<string, JsonData>> Items { 
            get { throw new InvalidOperationException(string.Format("{0}.Items", this.GetType().Name)); } 
        }
        public virtual IEnumerable<JsonData> Values { 
            get { throw new InvalidOperationException(string.Format("{0}.Values", this.GetType().Name)); } 
        }

        public virtual JsonData this[string key] { 
            get { throw new InvalidOperationException(string.Format("{0}[string]", this.GetType().Name)); } 
            set { throw new InvalidOperationException(string.Format("{0}[string]", this.GetType().Name)); }
        }

        public virtual JsonData this[int index] {
            get { throw new InvalidOperationException(string.Format("{0}[int]", this.GetType().Name)); } 
            set { throw new InvalidOperationException(string.Format("{0}[int]", this.GetType().Name)); }
        }

        public virtual bool Contains(string key) { throw new InvalidOperationException(string.Format("{0}.Contains(string)", this.GetType().Name)); }
        public virtual void Remove(string key) { throw new InvalidOperationException(string.Format("{0}.Remove(string)", this.GetType().Name)); }
        public virtual void RemoveAt(int index) { throw new InvalidOperationException(string.Format("{0}.RemoveAt(int)", this.GetType().Name)); }

        public virtual void Add(JsonData value) { throw new InvalidOperationException(string.Format("{0}.Add(JsonData)", this.GetType().Name)); }
        /// <summary>
        /// Unlike the members above, Clear on a scalar does nothing instead of throwing.
        /// </summary>
        public virtual void Clear() {}

        #region IMPLICIT CONVERSIONS

        /// <summary>
        /// bool maps to the two shared JsonData_Boolean nodes, and integers go through
        /// JsonData_Integer.ConvertFrom, which reuses cached nodes for -5 through 256.
        /// </summary>
        public static implicit operator JsonData( bool value ) { return value ? JsonData_Boolean.True : JsonData_Boolean.False; }
        public static implicit operator JsonData( Int16 value ) { return JsonData_Integer.ConvertFrom(value); }
        public static implicit operator JsonData( Int32 value ) { return JsonData_Integer.ConvertFrom(value); }
        public static implicit operator JsonData( Int64 value ) { return JsonData_Integer.ConvertFrom(value); }
        public static implicit operator JsonData( UInt16 value ) { return JsonData_Integer.ConvertFrom(value); }
        public static implicit operator JsonData( UInt32 value ) { return JsonData_Integer.ConvertFrom(value); }
        public static implicit operator JsonData( UInt64 value ) { return JsonData_Integer.ConvertFrom((Int64)value); }
        /// <summary>
        /// A float widens to double, so 0.1f is stored as the double nearest that float, not as the
        /// double nearest 0.1.
        /// </summary>
        public static implicit operator JsonData( float value ) { return new JsonData_Float(value); }
        public static implicit operator JsonData( double value ) { return new JsonData_Float(value); }
        /// <summary>
        /// Null and empty strings both become the shared empty-string node, so the difference
        /// between them is lost.
        /// </summary>
        public static implicit operator JsonData( string value ) { return JsonData_String.ConvertFrom(value); }

        /// <summary>
        /// A null node converts to false or 0, so reading a missing object key gives a default
        /// instead of throwing; a node of the wrong kind still throws from its As* method.
        /// </summary>
        public static implicit operator bool( JsonData value ) { return value != null ? value.AsBoolean() : false; }
        /// <summary>
        /// Narrowing casts keep only the low bits in an unchecked context, so an integer node
        /// holding 300 converts to byte 44.
        /// </summary>
        public static implicit operator byte( JsonData value ) { return value != null ? (byte)value.AsInteger() : (byte)0; }
        public static implicit operator Int16( JsonData value ) { return value != null ? (short)value.AsInteger() : (short)0; }
        public static implicit operator Int32( JsonData value ) { return value != null ? (int)value.AsInteger() : 0; }
        public static implicit operator Int64( JsonData value ) { return value != null ? value.AsInteger() : 0; }
        public static implicit operator UInt16( JsonData value ) { return value != null ? (ushort)value.AsInteger() : (ushort)0; }
        public static implicit operator UInt32( JsonData value ) { return value != null ? (uint)value.AsInteger() : 0; }
        public static implicit operator UInt64( JsonData value ) { return (ulong)(value != null ? value.AsInteger() : 0); }
        public static implicit operator float( JsonData value ) { return value != null ? (float)value.AsFloat() : 0; }
        public static implicit operator double( JsonData value ) { return value != null ? value.AsFloat() : 0; }
        /// <summary>
        /// A null node becomes the four-letter text "null", not a null string.
        /// </summary>
        public static implicit operator string( JsonData value ) { return value != null ? value.AsString() : "null"; }

        #endregion

        /// <summary>
        /// These factories are the public way to get containers, since the container classes are
        /// internal.
        /// </summary>
        public static JsonData NewObject() { return new JsonData_Object(); }
        public static JsonData NewArray() { return new JsonData_Array(); }

        /// <summary>
        /// compactly defaults to true here but to false in WriteFile.
        /// </summary>
        public string ToJson(bool compactly = true) {
            // Only containers may be serialized this way; a scalar node throws before the
            // serializer is reached.
            if(_type != EType.ARRAY && _type != EType.OBJECT)
                throw new InvalidOperationException("Must be Json Array or Object");

            return JsonData.Encode(this, compactly);
        }

        public static JsonData Decode(string strJson) {
            return MiniJsonParser.Parse(strJson);
        }

        /// <summary>
        /// tp is passed through to the parser, and the result is an object of that type's shape
        /// rather than a JsonData tree.
        /// </summary>
        public static object Decode(string strJson, System.Type tp) {
            return MiniJsonParser.Parse(strJson, tp);
        }

        public static string Encode(JsonData jd) {
            return MiniJsonSerializer.Serializer(jd, true);
        }

        public static string Encode(JsonData jd, bool compactly) {
            return MiniJsonSerializer.Serializer(jd, compactly);
        }

        /// <summary>
        /// For an argument whose static type is JsonData, overload resolution picks
        /// Encode(JsonData), so these object overloads serve other values.
        /// </summary>
        public static string Encode(object obj) {
            return MiniJsonSerializer.Serializer(obj, true);
        }

        public static string Encode(object obj, bool compactly) {
            return MiniJsonSerializer.Serializer(obj, compactly);
        }

        /// <summary>
        /// ToJson runs before the file is opened, so a scalar node throws without creating a file.
        /// FileMode.Create replaces any existing file, and Encoding.UTF8.GetBytes adds no
        /// byte-order mark.
        /// </summary>
        public void WriteFile(string destFilename, bool compactly = false) { 
            byte[] info = Encoding.UTF8.GetBytes(this.ToJson(compactly));
            FileStream fs = new FileStream(destFilename, FileMode.Create, FileAccess.Write);
            fs.Write(info, 0, info.Length);
            fs.Close();
        }
    }
}
