/*
 * Keeps sprites by name for lookup. InitSpriteInfoList loads the SpriteCollection object through
 * ResourcesLoadManager, parents it under this object, appends its sprites to spriteInfoList and
 * rebuilds the name dictionary. GetSpriteByName reads only that dictionary, so lookups before
 * initialization all fail. Awake sets the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteManager : MonoBehaviour {

    public static SpriteManager Instance = null;

    public string[] imagePath;//资源路径
    public string[] imageAssetBundles;//图片打包的AssetBundle名
    public List<Sprite> spriteInfoList = new List<Sprite>();//当前图片列表
    private Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>(); //当前的字典表
    public bool isRereshSprite = false;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 生成图片字典表
    /// </summary>
    public void InitSpriteInfoList() 
    {
        LoadSpriteInResources();
        
    }

    private void LoadSpriteInAssetBundle()
    {
        Debug.Log("LoadSpriteInAssetBundle");
        for(int i =0;i< imageAssetBundles.Length; i++)
        {
            string abName = imageAssetBundles[i];
            AssetBundle ab = BundleHotFix.LoadAssetsManager.Instance.GetAssetBundleByName(abName);

            string[] names = ab.GetAllAssetNames();
            if(names == null || names.Length<1)
            {
                Debug.Log("No sprite in this bundle");
                continue;
            }

            for (int j = 0; j < names.Length; j++)//AB中所有名字
            {
                string assetName = names[j];//AB名字
                
                Sprite tempSprite = ab.LoadAsset<Sprite>(assetName);
                spriteInfoList.Add(tempSprite);
            }
        }

        spriteDic.Clear();
        for (int i = 0; i < spriteInfoList.Count; i++)
        {
            if (spriteDic.ContainsKey(spriteInfoList[i].name))
            {
                Debug.Log(spriteInfoList[i].name + " 图片重复添加了。");
                continue;
            }
            else
            {
                spriteDic.Add(spriteInfoList[i].name, spriteInfoList[i]);
            }
        }
    }

    private void LoadSpriteInResources()
    {
        var go =  ResourcesLoadManager.Instance.Load("SpriteCollection","SpriteCollection");
        // Parenting keeps the loaded collection object under this manager in the hierarchy.
        go.transform.parent = transform;
        var sc = go.GetComponent<SpriteCollection>();
        // AddRange appends to whatever the list already holds, including inspector entries, so
        // calling InitSpriteInfoList twice lists each sprite twice.
        spriteInfoList.AddRange(sc.spriteInfoList);
        
        // The dictionary keeps the first sprite for each name; later ones with the same name are
        // logged and dropped, so two sprites named icon keep the earlier list entry.
        spriteDic.Clear();
        for (int i = 0; i < spriteInfoList.Count; i++)
        {
            if (spriteDic.ContainsKey(spriteInfoList[i].name))
            {
                Debug.Log(spriteInfoList[i].name + " 图片重复添加了。");
                continue;
            }
            else
            {
                spriteDic.Add(spriteInfoList[i].name, spriteInfoList[i]);
            }
        }
    }

    /// <summary>
    /// 获取图片时从字典表中获取
    /// </summary>
    /// <param name="spriteName"></param>
    /// <returns></returns>
    public Sprite GetSpriteByName(string spriteName)
    {
        // A missing name logs an error and returns null rather than throwing, so callers receive
        // null.
        if (!spriteDic.ContainsKey(spriteName))
        {
            Debug.LogError("spriteDic is not Contains " + spriteName);
            return null;
        }
        
        return spriteDic[spriteName];
    }


}
