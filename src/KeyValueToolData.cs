using UnityEngine;

/// <summary>
/// Single settings kept in PlayerPrefs. A bool is stored as the int 1 or 0.
/// </summary>
public class KeyValueToolData : SingletonBase<KeyValueToolData>
{
    public int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
