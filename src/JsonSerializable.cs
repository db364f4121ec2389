/*
 * An attribute that marks fields, properties and static methods for JSON mapping. It carries an
 * optional JSON name and, for method accessors, a value type that JsonTypeWrapper reads.
 */
using System;
using System.Reflection;

namespace Mars.Json {

    public class JsonSerializable : System.Attribute
    {
        public JsonSerializable() {}
        public JsonSerializable(string name) { _name = name; }
        public JsonSerializable(Type tp, string name = null) { _type = tp; _name = name; }

        public string name { get { return _name; } }
        public Type type { get { return _type; } }

        public string GetName(FieldInfo fi) { 
            return string.IsNullOrEmpty(_name) ? fi.Name : _name;
        }

        public string GetName(PropertyInfo pi) { 
            return string.IsNullOrEmpty(_name) ? pi.Name : _name;
        }

        public string GetName(MethodInfo mi) { 
            if(!string.IsNullOrEmpty(_name) ) return _name;

            // A method name loses everything up to its first underscore, so get_hp and set_hp both
            // map to "hp" and form one property.
            int index = mi.Name.IndexOf('_');
            return index == -1 ? mi.Name : mi.Name.Substring(index + 1);
        }

        private string _name;
        private Type _type;
    }
}
