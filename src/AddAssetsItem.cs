/*
 * Fills the SpawnPool on the same object with prefab pools whose prefabs come from asset bundles
 * through LoadAssetsManager, grouped by SceneType. Awake turns three parallel inspector lists into
 * lookup tables. PreLoadResources and PreLoadNormalTypeRes then load each prefab that is not yet
 * pooled, one per frame, register it as a PrefabPool, and unload the bundles they drew from.
 * AddNewPrefabPool does the same for a single prefab right away. UnLoadUnUseRes later drops the
 * pools and bundles whose scene type is neither Normal nor the manager's current one.
 */
using BundleHotFix;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
public class AddAssetsItem : AddItemBase
{
    /// <summary>
    /// Scene type of a whole bundle; only the unload pass reads these entries, to decide which
    /// bundles to release.
    /// </summary>
    [System.Serializable]
    public class AssetConfig
    {
        public SceneType sceneType;
        public string bundleName;
    }

    /// <summary>
    /// One prefab entry, built in Awake from the same index of the three parallel lists.
    /// </summary>
    public class AssetDataStruct
    {
        public string prefabName;
        public SceneType sceneType;
        public string bundleName;
    }


    public List<AssetConfig> assetConfigList = new List<AssetConfig>();
    /// <summary>
    /// Parallel to the inherited prefabNameList: index i of each list describes the same prefab.
    /// Awake walks prefabNameList's count, so both lists must be at least that long.
    /// </summary>
    public List<string> bundleNameList = new List<string>();
    public List<SceneType> sceneTypeList = new List<SceneType>();

    List<AssetDataStruct> assetsList = new List<AssetDataStruct>();

    /// <summary>
    /// assetTypeDic groups entries by scene type for the preload passes; prefabDataDic finds a
    /// single entry by prefab name for AddNewPrefabPool.
    /// </summary>
    private Dictionary<SceneType, List<AssetDataStruct>> assetTypeDic = new Dictionary<SceneType, List<AssetDataStruct>>();
    private Dictionary<string, AssetDataStruct> prefabDataDic = new Dictionary<string, AssetDataStruct>();
    public bool isRreshPrefab = false;
    /// <summary>
    /// Running preload coroutine, kept so that a new PreLoadResources call can stop it before
    /// starting another.
    /// </summary>
    private Coroutine corPreLoadRes;
    /// <summary>
    /// Stored here because the coroutine invokes it only after every load and unload has finished.
    /// </summary>
    private System.Action preLoadNormalTypeResCallBack;

    private void Awake()
    {
        // Every other method uses this pool, so the SpawnPool must sit on the same GameObject.
        pool = GetComponent<SpawnPool>();
        isRreshPrefab = false;
        for (int i = 0; i < prefabNameList.Count; i++)
        {
            AssetDataStruct asset = new AssetDataStruct();
            asset.prefabName = prefabNameList[i];
            asset.sceneType = sceneTypeList[i];
            asset.bundleName = bundleNameList[i];
            assetsList.Add(asset);
            if (!assetTypeDic.ContainsKey(asset.sceneType))
            {
                assetTypeDic.Add(asset.sceneType, new List<AssetDataStruct>());
            }
            assetTypeDic[asset.sceneType].Add(asset);
            // Dictionary.Add throws on a repeated key, so each prefab name may appear only once in
            // prefabNameList. The inherited prefabTypeDic is what IsPrefabCanUnLoad reads.
            prefabTypeDic.Add(asset.prefabName, asset.sceneType);

            prefabDataDic.Add(asset.prefabName, asset);
        }
    }

    /// <summary>
    /// A restarted pass re-collects all the requested types. Prefabs the stopped pass already
    /// pooled are skipped, because the loop checks pool.prefabs.
    /// </summary>
    public override void PreLoadResources(params SceneType[] types)
    {
        if (corPreLoadRes != null)
        {
            StopCoroutine(corPreLoadRes);
        }
        corPreLoadRes = StartCoroutine(IEPreLoadResources(types));
    }


    /// <summary>
    /// Example: types A and B hold 3 and 2 entries and one of them is already pooled. The pass
    /// makes 4 loads over 4 frames, then spends one frame per distinct bundle, then calls
    /// Resources.UnloadUnusedAssets. Types with no entries add nothing.
    /// </summary>
    IEnumerator IEPreLoadResources(params SceneType[] types)
    {
        List<AssetDataStruct> loadAssetList = new List<AssetDataStruct>();
        for (int i = 0; i < types.Length; i++)
        {
            SceneType type = types[i];
            if (assetTypeDic.ContainsKey(type))
            {
                loadAssetList.AddRange(assetTypeDic[type]);
            }
        }

        List<string> usingBundleList = new List<string>();

        for (int i = 0; i < loadAssetList.Count; i++)
        {
            AssetDataStruct assetData = loadAssetList[i];
            // This check keeps repeated calls, or types that share a prefab, from building a
            // second pool for the same name.
            if (!pool.prefabs.ContainsKey(assetData.prefabName))
            {
                Object obj =  LoadAssetsManager.Instance.LoadAsset(assetData.bundleName, assetData.prefabName);
                // A missing asset is logged and skipped, and its bundle is not recorded for
                // unloading.
                if(obj == null)
                {
                    Debug.LogError(assetData.prefabName + " is Not exist in resources " +  assetData.bundleName);
                    continue;
                }

                GameObject newGameObj = obj as GameObject;
                Transform tran = newGameObj.transform;             

                // Each bundle is recorded once, so it is unloaded only once at the end.
                if (!usingBundleList.Contains(assetData.bundleName))
                {
                    usingBundleList.Add(assetData.bundleName);  
                }
                // preloadAmount 0 registers the pool without creating any instance. The cull
                // settings are copied from the SpawnPool's res* fields.
                PrefabPool prefabP = new PrefabPool(tran);
                prefabP.preloadAmount = 0;
                prefabP.cullDespawned = true;
                prefabP.cullAbove = pool.resCullAbove;
                prefabP.cullDelay = pool.resCullDelay;
                prefabP.cullMaxPerPass = pool.resCullMaxPerPass;
                pool.CreatePrefabPool(prefabP);
                // Adding the pool to _perPrefabPoolOptions puts it in the list that SetPoolItem
                // walks to rewrite cull settings.
                pool._perPrefabPoolOptions.Add(prefabP);
                // Loading one prefab per frame spreads the cost over several frames.
                yield return null;
            }
        }

        // Bundles are released only after every prefab taken from them in this pass has been
        // turned into a pool.
        for (int i = 0; i < usingBundleList.Count; i++)
        {
            LoadAssetsManager.Instance.UnLoadAssetBundle(usingBundleList[i]);
            yield return null;
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Only Normal-type entries are collected, and the coroutine starts without stopping any pass
    /// already running. A null e replaces the earlier callback with null.
    /// </summary>
    public override void PreLoadNormalTypeRes(System.Action e = null)
    {
        preLoadNormalTypeResCallBack = e;
        List<AssetDataStruct> loadAssetList = new List<AssetDataStruct>();

        SceneType type = SceneType.Normal;
        if (assetTypeDic.ContainsKey(type))
        {
            loadAssetList.AddRange(assetTypeDic[type]);
        }
        StartCoroutine(IEPreloadNormalTypeRes(loadAssetList));
    }

    IEnumerator IEPreloadNormalTypeRes(List<AssetDataStruct> loadAssetList)
    {
        List<string> usingBundleList = new List<string>();

        for (int i = 0; i < loadAssetList.Count; i++)
        {
            AssetDataStruct assetData = loadAssetList[i];
            if (!pool.prefabs.ContainsKey(assetData.prefabName))
            {
                Object obj =  LoadAssetsManager.Instance.LoadAsset(assetData.bundleName, assetData.prefabName);
                GameObject newGameObj = obj as GameObject;
                // Handles both a missing asset and an asset that is not a GameObject, logging
                // either case and skipping it.
                Transform tran = newGameObj != null ? newGameObj.transform : null;
                if (tran == null)
                {
                    Debug.LogError(assetData.prefabName + " is Not exist in resources");
                    continue;
                }

                if (!usingBundleList.Contains(assetData.bundleName))
                {
                    usingBundleList.Add(assetData.bundleName);
                }


                PrefabPool prefabP = new PrefabPool(tran);
                prefabP.preloadAmount = 0;
                prefabP.cullDespawned = true;
                prefabP.cullAbove = pool.resCullAbove;
                prefabP.cullDelay = pool.resCullDelay;
                prefabP.cullMaxPerPass = pool.resCullMaxPerPass;
                pool.CreatePrefabPool(prefabP);
                pool._perPrefabPoolOptions.Add(prefabP);
                yield return null;
            }
        }

        for (int i = 0; i < usingBundleList.Count; i++)
        {
            LoadAssetsManager.Instance.UnLoadAssetBundle(usingBundleList[i]);
            yield return null;
        }
        Resources.UnloadUnusedAssets();

        // Set only here. ResourcesLoadManager.PreLoadResourcesNowCallBack reads this flag on every
        // item.
        isFinishPreLoad = true;
        if (preLoadNormalTypeResCallBack != null)
        {
            preLoadNormalTypeResCallBack.Invoke();
        }
    }

    /// <summary>
    /// Loads synchronously and creates one instance (preloadAmount 1). The name must have been in
    /// prefabNameList when Awake ran. It does not check pool.prefabs and does not unload the
    /// bundle.
    /// </summary>
    public override void AddNewPrefabPool(string prefabName)
    {
        if (!prefabDataDic.ContainsKey(prefabName))
        {
            Debug.LogError("no prefab " + prefabName);
            return;
        }
        AssetDataStruct assetData = prefabDataDic[prefabName];

        // The asset name here carries a ".prefab" extension, while both preload passes pass the
        // bare prefab name.
        GameObject newGameObj =  LoadAssetsManager.Instance.LoadAsset(assetData.bundleName, assetData.prefabName + ".prefab") as GameObject;
        if (newGameObj == null)
        {
            Debug.LogError(prefabName + " is Not exist in resources");
            return;
        }

        PrefabPool prefabP = new PrefabPool(newGameObj.transform);
        prefabP.preloadAmount = 1;
        prefabP.cullDespawned = true;
        prefabP.cullAbove = pool.resCullAbove;
        prefabP.cullDelay = pool.resCullDelay;
        prefabP.cullMaxPerPass = pool.resCullMaxPerPass;
        pool.CreatePrefabPool(prefabP);
        pool._perPrefabPoolOptions.Add(prefabP);
    }


    /// <summary>
    /// Restarting by name keeps a single delayed unload pass pending.
    /// </summary>
    public override void UnLoadUnUseRes()
    {
        StopCoroutine("IEUnLoadUnUseRes");
        StartCoroutine("IEUnLoadUnUseRes");
    }

    /// <summary>
    /// Waits 10 s, then removes each prefab pool that IsPrefabCanUnLoad allows, two frames apart.
    /// curResSceneType is read after the wait, so a scene change during the delay is respected.
    /// </summary>
    IEnumerator IEUnLoadUnUseRes()
    {
        yield return new WaitForSeconds(10f);

        for (int i = 0; i < prefabNameList.Count; i++)
        {
            if (IsPrefabCanUnLoad(prefabNameList[i]))
            {
                pool.RemovePrefabPoolAndResources(prefabNameList[i]);
                yield return null;
                yield return null;
            }
        }

        for (int i = 0; i < assetConfigList.Count; i++)
        {
            SceneType scType = assetConfigList[i].sceneType;
            // Example: with current type X, configs of type Normal or X keep their bundles and
            // every other config's bundle is unloaded.
            if (scType != SceneType.Normal && scType != ResourcesLoadManager.Instance.curResSceneType)
            {
                {
                    string bundleName = assetConfigList[i].bundleName;
                    LoadAssetsManager.Instance.UnLoadAssetBundle(bundleName);
                    yield return null;
                    yield return null;
                }
            }
        }

        // Runs Resources.UnloadUnusedAssets and a full GC once the pools and bundles are gone.
        ResourcesLoadManager.Instance.UnLoadUnUseResources();
    }

}
