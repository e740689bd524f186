/// <summary>
/// Purchases keyed by pay id, which is the PayType value; the pay code sent to the store is read
/// from the row.
/// </summary>
public class PayData : IData<PayData>
{
    public PayData()
    {
        InitData("PayData");
    }

    /// <summary>
    /// Price in yuan; the cell must be a whole number.
    /// </summary>
    public int GetCost(int id)
    {
        return int.Parse(GetProperty("Cost", id));
    }

    public int GetCost(PayType type)
    {
        return GetCost((int)type);
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }

    public int GetPayCode(int id)
    {
        return int.Parse(GetProperty("PayCode", id));
    }
}
