/// <summary>
/// Read-only accessors for the Android shop table loaded as "AndroidShopData", one getter per
/// column for a row id. Numeric columns go through int.Parse, which throws if the cell is not an
/// integer.
/// </summary>
public class AndroidShopData : IData<AndroidShopData>
{
    public AndroidShopData()
    {
        InitData("AndroidShopData");
    }
    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }
    public int GetPrice(int id)
    {
        return int.Parse(GetProperty("Price", id));
    }
    public int GetNumber(int id)
    {
        return int.Parse(GetProperty("Number", id));
    }
    public int GetPropId(int id)
    {
        return int.Parse(GetProperty("PropId", id));
    }
    public int GetPayId(int id)
    {
        return int.Parse(GetProperty("PayId", id));
    }
    public string GetIconName(int id)
    {
        return GetProperty("IconName", id);
    }
}
