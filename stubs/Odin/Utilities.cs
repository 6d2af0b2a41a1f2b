// Stands in for Odin's utilities (Sirenix.Utilities): GlobalConfig<T> (one shared config asset, loaded
// from Resources), its GlobalConfig attribute, and the LINQ ForEach extension.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Sirenix.Utilities
{
    /// <summary>Names the folder of a GlobalConfig asset; in a build it loads from the Resources part of it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class GlobalConfigAttribute : Attribute
    {
        internal readonly string m_AssetPath;
        public bool UseAsset;

        public GlobalConfigAttribute(string assetPath)
        {
            m_AssetPath = assetPath;
        }
    }

    /// <summary>
    /// A config asset with one shared instance: the asset in Resources at the attribute's folder
    /// (the part after "Resources/") named as the type; without one, Instance makes a new one.
    /// </summary>
    public abstract class GlobalConfig<T> : ScriptableObject where T : GlobalConfig<T>, new()
    {
        static T s_Instance;

        static GlobalConfig()
        {
            EngineHost.Resetting += () => s_Instance = null;
        }

        public static bool HasInstanceLoaded => s_Instance != null;

        public static T Instance
        {
            get
            {
                LoadInstanceIfAssetExists();
                if (s_Instance == null) s_Instance = ScriptableObject.CreateInstance<T>();
                return s_Instance;
            }
        }

        /// <summary>Loads the asset when it is registered in Resources and none is loaded yet.</summary>
        public static void LoadInstanceIfAssetExists()
        {
            if (s_Instance == null) s_Instance = Resources.Load<T>(ResourcesPath());
        }

        static string ResourcesPath()
        {
            GlobalConfigAttribute attribute = typeof(T).GetCustomAttribute<GlobalConfigAttribute>(true);
            string folder = (attribute != null && attribute.m_AssetPath != null ? attribute.m_AssetPath : "").Replace('\\', '/').TrimEnd('/');
            int index = folder.LastIndexOf("Resources/", StringComparison.Ordinal);
            if (index >= 0) folder = folder.Substring(index + "Resources/".Length);
            else folder = "";
            return folder.Length == 0 ? typeof(T).Name : folder + "/" + typeof(T).Name;
        }
    }

    public static class LinqExtensions
    {
        /// <summary>Calls action on each item, and returns the source.</summary>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source) action(item);
            return source;
        }
    }
}
