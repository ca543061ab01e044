// Stand-in for UnityEngine.JsonUtility: Unity's field-only JSON rules on top of Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new() { ContractResolver = new Resolver(), DateParseHandling = DateParseHandling.None };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, Formatting.None, settings);

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            // Array and List types pass this check and are read from a JSON array. Unity's
            // JsonUtility does not support an array at the top level.
            if (typeof(Object).IsAssignableFrom(typeof(T)) || typeof(T).IsAbstract)
                throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{typeof(T).Name}.'");
            return Parse(() => JsonConvert.DeserializeObject<T>(json, settings));
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            Parse(() => { JsonConvert.PopulateObject(json, objectToOverwrite, settings); return 0; });
        }

        static T Parse<T>(Func<T> read)
        {
            try { return read(); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new Stack<Type>();
            for (var t = type; t != null && t != typeof(object) && !(t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t)); t = t.BaseType) chain.Push(t);
            return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => Object.IsSerialized(f) && Serializable(f.FieldType))
                .GroupBy(f => f.Name).Select(g => g.First());
        }

        static Type Element(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Serializable(Type t)
        {
            var e = Element(t);
            if (e != null) return (!t.IsArray || t.GetArrayRank() == 1) && Element(e) == null && Serializable(e);
            return t.IsPrimitive || t == typeof(string) || t.IsEnum || Composite(t);
        }

        static bool Composite(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract
            && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        static bool Loops(Type t, HashSet<Type> path)
        {
            if (!path.Add(t)) return true;
            if (Fields(t).Any(f => Composite(f.FieldType) && Loops(f.FieldType, path))) return true;
            path.Remove(t);
            return false;
        }

        class Resolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization ms) => Fields(type).Select(f =>
            {
                var p = CreateProperty(f, MemberSerialization.Fields);
                p.Readable = p.Writable = true;
                p.Ignored = false;
                if (f.FieldType == typeof(string) || Element(f.FieldType) != null
                    || !f.FieldType.IsValueType && f.FieldType.GetConstructor(Type.EmptyTypes) != null && !Loops(f.FieldType, new()))
                {
                    p.ValueProvider = new Filler(p.ValueProvider, f.FieldType);
                    p.ObjectCreationHandling = ObjectCreationHandling.Replace;
                }
                return p;
            }).ToList();
        }

        class Filler(IValueProvider inner, Type type) : IValueProvider
        {
            public object GetValue(object target) => inner.GetValue(target) ?? (type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
            public void SetValue(object target, object value) => inner.SetValue(target, value);
        }
    }
}
