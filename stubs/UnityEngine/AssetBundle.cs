// Stand-in for UnityEngine.AssetBundle (Unity engine, not rebuilt): no bundle is ever loaded here, so every lookup finds nothing.
using System;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        AssetBundle()
        {
        }

        /// <summary>There are no bundle files here: like Unity for a file that is not a bundle, this gives null.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            return null;
        }

        public string[] GetAllAssetNames()
        {
            return new string[0];
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)LoadAsset(name, typeof(T));
        }

        public Object LoadAsset(string name, Type type)
        {
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            DestroyImmediate(this);
        }
    }
}
