// Stand-in for UnityEngine's JsonUtility, through System.Text.Json, with Unity's serialization rules for fields.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MaxDepth = 10;
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            // Unity also accepts a ScriptableObject here; this check lets through MonoBehaviour
            // alone among engine objects, so any other engine object throws.
            if (obj is Object && !(obj is MonoBehaviour))
            {
                throw new ArgumentException("JsonUtility.ToJson does not support engine types.");
            }
            ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();
            JsonWriterOptions options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (Utf8JsonWriter writer = new Utf8JsonWriter(buffer, options))
            {
                WriteObject(writer, obj, 0);
            }
            return Encoding.UTF8.GetString(buffer.WrittenSpan);
        }

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (type.IsAbstract || type.IsInterface || typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            }
            object target = Activator.CreateInstance(type, true);
            using (JsonDocument doc = Parse(json))
            {
                ReadObject(doc.RootElement, target, 0);
            }
            return target;
        }

        private static JsonDocument Parse(string json)
        {
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            if (doc.RootElement.ValueKind != JsonValueKind.Object)
            {
                doc.Dispose();
                throw new ArgumentException("JSON must represent an object type.");
            }
            return doc;
        }

        /// <summary>Unity's rule: instance fields that are public or [SerializeField], not [NonSerialized], static, const or readonly, of a type it can write.</summary>
        private static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly)
                {
                    break;
                }
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    {
                        continue;
                    }
                    if (IsSerializableType(f.FieldType, true))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fields;
        }

        private static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t))
            {
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            }
            Type element = ElementType(t);
            if (element != null)
            {
                return allowCollection && IsSerializableType(element, false);
            }
            if (t.IsAbstract || t.IsInterface || t == typeof(object) || t.IsPointer || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly)
            {
                return true;
            }
            return t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
        }

        /// <summary>Element type of T[] or List&lt;T&gt;, else null.</summary>
        private static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        private static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo f in SerializedFields(obj.GetType()))
                {
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth);
                }
            }
            w.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
        {
            if (type == typeof(bool))
            {
                w.WriteBooleanValue((bool)value);
            }
            else if (type == typeof(string))
            {
                w.WriteStringValue((string)value ?? "");
            }
            else if (type == typeof(float))
            {
                w.WriteRawValue(FormatReal(((float)value).ToString("R", CultureInfo.InvariantCulture)), true);
            }
            else if (type == typeof(double))
            {
                w.WriteRawValue(FormatReal(((double)value).ToString("R", CultureInfo.InvariantCulture)), true);
            }
            else if (type.IsEnum)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (type == typeof(ulong))
            {
                w.WriteNumberValue((ulong)value);
            }
            else if (type.IsPrimitive)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                Object o = value as Object;
                w.WriteStartObject();
                w.WriteNumber("instanceID", o != null ? o.GetInstanceID() : 0);
                w.WriteEndObject();
            }
            else if (ElementType(type) != null)
            {
                Type element = ElementType(type);
                w.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(w, item, element, depth + 1);
                    }
                }
                w.WriteEndArray();
            }
            else
            {
                // Unity never writes null for a serializable class: it writes a default one.
                object obj = value ?? NewInstance(type);
                if (obj == null)
                {
                    w.WriteStartObject();
                    w.WriteEndObject();
                }
                else
                {
                    WriteObject(w, obj, depth + 1);
                }
            }
        }

        /// <summary>Non-finite values as Unity writes them; whole numbers keep a ".0".</summary>
        private static string FormatReal(string s)
        {
            if (s == "NaN" || s.Contains("Infinity") || s.Contains("∞"))
            {
                return s.StartsWith("-", StringComparison.Ordinal) ? "-Infinity" : (s == "NaN" ? "NaN" : "Infinity");
            }
            if (s.IndexOf('.') < 0 && s.IndexOf('E') < 0)
            {
                return s + ".0";
            }
            return s;
        }

        private static void ReadObject(JsonElement json, object target, int depth)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JsonElement value;
                if (!json.TryGetProperty(f.Name, out value))
                {
                    continue;
                }
                object current = f.GetValue(target);
                object read;
                if (TryRead(value, f.FieldType, current, depth, out read))
                {
                    f.SetValue(target, read);
                }
            }
        }

        private static bool TryRead(JsonElement v, Type type, object current, int depth, out object result)
        {
            result = null;
            try
            {
                if (type == typeof(bool))
                {
                    if (v.ValueKind != JsonValueKind.True && v.ValueKind != JsonValueKind.False)
                    {
                        return false;
                    }
                    result = v.GetBoolean();
                    return true;
                }
                if (type == typeof(string))
                {
                    if (v.ValueKind == JsonValueKind.Null)
                    {
                        result = "";
                        return true;
                    }
                    if (v.ValueKind != JsonValueKind.String)
                    {
                        return false;
                    }
                    result = v.GetString();
                    return true;
                }
                if (type.IsPrimitive || type.IsEnum)
                {
                    double d;
                    if (v.ValueKind == JsonValueKind.Number)
                    {
                        d = v.GetDouble();
                    }
                    else if (v.ValueKind == JsonValueKind.String && (type == typeof(float) || type == typeof(double)))
                    {
                        string s = v.GetString();
                        d = s == "NaN" ? double.NaN : s == "Infinity" ? double.PositiveInfinity : s == "-Infinity" ? double.NegativeInfinity : double.Parse(s, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return false;
                    }
                    if (type == typeof(float))
                    {
                        result = (float)d;
                    }
                    else if (type == typeof(double))
                    {
                        result = d;
                    }
                    else if (type.IsEnum)
                    {
                        result = Enum.ToObject(type, v.GetInt64());
                    }
                    else if (type == typeof(ulong))
                    {
                        result = v.GetUInt64();
                    }
                    else
                    {
                        result = Convert.ChangeType(v.GetInt64(), type, CultureInfo.InvariantCulture);
                    }
                    return true;
                }
                if (typeof(Object).IsAssignableFrom(type))
                {
                    // Object references are not resolved from instance IDs; the field keeps its value.
                    return false;
                }
                Type element = ElementType(type);
                if (element != null)
                {
                    if (v.ValueKind != JsonValueKind.Array)
                    {
                        return false;
                    }
                    List<object> items = new List<object>();
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        object read;
                        items.Add(TryRead(item, element, null, depth + 1, out read) ? read : Default(element));
                    }
                    IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (type.IsArray)
                        {
                            list[i] = items[i];
                        }
                        else
                        {
                            list.Add(items[i]);
                        }
                    }
                    result = list;
                    return true;
                }
                if (v.ValueKind != JsonValueKind.Object)
                {
                    return false;
                }
                object target = current ?? NewInstance(type);
                if (target == null)
                {
                    return false;
                }
                ReadObject(v, target, depth + 1);
                result = target;
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }

        private static object Default(Type t)
        {
            if (t == typeof(string))
            {
                return "";
            }
            return typeof(Object).IsAssignableFrom(t) ? null : NewInstance(t);
        }

        private static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }
    }
}
