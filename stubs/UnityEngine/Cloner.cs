// Part of the Unity engine stand-in: Instantiate, which copies a whole hierarchy with its
// components' serialized fields, references inside the copy pointing at the copy.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool asAsset)
        {
            GameObject sourceRoot = original is GameObject g ? g : original is Component c ? c.gameObject : null;
            if (sourceRoot == null)
            {
                return original.CloneAsset();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject root = CopyTree(sourceRoot, map, sources);
            foreach (Component source in sources)
            {
                Component copy = (Component)map[source];
                Serialization.CopyFields(source, copy, map);
                if (source is Behaviour b)
                {
                    ((Behaviour)copy).enabledFlag = b.enabledFlag;
                }
            }
            root.name = sourceRoot.name + "(Clone)";
            Transform t = root.transform;
            if (parent != null)
            {
                t.SetParent(parent, false);
            }
            if (!asAsset && (parent == null || parent.gameObject.InScene))
            {
                EngineLoop.MakeLive(root);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            map[source] = copy;
            Transform st = source.transform;
            Transform ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[st] = ct;
            sources.Add(st);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = (Component)Serialization.NewInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
                sources.Add(c);
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, sources);
                childCopy.transform.SetParent(ct, false);
            }
            return copy;
        }
    }
}
