/*
 * Works out prop duration and upgrade cost from per-prop base and per-level addition columns in
 * "PropUpgradeData". Each value is linear in the level, then scaled.
 */
using UnityEngine;

public class PropUpgradeData : IData<PropUpgradeData>
{
    public PropUpgradeData()
    {
        InitData("PropUpgradeData");
    }

    public int GetPropTypeId(int id)
    {
        return int.Parse(GetProperty("PropTypeId", id));
    }

    /// <summary>
    /// The time columns are private and are read only by GetPropTimeByLv.
    /// </summary>
    private int GetTimeBaseValue(int id)
    {
        return int.Parse(GetProperty("TimeBaseValue", id));
    }

    private int GetTimeAdditionValue(int id)
    {
        return int.Parse(GetProperty("TimeAdditionValue", id));
    }

    /// <summary>
    /// 道具时间
    /// </summary>
    /// <returns></returns>
    public int GetPropTimeByLv(int propid, int lv)
    {
        // For base 5, addition 1 and level 3, this gives 8, so the time is 8 * 2 + 5 = 21. Level 0
        // uses only the base.
        int value = this.GetTimeBaseValue(propid) + this.GetTimeAdditionValue(propid) * lv;
        return value * 2 + 5;
    }

    /// <summary>
    /// 道具花费
    /// 用于判断购买道具时是否足够
    /// </summary>
    /// <param name="propid"></param>
    /// <param name="lv"></param>
    /// <returns></returns>
    public int GetPropUpgradeCost(int propid, int lv)
    {
        // The same linear rule as the time, but scaled by 20 with no offset.
        int value = this.GetUpgradeCostBaseValue(propid) + this.GetUpgradeCostAdditionValue(propid) * lv;
        // For example, base 3, addition 2 and lv 4 give 11, so the cost is 11 * 20 = 220.
        return value * 20;
    }

    public int GetUpgradeCostBaseValue(int id)
    {
        return int.Parse(GetProperty("UpgradeCostBaseValue", id));
    }

    public int GetUpgradeCostAdditionValue(int id)
    {
        return int.Parse(GetProperty("UpgradeCostAdditionValue", id));
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }
}
