using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Base of the saved JSON stores. Values sit under a key, or under a key and a sub key; whole
/// numbers read back as int, and a missing value reads as an empty string.
/// </summary>
public abstract class IJsonData<T> : SingletonBase<T> where T : new()
{
    private const string defaultDataPath = "Public/Data/JSON/";

    private string dataName = string.Empty;
    private bool isSaveToFile = true;
    private Dictionary<string, object> jsonData = new Dictionary<string, object>();

    protected IJsonData()
    {
    }

    protected void InitData(string name)
    {
        InitData(name, true, true);
    }

    /// <summary>
    /// hasDefaultData: start from the defaults shipped in Resources under Public/Data/JSON/name, so
    /// a first-time player gets them. isSaveToFile: the store is saved as name.json in the data
    /// folder, otherwise in PlayerPrefs under name. Saved values are laid over the defaults, so a
    /// default added later still reaches an older save.
    /// </summary>
    protected void InitData(string name, bool hasDefaultData, bool isSaveToFile)
    {
        dataName = name;
        this.isSaveToFile = isSaveToFile;
        jsonData = new Dictionary<string, object>();

        if (hasDefaultData)
        {
            TextAsset textAsset = Resources.Load(defaultDataPath + name, typeof(TextAsset)) as TextAsset;
            if (textAsset == null)
            {
                Debug.LogError(defaultDataPath + name + " load fail");
            }
            else
            {
                Merge(jsonData, Json.Deserialize(textAsset.text) as Dictionary<string, object>);
            }
        }

        string savedText = isSaveToFile ? FileTool.ReadFile(dataName + ".json", false) : PlayerPrefs.GetString(dataName, string.Empty);
        if (!string.IsNullOrEmpty(savedText))
        {
            Merge(jsonData, Json.Deserialize(savedText) as Dictionary<string, object>);
        }
    }

    private static void Merge(Dictionary<string, object> target, Dictionary<string, object> source)
    {
        if (source == null)
        {
            return;
        }
        foreach (KeyValuePair<string, object> pair in source)
        {
            object oldValue;
            Dictionary<string, object> sourceDic = pair.Value as Dictionary<string, object>;
            if (sourceDic != null && target.TryGetValue(pair.Key, out oldValue) && oldValue is Dictionary<string, object>)
            {
                Merge((Dictionary<string, object>)oldValue, sourceDic);
            }
            else
            {
                target[pair.Key] = pair.Value;
            }
        }
    }

    protected object GetProperty(string key)
    {
        object value;
        if (jsonData.TryGetValue(key, out value) && value != null)
        {
            return value;
        }
        return string.Empty;
    }

    protected object GetProperty(string key, string subKey)
    {
        object value;
        Dictionary<string, object> dic = GetProperty(key) as Dictionary<string, object>;
        if (dic != null && dic.TryGetValue(subKey, out value) && value != null)
        {
            return value;
        }
        return string.Empty;
    }

    protected void SetProperty(string key, object value)
    {
        jsonData[key] = value;
    }

    protected void SetProperty(string key, string subKey, object value)
    {
        Dictionary<string, object> dic = GetProperty(key) as Dictionary<string, object>;
        if (dic == null)
        {
            dic = new Dictionary<string, object>();
            jsonData[key] = dic;
        }
        dic[subKey] = value;
    }

    public void SaveData()
    {
        string text = Json.Serialize(jsonData);
        if (isSaveToFile)
        {
            FileTool.createORwriteFile(dataName + ".json", text);
        }
        else
        {
            PlayerPrefs.SetString(dataName, text);
        }
    }
}
