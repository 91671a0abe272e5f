// Stand-in for Unity's UnityEngine.JsonUtility (engine not available here), plus the field mapping the stand-in
// uses for assets and scene values. Unity's rules: public or [SerializeField] fields (no properties, no statics),
// [Serializable] classes and structs, arrays and List<T>, enums as numbers; a null object or list is written empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityStandIn;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Always compact: Unity's ToJson(obj, prettyPrint) overload for indented output is absent
        /// here.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
                return "";
            var sb = new StringBuilder();
            Serial.Write(sb, obj, 0);
            return sb.ToString();
        }

        /// <summary>
        /// Unity's FromJson throws an ArgumentException when T is a MonoBehaviour or
        /// ScriptableObject; here refs is null, so object references and inline ScriptableObjects
        /// stay null.
        /// </summary>
        public static T FromJson<T>(string json) => (T)Serial.Convert(SceneBuilder.Parse(json), typeof(T), null);
    }
}

namespace UnityStandIn
{
    using UnityEngine;
    using Object = UnityEngine.Object;

    internal static class Serial
    {
        private static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        // Serialized fields, base class fields first.
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            if (type == null || engineBases.Contains(type) || type == typeof(object) || type == typeof(ValueType))
                return Enumerable.Empty<FieldInfo>();
            return Fields(type.BaseType).Concat(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))));
        }

        internal static bool IsSerializableClass(Type t) =>
            !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface
            && !typeof(Delegate).IsAssignableFrom(t) && (t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true
                || t.IsValueType && t.Namespace == "UnityEngine");

        // The element type of an array or List<T>, else null.
        internal static Type ElementOf(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        internal static object New(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);

        internal static void Populate(object target, JsonObject json, Func<string, Type, object> refs)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                if (json.TryGetPropertyValue(f.Name, out JsonNode node))
                    f.SetValue(target, Convert(node, f.FieldType, refs));
        }

        // Maps a JSON value onto a value of type t; strings for UnityEngine.Object types go to refs (null: left empty).
        internal static object Convert(JsonNode node, Type t, Func<string, Type, object> refs)
        {
            if (node == null)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            JsonValueKind kind = node.GetValueKind();
            if (t == typeof(string))
                return kind == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
            if (t.IsEnum)
                return kind == JsonValueKind.String ? Enum.Parse(t, node.GetValue<string>(), true) : Enum.ToObject(t, node.GetValue<long>());
            if (t == typeof(bool))
                return kind == JsonValueKind.String ? bool.Parse(node.GetValue<string>()) : kind == JsonValueKind.True;
            if (t.IsPrimitive || t == typeof(decimal))
                return System.Convert.ChangeType(kind == JsonValueKind.String ? node.GetValue<string>() : (object)node.GetValue<decimal>(), t, CultureInfo.InvariantCulture);
            if (t == typeof(LayerMask))
                return (LayerMask)(kind == JsonValueKind.Number ? node.GetValue<int>()
                    : LayerMask.GetMask(kind == JsonValueKind.Array ? node.AsArray().Select(n => (string)n).ToArray() : new[] { node.GetValue<string>() }));
            Type element = ElementOf(t);
            if (element != null)
            {
                // Nested arrays and lists are read here too; Unity's serializer does not support
                // an array or list whose elements are arrays or lists.
                List<object> items = kind == JsonValueKind.Array ? node.AsArray().Select(n => Convert(n, element, refs)).ToList() : new List<object>();
                IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                    if (t.IsArray)
                        list[i] = items[i];
                    else
                        list.Add(items[i]);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (kind == JsonValueKind.String)
                    return refs?.Invoke(node.GetValue<string>(), t);
                if (kind == JsonValueKind.Object && typeof(ScriptableObject).IsAssignableFrom(t) && refs != null)
                    return Inline(node.AsObject(), t, refs);
                return null;
            }
            if (kind == JsonValueKind.Object)
            {
                object obj = New(t);
                Populate(obj, node.AsObject(), refs);
                return obj;
            }
            if (kind == JsonValueKind.Array && t.IsValueType)
            {
                // [x, y, z] for a vector or colour: the fields in declaration order.
                object obj = Activator.CreateInstance(t);
                JsonArray a = node.AsArray();
                FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                for (int i = 0; i < a.Count && i < fs.Length; i++)
                    fs[i].SetValue(obj, Convert(a[i], fs[i].FieldType, refs));
                return obj;
            }
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        // A ScriptableObject written in place inside an asset: its type is the field's or the one "$type" names.
        private static ScriptableObject Inline(JsonObject json, Type t, Func<string, Type, object> refs)
        {
            // Unity's JsonUtility never builds a ScriptableObject from a nested JSON object; this
            // path needs refs, which FromJson never passes.
            Type type = json["$type"] != null ? SceneBuilder.FindType((string)json["$type"], t) : t;
            if (type == null || type.IsAbstract)
                return null;
            ScriptableObject so = ScriptableObject.Make(type);
            so.name = (string)json["name"] ?? "";
            Populate(so, json, refs);
            Player.Send(so, "OnEnable");
            return so;
        }

        internal static void Write(StringBuilder sb, object value, int depth)
        {
            Type t = value.GetType();
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(t))
            {
                if (!Writable(f.FieldType))
                    continue;
                if (!first)
                    sb.Append(',');
                first = false;
                sb.Append('"').Append(f.Name).Append("\":");
                WriteValue(sb, f.GetValue(value), f.FieldType, depth + 1);
            }
            sb.Append('}');
        }

        private static bool Writable(Type t)
        {
            Type element = ElementOf(t) ?? t;
            // A field holding a UnityEngine.Object reference is left out; Unity's ToJson writes
            // such a field as an instanceID object.
            return element.IsPrimitive || element.IsEnum || element == typeof(string) || IsSerializableClass(element);
        }

        private static void WriteValue(StringBuilder sb, object v, Type t, int depth)
        {
            if (t == typeof(string))
                sb.Append(JsonSerializer.Serialize((string)v ?? ""));
            else if (t.IsEnum)
                sb.Append(System.Convert.ToInt64(v));
            else if (t == typeof(bool))
                sb.Append((bool)v ? "true" : "false");
            else if (t == typeof(float))
                sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double))
                sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t.IsPrimitive)
                sb.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (ElementOf(t) is Type element)
            {
                sb.Append('[');
                int i = 0;
                foreach (object item in (IEnumerable)v ?? new object[0])
                {
                    if (i++ > 0)
                        sb.Append(',');
                    WriteValue(sb, item, element, depth);
                }
                sb.Append(']');
            }
            else if (depth <= 10)
                Write(sb, v ?? New(t), depth);
            else
                sb.Append("{}");
        }
    }
}
