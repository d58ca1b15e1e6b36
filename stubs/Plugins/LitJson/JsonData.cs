// Stand-in for LitJson's JsonData: one JSON value (object, array, string, number, bool), read strictly by type.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace LitJson
{
    public class JsonData
    {
        private enum Kind
        {
            None,
            Object,
            Array,
            String,
            Int,
            Long,
            Double,
            Boolean,
        }

        private Kind kind;
        private Dictionary<string, JsonData> properties;
        private List<string> names;
        private List<JsonData> elements;
        private string text;
        private long integer;
        private double real;
        private bool flag;

        public JsonData()
        {
        }

        public JsonData(string value)
        {
            kind = Kind.String;
            text = value;
        }

        public JsonData(int value)
        {
            kind = Kind.Int;
            integer = value;
        }

        public JsonData(long value)
        {
            kind = Kind.Long;
            integer = value;
        }

        public JsonData(double value)
        {
            kind = Kind.Double;
            real = value;
        }

        public JsonData(bool value)
        {
            kind = Kind.Boolean;
            flag = value;
        }

        internal static JsonData NewObject()
        {
            JsonData data = new JsonData();
            data.AsObject();
            return data;
        }

        internal static JsonData NewArray()
        {
            JsonData data = new JsonData();
            data.AsArray();
            return data;
        }

        // A property of an object; a missing one throws KeyNotFoundException. Setting it on an empty
        // JsonData makes it an object.
        public JsonData this[string name]
        {
            get
            {
                AsObject();
                return properties[name];
            }
            set
            {
                AsObject();
                if (!properties.ContainsKey(name))
                    names.Add(name);
                properties[name] = value;
            }
        }

        // An element of an array.
        public JsonData this[int index]
        {
            get
            {
                // LitJson also reads an object's property by its position with an int index, but
                // this stub throws InvalidOperationException for any JsonData that is not an array
                // or still empty.
                AsArray();
                return elements[index];
            }
            set
            {
                AsArray();
                elements[index] = value;
            }
        }

        internal void Add(JsonData element)
        {
            AsArray();
            elements.Add(element);
        }

        // The number of properties of an object or elements of an array.
        public int Count
        {
            get
            {
                if (kind == Kind.Object)
                    return properties.Count;
                if (kind == Kind.Array)
                    return elements.Count;
                throw new InvalidOperationException("JsonData is not an object or an array but " + kind);
            }
        }

        // The property names of an object, in their order.
        public ICollection<string> Keys
        {
            get
            {
                AsObject();
                return new ReadOnlyCollection<string>(names);
            }
        }

        private void AsObject()
        {
            if (kind == Kind.Object)
                return;
            if (kind != Kind.None)
                throw new InvalidOperationException("JsonData is not an object but " + kind);
            kind = Kind.Object;
            properties = new Dictionary<string, JsonData>();
            names = new List<string>();
        }

        private void AsArray()
        {
            if (kind == Kind.Array)
                return;
            if (kind != Kind.None)
                throw new InvalidOperationException("JsonData is not an array but " + kind);
            kind = Kind.Array;
            elements = new List<JsonData>();
        }

        // A JSON null is a null JsonData: cast to string it is null.
        public static explicit operator string(JsonData data)
        {
            // Unlike LitJson, where casting a null JsonData to string throws
            // NullReferenceException, this stub returns null.
            if (data == null)
                return null;
            if (data.kind != Kind.String)
                throw new InvalidCastException("JsonData holds " + data.kind + ", not a string");
            return data.text;
        }

        public static explicit operator int(JsonData data)
        {
            // A null JsonData throws InvalidCastException here, while LitJson throws
            // NullReferenceException.
            if (data == null || data.kind != Kind.Int)
                throw new InvalidCastException("JsonData holds " + KindOf(data) + ", not an int");
            return (int)data.integer;
        }

        public static explicit operator bool(JsonData data)
        {
            if (data == null || data.kind != Kind.Boolean)
                throw new InvalidCastException("JsonData holds " + KindOf(data) + ", not a bool");
            return data.flag;
        }

        private static string KindOf(JsonData data)
        {
            return data == null ? "null" : data.kind.ToString();
        }

        // A scalar's value as text; an object or an array only says what it is.
        public override string ToString()
        {
            switch (kind)
            {
                case Kind.String:
                    return text;
                case Kind.Int:
                case Kind.Long:
                    // LitJson formats numbers with the current culture, but this stub always uses
                    // the invariant culture.
                    return integer.ToString(CultureInfo.InvariantCulture);
                case Kind.Double:
                    return real.ToString("R", CultureInfo.InvariantCulture);
                case Kind.Boolean:
                    // LitJson uses bool.ToString and gives "True" or "False", but this stub gives
                    // lowercase "true" or "false".
                    return flag ? "true" : "false";
                case Kind.Object:
                    return "JsonData object";
                case Kind.Array:
                    return "JsonData array";
                default:
                    return "JsonData";
            }
        }
    }
}
