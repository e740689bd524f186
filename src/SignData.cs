/// <summary>
/// Reads rows from the "SignData" table by Id. Day comes back as raw text, while the AwardType and
/// AwardCount cells are split on '|' into int arrays.
/// </summary>
public class SignData : IData<SignData>
{
    public SignData()
    {
        InitData("SignData");
    }

    public string GetDay(int id)
    {
        return GetProperty("Day", id);
    }

    public int[] GetAwardType(int id)
    {
        string awardTypeStr = GetProperty("AwardType", id);
        return ConvertTool.StringToAnyTypeArray<int>(awardTypeStr, '|');
    }

    public int[] GetAwardCount(int id)
    {
        string awardCountStr = GetProperty("AwardCount", id);
        return ConvertTool.StringToAnyTypeArray<int>(awardCountStr, '|');
    }
}
