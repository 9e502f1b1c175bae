// Replacement for LitJson's JsonData: a parsed JSON value (object, array, string, number, bool or null).
using System.Collections.Generic;

namespace LitJson
{
    public class JsonData
    {
        internal readonly object Value;

        internal JsonData(object value) { Value = value; }

        public JsonData this[string key]
        {
            get
            {
                var obj = Value as Dictionary<string, object>;
                if (obj == null) throw new System.InvalidOperationException("JsonData is not an object");
                return new JsonData(obj[key]);
            }
        }

        public static explicit operator string(JsonData data)
        {
            if (data.Value != null && !(data.Value is string)) throw new System.InvalidCastException("JsonData is not a string");
            return (string)data.Value;
        }

        public override string ToString() { return Value == null ? string.Empty : Value.ToString(); }
    }
}
