/*
 * Accessors for the building-unit table loaded as "BuildingUnitData": name, scene, cost and icon
 * names per row id.
 */
using UnityEngine;

public class BuildingUnitData : IData<BuildingUnitData>
{
    public BuildingUnitData()
    {
        InitData("BuildingUnitData");
    }

    public string GetName(int id)
    {
        return GetProperty("Name", id);
    }
    
    public string GetSceneName(int id)
    {
        return GetProperty("SceneName", id);
    }

    public int GetCostType(int id)
    {
        // The cost columns are parsed with int.Parse, which throws on a non-integer cell.
        return int.Parse(GetProperty("CostType", id));
    }

    public int GetCostCount(int id)
    {
        return int.Parse(GetProperty("CostCount", id));
    }

    public string GetIconName(int id)
    {
        return GetProperty("IconName", id);
    }

    public string GetIconBgName(int id)
    {
        return GetProperty("IconBgName", id);
    }
}
