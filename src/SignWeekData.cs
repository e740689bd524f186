/// <summary>
/// Reads weekly sign-in rows from the "SignWeekData" table by Id. Counts and the target score come
/// through GetPropertyToInt. The main and extra award type ids are mapped through the PropTypeData
/// singleton, either to a PropType or to an icon name. Only GetAwardExtraType parses its id with
/// int.Parse rather than GetPropertyToInt.
/// </summary>
public class SignWeekData : IData<SignWeekData>
{
    public SignWeekData()
    {
        InitData("SignWeekData");
    }

    public string GetDay(int id)
    {
        return GetProperty("Day", id);
    }

    public PropType GetAwardType(int id)
    {
        return SingletonBase<PropTypeData>.Instance.GetPropType(GetPropertyToInt("AwardType", id));
    }
    
    public string GetAwardSpriteName(int id)
    {
        return SingletonBase<PropTypeData>.Instance.GetPropIconName(GetPropertyToInt("AwardType", id));
    }

    public int GetAwardCount(int id)
    {
        return GetPropertyToInt("AwardCount", id);
    }

    public int GetTargetScore(int id)
    {
        return GetPropertyToInt("TargetScore", id);
    }

    public PropType GetAwardExtraType(int id)
    {
        return SingletonBase<PropTypeData>.Instance.GetPropType(int.Parse(GetProperty("AwardExtraType", id)));
    }

    public string GetAwardExtraSpriteName(int id)
    {
        return SingletonBase<PropTypeData>.Instance.GetPropIconName(GetPropertyToInt("AwardExtraType", id));
    }

    public int GetAwardExtraCount(int id)
    {
        return GetPropertyToInt("AwardExtraCount", id);
    }
}
