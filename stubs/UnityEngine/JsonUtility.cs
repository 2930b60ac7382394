// Stand-in for UnityEngine.JsonUtility: Unity's serialization rules (public and [SerializeField] fields of [Serializable] types) on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var options = new JsonWriterOptions
            {
                Indented = prettyPrint,
                IndentSize = 4,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, options))
            {
                if (IsPlainSerializable(obj.GetType()) || obj is Object)
                    WriteObject(writer, obj, 0);
                else
                {
                    writer.WriteStartObject();
                    writer.WriteEndObject();
                }
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object target = Create(type);
            // Malformed text makes JsonNode.Parse throw a JsonException here, where Unity throws
            // an ArgumentException.
            if (JsonNode.Parse(json) is JsonObject node) ReadObject(node, target, 0);
            return target;
        }

        // the fields Unity serializes, base class first; a MonoBehaviour keeps only its script's own fields
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly) break;
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsFieldType(f.FieldType)) continue;
                    yield return f;
                }
        }

        static bool IsPlainSerializable(Type t) =>
            !t.IsAbstract && !t.IsGenericTypeDefinition && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !(t.Namespace ?? "").StartsWith("System")
            && t.IsDefined(typeof(SerializableAttribute), false);

        static bool IsElementType(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlainSerializable(t);

        static bool IsList(Type t) => t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static Type ElementOf(Type list) => list.IsArray ? list.GetElementType() : list.GetGenericArguments()[0];

        static bool IsFieldType(Type t)
        {
            if (IsList(t)) return (!t.IsArray || t.GetArrayRank() == 1) && IsElementType(ElementOf(t));
            return IsElementType(t);
        }

        static object Create(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth <= MaxDepth)
                foreach (FieldInfo f in SerializedFields(obj.GetType()))
                {
                    if (depth == MaxDepth && IsPlainSerializable(f.FieldType)) continue;
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
        {
            if (IsList(type))
            {
                Type element = ElementOf(type);
                w.WriteStartArray();
                if (value != null)
                    foreach (object item in (IList)value) WriteValue(w, item, element, depth);
                w.WriteEndArray();
            }
            else if (type == typeof(string)) w.WriteStringValue((string)value ?? "");
            else if (type == typeof(bool)) w.WriteBooleanValue((bool)value);
            else if (type.IsEnum) w.WriteNumberValue(Convert.ToInt64(value));
            else if (type == typeof(float)) w.WriteNumberValue(Finite((float)value));
            else if (type == typeof(double)) w.WriteNumberValue(Finite((double)value));
            else if (type == typeof(ulong)) w.WriteNumberValue((ulong)value);
            else if (type.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(value));
            else if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                // Every reference is written with instanceID 0 here; Unity writes the referenced
                // object's own instance ID.
                w.WriteNumber("instanceID", 0);
                w.WriteEndObject();
            }
            else WriteObject(w, value ?? Create(type), depth + 1);
        }

        static float Finite(float v) => float.IsFinite(v) ? v : 0f;
        static double Finite(double v) => double.IsFinite(v) ? v : 0d;

        static void ReadObject(JsonObject node, object target, int depth)
        {
            if (depth > MaxDepth) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (!node.TryGetPropertyValue(f.Name, out JsonNode value) || value == null) continue;
                if (TryRead(value, f.FieldType, f.GetValue(target), depth, out object result)) f.SetValue(target, result);
            }
        }

        static bool TryRead(JsonNode node, Type type, object current, int depth, out object result)
        {
            result = null;
            if (IsList(type))
            {
                if (!(node is JsonArray array)) return false;
                Type element = ElementOf(type);
                IList items = type.IsArray ? Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = null;
                    if (array[i] != null) TryRead(array[i], element, null, depth, out item);
                    if (item == null && element.IsValueType) item = Activator.CreateInstance(element);
                    if (type.IsArray) items[i] = item;
                    else items.Add(item);
                }
                result = items;
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type)) return true;
            if (IsPlainSerializable(type))
            {
                if (!(node is JsonObject obj)) return false;
                object target = current ?? Create(type);
                ReadObject(obj, target, depth + 1);
                result = target;
                return true;
            }
            if (!(node is JsonValue v)) return false;
            JsonElement e = v.GetValue<JsonElement>();
            try
            {
                if (type == typeof(string))
                {
                    if (e.ValueKind != JsonValueKind.String) return false;
                    result = e.GetString();
                }
                else if (type == typeof(bool))
                {
                    if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) result = e.GetBoolean();
                    else if (e.ValueKind == JsonValueKind.Number) result = e.GetDouble() != 0;
                    else return false;
                }
                else
                {
                    if (e.ValueKind != JsonValueKind.Number) return false;
                    if (type == typeof(float)) result = e.GetSingle();
                    else if (type == typeof(double)) result = e.GetDouble();
                    else
                    {
                        long n = e.TryGetInt64(out long l) ? l : (long)e.GetDouble();
                        result = type.IsEnum ? Enum.ToObject(type, n) : Convert.ChangeType(n, type);
                    }
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException)
            {
                return false;
            }
            return true;
        }
    }
}
