// Stand-in for Unity's UnityEngine.Resources (engine not available here): text files under Engine.ResourcesRoot
// become TextAssets, game component names become prefab assets, anything else a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Host;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static void ClearCache() => s_Cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Prefabs are cached per path (a component request returns that component of the prefab).
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            bool prefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            path = path.Replace('\\', '/').Trim('/');
            string key = path + "|" + (prefab ? "prefab" : type.FullName);
            if (!s_Cache.TryGetValue(key, out Object result) || !result)
            {
                result = Engine.ResourceProvider?.Invoke(path, type) ?? LoadDefault(path, type, prefab);
                if (result is Component c)
                {
                    result = c.gameObject;
                }
                if (result != null)
                {
                    s_Cache[key] = result;
                }
            }
            return result is GameObject go && type != typeof(GameObject) && type != typeof(Object) ? go.GetComponent(type) : result;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(Engine.ResourcesRoot, path.Replace('\\', '/').Trim('/'));
            if (Directory.Exists(dir))
            {
                var files = new List<string>(Directory.GetFiles(dir));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (FromFile(file, typeof(T)) is T asset)
                    {
                        list.Add(asset);
                    }
                }
            }
            return list.ToArray();
        }

        private static Object LoadDefault(string path, Type type, bool prefab)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Engine.ResourcesRoot, path));
            string stem = Path.GetFileName(path);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    if (string.Equals(Path.GetFileNameWithoutExtension(file), stem, StringComparison.OrdinalIgnoreCase))
                    {
                        Object asset = FromFile(file, type);
                        if (asset != null)
                        {
                            return asset;
                        }
                    }
                }
            }
            // When no file matches, a request for a GameObject or component gets a new prefab
            // named after the last path part, and any other type except Object gets a placeholder.
            // Unity returns null for a resource that is missing.
            if (prefab)
            {
                var components = new List<Type>();
                Type named = Engine.FindGameType(stem);
                if (named != null)
                {
                    components.Add(named);
                }
                if (type != typeof(GameObject) && !type.IsAbstract && (named == null || !type.IsAssignableFrom(named)))
                {
                    components.Add(type);
                }
                return Engine.CreatePrefab(stem, components.ToArray());
            }
            return type == typeof(Object) ? null : Engine.CreatePlaceholder(type, stem);
        }

        private static Object FromFile(string file, Type type)
        {
            Object asset = type.IsAssignableFrom(typeof(TextAsset))
                ? new TextAsset(File.ReadAllBytes(file))
                : Engine.CreatePlaceholder(type, null);
            if (asset != null)
            {
                asset.name = Path.GetFileNameWithoutExtension(file);
            }
            return asset;
        }
    }
}
