/*
 * Shared base for the components that fill a SpawnPool. Subclasses populate prefabTypeDic and
 * prefabNameList in Awake and override the empty preload hooks. The default UnLoadUnUseRes waits
 * 10 s and then removes the pool of every prefab that IsPrefabCanUnLoad allows.
 */
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddItemBase : MonoBehaviour {

    protected SpawnPool pool;
    public bool isFinishPreLoad = false;
    public Dictionary<string, SceneType> prefabTypeDic = new Dictionary<string, SceneType>();
    public List<string> prefabNameList = new List<string>();

  
    /// <summary>
    /// Returns false only for names recorded as Normal or as the manager's current scene type. A
    /// name missing from prefabTypeDic returns true, so the unload loop would remove its pool.
    /// </summary>
    public virtual bool IsPrefabCanUnLoad(string prefabName)
    {
        if (prefabTypeDic.ContainsKey(prefabName))
        {
            SceneType sceneType = prefabTypeDic[prefabName];
            if (sceneType == SceneType.Normal)
            {
                return false;
            }
            if (sceneType == ResourcesLoadManager.Instance.curResSceneType)
            {
                return false;
            }
        }
        return true;
    }

    public virtual void PreLoadResources(params SceneType[] types)
    {

    }

    public virtual void PreLoadNormalTypeRes(System.Action e = null)
    {

    }

    public virtual void AddNewPrefabPool(string prefabName)
    {

    }

    public virtual void UnLoadUnUseRes()
    {
        StopCoroutine("IEUnLoadUnUseRes");
        StartCoroutine("IEUnLoadUnUseRes");
    }

    /// <summary>
    /// Pools are removed two frames apart to spread the cost. prefabNameList is walked in order.
    /// </summary>
    IEnumerator IEUnLoadUnUseRes()
    {
        yield return new WaitForSeconds(10f);

        for(int i = 0;i < prefabNameList.Count;i ++)
        {
            if (IsPrefabCanUnLoad(prefabNameList[i]))
            {
                pool.RemovePrefabPoolAndResources(prefabNameList[i]);
                yield return null;
                yield return null;
            }
        }
    }
}
