// Stand-in for Unity's Resources, TextAsset and ScriptableObject (engine not available on .NET): assets come from files
// under <app>/Resources (text files as TextAssets, <path>.json as ScriptableObjects) and from Host.RegisterPrefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes, string name) { data = bytes; objName = name; }
        public byte[] bytes { get { return data; } }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            Serial.InitFields(o);
            return o;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static JsonSerializerOptions json;

        internal static void Reset() { cache.Clear(); }
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        static string LastPart(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        static Object Load(string path, Type type)
        {
            Object prefab;
            if (Host.prefabs.TryGetValue(path, out prefab)) return Pick(prefab, type);
            Object o;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                string key = "so:" + type.FullName + ":" + path;
                if (cache.TryGetValue(key, out o)) return o;
                var file = Path.Combine(Root, path + ".json");
                return File.Exists(file) ? cache[key] = FromJson(File.ReadAllText(file), type, LastPart(path)) : null;
            }
            var found = FindFile(path);
            if (found != null && type.IsAssignableFrom(typeof(TextAsset)))
            {
                if (!cache.TryGetValue("text:" + path, out o)) cache["text:" + path] = o = new TextAsset(File.ReadAllBytes(found), LastPart(path));
                return o;
            }
            // A path with no file and no registered prefab gives null in Unity, but here it gives
            // a cached, empty GameObject named after the last path part, with the requested
            // component added if it lacks one.
            if (found == null && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                if (!cache.TryGetValue("prefab:" + path, out o)) cache["prefab:" + path] = o = new GameObject(LastPart(path), false);
                var go = (GameObject)o;
                if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && go.GetComponent(type) == null) go.AddComponent(type);
                return Pick(go, type);
            }
            return null;
        }

        static Object Pick(Object asset, Type type)
        {
            var go = asset as GameObject ?? (asset is Component ? ((Component)asset).gameObject : null);
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (go != null && type.IsAssignableFrom(typeof(GameObject))) return go;
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        // Public fields of the asset class (and nested [Serializable] classes, arrays, lists) from JSON.
        internal static Object FromJson(string text, Type type, string name)
        {
            if (json == null)
            {
                var resolver = new DefaultJsonTypeInfoResolver();
                resolver.Modifiers.Add(ti =>
                {
                    // Fields whose type is an engine object, delegate, Type, bare interface or
                    // non-sealed abstract class are skipped, so asset references are never read
                    // from the JSON, unlike Unity's serializer, which stores references to engine
                    // objects.
                    foreach (var p in ti.Properties.ToList()) if (!Plain(p.PropertyType)) ti.Properties.Remove(p);
                });
                json = new JsonSerializerOptions
                {
                    IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip,
                    AllowTrailingCommas = true, TypeInfoResolver = resolver, NumberHandling = JsonNumberHandling.AllowReadingFromString
                };
                json.Converters.Add(new JsonStringEnumConverter());
            }
            var o = (Object)JsonSerializer.Deserialize(text, type, json);
            Serial.InitFields(o);
            o.objName = name;
            return o;
        }

        static bool Plain(Type t)
        {
            var e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericArguments().Length == 1 ? t.GetGenericArguments()[0] : t;
            return !typeof(Object).IsAssignableFrom(e) && !typeof(Delegate).IsAssignableFrom(e) && !(e.IsInterface && !t.IsGenericType)
                && (!e.IsAbstract || e.IsSealed) && e != typeof(Type);
        }
    }
}
