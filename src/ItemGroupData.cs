/*
 * Reads item-group rows from "ItemGroupData": length, content, unit type ids, special events and
 * note. RefreshData reloads the table.
 */
using System.Globalization;
using UnityEngine;

public class ItemGroupData : IData<ItemGroupData>
{
    public ItemGroupData()
    {
        InitData("ItemGroupData");
    }

    public void RefreshData()
    {
        InitData("ItemGroupData");
    }

    public float GetItemGroupLength(int Id)
    {
        // float.Parse uses the invariant culture, so the cell must use '.' as its decimal separator.
        return float.Parse(GetProperty("Length", Id), CultureInfo.InvariantCulture);
    }

    public string GetItemGroupContent(int Id)
    {
        return GetProperty("Content", Id);
    }

    public int[] GetItemUnitTypeIds(int Id)
    {
        string ids = GetProperty("ItemUnitTypeIds", Id);
        // The cell lists ids separated by '|', turned into an int array by ConvertTool.
        return ConvertTool.StringToAnyTypeArray<int>(ids, '|');
    }

    public int GetSpeciaEvents(int Id)
    {
        // int.Parse throws if the cell is empty or not an integer.
        return int.Parse(GetProperty("SpeciaEvents", Id));
    }

    private bool IsTestSelfLocalData()
    {
        // Returns false, so GetContent reads the same Content column as GetItemGroupContent.
        return false;
    }

    public string GetContent(int Id)
    {
        if (IsTestSelfLocalData())
        {
            return SelfLocalItemGroupData.Instance.GetContent(Id.ToString());
        }
        else
        {
            return GetProperty("Content", Id);
        }
    }

    public string GetNode(int Id)
    {
        return GetProperty("Note", Id);
    }
}
