using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Clone.Core.App.Backend
{
    /// <summary>
    /// A JSON object whose values are plain CLR values: whole numbers as long, others as double,
    /// bool, string, <see cref="JsonObject"/>, <see cref="JsonArray"/> or null.
    /// <para>
    /// Keys keep the order they were first added in; adding a key again replaces its value in place.
    /// </para>
    /// </summary>
    public sealed class JsonObject
    {
        /// <summary>
        /// Insertion order lives in the list; the dictionary only holds values. Keys compare
        /// ordinally, so "Id" and "id" are two keys.
        /// </summary>
        readonly List<string> _keys = new List<string>();
        readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.Ordinal);

        /// <summary>Sets a key and returns this object, so calls chain.</summary>
        public JsonObject Add(string key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            // Only a new key is appended, so replacing a value keeps the key's first position.
            if (!_values.ContainsKey(key)) _keys.Add(key);
            // Values are stored normalised, so readers only ever see long, double, bool, string,
            // the two containers or null.
            _values[key] = Json.Normalise(value);
            return this;
        }

        public bool TryGet(string key, out object value)
        {
            // A null key reports "absent" instead of letting the dictionary throw.
            if (key == null)
            {
                value = null;
                return false;
            }
            return _values.TryGetValue(key, out value);
        }

        public int Count { get { return _keys.Count; } }

        internal IEnumerable<KeyValuePair<string, object>> Pairs()
        {
            foreach (var k in _keys) yield return new KeyValuePair<string, object>(k, _values[k]);
        }

        public override string ToString()
        {
            return Json.Serialize(this);
        }
    }

    /// <summary>A JSON array holding the same kinds of values as <see cref="JsonObject"/>.</summary>
    public sealed class JsonArray : IEnumerable<object>
    {
        readonly List<object> _items = new List<object>();

        public void Add(object value)
        {
            _items.Add(Json.Normalise(value));
        }

        public int Count { get { return _items.Count; } }

        public object this[int index] { get { return _items[index]; } }

        public static JsonArray Of(int[] items)
        {
            var a = new JsonArray();
            // A null array gives an empty JsonArray, not null.
            if (items != null)
            {
                foreach (int i in items) a.Add(i);
            }
            return a;
        }

        public IEnumerator<object> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public override string ToString()
        {
            return Json.Serialize(this);
        }
    }

    /// <summary>Writes the JSON model (and plain CLR values) as compact JSON text.</summary>
    public static class Json
    {
        public static string Serialize(object value)
        {
            var sb = new StringBuilder();
            // The top-level value is normalised too, so a bare int or enum serialises the same as
            // one stored in an object.
            Write(sb, Normalise(value));
            return sb.ToString();
        }

        /// <summary>
        /// The stored form of a value: every integer type becomes long, float and decimal become
        /// double, so readers see only the kinds the model promises.
        /// </summary>
        internal static object Normalise(object value)
        {
            switch (value)
            {
                case null: return null;
                case int i: return (long)i;
                case short s: return (long)s;
                case byte b: return (long)b;
                case sbyte sb: return (long)sb;
                case ushort us: return (long)us;
                case uint ui: return (long)ui;
                case ulong ul: return (long)ul;
                case float f: return (double)f;
                // A decimal keeps only the digits a double can hold.
                case decimal m: return (double)m;
                // A char is stored as a one-character string.
                case char c: return c.ToString();
                // An enum is written as its underlying number, never its name.
                case Enum e: return Convert.ToInt64(e, CultureInfo.InvariantCulture);
                default: return value;
            }
        }

        static void Write(StringBuilder sb, object value)
        {
            switch (value)
            {
                case null:
                    sb.Append("null");
                    break;
                // String must be matched before IEnumerable, which it also implements; otherwise
                // it would be written as an array of characters.
                case string s:
                    WriteString(sb, s);
                    break;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    break;
                case long l:
                    sb.Append(l.ToString(CultureInfo.InvariantCulture));
                    break;
                case double d:
                    // NaN and the infinities have no JSON form and are written as null. Other
                    // doubles use "R" so the text parses back to the same value.
                    if (double.IsNaN(d) || double.IsInfinity(d)) sb.Append("null");
                    else sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case JsonObject o:
                    sb.Append('{');
                    bool first = true;
                    foreach (var p in o.Pairs())
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteString(sb, p.Key);
                        sb.Append(':');
                        Write(sb, p.Value);
                    }
                    sb.Append('}');
                    break;
                // Any dictionary becomes an object with its keys as invariant text, in the
                // dictionary's own enumeration order. This case must precede IEnumerable, which
                // dictionaries also implement.
                case IDictionary dict:
                    sb.Append('{');
                    bool firstKey = true;
                    foreach (DictionaryEntry e in dict)
                    {
                        if (!firstKey) sb.Append(',');
                        firstKey = false;
                        WriteString(sb, Convert.ToString(e.Key, CultureInfo.InvariantCulture));
                        sb.Append(':');
                        // These values never passed through Add, so they are normalised here.
                        Write(sb, Normalise(e.Value));
                    }
                    sb.Append('}');
                    break;
                case IEnumerable list:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (var item in list)
                    {
                        if (!firstItem) sb.Append(',');
                        firstItem = false;
                        Write(sb, Normalise(item));
                    }
                    sb.Append(']');
                    break;
                default:
                    // Any other type becomes a JSON string of its invariant text.
                    WriteString(sb, Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
            }
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
