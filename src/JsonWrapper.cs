/*
 * Builds and caches per-type reflection maps that let the JSON code read and write a .NET object's
 * members by JSON name. JsonTypeWrapper.GetWrapper inspects each type once. For a list it records
 * the element type, for a dictionary the key and value types, and otherwise one JsonPropWrapper
 * per member. Each JsonPropWrapper holds a getter and a setter, backed by a field, a property or a
 * static method delegate. Accessors take the owner by ref so that a delegate can replace the owner
 * the caller holds. WrapperTable puts a one-entry cache in front of the shared static dictionary.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace Mars.Json {
    /// <summary>
    /// Accessor contracts shared by the field, property and delegate wrappers, so JsonPropWrapper
    /// can pair any kind of getter with any kind of setter.
    /// </summary>
    internal interface ISetWrapper { void SetValue(ref object owner, object value); }
    internal interface IGetWrapper { object GetValue(ref object owner); }

    /// <summary>
    /// Static methods marked JsonSerializable with a type must match these signatures, or
    /// Delegate.CreateDelegate throws while the type is being inspected.
    /// </summary>
    internal delegate void ObjectSetData(ref object owner, object value);
    internal delegate object ObjectGetData(ref object owner);
    /// <summary>
    /// Matches a static parameterless factory whose return type is the wrapped type itself.
    /// </summary>
    internal delegate object ObjectCreator();

    // ----------------------------------------------------
    internal class DelegateSetWrapper : ISetWrapper
    {
        public DelegateSetWrapper (MethodInfo mi) {
            // No target object is passed, so mi must be a static method.
            this._func = System.Delegate.CreateDelegate(typeof(ObjectSetData), mi) as ObjectSetData;
        }

        void ISetWrapper.SetValue(ref object owner, object value) {
            this._func.Invoke(ref owner, value);
        }

        private ObjectSetData _func;
    }

    // ----------------------------------------------------
    internal class DelegateGetWrapper : IGetWrapper
    {
		public DelegateGetWrapper (MethodInfo mi) {
			_func = System.Delegate.CreateDelegate(typeof(ObjectGetData), mi) as ObjectGetData;
        }

        object IGetWrapper.GetValue(ref object owner) {
            return this._func.Invoke(ref owner);
        }

        private ObjectGetData _func;
    }

    // ----------------------------------------------------
    internal class FieldWrapper : ISetWrapper, IGetWrapper
    {
        public FieldWrapper (FieldInfo info) {
            this._info = info;
        }

        object IGetWrapper.GetValue(ref object owner) {
            // Logs which field failed and then rethrows the original exception unchanged.
            try {
                return this._info.GetValue(owner);
            }
            catch {
                UJDebug.ERROR_MSG("Field get value failed: {0}.{1}", this._info.DeclaringType.Name, this._info.Name);
                throw;
            }
        }

        /// <summary>
        /// On a boxed struct owner, this changes the box that owner refers to.
        /// </summary>
        void ISetWrapper.SetValue(ref object owner, object value) {
            this._info.SetValue(owner, value);
        }

        private FieldInfo _info;
    }

    // ----------------------------------------------------
    internal class PropertyWrapper : ISetWrapper, IGetWrapper
    {
        public PropertyWrapper (PropertyInfo info) {
            this._info = info;
        }

        public Type type { get { return this._info.PropertyType; } }

        object IGetWrapper.GetValue(ref object owner) {
            try {
                return this._info.GetValue(owner, null);
            }
            catch {
                UJDebug.ERROR_MSG("Property get value failed: {0}.{1}", this._info.DeclaringType.Name, this._info.Name);
                throw;
            }
        }

        void ISetWrapper.SetValue(ref object owner, object value) {
            this._info.SetValue(owner, value, null);
        }

        private PropertyInfo _info;
    }

    // ----------------------------------------------------
    internal class JsonPropWrapper
    {
        /// <summary>
        /// The type is fixed by the first member registered under a name; later members with that
        /// name only replace the getter or setter.
        /// </summary>
        public JsonPropWrapper (string name, Type tp) { _name = name; _type = tp; }

        public int index {
            get { return this._index; }
            set { this._index = value; }
        }

        public string name { get { return this._name; } }
        public Type type { get { return this._type; } }

        /// <summary>
        /// Null wrappers are ignored, and a later non-null one replaces the earlier one. So when a
        /// field and a property share a JSON name, the property, which is scanned second, wins.
        /// </summary>
        public void AddGet(IGetWrapper igw) { if(igw != null) this._get = igw; }
        public void AddSet(ISetWrapper isw) { if(isw != null) this._set = isw; }

        /// <summary>
        /// A name that registered only a setter method throws here on read, and one with only a
        /// getter method throws in SetValue.
        /// </summary>
        public object GetValue(ref object owner) {
            if(this._get == null)
                throw new InvalidOperationException(string.Format("Json Property {0} no get method", _name));

            return this._get.GetValue(ref owner);
        }

        public void SetValue(ref object owner, object value) {
            if(this._set == null)
                throw new InvalidOperationException(string.Format("Json Property {0} no set method", _name));

            this._set.SetValue(ref owner, value);
        }

        private int _index;
        private Type _type;
        private IGetWrapper _get;
        private ISetWrapper _set;

        private string _name = string.Empty;
    }

    // ----------------------------------------------------
    internal class JsonTypeWrapper
    {
        /// <summary>
        /// Lists and dictionaries are recognized first and get no member map. Their types come from
        /// the parameters of their Add method: List&lt;int&gt;.Add gives int, and
        /// Dictionary&lt;string, float&gt;.Add gives string and float.
        /// </summary>
        private JsonTypeWrapper(Type tp) {
            _type = tp;

            if(typeof(System.Collections.IList).IsAssignableFrom(_type) ) {
                MethodInfo mi = _type.GetMethod("Add");
                _listElementType = mi.GetParameters()[0].ParameterType;
                return;
            }

            if(typeof(System.Collections.IDictionary).IsAssignableFrom(_type) ) {
                MethodInfo mi = _type.GetMethod("Add");
                ParameterInfo[] pi = mi.GetParameters();
                _dictKeyType = pi[0].ParameterType;
                _dictValueType = pi[1].ParameterType;
                return;
            }

            // Fields and properties are collected whether public or not, static or instance, but
            // in this pass only those marked JsonSerializable are added. The first attribute found
            // decides the name.
            var fields = tp.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance  | BindingFlags.Public );
            foreach(var fi in fields) {
                var attrs = fi.GetCustomAttributes(typeof(JsonSerializable), false);
                if(attrs.Length == 0) continue;

                JsonSerializable js = attrs[0] as JsonSerializable;
                AddProperty(js.GetName(fi), fi);
            }

            var props = tp.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance  | BindingFlags.Public );
            foreach(var pi in props) {
                var attrs = pi.GetCustomAttributes(typeof(JsonSerializable), false);
                if(attrs.Length == 0) continue;

                JsonSerializable js = attrs[0] as JsonSerializable;
                AddProperty(js.GetName(pi), pi);
            }

            // Without BindingFlags.Instance, only static methods are scanned. FlattenHierarchy
            // also brings in public and protected static methods of base classes.
            var mis = _type.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy );
            foreach(var mi in mis) {
                var attrs = mi.GetCustomAttributes(typeof(JsonSerializable), false);
                if(attrs == null || attrs.Length == 0) continue;

                JsonSerializable js = attrs[0] as JsonSerializable;
                // A typed attribute marks an accessor method. One parameter makes a getter and two
                // make a setter; any other count registers the name with neither.
                if( js.type != null) {
                    AddProperty(js, mi);
                    continue;
                }

                // An attribute with neither type nor name marks a factory candidate; a named
                // attribute without a type is skipped.
                if(string.IsNullOrEmpty(js.name)) {
                    AddConstructor(mi);
                    continue;
                }
            }

            // If no member is marked at all, each public field, static ones included, and each
            // property with both a public getter and a public setter is mapped under its own name.
            if(_propDict.Count == 0) {
                UJDebug.NOTICE_MSG("Slower JsonWrapper for {0}", _type.Name);
                foreach(var fi in fields) {
                    if(fi.IsPublic)
                        AddProperty(fi.Name, fi);
                }

                foreach(var pi in props) {
                    // GetGetMethod(true) also returns non-public accessors, so the IsPublic check
                    // is what excludes them. Read-only and write-only properties are left out.
                    if(!pi.CanRead || !pi.GetGetMethod(true).IsPublic) continue;
                    if(!pi.CanWrite || !pi.GetSetMethod(true).IsPublic) continue;

                    AddProperty(pi.Name, pi);
                }
            }
        }
        /// <summary>
        /// Results stay in the static s_typeDict, so the reflection scan runs once per type, and
        /// later calls for that type return the same wrapper.
        /// </summary>
        public static JsonTypeWrapper GetWrapper(Type tp) {
            JsonTypeWrapper jtw = null;
            if(s_typeDict.TryGetValue(tp, out jtw)) return jtw;

            jtw = new JsonTypeWrapper(tp);
            s_typeDict.Add(tp, jtw);
            return jtw;
        }

        private void AddConstructor(MethodInfo mi) {
            // The first qualifying method wins. A candidate with parameters or a different return
            // type leaves _creator unset, so a later candidate can still qualify.
            if(this._creator != null) return;

            var parameters = mi.GetParameters();
            if(parameters.Length == 0 && mi.ReturnType == this._type) {
                this._creator = System.Delegate.CreateDelegate(typeof(ObjectCreator), mi) as ObjectCreator;
            }
        }

        private void AddProperty(JsonSerializable attr, MethodInfo mi) {
            string name = attr.GetName(mi);
            var parameters = mi.GetParameters();

            JsonPropWrapper jpw = null;
            if(!this._propDict.TryGetValue(name, out jpw)) {
                jpw = new JsonPropWrapper(name, attr.type);
                this._propDict.Add(name, jpw);
            }

            // For example, static object get_hp(ref object o) becomes the getter and static void
            // set_hp(ref object o, object v) the setter of "hp".
            if(parameters.Length == 1) {
                jpw.AddGet(new DelegateGetWrapper(mi));
            } else if(parameters.Length == 2) {
                jpw.AddSet(new DelegateSetWrapper(mi));
            }
        }

        private void AddProperty(string name, FieldInfo fi) {
            JsonPropWrapper jpw = null;
            if(!this._propDict.TryGetValue(name, out jpw)) {
                jpw = new JsonPropWrapper(name, fi.FieldType);
                this._propDict.Add(name, jpw);
            }

            FieldWrapper fw = new FieldWrapper(fi);
            jpw.AddGet(fw);
            jpw.AddSet(fw);
        }

        private void AddProperty(string name, PropertyInfo pi) {
            JsonPropWrapper jpw = null;
            if(!this._propDict.TryGetValue(name, out jpw)) {
                jpw = new JsonPropWrapper(name, pi.PropertyType);
                this._propDict.Add(name, jpw);
            }

            PropertyWrapper pw = new PropertyWrapper(pi);
            jpw.AddGet(pw);
            jpw.AddSet(pw);
        }

        /// <summary>
        /// Falls back to Activator.CreateInstance, which for a class needs a public parameterless
        /// constructor.
        /// </summary>
        public object CreateInstance() { return _creator != null ? _creator() : System.Activator.CreateInstance(_type); }

        /// <summary>
        /// Returns the dictionary's struct enumerator, so foreach over the wrapper works by pattern
        /// without boxing.
        /// </summary>
        public Dictionary<string, JsonPropWrapper>.Enumerator GetEnumerator() { return _propDict.GetEnumerator(); }
        public bool TryGetValue(string key, out JsonPropWrapper jpi) { return _propDict.TryGetValue(key, out jpi); }

        public System.Type ListElementType { get { return this._listElementType; } }
        public System.Type DictKeyType { get { return this._dictKeyType; } }
        public System.Type DictValueType { get { return this._dictValueType; } }
        /// <summary>
        /// Zero for list and dictionary types, since their constructor branches return before any
        /// member scan.
        /// </summary>
        public int PropCount { get { return this._propDict.Count; } }

        private Type _type;
        private ObjectCreator _creator;
        private Dictionary<string, JsonPropWrapper> _propDict = new Dictionary<string, JsonPropWrapper>();
        private static Dictionary<Type, JsonTypeWrapper> s_typeDict = new Dictionary<Type, JsonTypeWrapper>();

        private Type _listElementType;
        private Type _dictKeyType;
        private Type _dictValueType;
    }

    // ----------------------------------------------------
    internal class WrapperTable
    {
        public WrapperTable() {}

        /// <summary>
        /// Repeated requests for the same type are served from the last result and skip the
        /// dictionary lookup. Both cached fields are per instance, so each table keeps its own.
        /// </summary>
        protected JsonTypeWrapper GetTypeWrapper(System.Type tp) {
            if(this._lastTypeWrapper != null && this._lastType == tp)
                return this._lastTypeWrapper;

            this._lastType = tp;
            this._lastTypeWrapper = JsonTypeWrapper.GetWrapper(tp);
            return this._lastTypeWrapper;
        }

        private Type _lastType;
        private JsonTypeWrapper _lastTypeWrapper;
    }

}
