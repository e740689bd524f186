// Stand-in for UnityEngine.Resources (Unity engine, not rebuilt): text assets, ScriptableObject
// assets and prefabs from the Resources folder beside the binaries; null for a missing prefab,
// blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".csv", ".txt", ".json", ".bytes" };
        static Dictionary<string, Type> typesByName;

        internal static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        internal static void ClearCache()
        {
            cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            if (!cache.TryGetValue(key, out Object asset) || asset == null)
            {
                asset = LoadUncached(path, systemTypeInstance);
                cache[key] = asset;
            }
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        static Object LoadUncached(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            string leaf = Path.GetFileName(path);
            bool wantsObject = typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object);
            if (wantsObject && File.Exists(file + ".prefab.json"))
            {
                GameObject prefab = PrefabBuilder.Build(File.ReadAllText(file + ".prefab.json"), leaf);
                return Pick(prefab, type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in textExtensions)
                {
                    if (File.Exists(file + ext))
                    {
                        return new TextAsset(File.ReadAllBytes(file + ext)) { name = leaf };
                    }
                }
                return null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(file + ".json"))
                {
                    return null;
                }
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = leaf;
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), so);
                Serialization.FillEmpty(so);
                return so;
            }
            if (wantsObject)
            {
                return null;
            }
            Object art = (Object)Activator.CreateInstance(type, true);
            art.name = leaf;
            return art;
        }

        static Object Pick(GameObject prefab, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component c = prefab.GetComponent(type);
                return c != null ? c : type.IsAbstract ? null : prefab.AddComponent(type);
            }
            return prefab;
        }

        /// <summary>Finds a class of the game or the stand-ins by its name, as a prefab file names it.</summary>
        internal static Type FindType(string name)
        {
            if (typesByName == null)
            {
                typesByName = new Dictionary<string, Type>();
                foreach (Type t in typeof(Resources).Assembly.GetTypes())
                {
                    if (t.IsNested || t.IsGenericTypeDefinition)
                    {
                        continue;
                    }
                    if (!typesByName.ContainsKey(t.Name) || t.Namespace == null)
                    {
                        typesByName[t.Name] = t;
                    }
                    typesByName[t.FullName] = t;
                }
            }
            return typesByName.TryGetValue(name, out Type found) ? found : null;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            get { return true; }
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return new System.IO.StreamReader(new System.IO.MemoryStream(data)).ReadToEnd(); }
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Serialization.NewInstance(type);
        }
    }
}
