/*
 * Fills the SpawnPool on the same object with prefab pools loaded from the Resources folder by
 * path, grouped by SceneType. Awake derives each prefab name from the last segment of its path and
 * fills the shared tables, including the inherited prefabNameList. The preload passes load each
 * path that is not yet pooled through LoadResourcesByPath, while AddNewPrefabPool loads one by
 * name. Unloading uses the inherited UnLoadUnUseRes.
 */
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[ExecuteInEditMode]
public class AddResourcesItem : AddItemBase
{

    [System.Serializable]
    public class ResourcesPathData
    {
        public SceneType sceneType;
        public string resPath;
    }

    /// <summary>
    /// Parallel to resourcesLableList: index i of each gives one path and its scene type. Awake
    /// walks resourcesLableList's count.
    /// </summary>
    public List<string> resourcesPathList = new List<string>();
    public List<SceneType> resourcesLableList = new List<SceneType>();
    public List<ResourcesPathData> resPathConfigList;

    /// <summary>
    /// resTypeListDic groups full paths by scene type, and resourcesPathDic maps a prefab name to
    /// its full path.
    /// </summary>
    Dictionary<SceneType, List<string>> resTypeListDic = new Dictionary<SceneType, List<string>>();

    Dictionary<string, string> resourcesPathDic = new Dictionary<string, string>();

    public bool isRreshPrefab = false;
    private Coroutine corPreLoadRes;
    private System.Action PreLoadNormalTypeResCallBack;

    private void Awake()
    {
        pool = GetComponent<SpawnPool>();
        // Clearing first means whatever the inspector serialized into the inherited collections is
        // replaced by names derived from the paths.
        resTypeListDic.Clear();
        prefabTypeDic.Clear();
        prefabNameList.Clear();
        for (int i = 0; i < resourcesLableList.Count; i++)
        {
            SceneType typeName = resourcesLableList[i];
            string resPath = resourcesPathList[i];
            if (!resTypeListDic.ContainsKey(typeName))
            {
                List<string> resList = new List<string>();
                resTypeListDic.Add(typeName, resList);
            }
            resTypeListDic[typeName].Add(resPath);

            // Example: "Effect/Hit/Spark" gives "Spark". A path without '/' gives LastIndexOf -1,
            // so the whole string is used.
            string prefabName = resPath.Substring(resPath.LastIndexOf('/') + 1);
            // Add throws if two paths end in the same name.
            prefabTypeDic.Add(prefabName, typeName);
            prefabNameList.Add(prefabName);

            resourcesPathDic.Add(prefabName, resPath);
        }
    }

    public override void PreLoadResources(params SceneType[] types)
    {
        if (corPreLoadRes != null)
        {
            StopCoroutine(corPreLoadRes);
        }
        corPreLoadRes = StartCoroutine(IEPreLoadResources(types));
    }

    /// <summary>
    /// One path per frame. Unlike the Normal pass, there is no callback and no finish flag.
    /// </summary>
    IEnumerator IEPreLoadResources(params SceneType[] types)
    {
        List<string> resPathList = new List<string>();
        for (int i = 0; i < types.Length; i++)
        {
            if (resTypeListDic.ContainsKey(types[i]))
            {
                resPathList.AddRange(resTypeListDic[types[i]]);
            }
        }

        for (int i = 0; i < resPathList.Count; i++)
        {
            string path = resPathList[i];
            LoadResourcesByPath(path);
            yield return null;
        }
    }

    /// <summary>
    /// When e is null, a callback stored by an earlier call is kept and still invoked. The
    /// coroutine starts without stopping earlier passes.
    /// </summary>
    public override void PreLoadNormalTypeRes(System.Action e = null)
    {
        isFinishPreLoad = false;
        if (e != null)
        {
            PreLoadNormalTypeResCallBack = e;
        }
        List<string> resPathList = new List<string>();
        if (resTypeListDic.ContainsKey(SceneType.Normal))
        {
            resPathList.AddRange(resTypeListDic[SceneType.Normal]);
        }
        StartCoroutine(IELoadResourcesByPath(resPathList));
    }

    IEnumerator IELoadResourcesByPath(List<string> resPathList)
    {
        for (int i = 0; i < resPathList.Count; i++)
        {
            string path = resPathList[i];
            LoadResourcesByPath(path);
            // A 0.05 s gap between loads means 20 paths take at least 1 s.
            yield return new WaitForSeconds(0.05f);
        }
        isFinishPreLoad = true;
        if (PreLoadNormalTypeResCallBack != null)
        { 
            PreLoadNormalTypeResCallBack.Invoke();
        }
    }

    /// <summary>
    /// Returns true only when a new pool was created, and false if the prefab is already pooled or
    /// missing. The callers ignore the result.
    /// </summary>
    private bool LoadResourcesByPath(string path)
    {
        string prefabName = path.Substring(path.LastIndexOf('/') + 1);

        if (!pool.prefabs.ContainsKey(prefabName))
        {
            Transform tran = Resources.Load<Transform>(path);
            if (tran == null)
            {
                Debug.LogError(prefabName + " is Not exist in resources");
                return false;
            }
            PrefabPool prefabP = new PrefabPool(tran);
            // One instance is preloaded, and the cull settings are left at the PrefabPool
            // defaults, unlike in AddNewPrefabPool.
            prefabP.preloadAmount = 1;
            pool.CreatePrefabPool(prefabP); 
            pool._perPrefabPoolOptions.Add(prefabP);

            return true;
        }
        return false;
    }



    /// <summary>
    /// Does not check pool.prefabs before creating the pool.
    /// </summary>
    public override void AddNewPrefabPool(string prefabName)
    {
        if (!resourcesPathDic.ContainsKey(prefabName))
        {
            Debug.LogError(" no exist Dic " + prefabName);
            return;
        }
        string path = resourcesPathDic[prefabName];

        Transform tran = Resources.Load<Transform>(path);
        if (tran == null)
        {
            Debug.LogError(prefabName + " is Not exist in resources");
            return;
        }
        PrefabPool prefabP = new PrefabPool(tran);
        prefabP.preloadAmount = 1;
        prefabP.cullDespawned = true;
        prefabP.cullAbove = pool.resCullAbove;
        prefabP.cullDelay = pool.resCullDelay;
        prefabP.cullMaxPerPass = pool.resCullMaxPerPass;
        pool.CreatePrefabPool(prefabP);
        pool._perPrefabPoolOptions.Add(prefabP);
    }
}
