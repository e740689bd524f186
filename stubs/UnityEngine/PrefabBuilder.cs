// Part of the Unity engine stand-in: builds a prefab from its file (Resources/<path>.prefab.json)
// and fills the inspector's references as the editor's scene and prefab data would.
//
// A prefab file is one object: {"name", "active", "tag", "layer", "position", "rotation" (Euler),
// "scale", "components": [{"type": "ClassName", "<field>": value, ...}], "children": [...]}.
// A reference is a path from the prefab's root ("" is the root, "Top/Button" a child, "." the
// object that holds the component), or
// "@Resources/Path" for another asset. An event (Button.onClick) lists its calls as
// "ClassName.Method", "path:ClassName.Method" or "ClassName.Method(argument)". An object with
// "prefab": "Resources/Path" is a copy of that prefab, changed by the object's other keys.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class PrefabBuilder
    {
        const int MaxFillDepth = 3;

        static readonly JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        public static GameObject Build(string json, string defaultName)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
                HashSet<Component> prebuilt = new HashSet<Component>();
                GameObject root = BuildObject(doc.RootElement, defaultName, null, pending, prebuilt);
                SetFields(root, pending, prebuilt);
                return root;
            }
        }

        /// <summary>
        /// Builds a scene file ({"objects": [object, ...]}, each object as in a prefab file, paths
        /// starting at a top object's name) and wakes its objects as the player does at scene load.
        /// </summary>
        public static List<GameObject> BuildScene(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
                HashSet<Component> prebuilt = new HashSet<Component>();
                GameObject holder = new GameObject("Scene", true);
                foreach (JsonElement e in doc.RootElement.GetProperty("objects").EnumerateArray())
                {
                    BuildObject(e, "GameObject", holder.transform, pending, prebuilt);
                }
                SetFields(holder, pending, prebuilt);
                List<GameObject> roots = new List<GameObject>();
                foreach (Transform t in holder.transform)
                {
                    t.SetParent(null, false);
                    roots.Add(t.gameObject);
                }
                foreach (GameObject go in roots)
                {
                    EngineLoop.MakeLive(go);
                }
                return roots;
            }
        }

        /// <summary>Sets the fields the file names, then fills the rest; copies of other prefabs were filled when those were built.</summary>
        static void SetFields(GameObject root, List<KeyValuePair<Component, JsonElement>> pending, HashSet<Component> prebuilt)
        {
            HashSet<string> explicitFields = new HashSet<string>();
            foreach (KeyValuePair<Component, JsonElement> p in pending)
            {
                GameObject self = p.Key.gameObject;
                Func<string, Type, Object> resolve = (path, type) => Resolve(root, self, path, type);
                foreach (JsonProperty prop in p.Value.EnumerateObject())
                {
                    if (prop.Name == "type")
                    {
                        continue;
                    }
                    explicitFields.Add(p.Key.GetInstanceID() + "." + prop.Name);
                }
                Serialization.ReadFields(p.Value, p.Key, resolve, "type");
            }
            FillAll(root, explicitFields, prebuilt);
        }

        static GameObject BuildObject(JsonElement e, string defaultName, Transform parent, List<KeyValuePair<Component, JsonElement>> pending, HashSet<Component> prebuilt)
        {
            string name = e.TryGetProperty("name", out JsonElement n) ? n.GetString() : null;
            GameObject go;
            if (e.TryGetProperty("prefab", out JsonElement prefab))
            {
                go = (GameObject)Cloner.Clone(Resources.Load<GameObject>(prefab.GetString()), parent, true);
                go.name = name ?? System.IO.Path.GetFileName(prefab.GetString());
                List<Component> copied = new List<Component>();
                Collect(go.transform, copied);
                prebuilt.UnionWith(copied);
            }
            else
            {
                go = new GameObject(name ?? defaultName, true);
                go.transform.SetParent(parent, false);
            }
            if (e.TryGetProperty("active", out JsonElement active) && active.ValueKind == JsonValueKind.False)
            {
                go.SetActive(false);
            }
            if (e.TryGetProperty("tag", out JsonElement tag))
            {
                go.tag = tag.GetString();
            }
            if (e.TryGetProperty("layer", out JsonElement layer))
            {
                go.layer = layer.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(layer.GetString()) : layer.GetInt32();
            }
            if (e.TryGetProperty("position", out JsonElement pos))
            {
                go.transform.localPosition = (Vector3)Serialization.FromJson(pos, typeof(Vector3), null);
            }
            if (e.TryGetProperty("rotation", out JsonElement rot))
            {
                go.transform.localRotation = (Quaternion)Serialization.FromJson(rot, typeof(Quaternion), null);
            }
            if (e.TryGetProperty("scale", out JsonElement scale))
            {
                go.transform.localScale = (Vector3)Serialization.FromJson(scale, typeof(Vector3), null);
            }
            if (e.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = Resources.FindType(typeName);
                    if (type == null)
                    {
                        throw new ArgumentException("Prefab names an unknown component type: " + typeName);
                    }
                    // A second entry of a type the object already has, or an entry on a prefab
                    // copy, sets fields on the existing component instead of adding one, where
                    // Unity can hold several components of one type.
                    Component component = go.GetComponent(type);
                    if (component == null)
                    {
                        component = go.AddComponent(type);
                    }
                    pending.Add(new KeyValuePair<Component, JsonElement>(component, c));
                }
            }
            if (e.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    BuildObject(child, "GameObject", go.transform, pending, prebuilt);
                }
            }
            return go;
        }

        static Object Resolve(GameObject root, GameObject self, string path, Type type)
        {
            if (path.StartsWith("@"))
            {
                return Resources.Load(path.Substring(1), type);
            }
            GameObject go;
            if (path == "*")
            {
                Component found = root.GetComponentInChildren(type, true);
                return found;
            }
            if (path == ".")
            {
                go = self;
            }
            else if (path == "")
            {
                go = root;
            }
            else
            {
                Transform t = root.transform.Find(path);
                if (t == null)
                {
                    throw new ArgumentException("Prefab " + root.name + " has no object at " + path);
                }
                go = t.gameObject;
            }
            return Pick(go, type);
        }

        static Object Pick(GameObject go, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                return go;
            }
            return go.GetComponent(type);
        }

        /// <summary>Gives each null inspector reference of the game's components a child named after the field.</summary>
        static void FillAll(GameObject root, HashSet<string> explicitFields, HashSet<Component> prebuilt)
        {
            List<Component> all = new List<Component>();
            Collect(root.transform, all);
            foreach (Component c in all)
            {
                if (prebuilt.Contains(c))
                {
                    continue;
                }
                Fill(c, 0, new List<Type>(), explicitFields);
            }
        }

        static void Collect(Transform t, List<Component> list)
        {
            list.AddRange(t.gameObject.components);
            foreach (Transform child in t.children)
            {
                Collect(child, list);
            }
        }

        /// <summary>
        /// Unity leaves an unassigned reference null. Here each null GameObject or Component field
        /// of the game's classes gets the child named after the field, reused if present, with a
        /// component of that type, which is filled in turn. Fields named in the file, hidden from
        /// the inspector, abstract, or of a type already up the chain are left alone. Depth limits
        /// the fill to three levels of new children, and a component made at the third level keeps
        /// its null fields.
        /// </summary>
        static void Fill(Component c, int depth, List<Type> chain, HashSet<string> explicitFields)
        {
            Type ct = c.GetType();
            if (ct.Namespace != null && ct.Namespace.StartsWith("UnityEngine"))
            {
                return;
            }
            chain.Add(ct);
            Serialization.FillEmpty(c);
            foreach (FieldInfo f in Serialization.SerializedFields(ct))
            {
                if (explicitFields.Contains(c.GetInstanceID() + "." + f.Name))
                {
                    continue;
                }
                object value = f.GetValue(c);
                Type ft = f.FieldType;
                if (!typeof(Object).IsAssignableFrom(ft))
                {
                    continue;
                }
                if ((Object)value != null || f.IsDefined(typeof(HideInInspector)) || ft.IsAbstract || depth >= MaxFillDepth || chain.Contains(ft))
                {
                    continue;
                }
                if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft))
                {
                    continue;
                }
                Transform existing = c.transform.Find(f.Name);
                GameObject child = existing != null ? existing.gameObject : new GameObject(f.Name, true);
                child.transform.SetParent(c.transform, false);
                if (ft == typeof(GameObject))
                {
                    f.SetValue(c, child);
                    continue;
                }
                Component target = child.GetComponent(ft);
                bool added = target == null;
                if (added)
                {
                    target = child.AddComponent(ft);
                }
                f.SetValue(c, target);
                if (added)
                {
                    Fill(target, depth + 1, new List<Type>(chain), explicitFields);
                }
            }
        }

        /// <summary>Reads an event's calls from a prefab file: "ClassName.Method", "path:ClassName.Method(argument)".</summary>
        internal static void ReadEvent(JsonElement e, UnityEventBase target, Func<string, Type, Object> resolve)
        {
            foreach (JsonElement call in e.EnumerateArray())
            {
                string text = call.GetString();
                // A call with no path goes to the first component of that class anywhere under the
                // root, inactive objects included, whereas Unity's events store the target object
                // itself.
                string path = "*";
                int colon = text.IndexOf(':');
                if (colon >= 0)
                {
                    path = text.Substring(0, colon);
                    text = text.Substring(colon + 1);
                }
                string argument = null;
                int paren = text.IndexOf('(');
                if (paren >= 0)
                {
                    argument = text.Substring(paren + 1, text.LastIndexOf(')') - paren - 1);
                    text = text.Substring(0, paren);
                }
                int dot = text.LastIndexOf('.');
                Type type = Resources.FindType(text.Substring(0, dot));
                Object targetObject = resolve(path, type);
                if (targetObject == null)
                {
                    throw new ArgumentException("Event call " + call.GetString() + " finds no " + text.Substring(0, dot));
                }
                target.AddPersistentCall(targetObject, text.Substring(dot + 1), argument);
            }
        }
    }
}
