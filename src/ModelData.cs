/*
 * Reads player-model rows from "ModelData": names, icons, prefabs, audio, purchase rules and
 * per-property maximum levels.
 */
using UnityEngine;

public class ModelData : IData<ModelData>
{
    public ModelData()
    {
        InitData("ModelData");
    }

    public string GetName(int Id)
    {
        return GetProperty("Name", Id);
    }

    public string GetPlayerIcon(int Id)
    {
        return GetProperty("PlayerIcon", Id);
    }

    public string GetPrefabName(int Id)
    {
        return GetProperty("PrefabName", Id);
    }

    public string GetAudioName(int Id)
    {
        return GetProperty("AudioName", Id);
    }

    public int GetPropMaxLevel(int Id ,int index)
    {
        // The cell lists levels separated by '|'. For "5|8|10", index 1 gives 8, and an index past
        // the end throws IndexOutOfRangeException.
        int[] proparr = ConvertTool.StringToAnyTypeArray<int>(GetProperty("PropMaxLevel", Id), '|');
        return proparr[index];
    }

    public string GetBuildingGroupPrefabName(int Id)
    {
        return GetProperty("BuildingGroupPrefabName", Id);
    }

    public string GetUnlockTip(int Id)
    {
        return GetProperty("UnlockTip", Id);
    }

    public bool GetIsCanBuy(int Id)
    {
        // bool.Parse accepts "true" or "false" in any letter case and throws on anything else.
        return bool.Parse(GetProperty("IsCanBuy", Id));
    }

    public int GetBuyCost(int Id)
    {
        // The cost and cost prop id are parsed with int.Parse, which throws on a non-integer cell.
        return int.Parse(GetProperty("BuyCost", Id));
    }

    public int GetCostPropId(int Id)
    {
        return int.Parse(GetProperty("CostPropId", Id));
    }
}
