// Stand-in for Unity's UnityEngine.JsonUtility (engine not available here) with Unity's rules: only public and
// [SerializeField] fields (no properties, no dictionaries), exact case-sensitive names, unknown names ignored,
// missing names keep their defaults, nested classes only when [Serializable].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            // Text that is not valid JSON makes JToken.Parse throw Newtonsoft's
            // JsonReaderException, where Unity throws ArgumentException.
            if (!(JToken.Parse(json) is JObject o))
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            return ReadObject(o, type);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static object ReadObject(JObject o, Type type)
        {
            object obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo f in SerializedFields(type))
            {
                if (o.TryGetValue(f.Name, out JToken token) && TryRead(token, f.FieldType, out object value))
                {
                    f.SetValue(obj, value);
                }
            }
            return obj;
        }

        private static bool TryRead(JToken token, Type type, out object value)
        {
            value = null;
            if (typeof(Object).IsAssignableFrom(type) || typeof(IDictionary).IsAssignableFrom(type))
            {
                return false;
            }
            if (token.Type == JTokenType.Null)
            {
                return !type.IsValueType;
            }
            // Element types that are themselves arrays or lists are read too, through the
            // recursive TryRead in the loop below, though Unity's serializer skips nested
            // containers.
            Type element = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                if (!(token is JArray array))
                {
                    return false;
                }
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JToken item in array)
                {
                    list.Add(TryRead(item, element, out object v) ? v : element.IsValueType ? Activator.CreateInstance(element) : null);
                }
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(element, list.Count);
                    list.CopyTo(a, 0);
                    value = a;
                }
                else
                {
                    value = list;
                }
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            {
                try
                {
                    value = token.ToObject(type);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            if (token is JObject obj && (type.Attributes & TypeAttributes.Serializable) != 0)
            {
                value = ReadObject(obj, type);
                return true;
            }
            return false;
        }
    }
}
