/*
 * Accessors for the building-group table loaded as "BuildingData": prefab and display names,
 * unlock titles and icons, and the prop type and count it costs to unlock a group.
 */
using UnityEngine;

public class BuildingData : IData<BuildingData>
{
	public BuildingData()
	{
		InitData("BuildingData");
	}

    public string GetBuildingGroupPrefabName(int Id)
    {
        return GetProperty ("BuildingGroupPrefabName", Id);
    }

	public string GetBuildingGroupName(int Id)
	{
		return GetProperty ("BuildingGroupName", Id);
	}

	public int GetUnlockBuildingGroupCostTypeId(int Id)
	{
		// int.Parse throws if the cell is empty or not an integer.
		return int.Parse(GetProperty("UnlockBuildingGroupCostTypeId", Id));
	}

	public int GetUnlockBuildingGroupCostCount(int Id)
	{
		return int.Parse(GetProperty("UnlockBuildingGroupCostCount", Id));
	}

	public string GetUnlockBuildingGroupName(int Id)
	{
		return GetProperty ("UnlockBuildingGroupName", Id);
	}

	public string GetUnlockBuildingGroupTitle(int Id)
	{
		return GetProperty("UnlockBuildingGroupTitle", Id);
	}

	public string GetUnlockIcon(int Id)
	{
		return GetProperty("UnlockIcon", Id);
	}
}
