using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BundleHotFix
{
    /// <summary>
    /// The hot-fix updater's scene object. The bundles in bundleNameList are ready once each one has
    /// been downloaded into LoadAssetsManager.BundleFolder.
    /// </summary>
    public class UpdateAssetBundle : MonoBehaviour
    {
        public List<string> bundleNameList = new List<string>();

        public bool IsAllAssetsIsReady()
        {
            if (bundleNameList.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < bundleNameList.Count; i++)
            {
                if (!File.Exists(Path.Combine(LoadAssetsManager.BundleFolder, bundleNameList[i])))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
