/*
 * Singleton that decides in Awake whether content comes from Resources or from asset bundles.
 * Asset bundles are used only when both KeyValueToolData flags allow it and the
 * "UpdateAssetBundle" object reports every asset ready. The matching list of pool items becomes
 * itemList, and the manager fans preload and unload calls out to every item in it. It also loads
 * UI, building, CSV and audio assets, with some of these following the chosen source and others
 * always using Resources. Instance is set in Awake, so other scripts may use it only after that.
 */
using BundleHotFix;
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ResourcesLoadManager : MonoBehaviour {

    public enum ResType
    {
        Resources,
        AssetBundle
    }

    /// <summary>
    /// Read by the unload passes, where a pool or bundle of this type is kept.
    /// </summary>
    public SceneType curResSceneType = SceneType.Normal;
    public ResType curResType = ResType.Resources;
    [HideInInspector]
    public bool isPreLoadResourcesNowComplete = false;
    private const string csvPath = "Public/Data/CSV/";

    public static ResourcesLoadManager Instance = null;

    public List<AddResourcesItem> resourcesItemList = new List<AddResourcesItem>();
    public List<AddAssetsItem> assetsItemList = new List<AddAssetsItem>();
    public bool isOpenAssetsBundleUpdate = true;

    /// <summary>
    /// Holds only one of the two item lists, chosen in Awake.
    /// </summary>
    List<AddItemBase> itemList = new List<AddItemBase>();

    void Awake()
    {

        Instance = this;
        itemList.Clear();
        curResType = ResType.Resources;
        GameObject bundleObj = GameObject.Find("UpdateAssetBundle");
        // Stored as an int that defaults to 1, so bundle updates count as enabled unless the value
        // is set to something else.
        int num = SingletonBase<KeyValueToolData>.Instance.GetInt("isOpenAssetsBundleUpdate", 1);
        isOpenAssetsBundleUpdate = num == 1 ? true : false;
        bool isOpen = SingletonBase<KeyValueToolData>.Instance.GetBool("isTurnOnBundleUpdate", false);
        // All three conditions plus IsAllAssetsIsReady are needed for bundle mode; otherwise
        // Resources stays selected.
        if (isOpenAssetsBundleUpdate && isOpen && bundleObj != null)
        {
            UpdateAssetBundle updateAssetBundle = bundleObj.GetComponent<UpdateAssetBundle>();
            if (updateAssetBundle.IsAllAssetsIsReady())
            {
                curResType = ResType.AssetBundle;
            }
        }
       
        if (curResType == ResType.Resources)
        {
            itemList.AddRange(resourcesItemList.ToArray());
            Debug.Log("Load Resources");
        }
        else
        {
            itemList.AddRange(assetsItemList.ToArray());
            Debug.Log("Load Asset");
        }
    }

    /// <summary>
    /// The UI loaders always use Resources, whatever curResType is.
    /// </summary>
    public GameObject LoadUIPanelPrefab(PanelType type)
    {
        string path = "UI/Panel/" + type.ToString();
        return Load(path, type.ToString());
    }

    public GameObject LoadUIItemPrefab(string name)
    {
        string path = "UI/Item/" + name;
        return Load(path, name);
    }

    public GameObject LoadUINormalPrefab(string name)
    {
        string path = "UI/" + name;
        return Load(path, name);
    }

    /// <summary>
    /// In bundle mode the instance is not renamed, unlike in Load.
    /// </summary>
    public GameObject LoadBuildingPrefab(string name)
    {
        if (curResType == ResType.Resources)
        {
            string path = "UpgradeBuilding/" + name;
            return Load(path, name);
        }
        else
        {
            GameObject building = LoadAssetsManager.Instance.LoadBuildingGameObject(name);
            GameObject newBuilding = GameObject.Instantiate(building);
            return newBuilding;
        }
    }

    /// <summary>
    /// Returns null, with a warning, when the path is missing. Otherwise the instance gets the
    /// given name instead of the default "(Clone)" suffix.
    /// </summary>
    public GameObject Load(string path,string name)
    {
        GameObject obj = Resources.Load<GameObject>(path);
        if (obj == null)
        {
            Debug.LogWarning(path + " load fail");
            return null;
        }
        GameObject newObj = GameObject.Instantiate(obj);
        newObj.name = name;
        obj = null;
        return newObj;
    }


    /// <summary>
    /// The first type whose integer value is below 100 becomes curResSceneType. Example: values 120
    /// then 7 select 7. If none qualifies, the current value stays.
    /// </summary>
    public void PreLoadResoureces(params SceneType[] types)
    {
        for (int i = 0; i < types.Length; i++)
        {
            if ((int)types[i] < 100)
            {
                curResSceneType = types[i];
                break;
            }
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].PreLoadResources(types);
        }
    }

    /// <summary>
    /// Unlike the array overload, this sets curResSceneType with no check.
    /// </summary>
    public void PreLoadResoureces(SceneType type)
    {
        curResSceneType = type;
        SceneType[] types = { type};
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].PreLoadResources(types);
        }
    }

    public void UnLoadUnUsePoolItem()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            AddItemBase item = itemList[i];

            item.UnLoadUnUseRes();
        }
    }

    public void UnLoadUnUseResources()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Only the last item receives the callback, and the callback runs when that item's pass ends.
    /// An empty itemList calls nothing, so the complete flag is never set.
    /// </summary>
    public void PreLoadResourcesNow()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i == itemList.Count - 1)
            {
                AddItemBase item = itemList[i];
                item.PreLoadNormalTypeRes(PreLoadResourcesNowCallBack);
            }
            else
            {
                AddItemBase item = itemList[i];
                item.PreLoadNormalTypeRes();
            }
        }
    }

    /// <summary>
    /// The flag is set only if every item already reports isFinishPreLoad at the moment of this
    /// call.
    /// </summary>
    public void PreLoadResourcesNowCallBack()
    {
        for(int i = 0;i < itemList.Count;i ++)
        {
            if (!itemList[i].isFinishPreLoad)
            {
                return;
            }
        }
        isPreLoadResourcesNowComplete = true;
    }

    /// <summary>
    /// The pool instance is parented under the object named "PoolPanel".
    /// </summary>
    public void LoadParticlePool()
    {
        GameObject newObj = Load("Pool/ParticlePool", "ParticlePool");
        newObj.transform.parent = GameObject.Find("PoolPanel").transform;
    }

    public TextAsset LoadCsv(string fileName)
    {
        if (curResType == ResType.Resources)
        {
            // The path is csvPath followed by fileName.
            TextAsset textAsset = Resources.Load(csvPath + fileName, typeof(TextAsset)) as TextAsset;
            return textAsset;
        }
        else
        {
            TextAsset textAsset = LoadAssetsManager.Instance.GetCSVData(fileName);
            return textAsset;
        }
    }



    public GameObject LoadAudioContainer()
    {
        if (curResType == ResType.Resources)
        {
            // Returns the prefab asset itself, not an instance, unlike Load.
            GameObject audioContainer = (GameObject)Resources.Load("Audio/AudioContainer");
            return audioContainer;
        }
        else
        {
            GameObject audioContainer = LoadAssetsManager.Instance.LoadAudioContainer();
            return audioContainer;
        }
    }
}
