/*
 * Accessors for the equipment-wing table loaded as "EquipWingData", plus a reverse lookup from the
 * UnLock column to a row id. The PlaneId column lists several plane ids in one cell.
 */
using UnityEngine;

public class EquipWingData : IData<EquipWingData>
{
	public EquipWingData()
	{
		InitData("EquipWingData");
		
	}
    public string GetName(int id)
    {
        return GetProperty("Name", id);
    }
    public int GetUnLock(int id)
    {
        return GetPropertyToInt("UnLock", id);
    }
    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }
    public string GetPropType(int id)
    {
        return GetProperty("PropType", id);
    }
    public int GetPropValue(int id)
    {
        return GetPropertyToInt("PropValue", id);
    }
    public int GetPropUp(int id)
    {
        return GetPropertyToInt("PropUp", id);
    }
	public int GetCost(int id)
	{
		int cost = GetPropertyToInt("Cost", id);
		return cost;
	}

	public int[] GetPlaneId(int id)
	{
        string ids = GetProperty("PlaneId", id);
        // The cell holds plane ids separated by '|', which ConvertTool turns into an int array.
        return ConvertTool.StringToAnyTypeArray<int>(ids, '|');
	}
    public string GetImg(int id)
    {
        return GetProperty("Img", id);
    }
    public string GetLinkEffect(int id)
    {
        return GetProperty("LinkEffect", id);
    }

    /// <summary>
    /// 通过BuildingIndex获得Id
    /// </summary>
    /// <param name="buildingIndex"></param>
    /// <returns></returns>
    public int GetIdByBuildingIndex(int buildingIndex)
    {
        int count = GetDataRow();
        // Scans ids 1 to GetDataRow() and returns the first row whose UnLock equals buildingIndex,
        // or 0 if none does. Ids must run without gaps.
        for (int i = 1; i <= count; i++)
        {
            if (buildingIndex == GetUnLock(i))
            {
                return i;
            }
        }
        return 0;
    }
}
