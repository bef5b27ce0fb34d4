// Stand-in for UnityEngine.Resources: text files come from <program folder>/Resources/<path>.*; anything else is a placeholder asset (a prefab is a placeholder GameObject named after the path's last part).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            // A missing path gives a placeholder object here, where Unity gives null.
            return (Object)LoadText(path) ?? Prefab(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            Type t = typeof(T);
            if (t == typeof(TextAsset))
                return LoadText(path) as T;
            if (t == typeof(Object))
                return (T)Load(path);
            if (t == typeof(GameObject))
                return Prefab(path) as T;
            if (typeof(Component).IsAssignableFrom(t))
                return Prefab(path).GetComponent<T>();
            string key = t.FullName + ":" + path;
            if (!cache.TryGetValue(key, out Object asset))
            {
                // Other types give a new blank instance named after the path's last part, cached
                // per type and path, where Unity gives null for a missing asset; a type without a
                // parameterless constructor gives null.
                if (t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null)
                    return null;
                asset = (Object)Activator.CreateInstance(t);
                asset.name = LastPart(path);
                cache[key] = asset;
            }
            return (T)asset;
        }

        internal static void Clear()
        {
            cache.Clear();
        }

        static TextAsset LoadText(string path)
        {
            string key = "text:" + path;
            if (cache.TryGetValue(key, out Object found))
                return (TextAsset)found;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string last = Path.GetFileName(full);
            if (!Directory.Exists(dir))
                return null;
            var files = Directory.GetFiles(dir, last + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) != last || file.EndsWith(".meta", StringComparison.Ordinal))
                    continue;
                var asset = new TextAsset(File.ReadAllText(file));
                asset.name = last;
                cache[key] = asset;
                return asset;
            }
            return null;
        }

        static GameObject Prefab(string path)
        {
            string key = "prefab:" + path;
            if (!cache.TryGetValue(key, out Object found) || found.destroyed)
            {
                var go = new GameObject(LastPart(path), true, false);
                go.isPlaceholder = true;
                found = go;
                cache[key] = go;
            }
            return (GameObject)found;
        }

        static string LastPart(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }
    }
}
