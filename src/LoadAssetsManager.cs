/*
 * Opens hot-fix bundles from BundleFolder when first asked for and keeps each one in bundleDict by
 * name, so later loads reuse it instead of reading the file again. LoadAsset goes through
 * GetAssetBundleByName, and the building, csv and audio helpers are LoadAsset with fixed bundle
 * and asset names. A bundle stays cached until UnLoadAssetBundle removes it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BundleHotFix
{
    /// <summary>
    /// Loads assets from the asset bundles that the hot-fix update has downloaded into
    /// BundleFolder, keeping each bundle open until it is unloaded.
    /// </summary>
    public class LoadAssetsManager : SingletonBase<LoadAssetsManager>
    {
        private const string buildingBundleName = "building";
        private const string csvBundleName = "csv";
        private const string audioBundleName = "audio";
        private const string audioContainerName = "AudioContainer";

        private Dictionary<string, AssetBundle> bundleDict = new Dictionary<string, AssetBundle>();

        public static string BundleFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "AssetBundles"); }
        }

        /// <summary>
        /// Null when the bundle has not been downloaded.
        /// </summary>
        public AssetBundle GetAssetBundleByName(string bundleName)
        {
            AssetBundle bundle;
            if (bundleDict.TryGetValue(bundleName, out bundle))
            {
                return bundle;
            }
            bundle = AssetBundle.LoadFromFile(Path.Combine(BundleFolder, bundleName));
            // Only a successful load is cached, so a bundle file downloaded later is found on the
            // next call.
            if (bundle != null)
            {
                bundleDict.Add(bundleName, bundle);
            }
            return bundle;
        }

        public Object LoadAsset(string bundleName, string assetName)
        {
            AssetBundle bundle = GetAssetBundleByName(bundleName);
            if (bundle == null)
            {
                // The typed helpers also return null here, and when the asset is not of the type
                // they cast to.
                return null;
            }
            return bundle.LoadAsset<Object>(assetName);
        }

        public void UnLoadAssetBundle(string bundleName)
        {
            AssetBundle bundle;
            if (bundleDict.TryGetValue(bundleName, out bundle))
            {
                bundleDict.Remove(bundleName);
                // The entry is removed first, so a later call opens the file again. Unload(false)
                // releases the bundle but keeps assets already loaded from it, so objects in use
                // stay intact.
                bundle.Unload(false);
            }
        }

        public GameObject LoadBuildingGameObject(string name)
        {
            return LoadAsset(buildingBundleName, name) as GameObject;
        }

        public TextAsset GetCSVData(string fileName)
        {
            return LoadAsset(csvBundleName, fileName) as TextAsset;
        }

        public GameObject LoadAudioContainer()
        {
            return LoadAsset(audioBundleName, audioContainerName) as GameObject;
        }
    }
}
