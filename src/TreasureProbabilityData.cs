/*
 * Reads treasure reward rows from the "TreasureProbabilityData" table by Id: prop type and count
 * as ints, probability as a float, TreasureType through Enum.Parse, and the icon name as raw text.
 */
using System.Globalization;
using UnityEngine;
using System;

public class TreasureProbabilityData : IData<TreasureProbabilityData>
{
    public TreasureProbabilityData()
    {
        InitData("TreasureProbabilityData");
    }

    //PropType
    public int GetPropType(int id)
    {
        // int.Parse uses the current culture here and throws on a blank or non-integer cell;
        // GetCount behaves the same.
        return int.Parse(GetProperty("PropType",id));
    }
    //每次解锁获得奖品范围
    public int GetCount(int id)
    {
        return int.Parse(GetProperty("Count",id));
    }

    //奖品转盘概率
    public float GetProbability(int id)
    {
        // float.Parse uses the invariant culture, so the table must use '.' as its decimal
        // separator.
        return float.Parse(GetProperty("Probability", id), CultureInfo.InvariantCulture);
    }


    public TreasureType GetTreasureType(int id)
    {
        return (TreasureType)Enum.Parse(typeof(TreasureType), GetProperty("TreasureType", id));
    }

    public string GetIconName(int id)
    {
        return GetProperty("IconName", id);
    }

}
