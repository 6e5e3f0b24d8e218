// Stand-in for Unity's JsonUtility (not Unity's code): System.Text.Json over public and [SerializeField] fields of serializable types, arrays and List<T>; Object references are written as ids, not read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                var obj = Serialization.NewInstance(type);
                ReadFields(obj, doc.RootElement, 0);
                return obj;
            }
        }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null)
                return string.Empty;
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                    WriteObject(writer, obj, 0);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            bool standIn = type.Assembly == typeof(Object).Assembly;
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Supported(f.FieldType))
                        continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || (standIn && type.IsValueType))
                        yield return f;
                }
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray)
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return t.GetGenericArguments()[0];
            return null;
        }

        static bool Supported(Type t)
        {
            var elem = ElementType(t);
            if (elem != null)
                return ElementType(elem) == null && Supported(elem);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsArray || t.IsPointer)
                return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == typeof(Object).Assembly);
        }

        // ---- writing ----

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (var f in Fields(obj.GetType()))
            {
                if (depth >= MaxDepth && !IsLeaf(f.FieldType))
                    continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth);
            }
            w.WriteEndObject();
        }

        static bool IsLeaf(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string);
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type type, int depth)
        {
            var elem = ElementType(type);
            if (elem != null)
            {
                w.WriteStartArray();
                if (v != null)
                    foreach (var e in (IEnumerable)v)
                        WriteValue(w, e, elem, depth + 1);
                w.WriteEndArray();
            }
            else if (type == typeof(string))
                w.WriteStringValue((string)v ?? string.Empty);
            else if (type == typeof(bool))
                w.WriteBooleanValue((bool)v);
            else if (type == typeof(char))
                w.WriteNumberValue((char)v);
            else if (type.IsEnum)
                w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (type == typeof(float) || type == typeof(double))
            {
                double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                if (double.IsNaN(d) || double.IsInfinity(d))
                    w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                else if (type == typeof(float))
                    w.WriteNumberValue((float)v);
                else
                    w.WriteNumberValue(d);
            }
            else if (type == typeof(ulong))
                w.WriteNumberValue((ulong)v);
            else if (type.IsPrimitive)
                w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else
                WriteObject(w, v ?? Serialization.NewInstance(type), depth + 1);
        }

        // ---- reading ----

        static void ReadFields(object target, JsonElement data, int depth)
        {
            foreach (var f in Fields(target.GetType()))
            {
                JsonElement value;
                if (!data.TryGetProperty(f.Name, out value) || typeof(Object).IsAssignableFrom(f.FieldType))
                    continue;
                object result;
                if (TryRead(value, f.FieldType, f.GetValue(target), depth, out result))
                    f.SetValue(target, result);
            }
        }

        static bool TryRead(JsonElement value, Type type, object current, int depth, out object result)
        {
            result = null;
            var elem = ElementType(type);
            if (elem != null)
            {
                if (value.ValueKind != JsonValueKind.Array)
                    return false;
                var items = new List<object>();
                foreach (var e in value.EnumerateArray())
                {
                    object item;
                    if (typeof(Object).IsAssignableFrom(elem) || !TryRead(e, elem, null, depth + 1, out item))
                        item = elem.IsValueType ? Activator.CreateInstance(elem) : null;
                    items.Add(item);
                }
                IList list = type.IsArray ? Array.CreateInstance(elem, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                    if (type.IsArray)
                        list[i] = items[i];
                    else
                        list.Add(items[i]);
                result = list;
                return true;
            }
            if (type == typeof(string))
            {
                if (value.ValueKind != JsonValueKind.String)
                    return false;
                result = value.GetString();
                return true;
            }
            if (type == typeof(bool))
            {
                if (value.ValueKind != JsonValueKind.True && value.ValueKind != JsonValueKind.False)
                    return false;
                result = value.GetBoolean();
                return true;
            }
            if (type.IsPrimitive || type.IsEnum)
                return TryReadNumber(value, type, out result);
            if (value.ValueKind != JsonValueKind.Object || depth >= MaxDepth)
                return false;
            var obj = current ?? Serialization.NewInstance(type);
            ReadFields(obj, value, depth + 1);
            result = obj;
            return true;
        }

        static bool TryReadNumber(JsonElement value, Type type, out object result)
        {
            result = null;
            var target = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
            try
            {
                object n;
                if (value.ValueKind == JsonValueKind.String)
                    n = double.Parse(value.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture);
                else if (value.ValueKind != JsonValueKind.Number)
                    return false;
                else if (target == typeof(ulong))
                    n = value.GetUInt64();
                else if (target == typeof(long))
                    n = value.GetInt64();
                else
                    n = value.GetDouble();
                if (target != typeof(float) && target != typeof(double) && n is double d)
                    n = Math.Round(d);
                result = type.IsEnum ? Enum.ToObject(type, Convert.ChangeType(n, target, CultureInfo.InvariantCulture)) : Convert.ChangeType(n, target, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                return false;
            }
        }
    }
}
