/// <summary>
/// Reads editor item rows from "ItemData": ids, names, prefab and handle code. RefreshData reloads
/// the table.
/// </summary>
public class ItemData : IData<ItemData>
{
	public ItemData()
	{
		InitData("ItemData");
	}

    public void RefreshData()
    {
        InitData("ItemData");
    }

	public string GetItemId(int Id)
	{
        return GetProperty("ItemId", Id);
	}
    public string GetEditName(int Id)
    {
        return GetProperty("EditName", Id);
    }

	public string GetPrefabName(int Id)
	{
		return GetProperty("PrefabName", Id);
	}

    public EditItemType GetPrefabType(int Id)
    {
        // Enum.Parse is case-sensitive here and throws if the cell names no EditItemType member.
        return (EditItemType)System.Enum.Parse(typeof(EditItemType), GetProperty("PrefabType", Id));
    }

    public string GetHandleCode(int Id)
    {
        return GetProperty("HandleCode", Id);
    }
}
