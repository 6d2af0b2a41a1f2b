// Stands in for the Unity engine: the serializer's part in making an object. After loading,
// Unity leaves serialized fields of [Serializable] classes, lists, arrays and strings non-null;
// objects made in code get the same defaults here, before Awake.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Fills null serialized fields (public or SerializeField, not readonly, const or
    /// NonSerialized) with an empty string, empty one-dimensional array, new List or new project
    /// [Serializable] instance, walking base types up to Object and recursing into such instances,
    /// stopping past depth 7 or at an already visited object.
    /// </summary>
    internal static class Serializer
    {
        const int k_MaxDepth = 7;

        internal static void FillDefaults(object target) => Fill(target, 0, new HashSet<object>());

        static void Fill(object target, int depth, HashSet<object> visited)
        {
            if (target == null || depth > k_MaxDepth || !visited.Add(target))
                return;
            for (Type type = target.GetType(); type != null && type != typeof(object) && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(field))
                        continue;
                    object value = field.GetValue(target);
                    if (value == null)
                    {
                        value = MakeDefault(field.FieldType);
                        if (value == null)
                            continue;
                        field.SetValue(target, value);
                    }
                    if (IsSerializableClass(value.GetType()))
                        Fill(value, depth + 1, visited);
                }
            }
        }

        static bool IsSerialized(FieldInfo field)
        {
            if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            return field.IsPublic || field.IsDefined(typeof(SerializeField), true);
        }

        static object MakeDefault(Type type)
        {
            if (type == typeof(string))
                return string.Empty;
            if (type.IsArray)
                return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (IsSerializableClass(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return null;
        }

        /// <summary>A concrete [Serializable] class of the project's (not the .NET library's, not a UnityEngine.Object, not a delegate).</summary>
        static bool IsSerializableClass(Type type) =>
            type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition
            && type.IsDefined(typeof(SerializableAttribute), false)
            && !(type.Namespace ?? string.Empty).StartsWith("System")
            && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);
    }
}
