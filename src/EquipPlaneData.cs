/// <summary>
/// Accessors for the equipment-plane table loaded as "EquipPlaneData": names, descriptions,
/// property values, costs, linked wing, effects and prefabs per row id. GetIdByBuildingIndex does a
/// reverse lookup from the UnLock column to a row id. Integer columns go through the base
/// GetPropertyToInt.
/// </summary>
public class EquipPlaneData : IData<EquipPlaneData>
{
	public EquipPlaneData()
	{
		InitData("EquipPlaneData");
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
	public int GetBaseValue(int id)
	{
		return GetPropertyToInt("BaseValue", id);
	}
    public int GetPropUp(int id)
    {
        return GetPropertyToInt("PropUp", id);
    }
	public int GetCost(int id)
	{
		return GetPropertyToInt("Cost" , id);
	}
    public int GetWingId(int id)
    {
        return GetPropertyToInt("WingId", id);
    }
    public string GetLinkEffectType(int id)
    {
        return GetProperty("LinkEffectType", id);
    }
    public string GetLinkEffect(int id)
    {
        return GetProperty("LinkEffect", id);
    }
    public string GetImg(int id)
    {
        return GetProperty("Img", id);
    }
    public string GetPrefabName(int id)
    {
        return GetProperty("PrefabName", id);
    }

    /// <summary>
    /// 通过BuildingIndex获得Id
    /// </summary>
    /// <param name="buildingIndex"></param>
    /// <returns></returns>
    public int GetIdByBuildingIndex(int buildingIndex)
    {
        // Assumes row ids run from 1 to GetDataRow() with no gaps.
        int count = GetDataRow();
        for (int i = 1; i <= count; i++)
        {
            // Returns the first row whose UnLock equals buildingIndex. For UnLock values 2, 5 and
            // 7, index 5 gives 2, and an index with no match gives 0.
            if (buildingIndex == GetUnLock(i))
            {
                return i;
            }
        }
        return 0;
    }
}
