/*
 * Reads wing effect rows from the "WingEffectData" table by Id: the bone name and effect prefab
 * name as text, and WingId as an int.
 */
using UnityEngine;

public class WingEffectData : IData<WingEffectData>
{
    public WingEffectData()
    {
        InitData("WingEffectData");
    }

    public string GetBoneName(int id)
    {
        return GetProperty("BoneName", id);
    }

    public string GetEffectPrefabName(int id)
    {
        return GetProperty("EffectPrefabName", id);
    }
    public int GetWingId(int id)
    {
        return GetPropertyToInt("WingId", id);
    }
}
